/*
 * Named choices for pickups, projectiles, abilities, powers, explosion sources and light colours,
 * shared across the game's code.
 */
namespace Octopede
{
    public enum PickupType { Food, Quickstep, Gun, Trap, Health, Bomb, Shredder, Missile, Nuke, Glitch };
    public enum ProjectileType { Bullet, Trap, Penetration, Shredder, Nuke };
    public enum AbilityType { Gun, Trap, Quickstep, Power };
    public enum PowerType { None, Missile, Shredder, Nuke };
    public enum ExplosionSource { QuickStep, Nuke, Trap, Other};
    public enum LightColour { Red, Cyan, Green, Yellow };
}
