/*
 * Models the player-controlled octopede. Each update reads input and may fire abilities, each step
 * moves the head and drags the tail behind it, and drawing renders the tail piece by piece. The
 * tail is a list of grid pieces ordered from just behind the head to the back, and TailLength and
 * CacheLength count its regular and cached pieces. Abilities spend per-ability ammo from
 * AbilityAmmo first and fall back to burning a tail piece for a small refill, while one Power slot
 * holds a single power type with its own count. Damage first costs tail pieces and starts a short
 * invincibility window, ending the game only when the regular tail is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using JalvaLin;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace Octopede
{
    /// <summary>
    /// Player Object
    /// </summary>
    public sealed class Pede : OctoObject
    {
        #region Variables
            #region Constants
                /// <summary>
                /// Length, in steps, of the invulnerability window that DoDamage starts after a hit
                /// that costs tail pieces.
                /// </summary>
                private const int i_InvinsibleSteps = 20;
            #endregion

            #region Textures
                /// <summary>
                /// Blob drawn at each tail piece's centre and again at the edge joining it to the
                /// piece ahead.
                /// </summary>
                private Texture2D t_Blob;
                /// <summary>
                /// Segment sprite rotated toward the piece ahead, and also toward the piece behind
                /// for indices at or past CacheLength.
                /// </summary>
                private Texture2D t_BodyA;
                /// <summary>
                /// Segment sprite used toward the piece behind for the first CacheLength indices.
                /// </summary>
                private Texture2D t_BodyB;
                /// <summary>
                /// Eight unit offsets, indexed by the integer value of a Direction, that place the
                /// joining blob on a cell edge.
                /// </summary>
                private Vector2[] v2_OctSidePositions;
            #endregion

            #region Timing and Invinsibility
                /// <summary>
                /// Counts down once per Step; while it is above zero, DoDamage returns without
                /// effect.
                /// </summary>
                private int i_InvinsibleStepsLeft = 0;
            #endregion

            #region Ammo Variables
                /// <summary>
                /// A dictionary of the player's ammo, by ability
                /// </summary>
                private Dictionary<AbilityType, int> d_AbilityAmmo;
                /// <summary>
                /// The Player Ammo  
                /// </summary>
                public Dictionary<AbilityType, int> AbilityAmmo
                {
                    // Returns the same dictionary instance, so outside code sees live counts and
                    // can also change them.
                    get { return d_AbilityAmmo; }
                    private set { d_AbilityAmmo = value; }
                }
                /// <summary>
                /// The current power
                /// </summary>
                private PowerType pt_Power;
                /// <summary>
                /// The current power
                /// </summary>
                public PowerType Power
                {
                    get { return pt_Power; }
                    private set { pt_Power = value; }
                }
            #endregion

            #region Tail
                /// <summary>
                /// The length of the player's tail
                /// </summary>
                private int i_TailLength;
                /// <summary>
                /// The length of the player's tail
                /// </summary>
                public int TailLength
                {
                    get { return i_TailLength; }
                    private set { i_TailLength = value; }
                }
                /// <summary>
                /// The current cache length
                /// </summary>
                private int i_CacheLength;
                /// <summary>
                /// The current cache length
                /// </summary>
                public int CacheLength
                {
                    get { return i_CacheLength; }
                    private set { i_CacheLength = value; }
                }
                /// <summary>
                /// How many cache have saved so far
                /// </summary>
                private int i_CacheSaved;
                /// <summary>
                /// How many cache have saved so far
                /// </summary>
                public int CacheSaved
                {
                    get { return i_CacheSaved; }
                    private set { i_CacheSaved = value; }
                }
                /// <summary>
                /// The player's tail
                /// </summary>
                private List<TailPiece> l_Tail;
                /// <summary>
                /// The player's tail
                /// </summary>
                public List<TailPiece> Tail
                {
                    get { return l_Tail; }
                    protected set { l_Tail = value; }
                }
                /// <summary>
                /// Whether or not the player has stepped since the player fired off a weapon
                /// </summary>
                private bool b_SteppedSinceFired = true;
            #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for the Player
        /// </summary>
        public Pede()
        {
            Alive = true;

            GetPawn();
            // Speed is the shared step gap divided by the difficulty setting, the same formula
            // Enemy uses, so the player and enemies keep pace at any difficulty.
            Pawn.MovementSpeed = OctoObject.TimeStepGap / OctopedeSkeleton.GameDifficulty;
            // Starts at the board centre; integer division rounds down, so a 21-wide board puts
            // the head at column 10.
            Pawn.SetPosition(OctopedeGame.Instance.Board.Width / 2, OctopedeGame.Instance.Board.Height / 2);
            Pawn.SetTexture("sprites//player_head");

            t_Blob = Loader.LoadTexture2D("sprites//player_blob");
            t_BodyA = Loader.LoadTexture2D("sprites//player_body");
            t_BodyB = Loader.LoadTexture2D("sprites//player_bodyB");

            // Initial heading, passed to Input.Controls_Movement as the current direction on the
            // first update.
            Direction = Direction.Bottom;

            // Every ability gets a key up front because TryAbility and AddAmmoToAbility use the
            // indexer, which throws for a missing key. A new AbilityType therefore needs an entry
            // here.
            AbilityAmmo = new Dictionary<AbilityType, int>();
            AbilityAmmo.Add(AbilityType.Gun, 0);
            AbilityAmmo.Add(AbilityType.Quickstep, 0);
            AbilityAmmo.Add(AbilityType.Trap, 0);
            AbilityAmmo.Add(AbilityType.Power, 0);

            // The tail starts empty, matching TailLength and CacheLength both starting at zero.
            Tail = new List<TailPiece>();

            //Initalise the position vectors
            v2_OctSidePositions = new Vector2[8];
            // Offsets run clockwise from straight up in screen space, where y grows downward: up,
            // up-right, right, down-right, down, down-left, left, up-left. This order must match
            // the Direction values that index it.
            v2_OctSidePositions[0] = new Vector2(0f, -1);
            v2_OctSidePositions[1] = new Vector2(1, -1);
            v2_OctSidePositions[2] = new Vector2(1, 0f);
            v2_OctSidePositions[3] = new Vector2(1, 1);
            v2_OctSidePositions[4] = new Vector2(0, 1f);
            v2_OctSidePositions[5] = new Vector2(-1, 1);
            v2_OctSidePositions[6] = new Vector2(-1, 0);
            v2_OctSidePositions[7] = new Vector2(-1, -1);
        }
        #endregion

        #region Overloaded Functions
        public override void Update(GameTime gameTime)
        {
            // Input is handled first, so a new heading or ability use from this frame is already
            // applied when base.Update runs.
            HandleInput(gameTime);
            base.Update(gameTime);
        }
        private void HandleInput(GameTime gameTime)
        {
            Direction = Input.Controls_Movement(Direction);
            // Each fire button is checked on its own, but the first ability that succeeds clears
            // b_SteppedSinceFired, so any later TryAbility in the same frame returns at once.
            // TryCache is not gated by that flag.
            if(Input.Controls_FireA())
            {
                TryAbility(gameTime, AbilityType.Gun);
            }
            if (Input.Controls_FireB())
            {
                TryAbility(gameTime, AbilityType.Quickstep);
            }
            if (Input.Controls_FireC())
            {
                TryAbility(gameTime, AbilityType.Power);
            }
            if (Input.Controls_FireD())
            {
                TryAbility(gameTime, AbilityType.Trap);
            }
            if (Input.Controls_FireE())
            {
                TryCache();
            }
        }
        protected override void Step(GameTime gameTime)
        {
            // Re-arms abilities: after a successful use, TryAbility refuses to fire again until a
            // step has started.
            b_SteppedSinceFired = true;
            // Head cell before moving; it becomes the new first tail piece if the head moves.
            int x = Pawn.XCoord;
            int y = Pawn.YCoord;

            base.Step(gameTime);

            if (MovedThisStep)
            {
                // Inserting the old head cell at the front and dropping the last piece shifts
                // every piece one place back and keeps the count unchanged. Example: the head at
                // (5,5) moves right with tail [(5,4),(5,3)], and the tail becomes [(5,5),(5,4)].
                Tail.Insert(0, new TailPiece(x, y));
                Tail.RemoveAt(Tail.Count - 1);
            }

            // Invincibility is counted in steps, not frames, so it lasts i_InvinsibleSteps moves.
            if(i_InvinsibleStepsLeft>0)i_InvinsibleStepsLeft--;

            // The cache tutorial is requested on every step during which the regular tail is
            // exactly eight long, which is the minimum TryCache needs.
            if (TailLength == 8) OctopedeGame.Instance.ShowTutorial("cache");
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
        #endregion

        #region Tail Functions
        /// <summary>
        /// Draws each piece as a centre blob, a segment toward the piece ahead (the head for index
        /// 0), a segment toward the piece behind unless the piece is last, and a blob on the edge
        /// it shares with the piece ahead. Layer depths 0.2, 0.21 and 0.22 stack the three centred
        /// sprites.
        /// </summary>
        public void DrawTail(GameTime gameTime)
        {
            for(int i=0; i<Tail.Count; i++)
            {
                Graphics.DrawSprite(t_Blob, Tail[i].Position, Color.White, OctopedeGame.Instance.Board.CellSizeHalf, 1, 0, 0.2f);
                Texture2D body = t_BodyA;
                // The first CacheLength indices use the alternate segment sprite.
                if (i < CacheLength) body = t_BodyB;
                
                int indX;
                int indY;
                if (i == 0)
                {
                    indX = Pawn.XCoord;
                    indY = Pawn.YCoord;
                }
                else
                {
                    indX = Tail[i - 1].XCoord;
                    indY = Tail[i - 1].YCoord;
                }
                // Direction from this piece to the one ahead; when it is None, both the forward
                // segment and the edge blob are skipped.
                Direction dirA = OctopedeGame.Instance.Board.DirectionBetweenCoords(Tail[i].XCoord, Tail[i].YCoord, indX, indY);
                if (dirA != Direction.None)
                {
                    // The direction's integer value indexes both DirectionRadians and
                    // v2_OctSidePositions, so both tables must follow Direction's ordering.
                    Graphics.DrawSprite(t_BodyA, Tail[i].Position, Color.White, OctopedeGame.Instance.Board.CellSizeHalf, 1, OctopedeGame.Instance.Board.DirectionRadians[(int)dirA], 0.21f);
                }

                // The last piece has nothing behind it, so it gets no rear segment.
                if (i != Tail.Count - 1)
                {
                    Direction dirB = OctopedeGame.Instance.Board.DirectionBetweenCoords(Tail[i].XCoord, Tail[i].YCoord, Tail[i + 1].XCoord, Tail[i + 1].YCoord);
                    if (dirB != Direction.None)
                    {
                        Graphics.DrawSprite(body, Tail[i].Position, Color.White, OctopedeGame.Instance.Board.CellSizeHalf, 1, OctopedeGame.Instance.Board.DirectionRadians[(int)dirB], 0.22f);
                    }
                }

                if (dirA != Direction.None)
                {
                    // The edge blob starts at the cell's top-left screen corner and is pushed half
                    // a cell along the offset for dirA.
                    Vector2 v2 = OctopedeGame.Instance.Board.CoordTopLeftScreenPosition(Tail[i].XCoord, Tail[i].YCoord);
                    v2 += v2_OctSidePositions[(int)dirA] * OctopedeGame.Instance.Board.CellSizeHalf;
                    Graphics.DrawSprite(t_Blob, v2, Color.White, 0.2f);
                }
            }
        }
        /// <summary>
        /// Reports the cell and screen position at index CacheLength + TailLength - 1, which is the
        /// last element while the list count equals those two lengths added together. Returns
        /// false, leaving the ref arguments untouched, when the regular tail is empty.
        /// </summary>
        internal bool GetEndOfTail(ref int tarX, ref int tarY, ref Vector2 tarpos)
        {
            if (TailLength == 0) return false;
            tarX = Tail[CacheLength + TailLength - 1].XCoord;
            tarY = Tail[CacheLength + TailLength - 1].YCoord;
            tarpos = Tail[CacheLength + TailLength - 1].Position;
            return true;
        }
        #endregion

        #region Abilities and Powers
        /// <summary>
        /// Attempts to fire the cache ability
        /// </summary>
        private void TryCache()
        {
            //Stops if the player doesn't have the required tail length
            if (TailLength < 8) return;

            OctopedeGame.Instance.UpdateStat("octo_cache", 1);
            Sound.PlaySound("ability_cache");

            // Each pass below copies the last element and then removes it, so t[0] holds the back
            // piece and t[7] the eighth piece from the back.
            TailPiece[] t = new TailPiece[8];

            for (int i = 0; i < 8; i++)
            {
                // CacheLength + TailLength - 1 is the last index, and RemoveBackTailPiece(true)
                // drops that element and lowers TailLength, so the index moves forward on each
                // pass. The removal cannot be refused here, because the list never shrinks to
                // CacheLength during these eight passes.
                t[i] = Tail[CacheLength + (TailLength - 1)];
                RemoveBackTailPiece(true);
            }
            // Re-adding from t[7] down to t[0] restores the original order at the back. The net
            // effect is the same cells, with TailLength down by eight and CacheLength up by eight.
            // Example: TailLength 10 and CacheLength 0 end as TailLength 2 and CacheLength 8.
            for (int i = 7; i >= 0; i--)
            {
                Tail.Add(t[i]);
                CacheLength++;

                // Each converted piece also scores at its screen position.
                OctopedeGame.Instance.AddToScore(t[i].Position);
            }
        }
        /// <summary>
        /// An octopede food item has been eaten
        /// </summary>
        public void AteFood()
        {
            // Growth inserts a piece on the head's own cell at the front, raising the count by
            // one; later moves shift it back along the body.
            TailLength += 1;
            Tail.Insert(0, new TailPiece(Pawn.XCoord, Pawn.YCoord));

            // The stat reported is the total length, regular plus cache.
            OctopedeGame.Instance.UpdateStat("octo_taillength", CacheLength + TailLength);
        }
        /// <summary>
        /// Attempt to fire one of the octopedes ability weapons
        /// </summary>
        /// <param name="gameTime">XNA game time</param>
        /// <param name="ability">The ability to fire</param>
        public void TryAbility(GameTime gameTime, AbilityType ability)
        {
            // b_SteppedSinceFired is cleared after any successful use and set again at the start
            // of Step, which limits uses to one per step.
            if (!b_SteppedSinceFired) return; //Stops double spending issues

            // Make sure traps aren't being fired twice in a row.
            if(ability == AbilityType.Trap)
            {
                // No trap is laid on a cell that already holds one.
                if(OctopedeGame.Instance.IsTrap(Pawn.XCoord, Pawn.YCoord))
                    return;
            }

            bool success = false;
            //Spend ammo if present
            if (AbilityAmmo[ability] > 0)
            {
                AbilityAmmo[ability]--;
                success = true;
            }
            //Otherwise spend tail length if able (or it's a power)
            else if (ability != AbilityType.Power)
            {
                // With no ammo, Gun, Quickstep and Trap burn one regular tail piece, refill their
                // ammo (5, 3 or 3, which trial mode halves to 2, 1 or 1) and spend one of it at
                // once. A power with no ammo never burns tail and simply fails.
                success = RemoveBackTailPiece(true);
                if (success)
                {
                    switch (ability)
                    {
                        case AbilityType.Gun: //Make sure that they don't become worse
                            AddAmmoToAbility(ability, 5);
                            break;
                        case AbilityType.Quickstep: //Make sure that they don't become worse
                            AddAmmoToAbility(ability, 3);
                            break;
                        case AbilityType.Trap: //Make sure that they don't become worse
                            AddAmmoToAbility(ability, 3);
                            break;
                    }
                    // This use is charged against the refill. Example: Gun out of ammo in full
                    // mode ends with 4 shots left.
                    AbilityAmmo[ability]--;
                    Sound.PlaySound("ability_spenttail");
                }
            }

            if (success)
            {
                switch (ability)
                {
                    case AbilityType.Gun:
                        // Gun fires one bullet from the head cell in the current heading.
                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction, ProjectileType.Bullet, true);
                        Sound.PlaySound("ability_gun");
                        OctopedeGame.Instance.UpdateStat("ability_usesgun", 1);
                        break;
                    case AbilityType.Quickstep:
                        OctopedeGame.Instance.UpdateStat("ability_usesquick", 1);

                        // Quickstep runs Step eight times within this update, moving the head and
                        // shifting the tail eight cells at once, then explodes at the landing
                        // cell. Each Step also counts down invincibility and sets
                        // b_SteppedSinceFired back to true, which the clear at the end of this
                        // method undoes.
                        Step(gameTime);
                        Step(gameTime);
                        Step(gameTime);
                        Step(gameTime);
                        Step(gameTime);
                        Step(gameTime);
                        Step(gameTime);
                        Step(gameTime);
                        OctopedeGame.Instance.CreateExplosion(Pawn.XCoord, Pawn.YCoord, 0, true, ExplosionSource.QuickStep);
                        Sound.PlaySound("ability_quickstep");
                        break;
                    case AbilityType.Trap:
                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction.None, ProjectileType.Trap, true);
                        Sound.PlaySound("ability_trap");
                        OctopedeGame.Instance.UpdateStat("ability_usestrap", 1);
                        break;
                    case AbilityType.Power:
                        switch (Power)
                        {
                            case PowerType.Missile:
                                // Missile fires a centre shot plus two flanking shots from the
                                // cells just behind the head on either side, forming a V. Example:
                                // facing Top at (5,5) adds shots from (4,6) and (6,6). For
                                // diagonal headings, the flankers are the two orthogonal
                                // neighbours on the trailing side.
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction, ProjectileType.Penetration, true);
                                OctopedeGame.Instance.UpdateStat("power_usesmissile", 1);
                                switch (Direction)
                                {
                                    case Direction.Top:
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord - 1, Pawn.YCoord + 1, Direction, ProjectileType.Penetration, true);
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord + 1, Pawn.YCoord + 1, Direction, ProjectileType.Penetration, true);
                                        break;
                                    case Direction.TopRight:
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord - 1, Pawn.YCoord, Direction, ProjectileType.Penetration, true);
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord + 1, Direction, ProjectileType.Penetration, true);
                                        break;
                                    case Direction.Right:
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord - 1, Pawn.YCoord - 1, Direction, ProjectileType.Penetration, true);
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord - 1, Pawn.YCoord + 1, Direction, ProjectileType.Penetration, true);
                                        break;
                                    case Direction.BottomRight:
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord - 1, Pawn.YCoord, Direction, ProjectileType.Penetration, true);
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord - 1, Direction, ProjectileType.Penetration, true);
                                        break;
                                    case Direction.Bottom:
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord - 1, Pawn.YCoord - 1, Direction, ProjectileType.Penetration, true);
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord + 1, Pawn.YCoord - 1, Direction, ProjectileType.Penetration, true);
                                        break;
                                    case Direction.BottomLeft:
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord + 1, Pawn.YCoord, Direction, ProjectileType.Penetration, true);
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord - 1, Direction, ProjectileType.Penetration, true);
                                        break;
                                    case Direction.Left:
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord + 1, Pawn.YCoord - 1, Direction, ProjectileType.Penetration, true);
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord + 1, Pawn.YCoord + 1, Direction, ProjectileType.Penetration, true);
                                        break;
                                    case Direction.TopLeft:
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord + 1, Pawn.YCoord, Direction, ProjectileType.Penetration, true);
                                        OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord + 1, Direction, ProjectileType.Penetration, true);
                                        break;
                                }
                                Sound.PlaySound("power_missile");
                                break;
                            case PowerType.Shredder:
                                // Shredder fires one projectile in each of the eight directions
                                // from the head cell.
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction.Left, ProjectileType.Shredder, true);
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction.BottomLeft, ProjectileType.Shredder, true);
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction.TopLeft, ProjectileType.Shredder, true);
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction.Bottom, ProjectileType.Shredder, true);
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction.Top, ProjectileType.Shredder, true);
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction.Right, ProjectileType.Shredder, true);
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction.TopRight, ProjectileType.Shredder, true);
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction.BottomRight, ProjectileType.Shredder, true);
                                Sound.PlaySound("power_shredder");
                                OctopedeGame.Instance.UpdateStat("power_usesshredder", 1);
                                break;
                            case PowerType.Nuke:
                                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction, ProjectileType.Nuke, true);
                                Sound.PlaySound("power_nuke");
                                OctopedeGame.Instance.UpdateStat("power_usesnuke", 1);
                                break;
                        }
                        break;
                }
                // Using the last charge clears the power slot, so AddAmmoToPower treats the next
                // power pickup of any type as a new power.
                if (ability == AbilityType.Power && AbilityAmmo[AbilityType.Power] == 0)
                {
                    Power = PowerType.None;
                }
                b_SteppedSinceFired = false;
            }
        }
        /// <summary>
        /// Adds ammo to an ability or power
        /// </summary>
        /// <param name="type">The pick up that gave the ammo</param>
        public void AddAmmo(PickupType type)
        {
            // Ability pickups add a fixed amount (Gun 10, Quickstep 3, Trap 3), subject to trial
            // halving and the cap of 99. Power pickups go through the single power slot, and a
            // pickup type not listed here does nothing.
            switch (type)
            {
                case PickupType.Gun:
                    AddAmmoToAbility(AbilityType.Gun, 10);
                    break;
                case PickupType.Quickstep:
                    AddAmmoToAbility(AbilityType.Quickstep, 3);
                    break;
                case PickupType.Trap:
                    AddAmmoToAbility(AbilityType.Trap, 3);
                    break;
                case PickupType.Nuke:
                    AddAmmoToPower(PowerType.Nuke);
                    break;
                case PickupType.Missile:
                    AddAmmoToPower(PowerType.Missile);
                    break;
                case PickupType.Shredder:
                    AddAmmoToPower(PowerType.Shredder);
                    break;
            }
        }
        private void AddAmmoToAbility(AbilityType ability, int qty)
        {
            // Trial mode halves with integer division, so 3 becomes 1 and 5 becomes 2. The total
            // is clamped to 99 after adding.
            if (Guide.IsTrialMode) qty /= 2;
            AbilityAmmo[ability] += qty;
            if (AbilityAmmo[ability] > 99) AbilityAmmo[ability] = 99;
        }
        private void AddAmmoToPower(PowerType power)
        {
            // The slot holds one power type. A matching pickup adds a charge, while a different
            // one replaces the type and resets the count to 1, discarding the old power's
            // remaining charges. Example: 4 Missile charges followed by a Nuke pickup leave 1 Nuke
            // charge. Trial halving does not apply here.
            if (power == Power)
            {
                AbilityAmmo[AbilityType.Power]++;
            }
            else
            {
                Power = power;
                AbilityAmmo[AbilityType.Power] = 1;
            }
            if (AbilityAmmo[AbilityType.Power] > 99) AbilityAmmo[AbilityType.Power] = 99;
        }
        #endregion

        /// <summary>
        /// Hurt the player
        /// </summary>
        /// <param name="damage">The damage</param>
        public override void DoDamage(int damage)
        {
            // While invincible, every hit is ignored, including one that would end the game.
            if (i_InvinsibleStepsLeft > 0) return;
            if (TailLength > 0)
            {
                Sound.PlaySound("player_damage");
                // Invincibility starts only on hits that cost tail pieces; a hit with an empty
                // regular tail starts none.
                i_InvinsibleStepsLeft = i_InvinsibleSteps;
                
                // A hit costs up to four regular pieces: a TailLength of 2 loses both, and a
                // TailLength of 10 drops to 6.
                int loss = 4;
                if (TailLength < loss) loss = TailLength;

                for (int i = 0; i < loss; i++)
                    RemoveBackTailPiece(true);

                OctopedeBorder.ActivateLights(LightColour.Red, 4);
            }
            else
            {
                // With an empty regular tail the hit is fatal unless the PlayerInvinsible setting
                // is on, in which case nothing happens. Cache pieces do not shield the player
                // here.
                if (!Settings.PlayerInvinsible)
                {
                    OctopedeGame.Instance.CreateBitSpray(Pawn.XCoord, Pawn.YCoord, Color.LightBlue);
                    OctopedeGame.Instance.GameOver();
                }
            }
        }

        /// <summary>
        /// Remove a piece of tail from the player
        /// </summary>
        /// <param name="dontRemoveCache">If true will stop cache pieces from being removed.</param>
        /// <returns>False if we are trying to remove a piece of cache and dontRemoveCache is true</returns>
        public bool RemoveBackTailPiece(bool dontRemoveCache)
        {
            //Index of element to remove
            int i = Tail.Count;
            //If element is not part of cache
            if (i != CacheLength || !dontRemoveCache)
            {
                // Always takes the last element. With dontRemoveCache true, removal is refused
                // only when the count equals CacheLength (no regular pieces left), and TailLength
                // is lowered on success. With false, removal is never refused and TailLength is
                // left alone; the list must then be non-empty, since Tail[i - 1] is read first.
                OctopedeGame.Instance.CreateBitSpray(Tail[i - 1].XCoord, Tail[i - 1].YCoord, Color.LightBlue);
                if(dontRemoveCache) TailLength--;
                Tail.RemoveAt(i - 1);

                return true;
            }
            return false;
        }
        /// <summary>
        /// Cash in the cache for a score
        /// </summary>
        public void CashCache()
        {
            Sound.PlaySound("cache");
            // Scores and removes the last element CacheLength times, since CacheLength is not
            // changed inside the loop, then moves that number into CacheSaved. Example:
            // CacheLength 8 removes the back 8 pieces, adds 8 to CacheSaved and leaves TailLength
            // unchanged.
            for (int i = 0; i < CacheLength; i++)
            {
                TailPiece p = Tail[Tail.Count - 1];
                OctopedeGame.Instance.AddToScore(p.Position);
                RemoveBackTailPiece(false);
            }
            CacheSaved += CacheLength;
            CacheLength = 0;
        }
    }

    /// <summary>
    /// A tail piece's grid cell together with its screen centre. Because it is a struct, reading
    /// Tail[i] yields a copy.
    /// </summary>
    public struct TailPiece
    {
        public int XCoord;
        public int YCoord;

        public Vector2 Position;

        public TailPiece(int x, int y)
        {
            XCoord = x;
            YCoord = y;
            // Position is computed only here, so it matches XCoord and YCoord only while those
            // fields are not reassigned.
            Position = OctopedeGame.Instance.Board.CoordCentreScreenPosition(XCoord, YCoord);
        }
    }
}
