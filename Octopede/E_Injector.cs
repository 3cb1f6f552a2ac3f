/*
 * A stationary turret enemy that fires a bullet every 10 steps, rotating its aim one Direction
 * value each shot. A random pick at construction decides which way it turns. A static counter,
 * raised in the constructor and lowered in DoDamage, is checked by Spawn against a cap that Reset
 * sets. Reset also sets the food interval.
 */
namespace Octopede
{
    using Microsoft.Xna.Framework;
    using JalvaLin;

    public sealed class E_Injector : Enemy
    {
        private const int i_StepsPerShot = 10;
        private bool b_Left;
        private Direction FireDirection;
        private int i_StepsSinceShot = 0;

        protected static int i_MaxActive = 0;
        protected static int i_NumActive = 0;

        public E_Injector(int x, int y) : base(x,y)
        {
            this.Pawn.SetTexture("sprites//enemy_turA");
            // Constructing with x of -1 skips the spawn sound, but the instance still counts
            // toward i_NumActive.
            if (x != -1) Sound.PlaySound("enemy_injector");
            i_NumActive++;
            this.HeadCollisionDamage = true;
            this.s_Name = "injector";
            this.b_Left = Helper.GetRandomInt(0, 2) == 0;
            this.FireDirection = Direction.Bottom;
            this.Pawn.Rotation = OctopedeGame.Instance.Board.DirectionRadians[(int) this.FireDirection];
        }

        protected override void Step(GameTime gameTime)
        {
            // Its own Direction is reset to None on every step.
            this.Direction = Direction.None;
            if (this.Active)
            {
                if (this.i_StepsSinceShot > 0) this.i_StepsSinceShot--;
                // The counter starts at 0, so the first active step fires at once, and after that
                // a shot comes every 10 steps. Firing first advances the direction, so the first
                // bullet goes one step away from Bottom.
                if (this.i_StepsSinceShot == 0)
                {
                    if (b_Left)
                    {
                        this.FireDirection--;
                        // Stepping past either end of the Top to TopLeft range wraps to the other
                        // end.
                        if (this.FireDirection < Direction.Top) this.FireDirection = Direction.TopLeft;
                    }
                    else
                    {
                        this.FireDirection++;
                        if (this.FireDirection > Direction.TopLeft) this.FireDirection = Direction.Top;
                    }

                    OctopedeGame.Instance.CreateProjectile(this.Pawn.XCoord, this.Pawn.YCoord, this.FireDirection, ProjectileType.Bullet, false);
                    if (this.FireDirection != Direction.None) this.Pawn.Rotation = OctopedeGame.Instance.Board.DirectionRadians[(int) this.FireDirection];
                    i_StepsSinceShot = i_StepsPerShot;
                    Sound.PlaySound("ability_gun");
                }
            }
            base.Step(gameTime);
        }

        public override void DoDamage(int damage)
        {
            i_NumActive--;
            base.DoDamage(damage);
        }

        public override void Spawn()
        {
            if (i_NumActive > i_MaxActive) return;

            // Each Spawn call in a wave that is a multiple of 10 lowers i_FoodBetween by one, but
            // not below 8.
            if (OctopedeGame.Instance.Wave % i_StepsPerShot == 0)
            {
                i_FoodBetween--;
                if (i_FoodBetween < 8) i_FoodBetween = 8;
            }

            int x, y;
            // No injector is added when no safe coordinates are found.
            if (OctopedeGame.Instance.GetSafeSpawnCoordinates(out x, out y))
            {
                OctopedeGame.Instance.Enemies.Add(new E_Injector(x, y));
            }
        }

        public override void Reset()
        {
            E_Injector.i_MaxActive = E_Injector.i_StepsPerShot;
            E_Injector.i_NumActive = 0;
            this.i_FoodBetween = 15;
            base.Reset();
        }
    }
}
