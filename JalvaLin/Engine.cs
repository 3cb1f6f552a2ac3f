using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using JalvaLin.Helpers;
using JalvaLin.States;

namespace JalvaLin
{
    /// <summary>
    /// The engine: the XNA Game that loads, updates and draws the services components
    /// and the stack of states (screens) of the game given by GameSkeleton
    /// </summary>
    public class Engine : Microsoft.Xna.Framework.Game
    {
        #region *** ENUMS *** //

        /// <summary>
        /// The kind of build, it decides which debug tools are available
        /// </summary>
        public enum BuildMode { Debug, Developer, Press, Demo, Gold, Shipping, Xbox }

        /// <summary>
        /// The kind of screen that is running, set by each state as it updates
        /// </summary>
        public enum GameState { Logo, Splash, Menu, Game }
        #endregion

        #region *** STATICS *** //

        /// <summary>
        /// The only engine. Instance makes it on first read, and the constructor is private, so it
        /// cannot be made anywhere else.
        /// </summary>
        static Engine inst_Engine = null;
        static BuildMode bm_Build = BuildMode.Developer;
        static GameState gs_State = GameState.Logo;
        /// <summary>
        /// Must be set before Instance is first read, because the constructor reads its Name and
        /// Version for the window title.
        /// </summary>
        static GameSkeleton gsk_GameSkeleton = null;
        #endregion

        #region *** FIELDS *** //

        GraphicsDeviceManager gdm_Graphics;

        List<ServicesComponent> list_Components = new List<ServicesComponent>();

        Stack<State> stack_States = new Stack<State>();
        /// <summary>
        /// Guards stack_States. TopStateExited may pop from another thread while the game thread
        /// reads ActiveState every frame.
        /// </summary>
        object o_StatesLock = new object();
        #endregion

        #region *** ACCESSORS *** //

        /// <summary>
        /// The engine, made on first use
        /// </summary>
        public static Engine Instance
        {
            get
            {
                if (inst_Engine == null) inst_Engine = new Engine();
                return inst_Engine;
            }
        }

        /// <summary>
        /// The kind of build this is
        /// </summary>
        public static BuildMode Build
        {
            get
            {
                return bm_Build;
            }
        }

        /// <summary>
        /// The kind of screen that is running
        /// </summary>
        public static GameState State
        {
            get
            {
                return gs_State;
            }
            set
            {
                gs_State = value;
            }
        }

        /// <summary>
        /// The game the engine runs, set before the engine is made
        /// </summary>
        public static GameSkeleton GameSkeleton
        {
            get
            {
                return gsk_GameSkeleton;
            }
            set
            {
                gsk_GameSkeleton = value;
            }
        }

        /// <summary>
        /// The state on top of the stack, the one that is updated and drawn
        /// </summary>
        public State ActiveState
        {
            get
            {
                lock (o_StatesLock)
                {
                    // Peek throws on an empty stack. At least one state must stay pushed from
                    // LoadContent on, because Update and every draw layer read this.
                    return stack_States.Peek();
                }
            }
        }
        #endregion

        #region *** CONSTRUCTORS *** //

        Engine()
        {
            gdm_Graphics = new GraphicsDeviceManager(this);
            gdm_Graphics.PreferredBackBufferWidth = Settings.ScreenWidth;
            gdm_Graphics.PreferredBackBufferHeight = Settings.ScreenHeight;

            Content.RootDirectory = "Content";
            Window.Title = GameSkeleton.Name + " " + GameSkeleton.Version;

            // This goes into XNA's own Components, so base.Update and base.Draw run it. The
            // services components in list_Components are run by hand instead.
            Components.Add(new GamerServicesComponent(this));
        }
        #endregion

        #region *** GAME METHODS *** //

        /// <summary>
        /// Loads the services components, then the game, then the first screens:
        /// the logo, over the splash, over the menu
        /// </summary>
        protected override void LoadContent()
        {
            // Components load, update and draw in this list order. Graphics loads its effects
            // through Loader, so Loader must come before it.
            list_Components.Add(new Loader());
            list_Components.Add(new Settings());
            list_Components.Add(new Input());
            list_Components.Add(new Graphics());
            list_Components.Add(new Helper());
            list_Components.Add(new Sound());
            list_Components.Add(new Debug());

            foreach (ServicesComponent sc in list_Components)
            {
                sc.Load(Content, gdm_Graphics);
            }

            GameSkeleton.Load();

            MenuState ms_Menu = new MenuState();
            ms_Menu.SetMenuPageRoot(GameSkeleton.LoadMenus());

            // The states are pushed in reverse, so the last one pushed (the logo) is active first.
            // Popping it shows the splash, and popping that shows the menu.
            PushState(ms_Menu);
            PushState(new SplashState());
            PushState(new LogoState());
        }

        /// <summary>
        /// Updates the services components that need it (Input first), then the active state
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            foreach (ServicesComponent sc in list_Components)
            {
                if (sc.RequiresUpdate) sc.Update(gameTime);
            }

            // This runs after the components, so the state reads the values they updated this
            // frame.
            ActiveState.Update(gameTime);

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the frame, then the services components that need it
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // This draws the active state's layers and the engine's own layers. Components that
            // draw come after, on top.
            Graphics.DrawFrame(gameTime);

            foreach (ServicesComponent sc in list_Components)
            {
                if (sc.RequiresDraw) sc.Draw(gameTime);
            }

            base.Draw(gameTime);
        }
        #endregion

        #region *** DRAW LAYERS *** //

        /// <summary>
        /// Draws the engine's own pre bloom content, after the active state's
        /// </summary>
        public void DrawPreBloom(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draws the engine's own bloom content, after the active state's
        /// </summary>
        public void DrawBloom(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draws the engine's own post bloom content, on top of everything: the debug displays
        /// </summary>
        public void DrawPostBloom(GameTime gameTime)
        {
            Debug.DrawDebug(gameTime);
        }
        #endregion

        #region *** STATES *** //

        /// <summary>
        /// Puts a state on top of the stack, making it the active state
        /// </summary>
        /// <param name="state">The new active state</param>
        public void PushState(State state)
        {
            lock (o_StatesLock)
            {
                stack_States.Push(state);
            }
        }

        /// <summary>
        /// Takes the active state off the stack, the state under it becomes active.
        /// Safe to call from another thread (the loading thread does).
        /// </summary>
        public void TopStateExited()
        {
            lock (o_StatesLock)
            {
                // Pop throws on an empty stack. Popping the last state also makes ActiveState
                // throw on the next frame.
                stack_States.Pop();
            }
        }
        #endregion
    }
}
