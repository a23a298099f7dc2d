/*
 * Draws the in-game overlay: the time remaining at top centre, the extra-lives icon and count at
 * lower left, the combined score at lower right, and a translucent white flash. Horizontal
 * placement is tied to a column viewableScreenWidth wide centred in the viewport, and vertical
 * placement to the title safe area. Initialize must run before Draw because it builds the lives
 * sprite and the 1x1 flash texture. FlashScreen starts a timer that Update counts down, and Draw
 * shows the flash while that timer is positive.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    //-----------------------------------------------------------------------------
    // HUD Class
    //-----------------------------------------------------------------------------
    public class HUD
    {
        public SpriteAnimatingObject        extraLives;


        /// <summary>
        /// Seconds of flash left; 0 means no flash.
        /// </summary>
        protected float screenFlashTimer;
        protected Texture2D screenFlashTexture;

        //-----------------------------------------------------------------------------
        // HUD Constructor
        //-----------------------------------------------------------------------------
        public HUD()
        {
        }

        //-----------------------------------------------------------------------------
        // HUD Initialize()
        //-----------------------------------------------------------------------------
        public void Initialize()
        {
            extraLives = new SpriteAnimatingObject();
            extraLives.AddAnim( "idle", "Textures/UI/extraLives", 1, TheGame.globals.g_Defines.animFPS, true );
            extraLives.PlayAnim( "idle" );

            // A single half-transparent white pixel, which Draw stretches over a rectangle.
            screenFlashTexture = new Texture2D( TheGame.graphics.GraphicsDevice, 1, 1 );
            Color tmpColor = Color.White;
            tmpColor.A = 128;
            screenFlashTexture.SetData<Color>( new Color[] { tmpColor } );
        }

        //-----------------------------------------------------------------------------
        // HUD Update()
        //-----------------------------------------------------------------------------
        public void Update( float updateTime )
        {
            screenFlashTimer -= updateTime;
            // Clamped at zero so the timer never goes negative between flashes.
            if( screenFlashTimer < 0.0f )
                screenFlashTimer = 0.0f;
        }

        public void FlashScreen()
        {
            screenFlashTimer = TheGame.globals.g_Defines.screenFlashTime;
        }

        //-----------------------------------------------------------------------------
        // HUD Draw()
        //-----------------------------------------------------------------------------
        public void Draw( SpriteBatch spriteBatch )
        {
            Vector2 topCenterPos = Vector2.Zero;
            // Integer division: a 1280-wide viewport gives x 640.
            topCenterPos.X = TheGame.globals.g_Viewport.Width / 2;
            topCenterPos.Y = 50;

            string tmpString;
            tmpString = ((int)TheGame.globals.g_GameMode.timeRemaining).ToString();
            Vector2 stringDims = Fonts.HudTimeFont.MeasureString( tmpString );
            // Origin at half the text size, truncated to whole numbers, so the draw position
            // becomes the text's centre.
            Vector2 tmpVec2 = new Vector2(
                (int)stringDims.X / 2,
                (int)stringDims.Y / 2
            );
            // If the text's top edge would sit above the title safe area, the centre is pushed
            // down so the top touches it. For example, a 40-high string with a safe top of 36
            // moves from y 50 to 56.
            if( ( topCenterPos.Y - ( stringDims.Y / 2.0f ) ) < TheGame.globals.g_Viewport.TitleSafeArea.Top )
            {
                topCenterPos.Y = TheGame.globals.g_Viewport.TitleSafeArea.Top + ( stringDims.Y / 2.0f );
            }
            spriteBatch.DrawString(
                Fonts.HudTimeFont,
                tmpString,
                topCenterPos,
                Color.Black,
                0,
                tmpVec2,
                1,
                0,
                TheGame.globals.g_DrawLayers.HUD
            );

            Vector2 livesIntPosition = Vector2.Zero;
            // Left edge of the centred column plus 35; on a 1280 width that is 640 - 360 + 35 =
            // 315.
            livesIntPosition.X = TheGame.globals.g_Viewport.Width / 2;
            livesIntPosition.X -= TheGame.globals.g_Defines.viewableScreenWidth / 2;
            livesIntPosition.X += 35;
            livesIntPosition.Y = TheGame.globals.g_Viewport.Height;
            livesIntPosition.Y = TheGame.globals.g_Viewport.TitleSafeArea.Bottom;
            livesIntPosition.Y -= 45;
            extraLives.Draw( spriteBatch, livesIntPosition, 0.5f, 0f, TheGame.globals.g_DrawLayers.HUD );

            tmpString = TheGame.globals.g_GameMode.lives.ToString();
            stringDims = Fonts.HudScoreFont.MeasureString( tmpString );
            tmpVec2.X = (int)stringDims.X / 2;
            tmpVec2.Y = (int)stringDims.Y / 2;
            // Moves 40 right of the icon, then half the text width more, so that with the centred
            // origin the number's left edge lands 40 right of the icon position.
            livesIntPosition.X += 40;
            livesIntPosition.X += stringDims.X / 2.0f;
            livesIntPosition.Y += 5;
            spriteBatch.DrawString(
                Fonts.HudScoreFont,
                tmpString,
                livesIntPosition,
                Color.Black,
                0,
                tmpVec2,
                1,
                0,
                TheGame.globals.g_DrawLayers.HUD
            );

            // The displayed score is the sum of GameMode's score and totalScore.
            int score = TheGame.globals.g_GameMode.score + TheGame.globals.g_GameMode.totalScore;
            tmpString = score.ToString();
            // Copied so the score shares the lives count's Y position.
            Vector2 scorePosition = livesIntPosition;
            stringDims = Fonts.HudScoreFont.MeasureString( tmpString );
            // Right-aligned: the centre x is the column's right edge minus 40 minus half the text
            // width, so the text ends 40 inside. On a 1280 width, a 60-wide score centres at 1000
            // - 40 - 30 = 930.
            scorePosition.X = TheGame.globals.g_Viewport.Width / 2;
            scorePosition.X += TheGame.globals.g_Defines.viewableScreenWidth / 2;
            scorePosition.X -= 40;
            scorePosition.X -= stringDims.X / 2.0f;
            tmpVec2.X = (int)stringDims.X / 2;
            tmpVec2.Y = (int)stringDims.Y / 2;
            spriteBatch.DrawString(
                Fonts.HudScoreFont,
                tmpString,
                scorePosition,
                Color.Black,
                0,
                tmpVec2,
                1,
                0,
                TheGame.globals.g_DrawLayers.HUD
            );

            //Screen Flash
            if( screenFlashTimer > 0 )
            {
                Rectangle tmpRect = Rectangle.Empty;
                // Covers only the centred column at full viewport height, x 280 to 1000 on a 1280
                // viewport.
                tmpRect.X = TheGame.globals.g_Viewport.Width / 2;
                tmpRect.X -= TheGame.globals.g_Defines.viewableScreenWidth / 2;
                tmpRect.Width = TheGame.globals.g_Defines.viewableScreenWidth;
                tmpRect.Y = 0;
                tmpRect.Height = TheGame.globals.g_Viewport.Height;
                Color flashColor = Color.White;
                flashColor.A = (byte)( 128.0f * ( 1.0f - ( TheGame.globals.g_Defines.screenFlashTime - screenFlashTimer ) ) );
                System.Console.WriteLine( "Alpha is {0}", flashColor.A );
                flashColor.A = 128;
                // The flash keeps being drawn while screenFlashTimer stays positive, that is, for
                // screenFlashTime seconds after FlashScreen.
                spriteBatch.Draw( screenFlashTexture, tmpRect, flashColor );
            }
        }
    }
}
