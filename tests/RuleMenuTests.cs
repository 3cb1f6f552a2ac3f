using JalvaLin.Menu;
using Octopede.Menu;
using Xunit;

namespace Octopede.Tests
{
    /// <summary>
    /// MenuPage: the selection wraps round at both ends, and while a sub-page is open only it takes the keys until it is left.
    /// Keys sent with xdotool on the real main menu.
    /// </summary>
    [Collection("Game")]
    public class RuleMenuTests
    {
        private readonly GameFixture game;

        public RuleMenuTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void Keys_SelectionWrapsAtBothEnds_AndAnOpenSubPageAloneTakesTheKeys()
        {
            MainPage root = game.MainMenu();
            int count = game.Run(() => GameFixture.Items(root).Count);

            // The selection starts at the first item, so Up wraps it to the last one.
            game.Key("Up");
            Assert.Equal(count - 1, Selection(root));
            game.Key("Down");
            Assert.Equal(0, Selection(root));

            game.Key("Down");
            game.Key("Return"); // How To Play
            // The page just opened is the top of the root's sub-page stack.
            MenuPage page = game.Run(() => GameFixture.SubPages(root).Peek());
            // Only the sub-page moves; the root stays on How To Play, where Return left it.
            game.Key("Down");
            Assert.Equal(1, Selection(root));
            Assert.Equal(1, Selection(page));

            // Escape empties the stack, so the next Down moves the root again, from 1 to 2.
            game.Key("Escape");
            Assert.Equal(0, game.Run(() => GameFixture.SubPages(root).Count));
            game.Key("Down");
            Assert.Equal(2, Selection(root));
        }

        private int Selection(MenuPage page)
        {
            return game.Run(() => GameFixture.Get<int>(page, "i_Selection"));
        }
    }
}
