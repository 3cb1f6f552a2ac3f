/*
 * Runs a boss that first assembles: five parts start on the board edges and walk to the centre.
 * Once all of them are removed, the body changes texture, spawns an invisible head and starts
 * patrolling. The body covers a 3×3 block and moves on alternate steps. It turns left when the
 * block ahead would touch a firewall, and fires twin penetrating shots when the player is in the
 * three-wide lane ahead. Hits land on the head, which reports them to a static health counter.
 * With the 5 health SpawnSelf sets, the fifth report destroys the boss.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using JalvaLin;

namespace Octopede
{
    public sealed class E_Juggernaught : Enemy
    {
        /// <summary>
        /// Static so the head's static ReportDamage can reach the body; cleared on death.
        /// </summary>
        private static E_Juggernaught ej_Instance;
        /// <summary>
        /// Set to 5 by SpawnSelf before construction, not by the constructor.
        /// </summary>
        private static int i_Health;

        private E_JugHead ejh_Head;
        private E_JugPart[] ejp_Parts;

        private E_Blocker eb_Blocks;

        /// <summary>
        /// Inclusive 3×3 body bounds, derived from the current cell.
        /// </summary>
        private int i_XMin {  get { return Pawn.XCoord - 1; } }
        private int i_XMax { get { return Pawn.XCoord + 1; } }
        private int i_YMin { get { return Pawn.YCoord - 1; } }
        private int i_YMax { get { return Pawn.YCoord + 1; } }

        /// <summary>
        /// Heading kept separate from Direction, so the body can stand still with Direction None
        /// while still facing one way.
        /// </summary>
        private Direction Facing = Direction.Top;

        private bool b_Assembled = false;

        private bool b_EveryOther = false;

        /// <summary>
        /// Firing cooldown in steps.
        /// </summary>
        private int i_StepsSinceFired = 0;

        public static bool SpawnedAndActive = false;

        public E_Juggernaught(int x, int y) : base(x, y)
        {
            Pawn.SetTexture("sprites//enemy_jugA");
            HeadCollisionDamage = true;
            s_Name = "juggernaught";

            int i_Width = OctopedeGame.Instance.Board.Width;
            int i_Height = OctopedeGame.Instance.Board.Height;

            ejp_Parts = new E_JugPart[5];
            // Parts spawn at top centre, at both side midpoints and at both bottom corners, using
            // Width−1 and Height−1 as the last column and row.
            ejp_Parts[0] = new E_JugPart(i_Width / 2, 0, "enemy_cir");
            ejp_Parts[1] = new E_JugPart(i_Width - 1, i_Height / 2, "enemy_squ");
            ejp_Parts[2] = new E_JugPart(0, i_Height / 2, "enemy_squ");
            ejp_Parts[3] = new E_JugPart(i_Width - 1, i_Height - 1, "enemy_tri");
            ejp_Parts[4] = new E_JugPart(0, i_Height - 1, "enemy_tri");

            for (int i = 0; i < ejp_Parts.Length; i++)
            {
                OctopedeGame.Instance.Enemies.Add(ejp_Parts[i]);
            }

            ej_Instance = this;
            SpawnedAndActive = true;
        }

        protected override void Step(GameTime gameTime)
        {
            if (!b_Assembled)
            {
                // Assembly waits until every part has Remove set, whether the part reached the
                // centre or was removed some other way.
                bool b_Found = true;
                for (int i = 0; i < ejp_Parts.Length; i++)
                {
                    if (!ejp_Parts[i].Remove)
                    {
                        b_Found = false;
                        break;
                    }
                }

                if (b_Found)
                {
                    b_Assembled = true;
                    Pawn.SetTexture("sprites//enemy_jugB");
                    // The head is created on the body's cell and moved in front of it at the end
                    // of this step.
                    ejh_Head = new E_JugHead(Pawn.XCoord, Pawn.YCoord);
                    OctopedeGame.Instance.Enemies.Add(ejh_Head);
                }
            }

            if (b_Assembled)
            {
                // The cooldown decrements before the check, so the next volley comes no sooner
                // than 15 steps after the last.
                if (i_StepsSinceFired != 0) i_StepsSinceFired--;

                int x, y;
                if (PlayerInRange() && i_StepsSinceFired <= 0)
                {
                    i_StepsSinceFired = 15;
                    LeftGunPosition(out x, out y);
                    OctopedeGame.Instance.CreateProjectile(x, y, Facing, ProjectileType.Penetration);
                    RightGunPosition(out x, out y);
                    OctopedeGame.Instance.CreateProjectile(x, y, Facing, ProjectileType.Penetration);

                    // The body stands still on a firing step.
                    Direction = Direction.None;
                }
                else
                {
                    if (b_EveryOther)
                    {
                        Direction = Facing;
                        // The checked block is centred two cells ahead, covering the cells one to
                        // three ahead of the centre. The body therefore turns before its front
                        // edge reaches a firewall.
                        OctopedeGame.Instance.Board.DirectionAsCoordDifference(Direction, out x, out y);
                        x *= 2;
                        y *= 2;
                        x += Pawn.XCoord;
                        y += Pawn.YCoord;
                        if (!CheckAllPositions(x, y))
                        {
                            // Turns counter-clockwise: Top, Left, Bottom, Right, then Top again.
                            if (Facing == Direction.Top) Facing = Direction.Left;
                            else if (Facing == Direction.Left) Facing = Direction.Bottom;
                            else if (Facing == Direction.Bottom) Facing = Direction.Right;
                            else Facing = Direction.Top;
                            Pawn.Rotation = OctopedeGame.Instance.Board.DirectionRadians[(int)Facing];
                        }
                    }
                }
                // On the steps between movement steps, Direction is forced to None.
                if (!b_EveryOther) Direction = Direction.None;
                b_EveryOther = !b_EveryOther;
            }

            if (b_Assembled)
            {
                int x, y;
                // The head sits one cell in front of the centre.
                HeadPosition(out x, out y);
                ejh_Head.Pawn.SetPosition(x, y);
            }

            base.Step(gameTime);
        }

        /// <summary>
        /// True when the player is strictly ahead of the centre and within the 3-wide band. Facing
        /// Top at (10,10), for example, a player at (11,3) is in range but one at (12,3) is not.
        /// </summary>
        private bool PlayerInRange()
        {
            int x = OctopedeGame.Instance.Player.Pawn.XCoord;
            int y = OctopedeGame.Instance.Player.Pawn.YCoord;
            switch (Facing)
            {
                case Direction.Top:
                    if (y < Pawn.YCoord && x >= i_XMin && x <= i_XMax) return true;
                    break;
                case Direction.Bottom:
                    if (y > Pawn.YCoord && x >= i_XMin && x <= i_XMax) return true;
                    break;
                case Direction.Left:
                    if (x < Pawn.XCoord && y >= i_YMin && y <= i_YMax) return true;
                    break;
                case Direction.Right:
                    if (x > Pawn.XCoord && y >= i_YMin && y <= i_YMax) return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Returns true only if none of the nine cells around (x,y) is a firewall obstruction.
        /// </summary>
        private bool CheckAllPositions(int x, int y)
        {
            if (E_Firewall.Obstructed(x - 1, y - 1, false)) return false;
            if (E_Firewall.Obstructed(x, y - 1, false)) return false;
            if (E_Firewall.Obstructed(x + 1, y - 1, false)) return false;
            if (E_Firewall.Obstructed(x + 1, y, false)) return false;
            if (E_Firewall.Obstructed(x + 1, y + 1, false)) return false;
            if (E_Firewall.Obstructed(x, y + 1, false)) return false;
            if (E_Firewall.Obstructed(x - 1, y + 1, false)) return false;
            if (E_Firewall.Obstructed(x - 1, y, false)) return false;
            if (E_Firewall.Obstructed(x, y, false)) return false;
            return true;
        }

        private void HeadPosition(out int x, out int y)
        {
            x = Pawn.XCoord;
            y = Pawn.YCoord;

            switch (Facing)
            {
                case Direction.Top:
                    y -= 1;
                    break;
                case Direction.Left:
                    x -= 1;
                    break;
                case Direction.Bottom:
                    y += 1;
                    break;
                case Direction.Right:
                    x += 1;
                    break;
            }
        }

        /// <summary>
        /// Front-left corner of the body relative to Facing; facing Left, for example, it is (x−1,
        /// y+1).
        /// </summary>
        private void LeftGunPosition(out int x, out int y)
        {
            x = Pawn.XCoord;
            y = Pawn.YCoord;

            switch (Facing)
            {
                case Direction.Top:
                    y -= 1;
                    x -= 1;
                    break;
                case Direction.Left:
                    x -= 1;
                    y += 1;
                    break;
                case Direction.Bottom:
                    y += 1;
                    x -= 1;
                    break;
                case Direction.Right:
                    x += 1;
                    y -= 1;
                    break;
            }
        }
        
        /// <summary>
        /// Front-right corner of the body relative to Facing; facing Left, for example, it is (x−1,
        /// y−1).
        /// </summary>
        private void RightGunPosition(out int x, out int y)
        {
            x = Pawn.XCoord;
            y = Pawn.YCoord;

            switch (Facing)
            {
                case Direction.Top:
                    y -= 1;
                    x += 1;
                    break;
                case Direction.Left:
                    x -= 1;
                    y -= 1;
                    break;
                case Direction.Bottom:
                    y += 1;
                    x += 1;
                    break;
                case Direction.Right:
                    x += 1;
                    y += 1;
                    break;
            }
        }

        /// <summary>
        /// Hurts the player anywhere in the 3×3 block, whether or not the body is assembled.
        /// </summary>
        public override void CheckHeadCollision()
        {
            int x = OctopedeGame.Instance.Player.Pawn.XCoord;
            int y = OctopedeGame.Instance.Player.Pawn.YCoord;
            if (x >= i_XMin && x <= i_XMax && y >= i_YMin && y <= i_YMax)
                OctopedeGame.Instance.Player.DoDamage(1);
        }

        /// <summary>
        /// The body is immune; damage reaches the boss only through E_JugHead.
        /// </summary>
        public override void DoDamage(int damage)
        { }

        public static void ReportDamage()
        {
            i_Health--;
            if (i_Health <= 0)
            {
                // The null check means reports after death only lower the counter.
                if (ej_Instance != null)
                {
                    int x, y;
                    ej_Instance.LeftGunPosition(out x, out y);
                    OctopedeGame.Instance.CreateBitSpray(x, y, Color.Red, null);
                    ej_Instance.RightGunPosition(out x, out y);
                    OctopedeGame.Instance.CreateBitSpray(x, y, Color.Red, null);
                    OctopedeGame.Instance.CreateBitSpray(
                        ej_Instance.Pawn.XCoord, ej_Instance.Pawn.YCoord, Color.Red, null);
                    OctopedeGame.Instance.CreateExplosion(
                        ej_Instance.Pawn.XCoord, ej_Instance.Pawn.YCoord, 1, true, ExplosionSource.Other);

                    ej_Instance.ejh_Head.ForceRemove();
                    ej_Instance.Remove = true;
                    ej_Instance = null;
                    SpawnedAndActive = false;
                }
            }
        }

        public override void Spawn()
        { }

        /// <summary>
        /// Refuses to spawn while a juggernaught or a core is active. Health is set here before the
        /// body is built at the board centre.
        /// </summary>
        public static void SpawnSelf()
        {
            if (SpawnedAndActive) return;
            if (E_Core.SpawnedAndActive) return;
            OctopedeGame.Instance.ShowTutorial("juggernaught");
            i_Health = 5;
            OctopedeGame.Instance.Enemies.Add(
                new E_Juggernaught(OctopedeGame.Instance.Board.Width / 2, OctopedeGame.Instance.Board.Height / 2));
        }
    }

    /// <summary>
    /// Invisible hit target that the body moves in front of itself each step. Every hit is
    /// forwarded as one point of damage.
    /// </summary>
    public class E_JugHead: Enemy
    {
        public E_JugHead(int x, int y): base(x, y) { s_Name = "juggernaught"; }

        public override void DoDamage(int damage)
        {
            OctopedeGame.Instance.CreateBitSpray(Pawn.XCoord, Pawn.YCoord, Color.Red, null);
            E_Juggernaught.ReportDamage();
        }

        public override void Draw(GameTime gameTime)
        { }

        public override void Spawn()
        {}

        /// <summary>
        /// Overriden to make the part harmless.
        /// </summary>
        public override void CheckHeadCollision()
        {}
    }
    
    public class E_JugPart: Enemy
    {
        /// <summary>
        /// Target cell is the board centre, the same cell where SpawnSelf places the body.
        /// </summary>
        private int xTar;
        private int yTar;

        public E_JugPart(int x, int y, string image): base(x, y)
        {
            Pawn.SetTexture("sprites//" + image);
            i_StepsUntilActive = 5;
            xTar = OctopedeGame.Instance.Board.Width / 2;
            yTar = OctopedeGame.Instance.Board.Height / 2;
        }
        protected override void Step(GameTime gameTime)
        {
            if (Active)
            {
                // Re-aimed at the centre on every step while Active.
                Direction = OctopedeGame.Instance.Board.DirectionBetweenCoords(Pawn.XCoord, Pawn.YCoord, xTar, yTar);
            }
            base.Step(gameTime);
            // Checked after base.Step, so a part is removed on the step it arrives at its target.
            if (Pawn.SamePositionAs(xTar, yTar)) Remove = true;
        }

        public override void Spawn()
        {
        }
    }
}
