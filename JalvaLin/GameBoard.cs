using System;
using Microsoft.Xna.Framework;

namespace JalvaLin
{
    /// <summary>
    /// A grid of cells the game objects move on, and its place on the screen
    /// </summary>
    public sealed class GameBoard
    {
        // Step of each direction, indexed by Direction (Top, TopRight ... TopLeft)
        static readonly int[] i_DifferenceX = { 0, 1, 1, 1, 0, -1, -1, -1 };
        /// <summary>
        /// Y grows downward, so Top steps -1. Index i is direction i, and the eight pairs go
        /// clockwise from Top. For example, index 3 is (1, 1), down-right.
        /// </summary>
        static readonly int[] i_DifferenceY = { -1, -1, 0, 1, 1, 1, 0, -1 };

        // Size in cells
        int i_Width;
        public int Width { get { return i_Width; } private set { i_Width = value; } }
        int i_Height;
        public int Height { get { return i_Height; } private set { i_Height = value; } }

        // Screen position of the top-left corner of the top-left cell
        Vector2 v2_Position;

        // Cell size in screen coords
        Vector2 v2_CellSize;
        public Vector2 CellSize { get { return v2_CellSize; } private set { v2_CellSize = value; } }
        Vector2 v2_CellSizeHalf;
        public Vector2 CellSizeHalf { get { return v2_CellSizeHalf; } private set { v2_CellSizeHalf = value; } }

        // Rotation of each direction, Top = 0, clockwise
        float[] f_DirectionRadians;
        public float[] DirectionRadians { get { return f_DirectionRadians; } private set { f_DirectionRadians = value; } }

        /// <summary>
        /// Creates a board of width x height cells
        /// </summary>
        /// <param name="width">Cells across</param>
        /// <param name="height">Cells down</param>
        /// <param name="position">Screen position of the top-left cell's corner</param>
        /// <param name="cellsize">Size of a cell in screen coords</param>
        public GameBoard(int width, int height, Vector2 position, Vector2 cellsize)
        {
            Width = width;
            Height = height;
            v2_Position = position;
            CellSize = cellsize;
            CellSizeHalf = cellsize / 2;

            DirectionRadians = new float[8];
            // Each step is pi/4, clockwise from Top, matching the table order. For example, index
            // 2 (right) is pi/2 and index 4 (down) is pi.
            for (int i = 0; i < 8; i++)
                DirectionRadians[i] = i * MathHelper.PiOver4;
        }

        /// <summary>
        /// Screen position of a cell's top-left corner (cells off the board too)
        /// </summary>
        public Vector2 CoordTopLeftScreenPosition(int x, int y)
        {
            // This does not check the board bounds. For example, position (100, 50), cell size
            // (32, 32) and cell (2, 1) give (164, 82).
            return v2_Position + new Vector2(x * CellSize.X, y * CellSize.Y);
        }

        /// <summary>
        /// Screen position of a cell's centre (cells off the board too)
        /// </summary>
        public Vector2 CoordCentreScreenPosition(int x, int y)
        {
            return CoordTopLeftScreenPosition(x, y) + CellSizeHalf;
        }

        /// <summary>
        /// Keeps the coords inside the board
        /// </summary>
        public void ClampCoords(ref int x, ref int y)
        {
            // Each coord ends up in 0..Width-1 and 0..Height-1. For example, (-3, 12) on a 10x10
            // board becomes (0, 9).
            x = MathHelper.Clamp(x, 0, Width - 1);
            y = MathHelper.Clamp(y, 0, Height - 1);
        }

        /// <summary>
        /// The step in coords a direction makes, 0,0 for None
        /// </summary>
        public void DirectionAsCoordDifference(Direction direction, out int x, out int y)
        {
            x = 0;
            y = 0;
            // None has no entry in the tables, so it returns 0,0 before indexing.
            if (direction == Direction.None) return;

            x = i_DifferenceX[(int)direction];
            y = i_DifferenceY[(int)direction];
        }

        /// <summary>
        /// The direction from coord 1 towards coord 2, None if they are the same
        /// </summary>
        public Direction DirectionBetweenCoords(int x1, int y1, int x2, int y2)
        {
            // Sign reduces any distance to one step, so cells that are not neighbours, or not on a
            // line, still give one of the eight. For example, (0,0) to (5,2) gives index 3,
            // down-right.
            int x = Math.Sign(x2 - x1);
            int y = Math.Sign(y2 - y1);

            for (int i = 0; i < 8; i++)
            {
                if (i_DifferenceX[i] == x && i_DifferenceY[i] == y)
                    return (Direction)i;
            }
            // This is reached only when both signs are 0, which means the two coords are the same
            // cell.
            return Direction.None;
        }
    }
}
