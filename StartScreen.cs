/*
 * Title screen. It draws a centered background and, while it is the active screen, a "Press Start"
 * prompt that fades in and out. Update adds the main menu on Start or A and moves alphaTimer back
 * and forth between 0 and alphaCycleTime; Draw turns that value into the prompt's alpha. On
 * activation it stops the music and game sounds and sets the active player index to -1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace;

public class StartScreen : Screen
{
    public Texture2D background;
    public float alphaTimer;
    public float alphaTimerDirection = 1.0f;
    public float alphaCycleTime = 1.0f;

    public StartScreen()
    {
        background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/StartScreen");
    }

    public override void Update(float updateTime)
    {
        if (TheGame.IsNewButtonPress(Buttons.Start) || TheGame.IsNewButtonPress(Buttons.A))
        {
            PlaySound("MenuSelect");

            TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.MainMenu);
        }

        // This forms a triangle wave. With a cycle of 1.0 and steps of 0.25, the timer runs 0,
        // 0.25 … 1, then back down. Any overshoot is clamped to the bound and the direction is
        // flipped.
        alphaTimer += alphaTimerDirection * updateTime;

        if (alphaTimer > alphaCycleTime)
        {
            alphaTimer = alphaCycleTime;
            alphaTimerDirection *= -1.0f;
        }

        if (alphaTimer < 0.0f)
        {
            alphaTimer = 0.0f;
            alphaTimerDirection *= -1.0f;
        }
    }


    public override void Draw(SpriteBatch spriteBatch, float depth)
    {
        Vector2 drawPos = new Vector2(0, 0);

        // Centers the image; a 1280-wide viewport with a 1024-wide texture gives x = 128. The
        // result goes negative when the texture is larger than the viewport.
        drawPos.X = (TheGame.globals.g_Viewport.Width - background.Width);
        drawPos.X = drawPos.X / 2.0f;
        drawPos.Y = (TheGame.globals.g_Viewport.Height - background.Height);
        drawPos.Y = drawPos.Y / 2.0f;

        Rectangle drawRect = Rectangle.Empty;
        drawRect.Width = background.Width;
        drawRect.Height = background.Height;

        spriteBatch.Draw(background, drawPos, drawRect, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, depth);

        if (TheGame.globals.g_Screens.GetActiveScreen() == GetType())
        {
            // Subtracting half a screen increment lowers the depth, so BackToFront sorting draws
            // the prompt in front of the background.
            depth -= (TheGame.globals.g_DrawLayers.ScreenIncrement / 2.0f);

            Vector2 stringDrawPos = new Vector2(TheGame.globals.g_Viewport.Width / 2, 560);
            Color stringColor = Color.Black;
            // alphaTimer / alphaCycleTime lies in 0..1, which maps to alpha 0..255.
            stringColor.A = (byte)(255.0f * (alphaTimer / alphaCycleTime));
            DrawCenteredString(spriteBatch, "Press Start", stringDrawPos, Fonts.MenuItemFont, depth, stringColor);
        }
    }

    public void DrawCenteredString(SpriteBatch spriteBatch, string drawString, Vector2 drawPos, SpriteFont stringFont, float depth, Color color)
    {
        Vector2 measureVec = Vector2.Zero;
        measureVec = stringFont.MeasureString(drawString);

        // Subtracting half the measured size centers the text on drawPos rather than starting it
        // there.
        measureVec.X = measureVec.X / 2;
        measureVec.Y = measureVec.Y / 2;

        drawPos -= measureVec;

        spriteBatch.DrawString(stringFont, drawString, drawPos, color, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, depth);
    }

    public override void OnAddActiveScreen()
    {
        TheGame.globals.g_Audio.StopMusic();
        TheGame.globals.g_Audio.StopGameSounds();

        TheGame.globals.g_Audio.StopMusic();

        TheGame.globals.g_ActivePlayerIndex = -1;
    }
}
