using Microsoft.Xna.Framework;

namespace JalvaLin
{
    /// <summary>
    /// Base for world objects that occupy a board cell through a GamePawn. GetPawn must run before
    /// Move or Draw, because both dereference Pawn.
    /// </summary>
    public abstract class GameObject
    {
        public abstract void Update(GameTime gameTime);

        /// <summary>
        /// DoDamage is called when something wants to damage this object
        /// </summary>
        /// <param name="damage">The amount of damage to deal</param>
        public abstract void DoDamage(int damage);

        private GamePawn gp_Pawn = null;

        public GamePawn Pawn
        {
            get
            {
                return gp_Pawn;
            }
            protected set
            {
                gp_Pawn = value;
            }
        }

        private Direction dir_Direction;

        public Direction Direction
        {
            get
            {
                return dir_Direction;
            }
            protected set
            {
                dir_Direction = value;
            }
        }

        private bool b_Alive;

        public bool Alive
        {
            get
            {
                return b_Alive;
            }
            protected set
            {
                b_Alive = value;
            }
        }

        private bool b_Remove = false;

        public bool Remove
        {
            get
            {
                return b_Remove;
            }
            protected set
            {
                b_Remove = value;
            }
        }

        private bool b_MovedThisStep = false;

        public bool MovedThisStep
        {
            get
            {
                return b_MovedThisStep;
            }
            protected set
            {
                b_MovedThisStep = value;
            }
        }


        /// <summary>
        /// The objects draw depth, most objects will be kept near 0.4f. 
        /// The player shouldnt ever move from 0.4f.
        /// </summary>
        protected float f_Depth = 0.4f;

        /// <summary>
        /// This is mainly used by children, it will move the object according to its 
        /// direction.
        /// </summary>
        protected void Move()
        {
            int idifX, idifY;

            // Direction is turned into a cell offset, which is added once to the pawn's
            // coordinates.
            GameBase.Instance.Board.DirectionAsCoordDifference(Direction, out idifX, out idifY);
            // The old coordinates are compared afterwards, so MovedThisStep is true only when the
            // position actually changed.
            int ix, iy;
            ix = Pawn.XCoord;
            iy = Pawn.YCoord;
            Pawn.SetPosition(Pawn.XCoord + idifX, Pawn.YCoord + idifY);

            if ((ix != Pawn.XCoord) || (iy != Pawn.YCoord))
            {
                MovedThisStep = true;
            }
            else
            {
                MovedThisStep = false;
            }

            // Rotation is kept when there is no direction or the pawn rotates manually.
            // DirectionRadians is indexed by the enum's integer value.
            if ((Direction != Direction.None) && (!Pawn.ManualRotation))
                Pawn.Rotation = GameBase.Instance.Board.DirectionRadians[(int)Direction];
        }

        /// <summary>
        /// Draws the objects pawn at its position, with the objects colour, centre, scale, rotation and depth
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
            // Dead objects are not drawn, but they keep their pawn until Destroy.
            if (Alive)
                Graphics.DrawSprite(Pawn.Texture, Pawn.Position, Pawn.Colour, Pawn.Centre, Pawn.Scale, Pawn.Rotation, f_Depth);
        }

        /// <summary>
        /// This simply prepares the pawn for an object
        /// </summary>
        protected void GetPawn()
        {
            // A new pawn starts with no direction, so Move leaves it in place until a direction is
            // set.
            Pawn = GamePawn.Get();
            Direction = Direction.None;
        }

        /// <summary>
        /// Called when we need to call the objects destructor
        /// </summary>
        public virtual void Destroy()
        {
            // The pawn goes back through GamePawn.Return, so the object should not use Pawn after
            // this.
            GamePawn.Return(this.Pawn);
        }
    }
}
