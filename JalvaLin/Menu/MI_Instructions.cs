/*
 * Menu entry that plays a selection sound and pushes the game's how-to-play page onto its owning
 * page, passing that page in as its owner.
 */
using Microsoft.Xna.Framework;

namespace JalvaLin.Menu
{
    public class MI_Instructions : MenuItem
    {
        public MI_Instructions(MenuPage owner, Vector2 position)
            : base(owner, position)
        {
            Text = "How to play";
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            Sound.PlaySound("selection_on", null, false);
            Owner.PushState(Engine.GameSkeleton.GetInstructionsPage(Owner));
        }
    }
}
