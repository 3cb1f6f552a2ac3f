/*
 * A menu entry labelled "Exit" that runs the base item's behaviour and then asks the engine to
 * exit.
 */
using Microsoft.Xna.Framework;
namespace JalvaLin.Menu
{
    public class MI_Exit : MenuItem
    {
        public MI_Exit(MenuPage owner, Vector2 position)
            : base(owner, position)
        {
            Text = "Exit";
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            Engine.Instance.Exit();
        }
    }
}
