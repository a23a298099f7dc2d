/*
 * Volume menu with two items whose text carries the current value, such as "Music 50" and "Game
 * 50". Left and right change the matching volume in g_Defines by 10, kept within 0 to 100, then
 * rebuild the list so the labels show the new value. Selecting either item dismisses the screen.
 * Because items are identified by text that includes the number, every handler first rebuilds the
 * expected labels from the current values before comparing.
 */
using Microsoft.Xna.Framework;

namespace TheGameNamespace
{
    //-----------------------------------------------------------------------------
    // SettingsScreen Class
    //-----------------------------------------------------------------------------
    public class SettingsScreen : MenuScreen
    {
        //-----------------------------------------------------------------------------
        // SettingsScreen Constructor
        //-----------------------------------------------------------------------------
        public SettingsScreen() : base()
        {
            title = "Volume";
            FillInMenuItems();
            LoadBackground();
            isCancelButtonVisible = false;
            isCancelButtonEnabled = false;
        }

        //-----------------------------------------------------------------------------
        // SettingsScreen FillInMenuItems()
        //-----------------------------------------------------------------------------
        public void FillInMenuItems()
        {
            // The label doubles as the item's identity, so its format must match the strings built
            // in both handlers.
            string MusicVolumeString = "Music " + TheGame.globals.g_Defines.musicVolume.ToString();
            string GameVolumeString = "Game " + TheGame.globals.g_Defines.gameVolume.ToString();

            AddMenuItem( MusicVolumeString );
            AddMenuItem( GameVolumeString );
        }

        //-----------------------------------------------------------------------------
        // SettingsScreen HandleMenuItemSelect()
        //-----------------------------------------------------------------------------
        public override void HandleMenuItemSelect( string menuItemName )
        {
            // Any item closes the screen; the left and right handlers have already written the
            // volume changes into g_Defines.
            PlaySound( "MenuSelect" );
            DismissScreen();
        }

        //-----------------------------------------------------------------------------
        // SettingsScreen HandleMenuItemLeft()
        //-----------------------------------------------------------------------------
        public override void HandleMenuItemLeft( string menuItemName )
        {
            string MusicVolumeString = "Music " + TheGame.globals.g_Defines.musicVolume.ToString();
            string GameVolumeString = "Game " + TheGame.globals.g_Defines.gameVolume.ToString();

            // Matches only when the list shows the current value, which the rebuild after every
            // change keeps true.
            if( menuItemName == MusicVolumeString )
            {
                // Floor check: at 0 nothing changes and no sound plays; starting from 50, five
                // presses reach 0.
                if( TheGame.globals.g_Defines.musicVolume > 0 )
                {
                    PlaySound( "MenuSelect" );
                    TheGame.globals.g_Defines.musicVolume -= 10;
                    // The rebuild makes the label show the new value; without it, the next press
                    // would pass "Music 50" while the expected text is "Music 40", and nothing
                    // would match.
                    ClearMenuItems();
                    FillInMenuItems();
                }
            }
            if( menuItemName == GameVolumeString )
            {
                if( TheGame.globals.g_Defines.gameVolume > 0 )
                {
                    PlaySound( "MenuSelect" );
                    TheGame.globals.g_Defines.gameVolume -= 10;
                    ClearMenuItems();
                    FillInMenuItems();
                }
            }
        }


        //-----------------------------------------------------------------------------
        // SettingsScreen HandleMenuItemRight()
        //-----------------------------------------------------------------------------
        public override void HandleMenuItemRight( string menuItemName )
        {
            string MusicVolumeString = "Music " + TheGame.globals.g_Defines.musicVolume.ToString();
            string GameVolumeString = "Game " + TheGame.globals.g_Defines.gameVolume.ToString();

            if( menuItemName == MusicVolumeString )
            {
                // Mirrors the left handler's floor: since steps of 10 from 50 land exactly on 100,
                // no value above 100 is reached.
                if( TheGame.globals.g_Defines.musicVolume < 100 )
                {
                    PlaySound( "MenuSelect" );
                    TheGame.globals.g_Defines.musicVolume += 10;
                    ClearMenuItems();
                    FillInMenuItems();
                }
            }
            if( menuItemName == GameVolumeString )
            {
                if( TheGame.globals.g_Defines.gameVolume < 100 )
                {
                    PlaySound( "MenuSelect" );
                    TheGame.globals.g_Defines.gameVolume += 10;
                    ClearMenuItems();
                    FillInMenuItems();
                }
            }
        }


        //-----------------------------------------------------------------------------
        // SettingsScreen OnAddActiveScreen()
        //-----------------------------------------------------------------------------
        public override void OnAddActiveScreen()
        {
            // Defers entirely to the base; the list is not rebuilt here, so the labels come from
            // the last fill.
            base.OnAddActiveScreen();
        }
    }
}
