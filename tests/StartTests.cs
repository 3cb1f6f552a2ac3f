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
        public void Job1_StartsThroughLogoAndSplashToTheMainMenu()
        {
            game.Until(() => Engine.State == Engine.GameState.Logo, 100);
            game.Key("space");
            game.Until(() => Engine.State == Engine.GameState.Splash, 100);
            game.Key("space");
            game.Until(() => Engine.State == Engine.GameState.Menu, 100);
            Assert.IsType<MenuState>(game.Run(() => Engine.Instance.ActiveState));
        }
    }
}
