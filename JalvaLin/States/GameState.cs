/*
 * Game-playing state that loads the game on its first update and then runs it. BeginLoad pushes a
 * LoadingState, gets a GameBase from the game skeleton and loads it on a background thread, which
 * sets Loaded and exits the top state when done. After that, updates toggle pause from input and
 * call UpdatePause or Update on the game, and every draw stage is forwarded when a game exists.
 * The fields are static, so they are shared until Clear resets Loaded.
 */
using Microsoft.Xna.Framework;

namespace JalvaLin.States
{
    public class GameState : State
    {
        private static System.Threading.Thread thread_Loading = null;
        private static bool b_Paused = false;
        public static bool Paused
        {
            get
            {
                return b_Paused;
            }
            set
            {
                b_Paused = value;
            }
        }

        private static bool b_Loaded = false;
        public static bool Loaded
        {
            get
            {
                return b_Loaded;
            }
            private set
            {
                b_Loaded = value;
            }
        }

        private static GameBase inst_Game = null;
        public static GameBase Game
        {
            get
            {
                return inst_Game;
            }
            private set
            {
                inst_Game = value;
            }
        }

        public GameState()
        {
        }

        public override void Update(GameTime gameTime)
        {
            Engine.State = Engine.GameState.Game;
            if (!Loaded)
            {
                BeginLoad();
            }
            else
            {
                HandleInput(gameTime);
                if (Game != null)
                {
                    // The platform guide being visible forces the pause on, and it stays on after
                    // the guide closes until the player toggles it.
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible) Paused = true;
                    if (Paused)
                    {
                        Game.UpdatePause(gameTime);
                    }
                    else
                    {
                        Game.Update(gameTime);
                    }
                }
            }
        }

        public override void HandleInput(GameTime gameTime)
        {
            // Pause toggles only when the current game allows it, and each true result from
            // Controls_Pause flips the state.
            if ((GameBase.Instance.CanPause()) && (Input.Controls_Pause()))
                Paused = !Paused;
        }

        public override void PrepareForPreBloom()
        {
            if (Game != null)
                Game.PrepareForPreBloom();
        }

        public override void DrawPreBloom(GameTime gameTime)
        {
            if (Game != null)
                Game.DrawPreBloom(gameTime);
        }

        public override void PrepareForBloom()
        {
            if (Game != null)
                Game.PrepareForBloom();
        }

        public override void DrawBloom(GameTime gameTime)
        {
            if (Game != null)
                Game.DrawBloom(gameTime);
        }

        public override void PrepareForPostBloom()
        {
            if (Game != null)
                Game.PrepareForPostBloom();
        }

        public override void DrawPostBloom(GameTime gameTime)
        {
            if (Game != null)
                Game.DrawPostBloom(gameTime);
        }

        private void BeginLoad()
        {
            Engine.Instance.PushState(new LoadingState());
            // Game is set before the thread starts, so LoadGame on the new thread sees it; a null
            // result still completes the load, with a warning.
            Game = Engine.GameSkeleton.LoadGame();
            thread_Loading = new System.Threading.Thread(LoadGame);
            thread_Loading.Start();
        }

        private void LoadGame()
        {
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            if (Game != null)
            {
                Debug.WriteConsoleMessage("Beginning load...", Debug.ConsoleMessageType.Message);
                sw.Start();
                Game.Load();
            }
            // Set on the loading thread and read by Update on the main thread; once it is true,
            // the next Update runs the game instead of loading.
            Loaded = true;
            if (Game != null)
            {
                sw.Stop();
                Debug.WriteConsoleMessage("Load complete. It took " + sw.ElapsedMilliseconds + "ms", Debug.ConsoleMessageType.Success);
            }
            else
            {
                Debug.WriteConsoleMessage("No Game was loaded into the gamestate", Debug.ConsoleMessageType.Warning);
            }
            // Removes the top state, which is the LoadingState pushed in BeginLoad unless another
            // state was pushed in the meantime.
            Engine.Instance.TopStateExited();
        }


        /// <summary>
        /// Only Loaded is reset; Game keeps the previous instance until the next load replaces it.
        /// </summary>
        public static void Clear()
        {
            Loaded = false;
        }
    }
}
