/*
 * Shows a full-screen controls picture through the menu framework with no menu items, and closes
 * on either cancel or confirm input.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace {
    public class ControlsScreen : MenuScreen {

        /// <summary>
        /// The empty item list is filled before LoadBackground, keeping the base order, though this
        /// override ignores the item count. The cancel icon is hidden but cancel stays enabled, so
        /// B or Escape still closes the screen.
        /// </summary>
        public ControlsScreen()
            : base() {

            title = "";
            FillInMenuItems();
           
            LoadBackground();
            isCancelButtonVisible = false;
            isCancelButtonEnabled = true;
        }

        public void FillInMenuItems() {
        }

        public override void HandleMenuItemSelect(String menuItemName) {

        }

        public override void HandleMenuItemLeft(String menuItemName) {

        }

        public override void HandleMenuItemRight(String menuItemName) {

        }

        public override void LoadBackground() {

            // Guide.IsTrialMode picks the trial variant of the picture; OnAddActiveScreen reloads
            // it so each activation reflects the current mode.
            if (Guide.IsTrialMode)
                background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/ControlsTrial0");
            else
                background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/Controls0");
     
            
        }

        /// <summary>
        /// Replaces MenuScreen.Update entirely, with no item navigation and no base.Update call.
        /// Cancel is checked first and returns, so one frame never plays both sounds.
        /// </summary>
        public override void Update(float updateTime) {
            if (isCancelButtonEnabled) {
                if (TheGame.IsNewButtonPress(Buttons.B) || TheGame.IsNewKeyPress(Keys.Escape)) {
                    PlaySound("MenuCancel");

                    DismissScreen();
                    return; 
                }
            }

            // isOKButtonEnabled stays true from the MenuScreen constructor, so A or Enter also
            // dismisses the screen.
            if (isOKButtonEnabled) {
                if (TheGame.IsNewButtonPress(Buttons.A) || TheGame.IsNewKeyPress(Keys.Enter)) {
                    PlaySound("MenuSelect");
                    DismissScreen();
                }
            }

        }

        public override void OnAddActiveScreen() {
            base.OnAddActiveScreen();
            LoadBackground();
          
        }

    }
}
