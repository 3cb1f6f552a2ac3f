/*
 * Fetches the SHOW command from Debug's private command list and drives it on the game thread.
 * Each Run result and each setting it changed is collected in order. The finally block then puts
 * ShowFPS and ForceBloom back, so later tests in the Game collection start from the same settings.
 */
using System.Collections.Generic;
using System.Linq;
using JalvaLin;
using JalvaLin.DebugCommands;
using Xunit;

namespace Octopede.Tests
{
    /// <summary>
    /// DebugCommand.Run: the target named runs with the value, an unknown target is refused by name, a target refuses a
    /// value it cannot read, and HELP as the target lists the command's targets. Through the registered SHOW command.
    /// </summary>
    [Collection("Game")]
    public class RuleCommandTests
    {
        private readonly GameFixture game;

        public RuleCommandTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void Command_RunsTheNamedTarget_RefusesUnknownTargetsAndBadValues_AndListsTargetsForHelp()
        {
            List<string> messages = new List<string>();
            List<object> results = game.Run(() =>
            {
                // Single throws if no command or more than one command is named SHOW, so the test
                // fails here rather than running the wrong command.
                DebugCommand show = GameFixture.Get<List<DebugCommand>>(typeof(Debug), "list_Commands").Single(c => c.Name == "SHOW");
                // The current settings are saved before any Run call so that the finally block can
                // restore them even if a call throws.
                bool fps = Settings.ShowFPS;
                Graphics.Preference bloom = Graphics.ForceBloom;
                // Message is passed by ref and can be overwritten, so it is copied right after
                // each refused call.
                string message = "";
                try
                {
                    List<object> seen = new List<object>();
                    seen.Add(show.Run("FPS", "ON", ref message));
                    seen.Add(Settings.ShowFPS);
                    seen.Add(show.Run("BLOOM", "OFF", ref message));
                    // BRIGHT is not a preference value, so Run returns false and ForceBloom keeps
                    // Off from the call before.
                    seen.Add(show.Run("BLOOM", "BRIGHT", ref message));
                    messages.Add(message);
                    seen.Add(Graphics.ForceBloom);
                    seen.Add(show.Run("FLOOR", "ON", ref message));
                    messages.Add(message);
                    seen.Add(show.Run("HELP", "", ref message));
                    return seen;
                }
                finally
                {
                    Settings.ShowFPS = fps;
                    Graphics.ForceBloom = bloom;
                }
            });

            // These are in the order seen was filled: FPS ON true, ShowFPS true, BLOOM OFF true,
            // BLOOM BRIGHT false, ForceBloom Off, FLOOR false, HELP true.
            Assert.Equal(new object[] { true, true, true, false, Graphics.Preference.Off, false, true }, results);
            Assert.StartsWith("Error Parsing BRIGHT", messages[0]);
            Assert.Equal("Target FLOOR is not valid for the SHOW command", messages[1]);
            // The HELP listing is checked in the console lines, not in message.
            Assert.Contains("SHOW FPS - Shows or hides the frame rate counter [ON] or [OFF]", game.ConsoleLines());
        }
    }
}
