/*
 * Menu entry that steps the resolution for the next start through the game's supported list. It
 * changes only the stored ResToLoad values, which Settings.Load applies at startup, so its label
 * asks for a restart.
 */
using Microsoft.Xna.Framework;

namespace JalvaLin.Menu
{
    public class MI_Resolution : MenuItem
    {
        public MI_Resolution(MenuPage owner, Vector2 position)
            : base(owner, position)
        {
            Text = "Res: " + Settings.ResToLoadWidth + "x" + Settings.ResToLoadHeight;
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            Sound.PlaySound("selection_on", null, false);

            Vector2[] resolutions = Engine.GameSkeleton.SupportedResolutions;
            // If the current ResToLoad size is not in the list, this stays 0, and the step below
            // picks entry 1, or entry 0 for a one-entry list.
            int selectedResolution = 0;
            for (int x = 0; x < resolutions.Length; x++)
            {
                if ((resolutions[x].X == Settings.ResToLoadWidth) && (resolutions[x].Y == Settings.ResToLoadHeight))
                {
                    selectedResolution = x;
                    break;
                }
            }

            selectedResolution++;

            // Wraps past the end: with three resolutions, index 2 becomes 3 and goes back to 0.
            if (selectedResolution == resolutions.Length)
                selectedResolution = 0;

            Settings.ResToLoadWidth = (int)resolutions[selectedResolution].X;
            Settings.ResToLoadHeight = (int)resolutions[selectedResolution].Y;
            Text = "Res: " + Settings.ResToLoadWidth + "x" + Settings.ResToLoadHeight + "(Restart)";
        }
    }
}
