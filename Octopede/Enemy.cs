using System.Linq;
using Microsoft.Xna.Framework;
using JalvaLin;

namespace Octopede
{
    /// <summary>
    /// Base class for an enemy object
    /// </summary>
    public abstract class Enemy : OctoObject
    {
        #region Variables
            #region Spawning
                /// <summary>
                /// Counts down once per CheckSpawn call. It starts at 0, so the first eligible call
                /// spawns at once.
                /// </summary>
                protected int i_FoodSinceLast;

                public abstract void Spawn();
            #endregion
            #region Manager Parameters
                /// <summary>
                /// The name of the enemy (for stats)
                /// </summary>
                protected string s_Name = "";

                /// <summary>
                /// Whether or not the enemy steers around firewalls
                /// </summary>
                protected bool b_AvoidsFirewalls = true;
                /// <summary>
                /// The wave at which the enemy can start spawning
                /// </summary>
                protected int i_MinWave = 0;
                /// <summary>
                /// The amount of food between spawns
                /// </summary>
                protected int i_FoodBetween = 10;
                /// <summary>
                /// The number of steps until active
                /// </summary>
                protected int i_StepsUntilActive = 25;
            #endregion
            #region Movement
                /// <summary>
                /// Which horizontal direction was last used in pathfinding
                /// </summary>
                protected bool b_HorizontalLast = false;
            #endregion
            #region Properties
                private bool b_HeadCollisionDamage;
                /// <summary>
                /// Whether or not the enemy can collide with the player 
                /// </summary>
                public bool HeadCollisionDamage
                {
                    get { return b_HeadCollisionDamage; }
                    protected set { b_HeadCollisionDamage = value; }
                }

                private bool b_Active;
                /// <summary>
                /// Whether or not the enemy is active
                /// </summary>
                public bool Active
                {
                    get { return b_Active; }
                    protected set { b_Active = value; }
                }
            #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for an enemy
        /// </summary>
        /// <param name="x">Starting x</param>
        /// <param name="y">Starting y</param>
        public Enemy(int x, int y)
        {
            Alive = true;
            // The pawn must exist before it is positioned and given a speed.
            GetPawn();
            Pawn.SetPosition(x, y);
            // Divides by the difficulty, so a higher difficulty gives a smaller value here. The
            // difficulty must not be zero.
            Pawn.MovementSpeed = OctoObject.TimeStepGap / OctopedeSkeleton.GameDifficulty;
        }
        #endregion
        
        #region Overloaded Functions
        /// <summary>
        /// Called when the script steps
        /// </summary>
        /// <param name="gameTime">XNA game time</param>
        protected override void Step(GameTime gameTime)
        {
            if (!Active)
            {
                // Counts down only while inactive. It stops at 0 because the enemy turns active on
                // that exact step. The default 25 gives 25 idle steps.
                i_StepsUntilActive--;

                if (i_StepsUntilActive == 0)
                {
                    Active = true;
                }
            }
            else
            {
                // Standing enemies are not steered, so Direction.None never reaches the firewall
                // check.
                if (b_AvoidsFirewalls && Direction != Direction.None)
                {
                    CheckAndModifyDirection();
                }
            }

            // Steering is settled first so that base.Step sees the final direction.
            base.Step(gameTime);
        }
        /// <summary>
        /// Called when the script is drawn
        /// </summary>
        /// <param name="gameTime">XNA game time</param>
        public override void Draw(GameTime gameTime)
        {
            // While inactive the enemy blinks, drawn only on even counts (24, 22, ...).
            if (Active || (i_StepsUntilActive % 2 == 0 || i_StepsUntilActive <= 0))
                base.Draw(gameTime);
        }
        public virtual void ForceRemove()
        {
            Remove = true;
        }
        public virtual void KilledByPlayer()
        {
            // Unnamed enemies record no stat. Named ones record a kill only after they have been
            // flagged Remove by DoDamage or ForceRemove.
            if (string.IsNullOrEmpty(s_Name)) return;
            if(Remove)OctopedeGame.Instance.UpdateStat("enemy_" + s_Name, 1);
        }
        #endregion

