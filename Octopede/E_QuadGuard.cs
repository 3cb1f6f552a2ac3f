/*
 * An enemy that guards one quarter of the board. It chases the player while the player is inside
 * that quarter and otherwise walks back to the quarter's centre. Static flags record which
 * quarters are taken: SetQuadVariables, run from the constructor, sets a flag and DoDamage clears
 * it, so Spawn only places a guard in a free quarter. Reset clears all static state and loads the
 * glow texture that Draw needs.
 */
namespace Octopede
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using JalvaLin;

    public sealed class E_QuadGuard : Enemy
    {
        private static Vector2 v2_GlowOffset = new Vector2(1.0f, 8.0f);
        private static Vector2 v2_GlowCenter;
        private static Texture2D t_Glow;

        private static int i_NumActive = 0; // so we don't create extra QuadGuards if we don't need to
        private static int i_MaxActive = 0;
        private static bool b_Active_TL = false;
        private static bool b_Active_TR = false;
        private static bool b_Active_BL = false;
        private static bool b_Active_BR = false;

        /// <summary>
        /// These are the inclusive bounds of the guarded area in board cells, already pulled in
        /// from the quarter's edges.
        /// </summary>
        private int i_Range_X_Min, i_Range_X_Max, i_Range_Y_Min, i_Range_Y_Max;

        private int i_Home_X, i_Home_Y;
        private int i_Corner;

        public E_QuadGuard(int x, int y, int side) : base(x,y)
        {
            // A side of -1 leaves the object without a texture, area or quarter flag.
            if (side != -1)
            {
                this.Pawn.SetTexture("sprites//enemy_squ");
                this.HeadCollisionDamage = true;

                // find their home position and establish range
                this.SetQuadVariables(side);
                this.s_Name = "quadguard";
            }           
        }

        protected override void Step(GameTime gameTime)
        {
            if (this.Active)
            {
                // get player coordinates
                int x = OctopedeGame.Instance.Player.Pawn.XCoord;
                int y = OctopedeGame.Instance.Player.Pawn.YCoord;
                int h = 0;
                int v = 0;

                // only move towards player if in our quad
                if (x <= i_Range_X_Max && x >= i_Range_X_Min && y <= i_Range_Y_Max && y >= i_Range_Y_Min)
                {
                    // keep moving
                }
                else
                {
                    // Outside our area the target becomes the home cell, so the guard drifts back
                    // and then stays put.
                    x = i_Home_X;
                    y = i_Home_Y;
                }

                // Each axis moves at most one cell toward the target, by sign only. A target 5
                // cells higher in x and 2 lower in y gives h 1 and v -1, which is a diagonal step.
                if (x > this.Pawn.XCoord) h = 1; else if (x < this.Pawn.XCoord) h = -1; else h = 0;
                if (y > this.Pawn.YCoord) v = 1; else if (y < this.Pawn.YCoord) v = -1; else v = 0;
                
                this.SetDirectionFromCoordinates(h, v);
            }

            base.Step(gameTime);    
        }

        /// <summary>
        /// While inactive, the glow is drawn only on even countdown values, so it flashes. Once the
        /// countdown reaches 0 it is drawn steadily.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // encase us in octopede food, by rendering glow texture under  
            if (!this.Active && (i_StepsUntilActive % 2 == 0 || i_StepsUntilActive <= 0))
                Graphics.DrawSprite(t_Glow,
                    this.Pawn.Position + E_QuadGuard.v2_GlowOffset,
                    Color.White,
                    v2_GlowCenter, 1.0f, 0, 1.0f);
            
            base.Draw(gameTime);
        }

        public override void DoDamage(int damage)
        {
            i_NumActive--;
            base.DoDamage(damage);
            // Freeing the quarter flag here lets Spawn place a new guard in this quarter.
            if (i_Corner == 0) b_Active_TL = false;
            else if (i_Corner == 1) b_Active_BR = false;
            else if (i_Corner == 2) b_Active_BL = false;
            else if (i_Corner == 3) b_Active_TR = false;
        }

        private void SetQuadVariables(int side)
        {
            int WIDTH = OctopedeGame.Instance.Board.Width;
            int HEIGHT = OctopedeGame.Instance.Board.Height;

            // assign our home point, range these, and bounds to work within
            switch (side)
            {
                // Side 0 takes low x and low y, side 1 high x and high y, side 2 low x and high y,
                // and side 3 high x and low y.
                case 0:
                    i_Range_X_Min = 0; i_Range_Y_Min = 0;
                    
                    i_Range_X_Max = WIDTH / 2; i_Range_Y_Max = HEIGHT / 2;

                    b_Active_TL = true; i_Corner = 0; 
                    break;
                case 1:
                    i_Range_X_Min = WIDTH / 2; i_Range_Y_Min = HEIGHT / 2;

                    i_Range_X_Max = WIDTH; i_Range_Y_Max = HEIGHT;

                    b_Active_BR = true; i_Corner = 1; 
                    break;
                case 2:
                    i_Range_X_Min = 0; i_Range_X_Max = WIDTH / 2; 
                    i_Range_Y_Min = HEIGHT / 2; i_Range_Y_Max = HEIGHT; 

                    b_Active_BL = true; i_Corner = 2; 
                    break;
                case 3:
                    i_Range_X_Min = WIDTH / 2; i_Range_X_Max = WIDTH; 
                    i_Range_Y_Min = 0; i_Range_Y_Max = HEIGHT / 2;

                    b_Active_TR = true; i_Corner = 3; 
                    break;
            }

            // keep inside walls!
            i_Range_X_Min += 1;
            i_Range_Y_Min += 1;
            i_Range_X_Max -= 1;
            i_Range_Y_Max -= 1;

            // The quarters touching the high x or high y edge lose one more cell on that side.
            if (i_Corner == 3 || i_Corner == 1) { i_Range_X_Max -= 1; }
            if (i_Corner == 2 || i_Corner == 1) { i_Range_Y_Max -= 1; }

            // On a 20 by 20 board, side 0 gets x and y from 1 to 9 and home 5. Side 1 goes from
            // 10..20 to 11..19, then to 18, and gets home (18 - 11) / 2 + 11 = 14.
            i_Home_X = ((i_Range_X_Max - i_Range_X_Min) / 2) + i_Range_X_Min; // be as central as possible to allow max control
            i_Home_Y = ((i_Range_Y_Max - i_Range_Y_Min) / 2) + i_Range_Y_Min;
            this.Pawn.SetPosition(i_Home_X, i_Home_Y);
        }

        public override void Spawn()
        {
            // Allows at most four guards, one per quarter.
            if (i_NumActive == 4) return;

            int wave = OctopedeGame.Instance.Wave;
            // Fewer food items come between spawns as waves climb: 9 after wave 10, down to 5
            // after wave 50. At wave 10 or below, i_FoodBetween keeps its current value.
            if (wave > 50) i_FoodBetween = 5;
            else if (wave > 40) i_FoodBetween = 6;
            else if (wave > 30) i_FoodBetween = 7;
            else if (wave > 20) i_FoodBetween = 8;
            else if (wave > 10) i_FoodBetween = 9;

            int side = Helper.GetRandomInt(0, 4);
            bool pass = false;
            int n = 0;
            // Up to 10 random draws look for a quarter whose flag is clear. If every draw hits a
            // taken quarter, nothing spawns this call even when a free quarter exists.
            while (!pass && n++ < 10)
            {
                if (side == 0 && !E_QuadGuard.b_Active_TL) pass = true;
                if (side == 1 && !E_QuadGuard.b_Active_BR) pass = true;
                if (side == 2 && !E_QuadGuard.b_Active_BL) pass = true;
                if (side == 3 && !E_QuadGuard.b_Active_TR) pass = true;
                if (!pass) side = Helper.GetRandomInt(0, 4);
            }

            if (pass)
            {
                i_NumActive++;
                // Position 0,0 is replaced by the home cell in SetQuadVariables, which also marks
                // the quarter as taken.
                OctopedeGame.Instance.Enemies.Add(new E_QuadGuard(0, 0, side));
                OctopedeGame.Instance.ShowTutorial("quadguard");
            }
        }

        public override void Reset()
        {
            E_QuadGuard.i_MaxActive = 4;
            E_QuadGuard.i_NumActive = 0;
            E_QuadGuard.b_Active_BL = false;
            E_QuadGuard.b_Active_BR = false;
            E_QuadGuard.b_Active_TL = false;
            E_QuadGuard.b_Active_TR = false;
            
            E_QuadGuard.t_Glow = Loader.LoadTexture2D("sprites//quad_glow");
            E_QuadGuard.v2_GlowCenter = new Vector2(t_Glow.Width / 2, t_Glow.Height / 2);
            base.Reset();
        }
    }
}
