using JalvaLin;
using Microsoft.Xna.Framework;

namespace Octopede
{
    /// <summary>
    /// Hunts the player's head
    /// </summary>
    public sealed class E_Stalker : Enemy
    {
        /// <summary>
        /// At most three alive at once; the constructor counts up and DoDamage counts down. Reset
        /// clears the count but leaves the cap.
        /// </summary>
        static private int i_MaxActive = 3;
        static private int i_NumActive = 0;

        public E_Stalker(int x, int y)
            : base(x, y)
        {
            Pawn.SetTexture("sprites//enemy_stalker");
            i_NumActive++;
            HeadCollisionDamage = true;
            s_Name = "stalker";
        }

        protected override void Step(GameTime gameTime)
        {
            if (Active)
            {
                int x = OctopedeGame.Instance.Player.Pawn.XCoord;
                int y = OctopedeGame.Instance.Player.Pawn.YCoord;
                int h, v;

                // Recomputed every step, so it always heads for the player's current cell, one
                // unit per axis.
                if (x > Pawn.XCoord) h = 1; else if (x < Pawn.XCoord) h = -1; else h = 0;
                if (y > Pawn.YCoord) v = 1; else if (y < Pawn.YCoord) v = -1; else v = 0;

                SetDirectionFromCoordinates(h, v);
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
            if (i_NumActive >= i_MaxActive) return;

            int x, y;
            if (OctopedeGame.Instance.GetSafeSpawnCoordinates(out x, out y))
            {
                OctopedeGame.Instance.Enemies.Add(new E_Stalker(x, y));
                OctopedeGame.Instance.ShowTutorial("stalker");
            }
        }

        public override void Reset()
        {
            i_NumActive = 0;
            i_MinWave = 20;
            i_FoodBetween = 12;
            base.Reset();
        }
    }
}
