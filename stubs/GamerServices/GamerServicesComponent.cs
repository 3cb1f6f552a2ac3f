// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.GamerServicesComponent (MonoGame has no GamerServices namespace).
// Added to the game's components, it hands the Guide the game window and its text input, into which the keyboard input is typed,
// and lets the Guide finish that input each frame.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
            Guide.Window = game.Window;
            game.Window.TextInput += Guide.TextInput;
        }

        public override void Update(GameTime gameTime)
        {
            Guide.Update();
        }
    }
}
