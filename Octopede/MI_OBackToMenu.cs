/*
 * Provides the Main Menu item. When executed, it runs the base item behaviour, clears the game
 * state, and then tells the engine that the top state has exited.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using JalvaLin;
using JalvaLin.Menu;
using Octopede;
using JalvaLin.States;

namespace Octopede
{
    public class MI_OBackToMenu : MenuItem
    {
        public MI_OBackToMenu(MenuPage owner, Vector2 position)
            : base(owner, position)
        {
            Text = "Main Menu";
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);

            // The game state is cleared before the engine is told the top state exited, so it is
            // already empty when the engine handles the exit.
            GameState.Clear();

            Engine.Instance.TopStateExited();
        }
    }
}
