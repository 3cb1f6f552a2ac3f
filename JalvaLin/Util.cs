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
        TopLeft = 7,

        // The same directions under the other names the game's files use
        Null = None,
        NULL = None,
        none = None,
        Random = None,
        Up = Top,
        UpRight = TopRight,
        Down = Bottom,
        DownRight = BottomRight,
        DownLeft = BottomLeft,
        UpLeft = TopLeft,
        north = Top,
        northeast = TopRight,
        east = Right,
        southeast = BottomRight,
        south = Bottom,
        southwest = BottomLeft,
        west = Left,
        northwest = TopLeft,
        North = Top,
        NorthWest = TopLeft,
        South = Bottom
    }
}
