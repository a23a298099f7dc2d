/*
 * Shows a single how-to-play picture through the menu framework with no items, and closes on
 * either cancel or confirm input.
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
    public class HowToPlayScreen : MenuScreen {

        /// <summary>
        /// Cancel stays enabled but hidden, so B or Escape still closes the screen without a cancel
        /// icon being drawn.
        /// </summary>
        public HowToPlayScreen()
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

            // One texture is used whatever the trial mode. OnAddActiveScreen still reloads it on
            // each activation, after the base has reset the selection.
            background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/HowToPlay");
        }

        /// <summary>
        /// Overrides MenuScreen.Update without calling it, so arrow input does nothing. The cancel
        /// check runs first and returns, so A and B pressed together only play the cancel sound.
        /// </summary>
        public override void Update(float updateTime) {
            if (isCancelButtonEnabled) {
                if (TheGame.IsNewButtonPress(Buttons.B) || TheGame.IsNewKeyPress(Keys.Escape)) {
                    PlaySound("MenuCancel");

                    DismissScreen();
                    return;
                }
            }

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
