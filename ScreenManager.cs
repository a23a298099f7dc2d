/*
 * Owns the screen instances and a stack of active ones. CreateScreen builds at most one screen per
 * ScreenType, AddActiveScreen pushes a created screen onto the top, and RemoveActiveScreen takes
 * it off, reactivating the screen beneath. A screen must be created before it can be made active.
 * Only the top screen is updated each frame, while Draw renders the whole stack from bottom to
 * top.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace
{
    public class ScreenManager
    {
        /// <summary>
        /// Holds each created screen, at most one per type; screens stay here while inactive.
        /// </summary>
        protected List<Screen> screens; // all created screens
        /// <summary>
        /// Ordered bottom to top; the last entry is the current screen.
        /// </summary>
        protected List<Screen> activeScreens; // active screens to update

        /// <summary>
        /// None and Last have no case in CreateScreen, which returns null for them. GetActiveScreen
        /// returns None when the stack is empty.
        /// </summary>
        public enum ScreenType
        {
            None = -1,
            Start,
            Game,
            Pause,
            Purchase,
            PurchaseLastChance,
            PurchaseInfo,
            Settings,
            Controls,
            HowToPlay,
            GameOver,
            MainMenu,
            DifficultySelect,
            SaveLevel,
            Victory,
            EndGameVictory,
            Credits,
            SolvaZo,
            LevelSelect,
            Last
        }

        public ScreenManager()
        {
            screens = new List<Screen>();
            activeScreens = new List<Screen>();
        }

        // create screens for use
        public Screen CreateScreen(ScreenType type)
        {
            // don't allow duplicates
            for (int i = 0; i < screens.Count; i++)
            {
                // A screen's GetType is compared with a ScreenType here. A match returns the
                // existing instance instead of building a second one.
                if (screens[i].GetType() == type)
                    return screens[i];
            }

            Screen screen = null;

            switch (type)
            {
                case ScreenType.Start:
                    screen = new StartScreen();
                    break;

                case ScreenType.Game:
                    screen = new GameScreen();
                    break;

                case ScreenType.Pause:
                    screen = new PauseScreen();
                    break;

                case ScreenType.Purchase:
                    screen = new PurchaseScreen();
                    break;

                case ScreenType.PurchaseLastChance:
                    screen = new PurchaseLastChanceScreen();
                    break;

                case ScreenType.PurchaseInfo:
                    screen = new PurchaseInfoScreen();
                    break;

                case ScreenType.GameOver:
                    screen = new GameOverScreen();
                    break;

                case ScreenType.Victory:
                    screen = new VictoryScreen();
                    break;

                case ScreenType.EndGameVictory:
                    screen = new EndGameVictoryScreen();
                    break;

                case ScreenType.SolvaZo:
                    screen = new SolvaZoScreen();
                    break;

                case ScreenType.Controls:
                    screen = new ControlsScreen();
                    break;

                case ScreenType.HowToPlay:
                    screen = new HowToPlayScreen();
                    break;

                case ScreenType.Credits:
                    screen = new CreditsScreen();
                    break;

                case ScreenType.MainMenu:
                    screen = new MainMenuScreen();
                    break;

                case ScreenType.DifficultySelect:
                    screen = new DifficultySelectScreen();
                    break;

                case ScreenType.Settings:
                    screen = new SettingsScreen();
                    break;

                case ScreenType.SaveLevel:
                    screen = new LevelSaveScreen();
                    break;
                case ScreenType.LevelSelect:
                    screen = new LevelSelectScreen();
                    break;
            }

            // Only matched types are tagged and stored; for any other type nothing is kept and
            // null is returned.
            if (screen != null)
            {
                screen.type = type;
                screens.Add(screen);
            }

            return screen;
        }

        // add screen to active list
        public void AddActiveScreen(ScreenType type)
        {
            // If the screen is already on the stack, nothing happens, so it is never pushed twice
            // and OnAddActiveScreen is not repeated.
            for (int i = 0; i < activeScreens.Count; i++)
            {
                if (activeScreens[i].GetType() == type)
                    return;
            }

            // A type never passed to CreateScreen is ignored without error.
            for (int i = 0; i < screens.Count; i++)
            {
                if(screens[i].GetType() == type)
                {
                    activeScreens.Add(screens[i]);
                    screens[i].OnAddActiveScreen();
                    return;
                }
            }
        }

        // remove screen from active list
        public void RemoveActiveScreen(ScreenType type)
        {
            for (int i = activeScreens.Count - 1; i >= 0; i--)
            {
                if (activeScreens[i].GetType() == type)
                {
                    // Only when the removed screen is the top one and another lies beneath does
                    // that lower screen get OnScreenReactivate, before the removal. Removing a
                    // buried screen notifies nothing.
                    if (activeScreens.Count - 1 == i && (i - 1) >= 0)
                    {
                        activeScreens[i - 1].OnScreenReactivate();
                    }

                    activeScreens.RemoveAt(i);
                    return;
                }
            }
        }

        // gets the type of the current active screen, ScreenType.None for none
        public ScreenType GetActiveScreen()
        {
            ScreenType type = ScreenType.None;

            if (activeScreens.Count > 0)
                type = activeScreens[activeScreens.Count - 1].GetType();

            return type;
        }

        // delete screen (removed any instances of the stored screen)
        public void DeleteScreen(ScreenType type)
        {
            // Takes the screen off the stack first, then drops every stored instance of the type.
            // It walks backwards so RemoveAt does not skip entries.
            RemoveActiveScreen(type);

            for (int i = screens.Count - 1; i >= 0; i--)
            {
                if (screens[i].GetType() == type)
                    screens.RemoveAt(i);
            }
        }

        // reset and return to main menu from Game Screen
        public void ToMainMenu()
        {
            // Clears the level's entities, resets the tank, stops the music, then swaps the Game
            // screen for Start.
            TheGame.UnloadCurrentLevel();
            TheGame.playerTank.ResetTank(false);
            TheGame.globals.g_Audio.StopMusic();
            TheGame.globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.Game);
		    TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Start);
        }

        // reset and restart the current level
        public void RestartLevel()
        {
            // Unlike ToMainMenu, this leaves the screen stack as it is. It resets the tank with
            // true and rotation 0 before GameMode restarts the level.
            TheGame.UnloadCurrentLevel();
            TheGame.playerTank.ResetTank(true);
            TheGame.playerTank.rotation = 0;
		    TheGame.globals.g_GameMode.RestartLevel();
        }

        /// <summary>
        /// Only the top screen is updated, so screens beneath it, such as Game under Pause, stay
        /// frozen.
        /// </summary>
        public void Update(float updateTime)
        {
            // only update most active screen
            if (activeScreens.Count > 0)
                activeScreens[activeScreens.Count - 1].Update(updateTime);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Depth starts at Screen1 and drops by ScreenIncrement per screen. With three active
            // screens they draw at 0.45, 0.40 and 0.35, which moves later screens toward the
            // front.
            float drawLayer = TheGame.globals.g_DrawLayers.Screen1;
            for (int i = 0; i < activeScreens.Count; i++)
            {
                // Every screen except Game gets its own Begin/End pair, so later screens draw over
                // earlier ones. Game is called outside any batch opened here.
                if (activeScreens[i].GetType() != ScreenType.Game)
                    spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

                activeScreens[i].Draw(spriteBatch, drawLayer);
                drawLayer -= TheGame.globals.g_DrawLayers.ScreenIncrement;

                if (activeScreens[i].GetType() != ScreenType.Game)
                    spriteBatch.End();
            }
        }
    }
}
