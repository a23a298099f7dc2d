using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework.Input;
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

        /// <summary>
        /// Presses a button of the controller stand-in for one frame, then lets it go.
        /// </summary>
        public void Press(Buttons button)
        {
            Run(() =>
            {
                VirtualGamePad.SetButton(button, true);
                Game.RunOneFrame();
                VirtualGamePad.SetButton(button, false);
                Game.RunOneFrame();
            });
        }

        /// <summary>
        /// Empties the screen stack and shows the start screen, as after the splash.
        /// </summary>
        public void ToStartScreen()
        {
            Run(() =>
            {
                ScreenManager screens = TheGameNamespace.TheGame.globals.g_Screens;
                while (screens.GetActiveScreen() != ScreenManager.ScreenType.None)
                    screens.RemoveActiveScreen(screens.GetActiveScreen());
                TheGameNamespace.TheGame.UnloadCurrentLevel();
                screens.AddActiveScreen(ScreenManager.ScreenType.Start);
                Game.RunOneFrame();
            });
        }

        /// <summary>
        /// From the start screen, opens the main menu and selects its item at index.
        /// </summary>
        public void SelectMainMenuItem(int index)
        {
            ToStartScreen();
            Press(Buttons.A);
            for (int i = 0; i < index; i++)
                Press(Buttons.DPadDown);
            Press(Buttons.A);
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
