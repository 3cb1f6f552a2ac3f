/*
 * Builds the How To Play menu page. Its paging item steps through twenty numbered tutorial images
 * with the left and right menu controls, and a back item follows it. While the page is open, the
 * owner page stops drawing itself; exiting turns that back on.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JalvaLin;
using JalvaLin.Menu;

namespace JalvaLin.Menu
{
    public class MI_OInstructions : MenuItem
    {
        /// <summary>
        /// Zero-based page index. It is shown to the player as one higher and used as-is in the
        /// texture name.
        /// </summary>
        int i_Selection = 0;
        /// <summary>
        /// The selection is clamped to 0 through this value minus one, so 20 allows tutorial_0 to
        /// tutorial_19.
        /// </summary>
        int i_NumPages = 20;
        Vector2 v2_InstructionsPosition = new Vector2(440f,175f); 

        public MI_OInstructions(MenuPage owner, Vector2 position)
            : base(owner, position)
        {
            Text = "How To Play";
        }

        public override void GotFocus(GameTime gameTime)
        {
            base.GotFocus(gameTime);

            // One press moves one page and plays the sound, even when the clamp below then undoes
            // the move.
            if (Input.Controls_MenuLeft())
            {
                i_Selection--;
                Sound.PlaySound("selection_down");
            }
            else if (Input.Controls_MenuRight())
            {
                i_Selection++;
                Sound.PlaySound("selection_down");
            }

            // The page clamps instead of wrapping: left on page 0 gives -1, which clamps back to
            // 0, and right on page 19 stays at 19.
            i_Selection = MathHelper.Clamp(i_Selection, 0, i_NumPages - 1);
        }

        public override void DrawSelected(GameTime gameTime)
        {
            base.DrawSelected(gameTime);

            // The += passes a position one ItemOffset below the sub-menu position to the label.
            Vector2 pos = MenuPage.SubMenuPosition;
            Graphics.DrawEmbossString(Loader.Fonts["MenuContent"],
                "Page " + (i_Selection + 1) + " / " + i_NumPages, pos += MenuPage.ItemOffset, Color.Yellow, Color.Black, 2f);

            // The zero-based index means the label "Page 1 / 20" shows tutorial_0.
            Graphics.DrawSprite(Loader.LoadTexture2D("tutorial/tutorial_" + i_Selection),
                v2_InstructionsPosition, Color.White);
        }
    }

    /// <summary>
    /// The How to play page: the tutorial slides and a way back, laid out on the left like the scores page
    /// </summary>
    public class InstructionsPage : MenuPage
    {
        public InstructionsPage(MenuPage owner)
            : base(owner)
        {
            // Items are stacked downward from the menu position, one ItemOffset apart.
            Vector2 vPosition = v2_MenuPosition;

            list_Items.Add(new MI_OInstructions(this, vPosition));
            list_Items.Add(new MI_Back(this, vPosition += ItemOffset));

            // The owner must be non-null here; ExitThisPage sets this flag back to true.
            owner.AlwaysDrawSelf = false;
        }

        public override void ExitThisPage()
        {
            // This is restored before the base exit, so the owner draws itself again once this
            // page is left.
            mp_Owner.AlwaysDrawSelf = true;
            base.ExitThisPage();
        }
    }
}
