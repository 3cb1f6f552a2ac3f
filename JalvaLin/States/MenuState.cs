/*
 * Runs the menu by forwarding each frame's update and its three bloom-stage prepare and draw pairs
 * to a single root MenuPage. Until SetMenuPageRoot supplies that root, every forwarded call does
 * nothing.
 */
using JalvaLin;
using JalvaLin.Menu;
using Microsoft.Xna.Framework;

namespace JalvaLin.States
{
    public class MenuState : State
    {
        MenuPage mp_Root;

        public MenuState()
        {
          
        }

        public override void Update(GameTime gameTime)
        {
            // Reasserts Menu as the engine's current mode on every update while this state runs.
            Engine.State = Engine.GameState.Menu;      
            if (mp_Root != null) mp_Root.Update(gameTime);
        }

        /// <summary>
        /// Empty: this state handles no input itself.
        /// </summary>
        public override void HandleInput(GameTime gameTime)
        {

        }

        public override void PrepareForPreBloom()
        {
            if (mp_Root != null) mp_Root.PrepareForPreBloom();
        }

        public override void DrawPreBloom(GameTime gameTime)
        {
            if (mp_Root != null) mp_Root.DrawPreBloom(gameTime);
        }

        public override void PrepareForBloom()
        {
            if (mp_Root != null) mp_Root.PrepareForBloom();
        }

        public override void DrawBloom(GameTime gameTime)
        {
            if (mp_Root != null) mp_Root.DrawBloom(gameTime);
        }

        public override void PrepareForPostBloom()
        {
            if (mp_Root != null) mp_Root.PrepareForPostBloom();
        }

        public override void DrawPostBloom(GameTime gameTime)
        {
            if (mp_Root != null) mp_Root.DrawPostBloom(gameTime);
        }


        /// <summary>
        /// The root can be set only once. A null root or a second call keeps the current root and
        /// logs an error to the debug console.
        /// </summary>
        public void SetMenuPageRoot(MenuPage root)
        {
            if (root != null && mp_Root == null)
            {
                mp_Root = root;
            }
            else
            {
                Debug.WriteConsoleMessage("Can't set menu root - null root or root already set", Debug.ConsoleMessageType.Error);
            }
        }
    }

}
