using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JalvaLin.States;

namespace JalvaLin.Menu
{
    /// <summary>
    /// A page of MenuItems; a page can open sub-pages of its own, which then take the input until they are exited
    /// </summary>
    public class MenuPage : State
    {
        #region Layout

        /// <summary>
        /// Where the first item of a page on the left is drawn, set by the root page
        /// </summary>
        protected static Vector2 v2_MenuPosition;

        /// <summary>
        /// These layout values are static, so every page and item shares them.
        /// </summary>
        static Vector2 v2_SubMenuPosition; public static Vector2 SubMenuPosition { get { return v2_SubMenuPosition; } set { v2_SubMenuPosition = value; } } // Where sub-pages and item details are drawn
        static Vector2 v2_ItemOffset; public static Vector2 ItemOffset { get { return v2_ItemOffset; } set { v2_ItemOffset = value; } } // The step from one item to the next
        static Color c_ItemColour; public static Color ItemColour { get { return c_ItemColour; } set { c_ItemColour = value; } }
        static Color c_ItemSelectedColour; public static Color ItemSelectedColour { get { return c_ItemSelectedColour; } set { c_ItemSelectedColour = value; } }
        static float f_ItemThickness; public static float ItemThickness { get { return f_ItemThickness; } set { f_ItemThickness = value; } }

        #endregion
        #region General Variables

        protected List<MenuItem> list_Items = new List<MenuItem>();
        /// <summary>
        /// Index into list_Items. Update wraps it to stay within the list.
        /// </summary>
        protected int i_Selection = 0;

        /// <summary>
        /// The open sub-pages, the top one is the one in use
        /// </summary>
        protected Stack<MenuPage> stack_SubPages = new Stack<MenuPage>();

        /// <summary>
        /// The page that opened this one, null for a root page
        /// </summary>
        protected MenuPage mp_Owner = null;

        #endregion
        #region Properties

        /// <summary>
        /// Draws this page's items even while a sub-page is open
        /// </summary>
        private bool b_AlwaysDrawSelf = false;
        public bool AlwaysDrawSelf
        {
            get
            {
                return b_AlwaysDrawSelf;
            }
            set
            {
                b_AlwaysDrawSelf = value;
            }
        }

        #endregion
        #region Constructor

        public MenuPage(MenuPage owner)
        {
            mp_Owner = owner;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Opens a sub-page on top of this page
        /// </summary>
        public void PushState(MenuPage page)
        {
            if (page != null)
                stack_SubPages.Push(page);
        }

        /// <summary>
        /// Takes this page off its owner's sub-pages
        /// </summary>
        public virtual void ExitThisPage()
        {
            // Pops the owner's top sub-page. Update only calls this while this page is that top
            // page, and only when it has an owner.
            mp_Owner.stack_SubPages.Pop();
        }

        /// <summary>
        /// Updates the top sub-page if one is open, else moves the selection and updates the items
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Only the top sub-page takes input. Returning here keeps the pages beneath it from
            // reacting to the same key press.
            if (stack_SubPages.Count > 0)
            {
                stack_SubPages.Peek().Update(gameTime);
                return;
            }

            // A root page ignores MenuOff, because it has no owner to pop it from.
            if (mp_Owner != null && Input.Controls_MenuOff())
            {
                ExitThisPage();
                return;
            }

            if (Input.Controls_MenuUp())
            {
                i_Selection--;
                Sound.PlaySound("selection_up");
            }
            else if (Input.Controls_MenuDown())
            {
                i_Selection++;
                Sound.PlaySound("selection_down");
            }

            // The selection wraps: Up on the first item goes to the last, and Down on the last
            // goes to the first.
            if (i_Selection < 0)
                i_Selection = list_Items.Count - 1;
            else if (i_Selection >= list_Items.Count)
                i_Selection = 0;

            // Every item updates, but only the selected one gets GotFocus, which is where items
            // read Left and Right. Update needs at least one item, or the index below is out of
            // range.
            for (int i = 0; i < list_Items.Count; i++)
                list_Items[i].Update(gameTime);

            list_Items[i_Selection].GotFocus(gameTime);
        }

        /// <summary>
        /// Draws the items (unless a sub-page is open and AlwaysDrawSelf is off), then the top sub-page
        /// </summary>
        public override void DrawBloom(GameTime gameTime)
        {
            // The sub-page is drawn after this page's items, so it sits on top when AlwaysDrawSelf
            // is on.
            if (stack_SubPages.Count == 0 || AlwaysDrawSelf)
            {
                for (int i = 0; i < list_Items.Count; i++)
                    list_Items[i].Draw(gameTime);
            }

            if (stack_SubPages.Count > 0)
                stack_SubPages.Peek().DrawBloom(gameTime);
        }

        #endregion
    }
}
