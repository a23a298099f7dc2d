/*
 * Shows the mode menu, with each of its seven items paired to an info text drawn in a box beside
 * the menu. Choosing one of the five plain modes stores the game type in the shared game mode
 * object and pushes the level select screen. Choosing ASCII Kicker or Survival instead pushes the
 * purchase screen in trial mode, or otherwise tears down the menu screens and starts the game
 * directly. The menu items and infoStrings are parallel lists, so currentMenuItem indexes both,
 * and the constructor must fill infoStrings before any Draw.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace
{
    public class DifficultySelectScreen : MenuScreen
    {
        /// <summary>
        /// Box texture drawn to the right of the menu background; it is loaded once in the
        /// constructor and not reloaded when the screen is pushed again.
        /// </summary>
        public Texture2D infoBackground;
        /// <summary>
        /// One description per menu item, in the same order as FillInMenuItems, indexed by
        /// currentMenuItem in Draw.
        /// </summary>
        public List<string> infoStrings;

        public DifficultySelectScreen()
        {
            title = "Mode";

            FillInMenuItems();
            LoadBackground();

            isCancelButtonVisible = true;
            isCancelButtonEnabled = true;

            // Index 1 is Normal, so the menu opens with Normal highlighted and its info text
            // shown.
            currentMenuItem = 1;

            LoadInfoBackground();
            FillInInfoStrings();
        }

        protected void TearDownScreens()
        {
            // Pushes the game screen and removes the start and main menu screens; only the two
            // modes that skip level select use this.
            TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Game);
            TheGame.globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.Start);
            TheGame.globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.MainMenu);
        }

        /// <summary>
        /// Add the basic menu items
        /// </summary>
        public void FillInMenuItems()
        {
            // Order matters: it must match infoStrings entry for entry, and HandleMenuItemSelect
            // compares against these exact labels.
            AddMenuItem("Easy");
            AddMenuItem("Normal");
            AddMenuItem("Hard");
            AddMenuItem("ASCII Kicker");
            AddMenuItem("No Bomb");
            AddMenuItem("Bomb Only");
            AddMenuItem("Survival");
        }

        public void FillInInfoStrings()
        {
            infoStrings = new List<string>();

            infoStrings.Add("5 Lives.\nEnemy attacks\ndo 1/2 damage.\nLong timer.");
            infoStrings.Add("3 Lives.\nNormal timer.");
            infoStrings.Add("1 Life.\nNo level restart.\nShort timer.");
            infoStrings.Add("Hard rules.\nNo level select.\nNo mercy.");
            infoStrings.Add("3 Lives.\nNormal timer.\nCannot use bomb.\n");
            infoStrings.Add("3 Lives.\nNormal timer.\nCannot use gun.\n");
            infoStrings.Add("Survive 30 waves of\ninvincible enemies.\nScore 100/wave\n& 10/enemy bullet\ndestroyed.");
        }

        /// <summary>
        /// The mode was selected so call start on the gamemode object.
        /// </summary>
        /// <param name="menuItemName"></param>
        public override void HandleMenuItemSelect(string menuItemName)
        {
            // Each branch matches one label from FillInMenuItems exactly; a name that matches none
            // falls through every branch and does nothing.
            if (menuItemName == "Easy")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_GameMode.currentGameType = GameMode.GameType.Easy;
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.LevelSelect);
            }
            if (menuItemName == "Normal")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_GameMode.currentGameType = GameMode.GameType.Normal;
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.LevelSelect);
            }
            if (menuItemName == "Hard")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_GameMode.currentGameType = GameMode.GameType.Hard;
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.LevelSelect);
            }
            if (menuItemName == "ASCII Kicker")
            {
                PlaySound("MenuSelect");

                // Check to make sure not in trial mode
                if (Guide.IsTrialMode)
                {
                    // In a trial build these modes go to the purchase screen and never reach
                    // StartGame.
                    TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Purchase);
                    return;
                }

                // Unlike the plain modes, this starts play directly: the screen stack is rebuilt,
                // this screen is dismissed, the tank's rotation is zeroed, and StartGame is called
                // with the Nightmare type at the campaign start index.
                TearDownScreens();
                DismissScreen();
                TheGame.playerTank.rotation = 0.0f;
                TheGame.globals.g_GameMode.StartGame(GameMode.GameType.Nightmare, TheGame.globals.g_GameMode.campaignStartIndex);
            }

            if (menuItemName == "No Bomb")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_GameMode.currentGameType = GameMode.GameType.NoBomb;
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.LevelSelect);
            }

            if (menuItemName == "Bomb Only")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_GameMode.currentGameType = GameMode.GameType.BombOnly;
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.LevelSelect);
            }


            if (menuItemName == "Survival")
            {
                PlaySound("MenuSelect");

                // Check to make sure not in trial mode
                if (Guide.IsTrialMode)
                {
                    TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Purchase);
                    return;
                }

                TearDownScreens();
                DismissScreen();
                TheGame.playerTank.rotation = 0.0f;
                // Survival starts from survivalStartIndex rather than campaignStartIndex.
                TheGame.globals.g_GameMode.StartGame(GameMode.GameType.Survival, TheGame.globals.g_GameMode.survivalStartIndex);
            }
        }


        /// <summary>
        /// You can never go back
        /// </summary>
        /// <param name="menuItemName"></param>
        public override void HandleMenuItemLeft(string menuItemName)
        {
        }
        /// <summary>
        /// You can never go back
        /// </summary>
        /// <param name="menuItemName"></param>
        public override void HandleMenuItemRight(string menuItemName)
        {
        }

        /// <summary>
        /// Sets visibility back to false.
        /// </summary>
        public override void DismissScreen()
        {
            base.DismissScreen();
        }

        /// <summary>
        /// Draw some extra stuff outside of the standard background view.
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="depth"></param>
        public override void Draw(SpriteBatch spriteBatch, float depth)
        {
            base.Draw(spriteBatch, depth);

            // The base menu is always drawn, but the info box only while this screen is the active
            // one, so a level select or purchase screen pushed on top hides it.
            if (TheGame.globals.g_Screens.GetActiveScreen() != GetType())
                return;

            // The box sits just right of the centered menu background, with the same top edge.
            // With a 1280x720 viewport and an 800x600 background, X is (1280 - 800) / 2 + 800 =
            // 1040 and Y is (720 - 600) / 2 = 60.
            Vector2 pos = Vector2.Zero;

            // Draw the info background
            pos.X = TheGame.globals.g_Viewport.Width;
            pos.X -= background.Width;
            pos.X /= 2;
            pos.Y = TheGame.globals.g_Viewport.Height;
            pos.Y -= background.Height;
            pos.Y /= 2;
            pos.X += background.Width;
            // Source rectangle at the origin covering the whole info texture.
            Rectangle srcRect = Rectangle.Empty;
            srcRect.Width = infoBackground.Width;
            srcRect.Height = infoBackground.Height;

            spriteBatch.Draw(infoBackground, pos, srcRect, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, depth);

            // Draw the info string
            Vector2 stringPos = Vector2.Zero;
            // Text is inset 20 pixels right and 15 down from the box's top-left corner; in the
            // example above it lands at (1060, 75).
            stringPos.X = pos.X;
            stringPos.X += 20.0f;
            stringPos.Y = TheGame.globals.g_Viewport.Height / 2;
            stringPos.Y -= background.Height / 2;
            stringPos.Y += 15.0f;

            // Moves the text half a screen increment off the box's depth so the two do not share a
            // layer.
            depth -= TheGame.globals.g_DrawLayers.ScreenIncrement / 2.0f;
            // currentMenuItem must stay within the seven infoStrings entries.
            spriteBatch.DrawString(Fonts.HudScoreFont, infoStrings[currentMenuItem], stringPos, Color.Black, 0.0f,
                Vector2.Zero, 1.0f, SpriteEffects.None, depth);
        }

        /// <summary>
        /// So we can reload the background if changed from the settings screen.
        /// </summary>
        public override void OnAddActiveScreen()
        {
            // Items and background are rebuilt on every push so they reflect any settings change.
            // The selection is set after the base call, so the screen always reopens on Normal
            // whatever the base does.
            ClearMenuItems();
            FillInMenuItems();
            LoadBackground();

            base.OnAddActiveScreen();

            currentMenuItem = 1;
        }

        public void LoadInfoBackground()
        {
            // Load the texture.
            infoBackground = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/info box");
        }
    }
}
