/*
 * Builds the game-over menu page: a background, a tips item updated and drawn beside the regular
 * items, and an item list rebuilt by AddItems. AddItems must be called to fill the page; it clears
 * the items, adds a restart item whose lines summarise the finished run, then one stats table per
 * distinct stat category, then a back-to-menu item. Each table pairs saved values from
 * OctopedeSkeleton.Stats with matching entries in the current run's stats, formatting each as a
 * score, a time or a plain number depending on the stat.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JalvaLin;
using JalvaLin.Menu;

namespace Octopede.Menu
{
    public class GameOverPage : MenuPage
    {
        private Texture2D t_Background;

        /// <summary>
        /// The tips item is not added to list_Items, so Update and DrawBloom drive it directly.
        /// </summary>
        private MI_OTips mi_Tips;

        public GameOverPage(MenuPage owner)
            :base(owner)
        {
            t_Background = Loader.LoadTexture2D("menu//menu_bgA");

            mi_Tips = new MI_OTips(this);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            mi_Tips.Update(gameTime);
        }

        public override void DrawBloom(GameTime gameTime)
        {
            // Drawn first so the base items and the tips appear on top of it.
            Graphics.DrawSprite(t_Background, Vector2.Zero, Color.White);
            base.DrawBloom(gameTime);

            mi_Tips.Draw(gameTime);
        }
        
        public void AddItems()
        {
            // Clearing first lets AddItems run again without duplicating items.
            this.list_Items.Clear();

            Vector2 v_Pos = v2_MenuPosition;

            List<string> starts = new List<string>();
            // Single-space entries give blank lines within the restart item's text.
            starts.Add("              GAME OVER");
            starts.Add(" ");

            // Score
            starts.Add("Your score:       " + Score.ScoreValueAsBytes(OctopedeGame.Instance.CurrentScore, false));
            starts.Add(" ");

            // Time
            starts.Add("You lasted:       " + JalvaLin.Helper.SecondsToTime(OctopedeGame.Instance.GetStat("game_totaltime").Value));


            // The expiry note is added only in a demo build or trial mode, and only once
            // DemoExpired reports true.
            if ((Engine.Build == Engine.BuildMode.Demo || Guide.IsTrialMode) && OctopedeGame.Instance.DemoExpired())
            {
                starts.Add(" ");
                starts.Add("Demo time expired.");
                starts.Add("Unlock full game");
                starts.Add("for no trial limit.");
            }


            // All summary lines go into one restart item at the starting position; each later item
            // sits one ItemOffset lower.
            list_Items.Add(new MI_ORestartGame(this, v_Pos, starts.ToArray()));

            // Bonuses gained

            List<OctoStat> stats = OctopedeSkeleton.Stats;
            List<OctoStat> current = OctopedeGame.Instance.CurrentStats;

            List<string> categories = new List<string>();

            // Collects distinct categories in first-seen order, so tables follow the order in
            // which each category first appears in the stats list.
            foreach (OctoStat st in stats)
            {
                bool add = true;

                foreach (string cat in categories)
                {
                    if (cat == st.Category)
                    {
                        add = false;
                        break;
                    }
                }

                if (add) categories.Add(st.Category);
            }

            foreach (string cat in categories)
            {
                List<string> names = new List<string>();
                List<string> thisval = new List<string>();
                List<string> bestval = new List<string>();

                foreach (OctoStat st in stats)
                {
                    if (st.Category == cat)
                    {
                        names.Add(st.Name);
                        
                        // The "octo_data" stat and every High Scores entry are formatted as
                        // scores, the two time stats as times, and everything else with ToString.
                        if (st.Reference == "octo_data" || st.Category == "High Scores")
                        {
                            bestval.Add(Score.ScoreValueAsBytes((float)st.Value, false));
                        }
                        else if (st.Reference == "game_longesttime" || st.Reference == "game_totaltime")
                        {
                            bestval.Add(Helper.SecondsToTime(st.Value));
                        }
                        else
                            bestval.Add(st.Value.ToString());

                        // In High Scores, every entry whose value equals the current score is
                        // marked "You" and the rest get a blank.
                        if (cat == "High Scores")
                        {
                            if (st.Value == OctopedeGame.Instance.CurrentScore)
                            {
                                thisval.Add("You");
                            }
                            else
                                thisval.Add(" ");
                        }
                        else
                        {
                            // Other categories take the first current stat with the same name;
                            // score formatting here depends only on the "octo_data" reference, not
                            // on the category.
                            foreach (OctoStat c in current)
                            {
                                if (c.Name == st.Name)
                                {
                                    if (st.Reference == "octo_data")
                                    {
                                        thisval.Add(Score.ScoreValueAsBytes((float)c.Value, false));
                                    }
                                    else if (st.Reference == "game_longesttime" || st.Reference == "game_totaltime")
                                    {
                                        thisval.Add(Helper.SecondsToTime(c.Value));
                                    }
                                    else
                                        thisval.Add(c.Value.ToString());

                                    break;
                                }
                            }
                        }
                    }
                }

                // Each category becomes its own table item, placed one offset below the previous
                // item.
                list_Items.Add(new MI_OStats(this, v_Pos += ItemOffset, cat, names, thisval, bestval));
            }

            list_Items.Add(new MI_OBackToMenu(this, v_Pos+= ItemOffset));
        }

    }
}
