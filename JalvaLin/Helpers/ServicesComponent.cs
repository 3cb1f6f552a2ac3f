/*
 * Base for engine services that can be loaded and can ask to be updated and drawn each frame.
 * Subclasses set the protected flags to request Update and Draw, and Loaded turns true only once
 * the base Load runs.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JalvaLin.Helpers
{
    public abstract class ServicesComponent
    {
        private bool b_Loaded = false;

        protected bool b_RequireUpdate = false;

        public bool Loaded
        {
            get
            {
                return b_Loaded;
            }
        }

        protected bool b_RequireDraw = false;

        public bool RequiresUpdate
        {
            get
            {
                return b_RequireUpdate;
            }
        }

        public bool RequiresDraw
        {
            get
            {
                return b_RequireDraw;
            }
        }

        /// <summary>
        /// Loaded is set only here, so an override that skips this base call leaves Loaded false.
        /// </summary>
        public virtual void Load(ContentManager content, GraphicsDeviceManager devicemanager)
        {
            b_Loaded = true;
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
