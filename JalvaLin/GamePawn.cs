/*
 * A board piece that is recycled through a shared static pool. Get takes a pawn from the pool
 * (creating the pool with 200 pawns on first use) and resets its drawing state. The caller then
 * gives it a texture and a board coordinate, and Return pushes it back for reuse. SetPosition
 * keeps the grid coordinates and the screen Position in step through the game board.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JalvaLin
{
    public sealed class GamePawn
    {
        // Pool Stack
        static Pool<GamePawn> pool_GamePawn;
        /// <summary>
        /// One pool is shared by every pawn. Get or Return creates it on first use, whichever is
        /// called first.
        /// </summary>
        public static Pool<GamePawn> Pool { get { return pool_GamePawn; } private set { pool_GamePawn = value; } }

        // Position in Screen Coords
        Vector2 v2_Position;
        /// <summary>
        /// Position is not set directly. SetPosition derives it from the board coordinates.
        /// </summary>
        public Vector2 Position { get { return v2_Position; } private set { v2_Position = value; } }
        int i_XCoord;
        public int XCoord { get { return i_XCoord; } private set { i_XCoord = value; } }
        int i_YCoord;
        public int YCoord { get { return i_YCoord; } private set { i_YCoord = value; } }

        // Draw params
        Texture2D texture_Pawn;
        public Texture2D Texture { get { return texture_Pawn; } private set { texture_Pawn = value; } }
        float f_Scale;
        public float Scale { get { return f_Scale; } set { f_Scale = value; } }
        float f_Rotation;
        public float Rotation { get { return f_Rotation; } set { f_Rotation = value; } }
        Color c_Colour;
        public Color Colour { get { return c_Colour; } set { c_Colour = value; } }
        Vector2 v2_Centre;
        public Vector2 Centre { get { return v2_Centre; } private set { v2_Centre = value; } }

        /// <summary>
        /// Counts how many times Reset has run, which is how many times Get has handed this
        /// instance out.
        /// </summary>
        int i_Uses;
        public int Uses { get { return i_Uses; } private set { i_Uses = value; } }

        bool b_ClampCoords;
        public bool ClampCoords { get { return b_ClampCoords; } set { b_ClampCoords = value; } }

        bool b_ManualRotation;
        public bool ManualRotation { get { return b_ManualRotation; } set { b_ManualRotation = value; } }

        float f_MovementSpeed;
        public float MovementSpeed { get { return f_MovementSpeed; } set { f_MovementSpeed = value; } }
        

        /// <summary>
        /// Errrr, dont call this
        /// </summary>
        public GamePawn()
        {
            Uses = 0;
        }

        public void Update(GameTime gameTime)
        {

        }

        public bool SamePositionAs(int x, int y)
        {
            return ((x == XCoord) && (y == YCoord));
        }

        public bool SamePositionAs(GamePawn pawn)
        {
            return ((pawn.XCoord == XCoord) && (pawn.YCoord == YCoord));
        }

        /// <summary>
        /// Resets the Pawn
        /// </summary>
        public void Reset()
        {
            // Reset does not touch the coordinates, Position, Centre or MovementSpeed, so a
            // recycled pawn keeps its previous location until SetPosition is called.
            Uses += 1;
            ClampCoords = true;
            ManualRotation = false;
            // Centre keeps the old texture's value until SetTexture runs again.
            Texture = null;
            Scale = 1;
            Rotation = 0;
            Colour = Color.White;
        }

        /// <summary>
        /// Sets the Pawns Texture
        /// </summary>
        /// <param name="texture"></param>
        public void SetTexture(string texture)
        {
            SetTexture(Loader.LoadTexture2D(texture));
        }

        /// <summary>
        /// Sets the Pawn's texture
        /// </summary>
        /// <param name="texture"></param>
        public void SetTexture(Texture2D texture)
        {
            Texture = texture;
            // Integer division rounds down. For example, a 33x20 texture gives Centre (16, 10).
            // The texture must not be null here.
            Centre = new Vector2(Texture.Width / 2, Texture.Height / 2);
        }

        /// <summary>
        /// Sets the Pawns Position
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SetPosition(int x, int y)
        {
            // Coordinates are clamped before they are stored, so XCoord, YCoord and Position
            // always describe the same in-bounds cell. Reset turns clamping back on.
            if (ClampCoords) GameBase.Instance.Board.ClampCoords(ref x, ref y);

            YCoord = y;
            XCoord = x;
            Position = GameBase.Instance.Board.CoordCentreScreenPosition(XCoord, YCoord);
        }

        /// <summary>
        /// Returns a GamePawn from the Pool, or creates a new one
        /// </summary>
        /// <returns></returns>
        public static GamePawn Get()
        {
            if (Pool == null)
                Pool = new Pool<GamePawn>(200);

            GamePawn pawn = Pool.Fetch();
            // Reset runs on every fetch, whether the pawn came from the pool or was newly created.
            pawn.Reset();
            return pawn;
        }

        public static void Return(GamePawn pawn)
        {
            if (Pool == null)
                Pool = new Pool<GamePawn>(200);

            // Nothing stops the same pawn from being inserted twice, so callers should return each
            // pawn once.
            Pool.Insert(pawn);
        }
    }
}
