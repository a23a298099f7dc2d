/*
 * Volume menu with one item each for music and game volume, whose labels carry the current value,
 * e.g. "Music 50". Left and Right step the matching value by 10 within 0 to 100 and rebuild the
 * items so the labels stay current, and selecting either item closes the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace
{
    public class SettingsScreen : MenuScreen
    {
        public SettingsScreen()
            : base()
        {
            title = "Volume";

            FillInMenuItems();
            LoadBackground();
            isCancelButtonVisible = false;
            isCancelButtonEnabled = false;
        }

        public void FillInMenuItems()
        {
            string musicString = "Music " + TheGame.globals.g_Defines.musicVolume.ToString();
            string gameString = "Game " + TheGame.globals.g_Defines.gameVolume.ToString();

            AddMenuItem(musicString);
            AddMenuItem(gameString);

        }

        public override void HandleMenuItemSelect(string menuItemName)
        {
            PlaySound("MenuSelect");
            DismissScreen();
        }

        public override void HandleMenuItemLeft(string menuItemName)
        {
            // The selected item is matched by rebuilding the labels from the current values, so
            // these strings must be built the same way as in FillInMenuItems. Example: musicVolume
            // 50 matches "Music 50", and Left makes it 40 and the item becomes "Music 40".
            string musicString = "Music " + TheGame.globals.g_Defines.musicVolume.ToString();
            string gameString = "Game " + TheGame.globals.g_Defines.gameVolume.ToString();

            if (menuItemName == musicString && TheGame.globals.g_Defines.musicVolume > 0)
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Defines.musicVolume -= 10;
                ClearMenuItems();
                FillInMenuItems();
                // Music volume is pushed to MediaPlayer at once; game volume is only read when
                // AudioManager creates its next sound instance.
                TheGame.globals.g_Audio.UpdateMusicVolume();
            }
            if (menuItemName == gameString && TheGame.globals.g_Defines.gameVolume > 0)
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Defines.gameVolume -= 10;
                ClearMenuItems();
                FillInMenuItems();
               
            }

        }

        public override void HandleMenuItemRight(string menuItemName)
        {
            string musicString = "Music " + TheGame.globals.g_Defines.musicVolume.ToString();
            string gameString = "Game " + TheGame.globals.g_Defines.gameVolume.ToString();

            // Raising stops once the value reaches 100, mirroring the greater-than-zero guard on
            // Left.
            if (menuItemName == musicString && TheGame.globals.g_Defines.musicVolume < 100)
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Defines.musicVolume += 10;
                ClearMenuItems();
                FillInMenuItems();
                TheGame.globals.g_Audio.UpdateMusicVolume();
            }
            if (menuItemName == gameString && TheGame.globals.g_Defines.gameVolume < 100)
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Defines.gameVolume += 10;
                ClearMenuItems();
                FillInMenuItems();
            }

        }

        public override void OnAddActiveScreen()
        {
            base.OnAddActiveScreen();

        }
    }
}
