/*
 * Menu entry that flips the fullscreen setting and applies it to the graphics device straight
 * away; the apply step also rechecks the resolution against the supported list.
 */
using Microsoft.Xna.Framework;

namespace JalvaLin.Menu
{
    public class MI_FullScreen : MenuItem
    {
        public MI_FullScreen(MenuPage owner, Vector2 position)
            : base(owner, position)
        {
            Text = "Fullscreen";
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            Sound.PlaySound("selection_on", null, false);
            Settings.FullScreen = !Settings.FullScreen;
            Settings.ApplyDeviceChanges();
        }
    }
}
