/*
 * Starts the game by keys and checks that it passes through logo and splash to the menu state. It
 * then checks that the main page lists its seven items in order.
 */
using JalvaLin;
using JalvaLin.States;
using Octopede.Menu;
using Xunit;

namespace Octopede.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StartsThroughLogoAndSplashToTheMainMenu_ByKeys()
        {
            // game.Start returns the engine states it passed through, in order.
            Assert.Equal(new[] { Engine.GameState.Logo, Engine.GameState.Splash, Engine.GameState.Menu }, game.Start());
            Assert.IsType<MenuState>(game.Run(() => Engine.Instance.ActiveState));
            MainPage main = game.MainMenu();
            Assert.Equal(new[] { "Start Game", "How to play", "Statistics", "Options", "Credits", "Buy Now", "Exit" },
                game.Run(() => GameFixture.Items(main).ConvertAll(i => i.Text)));
        }
    }
}
