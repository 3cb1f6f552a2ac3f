/*
 * Runs a sweeper enemy that enters from a side edge at mid-height, crosses the board and grows a
 * trailing wedge of child sweepers behind it. Spawn places the primary sweeper, and the static
 * Primary field lets every child see whether that primary still exists. On each pass the primary
 * splits once, after leaving its edge column, into an upper and a lower child; each child then
 * adds one more child further out vertically until a row would leave the board. Children leave
 * through the far side and are removed there, and the primary reverses at each edge and splits
 * again.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using JalvaLin;

namespace Octopede
{
    public sealed class E_Sweeper : Enemy
    {
        /// <summary>
        /// Shared by all sweepers: set when a primary is built, and read by children when they
        /// leave the board.
        /// </summary>
        public static E_Sweeper Primary = null;
        private bool b_Primary = false;
        /// <summary>
        /// Vertical side a child grows toward: down means a larger YCoord.
        /// </summary>
        private bool b_GoingDown = false;
        private bool b_GoingLeft = false;
        /// <summary>
        /// Whether this sweeper has already spawned its children on the current pass; the primary
        /// clears it at each edge.
        /// </summary>
        private bool b_Split = false;

        public E_Sweeper( int x, int y )
            : base( x, y )
        {
            Pawn.SetTexture( "sprites//enemy_tri" );
            // Coordinates are left unclamped, since children are removed only when their column
            // reaches -1 or Width.
            Pawn.ClampCoords = false;

            HeadCollisionDamage = true;

            b_AvoidsFirewalls = false;
        }

        public E_Sweeper( int x, int y, bool primary, bool left, bool down )
            : this( x, y )
        {
            b_Primary = primary;
            b_GoingDown = down;
            b_GoingLeft = left;
            s_Name = "sweeper";

            if ( b_GoingLeft )
                Pawn.Rotation = OctopedeGame.Instance.Board.DirectionRadians[ (int)Direction.Left ];
            else
                Pawn.Rotation = OctopedeGame.Instance.Board.DirectionRadians[ (int)Direction.Right ];

            // Children are active at once; only the primary keeps the base's activation delay.
            if ( !primary )
            {
                i_StepsUntilActive = 0;
                Active = true;
            }
            else
            {
                Primary = this;
                Pawn.SetTexture( "sprites//enemy_swe" );
            }
        }

        protected override void Step( GameTime gameTime )
        {
            if ( Active )
            {
                if ( !b_Split )
                {
                    // While on an edge column the sweeper only heads inward, so it splits one step
                    // after leaving the edge.
                    if ( Pawn.XCoord == 0 || Pawn.XCoord == OctopedeGame.Instance.Board.Width - 1 )
                    {
                        if ( b_GoingLeft )
                            Direction = Direction.Left;
                        else
                            Direction = Direction.Right;
                    }
                    else
                    {
                        b_Split = true;
                        // The b_Split block below sets Direction again in this same call.
                        Direction = Direction.None;

                        // Children go one column behind the direction of travel: +1 when moving
                        // left, -1 when moving right.
                        int x = -1;
                        if ( b_GoingLeft )
                            x = 1;

                        // With Width 20, a primary that starts at column 19 and has moved to 18
                        // places its children at (19, y+1) heading down and (19, y-1) heading up.
                        if ( b_Primary )
                        {
                            OctopedeGame.Instance.Enemies.Add( new E_Sweeper(
                                                               Pawn.XCoord + x,
                                                               Pawn.YCoord + 1,
                                                               false,
                                                               b_GoingLeft,
                                                               true ) );

                            OctopedeGame.Instance.Enemies.Add( new E_Sweeper(
                                                               Pawn.XCoord + x,
                                                               Pawn.YCoord - 1,
                                                               false,
                                                               b_GoingLeft,
                                                               false ) );
                        }
                        else
                        {
                            int dir = -1;
                            if ( b_GoingDown )
                                dir = 1;

                            // Growth stops at the top or bottom row: a child at YCoord 0 heading
                            // up adds nothing.
                            if ( Pawn.YCoord + dir >= 0 && Pawn.YCoord + dir < OctopedeGame.Instance.Board.Height )
                            {
                                OctopedeGame.Instance.Enemies.Add( new E_Sweeper(
                                                                   Pawn.XCoord + x,
                                                                   Pawn.YCoord + dir,
                                                                   false,
                                                                   b_GoingLeft,
                                                                   b_GoingDown ) );
                            }
                        }
                    }
                }

                if ( b_Split )
                {
                    if ( b_GoingLeft )
                        Direction = Direction.Left;
                    else
                        Direction = Direction.Right;
                }
            }

            base.Step( gameTime );

            // Reaching the far edge clears b_Split and reverses direction, so the primary splits
            // again on its way back.
            if ( b_Primary )
            {
                if ( b_GoingLeft && Pawn.XCoord == 0 )
                {
                    b_Split = false;
                    b_GoingLeft = false;
                }
                else if ( !b_GoingLeft && Pawn.XCoord == OctopedeGame.Instance.Board.Width - 1 )
                {
                    b_Split = false;
                    b_GoingLeft = true;
                }
            }
            else
            {
                if ( b_GoingLeft && Pawn.XCoord == -1 )
                {
                    Remove = true;

                    // Damage and score apply only once the primary is gone. While it remains, a
                    // child that leaves the board is just removed.
                    if ( Primary == null || Primary.Remove )
                    {
                        DoDamage( 1 );
                        OctopedeGame.Instance.AddToScore( Pawn.Position );
                    }
                }
                else if ( !b_GoingLeft && Pawn.XCoord == OctopedeGame.Instance.Board.Width )
                {
                    Remove = true;

                    if ( Primary == null || Primary.Remove )
                    {
                        DoDamage( 1 );
                        OctopedeGame.Instance.AddToScore( Pawn.Position );
                    }
                }
            }
        }

        public override void Spawn()
        {
            // The starting row is the middle row, e.g. Height 15 gives row 7.
            int x = 0;
            int y = OctopedeGame.Instance.Board.Height / 2;
            // An even chance. True starts the primary at the right edge heading left, otherwise at
            // column 0 heading right.
            bool l = Helper.GetRandomInt( 0, 2 ) == 0;

            if ( l )
                x = OctopedeGame.Instance.Board.Width - 1;

            OctopedeGame.Instance.Enemies.Add( new E_Sweeper( x, y, true, l, false ) );
        }

        public override void Reset()
        {
            // Assigns this type's two tuning values before the base reset runs.
            i_FoodBetween = 35;
            i_MinWave = 10;
            base.Reset();
        }
    }
}
