/*
 * Menu item labelled Buy Now. When chosen it opens the Marketplace for the primary player, and
 * while highlighted it lists the full-game features below the menu's sub-menu position.
 */
using System;
using JalvaLin;
using JalvaLin.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Octopede.Menu
{
    public class MI_OBuyNow : MenuItem
    {
        /// <summary>
        /// The first entry is drawn as a heading at double size in yellow; the rest are green at
        /// normal size.
        /// </summary>
        string[] s_Text = new string[] { "Full Game Features",
            "No game time limit", "Powerful Nuke pickup",
           "More ammo in pickups", "Game Stats saved" };

        public MI_OBuyNow(MenuPage owner, Vector2 position)
            : base(owner, position)
        {
            Text = "Buy Now";
        }

        public override void DrawSelected(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.DrawSelected(gameTime);

            // ItemOffset is added inside the draw call and again after it, once more for the
            // heading. Starting from P, lines land at P plus 1, 4, 6, 8 and 10 offsets.
            Vector2 v2_WaypointPos = MenuPage.SubMenuPosition;

            for (int i = 0; i < s_Text.Length; i++)
            {
                Color c = Color.Green;
                float f_Scale = 1f;
                if (i == 0)
                {
                    f_Scale = 2f;
                    c = Color.Yellow;
                }
                Graphics.DrawEmbossString(Loader.Fonts["MenuContent"], s_Text[i],
                    v2_WaypointPos += MenuPage.ItemOffset,
                    c, Color.Black, f_Scale);

                if (i == 0)
                    v2_WaypointPos += MenuPage.ItemOffset;

                v2_WaypointPos += MenuPage.ItemOffset;
            }
        }

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void GotFocus(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.GotFocus(gameTime);
        }

        public override void Execute(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.Execute(gameTime);
            try
            {
                // Both branches first check Guide.IsVisible, so no Guide screen is requested while
                // the Guide is already open.
                if (!Guide.IsVisible)
                {
                    Guide.ShowMarketplace((PlayerIndex)Input.PrimaryPlayer);
                }
            }
            catch (Exception)
            {
                // Any exception from opening the Marketplace becomes an alert box with a single Ok
                // button and no callback.
                if (!Guide.IsVisible)
                    Guide.BeginShowMessageBox("Unable to go to Marketplace",
                   "Couldn't reach Marketplace: Please make sure you are not signed in as a guest and that you have permission to view the Marketplace.", new[] { "Ok" }, 0, MessageBoxIcon.Alert, null, null);
            }
        }
    }
}
