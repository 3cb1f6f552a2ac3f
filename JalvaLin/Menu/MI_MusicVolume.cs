#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace JalvaLin.Menu
{
    /// <summary>
    /// Menu item that steps the music volume between 0 and 1 and shows it as a whole number out of
    /// ten.
    /// </summary>
    public class MI_MusicVolume : MenuItem
    {
        #region Properties

        /// <summary>
        /// The volume this item changes
        /// </summary>
        protected virtual float Volume { get { return Settings.MusicVolume; } set { Settings.MusicVolume = value; } }

        protected virtual string Label { get { return "Music Volume"; } }

        #endregion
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
                // Rounding to one decimal stops float steps from drifting. Without it, 0.7 - 0.1
                // gives 0.5999... and not 0.6. At 0 or 1 the clamp holds the value, but the sound
                // still plays.
                Volume = MathHelper.Clamp((float)Math.Round(Volume - 0.1f, 1), 0f, 1f);
                Sound.PlaySound("selection_down");
                SetText();
            }
            else if (Input.Controls_MenuRight())
            {
                Volume = MathHelper.Clamp((float)Math.Round(Volume + 0.1f, 1), 0f, 1f);
                Sound.PlaySound("selection_up");
                SetText();
            }
        }

        protected void SetText()
        {
            // Shows the volume as tenths, e.g. 0.6 becomes "6 / 10".
            Text = Label + ": " + (int)Math.Round(Volume * 10f) + " / 10";
        }
        #endregion
    }
}
