using Microsoft.Xna.Framework;

namespace JalvaLin.States
{
    /// <summary>
    /// State represents one screen or part of a game
    /// </summary>
    public abstract class State
    {
        /// <summary>
        /// Called when the state needs to be updated
        /// </summary>
        /// <param name="gameTime">The game time representing information on time sinse the last update</param>
        public virtual void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Called when user input is required
        /// </summary>
        /// <param name="gameTime">The game time representing information on time sinse the last update</param>
        public virtual void HandleInput(GameTime gameTime)
        {
        }

        /// <summary>
        /// Called when the pre bloom stage will take place, used to set render targets.
        /// </summary>
        public virtual void PrepareForPreBloom()
        {
        }

        /// <summary>
        /// Called when the pre bloom step of drawing is taking place, this is used to apply post process effects 
        /// to what will be drawn by the bloom step. This is done BEFORE the background so that fog can be done properly.
        /// The developer should use very few processing in this step to make sure that the game runs as 
        /// smooth as possible.
        /// </summary>
        /// <param name="gameTime">The game time representing information on time sinse the last update</param>
        public virtual void DrawPreBloom(GameTime gameTime)
        {
        }

        /// <summary>
        /// Called when the bloom stage will take place, used to set render targets.
        /// </summary>
        public virtual void PrepareForBloom()
        {
        }

        /// <summary>
        /// Called when the bloom step of drawing is taking place, this is the actual drawing step of the
        /// game and the developer should use this around 90% - 100% of the time to draw anything that
        /// requires post processing to be done. This is done after the background is drawn and before
        /// the foreground is drawn.
        /// </summary>
        /// <param name="gameTime">The game time representing information on time sinse the last update</param>
        public virtual void DrawBloom(GameTime gameTime)
        {
        }

        /// <summary>
        /// Called when the post bloom stage will take place, used to set render targets.
        /// </summary>
        public virtual void PrepareForPostBloom()
        {
        }

        /// <summary>
        /// Called when the post bloom step of drawing is taking palce, this is called on top of everything
        /// (including the GUI) in the game and can be used to draw higher GUI items such as the mouse. 
        /// Post bloom is interesting as you can draw sprites on top of the buffer, outside of the viewport
        /// that contains the game world, and these sprites will still be effected by post process after
        /// they have been drawn. For an effect such as radial blur however, sprites drawn outside the game
        /// world viewport will be ignored. 
        /// </summary>
        /// <param name="gameTime">The game time representing information on time sinse the last update</param>
        public virtual void DrawPostBloom(GameTime gameTime)
        {
        }
    }
}
