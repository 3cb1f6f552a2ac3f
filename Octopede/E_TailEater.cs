/*
 * Drives an enemy that steers toward the end of the player's tail while it lies within range,
 * removes that last tail piece on contact and then stands still for a fixed number of steps. A
 * static count shared by every instance is raised by the constructor, checked by Spawn and zeroed
 * by Reset.
 */
using JalvaLin;
using Microsoft.Xna.Framework;

namespace Octopede
{
    public sealed class E_TailEater : Enemy
    {
        /// <summary>
        /// Shared cap and live count across all tail eaters; Spawn stops adding once the count
        /// exceeds the cap.
        /// </summary>
        static protected int i_MaxActive = 25;
        static protected int i_NumActive = 0;

        private const float f_Range = 100;
        private const int i_DelayAtDamage = 20;

        /// <summary>
        /// Cooldown countdown; while above zero the enemy neither moves nor bites.
        /// </summary>
        private int i_StepsOnDamage = 0;

        public E_TailEater(int x, int y)
            : base(x, y)
        {
            Pawn.SetTexture("sprites//enemy_cir");
            i_NumActive++;
            s_Name = "taileater";
        }

        protected override void Step(GameTime gameTime)
        {
            // Filled by GetEndOfTail with the tail end's grid cell and position; left at zero when
            // that call is skipped.
            int x = 0, y = 0;
            Vector2 p = Vector2.Zero;

            if (Active)
            {
                if (i_StepsOnDamage > 0)
                {
                    i_StepsOnDamage--;
                    Direction = Direction.None;
                }
                else if (OctopedeGame.Instance.Player.GetEndOfTail(ref x, ref y, ref p))
                {
                    if (Vector2.Distance(Pawn.Position, p) < f_Range)
                    {
                        // Grid offset to the tail end, e.g. tail at (5,3) and pawn at (2,3) gives
                        // (3,0).
                        SetDirectionFromCoordinates(x - Pawn.XCoord, y - Pawn.YCoord);
                    }
                    else
                        Direction = Direction.None;
                }
                else
                    Direction = Direction.None;
            }

            base.Step(gameTime);

            // Checked after base.Step so the bite uses the position reached this step; TailLength
            // above zero keeps the unset (0,0) cell from counting.
            if (Active && i_StepsOnDamage == 0)
            {
                if (OctopedeGame.Instance.Player.TailLength > 0 && Pawn.SamePositionAs(x, y))
                {
                    i_StepsOnDamage = i_DelayAtDamage;
                    OctopedeGame.Instance.Player.RemoveBackTailPiece(true);
                }
            }
        }

        public override void Spawn()
        {
            if (i_NumActive > i_MaxActive) return;

            i_FoodBetween = 9;

            int x, y;
            if (OctopedeGame.Instance.GetSafeSpawnCoordinates(out x, out y))
            {
                OctopedeGame.Instance.Enemies.Add(new E_TailEater(x, y));
                OctopedeGame.Instance.ShowTutorial("taileater");
            }
        }

        public override void Reset()
        {
            // Zeroes the shared count, since the constructor only ever raises it.
            i_NumActive = 0;
            i_MinWave = 0;
            i_FoodBetween = 2;
            base.Reset();
        }
    }
}
