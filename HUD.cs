/*
 * Draws the in-game overlay: time remaining, lives with an icon, the current save-level name, the
 * total score and an optional white screen flash. Initialize must run before Draw, because it
 * creates the lives sprite and the 1×1 flash texture. FlashScreen starts a countdown that Update
 * reduces each frame, and Draw shows the flash while that countdown is above zero. All positions
 * come from an inner rectangle that keeps items away from the screen edges.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    public class HUD
    {

        public SpriteAnimatingObject extraLives;

        /// <summary>
        /// Seconds of flash remaining; Update never lets it go below zero.
        /// </summary>
        protected float screenFlashTimer = 0f;
        protected Texture2D screenFlashTexture;

        public HUD()
        {
        }


        public void Initialize()
        {
            extraLives = new SpriteAnimatingObject();
            extraLives.AddAnim("idle", "Textures/UI/extraLives", 1, TheGame.globals.g_Defines.animFPS, true);
            extraLives.PlayAnim("idle");

            // A 1×1 texture holding one half-transparent white pixel, stretched over a rectangle
            // to draw the flash.
            screenFlashTexture = new Texture2D(TheGame.graphics.GraphicsDevice, 1, 1);
            Color flashColor = Color.White;
            flashColor.A = 128;
            screenFlashTexture.SetData<Color>(new Color[] { flashColor });
        }

        public void Update(float updateTime)
        {
            screenFlashTimer -= updateTime;
            if (screenFlashTimer < 0)
                screenFlashTimer = 0;
        }

        public void FlashScreen()
        {
            screenFlashTimer = TheGame.globals.g_Defines.screenFlashTime;
        }

        public void Draw(SpriteBatch spriteBatch)
        {

            // The HUD is laid out for the console's title-safe area, the inner 80% of the screen.
            // On a desktop the viewport's own TitleSafeArea is the whole screen.
            Rectangle titleSafeArea = TheGame.globals.g_Viewport.Bounds;
            // Shrinks each side by a tenth of the size. For example, a 1280×720 viewport becomes
            // the rectangle (128, 72, 1024, 576).
            titleSafeArea.Inflate(-titleSafeArea.Width / 10, -titleSafeArea.Height / 10);

            Vector2 drawPos = Vector2.Zero;
            //first Time remaining
            drawPos.X = TheGame.globals.g_Viewport.Width/2;
            drawPos.Y = 50;
            String drawString;
            drawString = ((int)(TheGame.globals.g_GameMode.timeRemaining)).ToString();
            Vector2 strSize = Fonts.HudTimeFont.MeasureString(drawString);
            // Half sizes are truncated to whole pixels and used as the origin, so the text is
            // centred on drawPos.
            Vector2 strHalfSize = new Vector2((int)(strSize.X / 2), (int)(strSize.Y / 2));
            if (drawPos.Y - strSize.Y / 2 < titleSafeArea.Top)
                drawPos.Y = titleSafeArea.Top + strSize.Y / 2;
                
            spriteBatch.DrawString(Fonts.HudTimeFont, drawString, drawPos, Color.Black, 0, strHalfSize, 1.0f, SpriteEffects.None, TheGame.globals.g_DrawLayers.HUD);

            //now lives
            drawPos = Vector2.Zero;
            Vector2 extraLivesPos = Vector2.Zero;
            drawPos.X = titleSafeArea.Left;
            drawPos.X = drawPos.X + 35;
            drawPos.Y = TheGame.globals.g_Viewport.Height;
            drawPos.Y = titleSafeArea.Bottom;
            // The lives icon sits 35 pixels inside the left edge and 45 above the bottom of the
            // inner area, drawn at half scale.
            drawPos.Y = drawPos.Y - 45;
            extraLives.Draw(spriteBatch, drawPos, .5f, 0, TheGame.globals.g_DrawLayers.HUD);
            extraLivesPos = drawPos;
            drawString = (TheGame.globals.g_GameMode.lives).ToString();
            strSize = Fonts.HudScoreFont.MeasureString(drawString);
            strHalfSize.X = (int)(strSize.X / 2);
            strHalfSize.Y = (int)(strSize.Y / 2);
            drawPos.X = drawPos.X + 40;
            // The count's centre is 40 pixels right of the icon plus half the text width, so its
            // left edge starts 40 pixels right of the icon, 5 pixels lower.
            drawPos.X = drawPos.X + strSize.X / 2;
            drawPos.Y = drawPos.Y + 5;
            
            spriteBatch.DrawString(Fonts.HudScoreFont, drawString, drawPos, Color.Black, 0, strHalfSize, 1.0f, SpriteEffects.None, TheGame.globals.g_DrawLayers.HUD);

            //now save level name
            drawString = TheGame.globals.g_GameMode.saveLevelNames[TheGame.globals.g_GameMode.currentSaveLevelIndex];
            Vector2 levelNameSize = Vector2.Zero;
            levelNameSize = Fonts.DamageFont.MeasureString(drawString);
            // The level name goes above the icon by its own height plus 25 pixels; its origin is
            // zero, so extraLivesPos is its top-left corner.
            extraLivesPos.Y = extraLivesPos.Y - (levelNameSize.Y + 25);
            
            spriteBatch.DrawString(Fonts.DamageFont, drawString, extraLivesPos, Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, TheGame.globals.g_DrawLayers.HUD);

            //now total current score
            int score = TheGame.globals.g_GameMode.score + TheGame.globals.g_GameMode.totalScore;
            drawString = score.ToString();
            Vector2 scorePos = drawPos;
            strSize = Fonts.HudScoreFont.MeasureString(drawString);
            scorePos.X = TheGame.globals.g_Viewport.Width/2;
            scorePos.X = scorePos.X + TheGame.globals.g_Defines.viewableScreenWidth / 2;
            scorePos.X = titleSafeArea.Right;
            scorePos.X = scorePos.X - 40;
            // Right-aligned: the text's centre is half its width left of a point 40 pixels inside
            // the right edge of the inner area.
            scorePos.X = scorePos.X - strSize.X / 2;
            strHalfSize.X = (int)(strSize.X / 2);
            strHalfSize.Y = (int)(strSize.Y / 2);
            spriteBatch.DrawString(Fonts.HudScoreFont, drawString, scorePos, Color.Black, 0, strHalfSize, 1.0f, SpriteEffects.None, TheGame.globals.g_DrawLayers.HUD);

            //finally screen flash
            if (screenFlashTimer > 0f)
            {
                Rectangle screenFlashRect = new Rectangle();
                screenFlashRect = Rectangle.Empty;
                // The flash rectangle is viewableScreenWidth wide, centred horizontally, and
                // covers the full viewport height.
                screenFlashRect.X = TheGame.globals.g_Viewport.Width/2;
                screenFlashRect.X -= TheGame.globals.g_Defines.viewableScreenWidth/2;
                screenFlashRect.Width = TheGame.globals.g_Defines.viewableScreenWidth;
                screenFlashRect.Y = 0;
                screenFlashRect.Height = TheGame.globals.g_Viewport.Height;
                Color flashColor = Color.White;
                flashColor.A = (byte)(128f * (1f - ((TheGame.globals.g_Defines.screenFlashTime - screenFlashTimer))));
                Console.WriteLine("Alpha is {0}", flashColor.A);
                flashColor.A = 128;
                // Drawn with alpha 128 for as long as the timer is positive.
                spriteBatch.Draw(screenFlashTexture, screenFlashRect, flashColor);
            }
        }

    }
}
