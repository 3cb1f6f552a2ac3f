/*
 * Provides three menu items: a credits item that pages through three fixed lists of strings, a
 * stats item that draws a table of names with current and best values, and a scores item that
 * reuses that table and opens a scores page when executed. Credits paging is driven from GotFocus,
 * which reads left/right menu input on each call and clamps the page index. DrawSelected then
 * draws a page heading and the chosen page's lines downward from MenuPage.SubMenuPosition. The
 * stats item keeps the three lists its caller passes in, and drawing indexes all of them by the
 * row position in the names list.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JalvaLin;

namespace JalvaLin.Menu
{
    public class MI_OCredits : MenuItem
    {
        /// <summary>
        /// Zero-based index of the credits page shown, kept within 0 to i_NumPages - 1 by GotFocus.
        /// </summary>
        private int i_Selection = 0;
        /// <summary>
        /// Matches the branches in DrawSelected: pages 0 and 1 have their own lists, and any other
        /// index draws the thanks list.
        /// </summary>
        private int i_NumPages = 3;

        /// <summary>
        /// Heading/name pairs: even indices are role headings and odd indices are names, which the
        /// alternating style in DrawSelected relies on.
        /// </summary>
        private string[] s_Credits = { "Programming / Design", "Sam Porter",
                                       "Art / Design", "Lee Morgan",
                                       "Sound Effects", "Pat Quinn",
                                       "Music", "Alex Reed"};
        /// <summary>
        /// The first entry is the heading and is drawn larger; the rest are names.
        /// </summary>
        private string[] s_Testers = { "Testers", "Chris Vale", "Robin Hale", "Jamie Ford", "Terry Lane", "Kim Shaw", "Drew Bishop", "Casey Moore", "Jordan Price", "Max Fletcher" };
        private string[] s_Thanks = { "8Bit Funding Backers", "Taylor Brooks-Hart", "IndieGameBox.com" };

        public MI_OCredits(MenuPage owner, Vector2 position)
            : base(owner, position)
        {
            this.Text = "Credits";
        }

        public override void GotFocus(GameTime gameTime)
        {
            
            base.GotFocus(gameTime);

            // Each press moves one page, and the sound plays even at either end because the limit
            // is applied only afterwards by the clamp.
            if (Input.Controls_MenuLeft())
            {
                i_Selection--;
                Sound.PlaySound("selection_down");
            }
            else if (Input.Controls_MenuRight())
            {
                i_Selection++;
                Sound.PlaySound("selection_down");
            }

            // Example: with 3 pages, pressing right on page index 2 gives 3, which clamps back to
            // 2.
            i_Selection = MathHelper.Clamp(i_Selection, 0, i_NumPages - 1);
        }

        public override void DrawSelected(GameTime gameTime)
        {
            base.DrawSelected(gameTime);

            Vector2 v_Pos = MenuPage.SubMenuPosition;
            
            // The += moves v_Pos down one item offset before drawing, so the heading sits one row
            // below SubMenuPosition and the page lines continue from there; the index is shown
            // one-based, so index 0 prints "Page 1 / 3".
            Graphics.DrawEmbossString(Loader.Fonts["MenuContent"], "Page " + (i_Selection+1) + " / " + (i_NumPages),
                v_Pos += MenuPage.ItemOffset, Color.Yellow, Color.Black, 2f);

            bool b_Colour = false;

            if (i_Selection == 0)
            {
                for (int i = 0; i < s_Credits.Length; i++)
                {
                    // Toggled before use, so entries 0, 2, 4 and 6 (the headings) get the yellow
                    // double-size style and odd entries stay green at normal size.
                    b_Colour = !b_Colour;

                    float f_Size = 1;
                    Color c_Col = Color.Green;

                    if (b_Colour)
                    {
                        c_Col = Color.Yellow;
                        // Headings get an extra row of gap, so v_Pos moves two offsets for a
                        // heading and one for a name.
                        v_Pos += MenuPage.ItemOffset;
                        f_Size *= 2f;
                    }

                    Graphics.DrawEmbossString(Loader.Fonts["MenuContent"], s_Credits[i],
                                v_Pos += MenuPage.ItemOffset, c_Col, Color.Black, f_Size);
                }
            }
            else if (i_Selection == 1)
            {
                for (int i = 0; i < s_Testers.Length; i++)
                {
                    Color c_Col = Color.Green;
                    float f_Size = 1;

                    // Only the first entry is styled as a heading, with the same extra gap above
                    // it.
                    if (i == 0)
                    {
                        c_Col = Color.Yellow;
                        v_Pos += MenuPage.ItemOffset;
                        f_Size *= 2f;
                    }

                    Graphics.DrawEmbossString(Loader.Fonts["MenuContent"], s_Testers[i],
                                v_Pos += MenuPage.ItemOffset, c_Col, Color.Black, f_Size);

                }

            }
            else
            {
                for (int i = 0; i < s_Thanks.Length; i++)
                {
                    Color c_Col = Color.Green;
                    float f_Size = 1;

                    if (i == 0)
                    {
                        f_Size *= 2f;
                        c_Col = Color.Yellow;
                        v_Pos += MenuPage.ItemOffset;
                    }

                    Graphics.DrawEmbossString(Loader.Fonts["MenuContent"], s_Thanks[i],
                                v_Pos += MenuPage.ItemOffset, c_Col, Color.Black, f_Size);
                }
            }


        }
    }

    public class MI_OStats : MenuItem
    {
        /// <summary>
        /// Top-left of the table; each row moves down by MenuPage.ItemOffset.
        /// </summary>
        protected Vector2 v2_StatsPosition = new Vector2(440, 175);

        protected static Vector2 v2_ColumnNamePos = new Vector2(0, 0);
        /// <summary>
        /// Column offsets are relative to each row's position; both value columns sit 5 pixels
        /// lower than the name.
        /// </summary>
        protected static Vector2 v2_ColumnThisValPos = new Vector2(320, 5);
        protected static Vector2 v2_ColumnBestValPos = new Vector2(415, 5);

        protected List<string> s_Names;
        protected List<string> s_ThisVals;
        protected List<string> s_BestVals;

        public MI_OStats(MenuPage owner, Vector2 position, string text, List<string> names, List<string> thisvals, List<string> bestvals)
            : base(owner, position)
        {
            this.Text = text;
            this.s_Names = names;
            this.s_ThisVals = thisvals;
            this.s_BestVals = bestvals;
        }

        public override void GotFocus(GameTime gameTime)
        {
            base.GotFocus(gameTime);
        }

        public override void DrawSelected(GameTime gameTime)
        {
            // Forwards with drawBase true so the base selected-state drawing also happens; passing
            // false draws only the table.
            DrawSelected(gameTime, true);
        }

        public void DrawSelected(GameTime gameTime, bool drawBase)
        {
            if (drawBase) base.DrawSelected(gameTime);

            Vector2 v_Pos = this.v2_StatsPosition;

            // Rows follow s_Names, and s_BestVals, plus s_ThisVals when it is non-empty, are read
            // with the same index, so they need at least as many entries as s_Names.
            for (int i = 0; i < s_Names.Count; i++)
            {
                Graphics.DrawEmbossString(Loader.Fonts["MenuContent"], s_Names[i], v_Pos, Color.Green, Color.Black, 1.5f);

                // The current-value column is skipped when its list is null or empty, leaving a
                // table of names and best values only.
                if (s_ThisVals != null && s_ThisVals.Count > 0) Graphics.DrawEmbossString(Loader.Fonts["MenuSmall"], s_ThisVals[i], v_Pos + v2_ColumnThisValPos, Color.Red, Color.Black, 1.5f);
                Graphics.DrawEmbossString(Loader.Fonts["MenuSmall"], s_BestVals[i], v_Pos + v2_ColumnBestValPos, Color.Yellow, Color.Black, 1.5f);


                v_Pos += MenuPage.ItemOffset;
            }
        }
    }

    public class MI_OScores : MI_OStats
    {
        private Vector2 v2_InstructionsPosition = new Vector2(440, 175);

        public MI_OScores(MenuPage owner, Vector2 position, string text, List<string> names, List<string> thisvals, List<string> bestvals)
            : base(owner, position, text, names, thisvals, bestvals)
        {
            // Replaces the text set in the base constructor, so this item always reads
            // "Statistics".
            this.Text = "Statistics";
        }

        public override void GotFocus(GameTime gameTime)
        {
            base.GotFocus(gameTime);
        }

        public override void Execute(GameTime gameTime)
        {
            base.Execute(gameTime);
            Sound.PlaySound("selection_on");
            // After the selection sound, a new ScoresPage owned by the same page is handed to
            // Owner.PushState.
            base.Owner.PushState(new Octopede.Menu.ScoresPage(base.Owner));
        }
    }
}
