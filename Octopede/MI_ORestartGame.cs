/*
 * Menu item labelled Play again: when chosen it starts a fresh game through OctopedeGame and
 * restarts the music, and while highlighted it lists the text lines it was built with.
 */
using JalvaLin;
using JalvaLin.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Octopede
{
    public class MI_ORestartGame : MenuItem
    {
        /// <summary>
        /// Lines supplied by the caller; the first is drawn as a yellow heading.
        /// </summary>
        private string[] s_Text;
        protected Vector2 v2_TextPosition = new Vector2(440, 175);

        public MI_ORestartGame(MenuPage owner, Vector2 position, string[] text)
            : base(owner, position)
        {
            Text = "Play again";
            s_Text = text;
        }

        public override void Execute(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.Execute(gameTime);
            OctopedeGame.Instance.StartNewGame();
            Sound.RestartGameMusic();
        }

        public override void DrawSelected(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.DrawSelected(gameTime);

            // Lines run down from (440, 175) in 30-pixel steps, the first yellow and the rest
            // green, all in the Digitek font at scale 1.5.
            Vector2 v2_WaypointPos = v2_TextPosition;

            for (int i = 0; i < s_Text.Length; i++)
            {
                Color c = Color.Green;
                if (i == 0)
                    c = Color.Yellow;

                Graphics.DrawEmbossString(Loader.Fonts["Digitek"], s_Text[i], v2_WaypointPos, c, Color.Black, 1.5f);

                v2_WaypointPos += new Vector2(0, 30);
            }
        }
    }
}
