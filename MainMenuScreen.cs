/*
 * Builds the root menu and routes each choice to another screen through the shared screen manager,
 * or sets the global exit flag. The item list is rebuilt on every update and whenever the screen
 * is pushed or reactivated. As a result, the Purchase entry appears or disappears as soon as trial
 * status changes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace
{
    public class MainMenuScreen : MenuScreen
    {

        public MainMenuScreen()
        {
            title = "Main Menu";

            FillInMenuItems();
            LoadBackground();

            // Cancel is both hidden and disabled, so this menu has no cancel action.
            isCancelButtonVisible = false;
            isCancelButtonEnabled = false;
        }

        /// <summary>
        /// Add the basic menu items
        /// </summary>
        public void FillInMenuItems()
        {
            AddMenuItem("Play");
            AddMenuItem("Controls");
            AddMenuItem("Volume");
            AddMenuItem("Credits");
            AddMenuItem("How To Play");

            // Purchase is listed only in trial mode, between How To Play and Quit Game, so Quit
            // Game's position shifts with trial status.
            if (Guide.IsTrialMode)
                AddMenuItem("Purchase");
            AddMenuItem("Quit Game");
        }

        /// <summary>
        /// This is where we actually handle the game logic for the main menu.
        /// </summary>
        /// <param name="menuItemName"></param>
        public override void HandleMenuItemSelect(string menuItemName)
        {
            // Labels must match FillInMenuItems exactly; each matching branch plays the select
            // sound and pushes its screen.
            if (menuItemName == "Purchase")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Purchase);
            }
            if (menuItemName == "Play")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.DifficultySelect);
            }
            if (menuItemName == "Controls")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Controls);
            }
            if (menuItemName == "How To Play")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.HowToPlay);
            }
            if (menuItemName == "Credits")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Credits);
            }
            if (menuItemName == "Volume")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Settings);
            }

            if (menuItemName == "Quit Game")
            {
                PlaySound("MenuSelect");

                // If we are in trial mode then give the chance to buy
                if (Guide.IsTrialMode)
                {
                    // In trial mode, quitting first pushes the last-chance purchase screen and
                    // does not exit.
                    TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.PurchaseLastChance);
                    return;
                }

                // This only sets the global flag; the exit itself is left to code that reads
                // g_ExitGame.
                TheGame.globals.g_ExitGame = true;
            }
        }


        /// <summary>
        /// You can never go back
        /// </summary>
        /// <param name="menuItemName"></param>
        public override void HandleMenuItemLeft(string menuItemName)
        {
        }
        /// <summary>
        /// You can never go back
        /// </summary>
        /// <param name="menuItemName"></param>
        public override void HandleMenuItemRight(string menuItemName)
        {
        }

        public override void OnAddActiveScreen()
        {
            ClearMenuItems();
            FillInMenuItems();
            LoadBackground();

            base.OnAddActiveScreen();
        }

        /// <summary>
        /// Rebuilds items and background when this screen is returned to, without calling the base
        /// handler.
        /// </summary>
        public override void OnScreenReactivate()
        {
            ClearMenuItems();
            FillInMenuItems();
            LoadBackground();
        }

        public override void Update(float updateTime)
        {
            // Rebuilding before base.Update keeps the item list in step with trial status on every
            // frame.
            ClearMenuItems();
            FillInMenuItems();

            base.Update(updateTime);
        }
    }
}
