/*
 * Final screen shown after winning the game: it has no menu items and no cancel button, draws the
 * total score over its background, and returns to the main menu when A or Enter is newly pressed
 * while the OK button is enabled.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    public class EndGameVictoryScreen : MenuScreen
    {
        public EndGameVictoryScreen()
            : base()
        {
            title = "";

            FillInMenuItems();
            LoadBackground();
            isCancelButtonVisible = false;
            isCancelButtonEnabled = false;
        }

        public void FillInMenuItems()
        {

        }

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
            background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/EndGameVictoryScreen");
        }

        public override void Update(float updateTime)
        {
            // The base Update is not called, so this OK check is the only input handled here;
            // ToMainMenu runs before this screen dismisses itself.
            if (isOKButtonEnabled == true)
            {
                if (TheGame.IsNewButtonPress(Buttons.A) || TheGame.IsNewKeyPress(Keys.Enter))
                {
                    PlaySound("MenuSelect");
                    TheGame.globals.g_Screens.ToMainMenu();
                    DismissScreen();
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, float depth)
        {
            base.Draw(spriteBatch, depth);
            

            Vector2 pos = Vector2.Zero;
            // Puts the text 365 pixels below the top of the background when the background is
            // centred on the viewport, with the score value one 50-pixel line under its label;
            // depth is offset by half a ScreenIncrement from the screen's own.
            pos.X = TheGame.globals.g_Viewport.Width / 2;
            pos.Y = TheGame.globals.g_Viewport.Height / 2;
            pos.Y -= background.Height / 2;
            pos.Y += 365;
            depth -= TheGame.globals.g_DrawLayers.ScreenIncrement / 2;

            String scoreString = "Final Score:";
            DrawCenteredString(spriteBatch, scoreString, pos, Fonts.MenuItemFont, depth);
            pos.Y += 50;
            scoreString = (TheGame.globals.g_GameMode.totalScore).ToString();
            DrawCenteredString(spriteBatch, scoreString, pos, Fonts.MenuItemFont, depth);
        }

        public override void OnAddActiveScreen()
        {
            base.OnAddActiveScreen();

        }
    }
}
