#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace JalvaLin.Menu
{
    /// <summary>
    /// Toggles whether the tutorial is shown, and keeps the label in step with the setting.
    /// </summary>
    public class MI_ShowTutorial : MenuItem
    {
        #region Constructor

        public MI_ShowTutorial(MenuPage owner, Vector2 position) : base(owner, position)
        {
            if (Settings.ShowTutorial)
                Text = "Show Tutorial: True";
            else
                Text = "Show Tutorial: False";
        }

        #endregion
        #region Methods

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            Sound.PlaySound("selection_on");

            // The label is rebuilt after the flip so it shows the new value.
            Settings.ShowTutorial = !Settings.ShowTutorial;
            if (Settings.ShowTutorial)
                Text = "Show Tutorial: True";
            else
                Text = "Show Tutorial: False";
        }
        #endregion
    }
}
