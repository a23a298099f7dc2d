/*
 * Provides a centred, vertical text menu with a highlight bar and optional OK and Cancel prompts,
 * built from string items and driven by new gamepad or key presses. Subclasses add items, pick a
 * background in LoadBackground and react by item name through the HandleMenuItem hooks. Update
 * moves a wrapping selection index and calls those hooks, and Draw lays everything out from the
 * viewport centre and the background size. OnAddActiveScreen resets the selection, and
 * DismissScreen removes the screen through the screen manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace {
    public class MenuScreen : Screen {
        public int itemRowHeight = 45;	//for non-scaled getstart, must -3 for bar 13 screen offset
        /// <summary>
        /// Index into menuItems of the highlighted row; Update wraps it at both ends and Draw
        /// places the highlight from it.
        /// </summary>
        public int currentMenuItem;

        public Texture2D background;
        public Texture2D OKButton;
        public Texture2D CancelButton;
        public Texture2D itemSelect;

        public String title;

        /// <summary>
        /// isCancelButtonEnabled controls whether B or Escape dismisses the screen, while
        /// isCancelButtonVisible only controls drawing of the Cancel prompt, so the two can differ.
        /// isOKButtonEnabled gates both A/Enter selection and the OK prompt.
        /// </summary>
        public bool isCancelButtonEnabled;
        public bool isOKButtonEnabled;
        public bool isCancelButtonVisible;

        /// <summary>
        /// Item names are both the drawn text and the key passed to the handle hooks, so duplicate
        /// names are indistinguishable to a handler.
        /// </summary>
        public List<String> menuItems;

        /// <summary>
        /// The background is not loaded here, so each subclass constructor must call
        /// LoadBackground. Draw and GetStartItemRowY read background.
        /// </summary>
        public MenuScreen()
            : base() {

            OKButton = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/AButton0");
            CancelButton = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/BButton0");
            itemSelect = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/MenuSelect0");

            isOKButtonEnabled = true;
            isCancelButtonEnabled = true;
            isCancelButtonVisible = true;

            menuItems = new List<String>();
        }

        /// <summary>
        /// Maps item count to artwork: 5–6 items use the six-line art and 7–8 the eight-line art.
        /// Four items, any count below four and any count above eight use the four-line art, so 9
        /// items fall back to four lines.
        /// </summary>
        public virtual void LoadBackground() {
            switch (menuItems.Count)
            { //get the right background for the number of menu items
                case 4:
                    background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/menu4line0");
                    break;
                case 5:
                case 6:
                    background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/menu6line0");
                    break;
                case 7:
                case 8:
                    background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/menu8line0");
                    break;
                default:
                    background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/menu4line0");
                    break;
            }
        }

        /// <summary>
        /// Recreates the list if it has been set to null, then appends without a duplicate check.
        /// </summary>
        public void AddMenuItem(String itemName) {
            if (menuItems == null) {
                menuItems = new List<string>();
            }
            menuItems.Add(itemName);
        }

        protected void ClearMenuItems() {
            menuItems.Clear();
        }

        public virtual void HandleMenuItemSelect(String menuItemName) {
        }

        public virtual void HandleMenuItemLeft(String menuItemName) {
        }

        public virtual void HandleMenuItemRight(String menuItemName) {
        }

        public virtual void HandleCancelNotify() {
        }

        /// <summary>
        /// Input is handled in a fixed order: cancel, then up, down, left, right and select, all
        /// using new-press tests so a held button acts once. Cancel returns early, skipping
        /// navigation and base.Update.
        /// </summary>
        public override void Update(float updateTime) {
            if (isCancelButtonEnabled) {
                if (TheGame.IsNewButtonPress(Buttons.B) ||
                     TheGame.IsNewKeyPress(Keys.Escape)) {
                    // HandleCancelNotify runs before the sound and the removal, so a subclass sees
                    // the screen while it is still active.
                    HandleCancelNotify();
                    PlaySound("MenuCancel");
                    DismissScreen();
                    return;
                }
            }

            if (TheGame.IsNewButtonPress(Buttons.DPadUp) ||
                TheGame.IsNewButtonPress(Buttons.LeftThumbstickUp) ||
                TheGame.IsNewKeyPress(Keys.Up)) {
                PlaySound("MenuItem");
                currentMenuItem--;
                // Moving up from row 0 wraps to the last row; with 5 items it goes to 4.
                if (currentMenuItem < 0) {
                    currentMenuItem = menuItems.Count - 1; //wrap to the back
                }
            }
            if (TheGame.IsNewButtonPress(Buttons.DPadDown) ||
                TheGame.IsNewButtonPress(Buttons.LeftThumbstickDown) ||
                TheGame.IsNewKeyPress(Keys.Down)) {
                PlaySound("MenuItem");
                currentMenuItem++;
                // Moving down past the last row wraps to 0. Up and down in the same frame cancel
                // out but play the sound twice.
                if (currentMenuItem == menuItems.Count) {
                    currentMenuItem = 0;    //wrap to zero
                }
            }
            if (TheGame.IsNewButtonPress(Buttons.DPadLeft) ||
                TheGame.IsNewButtonPress(Buttons.LeftThumbstickLeft) ||
                TheGame.IsNewKeyPress(Keys.Left)) {
                // Left and right pass the highlighted name, so a subclass can change a setting in
                // place without moving the selection. No sound is played here.
                HandleMenuItemLeft(menuItems[currentMenuItem]);
            }
            if (TheGame.IsNewButtonPress(Buttons.DPadRight) ||
                TheGame.IsNewButtonPress(Buttons.LeftThumbstickRight) ||
                TheGame.IsNewKeyPress(Keys.Right)) {
                HandleMenuItemRight(menuItems[currentMenuItem]);
            }
            if (isOKButtonEnabled) {
                if (TheGame.IsNewButtonPress(Buttons.A) ||
                     TheGame.IsNewKeyPress(Keys.Enter)) {
                    HandleMenuItemSelect(menuItems[currentMenuItem]);
                }
            }
            base.Update(updateTime);
        }

        /// <summary>
        /// Centres text on drawPos by subtracting half its measured size: a 100×30 string at
        /// (640,300) is drawn from (590,285). The text is always drawn in black.
        /// </summary>
        public void DrawCenteredString(SpriteBatch spriteBatch, String drawString, Vector2 drawPos, SpriteFont stringFont, float depth) {
            Vector2 stringSize = Vector2.Zero;

            stringSize = stringFont.MeasureString(drawString);
            stringSize.X /= 2;
            stringSize.Y /= 2;
            drawPos -= stringSize;
            spriteBatch.DrawString(stringFont, drawString, drawPos, Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
        }
        /// <summary>
        /// Row of the first item: the background's top edge plus three row heights, using integer
        /// division. A 720-high viewport and a 400-high background give 360-200+135=295.
        /// </summary>
        public int GetStartItemRowY() {
            int startRow = (TheGame.globals.g_Viewport.Height / 2);
            startRow -= ((background.Height / 2));
            startRow += (3 * itemRowHeight);
            return startRow;
        }

        /// <summary>
        /// The background is drawn centred at the passed depth. Everything after it uses a depth
        /// half a ScreenIncrement lower, and items step down by itemRowHeight from
        /// GetStartItemRowY.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, float depth) {

            Rectangle rect;
            Rectangle textureRect;
            Vector2 drawPos = Vector2.Zero;

            drawPos.X = TheGame.globals.g_Viewport.Width - background.Width;
            drawPos.X /= 2;
            drawPos.Y = TheGame.globals.g_Viewport.Height - background.Height;
            drawPos.Y /= 2;
            textureRect = Rectangle.Empty;
            textureRect.Width = background.Width;
            textureRect.Height = background.Height;

            spriteBatch.Draw(background, drawPos, textureRect, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, depth);

            Vector2 itemPos = Vector2.Zero;
            itemPos.X = (TheGame.globals.g_Viewport.Width / 2);
            itemPos.Y = (TheGame.globals.g_Viewport.Height / 2);
            itemPos.Y -= (background.Height / 2);
            itemPos.Y += itemRowHeight;
            depth -= TheGame.globals.g_DrawLayers.ScreenIncrement / 2;
            DrawCenteredString(spriteBatch, title, itemPos, Fonts.HudTimeFont, depth);

            itemPos.Y = GetStartItemRowY();

            for (int i = 0; i < menuItems.Count; i++) {
                DrawCenteredString(spriteBatch, menuItems[i], itemPos, Fonts.MenuItemFont, depth);
                itemPos.Y += itemRowHeight;
            }

            Rectangle selectRect;
            // The highlight is centred on the selected row, matching the row centres used by
            // DrawCenteredString. It is skipped when there are no items.
            if (menuItems.Count > 0) {
                drawPos.X = (TheGame.globals.g_Viewport.Width / 2);
                drawPos.Y = GetStartItemRowY();
                drawPos.Y += (currentMenuItem * itemRowHeight);

                selectRect = Rectangle.Empty;
                selectRect.Width = itemSelect.Width;
                selectRect.Height = itemSelect.Height;

                drawPos.X -= (itemSelect.Width / 2);
                drawPos.Y -= (itemSelect.Height / 2);
                spriteBatch.Draw(itemSelect, drawPos, selectRect, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, depth);
            }

            Vector2 buttonStringSize = Vector2.Zero;
            Vector2 buttonPos = Vector2.Zero;
            // The OK text is right-aligned 30 pixels inside the background's right edge, on the
            // row one itemRowHeight above its bottom. The button icon is centred 20 pixels left of
            // the text's left edge and vertically centred on that row.
            if (isOKButtonEnabled) {
                String buttonString = "OK";
                //draw the ok button in the bottom-right corner
                buttonPos.Y = (TheGame.globals.g_Viewport.Height / 2);
                buttonPos.Y += (background.Height / 2);
                buttonPos.Y -= itemRowHeight;

                buttonPos.X = (TheGame.globals.g_Viewport.Width / 2);
                buttonPos.X += (background.Width / 2);
                buttonPos.X -= 30;

                buttonStringSize = Fonts.MenuItemFont.MeasureString(buttonString);
                buttonPos.X -= (buttonStringSize.X / 2);
                DrawCenteredString(spriteBatch, buttonString, buttonPos, Fonts.MenuItemFont, depth);

                buttonPos.X -= buttonStringSize.X / 2;
                buttonPos.X -= 20;
                buttonPos.X -= (OKButton.Width / 2);
                buttonPos.Y -= (OKButton.Height / 2);

                rect = Rectangle.Empty;
                rect.Width = OKButton.Width;
                rect.Height = OKButton.Height;
                spriteBatch.Draw(OKButton, buttonPos, rect, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, depth);
            }

            // Mirrors the OK layout: the Cancel icon is centred 30 pixels inside the background's
            // left edge, and the text starts 20 pixels right of the icon's centre.
            if (isCancelButtonVisible) {
                String buttonString = "Cancel";

                buttonPos.Y = (TheGame.globals.g_Viewport.Height / 2);
                buttonPos.Y += (background.Height / 2);
                buttonPos.Y -= itemRowHeight;

                buttonPos.X = (TheGame.globals.g_Viewport.Width / 2);
                buttonPos.X -= (background.Width / 2);
                buttonPos.X += 30;
                buttonPos.X -= (CancelButton.Width / 2);
                buttonPos.Y -= (CancelButton.Height / 2);

                rect = Rectangle.Empty;
                rect.Width = CancelButton.Width;
                rect.Height = CancelButton.Height;
                spriteBatch.Draw(CancelButton, buttonPos, rect, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, depth);

                buttonPos.X += CancelButton.Width / 2;
                buttonPos.X += 20;

                buttonPos.Y = (TheGame.globals.g_Viewport.Height / 2);
                buttonPos.Y += (background.Height / 2);
                buttonPos.Y -= itemRowHeight;

                buttonStringSize = Fonts.MenuItemFont.MeasureString(buttonString);
                buttonPos.X += (buttonStringSize.X / 2);
                DrawCenteredString(spriteBatch, buttonString, buttonPos, Fonts.MenuItemFont, depth);
            }
            base.Draw(spriteBatch, depth);
        }

        /// <summary>
        /// Every activation starts with the first item highlighted; the overrides in ControlsScreen
        /// and HowToPlayScreen call this before reloading their background.
        /// </summary>
        public override void OnAddActiveScreen() {
            //clear out state
            currentMenuItem = 0;
            base.OnAddActiveScreen();
        }

        /// <summary>
        /// Removes by the ScreenManager.ScreenType from Screen.GetType, which hides object.GetType,
        /// not by the runtime class.
        /// </summary>
        public virtual void DismissScreen() {
            TheGame.globals.g_Screens.RemoveActiveScreen(GetType());
        }
    }
}
