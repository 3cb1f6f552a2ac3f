using System;
using Microsoft.Xna.Framework;
using JalvaLin;
using Xunit;

namespace Octopede.Tests
{
    /// <summary>
    /// GameBoard: cells, their places on the screen and the eight directions (the game's own board: 41 x 31 cells of 20 at 102,96).
    /// </summary>
    public class RuleGeometryTests
    {
        /// <summary>
        /// One board is shared by every case. A cell's centre is its top-left plus 10, e.g. cell
        /// (40,30) sits at 102+40*20+10 = 912, 96+30*20+10 = 706.
        /// </summary>
        private static readonly GameBoard board = new GameBoard(41, 31, new Vector2(102, 96), new Vector2(20, 20));

        [Theory]
        [InlineData(Direction.Top, 0, -1)]
        [InlineData(Direction.TopRight, 1, -1)]
        [InlineData(Direction.Right, 1, 0)]
        [InlineData(Direction.BottomRight, 1, 1)]
        [InlineData(Direction.Bottom, 0, 1)]
        [InlineData(Direction.BottomLeft, -1, 1)]
        [InlineData(Direction.Left, -1, 0)]
        [InlineData(Direction.TopLeft, -1, -1)]
        [InlineData(Direction.None, 0, 0)]
        public void Direction_ItsStep_TheDirectionBackFromTheStep_AndItsSpriteRotation_Agree(Direction direction, int dx, int dy)
        {
            board.DirectionAsCoordDifference(direction, out int x, out int y);
            Assert.Equal((dx, dy), (x, y));

            // towards a cell several steps away
            Assert.Equal(direction, board.DirectionBetweenCoords(5, 5, 5 + 3 * dx, 5 + 3 * dy));

            // None is only checked for its step and the direction back from it; it has no sprite
            // facing to test.
            if (direction == Direction.None)
                return;

            // sprites are drawn facing up; SpriteBatch turns them clockwise, so up (0,-1) turned by r faces (sin r, -cos r)
            float r = board.DirectionRadians[(int)direction];
            // Rounding to three places first makes values like sin(pi) ≈ 1.2e-16 count as 0
            // instead of giving sign 1.
            Assert.Equal(dx, Math.Sign(Math.Round(Math.Sin(r), 3)));
            Assert.Equal(dy, Math.Sign(Math.Round(-Math.Cos(r), 3)));
        }

        [Fact]
        public void Cells_MapToTheScreen_OnAndOffTheBoard_AndClampToIt()
        {
            Assert.Equal(new Vector2(102, 96), board.CoordTopLeftScreenPosition(0, 0));
            Assert.Equal(new Vector2(112, 106), board.CoordCentreScreenPosition(0, 0));
            Assert.Equal(new Vector2(912, 706), board.CoordCentreScreenPosition(40, 30));
            // sweepers and shots leave the board
            Assert.Equal(new Vector2(92, 726), board.CoordCentreScreenPosition(-1, 31));

            int x = -3, y = 31;
            // Each axis is clamped on its own into 0..40 and 0..30.
            board.ClampCoords(ref x, ref y);
            Assert.Equal((0, 30), (x, y));
            x = 41;
            y = -1;
            board.ClampCoords(ref x, ref y);
            Assert.Equal((40, 0), (x, y));
        }
    }
}
