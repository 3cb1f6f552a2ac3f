// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.MessageBoxIcon (MonoGame has no GamerServices namespace).
// Only the icon the game asks for; the stand-in message box (Guide.BeginShowMessageBox) shows no icon.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// XNA also has None, Error and Warning.
    /// </summary>
    public enum MessageBoxIcon
    {
        Alert
    }
}
