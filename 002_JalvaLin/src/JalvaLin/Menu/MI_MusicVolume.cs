#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace JalvaLin.Menu
{
    public class MI_MusicVolume : MenuItem
    {
        #region Constructor

        public MI_MusicVolume(MenuPage owner, Vector2 position) : base(owner, position)
        {
            SetText();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Left and Right turn the volume down and up in steps of 0.1
        /// </summary>
        public override void GotFocus(GameTime gameTime)
        {
            base.GotFocus(gameTime);

            if (Input.Controls_MenuLeft())
            {
                Settings.MusicVolume = MathHelper.Clamp((float)Math.Round(Settings.MusicVolume - 0.1f, 1), 0f, 1f);
                Sound.PlaySound("selection_down");
                SetText();
            }
            else if (Input.Controls_MenuRight())
            {
                Settings.MusicVolume = MathHelper.Clamp((float)Math.Round(Settings.MusicVolume + 0.1f, 1), 0f, 1f);
                Sound.PlaySound("selection_up");
                SetText();
            }
        }

        private void SetText()
        {
            Text = "Music Volume: " + (int)Math.Round(Settings.MusicVolume * 10f) + " / 10";
        }
        #endregion
    }
}
