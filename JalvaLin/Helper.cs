#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using JalvaLin.Helpers;
#endregion

namespace JalvaLin
{
    /// <summary>
    /// Static helpers shared by the game. The random generator is set up in Load, so the random
    /// methods can be called only after Load has run.
    /// </summary>
    public class Helper : ServicesComponent
    {
        #region General Variables

        static Random r_Rand;

        #endregion
        #region Properties

        /// <summary>
        /// The total size of the screen
        /// </summary>
        public static Vector2 ScreenSize { get; private set; }

        /// <summary>
        /// Center of the screen 
        /// </summary>
        public static Vector2 ScreenSizeHalf { get; private set; }
        #endregion
        #region Constructor
        #endregion
        #region Methods

        #region Load Content

        public override void Load(ContentManager content, GraphicsDeviceManager devicemanager)
        {
            // ScreenSize comes from the back buffer, while ScreenSizeHalf comes from Settings. The
            // two agree only while those sources hold the same size.
            ScreenSize = new Vector2(Graphics.DeviceManager.PreferredBackBufferWidth, Graphics.DeviceManager.PreferredBackBufferHeight);
            ScreenSizeHalf = new Vector2(Settings.ScreenWidth / 2, Settings.ScreenHeight / 2);

            // Until this runs, r_Rand is null and GetRandomInt or GetRandomFloat throw a
            // NullReferenceException.
            r_Rand = new Random();

            base.Load(content, devicemanager);
        }
        #endregion

        #region Random Number Generator

        /// <summary>
        /// max is exclusive: GetRandomInt(0, 3) gives 0, 1 or 2. min == max returns min, and min
        /// &gt; max throws ArgumentOutOfRangeException.
        /// </summary>
        public static int GetRandomInt(int min, int max)
        {
            return r_Rand.Next(min, max);
        }

        public static float GetRandomFloat(float min, float max)
        {
            // NextDouble is in [0, 1), so the result is in [min, max). For min 2 and max 5, a draw
            // of 0.5 gives 2 + 0.5 * 3 = 3.5.
            return (((float)r_Rand.NextDouble()) * (max - min)) + min;
        }

        #endregion

        #region Math

        /// <summary>
        /// Brings x into [0, y) by repeated steps: Wrap(7, 3) = 1 and Wrap(-1, 3) = 2. y must be
        /// positive, because with zero or negative y the loops do not end. The cost grows with |x|
        /// / y.
        /// </summary>
        public static int Wrap(int x, int y)
        {
            while (x >= y)
            {
                x -= y;
            }
            while (x < 0)
            {
                x += y;
            }
            return x;
        }

        /// <summary>
        /// Rotates a vector by the specified angle
        /// </summary>
        /// <param name="vector">A vector to rotate</param>
        /// <param name="angle">Angle (in radians) to rotate the vector</param>
        public static Vector2 RotateVector2(Vector2 vector, float angle)
        {
            // Positive angles turn +X toward +Y: (1, 0) rotated by PI/2 gives about (0, 1). With
            // screen Y pointing down, that looks clockwise.
            var sin = (float)Math.Sin(angle);
            var cos = (float)Math.Cos(angle);

            return new Vector2(
                vector.X * cos - vector.Y * sin,
                vector.Y * cos + vector.X * sin);
        }

        #endregion

        #region Text

        /// <summary>
        /// Greedy word wrap. Each word is measured with its trailing space, and every line keeps
        /// that trailing space. A word wider than length is not split; it gets a line of its own.
        /// Runs of spaces collapse to one, and null text throws.
        /// </summary>
        public static string[] StringAsArrayOfMeasuredLines(string text, SpriteFont spriteFont, float length)
        {
            // Declares and sets a list to be returned by this method
            List<string> returnList = new List<string>();

            // Splits the text into words, which will be checked for
            // their length later on
            string[] words = text.Split(new char[] { ' ' },
                StringSplitOptions.RemoveEmptyEntries);

            // Declares a string for the current line in process
            string currentString = "";

            // Declares and sets a float value to indicate the 
            // currentLineWidth, so that its width in pixel can be checked.
            float currentLineWidth = 0.0f;

            // Iterates through all words and checks for
            // their length in pixel among other things, so that it does
            // not exceed the length of the rectangle
            for (int i = 0; i < words.Length; i++)
            {
                // Declares and sets a float to calculate the lenght of a certain word
                // in conjunction with the SpriteFont which was passed to this method.
                float wordLength = spriteFont.MeasureString(words[i] + " ").X;

                // Adds the wordLength to the currentLineWidth
                currentLineWidth += wordLength;

                // The following if-instruction checks if the
                // currentLineWidth exceeds the width of the rectangle, in case it does,
                // currentString is added to returnList and its string is resetted.
                if (currentLineWidth > length && currentString.Length > 0)
                {
                    // The current word moves to the new line, so that line's width starts from
                    // this word alone.
                    currentLineWidth = wordLength;
                    returnList.Add(currentString);
                    currentString = "";
                }

                currentString += words[i] + " ";
            }

            // The last line is added unconditionally, so empty or all-space text returns one empty
            // string.
            returnList.Add(currentString);

            string[] returnArray = new string[returnList.Count];

            for (int i = 0; i < returnList.Count; i++)
            {
                returnArray[i] = returnList[i];
            }

            return returnArray;
        }

        #endregion

        #region Seconds to 00:00:00

        /// <summary>
        /// reformats a given integer in seconds to a 00:00:00 format
        /// </summary>
        public static string SecondsToTime(int seconds)
        {
            // Examples: 5 gives "0:05", 65 gives "1:05", and 3725 gives "1:02:05". Negative input
            // is not normalised: -5 gives "0:-5".
            int minutes = 0;
            int hours = 0;

            while (seconds >= 60)
            {
                minutes++;
                seconds -= 60;
            }

            while (minutes >= 60)
            {
                hours++;
                minutes -= 60;
            }
            string sse = seconds.ToString();
            string sm = minutes.ToString() + ":";
            string sh = hours.ToString() + ":";

            if (sse.Length == 1) sse = "0" + sse;
            // sm already holds the ":", so a length of 2 means a single-digit minute. Minutes are
            // padded only when hours are shown.
            if (hours > 0 && sm.Length == 2) sm = "0" + sm;

            string time = "";
            if (hours != 0) time += sh;
            time += sm + sse;

            return time;
        }


        #endregion

        #endregion
    }
}
