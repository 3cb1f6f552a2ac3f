/*
 * Shows a list of tutorial images as pages that the player flips through with the menu left and
 * right controls. The constructor loads one texture per page name. GotFocus moves the page index
 * and clamps it to the loaded range, and DrawSelected draws a "Page k / N" caption with the
 * current image.
 */
namespace JalvaLin.Menu
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Audio;
    using JalvaLin.States;

    // a slide show, basically custom menu item
    public class MI_OInstCustom : MenuItem
    {
        /// <summary>
        /// Counts the pages between the two bounds, inclusive. With three page names the bounds are
        /// 0 and 2, so this gives 3.
        /// </summary>
        public int NumPages
        {
            get
            {
                return 1 + (this.i_MaxPage - this.i_MinPage);
            }
        }

        private static Vector2 v2_InstructionsPosition = new Vector2(440.0f, 175.0f);

        private Texture2D[] t_Pages;
        private int i_Selection = 0;

        private int i_MinPage = 0;
        private int i_MaxPage = 20;

        public MI_OInstCustom(MenuPage owner, Vector2 position, string text, string[] pages)
            : base(owner, position)
        {
            this.Text = text;
            this.i_MinPage = 0;
            this.i_MaxPage = pages.Length - 1;
            this.i_Selection = 0;
            this.t_Pages = new Texture2D[pages.Length];
            for (int n = 0; n < this.t_Pages.Length; n++)
                this.t_Pages[n] = Loader.LoadTexture2D("tutorial/tutorial_" + pages[n]);
        }

        public override void GotFocus(GameTime gameTime)
        {
            base.GotFocus(gameTime);
            if (Input.Controls_MenuLeft())
            {
                this.i_Selection--;
                Sound.PlaySound("selection_down");
            }
            else if (Input.Controls_MenuRight())
            {
                this.i_Selection++;
                Sound.PlaySound("selection_up");
            }

            // Clamping after the move keeps the index inside the page range, so pressing left on
            // the first page leaves it at 0. The sound still plays in that case.
            this.i_Selection = MathHelper.Clamp(this.i_Selection, this.i_MinPage, this.i_MaxPage);
        }

        public override void DrawSelected(GameTime gameTime)
        {
            base.DrawSelected(gameTime);
            Vector2 pos = MenuPage.SubMenuPosition;
            SpriteFont font = Loader.Fonts["MenuContent"];
            // The caption is one-based and relative to the first page, so selection 0 of 3 pages
            // reads "Page 1 / 3".
            Graphics.DrawEmbossString(font, "Page " + (this.i_Selection-this.i_MinPage+1) + " / " + this.NumPages, pos + MenuPage.ItemOffset, Color.Yellow, Color.Black, 2.0f);
            Graphics.DrawSprite(t_Pages[this.i_Selection],
                MI_OInstCustom.v2_InstructionsPosition, Color.White, 0.3f);
        }

    }
}
