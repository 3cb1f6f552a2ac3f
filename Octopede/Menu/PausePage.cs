/*
 * Shows the pause overlay and handles its input. The player can move between an MI_OResume and an
 * MI_OBackToMenu item, run the selected one, or unpause directly. Update must run every frame
 * while paused; it counts consecutive frames so the pause control cannot unpause until more than
 * 100 have passed. A gap between calls shows the page was shut in the meantime.
 */
using JalvaLin;
using JalvaLin.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace Octopede.Menu
{
    /// <summary>
    ///   Page for when the game is paused
    /// </summary>
    public class PausePage
    {
        private Texture2D t_Background;
        private Texture2D t_Detail;
        /// <summary>
        /// Border fade drawn last, at the top-left corner with default parameters.
        /// </summary>
        private Texture2D t_Fade;
        private Vector2 v2_BackgroundCentre;

        private Vector2 v2_BackgroundPos = new Vector2(512, 384);
        private Vector2 v2_DetailPosition = new Vector2(270, 470);

        private int i_Selection = 0;
        private List<MenuItem> mi_Items = new List<JalvaLin.Menu.MenuItem>();

        /// <summary>
        /// Consecutive updates since the page opened or since its last action; the pause control is
        /// ignored until this exceeds 100.
        /// </summary>
        private int i_FrameWait = 0;
        /// <summary>
        /// Total game time at the previous Update, used to detect frames in which the page was not
        /// updated.
        /// </summary>
        private System.TimeSpan ts_LastUpdate;

        /// <summary>
        ///   Constructor
        /// </summary>
        public PausePage()
        {
            // The prompt graphic is chosen once, from the primary input type at construction.
            if (Input.PrimaryPlayer == Input.PlayerType.Keyboard)
                t_Detail = Loader.LoadTexture2D("ui//ui_symbols");
            else
                t_Detail = Loader.LoadTexture2D("ui//ui_buttons");

            // Items sit 40 left of and 60 above the detail graphic, at (230, 410) and (610, 410);
            // neither has an owner page.
            Vector2 v2_pos = v2_DetailPosition - new Vector2(40, 60);
            mi_Items.Add(new MI_OResume(null, v2_pos));
            mi_Items.Add(new MI_OBackToMenu(null, v2_pos + new Vector2(380, 0)));

            t_Background = Loader.LoadTexture2D("ui/ui_pause");
            t_Fade = Loader.LoadTexture2D("ui//ui_borderfade");
            // The background is drawn about this centre, so it lands centred on (512, 384).
            v2_BackgroundCentre = new Vector2(t_Background.Width / 2, t_Background.Height / 2);
        }

        /// <summary>
        ///   Update function
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // The page was shut since its last update (the game resumed by Escape): count the wait afresh
            if (gameTime.TotalGameTime - ts_LastUpdate > gameTime.ElapsedGameTime)
                i_FrameWait = 0;
            ts_LastUpdate = gameTime.TotalGameTime;

            i_FrameWait++;

            // Left and right step through the items with wrap-around; with two items either one
            // just toggles the selection.
            if (Input.Controls_MenuLeft())
            {
                i_Selection++;
                if (i_Selection == mi_Items.Count)
                    i_Selection = 0;
            }
            else if (Input.Controls_MenuRight())
            {
                i_Selection--;
                if (i_Selection == -1)
                    i_Selection = mi_Items.Count - 1;
            }

            // Running an item restarts the frame wait, so the pause control cannot fire straight
            // afterwards.
            if (Input.Controls_MenuOn())
            {
                i_FrameWait = 0;
                mi_Items[i_Selection].Execute(gameTime);
            }

            if (Input.Controls_Pause() && i_FrameWait > 100)
            {
                JalvaLin.States.GameState.Paused = false;
                i_FrameWait = 0;
            }

            // On a gamepad, A unpauses at once without the frame wait, and B runs the last item,
            // the back-to-menu one.
            if (Input.PrimaryPlayer != Input.PlayerType.Keyboard)
            {
                if (Input.ButtonTapped(Buttons.A, Input.PrimaryPlayer))
                {
                    JalvaLin.States.GameState.Paused = false;
                    i_FrameWait = 0;
                }
                if (Input.ButtonTapped(Buttons.B, Input.PrimaryPlayer))
                    mi_Items[mi_Items.Count - 1].Execute(gameTime);
            }
        }

        /// <summary>
        ///   Draw function
        /// </summary>
        /// <param name = "gameTime">The game time object</param>
        public void Draw(GameTime gameTime)
        {
            // Background depth 0.11 and detail depth 0.1 set how these two layer against each
            // other.
            Graphics.DrawSprite(t_Background, v2_BackgroundPos, Color.White,
                v2_BackgroundCentre, 1f, 0f, 0.11f);
            Graphics.DrawSprite(t_Detail, v2_DetailPosition, Color.White, 0.1f);

            for (int i = 0; i < mi_Items.Count; i++)
            {
                if (i_Selection != i)
                    mi_Items[i].DrawUnselected(gameTime);
                else
                    mi_Items[i].DrawSelected(gameTime);
            }

            Graphics.DrawSprite(t_Fade, Vector2.Zero, Color.White);
        }
    }
}
