using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using TheGameNamespace;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TheGame.Tests
{
    /// <summary>
    /// One game for the whole run, made the way Program.Main makes it, on one thread of its own:
    /// MonoGame wants every call on the thread that made the window.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public TheGameNamespace.TheGame Game;
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly Thread thread;

        public GameFixture()
        {
            thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.Start();
            Run(() => Game = new TheGameNamespace.TheGame());
            Frames(1);
        }

        public void Run(Action action)
        {
            Exception error = null;
            using ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Throw(error);
        }

        public T Get<T>(Func<T> read)
        {
            T value = default;
            Run(() => value = read());
            return value;
        }

        public void Frames(int count)
        {
            Run(() => { for (int i = 0; i < count; i++) Game.RunOneFrame(); });
        }

        /// <summary>
        /// Runs frames until the condition holds; false if it still fails after maxFrames.
        /// </summary>
        public bool FramesUntil(Func<bool> condition, int maxFrames)
        {
            return Get(() =>
            {
                for (int i = 0; i < maxFrames && !condition(); i++) Game.RunOneFrame();
                return condition();
            });
        }

        public ScreenManager.ScreenType ActiveScreen
        {
            get { return Get(() => TheGameNamespace.TheGame.globals.g_Screens.GetActiveScreen()); }
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            work.CompleteAdding();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
