/*
 * Menu entry that plays a selection sound and pushes the game's credits page onto its owning page,
 * passing that page in as the credits page's owner.
 */
using Microsoft.Xna.Framework;

namespace JalvaLin.Menu
{
    public class MI_Credits : MenuItem
    {
        public MI_Credits(MenuPage owner, Vector2 position)
            : base(owner, position)
        {
            Text = "Credits";
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            Sound.PlaySound("selection_on", null, false);
            Owner.PushState(Engine.GameSkeleton.GetCreditsPage(Owner));
        }
    }
}
