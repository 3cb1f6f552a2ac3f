/*
 * Moves one reusable projectile across the board for the player or for an enemy. Reset sets the
 * projectile's pawn, speed, direction, colour, texture and whether a hit destroys it. Step removes
 * a projectile that leaves the board; a nuke detonates as it leaves. DoDamage removes one-shot
 * projectiles and turns nukes and traps into explosions of size 2 and size 0. Shredders spin on
 * every update.
 */
using System;
using JalvaLin;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using JalvaLin.DebugCommands;
using Octopede;

namespace Octopede
{
    public sealed class Projectile : OctoObject
    {
        public bool IsPlayers { get; private set;}
        public ProjectileType Type { get; private set; }
        bool b_OneShot = true; //does it get destroyed after one edge / enemy hit?

        public Projectile()
        {
            f_TimeMod = 1.5f;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (Type == ProjectileType.Shredder)
            {
                // The spin is 0.1 per elapsed millisecond, so a 16 ms frame adds 1.6 to the
                // rotation.
                Pawn.Rotation += gameTime.ElapsedGameTime.Milliseconds * 0.1f;
            }
        }

        protected override void Step(GameTime gameTime)
        {
            base.Step(gameTime);

            // ClampCoords is off, so the pawn can step outside the board, and this check catches
            // it on the first step out.
            if (Pawn.XCoord < 0
                || Pawn.YCoord < 0
                || Pawn.XCoord >= OctopedeGame.Instance.Board.Width
                || Pawn.YCoord >= OctopedeGame.Instance.Board.Height)
            {
                Remove = true;
                // A nuke still explodes when it flies off the board, at the pawn's current
                // coordinates.
                if (Type == ProjectileType.Nuke) DoDamage(1);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (Remove) return;
            base.Draw(gameTime);
        }

        /// <summary>
        /// Sets the projectile object up to be used.
        /// </summary>
        public void Reset(int x, int y, Direction dir, ProjectileType type, bool isPlayer)
        {
            // Every flag is set afresh because the same object is reused for later shots.
            Remove = false;
            Alive = true;
            b_OneShot = true;

            GetPawn();
            // With the difficulty at 0.7, a TimeStepGap of 70 gives a movement speed of 100.
            Pawn.MovementSpeed = TimeStepGap / OctopedeSkeleton.GameDifficulty;
            Pawn.ClampCoords = false;
            Pawn.SetPosition(x, y);
            IsPlayers = isPlayer;
            Type = type;

            Direction = dir;
            // Direction.None keeps whatever rotation the pawn already had.
            if (dir != Direction.None) Pawn.Rotation = OctopedeGame.Instance.Board.DirectionRadians[(int)dir];

            Pawn.Colour = Color.White;

            Pawn.Scale = 0.5f;

            // The texture suffix picks the player (P) or enemy (E) version of the sprite.
            String addit = "P";
            if (!isPlayer)
            {
                Pawn.Colour = Color.White;
                addit = "E";
            }
            else
            {
                // Player bullets are light blue and other player projectiles cyan; enemy
                // projectiles stay white.
                if (Type == ProjectileType.Bullet) Pawn.Colour = Color.LightBlue;
                else Pawn.Colour = Color.Cyan;
            }

            // Traps get no launch spray; other projectiles spray blue for the player and red for
            // enemies.
            if (Type != ProjectileType.Trap)
            {
                Color bitcol = Color.Blue;
                if (!isPlayer) bitcol = Color.Red;

                OctopedeGame.Instance.CreateBitSpray(x, y, bitcol, this);
            }

            //Set visuals
            switch (Type)
            {
                case ProjectileType.Bullet:
                    Pawn.SetTexture("sprites//weapon_bullet" + addit);
                    break;

                case ProjectileType.Trap:
                    Pawn.SetTexture("sprites//weapon_trap");
                    Pawn.Scale = 1f;
                    break;

                case ProjectileType.Shredder:
                    Pawn.SetTexture("sprites//weapon_shredder" + addit);
                    Pawn.Scale = 0.75f;
                    Pawn.ManualRotation = true;
                    // Shredders and missiles are not one-shot, so DoDamage leaves them in play.
                    b_OneShot = false;
                    break;

                case ProjectileType.Penetration:
                    Pawn.SetTexture("sprites//weapon_missile" + addit);
                    b_OneShot = false;
                    break;

                case ProjectileType.Nuke:
                    Pawn.SetTexture("sprites//weapon_nuke" + addit);
                    Pawn.Scale = 1f;
                    // Launch calls Fade(false, 400); detonation in DoDamage calls Fade(true,
                    // 1000).
                    Sound.Fade(false, 400f);
                    break;
            }
        }

        /// <summary>
        /// Destroys projectile and creates an effect.
        /// </summary>
        public override void DoDamage(int damage)
        {
            // Only one-shot projectiles are removed and marked dead by a hit.
            if (b_OneShot)
            {
                Remove = true;
                Alive = false;
            }

            if (Type == ProjectileType.Nuke)
            {
                // A nuke makes the largest explosion, size 2 with a 220 unit radius, and counts
                // its kills as nuke kills.
                OctopedeGame.Instance.CreateExplosion(Pawn.XCoord, Pawn.YCoord, 2, true, ExplosionSource.Nuke);
                Sound.Fade(true, 1000f);
                Sound.PlaySound("nuke");
            }
            if (Type == ProjectileType.Trap)
            {
                // A trap makes the smallest explosion, size 0 with an 80 unit radius.
                OctopedeGame.Instance.CreateExplosion(Pawn.XCoord, Pawn.YCoord, 0, true, ExplosionSource.Trap);
            }
        }

        /// <summary>
        /// For trap.
        /// </summary>
        public void ForceRemove()
        {
            // Unlike DoDamage, this creates no explosion and leaves Alive unchanged.
            Remove = true;
        }
    }
}
