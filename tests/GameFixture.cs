using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Process = System.Diagnostics.Process;
using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using JalvaLin;
using JalvaLin.Menu;
using JalvaLin.States;
using Octopede.Menu;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Octopede.Tests
{
    /// <summary>
    /// One engine for the whole run (the code keeps static instances), started as Program.Main starts it, on a thread of its own
    /// under Xvfb. Tests hand it work through a component that runs their actions inside the engine's own Update.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        /// <summary>
        /// Hook runs these inside the engine's Update, so every game object is touched on the
        /// engine's thread.
        /// </summary>
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static int frames;
        private static int draws;
        private static string window;
        private static List<Engine.GameState> startStates;
        private readonly Thread thread;
        private Exception failure;

        /// <summary>
        /// A fresh folder per run, so saves from earlier runs are never loaded.
        /// </summary>
        public static readonly string DataHome = Path.Combine(Path.GetTempPath(), "octopede-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>The game time handed to the code's Execute, TryAbility and similar calls.</summary>
        public static readonly GameTime Time = new GameTime();

        private class Hook : DrawableGameComponent
        {
            public Hook(Game game) : base(game) { }

            public override void Draw(GameTime gameTime)
            {
                Interlocked.Increment(ref draws);
            }

            public override void Update(GameTime gameTime)
            {
                Interlocked.Increment(ref frames);
                // TryTake never blocks, so the engine keeps updating when no work is queued;
                // everything queued runs in the same update.
                while (queue.TryTake(out Action action))
                    action();
            }
        }

        public GameFixture()
        {
            Directory.CreateDirectory(DataHome);
            // This must be set before the engine starts, so that the game's storage is inside
            // DataHome.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            thread = new Thread(() =>
            {
                try
                {
                    Engine.GameSkeleton = new OctopedeSkeleton();
                    Engine.Instance.Components.Add(new Hook(Engine.Instance));
                    Engine.Instance.Run();
                }
                catch (Exception e)
                {
                    // Kept so that waits throw this rather than spin on a dead engine.
                    failure = e;
                }
            });
            // A background thread lets the test process exit even though Run never returns.
            thread.IsBackground = true;
            thread.Start();
            Until(() => Engine.Instance.ActiveState != null, 600);
        }

        /// <summary>A file in the game's storage folder.</summary>
        public static string DataFile(string name)
        {
            return Path.Combine(DataHome, "Octopede", name);
        }

        /// <summary>Runs an action on the engine's thread between two updates and returns its result.</summary>
        public T Run<T>(Func<T> work)
        {
            T result = default(T);
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { result = work(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                // Waits in 100 ms slices so that a dead engine throws instead of hanging forever.
                while (!done.Wait(100))
                    if (failure != null || !thread.IsAlive)
                        throw new Exception("The engine stopped", failure);
            }
            // The engine's exception is the inner exception, keeping its stack trace.
            if (error != null)
                throw new Exception("Failed on the engine's thread", error);
            return result;
        }

        public void Run(Action work)
        {
            Run(() => { work(); return 0; });
        }

        /// <summary>Lets the engine run the given number of frames (updates).</summary>
        public void Frames(int count)
        {
            Wait(ref frames, count);
        }

        /// <summary>Lets the engine draw the given number of frames (under load it may update several times a draw).</summary>
        public void Draws(int count)
        {
            Wait(ref draws, count);
        }

        private void Wait(ref int counter, int count)
        {
            // The target is counted from now, so a count of 0 returns at once.
            int target = Volatile.Read(ref counter) + count;
            while (Volatile.Read(ref counter) < target)
            {
                if (failure != null || !thread.IsAlive)
                    throw new Exception("The engine stopped", failure);
                Thread.Sleep(5);
            }
        }

        /// <summary>Runs frames until the condition (checked on the engine's thread) holds; fails after the given number of frames.</summary>
        public void Until(Func<bool> condition, int maxFrames)
        {
            for (int n = 0; n < maxFrames; n++)
            {
                // The condition is checked before each frame, so one that already holds costs no
                // frame; maxFrames 0 throws at once.
                if (thread.IsAlive && Run(condition))
                    return;
                Frames(1);
            }
            throw new TimeoutException("Condition not met after " + maxFrames + " frames");
        }

        #region Keys

        /// <summary>
        /// Presses and releases a key in the game's window, as a player would (xdotool under Xvfb), waiting until the engine
        /// has read it down and then up (so it took the tap). Key names are xdotool's: "space", "Return", "Escape", "F1", "Up", "r"...
        /// </summary>
        public void Key(string key)
        {
            // xdotool's names mapped to Keys: "space" and "Return" differ, the rest parse
            // case-insensitively ("r" is Keys.R). An unknown name throws before any key is sent.
            Keys k = key == "space" ? Keys.Space : key == "Return" ? Keys.Enter : (Keys)Enum.Parse(typeof(Keys), key, true);
            Xdotool("keydown", key);
            // The engine must see the key down and then up, or it may miss the tap.
            Until(() => Input.Keyboard.IsKeyDown(k), 300);
            Xdotool("keyup", key);
            Until(() => Input.Keyboard.IsKeyUp(k), 300);
        }

        /// <summary>Types the text key by key (the console reads keys): a space is Space, a newline Return.</summary>
        public void Type(string text)
        {
            foreach (char c in text)
                Key(c == ' ' ? "space" : c == '\n' ? "Return" : char.ToLowerInvariant(c).ToString());
        }

        /// <summary>Types the text as the window's text input (the keyboard input prompt reads it), then Return.</summary>
        public void TypeLine(string text)
        {
            // The text is quoted on xdotool's command line, so it must not hold a double quote.
            Xdotool("type --delay 60", "\"" + text + "\"");
            Key("Return");
        }

        private static void Xdotool(string command, string argument)
        {
            if (window == null)
                window = Output("xdotool", "search --name \"^Octopede \"").Split('\n')[0].Trim();
            Output("xdotool", command + " --window " + window + " " + argument);
        }

        private static string Output(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments) { RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            {
                // All output is read before waiting, so a full pipe cannot block the child.
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
        }

        /// <summary>The screen as it shows now: raw RGB bytes.</summary>
        public byte[] Screenshot()
        {
            // ImageMagick's import of the whole screen: 3 bytes per pixel, no header.
            ProcessStartInfo info = new ProcessStartInfo("import", "-window root -depth 8 rgb:-") { RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            using (MemoryStream bytes = new MemoryStream())
            {
                p.StandardOutput.BaseStream.CopyTo(bytes);
                p.WaitForExit();
                return bytes.ToArray();
            }
        }

        #endregion

        #region The code's private state

        /// <summary>Reads a field of an object (or, given a Type, a static field), public or not.</summary>
        public static T Get<T>(object owner, string name)
        {
            return (T)Field(owner, name).GetValue(owner is Type ? null : owner);
        }

        /// <summary>Writes a field of an object (or, given a Type, a static field), public or not.</summary>
        public static void Set(object owner, string name, object value)
        {
            Field(owner, name).SetValue(owner is Type ? null : owner, value);
        }

        private static FieldInfo Field(object owner, string name)
        {
            // Private fields of base classes are not returned by GetField on a derived type, so
            // each base is searched in turn.
            for (Type t = owner as Type ?? owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                if (f != null)
                    return f;
            }
            // A renamed field fails here by name rather than with a null later.
            throw new MissingFieldException(name);
        }

        /// <summary>The items of a menu page.</summary>
        public static List<MenuItem> Items(MenuPage page)
        {
            // These rest on the private field names; renaming them in MenuPage breaks the tests.
            return Get<List<MenuItem>>(page, "list_Items");
        }

        /// <summary>The sub-pages open on a menu page, the top one in use.</summary>
        public static Stack<MenuPage> SubPages(MenuPage page)
        {
            return Get<Stack<MenuPage>>(page, "stack_SubPages");
        }

        /// <summary>The console's lines, newest first.</summary>
        public List<string> ConsoleLines()
        {
            return Run(() => Get<List<Debug.ConsoleMessage>>(typeof(Debug), "list_ConsoleMessages").Select(m => m.Message).ToList());
        }

        #endregion

        #region Shared steps

        /// <summary>
        /// Starts the program as a player does, once for the run: Space on the logo, Space on the splash (picking the keyboard player),
        /// to the menu. Returns the screens seen on the way.
        /// </summary>
        public List<Engine.GameState> Start()
        {
            // Only the first call walks the logo and splash; later calls return what it saw.
            if (startStates == null)
            {
                List<Engine.GameState> seen = new List<Engine.GameState>();
                Until(() => Engine.Instance.ActiveState is LogoState, 100);
                seen.Add(Run(() => Engine.State));
                Key("space");
                Until(() => Engine.Instance.ActiveState is SplashState, 100);
                Frames(2);
                seen.Add(Run(() => Engine.State));
                Key("space");
                Until(() => Engine.Instance.ActiveState is MenuState, 100);
                Frames(2);
                seen.Add(Run(() => Engine.State));
                startStates = seen;
            }
            return startStates;
        }

        /// <summary>
        /// Brings the engine to the main menu from wherever a test left it: console closed, name prompt answered, game left
        /// (as Main Menu does), sub-pages closed, first item selected, trial mode, no fast load.
        /// </summary>
        public MainPage MainMenu()
        {
            Start();
            Run(() => { Settings.FastLoad = false; Guide.IsTrialMode = true; });
            // The console is closed first, since it reads the keys.
            if (Run(() => Debug.ConsoleOn))
                Key("F1");
            if (Run(() => Guide.IsVisible))
                TypeLine("Tester");
            Until(() => !(Engine.Instance.ActiveState is LoadingState), 900);
            MainPage main = Run(() =>
            {
                if (Engine.Instance.ActiveState is GameState)
                {
                    GameState.Paused = false;
                    new MI_OBackToMenu(null, Vector2.Zero).Execute(Time);
                }
                MainPage root = (MainPage)((OctopedeSkeleton)Engine.GameSkeleton).MenuRoot;
                // Each ExitThisPage must pop the stack, or this never ends.
                while (SubPages(root).Count > 0)
                    SubPages(root).Peek().ExitThisPage();
                Set(root, "i_Selection", 0);
                return root;
            });
            Until(() => Engine.State == Engine.GameState.Menu, 100);
            return main;
        }

        /// <summary>Starts a new game from the main menu as the code does when Settings.FastLoad is set (tutorial off).</summary>
        public OctopedeGame NewGame()
        {
            MainMenu();
            Run(() => { Settings.ShowTutorial = false; Settings.FastLoad = true; });
            Until(() => Engine.Instance.ActiveState is GameState && GameState.Loaded, 900);
            // FastLoad is cleared once loaded, so it drives only this start.
            return Run(() => { Settings.FastLoad = false; return OctopedeGame.Instance; });
        }

        /// <summary>Moves the food to the top row, out of the way of the player (who starts in the middle heading down), and
        /// takes off the tail any food met in the frames before gave.</summary>
        public void ParkFood()
        {
            Run(() =>
            {
                for (int i = 0; i < E_Pickup.Foods.Count; i++)
                    E_Pickup.Foods[i].Pawn.SetPosition(i, 0);
                while (OctopedeGame.Instance.Player.TailLength > 0)
                    OctopedeGame.Instance.Player.RemoveBackTailPiece(true);
            });
        }

        #endregion

        public void Dispose()
        {
            // Runs once, after the last test of the collection.
            Directory.Delete(DataHome, true);
        }
    }

    /// <summary>
    /// Every test in the "Game" collection shares one fixture, and so one engine; parallel runs are
    /// off because they would share its window and keyboard.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
