/*
 * A timed splash screen that hands over to the start screen. It shows a centred image, plays a
 * sound at 1.25 seconds and adds five alternating left and right paw prints. Three countdowns run
 * from construction: the screen ends at 4 seconds, and Start or A can end it early only once 1.5
 * seconds or less remain.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    public class SolvaZoScreen : Screen
    {
        //Public Methods-----------
        public SolvaZoScreen()
        {
            background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/solvazo");
            leftPawPrint = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/pink paw print left");
            rightPawPrint = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/pink paw print right");

            // Fixed screen coordinates for the five prints, drawn in this order; they are not
            // shifted by the background centring.
            pawPrintPos = new Vector2[5];
            pawPrintPos[0] = new Vector2(940, 575);
            pawPrintPos[1] = new Vector2(1050, 440);
            pawPrintPos[2] = new Vector2(935, 305);
            pawPrintPos[3] = new Vector2(1050, 175);
            pawPrintPos[4] = new Vector2(930, 50);
        }

        public override void Update(float updateTime)
        {
            screenTimer -= updateTime;
            startWoofTimer -= updateTime;
            pawPrintTimer -= updateTime;

            if (startWoofTimer < 0.0f && !woofStarted)
            {
                woofStarted = true;
                TheGame.globals.g_Audio.PlaySound("RaldeLiaWoof");
            }

            // At most one print is added per frame. The timer is topped up rather than reset, so
            // the first print appears at 1.0 seconds and one more every 0.3 seconds after that,
            // putting the fifth near 2.2 seconds.
            if (pawPrintTimer < 0.0f && pawPrintCount < 5)
            {
                pawPrintCount++;
                pawPrintTimer += timeBetweenPawPrints;
            }

            // Skips the exit check for the first 2.5 seconds, so Start or A cannot end the screen
            // that early.
            if (screenTimer > 1.5f)
                return;

            if (screenTimer < 0 || TheGame.IsNewButtonPress(Buttons.Start) || TheGame.IsNewButtonPress(Buttons.A))
            {
                TheGame.globals.g_Audio.StopGameSounds();
                DeleteScreen();
            }
        }

        /// <summary>
        /// The start screen is added before this one is removed and deleted.
        /// </summary>
        protected void DeleteScreen()
        {
            TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Start);
            TheGame.globals.g_Screens.RemoveActiveScreen(GetType());
            TheGame.globals.g_Screens.DeleteScreen(GetType());
        }

        public override void Draw(SpriteBatch spriteBatch, float depth)
        {
            //calculate position so image is center to screen
            Vector2 screenPos = Vector2.Zero;
            // Centres the image: with a viewport 1280 wide and a 1024-wide image, X is (1280 −
            // 1024) / 2 = 128.
            screenPos.X = TheGame.globals.g_Viewport.Width - background.Width;
            screenPos.X = screenPos.X/2;

            screenPos.Y = TheGame.globals.g_Viewport.Height - background.Height;
            screenPos.Y = screenPos.Y/2;

            Rectangle rect = Rectangle.Empty;
            rect.Width = background.Width;
            rect.Height = background.Height;
            Color color = Color.White;
            spriteBatch.Draw(background, screenPos, rect, color, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, depth);

            for (int i = 0; i < pawPrintCount; ++i)
            {
                // Even indices use the left print and odd ones the right, so the five prints go
                // left, right, left, right, left.
                if (i % 2 == 0)
                    spriteBatch.Draw(leftPawPrint, pawPrintPos[i], color);
                else
                    spriteBatch.Draw(rightPawPrint, pawPrintPos[i], color);
            }
        }

        //Members
        private float screenTimer = 4.0f;
        private float startWoofTimer = 1.25f;

        public Texture2D background;
        public Texture2D leftPawPrint;
        public Texture2D rightPawPrint;
        private int pawPrintCount = 0;
        private Vector2[] pawPrintPos;

        private float pawPrintTimer = 1.0f;
        private float timeBetweenPawPrints = 0.3f;

        private bool woofStarted = false;
    }
}
