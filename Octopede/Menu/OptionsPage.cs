using JalvaLin.Menu;

namespace Octopede.Menu
{
    /// <summary>
    /// A container class used to combine the refactored options page items
    /// into a subpage in the main menu structure
    /// </summary>
    public class OptionsPage : MenuPage
    {
        #region Constructor
        /// <summary>
        /// Create the page and add the items in order
        /// </summary>
        /// <param name="owner">The parent page</param>
        public OptionsPage(MenuPage owner)
            : base(owner)
        {
			// The first option sits one offset below the sub-menu position.
			Microsoft.Xna.Framework.Vector2 vPosition = SubMenuPosition + ItemOffset;

			list_Items.Add(new MI_MusicVolume(this, vPosition));
			list_Items.Add(new MI_EffectsVolume(this, vPosition += ItemOffset));
			list_Items.Add(new MI_ShowTutorial(this, vPosition += ItemOffset));

			// The single-stick option appears only for gamepad players, so keyboard players get
			// one item fewer.
			if (JalvaLin.Input.PrimaryPlayer != JalvaLin.Input.PlayerType.Keyboard)
			{
				list_Items.Add(new MI_SingleStick(this, vPosition += ItemOffset));
			}

			list_Items.Add(new MI_Back(this, vPosition += ItemOffset));
        }
        #endregion

		public override void ExitThisPage()
		{
			// Settings are saved on every exit, before the base class leaves the page.
			JalvaLin.Settings.Save();
			base.ExitThisPage();
		}
    }
}
