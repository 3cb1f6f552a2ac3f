/*
 * Runs a boss made of a central core ringed by eight turrets and twelve invisible blockers in a
 * 5×5 area. The constructor places the blockers, turrets and chain sprites and adds them to the
 * game's enemy list. Each core step sets the Fire and FireCorners flags, which the turrets read in
 * their own steps, so volleys alternate between the four edge turrets and the four corner turrets.
 * When every turret is removed the outer blockers go and the core opens. The first hit after that
 * removes the inner blockers, and the player then destroys the core by moving onto its cell.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JalvaLin;

namespace Octopede
{
    public sealed class E_Core : Enemy
    {
        /// <summary>
        /// Steps between volleys after the first one. The first volley comes when i_StepsUntilFire,
        /// which starts at 3, counts down to zero.
        /// </summary>
        private const int i_StepsBetweenFire = 5;

        /// <summary>
        /// Inclusive bounds of the 3×3 inner box and the 5×5 outer box around the core. They are
        /// static so the static Obstructed can read them, and each new core overwrites them.
        /// </summary>
        private static int i_InnerMinX,
            i_InnerMinY,
            i_InnerMaxX,
            i_InnerMaxY,
            i_OuterMinX,
            i_OuterMinY,
            i_OuterMaxX,
            i_OuterMaxY;

        /// <summary>
        /// True only for the core step in which a volley is due. Turrets read it in their own
        /// steps, and it stays set until the core's next step clears it.
        /// </summary>
        public bool Fire { get; private set; }

        /// <summary>
        /// Flipped at each volley. A turret fires when its b_IsMissile equals this value, so true
        /// selects the corner turrets and false the edge turrets. The first volley flips it from
        /// false to true, so the corners fire first.
        /// </summary>
        public bool FireCorners { get; private set; }

        /// <summary>
        /// Five wall frames that Step plays back and forth. Frame 0's centre is used as the origin
        /// for every frame.
        /// </summary>
        private Texture2D[] t_Walls;
        private Vector2 v2_WallCenter;

        /// <summary>
        /// The outer blockers fill the eight outer-ring cells that have no turret. The inner
        /// blockers sit on the four corners of the inner ring.
        /// </summary>
        private E_Blocker[] eb_OuterBlocks,
            eb_InnerBlocks;

        private Vector2 v2_ChainCenter;
        private Texture2D t_ChainCorner, t_ChainStraight;
        /// <summary>
        /// Chain data indexed like ect_Turrets: entry i lies one cell from the core toward turret
        /// i. Even entries are edges drawn with the straight texture, and odd entries are corners.
        /// </summary>
        private Vector2[] v2_ChainPositions;
        private float[] f_ChainScales, f_ChainRotations;

        /// <summary>
        /// Set from construction until the player destroys the core or Reset runs. Both SpawnSelf
        /// methods refuse to spawn while it is set, and Obstructed returns false while it is clear.
        /// </summary>
        public static bool SpawnedAndActive = false;

        private E_CoreTurret[] ect_Turrets;

        /// <summary>
        /// Set by the first damage after opening. From then on, touching the core cell destroys the
        /// core instead of hurting the player.
        /// </summary>
        private bool b_GateReady = false;

        /// <summary>
        /// Static so Obstructed can choose between the inner and outer box. The constructor resets
        /// it because an earlier core may have left it true.
        /// </summary>
        private static bool b_Open = false;

        private int i_CurrentWall = 0;

        private bool b_WallsUp = true;

        /// <summary>
        /// Counts down once per step; the first volley comes on step 3.
        /// </summary>
        private int i_StepsUntilFire = 3;

        public E_Core(int x, int y) : base(x, y)
        {
            Pawn.SetTexture("sprites//core_locked");
            HeadCollisionDamage = true;
            SpawnedAndActive = true;
            i_StepsUntilActive = 0;
            b_Open = false;
            // Example: a core at (10,7) gives an inner box of 9..11 × 6..8 and an outer box of
            // 8..12 × 5..9.
            i_InnerMinX = x - 1;
            i_InnerMinY = y - 1;
            i_InnerMaxX = x + 1;
            i_InnerMaxY = y + 1;
            i_OuterMinX = x - 2;
            i_OuterMinY = y - 2;
            i_OuterMaxX = x + 2;
            i_OuterMaxY = y + 2;
            eb_OuterBlocks = new E_Blocker[8];
            // Top and bottom rows get blockers at columns x−1 and x+1, and the left and right
            // columns at rows y−1 and y+1. The ring's corners and edge midpoints are left for the
            // turrets.
            eb_OuterBlocks[0] = new E_Blocker(i_OuterMinX + 1, i_OuterMinY);
            eb_OuterBlocks[1] = new E_Blocker(i_OuterMinX + 3, i_OuterMinY);
            eb_OuterBlocks[2] = new E_Blocker(i_OuterMinX + 1, i_OuterMaxY);
            eb_OuterBlocks[3] = new E_Blocker(i_OuterMinX + 3, i_OuterMaxY);
            eb_OuterBlocks[4] = new E_Blocker(i_OuterMinX, i_OuterMinY + 1);
            eb_OuterBlocks[5] = new E_Blocker(i_OuterMinX, i_OuterMinY + 3);
            eb_OuterBlocks[6] = new E_Blocker(i_OuterMaxX, i_OuterMinY + 1);
            eb_OuterBlocks[7] = new E_Blocker(i_OuterMaxX, i_OuterMinY + 3);

            for (int i = 0; i < 8; i++)
                OctopedeGame.Instance.Enemies.Add(eb_OuterBlocks[i]);

            eb_InnerBlocks = new E_Blocker[4];

            eb_InnerBlocks[0] = new E_Blocker(i_InnerMinX, i_InnerMinY);
            eb_InnerBlocks[1] = new E_Blocker(i_InnerMinX, i_InnerMaxY);
            eb_InnerBlocks[2] = new E_Blocker(i_InnerMaxX, i_InnerMinY);
            eb_InnerBlocks[3] = new E_Blocker(i_InnerMaxX, i_InnerMaxY);

            for (int i = 0; i < 4; i++)
                OctopedeGame.Instance.Enemies.Add(eb_InnerBlocks[i]);

            t_Walls = new Texture2D[5];
            for (int i = 0; i < 5; i++)
                t_Walls[i] = Loader.LoadTexture2D("sprites//core_wall" + i);
            v2_WallCenter = new Vector2(t_Walls[0].Width / 2, t_Walls[0].Height / 2);

            ect_Turrets = new E_CoreTurret[8];
            // Turret i sits two cells from the core in the direction it faces, going clockwise
            // from Top. Odd indices are corner turrets created with missile set, which picks their
            // texture and ties them to the FireCorners volleys.
            ect_Turrets[0] = new E_CoreTurret(this.Pawn.XCoord, this.Pawn.YCoord - 2, Direction.Top, false, this);
            ect_Turrets[1]
                = new E_CoreTurret(this.Pawn.XCoord + 2, this.Pawn.YCoord - 2, Direction.TopRight, true, this);
            ect_Turrets[2] = new E_CoreTurret(this.Pawn.XCoord + 2, this.Pawn.YCoord, Direction.Right, false, this);
            ect_Turrets[3]
                = new E_CoreTurret(this.Pawn.XCoord + 2, this.Pawn.YCoord + 2, Direction.BottomRight, true, this);
            ect_Turrets[4] = new E_CoreTurret(this.Pawn.XCoord, this.Pawn.YCoord + 2, Direction.Bottom, false, this);
            ect_Turrets[5]
                = new E_CoreTurret(this.Pawn.XCoord - 2, this.Pawn.YCoord + 2, Direction.BottomLeft, true, this);
            ect_Turrets[6] = new E_CoreTurret(this.Pawn.XCoord - 2, this.Pawn.YCoord, Direction.Left, false, this);
            ect_Turrets[7]
                = new E_CoreTurret(this.Pawn.XCoord - 2, this.Pawn.YCoord - 2, Direction.TopLeft, true, this);

            // Chains start at half scale, and Update grows a chain only after its turret is
            // removed.
            f_ChainScales = new float[8];
            for (int i = 0; i < 8; i++)
            {
                f_ChainScales[i] = 0.5f;
            }

            // Edge chains turn 0, π/2, π and −π/2 for top, right, bottom and left. Each corner
            // chain shares the rotation of the edge chain after it; for example, top-right uses
            // π/2 like the right edge.
            f_ChainRotations = new float[8];
            f_ChainRotations[0] = 0f;
            f_ChainRotations[1] = MathHelper.PiOver2;
            f_ChainRotations[2] = MathHelper.PiOver2;
            f_ChainRotations[3] = MathHelper.Pi;
            f_ChainRotations[4] = MathHelper.Pi;
            f_ChainRotations[5] = -MathHelper.PiOver2;
            f_ChainRotations[6] = -MathHelper.PiOver2;
            f_ChainRotations[7] = 0f;

            v2_ChainPositions = new Vector2[8];
            // Positions are computed once from the core's cell at construction.
            v2_ChainPositions[0] = OctopedeGame.Instance.Board.CoordCentreScreenPosition(
                    Pawn.XCoord, Pawn.YCoord - 1);
            v2_ChainPositions[1] = OctopedeGame.Instance.Board.CoordCentreScreenPosition(
                    Pawn.XCoord + 1, Pawn.YCoord - 1);
            v2_ChainPositions[2] = OctopedeGame.Instance.Board.CoordCentreScreenPosition(
                    Pawn.XCoord + 1, Pawn.YCoord);
            v2_ChainPositions[3] = OctopedeGame.Instance.Board.CoordCentreScreenPosition(
                    Pawn.XCoord + 1, Pawn.YCoord + 1);
            v2_ChainPositions[4] = OctopedeGame.Instance.Board.CoordCentreScreenPosition(
                    Pawn.XCoord, Pawn.YCoord + 1);
            v2_ChainPositions[5] = OctopedeGame.Instance.Board.CoordCentreScreenPosition(
                    Pawn.XCoord - 1, Pawn.YCoord + 1);
            v2_ChainPositions[6] = OctopedeGame.Instance.Board.CoordCentreScreenPosition(
                    Pawn.XCoord - 1, Pawn.YCoord);
            v2_ChainPositions[7] = OctopedeGame.Instance.Board.CoordCentreScreenPosition(
                    Pawn.XCoord - 1, Pawn.YCoord - 1);

            t_ChainCorner = Loader.LoadTexture2D("sprites//core_chainCorner");
            t_ChainStraight = Loader.LoadTexture2D("sprites//core_chainStraight");
            // The straight texture's centre is also used as the origin for corner chains.
            v2_ChainCenter = new Vector2(t_ChainStraight.Width / 2, t_ChainStraight.Height / 2);

            for (int i = 0; i < 8; i++)
            {
                OctopedeGame.Instance.Enemies.Add(ect_Turrets[i]);
            }

            Sound.PlaySound("boss_entrance");
        }

        public override void Update(GameTime gameTime)
        {
            // Reasserted on every update while the core is present.
            OctopedeBorder.AlternateDisplay = true;

            for (int i = 0; i < 8; i++)
            {
                // A chain grows by elapsed milliseconds × 0.001, so from 0.5 it reaches 1.0 after
                // about 500 ms of game time. The scale test stops further growth, so the spray
                // happens only on the update that first takes the scale to 1.0 or beyond.
                if (ect_Turrets[i].Remove && f_ChainScales[i] < 1.0f)
                {
                    f_ChainScales[i] += gameTime.ElapsedGameTime.Milliseconds * 0.001f;
                    if (f_ChainScales[i] >= 1.0f)
                    {
                        // Uses the turret's stored spawn cell, since the turret itself has already
                        // been removed.
                        OctopedeGame.Instance.CreateBitSpray(ect_Turrets[i].X, ect_Turrets[i].Y, Color.Red, null);
                    }
                }
            }

            base.Update(gameTime);
        }

        protected override void Step(GameTime gameTime)
        {
            // Volleys land on steps 3, 8, 13 and so on. Once the core is open, the counter keeps
            // falling past zero into negative values, so no further volley triggers.
            i_StepsUntilFire--;
            if (i_StepsUntilFire == 0 && !b_Open)
            {
                i_StepsUntilFire = i_StepsBetweenFire;
                Fire = true;
                Sound.PlaySound("boss_weapon");
                FireCorners = !FireCorners;
            }
            else
            {
                // Clearing the flag on every non-volley step makes Fire last one step.
                Fire = false;
            }

            if (!b_Open)
            {
                // The core opens only when all eight turrets have Remove set.
                bool b_Found = false;
                for (int i = 0; i < ect_Turrets.Length; i++)
                {
                    if (!ect_Turrets[i].Remove)
                    {
                        b_Found = true;
                        break;
                    }
                }

                if (!b_Found)
                {
                    b_Open = true;
                    for (int i = 0; i < 8; i++)
                    {
                        // After this, Obstructed, CheckHeadCollision and Draw all treat the core
                        // as open.
                        eb_OuterBlocks[i].ForceRemove();
                        OctopedeGame.Instance.CreateBitSpray(eb_OuterBlocks[i].Pawn.XCoord, eb_OuterBlocks[i].Pawn.YCoord, Color.Red, null);
                    }
                }
            }

            // Frames run 1,2,3,4,4,3,2,1,0,0,1 and so on. Each end frame shows for two steps
            // because the overshoot is clamped back onto it.
            if (b_WallsUp)
            {
                i_CurrentWall++;
                if (i_CurrentWall == t_Walls.Length)
                {
                    i_CurrentWall = t_Walls.Length - 1;
                    b_WallsUp = false;
                }
            }
            else
            {
                i_CurrentWall--;
                if (i_CurrentWall == -1)
                {
                    i_CurrentWall = 0;
                    b_WallsUp = true;
                }
            }

            base.Step(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Walls and chains are drawn only while the core is closed.
            if (!b_Open)
            {
                Graphics.DrawSprite(t_Walls[i_CurrentWall], Pawn.Position, Color.White, v2_WallCenter, 1.0f, 0, 0.6f);

                for (int i = 0; i < 8; i++)
                {
                    // A chain is hidden once its growing scale passes 1.0.
                    if (f_ChainScales[i] <= 1.0f)
                    {
                        Texture2D t_Chain = t_ChainCorner;
                        if (i % 2 == 0)
                        {
                            t_Chain = t_ChainStraight;
                        }
                        Graphics.DrawSprite(t_Chain, v2_ChainPositions[i], Color.White, v2_ChainCenter, f_ChainScales[i],
                            f_ChainRotations[i], 1.0f);
                    }
                }
            }

            base.Draw(gameTime);
        }

        public override void CheckHeadCollision()
        {
            // Closed core: the whole 5×5 box hurts. Open but not yet hit: only the inner 3×3 box
            // hurts. After the hit: contact destroys the core.
            if (!b_GateReady)
            {
                if (b_Open)
                {
                    CheckHeadCollision(i_InnerMinX, i_InnerMinY, i_InnerMaxX, i_InnerMaxY);
                }
                else
                {
                    CheckHeadCollision(i_OuterMinX, i_OuterMinY, i_OuterMaxX, i_OuterMaxY);
                }
            }
            else
            {
                // Sprays go at the core, at the board corners given by Width and Height, and at
                // the outer box corners.
                if (Pawn.SamePositionAs(OctopedeGame.Instance.Player.Pawn))
                {
                    Remove = true;
                    OctopedeGame.Instance.CreateBitSpray(Pawn.XCoord, Pawn.YCoord, Color.Red, null);
                    OctopedeGame.Instance.CreateBitSpray(0, 0, Color.Cyan, null);
                    OctopedeGame.Instance.CreateBitSpray(OctopedeGame.Instance.Board.Width, 0, Color.Cyan, null);
                    OctopedeGame.Instance.CreateBitSpray(0, OctopedeGame.Instance.Board.Height, Color.Cyan, null);
                    OctopedeGame.Instance.CreateBitSpray(
                        OctopedeGame.Instance.Board.Width, OctopedeGame.Instance.Board.Height, Color.Cyan, null);
                    OctopedeGame.Instance.CreateBitSpray(i_OuterMinX, i_OuterMinY, Color.Cyan, null);
                    OctopedeGame.Instance.CreateBitSpray(i_OuterMinX, i_OuterMaxY, Color.Cyan, null);
                    OctopedeGame.Instance.CreateBitSpray(i_OuterMaxX, i_OuterMinY, Color.Cyan, null);
                    OctopedeGame.Instance.CreateBitSpray(i_OuterMaxX, i_OuterMaxY, Color.Cyan, null);
                    OctopedeGame.Instance.Player.CashCache();

                    // Clearing the flag makes Obstructed report nothing and lets a new core or
                    // juggernaught spawn.
                    SpawnedAndActive = false;
                    OctopedeBorder.ActivateLights(LightColour.Cyan, 2);
                }
            }
        }

        /// <summary>
        /// Deals one damage when the player's cell lies inside the inclusive box.
        /// </summary>
        private void CheckHeadCollision(int i_MinX, int i_MinY, int i_MaxX, int i_MaxY)
        {
            int x = OctopedeGame.Instance.Player.Pawn.XCoord;
            int y = OctopedeGame.Instance.Player.Pawn.YCoord;
            if (x >= i_MinX && x <= i_MaxX && y >= i_MinY && y <= i_MaxY)
                OctopedeGame.Instance.Player.DoDamage(1);
        }

        public override void DoDamage(int damage)
        {
            // Ignored while the core is closed. After the first qualifying hit, b_GateReady blocks
            // the rest.
            if (!b_Open || b_GateReady) return;

            b_GateReady = true;
            Pawn.SetTexture("sprites//core_unlocked");
            OctopedeGame.Instance.CreateExplosion(Pawn.XCoord, Pawn.YCoord, 2, true, ExplosionSource.Other);
            OctopedeGame.Instance.UpdateStat("enemy_core", 1);

            // destroy inner walls
            for (int i = 0; i < 4; i++)
            {
                eb_InnerBlocks[i].ForceRemove();
                OctopedeGame.Instance.CreateBitSpray(
                    eb_InnerBlocks[i].Pawn.XCoord, eb_InnerBlocks[i].Pawn.YCoord, Color.Red, null);
            }

            Sound.PlaySound("boss_unlock");
        }

        /// <summary>
        /// Tells other code whether a cell is inside the active core's solid area: the 5×5 box
        /// while closed, the 3×3 box once open. With the core at (10,7), cell (12,9) is obstructed
        /// while closed but not after opening.
        /// </summary>
        internal static bool Obstructed(int x, int y)
        {
            if (!SpawnedAndActive) return false;
            if (!b_Open)
            {
                if (x >= i_OuterMinX && x <= i_OuterMaxX && y >= i_OuterMinY && y <= i_OuterMaxY) return true;
            }
            else
            {
                if (x >= i_InnerMinX && x <= i_InnerMaxX && y >= i_InnerMinY && y <= i_InnerMaxY) return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a core at the board centre unless one is active. Integer division gives, for
        /// example, column 10 on a board 21 wide.
        /// </summary>
        public static void SpawnSelf()
        {
            if (SpawnedAndActive) return;
            OctopedeGame.Instance.ShowTutorial("core");
            OctopedeGame.Instance.Enemies.Add(
                new E_Core(OctopedeGame.Instance.Board.Width / 2, OctopedeGame.Instance.Board.Height / 2));
        }

        public override void Spawn()
        {}

        /// <summary>
        /// Clears only the active flag. The static bounds and b_Open stay until the next
        /// constructor runs.
        /// </summary>
        public override void Reset()
        {
            SpawnedAndActive = false;
        }
    }

    /// <summary>
    /// Invisible, immobile cell that only hurts the player standing on it. Its other overrides are
    /// empty, so it ignores damage and never steps.
    /// </summary>
    public class E_Blocker : Enemy
    {
        public E_Blocker(int x, int y) : base(x, y)
        {}

        public override void Draw(GameTime gameTime)
        {}

        protected override void Step(GameTime gameTime)
        {}

        public override void Update(GameTime gameTime)
        {}

        public override void DoDamage(int damage)
        {}

        public override void Spawn()
        {}

        public override void CheckHeadCollision()
        {
            if (!Active) return;

            if (Pawn.XCoord == OctopedeGame.Instance.Player.Pawn.XCoord && Pawn.YCoord == OctopedeGame.Instance.Player.Pawn.YCoord)
            {
                OctopedeGame.Instance.Player.DoDamage(1);
            }
        }
    }

    /// <summary>
    /// Stationary turret: its Step does not call base.Step and only fires.
    /// </summary>
    public class E_CoreTurret: Enemy
    {
        /// <summary>
        /// Spawn cell kept so the core can spray at it after the turret is removed.
        /// </summary>
        public int X;
        public int Y;

        private bool b_IsMissile;

        private E_Core ec_Owner;

        public E_CoreTurret(int x, int y, Direction dir, bool missile, E_Core owner): base(x, y)
        {
            X = x;
            Y = y;
            b_IsMissile = missile;
            ec_Owner = owner;
            Active = true;
            i_StepsUntilActive = 0;
            Direction = dir;
            // Rotation is skipped for Direction.None, which is not used as a table index.
            if (Direction != Direction.None)
                Pawn.Rotation = OctopedeGame.Instance.Board.DirectionRadians[(int)dir];

            if (missile)
            {
                Pawn.SetTexture("sprites//enemy_turB");
            }
            else
            {
                Pawn.SetTexture("sprites//enemy_turA");
            }
        }

        protected override void Step(GameTime gameTime)
        {
            // Fires one penetrating shot along its facing on a volley step whose kind matches; for
            // example, a corner turret fires when FireCorners is true.
            if (ec_Owner.Fire && b_IsMissile == ec_Owner.FireCorners)
            {
                OctopedeGame.Instance.CreateProjectile(Pawn.XCoord, Pawn.YCoord, Direction, ProjectileType.Penetration);
            }
        }

        public override void Spawn()
        {}

        public override void DoDamage(int damage)
        {
            base.DoDamage(damage);
        }

        public override void CheckHeadCollision()
        {
            // Contact damage applies only while the turret is Active.
            if (!Active) return;

            if (Pawn.XCoord == OctopedeGame.Instance.Player.Pawn.XCoord && Pawn.YCoord == OctopedeGame.Instance.Player.Pawn.YCoord)
            {
                OctopedeGame.Instance.Player.DoDamage(1);
            }
        }
    }
}
