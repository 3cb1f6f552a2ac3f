#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace JalvaLin.Menu
{
    /// <summary>
    /// Left and Right turn the effects volume down and up in steps of 0.1, as MI_MusicVolume does the music's
    /// </summary>
    public class MI_EffectsVolume : MI_MusicVolume
    {
        #region Properties

        /// <summary>
        /// Redirecting Volume is all that sets this item apart: the inherited stepping then reads
        /// and writes Settings.EffectsVolume.
        /// </summary>
        protected override float Volume { get { return Settings.EffectsVolume; } set { Settings.EffectsVolume = value; } }

        protected override string Label { get { return "Effects Volume"; } }

        #endregion
        #region Constructor

        public MI_EffectsVolume(MenuPage owner, Vector2 position) : base(owner, position)
        {
        }

        #endregion
    }
}
