using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using JalvaLin;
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
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static int frames;
        private readonly Thread thread;
        private Exception failure;

        public static readonly string DataHome = Path.Combine(Path.GetTempPath(), "octopede-tests-" + Guid.NewGuid().ToString("N"));

        private class Hook : GameComponent
        {
            public Hook(Game game) : base(game) { }

            public override void Update(GameTime gameTime)
            {
                Interlocked.Increment(ref frames);
                while (queue.TryTake(out Action action))
                    action();
            }
        }

        public GameFixture()
        {
            Directory.CreateDirectory(DataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            Environment.SetEnvironmentVariable("ALSOFT_DRIVERS", "null");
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
                    failure = e;
                }
            });
            thread.IsBackground = true;
            thread.Start();
            Until(() => Engine.Instance.ActiveState != null, 600);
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
                while (!done.Wait(100))
                    if (failure != null || !thread.IsAlive)
                        throw new Exception("The engine stopped", failure);
            }
            if (error != null)
                throw new Exception("Failed on the engine's thread", error);
            return result;
        }

        public void Run(Action work)
        {
            Run(() => { work(); return 0; });
        }

        /// <summary>Lets the engine run the given number of frames.</summary>
        public void Frames(int count)
        {
            int target = Volatile.Read(ref frames) + count;
            while (Volatile.Read(ref frames) < target)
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
                if (thread.IsAlive && Run(condition))
                    return;
                Frames(1);
            }
            throw new TimeoutException("Condition not met after " + maxFrames + " frames");
        }

        /// <summary>Presses and releases a key in the game's window, as a player would (xdotool under Xvfb).</summary>
        public void Key(string key)
        {
            Xdotool("keydown " + key);
            Frames(3);
            Xdotool("keyup " + key);
            Frames(3);
        }

        private static void Xdotool(string command)
        {
            using (Process p = Process.Start("xdotool", "search --name \"^Octopede \" " + command))
                p.WaitForExit();
        }

        public void Dispose()
        {
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
