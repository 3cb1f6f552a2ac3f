using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JalvaLin;

namespace Octopede
{
    /// <summary>
    /// The lit frame drawn round the scaled game board
    /// </summary>
    public static class OctopedeBorder
    {
        #region Variables
            #region Constants
                /// <summary>
                /// Width of the frame round the board, in board pixels
                /// </summary>
                private const float f_FrameWidth = 32f;
                /// <summary>
                /// Time a flash is lit, and then unlit (ms)
                /// </summary>
                private const float f_FlashGap = 150f;
                /// <summary>
                /// Time each set of lights is lit when alternating (ms)
                /// </summary>
                private const float f_AlternateGap = 250f;
                private const int i_LightsAcross = 16;
                private const int i_LightsDown = 10;
            #endregion

            #region Textures
                private static Texture2D t_Frame;
                private static Texture2D t_Light;
                private static Vector2 v2_FrameCentre;
                private static Vector2 v2_LightCentre;
            #endregion

            #region Lights
                /// <summary>
                /// Screen colour of each LightColour
                /// </summary>
                private static Color[] c_Colours = { Color.Red, Color.Cyan, Color.Green, Color.Yellow };
                /// <summary>
                /// Light positions round the frame, from the board's centre, in board pixels
                /// </summary>
                private static List<Vector2> list_Lights = new List<Vector2>();
                private static LightColour lc_Constant = LightColour.Green;
                private static LightColour lc_Flash;
                private static int i_FlashesLeft = 0;
                private static float f_FlashTime = 0;
                private static float f_AlternateTime = 0;
                private static int i_AlternateSet = 0;

                /// <summary>
                /// Set each frame to make the two sets of lights take turns for that frame
                /// </summary>
                public static bool AlternateDisplay { get; set; }
            #endregion
        #endregion

        #region Load
        /// <summary>
        /// Loads the frame art and places the lights
        /// </summary>
        public static void Load()
        {
            // Loaded before the light positions are worked out, because the sprite centres depend
            // on the texture sizes.
            t_Frame = Loader.LoadTexture2D("ui/ui_border");
            t_Light = Loader.LoadTexture2D("ui/ui_borderlight");
            v2_FrameCentre = new Vector2(t_Frame.Width / 2, t_Frame.Height / 2);
            v2_LightCentre = new Vector2(t_Light.Width / 2, t_Light.Height / 2);

            // Walk round the middle of the frame, so neighbouring lights alternate sets
            Vector2 half = OctopedeSkeleton.HalfGameBoardSize + new Vector2(f_FrameWidth / 2, f_FrameWidth / 2);
            // Side lengths are split into equal steps. If HalfGameBoardSize were (400, 300), half
            // would be (416, 316), stepX 52 and stepY 63.2.
            float stepX = half.X * 2 / i_LightsAcross;
            float stepY = half.Y * 2 / i_LightsDown;

            list_Lights.Clear();
            // Each side starts at its own corner and stops one step short of the next, so every
            // corner is added once. That gives 16 + 10 + 16 + 10 = 52 lights.
            for (int i = 0; i < i_LightsAcross; i++) list_Lights.Add(new Vector2(-half.X + stepX * i, -half.Y));
            for (int i = 0; i < i_LightsDown; i++) list_Lights.Add(new Vector2(half.X, -half.Y + stepY * i));
            for (int i = 0; i < i_LightsAcross; i++) list_Lights.Add(new Vector2(half.X - stepX * i, half.Y));
            for (int i = 0; i < i_LightsDown; i++) list_Lights.Add(new Vector2(-half.X, half.Y - stepY * i));
        }
        #endregion

        #region Light Control
        /// <summary>
        /// Sets the colour the lights hold
        /// </summary>
        public static void ConstantLights(LightColour colour)
        {
            lc_Constant = colour;
        }

        /// <summary>
        /// Flashes the lights a number of times, then goes back to the held colour
        /// </summary>
        public static void ActivateLights(LightColour colour, int times)
        {
            lc_Flash = colour;
            // Restarts the flash count and cycle, replacing any flash still running. With times of
            // 0 or less, only the held colour shows.
            i_FlashesLeft = times;
            f_FlashTime = 0;
        }
        #endregion

        #region Update and Draw
        public static void Update(GameTime gameTime)
        {
            // Uses only the milliseconds part of the frame time.
            float elapsed = gameTime.ElapsedGameTime.Milliseconds;

            if (i_FlashesLeft > 0)
            {
                f_FlashTime += elapsed;
                // One flash is a full lit-then-unlit cycle of 2 × 150 = 300 ms. Any time past the
                // cycle is dropped rather than carried over.
                if (f_FlashTime >= f_FlashGap * 2)
                {
                    f_FlashTime = 0;
                    i_FlashesLeft--;
                }
            }

            f_AlternateTime += elapsed;
            if (f_AlternateTime >= f_AlternateGap)
            {
                f_AlternateTime = 0;
                // Toggles between 0 and 1 to match i % 2 in Draw.
                i_AlternateSet = 1 - i_AlternateSet;
            }
        }

        /// <summary>
        /// Draws the frame and lights round the board, scaled as the board is
        /// </summary>
        public static void Draw(GameTime gameTime)
        {
            float scale = OctopedeSkeleton.GameBoardScale;
            Graphics.DrawSprite(t_Frame, Helper.ScreenSizeHalf, Color.White, v2_FrameCentre, scale, 0, 1f);

            // Indexed by the enum's integer value, so c_Colours must keep the order of
            // LightColour's values.
            Color colour = c_Colours[(int)lc_Constant];
            bool lit = true;
            if (i_FlashesLeft > 0)
            {
                colour = c_Colours[(int)lc_Flash];
                // Lit for the first 150 ms of each 300 ms cycle and dark for the rest.
                lit = f_FlashTime < f_FlashGap;
            }

            if (lit)
            {
                // With 52 lights the count is even, so the last light and the first light also
                // fall in different sets.
                for (int i = 0; i < list_Lights.Count; i++)
                {
                    // Set 0 is the even indices and set 1 the odd ones, so neighbouring lights
                    // take turns.
                    if (AlternateDisplay && i % 2 != i_AlternateSet) continue;
                    Graphics.DrawSprite(t_Light, Helper.ScreenSizeHalf + list_Lights[i] * scale, colour, v2_LightCentre, scale, 0, 0.9f);
                }
            }

            // Cleared after every draw, so a caller that stops setting it gets steady lights from
            // the next frame on.
            AlternateDisplay = false;
        }
        #endregion
    }
}
