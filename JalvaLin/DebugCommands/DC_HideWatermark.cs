/*
 * Hidden debug command that toggles the debug watermark and copies its new state into the FPS
 * display setting, so both switch together.
 */
namespace JalvaLin.DebugCommands
{
    public class DC_HideWatermark : DebugCommand
    {
        public DC_HideWatermark()
        {
            Name = "PLEASENOWATERMARK";
            HiddenCommand = true;
        }

        public override bool Run(string s2, string s3, ref string message)
        {
            Debug.ShowWaterMark = !Debug.ShowWaterMark;
            Settings.ShowFPS = Debug.ShowWaterMark;
            return true;
        }
    }
}
