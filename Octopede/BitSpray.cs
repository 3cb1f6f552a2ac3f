/*
 * Animates a short-lived cloud of 0 and 1 sprites in one of two modes chosen by Reset. In burst
 * mode it spreads from a board cell, shrinks and ends after 1.5 seconds. In trail mode it keeps
 * spawning bits behind an owner GameObject's pawn until that owner is marked for removal. Load
 * fills the static textures and directions once, and Reset allocates every per-instance array, so
 * both must run before Update or Draw. Update advances positions, scales and lifetimes and sets
 * Remove when the effect ends. A static counter shared by all instances caps how many sprays Reset
 * may start between updates.
 */
using System.Collections.Generic;
using JalvaLin;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Octopede
{
    public sealed class BitSpray
    {
        /// <summary>
        /// Must equal the 24 non-centre points of the 5 by 5 grid built in Load, which fills
        /// v2_Directions by this count.
        /// </summary>
        const int i_BitsPerSpray = 24;
        const float f_BaseSpeed = 0.7f;
        const float f_Duration = 1500.0f;
        /// <summary>
        /// In burst mode the position array holds 24 * 5 = 120 entries: the 24 main bits, then 96
        /// extra particles whose own arrays are indexed from 0 by subtracting 24.
        /// </summary>
        const int i_ExtraParticles = 5;
        /// <summary>
        /// Reset calls beyond this count, since the latest Update of any spray, mark the new spray
        /// removed instead of starting it.
        /// </summary>
        const int i_MaxPerFrame = 30;

        Vector2[] v2_Positions;
        bool[] b_IsZero;
        Color c_Colour;
        bool b_BitFollow = false;
        GameObject go_Owner;
        /// <summary>
        /// Trail mode only: remaining life in ms of each slot; zero or less marks the slot free for
        /// reuse.
        /// </summary>
        float[] f_Times;
        /// <summary>
        /// Per-slot scale in trail mode, per-extra-particle scale in burst mode.
        /// </summary>
        float[] f_Scales;
        /// <summary>
        /// Countdown in ms until another free trail slot may be refilled.
        /// </summary>
        float f_TimeSinceLastFollow = 0.0f;
        /// <summary>
        /// Per-slot velocity in trail mode, per-extra-particle velocity in burst mode.
        /// </summary>
        Vector2[] v2_FollowDirections;
        float f_Time = 0.0f;
        /// <summary>
        /// Scale shared by all 24 main bits in burst mode.
        /// </summary>
        float f_Scale;
        float f_Speed;

        /// <summary>
        /// Directions differ in length, 0.5 for (0.5, 0) and about 1.41 for (1, 1), so the burst
        /// spreads as two nested square rings rather than a circle.
        /// </summary>
        static Vector2[] v2_Directions;
        static Texture2D t_0;
        static Texture2D t_1;
        static Vector2 v2_Up = new Vector2(0, -0.3f);
        /// <summary>
        /// Shared by every instance: incremented by each Reset and cleared at the start of each
        /// Update.
        /// </summary>
        static int i_NumThisFrame = 0;

        public bool Remove { get; set; }

        public BitSpray()
        {
        }

        public void Update(GameTime gameTime)
        {
            // Cleared even when this spray is already removed, so the cap only counts Resets made
            // since the latest Update of any spray.
            i_NumThisFrame = 0;

            if (Remove)
                return;

            // Milliseconds is only the millisecond component of the elapsed TimeSpan, from 0 to
            // 999.
            float f_Elapsed = gameTime.ElapsedGameTime.Milliseconds;
            f_Time += f_Elapsed;

            if (!b_BitFollow)
            {
                // Speed falls linearly with age: 0.7 at 0 ms, 0.2 at 750 ms, zero at 1050 ms and
                // -0.3 at 1500 ms, so the main bits slow, stop and drift back toward the centre
                // before removal.
                f_Speed = f_BaseSpeed - f_Time / f_Duration;
                // After 500 ms the shared scale drops 0.001 per ms, going from 1 to 0 over the
                // remaining 1000 ms.
                if (f_Time > 500)
                {
                    f_Scale -= f_Elapsed * 0.001f;
                }
                for (int i = 0; i < i_BitsPerSpray; i++)
                {
                    v2_Positions[i] += v2_Directions[i] * f_Elapsed * f_Speed;
                }

                // Extras move at their own fixed velocity and shrink 0.0005 per ms, so a start
                // scale of 0.8 vanishes after 1600 ms and 0.2 after 400 ms.
                for (int i = i_BitsPerSpray; i < i_BitsPerSpray * i_ExtraParticles; i++)
                {
                    v2_Positions[i] += v2_FollowDirections[i - i_BitsPerSpray] * f_Elapsed;
                    f_Scales[i - i_BitsPerSpray] -= f_Elapsed * 0.0005f;
                }

                if (f_Time > f_Duration)
                    Remove = true;
            }
            else
            {
                // A trail lives exactly as long as its owner; elapsed time never sets Remove in
                // this branch.
                if (go_Owner.Remove)
                    Remove = true;
                else
                {
                    f_TimeSinceLastFollow -= f_Elapsed;
                    for (int i = 0; i < i_BitsPerSpray; i++)
                    {
                        f_Times[i] -= f_Elapsed;
                        // A live slot's scale falls from 0.5 to 0 over its 500 ms life while it
                        // drifts along its stored direction.
                        if (f_Times[i] > 0)
                        {
                            f_Scales[i] = 0.5f * (f_Times[i] / 500f);
                            v2_Positions[i] += v2_FollowDirections[i] * f_Elapsed * 0.1f;
                            continue;
                        }

                        // New guy
                        if (f_TimeSinceLastFollow < 0)
                        {
                            f_TimeSinceLastFollow = 75f;

                            // Create new
                            CreateNewFollower(i);
                        }  
                    }
                }
            }
        }
        /// <summary>
        /// Restarts slot i at the pawn's position with a 500 ms life, a random 0 or 1 texture, and
        /// v2_Up turned by the negated pawn rotation plus a random angle of up to an eighth turn
        /// either way.
        /// </summary>
        private void CreateNewFollower(int i)
        {
            f_Times[i] = 500;

            v2_Positions[i] = go_Owner.Pawn.Position;
            float f_Rot = -go_Owner.Pawn.Rotation;
            f_Rot += Helper.GetRandomFloat(-MathHelper.PiOver4, MathHelper.PiOver4);
            v2_FollowDirections[i] = Helper.RotateVector2(v2_Up, f_Rot);
            b_IsZero[i] = Helper.GetRandomInt(0, 2) == 0;

        }

        /// <summary>
        /// Main bits all share f_Scale in burst mode; in trail mode only slots with life left are
        /// drawn, each at its own scale.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            if (Remove)
                return;

            for (int i = 0; i < i_BitsPerSpray; i++)
            {
                Texture2D t = t_1;
                if (b_IsZero[i])
                    t = t_0;
                if (!b_BitFollow)
                    Graphics.DrawSprite(t, v2_Positions[i], c_Colour,
                            OctopedeGame.Instance.Board.CellSizeHalf,
                            f_Scale, 0f, 0.3f);
                else if (f_Times[i] > 0)
                {
                    Graphics.DrawSprite(t, v2_Positions[i], c_Colour,
                        OctopedeGame.Instance.Board.CellSizeHalf,
                        f_Scales[i], 0f, 0.3f);
                }
            }
            if (!b_BitFollow)
            {
                // Extras exist only in burst mode and are skipped once their scale is no longer
                // positive.
                for (int i = i_BitsPerSpray; i < i_BitsPerSpray * i_ExtraParticles; i++)
                {
                    Texture2D t = t_1;
                    if (b_IsZero[i - i_BitsPerSpray])
                        t = t_0;
                    if (f_Scales[i - i_BitsPerSpray] > 0)
                    {
                        Graphics.DrawSprite(t, v2_Positions[i], c_Colour,
                            OctopedeGame.Instance.Board.CellSizeHalf,
                            f_Scales[i - i_BitsPerSpray], 0f, 0.3f);
                    }
                }
            }
        }

        /// <summary>
        /// A non-null owner selects trail mode and ignores x and y; a null owner selects a burst
        /// centred on board cell (x, y).
        /// </summary>
        public void Reset(int x, int y, Color colour, GameObject owner)
        {
            i_NumThisFrame++;
            // The 31st and later Reset only sets Remove and leaves the previous arrays, colour and
            // timers as they were.
            if (i_NumThisFrame > i_MaxPerFrame)
                Remove = true;
            else
            {

            if (owner != null)
            {
                b_IsZero = new bool[i_BitsPerSpray];
                v2_FollowDirections = new Vector2[i_BitsPerSpray];
                v2_Positions = new Vector2[i_BitsPerSpray];
                go_Owner = owner;
                b_BitFollow = true;
                f_Times = new float[i_BitsPerSpray];
                f_Scales = new float[i_BitsPerSpray];
                f_TimeSinceLastFollow = 0;
                // Only slots 0 and 1 start live; the rest get -1 so that Update refills them one
                // at a time, beginning on the first update because the countdown starts at 0.
                for (int i = 0; i < i_BitsPerSpray; i++)
                {
                    if (i < 2)
                        CreateNewFollower(i);
                    else
                        f_Times[i] = -1;
                }
            }
            else
            {
                int i_len = i_BitsPerSpray * i_ExtraParticles;
                v2_Positions = new Vector2[i_len];
                b_IsZero = new bool[i_len];
                Vector2 v2_Pos =
                    OctopedeGame.Instance.Board.CoordCentreScreenPosition(x, y);

                go_Owner = null;
                b_BitFollow = false;

                v2_FollowDirections = new Vector2[i_len - i_BitsPerSpray];
                f_Scales = new float[i_len - i_BitsPerSpray];



                for (int i = 0; i < i_BitsPerSpray; i++)
                {
                    v2_Positions[i] = v2_Pos;
                    b_IsZero[i] = Helper.GetRandomInt(0, 2) == 0;
                }
                // i_A cycles 1, 2, 3, 4, so successive extras take random angles in the quarter
                // turns starting at 90, 180, 270 and 360 degrees, giving 24 extras per quadrant;
                // the factor 0.2 to 1 sets how fast each one flies.
                int i_A = 1;
                for (int i = i_BitsPerSpray; i < i_len; i++)
                {
                    v2_Positions[i] = v2_Pos;
                    b_IsZero[i] = Helper.GetRandomInt(0, 2) == 0;
                    float f_Angle = MathHelper.PiOver2 * i_A;

                    f_Scales[i - i_BitsPerSpray] = Helper.GetRandomFloat(0.2f, 0.8f);
                    v2_FollowDirections[i - i_BitsPerSpray] = Helper.RotateVector2(Vector2.UnitY,
                               Helper.GetRandomFloat(f_Angle, f_Angle + MathHelper.PiOver2)) *
                            Helper.GetRandomFloat(0.2f, 1f);

                    i_A++;
                    if (i_A >= i_ExtraParticles)
                        i_A = 1;
                }
            }


                c_Colour = colour;
            // Both modes restart age and burst scale here, and the spray becomes live.
            f_Time = 0;
            f_Scale = 1;
            Remove = false;
            }
        }

        /// <summary>
        /// Must run once before any spray is reset or drawn. It walks the grid -1 to 1 in half
        /// steps on each axis and skips the centre, giving exactly 24 directions.
        /// </summary>
        public static void Load()
        {
            t_0 = Loader.LoadTexture2D("sprites/0");
            t_1 = Loader.LoadTexture2D("sprites/1");

            float[] f = new float[] { -1, -0.5f, 0, 0.5f, 1 };
            int i = 0;
            v2_Directions = new Vector2[i_BitsPerSpray];
            for (int x = 0; x < f.Length; x++)
                for (int y = 0; y < f.Length; y++)
                {
                    if (f[x] == 0 && f[y] == 0)
                        continue;
                    v2_Directions[i] = new Vector2(f[x], f[y]);
                    i++;
                }
        }
    }
}
