/*
 * Animates one explosion that Reset can reuse. Reset gives it a board cell and a size index from 0
 * to 2, which picks its timing, damage radius and how many ring frames it cycles. On the first
 * Update after Reset, an explosion made by a player damages enemies once. Later Updates bounce the
 * frame index between the top frame and frame zero at a fixed rate, and set Remove once the size's
 * total time has passed. The ring textures and their centres are static and loaded on the first
 * Reset, so all instances share them.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using JalvaLin;

namespace Octopede
{
    public sealed class Explosion
    {
        Vector2 v2_Position;
        int i_X;
        int i_Y;
        /// <summary>
        /// This is the index into t_Rings and v2_RingCenters. It stays between 0 and i_TopStage -
        /// 1.
        /// </summary>
        int i_Stage;
        int i_Size;
        bool b_IsPlayer;
        /// <summary>
        /// This is the exclusive upper bound on i_Stage for this explosion's size.
        /// </summary>
        int i_TopStage;
        ExplosionSource es_Source;

        //static settings
        static Texture2D[] t_Rings;
        static Vector2[] v2_RingCenters;
        /// <summary>
        /// These per-size tables are indexed by i_Size, so a size must be 0, 1 or 2. They hold
        /// total life in milliseconds, milliseconds per frame step, and damage radius in screen
        /// units.
        /// </summary>
        static float[] f_Durations = new float[] { 800f, 1000f, 1500f };
        static float[] f_StageTimes = new float[] { 80f, 65f, 65f };
        static float[] f_Ranges = new float[] { 80f, 160f, 220f };

        bool b_Exploded = false;
        float f_StageTime = 0f;
        float f_Time = 0f;
        /// <summary>
        /// This is true while the frame index is counting down toward zero.
        /// </summary>
        bool b_Down = false;

        public bool Remove { get; set; }

        public Explosion()
        {

        }

        static bool b_Loaded = false;

        /// <summary>
        /// Should be called whenever the texture is reloaded.
        /// </summary>
        static void Load()
        {
            b_Loaded = true;

            // The texture names run from fx_explosion1 to fx_explosion10: size is 11 - 1 = 10, and
            // entry i loads startstage + i.
            int startstage = 1;
            int topstage = 11;

            int size = topstage - startstage;
            v2_RingCenters = new Vector2[size];
            t_Rings = new Texture2D[size];

            for (int i = 0; i < size; i++)
            {
                t_Rings[i] = Loader.LoadTexture2D("explosion/fx_explosion" + (startstage + i));
                // The half-size centre is the draw origin, which puts each ring centred on the
                // explosion position.
                v2_RingCenters[i] = new Vector2(t_Rings[i].Width / 2, t_Rings[i].Height / 2);
            }
        }

        public void Update(GameTime gameTime)
        {
            if (Remove) return;

            // Damage waits for the first Update after Reset, and b_Exploded limits it to once per
            // Reset.
            if (!b_Exploded) Explode(gameTime);

            // This uses the whole-millisecond component of the elapsed time.
            float time = gameTime.ElapsedGameTime.Milliseconds;

            f_StageTime += time;
            f_Time += time;

            // Time past the threshold is dropped when f_StageTime goes back to zero, so frame
            // steps are never closer together than the stage time.
            if (f_StageTime >= f_StageTimes[i_Size])
            {
                // For size 0 at 80 ms per step, the trace is: start at frame 4, then 3, 2, 1, 0;
                // the next step goes below zero and bounces to 1; then 2, 3, 4; then 5 reaches the
                // top of 5 and falls back to 4.
                if (b_Down)
                {
                    i_Stage--;
                    if (i_Stage < 0)
                    {
                        // The bounce jumps straight to frame 1, so frame 0 is shown for only one
                        // step per pass.
                        i_Stage = 1;
                        b_Down = false;
                    }
                }
                else
                {
                    i_Stage++;
                    if (i_Stage >= i_TopStage)
                    {
                        // Likewise the top frame is shown once per pass, because the next step
                        // down starts from it.
                        i_Stage = i_TopStage - 1;
                        b_Down = true;
                    }
                }
                f_StageTime = 0f;
            }

            // The comparison is strict, so a size 1 explosion is removed on the first update after
            // 1000 ms have accumulated.
            if (f_Time > f_Durations[i_Size]) Remove = true;
        }

        public void Draw(GameTime gameTime)
        {
            if (Remove) return;

            Graphics.DrawSprite(t_Rings[i_Stage], v2_Position, Color.Blue, v2_RingCenters[i_Stage], 1f, 0f, 0.3f);
        }

        /// <summary>
        /// Does the damage if a player produced the explosion.
        /// </summary>
        private void Explode(GameTime gameTime)
        {
            b_Exploded = true;
            
            // An explosion not made by a player only animates and damages nothing.
            if (b_IsPlayer)
            {
                int killcount = 0;

                for (int i = 0; i < OctopedeGame.Instance.Enemies.Count; i++)
                {
                    // Pickups and enemies already flagged for removal are neither hit nor counted.
                    if (OctopedeGame.Instance.Enemies[i] is E_Pickup
                        || OctopedeGame.Instance.Enemies[i].Remove) continue;

                    // The distance is taken between screen positions; for example, size 2 reaches
                    // every enemy pawn within 220 units of the cell centre.
                    if (Vector2.Distance(OctopedeGame.Instance.Enemies[i].Pawn.Position, v2_Position) <= f_Ranges[i_Size])
                    {
                        // Each enemy in range adds to the score, takes one point of damage, is
                        // reported as killed by the player, and is counted.
                        OctopedeGame.Instance.AddToScore(OctopedeGame.Instance.Enemies[i].Pawn.Position);
                        OctopedeGame.Instance.Enemies[i].DoDamage(1);
                        OctopedeGame.Instance.Enemies[i].KilledByPlayer();
                        killcount++;
                    }
                }

                // Only these three sources record a kill stat; any other source records nothing.
                switch (es_Source)
                {
                    case ExplosionSource.Nuke: OctopedeGame.Instance.UpdateStat("power_killsnuke", killcount); break;
                    case ExplosionSource.QuickStep: OctopedeGame.Instance.UpdateStat("ability_killsquick", killcount); break;
                    case ExplosionSource.Trap: OctopedeGame.Instance.UpdateStat("ability_killstrap", killcount); break;
                }
            }
        }

        public void Reset(int x, int y, int size, bool isPlayer, ExplosionSource source)
        {
            // The screen position is the centre of board cell (x, y), read from the board when
            // Reset runs.
            v2_Position = OctopedeGame.Instance.Board.CoordCentreScreenPosition(x, y);

            b_Exploded = false;
            i_X = x;
            i_Y = y;
            f_StageTime = 0f;
            i_Size = size;
            f_Time = 0f;
            b_IsPlayer = isPlayer;
            i_Stage = 0;
            Remove = false;
            es_Source = source;

            // The textures are loaded here so that t_Rings exists before its length is read below.
            if (!b_Loaded) Load();

            // Size 0 cycles frames 0 to 4 and size 1 frames 0 to 7; any other size uses all ten
            // loaded frames.
            if (i_Size == 0) i_TopStage = 5;
            else if (i_Size == 1) i_TopStage = 8;
            else i_TopStage = t_Rings.Length;

            // The animation begins on the top frame, counting down.
            i_Stage = i_TopStage - 1;
            b_Down = true;
        }
    }
}
