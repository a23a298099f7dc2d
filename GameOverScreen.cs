/*
 * A game-over menu that offers Restart Level and Main Menu, or only Main Menu in Hard, Nightmare
 * and Survival modes. Cancel is disabled, so the player must choose an item. Each time the screen
 * becomes active, the list is rebuilt for the current game mode and the selection goes back to the
 * first item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace TheGameNamespace
{
    public class GameOverScreen : MenuScreen
    {
        //Constructor(s)---------------------
        public GameOverScreen()
        {
            title = "Game Over";
            FillInMenuItems();
            LoadBackground();

            isCancelButtonVisible = false;
            isCancelButtonEnabled = false;
        }
        //Public Methods-----------
        public void FillInMenuItems()
        {
            // Restart is withheld in these three modes; every other mode gets both items.
            if(TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Hard
               && TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Nightmare
               && TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Survival)
            {
                AddMenuItem("Restart Level");
                AddMenuItem("Main Menu");
            }
            else
            {
                AddMenuItem("Main Menu");
            }
        }

        //virtual
        public override void HandleMenuItemSelect(string menuItemName)
        {
            // Each choice plays a sound, asks the screen manager for the next state and then
            // dismisses this screen.
            if (menuItemName == "Restart Level")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.RestartLevel();
                DismissScreen();
                return;
            }
            // Both names lead to the main menu.
            if (menuItemName == "Quit Level" || menuItemName == "Main Menu")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.ToMainMenu();
                DismissScreen();
                return;
            }
        }

        public override void HandleMenuItemLeft(string menuItemName)
        {
        }

        public override void HandleMenuItemRight(string menuItemName)
        {
        }

        public override void OnAddActiveScreen()
        {
            ClearMenuItems();
            FillInMenuItems();
            currentMenuItem = 0;
            base.OnAddActiveScreen();
        }
    }
}
