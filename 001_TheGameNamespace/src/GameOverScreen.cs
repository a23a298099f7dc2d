/*
 * Menu shown at game over. It offers Restart Level plus Main Menu in level mode, or only Main Menu
 * otherwise, and acts on the chosen item through the shared screen manager. The game type can
 * differ from one game over to the next, so the list is rebuilt and the cursor reset whenever the
 * screen is activated; the constructor's first fill reflects only the state at startup. Cancel is
 * hidden and disabled, so leaving goes through a menu item.
 */
using Microsoft.Xna.Framework;

namespace TheGameNamespace
{
    //-----------------------------------------------------------------------------
    // GameOverScreen Class
    //-----------------------------------------------------------------------------
    public class GameOverScreen : MenuScreen
    {
        //-----------------------------------------------------------------------------
        // GameOverScreen Constructor
        //-----------------------------------------------------------------------------
        public GameOverScreen() : base()
        {
            title = "Game Over";
            FillInMenuItems();
            LoadBackground();
            isCancelButtonVisible = false;
            isCancelButtonEnabled = false; 
        }

        //-----------------------------------------------------------------------------
        // GameOverScreen FillInMenuItems()
        //-----------------------------------------------------------------------------
        public void FillInMenuItems()
        {
            // Reads the mode at call time, so the result can differ between the constructor and
            // later activations.
            if( TheGame.globals.g_GameMode.currentGameType == GameMode.GameType.LevelMode )
            {
                AddMenuItem( "Restart Level" );
                AddMenuItem( "Main Menu" );
            }
            else
            {
                AddMenuItem( "Main Menu" );
            }
        }

        //-----------------------------------------------------------------------------
        // GameOverScreen HandleMenuItemSelect()
        //-----------------------------------------------------------------------------
        public override void HandleMenuItemSelect( string menuItemName )
        {
            // Items are matched by their display text, so these strings must equal the ones added
            // in FillInMenuItems.
            if( menuItemName == "Restart Level" )
            {
                PlaySound( "MenuSelect" );
                // The level restart is requested before this screen dismisses itself.
                TheGame.globals.g_Screens.RestartLevel();
                DismissScreen();
            }

            if( menuItemName == "Quit Level" ||
                menuItemName == "Main Menu" )
            {
                PlaySound( "MenuSelect" );
                TheGame.globals.g_Screens.ToMainMenu();
                DismissScreen();
            }
        }

        //-----------------------------------------------------------------------------
        // GameOverScreen HandleMenuItemLeft()
        //-----------------------------------------------------------------------------
        public override void HandleMenuItemLeft( string menuItemName )
        {
        }

        //-----------------------------------------------------------------------------
        // GameOverScreen HandleMenuItemRight()
        //-----------------------------------------------------------------------------
        public override void HandleMenuItemRight( string menuItemName )
        {
        }

        //-----------------------------------------------------------------------------
        // GameOverScreen OnAddActiveScreen()
        //-----------------------------------------------------------------------------
        public override void OnAddActiveScreen()
        {
            // Clearing first keeps items from piling up across activations.
            ClearMenuItems();
            FillInMenuItems();

            // Starts on the first item; after a rebuild, an old index such as 1 could point past a
            // list that now holds only Main Menu.
            currentMenuItem = 0;
            base.OnAddActiveScreen();
        }
    }
}
