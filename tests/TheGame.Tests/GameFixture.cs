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

        /// <summary>
        /// One frame of one fixed step (1/60 s), however long the test took since the last one.
        /// </summary>
        void Step()
        {
            Game.ResetElapsedTime();
            Game.RunOneFrame();
        }

        public void Frames(int count)
        {
            Run(() => { for (int i = 0; i < count; i++) Step(); });
        }

        /// <summary>
        /// Runs frames until the condition holds; false if it still fails after maxFrames.
        /// </summary>
        public bool FramesUntil(Func<bool> condition, int maxFrames)
        {
            return Get(() =>
            {
                for (int i = 0; i < maxFrames && !condition(); i++) Step();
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
                Step();
                VirtualGamePad.SetButton(button, false);
                Step();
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
                // As the game's own Quit Level does: the level is unloaded and the tank reset.
                TheGameNamespace.TheGame.globals.g_GameMode.lives = 3;
                screens.ToMainMenu();
                while (screens.GetActiveScreen() != ScreenManager.ScreenType.None)
                    screens.RemoveActiveScreen(screens.GetActiveScreen());
                screens.AddActiveScreen(ScreenManager.ScreenType.Start);
                Step();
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

        /// <summary>
        /// Holds a button of the controller stand-in down for some frames, then lets it go.
        /// </summary>
        public void Hold(Buttons button, int frames)
        {
            Run(() => VirtualGamePad.SetButton(button, true));
            Frames(frames);
            Run(() => VirtualGamePad.SetButton(button, false));
            Frames(1);
        }

        /// <summary>
        /// Start screen, Play, the difficulty at its menu index, then the level at its index.
        /// </summary>
        public void PlayLevel(int difficulty, int level)
        {
            ToStartScreen();
            Press(Buttons.A);
            Press(Buttons.A);
            // The difficulty menu opens on Normal.
            for (int i = 1; i > difficulty; i--)
                Press(Buttons.DPadUp);
            for (int i = 1; i < difficulty; i++)
                Press(Buttons.DPadDown);
            Press(Buttons.A);
            for (int i = 0; i < level; i++)
                Press(Buttons.DPadDown);
            Press(Buttons.A);
        }

        public void EndCountdown()
        {
            FramesUntil(() => !TheGameNamespace.TheGame.globals.g_SpawnCountdown.isActive, 600);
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
