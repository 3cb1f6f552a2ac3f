/*
 * Eight compass directions numbered clockwise from Top, plus None as -1.
 */
using Microsoft.Xna.Framework;

namespace JalvaLin
{
    public enum Direction
    {
        None = -1,
        Top = 0,
        TopRight = 1,
        Right = 2,
        BottomRight = 3,
        Bottom = 4,
        BottomLeft = 5,
        Left = 6,
        TopLeft = 7
    }
}
