/*
 * Base for menu entries that draw their text as an embossed string in a selected or unselected
 * colour and run an action when picked. Every Update clears Selected and GotFocus sets it again.
 * An item therefore shows as selected only in frames where its page gives it focus after updating
 * it. While it is focused, the menu-on control makes GotFocus call Execute, which subclasses
 * override.
 */
using Microsoft.Xna.Framework;

namespace JalvaLin.Menu
{
    public abstract class MenuItem
    {
        /// <summary>
        /// Where in X, Y the MenuItem will be drawn
        /// </summary>
        private Vector2 v2_Position = new Vector2();
        public Vector2 Position
        {
            get
            {
                return v2_Position;
            }
            protected set
            {
                v2_Position = value;
            }
        }

        /// <summary>
        /// The text that describes what will happen once this menu item has been Execute()-d
        /// </summary>
        private string s_Text;
        public string Text
        {
            get
            {
                return s_Text;
            }
            protected set
            {
                s_Text = value;
            }
        }

        /// <summary>
        /// Represents if the MenuItem has been selected and is ready for use when called Execute()
        /// </summary>
        private bool b_Selected = false;
        public bool Selected
        {
            get
            {
                return b_Selected;
            }
            protected set
            {
                b_Selected = value;
            }
        }

        private MenuPage mp_Owner = null;

        public MenuPage Owner
        {
            get
            {
                return mp_Owner;
            }
            private set
            {
                mp_Owner = value;
            }
        }

        /// <summary>
        /// Owner has a private setter, so it is fixed here for the item's lifetime; subclasses that
        /// set Text in their own constructors overwrite this default label.
        /// </summary>
        public MenuItem(MenuPage owner, Vector2 position)
        {
            Text = "Blank Menu Item";
            Position = position;
            Owner = owner;
        }

        /// <summary>
        /// Without this reset the highlight would stay on after focus moves to another item.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            Selected = false;
        }

        public virtual void Draw(GameTime gameTime)
        {
            if (Selected)
            {
                this.DrawSelected(gameTime);
            }
            else
            {
                this.DrawUnselected(gameTime);
            }
        }

        public virtual void DrawSelected(GameTime gameTime)
        {
            // Both draw methods look up the "MenuContent" font by name each frame, so that font
            // has to be loaded before any menu item draws.
            Graphics.DrawEmbossString(JalvaLin.Loader.Fonts["MenuContent"], Text, Position, MenuPage.ItemSelectedColour, Color.Black, MenuPage.ItemThickness);
        }

        public virtual void DrawUnselected(GameTime gameTime)
        {
            Graphics.DrawEmbossString(JalvaLin.Loader.Fonts["MenuContent"], Text, Position, MenuPage.ItemColour, Color.Black, MenuPage.ItemThickness);
        }

        public virtual void GotFocus(GameTime gameTime)
        {
            this.Selected = true;
            // Execute runs in every frame where this check returns true while the item has focus;
            // whether that happens once per press depends on Input.
            if (Input.Controls_MenuOn())
            {
                Execute(gameTime);
            }
        }

        public virtual void Execute(GameTime gameTime)
        {
        }
    }
}
