/*
 * Keeps one instance per screen type, plus a stack of active screens whose last entry is the top.
 * CreateScreen builds a screen or returns the cached one, and AddActiveScreen can only push a
 * screen that was created first. RemoveActiveScreen pops a screen and tells the newly exposed
 * screen that it is active again. Only the top screen receives Update, while Draw paints every
 * active screen from bottom to top. ToMainMenu and RestartLevel bundle the global game calls for
 * leaving or restarting a level.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace
{
    public class ScreenManager
    {
        /// <summary> changing screen will change which screens you can go to </summary>
        public enum ScreenType : int
        {
            /// <summary>
            /// None is what GetActiveScreen returns when the stack is empty; CreateScreen builds
            /// nothing for None or Last and returns null.
            /// </summary>
            None = -1,
            Start = 0,
            Game = 1,
            Pause = 2,
            Purchase = 3,
            PurchaseLastChance = 4,
            PurchaseInfo = 5,
            Settings = 6,
            Controls = 7,
            GameOver = 8,
            MainMenu = 9,
            DifficultySelect = 10,
            SaveLevel = 11,
            Victory = 12,
            EndGameVictory = 13,
            Credits = 14,
            SolvaZo = 15,
            Last = 16,
        }

        // This screen is under the active screens that will draw
        protected List<Screen> screens; 
        /// <summary>
        /// activeScreens holds entries taken from screens in push order, with the top screen last;
        /// screens caches every created screen by type.
        /// </summary>
        protected List<Screen> activeScreens;

        public ScreenManager()
        {
            screens = new List<Screen>();
            activeScreens = new List<Screen>();
        }

        public Screen CreateScreen(ScreenType type)
        {
            // Returns the cached instance when one exists, so a screen keeps its state between
            // activations until DeleteScreen drops it.
            for (int i = 0; i < screens.Count; ++i)
            {
                if (screens[i].GetType() == type)
                    return screens[i];
            }

            Screen newScreen = null;

            switch (type)
            {
                
                case ScreenType.Start: newScreen = new StartScreen(); break;
                case ScreenType.Game: newScreen = new GameScreen(); break;
                case ScreenType.Pause: newScreen = new PauseScreen(); break;
                case ScreenType.Purchase: newScreen = new PurchaseScreen(); break;
                case ScreenType.PurchaseLastChance: newScreen = new PurchaseLastChanceScreen(); break;
                case ScreenType.PurchaseInfo: newScreen = new PurchaseInfoScreen(); break;
                case ScreenType.GameOver: newScreen = new GameOverScreen(); break;
                case ScreenType.Victory: newScreen = new VictoryScreen(); break;
                case ScreenType.EndGameVictory: newScreen = new EndGameVictoryScreen(); break;
                case ScreenType.SolvaZo: newScreen = new SolvaZoScreen(); break;
                case ScreenType.Controls: newScreen = new ControlsScreen(); break;
                case ScreenType.Credits: newScreen = new CreditsScreen(); break;

                case ScreenType.MainMenu: newScreen = new MainMenuScreen(); break;
                case ScreenType.DifficultySelect: newScreen = new DifficultySelectScreen(); break;
                case ScreenType.Settings: newScreen = new SettingsScreen(); break;
                case ScreenType.SaveLevel: newScreen = new LevelSaveScreen(); break;

            }

            if (newScreen != null)
            {
                // The type is stored on the screen because every lookup here compares
                // Screen.GetType() with a ScreenType.
                newScreen.type = type;
                screens.Add(newScreen);
            }

            return newScreen;
        }

        public void AddActiveScreen(ScreenType type)
        {
            // Pushing a type that is already active, or that was never created, does nothing;
            // OnAddActiveScreen runs after the push.
            for (int i = 0; i < activeScreens.Count; ++i)
            {
                if (activeScreens[i].GetType() == type)
                    return; // Screen is already active
            }

            for (int i = 0; i < screens.Count; ++i)
            {
                if (screens[i].GetType() == type)
                {
                    activeScreens.Add(screens[i]);
                    screens[i].OnAddActiveScreen();
                    break; // Found drawing screen
                }
            }
        }

        public void RemoveActiveScreen(ScreenType type)
        {
            for (int i = activeScreens.Count - 1; i >= 0; --i)
            {
                if (activeScreens[i].GetType() == type)
                {
                    // Only removing the top screen while another lies below it calls
                    // OnScreenReactivate on that lower screen; removing a screen from the middle
                    // notifies no one.
                    if ((activeScreens.Count - 1 == i) && (i - 1 >= 0))
                    {
                        activeScreens[i - 1].OnScreenReactivate(); // tell previous screen its reactivated
                    }
                    activeScreens.RemoveAt(i);
                    break; // Found screen
                }
            }
        }

        public ScreenType GetActiveScreen()
        {
            ScreenType top_screen = ScreenType.None;
            if (activeScreens.Count > 0)
            {
                top_screen = activeScreens[activeScreens.Count - 1].GetType();
            }
            return top_screen;
        }

        /// <summary> remove active screens and screens
        /// </summary>
        public void DeleteScreen(ScreenType type)
        {
            // Find the screen and delete it
            RemoveActiveScreen(type);
            // After this, a later CreateScreen builds a fresh instance.
            for (int i = screens.Count - 1; i >= 0; --i)
            {
                if (screens[i].GetType() == type)
                {
                    screens.RemoveAt(i);
                }
            }
        }


        public void ToMainMenu()
        {
            // Go back to start screen
            TheGame.UnloadCurrentLevel();
            TheGame.playerTank.ResetTank(false);
            TheGame.globals.g_Audio.StopMusic();
            TheGame.globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.Game);
            // Start must already have been created for AddActiveScreen to push it.
            TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Start);
        }

        public void RestartLevel()
        {
            TheGame.UnloadCurrentLevel();
            TheGame.playerTank.ResetTank(true);
            TheGame.playerTank.rotation = 0.0f;
            TheGame.globals.g_GameMode.RestartLevel();
        }

        public void Update(float updateTime)
        {
            if (activeScreens.Count > 0)
            {
                // Only the top screen updates; the screens beneath are frozen but still drawn.
                activeScreens[activeScreens.Count - 1].Update(updateTime);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            float layer = TheGame.globals.g_DrawLayers.Screen1;

            // Each screen further up gets a depth one ScreenIncrement smaller, so the third gets
            // Screen1 minus two increments. Every non-Game screen gets its own Begin/End batch,
            // which paints it over the screens before it; the Game screen is drawn without a batch
            // opened here.
            for (int i = 0; i < activeScreens.Count; ++i)
            {
                if (activeScreens[i].GetType() != ScreenType.Game) // Screens need begin/end
                    spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

                activeScreens[i].Draw(spriteBatch, layer);
                layer -= TheGame.globals.g_DrawLayers.ScreenIncrement;

                if (activeScreens[i].GetType() != ScreenType.Game) // Screens need begin/end
                    spriteBatch.End();
            }
        }
    } // end ScreenManager
} // end namespace
