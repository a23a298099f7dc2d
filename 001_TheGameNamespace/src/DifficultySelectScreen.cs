/*
 * Difficulty menu with Easy, Normal and Hard entries; choosing one replaces the start and main
 * menu screens with the game screen and starts the first level at that difficulty. In trial mode,
 * Easy and Hard open the purchase screen instead, so only Normal starts a game. Each time the
 * screen is shown, the items are rebuilt and the highlight is reset to index 1.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace TheGameNamespace
{
    public class DifficultySelectScreen : MenuScreen
    {
        public DifficultySelectScreen()
        {
            title = "Difficulty";
            FillInMenuItems();
            LoadBackground();
            isCancelButtonVisible = true;
            isCancelButtonEnabled = true;
            // Index 1 is the second item added, Normal, assuming AddMenuItem indexes items in the
            // order they are added.
            currentMenuItem = 1;
        }

        /// <summary>
        /// Adds the game screen first and then removes the start and main menu screens behind it.
        /// </summary>
        protected void TearDownScreens()
        {
            TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Game);
            TheGame.globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.Start);
            TheGame.globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.MainMenu);
        }

        public void FillInMenuItems()
        {
            AddMenuItem("Easy");
            AddMenuItem("Normal");
            AddMenuItem("Hard");
        }

        public override void HandleMenuItemSelect(String menuItemName)
        {
            if (menuItemName == "Easy")
            {
                PlaySound("MenuSelect");

                if (Guide.IsTrialMode == true)
                {
                    // if in trial mode, player can't start the game, show the purchase screen instead
                    TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Purchase);
                }
                else
                {
                    // The screens are swapped and this menu is dismissed before StartGame, and the
                    // tank's heading is reset so each new game starts facing rotation 0.
                    TearDownScreens();
                    DismissScreen();
                    TheGame.playerTank.rotation = 0.0f;
                    // Level index 0 starts at the first entry in the game mode's level list.
                    TheGame.globals.g_GameMode.StartGame(GameMode.GameType.Easy, 0);
                }
            }

            if (menuItemName == "Normal")
            {
                PlaySound("MenuSelect");

                TearDownScreens();
                DismissScreen();
                TheGame.playerTank.rotation = 0.0f;
                TheGame.globals.g_GameMode.StartGame(GameMode.GameType.Normal, 0);
            }

            if (menuItemName == "Hard")
            {
                PlaySound("MenuSelect");

                if (Guide.IsTrialMode == true)
                {
                    // if in trial mode, player can't start the game, show the purchase screen instead
                    TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Purchase);
                }
                else
                {
                    TearDownScreens();
                    DismissScreen();
                    TheGame.playerTank.rotation = 0.0f;
                    TheGame.globals.g_GameMode.StartGame(GameMode.GameType.Hard, 0);
                }
            }
        }

        public override void HandleMenuItemLeft(String menuItemName)
        {

        }

        public override void HandleMenuItemRight(String menuItemName)
        {
        }

        public override void OnAddActiveScreen()
        {
            // Clearing first keeps repeated showings from adding the three entries again.
            ClearMenuItems();
            FillInMenuItems();

            LoadBackground();
            base.OnAddActiveScreen();


            currentMenuItem = 1;

        }
    }
}
