/*
 * Menu entry labelled Back that runs the base MenuItem handling and then asks its owning page to
 * exit.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
#endregion

namespace JalvaLin.Menu
{
    public class MI_Back : MenuItem
    {
        #region General Variables
        #endregion
        #region Properties
        #endregion
        #region Constructor

        public MI_Back(MenuPage owner, Vector2 position) : base(owner, position)
        {
            Text = "Back";
        }

        #endregion
        #region Methods

        public override void Execute(GameTime gameTime)
        {
            // The base handling runs first, so whatever it does happens before the owning page
            // exits.
            base.Execute(gameTime);

            Owner.ExitThisPage();
        }
        #endregion
    }
}
