using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using PririRex;
using Xunit;

// Game1 keeps its state in statics, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PririRex.Tests
{
    /// <summary>
    /// One Game1 for the whole run, started through Initialize and LoadContent. MonoGame binds the
    /// GL context and its UI-thread checks to the thread that made the game, so the game lives on
    /// a thread of its own and every call into it goes there through Run.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        public Game1 Game { get; private set; }

        public GameFixture()
        {
            // data/ is opened relative to the working directory, as when the game is started.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();
            Run(() =>
            {
                Game = new Game1();
                Game.RunOneFrame();
            });
        }

        /// <summary>
        /// Runs an action on the game's thread and rethrows what it throws.
        /// </summary>
        public void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
        }

        /// <summary>
        /// Runs the game for a number of frames (update and draw), as its loop does.
        /// </summary>
        public void Step(int frames)
        {
            Run(() =>
            {
                for (int i = 0; i < frames; i++)
                    Game.RunOneFrame();
            });
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            work.CompleteAdding();
        }
    }

    static class TestSaves
    {
        /// <summary>
        /// The storage stand-in keeps saves under the user's local data folder, which .NET takes
        /// from XDG_DATA_HOME here; the tests get a folder of their own so they never touch a
        /// player's saves.
        /// </summary>
        [ModuleInitializer]
        internal static void UseATemporaryDataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "PririRex.Tests." + Environment.ProcessId);
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
