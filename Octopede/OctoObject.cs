using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

using JalvaLin;

namespace Octopede
{
    public abstract class OctoObject : GameObject
    {
        /// <summary>
        /// The amount of time which has passed between this octopede segment's steps
        /// </summary>
        public static float TimeSinceStep = 0;

        /// <summary>
        /// The amount of time between each step
        /// </summary>
        public static float TimeStepGap = 100;

        /// <summary>
        /// Per-object multiplier on the shared elapsed time; values above 1 step sooner.
        /// </summary>
        protected float f_TimeMod = 1;

        public OctoObject()
            : base()
        {
              
        }

        public override void Update(GameTime gameTime)
        {
            // Steps when scaled elapsed time reaches the gap divided by difficulty, so gap 100 at
            // difficulty 2 means stepping after 50.
            if (TimeSinceStep * f_TimeMod >= TimeStepGap/OctopedeSkeleton.GameDifficulty)
            {
                this.Step(gameTime);
            }
        }

        protected virtual void Step(GameTime gameTime)
        {
            base.Move();
        }
    }
}
