/*
 * A pause menu that freezes game audio while shown and leads to controls, volume, credits,
 * purchase, restart or quit. Activation pauses music and game sounds. Leaving by cancel or Resume
 * Game resumes both, while Restart Level and Quit Level stop them instead and hand off to the
 * screen manager. Controls, Volume, Credits and Purchase push another screen on top without
 * dismissing this one. The item list is rebuilt on activation, on reactivation and on every
 * Update, so it follows the current game mode and trial state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace TheGameNamespace
{
    public class PauseScreen : MenuScreen
    {
        public PauseScreen()
        {
            title = "Pause";
            FillInMenuItems();
            LoadBackground();
        }

        public void FillInMenuItems()
        {
            AddMenuItem("Resume Game");
            AddMenuItem("Controls");
            AddMenuItem("Volume");
            AddMenuItem("Credits");

            // Restart Level is left out in Hard, Nightmare and Survival modes.
            if (TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Hard
                && TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Nightmare
                && TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Survival)
            {
                AddMenuItem("Restart Level");
            }

	        // Purchase appears only while the game runs in trial mode. Because Update rebuilds the
	        // list each frame, the item disappears as soon as the trial flag clears.
	        if (Guide.IsTrialMode)
            {
		        AddMenuItem("Purchase");
	        }
            AddMenuItem("Quit Level");
        }

        /// <summary>
        /// Cancel leaves the pause menu, so it undoes the audio pause made in OnAddActiveScreen,
        /// the same way Resume Game does.
        /// </summary>
        public override void HandleCancelNotify()
        {
            TheGame.globals.g_Audio.PauseResumeGameSounds(true);
            TheGame.globals.g_Audio.ResumeMusic();
        }

        //virtual
        public override void HandleMenuItemSelect(string menuItemName)
        {
            if (menuItemName == "Resume Game")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Audio.PauseResumeGameSounds(true);
                TheGame.globals.g_Audio.ResumeMusic();
                DismissScreen();
            }
	        else if (menuItemName == "Purchase")
            {
                PlaySound("MenuSelect");
		        TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Purchase);
	        }
            else if (menuItemName == "Restart Level")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Audio.StopMusic();
                TheGame.globals.g_Audio.StopGameSounds();
                TheGame.globals.g_Screens.RestartLevel();
                DismissScreen();
            }
            else if (menuItemName == "Quit Level")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Audio.StopMusic();
                TheGame.globals.g_Audio.StopGameSounds();
                TheGame.globals.g_Screens.ToMainMenu();
                DismissScreen();
            }

            // These are plain ifs rather than else-ifs, but each item name matches at most one
            // branch, so only one action runs per selection.
            if (menuItemName == "Controls")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Controls);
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
        }

        public override void HandleMenuItemLeft(string menuItemName)
        {
        }

        public override void HandleMenuItemRight(string menuItemName)
        {
        }

        public override void OnAddActiveScreen()
        {
            TheGame.globals.g_Audio.PauseMusic();
            TheGame.globals.g_Audio.PauseResumeGameSounds(false);
            PlaySound("MenuSelect");

            ClearMenuItems();
            FillInMenuItems();
            LoadBackground();
            base.OnAddActiveScreen();
        }

        public override void OnScreenReactivate()
        {
            ClearMenuItems();
            FillInMenuItems();
            LoadBackground();
        }

        /// <summary>
        /// Rebuilds the items before the base update handles input, so any selection acts on the
        /// current list.
        /// </summary>
        public override void Update(float updateTime)
        {
            ClearMenuItems();
            FillInMenuItems();
            base.Update(updateTime);
        }
    }
}
