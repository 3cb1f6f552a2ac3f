/*
 * Shows a coloured text label that stays still for 500 ms after Reset. It then glides toward (190,
 * 730) when down is true, or toward (620, 60) otherwise, and flags itself for removal once within
 * 10 units of that point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using JalvaLin;

namespace Octopede
{
    public sealed class ScoreFloat
    {
        static Vector2 v2_TargetPosition = new Vector2(190f, 730f);
        static Vector2 v2_TargetPositionTop = new Vector2(620f, 60f);
        const float f_DelayTime = 500f;

        string s_Word;
        Vector2 v2_Position;
        Color c_Colour;
        float f_Time;

        bool b_Down;

        public bool Remove { get; set; }

        public ScoreFloat()
        {
        }

        public void Update(GameTime gameTime)
        {
            // The label accumulates whole milliseconds since the last Reset.
            f_Time += gameTime.ElapsedGameTime.Milliseconds;

            if (f_Time > f_DelayTime)
            {

                if (b_Down)
                {
                    // Each update closes one fifteenth of the remaining gap, so the label slows as
                    // it arrives: 150 units away becomes 140. Because the gap never reaches
                    // exactly zero, the 10 unit cutoff ends the glide.
                    v2_Position += (v2_TargetPosition - v2_Position) / 15f;
                    if (Vector2.Distance(v2_Position, v2_TargetPosition) <= 10f) Remove = true;
                }
                else
                {
                    v2_Position += (v2_TargetPositionTop - v2_Position) / 15f;

                    if (Vector2.Distance(v2_Position, v2_TargetPositionTop) <= 10f) Remove = true;
                }
            }
        }

        public void Draw(GameTime gameTime)
        {
            if (Remove) return;

            Graphics.DrawEmbossString(Loader.Fonts["Digitek"], s_Word, v2_Position, c_Colour, Color.Black, 2f, 0.2f);
        }

        /// <summary>
        /// Setting f_Time back to zero restarts the 500 ms pause for each reuse.
        /// </summary>
        public void Reset(Vector2 pos, string words, Color colour, bool down)
        {
            v2_Position = pos;
            s_Word = words;
            c_Colour = colour;
            b_Down = down;
            f_Time = 0f;
            Remove = false;
        }
    }
}
