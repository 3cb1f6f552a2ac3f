/*
 * A menu entry labelled "Start Game" that runs the base item's behaviour and then pushes a new
 * GameState onto the engine's state stack.
 */
using Microsoft.Xna.Framework;
using JalvaLin.States;

namespace JalvaLin.Menu
{
    public class MI_StartGame : MenuItem
    {
        public MI_StartGame(MenuPage owner, Vector2 position) : base(owner, position)
        {
            Text = "Start Game";
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            Engine.Instance.PushState(new GameState());
        }
    }
}
