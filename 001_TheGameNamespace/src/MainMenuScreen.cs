/*
 * Top-level menu listing Play, Controls, Volume, Credits and Quit Game, with Purchase placed first
 * while the game runs in trial mode. Selecting an item opens the matching screen through the
 * shared screen manager. The trial state can change while the menu is up, so the list is rebuilt
 * on activation, on reactivation and at the start of each Update before the base menu logic runs.
 * Quit Game exits only in the full version, by setting g_ExitGame; in trial mode it opens a
 * last-chance purchase screen instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    //-----------------------------------------------------------------------------
    // MainMenuScreen Class
    //-----------------------------------------------------------------------------
    public class MainMenuScreen : MenuScreen
    {
        //-----------------------------------------------------------------------------
        // MainMenuScreen Constructor
        //-----------------------------------------------------------------------------
        public MainMenuScreen() : base()
        {
            title = "Main Menu";
            FillInMenuItems();
            LoadBackground();
            // With cancel disabled, leaving the top menu has to go through Quit Game.
            isCancelButtonVisible = false;
            isCancelButtonEnabled = false;
        }

        //-----------------------------------------------------------------------------
        // MainMenuScreen FillInMenuItems()
        //-----------------------------------------------------------------------------
        public void FillInMenuItems()
        {
            //Ensure that the trialmode button is always first
            if( Guide.IsTrialMode )
            {
                AddMenuItem( "Purchase" );
            }

            AddMenuItem( "Play" );
            AddMenuItem( "Controls" );
            AddMenuItem( "Volume" );
            AddMenuItem( "Credits" );
            AddMenuItem( "Quit Game" );
        }

        //-----------------------------------------------------------------------------
        // MainMenuScreen HandleMenuItemSelect()
        //-----------------------------------------------------------------------------
        public override void HandleMenuItemSelect( string menuItemName )
        {
            // Matched by item text, so each string must equal one added in FillInMenuItems; the
            // tests are separate ifs, but the labels are distinct, so at most one matches.
            if( menuItemName == "Purchase" )
            {
                PlaySound( "MenuSelect" );
                // This screen does not dismiss itself when it opens another, unlike the game over
                // screen.
                TheGame.globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.Purchase );
            }
            if( menuItemName == "Play" )
            {
                PlaySound( "MenuSelect" );
                TheGame.globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.DifficultySelect );
            }
            if( menuItemName == "Controls" )
            {
                PlaySound( "MenuSelect" );
                TheGame.globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.Controls );
            }
            if( menuItemName == "Credits" )
            {
                PlaySound( "MenuSelect" );
                TheGame.globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.Credits );
            }
            if( menuItemName == "Volume" )
            {
                PlaySound( "MenuSelect" );
                TheGame.globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.Settings );
            }
            if( menuItemName == "Quit Game" )
            {
                PlaySound( "MenuSelect" );
                // Trial status is read at selection time, not when the list was built.
                if( Guide.IsTrialMode )
                {
                    TheGame.globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.PurchaseLastChance );
                }
                else
                {
                    // TheGame.Update sees this flag at the start of its next frame and calls Exit.
                    TheGame.globals.g_ExitGame = true;
                }
            }
        }

        //-----------------------------------------------------------------------------
        // MainMenuScreen HandleMenuItemLeft()
        //-----------------------------------------------------------------------------
        public override void HandleMenuItemLeft( string menuItemName )
        {
        }

        //-----------------------------------------------------------------------------
        // MainMenuScreen HandleMenuItemRight()
        //-----------------------------------------------------------------------------
        public override void HandleMenuItemRight( string menuItemName )
        {
        }

        //-----------------------------------------------------------------------------
        // MainMenuScreen OnAddActiveScreen()
        //-----------------------------------------------------------------------------
        public override void OnAddActiveScreen()
        {
            //Refresh Menu Items since mode may have changed
            ClearMenuItems();
            FillInMenuItems();
            LoadBackground();
            // Base activation runs only after the fresh list and background are in place.
            base.OnAddActiveScreen();
        }

        //-----------------------------------------------------------------------------
        // MainMenuScreen OnScreenReactivate()
        //-----------------------------------------------------------------------------
        public override void OnScreenReactivate()
        {
            //Refresh Menu Items since mode may have changed
            ClearMenuItems();
            FillInMenuItems();
            LoadBackground();
        }

        //-----------------------------------------------------------------------------
        // MainMenuScreen Update()
        //-----------------------------------------------------------------------------
        public override void Update( float updateTime )
        {
            // Rebuilding every frame before base.Update means the base selection logic always
            // works on a list that matches the current Guide.IsTrialMode; Purchase vanishes in the
            // first frame after trial mode turns off.
            ClearMenuItems();
            FillInMenuItems();
            base.Update( updateTime );
        }
    }
}
