/*
 * Menu entry labelled Resume. Executing it runs the base MenuItem action and then clears
 * GameState.Paused.
 */
namespace Octopede
{
    using JalvaLin.Menu;
    using Microsoft.Xna.Framework;
    using JalvaLin.States;
    using JalvaLin;

    public class MI_OResume : MenuItem
    {
        public MI_OResume(MenuPage owner, Vector2 position) : base(owner, position)
        {
            this.Text = "Resume";
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            GameState.Paused = false;
        }
    }
}
