/*
 * Menu entry labelled Options; executing it runs the base handling, plays the selection sound,
 * then pushes the options page that the game skeleton builds for the owning page.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
#endregion

namespace JalvaLin.Menu
{
    public class MI_Options : MenuItem
    {
        #region General Variables
        #endregion
        #region Properties
        #endregion
        #region Constructor

        public MI_Options(MenuPage owner, Vector2 position) : base(owner, position)
        {
            Text = "Options";
        }


        #endregion
        #region Methods

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            Sound.PlaySound("selection_on", null, false);

            // The owning page is passed in so the new options page is built for the page it is
            // pushed onto.
            Owner.PushState(Engine.GameSkeleton.GetOptionsPage(Owner));

        }
        #endregion
    }
}
