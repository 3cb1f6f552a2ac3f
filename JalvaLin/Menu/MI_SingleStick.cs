/*
 * Menu entry that toggles the LeftStick8Dir setting, with a label that always shows the setting's
 * current value, set when the entry is built and again after each toggle.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
#endregion

namespace JalvaLin.Menu
{
    public class MI_SingleStick : MenuItem
    {
        #region General Variables
        #endregion
        #region Properties
        #endregion
        #region Constructor

        public MI_SingleStick(MenuPage owner, Vector2 position) : base(owner, position)
        {
            if (Settings.LeftStick8Dir)
                Text = "Left Stick 8 Dir: True";
            else
                Text = "Left Stick 8 Dir: False";
        }

        #endregion
        #region Methods

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            Sound.PlaySound("selection_on", null, false);

            // The label is rebuilt right after the flip; for example a false setting becomes true
            // and the text reads Left Stick 8 Dir: True.
            Settings.LeftStick8Dir = !Settings.LeftStick8Dir;
            if (Settings.LeftStick8Dir)
                Text = "Left Stick 8 Dir: True";
            else
                Text = "Left Stick 8 Dir: False";

        }
        #endregion
    }
}
