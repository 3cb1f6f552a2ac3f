/*
 * Builds walls of firewall enemies across the board in a sequence of patterns, one pattern per
 * call to Spawn. A single static grid, sized in Reset, holds one reusable E_Firewall per cell.
 * Spawn retires every firewall in that grid, advances the rule, and then revives or creates a
 * firewall on each cell that CheckPosition accepts. The static Obstructed method combines bounds,
 * the core, the player's tail and this grid into one cell test. Each firewall pulses its alpha in
 * Update and draws itself tinted with that alpha while active.
 */
namespace Octopede
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using JalvaLin;

    public sealed class E_Firewall : Enemy
    {
        private const int i_HardRule = 6;
        private const int i_NumRules = 10;

        private int i_BoardWidth;
        private int i_BoardHeight;

        private bool b_UseTwoQuads = true;
        private bool b_QuadToUse = false;

        private int i_CurrentRule = 0;
        private Color c_Colour;
        private bool b_ColourUp = false;
        
        public E_Firewall(int x, int y) : base(x, y)
        {
            this.Pawn.SetTexture("sprites//enemy_wall");
            this.HeadCollisionDamage = true;
            this.b_AvoidsFirewalls = false;
            this.s_Name = "firewall";
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Alpha moves 5 per update between 0 and 255, and Reset starts it at 255 going down.
            // Because 255 is a multiple of 5 the exact equality tests are hit, giving 51 updates
            // per half-pulse.
            if (b_ColourUp)
            {
                c_Colour.A += 5;
                if (c_Colour.A == 255) b_ColourUp = false;
            }
            else
            {
                c_Colour.A -= 5;
                if (c_Colour.A == 0) b_ColourUp = true;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            if (this.Active)
                Graphics.DrawSprite(this.Pawn.Texture,
                    this.Pawn.Position,
                    this.c_Colour,
                    this.Pawn.Centre,
                    this.Pawn.Scale,
                    this.Pawn.Rotation, 1.0f);
        }

         /// <summary>
         /// Revives a pooled firewall at a cell. It comes back alive and not removed but inactive,
         /// with i_StepsUntilActive at 25, and its pulse restarts from full alpha.
         /// </summary>
         public void Reset(int x, int y)
        {
            this.i_StepsUntilActive = 25;
            this.Active = false;
            this.Alive = true;
            this.Remove = false;
            this.c_Colour = Color.White;
            b_ColourUp = false;
            this.Pawn.SetPosition(x, y);
        }

         /// <summary>
         /// Only clears Alive, so the object stays in the grid. Obstructed treats a dead firewall's
         /// cell as free until Spawn reuses it.
         /// </summary>
         public override void Destroy()
         {
             Alive = false;
         }

        /// <summary>
        /// Has one slot per board cell, indexed [x, y]. Reset allocates it, so Reset must run
        /// before Spawn or Obstructed index into it.
        /// </summary>
        private static E_Firewall[,] a_Firewalls;
        public static E_Firewall[,] Firewalls
        {
            get { return E_Firewall.a_Firewalls; }
            private set { E_Firewall.a_Firewalls = value;}
        }

        // static function for optimised lookup
        public static bool Obstructed(int x, int y, bool tailToo)
        {
            // Anything off the board counts as blocked, so callers need no bounds check of their
            // own.
            if (x < 0 || y < 0) return true;
            else
            // check bounds
            if (x >= OctopedeGame.Instance.Board.Width ||
                   y >= OctopedeGame.Instance.Board.Height) return true;
            else
            // check core, firewalls and player to see if obstructed
            // called by enemyhelper for efficiency
            if (E_Core.Obstructed(x, y)) return true;
            else
            {
                // useful if we know we are referencing a coordinate
                // we are about to move to.. so it dont count the head in...
                if (tailToo)
                {
                    // The tail is scanned only when the cell is not the player's head cell. The
                    // head itself is never treated as blocking here.
                    if (OctopedeGame.Instance.Player.Pawn.XCoord != x ||
                        OctopedeGame.Instance.Player.Pawn.YCoord != y)
                    {
                        for (int n = 0; n < OctopedeGame.Instance.Player.Tail.Count; n++)
                        {
                            if (OctopedeGame.Instance.Player.Tail[n].XCoord == x &&
                                OctopedeGame.Instance.Player.Tail[n].YCoord == y) return true;
                        }
                    }
                }

                // An empty slot, a dead firewall, or one flagged for removal leaves the cell free.
                // Only a live firewall that is not being removed blocks.
                if (E_Firewall.Firewalls[x,y] == null) return false;
                else if (!E_Firewall.Firewalls[x,y].Alive || 
                    E_Firewall.Firewalls[x,y].Remove) return false;
                else return true;
            }
        }

        public override void Spawn()
        {
            // recycle firewalls
            {
                // Retires every firewall from the previous pattern. They stay in the grid so the
                // loop below can revive the same instances.
                for (int n = 0; n < this.i_BoardWidth; n++)
                    for(int m=0;m<this.i_BoardHeight;m++)
                    {
                        if (E_Firewall.Firewalls[n, m] != null)
                        {
                            E_Firewall.Firewalls[n, m].Alive = false;
                            E_Firewall.Firewalls[n, m].Active = false;
                            E_Firewall.Firewalls[n, m].Remove = true;
                        }
                    }
            }
            // The rule must advance before the pattern loop, because CheckPosition reads
            // i_CurrentRule and the quadrant flags.
            this.GenerateNextRule();

            // generate pattern
            for (int n = 0; n < this.i_BoardWidth; n++)
                for (int m = 0; m < this.i_BoardHeight; m++)
                {
                    if (this.CheckPosition(n, m))
                    {
                        if (E_Firewall.Firewalls[n, m] == null)
                            E_Firewall.Firewalls[n, m] = new E_Firewall(n, m);
                        E_Firewall.Firewalls[n, m].Reset(n, m);
                        // Stops a reused firewall from being added to the enemy list a second
                        // time.
                        if(!OctopedeGame.Instance.Enemies.Contains(E_Firewall.Firewalls[n,m]))
                        OctopedeGame.Instance.Enemies.Add(E_Firewall.Firewalls[n, m]);
                    }
                }
            OctopedeGame.Instance.ShowTutorial("firewall");
        }

        private bool CheckPosition(int x, int y)
        {
            int centreY = this.i_BoardHeight / 2;
            int centreX = this.i_BoardWidth / 2;

            // test for two quads
            if (this.b_UseTwoQuads)
            {
                // With b_QuadToUse set, cells where x and y are both below the centre or both
                // above it are dropped. Otherwise, cells where one is below and the other above
                // are dropped. Cells on the centre row or column always pass, since every
                // comparison here is strict.
                if (this.b_QuadToUse)
                {
                    if (x < centreX && y < centreY) return false;
                    if (x > centreX && y > centreY) return false;
                }
                else
                {
                    if (x < centreX && y > centreY) return false;
                    if (x > centreX && y < centreY) return false;
                }
            }

            int halfWidth = this.i_BoardWidth / 2;
            int halfHeight = this.i_BoardHeight / 2;
            switch (this.i_CurrentRule)
            {
                // walls
                case 0:
                    if (x == 0 || y == 0 || y == this.i_BoardHeight - 1 ||
                        x == this.i_BoardWidth - 1) return true;
                    break;

                // Builds a ring three cells in from each edge, broken where it crosses the centre
                // row and column. On a 20-wide board the side columns are x 3 and 17, and the
                // horizontal sides have a gap at x 10.
                case 1:
                    // create an open square
                    if (x == 3 || y == 3 || y == this.i_BoardHeight - 3 ||
                        x == this.i_BoardWidth - 3)
                    {
                        if (x != this.i_BoardWidth / 2 && y != this.i_BoardHeight / 2)
                        {
                            if (x >= 3 && y >= 3 && x <= this.i_BoardWidth - 3 &&
                            y <= this.i_BoardHeight - 3) return true;
                        }
                    }
                    break;

                // horizontals
                case 2:
                    // Places segments on columns where x % 8 is 4, kept only for rows whose
                    // Helper.Wrap(y, 8) value is 1 to 5.
                    int q1 = Helper.Wrap(y, 8);
                    if (x % 8 == 4)
                    {
                        if (q1 == 5 || q1 == 1 || q1 == 2 ||
                        q1 == 3 || q1 == 4) return true;
                    }
                    break;

                case 3:
                    // verticals
                    int q2 = Helper.Wrap(x, 8);
                    // Uses the same idea on rows where y % 8 is 4, kept for columns whose
                    // Helper.Wrap(x, 8) value is 2 to 6.
                    if (y % 8 == 4)
                    {
                        if (q2 == 5 || q2 == 6 || q2 == 2 || q2 == 3 || q2 == 4) return true;
                    }
                    break;

                // Makes blocks two columns wide (x % 4 of 1 or 2) and four rows tall (y % 8 of 1
                // to 4), repeating every 4 by 8 cells.
                case 4:
                    // spike pattern
                    if (y % 8 == 1 || y % 8 == 4 || y % 8 == 2 || y % 8 == 3)
                    {
                        if (x % 4 == 1 || x % 4 == 2) return true;
                    }
                    break;

                case 5:
                    // plus sign

                    if (x == 0 || x == this.i_BoardWidth - 1 || y == this.i_BoardHeight - 1 || y == 0 ||
                        y == halfHeight || x == halfWidth) return true;
                    break;

                case 6:
                    // open centre now
                    if (x == 13 || y == 13 || y == this.i_BoardHeight - 13 ||
                        x == this.i_BoardWidth - 13)
                    {
                        if (x != this.i_BoardWidth / 2 && y != this.i_BoardHeight / 2)
                        {
                            if (x >= 13 && y >= 13 && x <= this.i_BoardWidth - 13 &&
                            y <= this.i_BoardHeight - 13) return true;
                        }
                    }
                    // open square
                    if (x == 5 || y == 5 || y == this.i_BoardHeight - 5 ||
                        x == this.i_BoardWidth - 5)
                    {
                        if (x != this.i_BoardWidth / 2 && y != this.i_BoardHeight / 2) return true;
                    }

                    break;

                // Makes a plus through the centre whose arms stop short of it, leaving a
                // three-cell gap on each line. On a 20 by 20 board the vertical arm fills x 10 at
                // every y except 9, 10 and 11.
                case 7:
                    // plus sign
                    if (
                        (x == halfWidth && (y < halfHeight - 1 || y > halfHeight + 1)) ||
                        (y == halfHeight && (x < halfWidth - 1 || x > halfWidth + 1))) return true;
                    break;

                case 8:
                    // spikes
                    int z1 = Helper.Wrap(x, 8);
                    int z2 = Helper.Wrap(y, 8);
                    if (z2 == 5 || z2 == 1 || z2 == 2 || z2 == 3 || z2 == 4)
                    {
                        if (z1 == 5 || z1 == 6 || z1 == 2 || z1 == 3 || z1 == 4) return true;
                    }
                    break;

                // Draws the border plus an inner frame 8 cells in from each edge. On a 20-wide
                // board the columns are 0, 8, 11 and 19.
                case 9:
                    if (x == 0 || y == 0 || x == 8 || y == 8 || x == i_BoardWidth - 9
                        || y == i_BoardHeight - 9 || x == i_BoardWidth - 1 || y == i_BoardHeight - 1) return true;
                    break;

                // standard grid
                default:
                    if (x % 4 == 0 && y % 4 == 0) return true;
                    break;
            }

            return false;
        }

        // slowly make the firewall tougher to tackle
        private void GenerateNextRule()
        {
            // Tracing from Reset (rule -1, two quadrants): Spawn calls give rules 0 to 5, with the
            // quadrant pair flipping each time. The next call hits i_HardRule (6), turns the
            // two-quadrant mode off and restarts at 0. After that the rules run 0 to 9 and wrap at
            // i_NumRules.
            this.i_CurrentRule++;
            // i_FoodBetween, inherited from Enemy, grows by one per pattern and is held at 50 at
            // most.
            this.i_FoodBetween++;
            if (this.i_FoodBetween > 50) this.i_FoodBetween = 50;
            if (this.i_CurrentRule == E_Firewall.i_HardRule && this.b_UseTwoQuads)
            {
                this.b_UseTwoQuads = false;
                this.i_CurrentRule = 0;
            }
            else if (b_UseTwoQuads)
            {
                this.b_QuadToUse = !this.b_QuadToUse;
            }
            if (this.i_CurrentRule == E_Firewall.i_NumRules) this.i_CurrentRule = 0;

            // Rule 9 also calls E_Core.SpawnSelf, and the full-board rule 1 calls
            // E_Juggernaught.SpawnSelf. Only the other rules play the firewall sound.
            if (i_CurrentRule == 9) E_Core.SpawnSelf();
            else if (!this.b_UseTwoQuads && i_CurrentRule == 1)
                E_Juggernaught.SpawnSelf();
            else
                Sound.PlaySound("enemy_firewall");
        }

        public override void Reset()
        {
            i_BoardWidth = OctopedeGame.Instance.Board.Width;
            i_BoardHeight = OctopedeGame.Instance.Board.Height;
            E_Firewall.Firewalls = new E_Firewall[this.i_BoardWidth, this.i_BoardHeight];
            // Starts one below 0 because Spawn advances the rule before using it.
            this.i_CurrentRule = -1;
            this.b_UseTwoQuads = true;
            this.i_FoodBetween = 7;
            base.Reset();
        }

    }
}
