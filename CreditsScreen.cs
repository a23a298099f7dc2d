/*
 * Shows a full-screen credits image with no menu items and closes on a cancel or confirm press.
 * The constructor loads the background and keeps the cancel button working while hidden. Update
 * replaces the menu's input handling with its own checks for B/Escape and A/Enter, each of which
 * plays a sound and dismisses the screen.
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
    public class CreditsScreen : MenuScreen
    {
        public CreditsScreen()
        {
            // An empty title leaves only the credits image on screen.
            title = "";
            FillInMenuItems();
            LoadBackground();

            isCancelButtonVisible = false;
            isCancelButtonEnabled = true;
        }

        public void FillInMenuItems()
        {
        }

        //virtual
        public override void HandleMenuItemSelect(string menuItemName)
        {
        }

        public override void HandleMenuItemLeft(string menuItemName)
        {

        }

        public override void HandleMenuItemRight(string menuItemName)
        {
        }

        public override void LoadBackground()
        {
            background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/Credits0");
        }

        /// <summary>
        /// Does not call base.Update, so the inherited menu navigation never runs on this screen.
        /// The method returns right after dismissing, so a confirm press in the same frame is not
        /// also handled.
        /// </summary>
        public override void Update(float updateTime)
        {
            if (isCancelButtonEnabled)
            {
                if (TheGame.IsNewButtonPress(Buttons.B) || TheGame.IsNewKeyPress(Keys.Escape))
                {
                    PlaySound("MenuCancel");
                    DismissScreen();
                    return;
                }
            }

            if (isOKButtonEnabled)
            {
                if (TheGame.IsNewButtonPress(Buttons.A) || TheGame.IsNewKeyPress(Keys.Enter))
                {
                    PlaySound("MenuSelect");
                    DismissScreen();
                    return;
                }
            }
        }

        public override void OnAddActiveScreen()
        {
            base.OnAddActiveScreen();
        }
    }
}