        #region Path Finding
        /// <summary>
        /// x and y are the target minus the own cell, with negative y meaning Top. A diagonal
        /// offset alternates axes on each call. Starting with b_HorizontalLast false, (-3, -2)
        /// gives Left, then Top, then Left. (0, 0) gives None.
        /// </summary>
        protected void SetDirectionFromCoordinates(int x, int y)
        {
            if (x > 0 && y == 0)
                Direction = Direction.Right;
            else if (x < 0 && y == 0)
                Direction = Direction.Left;
            else if (y < 0 && x == 0)
                Direction = Direction.Top;
            else if (y > 0 && x == 0)
                Direction = Direction.Bottom;
            else if (y < 0 && x < 0)
            {
                if (b_HorizontalLast)
                    Direction = Direction.Top;
                else
                    Direction = Direction.Left;

                b_HorizontalLast = !b_HorizontalLast;
            }
            else if (y < 0 && x > 0)
            {
                if (b_HorizontalLast)
                    Direction = Direction.Top;
                else
                    Direction = Direction.Right;

                b_HorizontalLast = !b_HorizontalLast;
            }
            else if (y > 0 && x < 0)
            {
                if (b_HorizontalLast)
                    Direction = Direction.Bottom;
                else
                    Direction = Direction.Left;

                b_HorizontalLast = !b_HorizontalLast;
            }
            else if (y > 0 && x > 0)
            {
                if (b_HorizontalLast)
                    Direction = Direction.Bottom;
                else
                    Direction = Direction.Right;

                b_HorizontalLast = !b_HorizontalLast;
            }
            else
                Direction = Direction.None;
        }
        /// <summary>
        /// Just prevents the script from entering a firewall unless it has to
        /// </summary>
        private void CheckAndModifyDirection()
        {
            // Looks one cell ahead in the current direction. Sidesteps are tried only when that
            // cell is a firewall.
            int x, y;
            OctopedeGame.Instance.Board.DirectionAsCoordDifference(Direction, out x, out y);
            x += Pawn.XCoord;
            y += Pawn.YCoord;
            if (E_Firewall.Obstructed(x, y, true))
            {
                switch (Direction)
                {
                    case Direction.Bottom:
                        ModifyDirection(GetDirectionPreference_ForBottom(0), GetDirectionPreference_ForBottom(1));
                        break;
                    case Direction.Top:
                        ModifyDirection(GetDirectionPreference_ForTop(0), GetDirectionPreference_ForTop(1));
                        break;
                    case Direction.Left:
                        ModifyDirection(GetDirectionPreference_ForLeft(0), GetDirectionPreference_ForLeft(1));
                        break;
                    case Direction.Right:
                        ModifyDirection(GetDirectionPreference_ForRight(0), GetDirectionPreference_ForRight(1));
                        break;
                }
            }
        }
        /// <summary>
        /// Choice 0 is tried before choice 1. Subclasses may override the order.
        /// </summary>
        protected virtual Direction GetDirectionPreference_ForBottom(int choice)
        {
            if (choice == 0) return Direction.Left;
            else return Direction.Right;
        }
        protected virtual Direction GetDirectionPreference_ForTop(int choice)
        {
            if (choice == 0) return Direction.Right;
            else return Direction.Left;
        }
        protected virtual Direction GetDirectionPreference_ForRight(int choice)
        {
            if (choice == 0) return Direction.Bottom;
            else return Direction.Top;
        }
        protected virtual Direction GetDirectionPreference_ForLeft(int choice)
        {
            if (choice == 0) return Direction.Top;
            else return Direction.Bottom;
        }
        private void ModifyDirection(Direction first, Direction second)
        {
            // If both sidesteps are blocked, Direction stays as it was, so the enemy enters the
            // firewall.
            if (ModifyDirection(first)) return; if (ModifyDirection(second)) return;
        }
        private bool ModifyDirection(Direction newDir)
        {
            int x, y;
            OctopedeGame.Instance.Board.DirectionAsCoordDifference(newDir, out x, out y);
            x += Pawn.XCoord;
            y += Pawn.YCoord;

            if (E_Firewall.Obstructed(x, y, true))
            {
                return false;
            }
            else
            {
                Direction = newDir;
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Hurt the enemy
        /// </summary>
        /// <param name="damage">The damage</param>
        public override void DoDamage(int damage)
        {
            // The damage amount is ignored, and any hit destroys the enemy.
            Alive = false;
            Sound.PlaySound("enemy_destroyed");
            OctopedeGame.Instance.CreateBitSpray(Pawn.XCoord, Pawn.YCoord, Color.Red);
            Remove = true;
        }
        /// <summary>
        /// Checks for and deals with collision with the head
        /// </summary>
        public virtual void CheckHeadCollision()
        {
            // Inactive (blinking) enemies can't touch the head.
            if (!Active) return;
            if (Pawn.XCoord == OctopedeGame.Instance.Player.Pawn.XCoord && Pawn.YCoord == OctopedeGame.Instance.Player.Pawn.YCoord)
            {
                // Touching the head always destroys the enemy. The player is hurt only when
                // HeadCollisionDamage is set.
                DoDamage(1);
                if (HeadCollisionDamage)
                    OctopedeGame.Instance.Player.DoDamage(1);
            }
        }
        /// <summary>
        /// Called at the end of an octopede step to see if we want to spawn a new script
        /// </summary>
        public virtual void CheckSpawn()
        {
            // Below i_MinWave the counter is frozen. With i_FoodBetween 10, every 10th call
            // spawns.
            if (OctopedeGame.Instance.Wave >= i_MinWave)
            {
                i_FoodSinceLast--;
                if (i_FoodSinceLast <= 0)
                {
                    i_FoodSinceLast = i_FoodBetween;
                    Spawn();
                }
            }
        }
        /// <summary>
        /// Called when the player gets hit
        /// </summary>
        public virtual void Reset()
        {
            // Restarts the spawn countdown only. Activation and position are untouched.
            i_FoodSinceLast = i_FoodBetween;
        }
    }
}
