/*
 * Timed splash screen. Update counts down three timers: one plays a single bark sound, one reveals
 * up to five paw prints in turn, and one ends the screen. Draw centres the background and draws
 * the prints revealed so far. Ending stops game sounds, activates the Start screen, then removes
 * and deletes this screen by type. Input can skip the screen only in its last 1.5 seconds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace
{
    //-----------------------------------------------------------------------------
    // SolvaZoScreen Class
    //-----------------------------------------------------------------------------
    public class SolvaZoScreen : Screen
    {
        public Texture2D       background;
        public Texture2D       leftPawPrint;
        public Texture2D       rightPawPrint;

        /// <summary>
        /// How many entries of pawPrintPos Draw shows; it grows to at most 5.
        /// </summary>
        private int           pawPrintCount;
        /// <summary>
        /// Fixed screen positions, one per print, climbing from y 575 to 50 while the x alternates.
        /// </summary>
        private Vector2[]     pawPrintPos;
        private float         screenTimer = 4.0f;
        private float         startWoofTimer = 1.25f;
        private bool          woofStarted;
        /// <summary>
        /// The first print appears after 1.0 s, then one every timeBetweenPawPrints.
        /// </summary>
        private float         pawPrintTimer = 1.0f;
        private float         timeBetweenPawPrints = 0.3f;

        //-----------------------------------------------------------------------------
        // SolvaZoScreen Constructor
        //-----------------------------------------------------------------------------
        public SolvaZoScreen()
        {
            background = TheGame.globals.g_Content.Load<Texture2D>( "Textures/UI/solvazo" );
            leftPawPrint = TheGame.globals.g_Content.Load<Texture2D>( "Textures/UI/pink paw print left" );
            rightPawPrint = TheGame.globals.g_Content.Load<Texture2D>( "Textures/UI/pink paw print right" );

            pawPrintPos = new Vector2[5];
            pawPrintPos[0] = new Vector2( 940, 575 );
            pawPrintPos[1] = new Vector2( 1050, 440 );
            pawPrintPos[2] = new Vector2( 935, 305 );
            pawPrintPos[3] = new Vector2( 1050, 175 );
            pawPrintPos[4] = new Vector2( 930, 50 );
        }

        //-----------------------------------------------------------------------------
        // SolvaZoScreen Update()
        //-----------------------------------------------------------------------------
        public override void Update( float updateTime )
        {
            screenTimer -= updateTime;
            startWoofTimer -= updateTime;
            pawPrintTimer -= updateTime;

            // The flag limits the sound to one play, while the timer keeps falling past zero.
            if( startWoofTimer < 0.0f && !woofStarted )
            {
                woofStarted = true;
                TheGame.globals.g_Audio.PlaySound( "RaldeLiaWoof" );
            }

            // Adding the interval instead of resetting keeps the cadence even when a frame
            // overshoots, and at most one print appears per frame. The prints show at about 1.0,
            // 1.3, 1.6, 1.9 and 2.2 s.
            if( pawPrintTimer < 0.0f &&
                pawPrintCount < 5 )
            {
                pawPrintCount++;
                pawPrintTimer += timeBetweenPawPrints;
            }

            // Until 2.5 s have passed (4.0 - 1.5), neither the timeout nor a button can end the
            // screen.
            if( screenTimer > 1.5f )
                return;

            // Ends at 4 s, or on a new Start or A press; that press check may also claim the
            // active controller through TheGame.IsNewButtonPress.
            if( screenTimer < 0.0f  ||
                TheGame.IsNewButtonPress( Buttons.Start ) ||
                TheGame.IsNewButtonPress( Buttons.A ) )
            {
                TheGame.globals.g_Audio.StopGameSounds();
                DeleteScreen();
            }
        }
    
        //-----------------------------------------------------------------------------
        // SolvaZoScreen DeleteScreen()
        //-----------------------------------------------------------------------------
        protected void DeleteScreen()
        {
            // Start is activated first; this screen is then removed from the active set and
            // deleted, both looked up by its runtime type.
            TheGame.globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.Start );
            TheGame.globals.g_Screens.RemoveActiveScreen( this.GetType() );
            TheGame.globals.g_Screens.DeleteScreen( this.GetType() );
        }

        //-----------------------------------------------------------------------------
        // SolvaZoScreen Draw()
        //-----------------------------------------------------------------------------
        public override void Draw( SpriteBatch spriteBatch, float depth )
        {
            Vector2 position = Vector2.Zero;
            // Centres the image using half the spare space on each axis; a 1000x600 image on a
            // 1280x720 viewport lands at 140, 60.
            position.X = TheGame.globals.g_Viewport.Width - background.Width;
            position.X /= 2.0f;
            position.Y = TheGame.globals.g_Viewport.Height - background.Height;
            position.Y /= 2.0f;

            Rectangle tmpRect = Rectangle.Empty;
            // The source rectangle starts at 0,0 and covers the whole texture.
            tmpRect.Width = background.Width;
            tmpRect.Height = background.Height;

            Color tmpColor = Color.White;
            spriteBatch.Draw( background, position, tmpRect, tmpColor, 0, Vector2.Zero, 1.0f, 0, depth );

            for( int i = 0; i < pawPrintCount; i++ )
            {
                // Even indices use the left print and odd ones the right, so the trail alternates
                // feet.
                if( i % 2 == 0 )
                {
                    spriteBatch.Draw( leftPawPrint, pawPrintPos[i], tmpColor );
                }
                else
                {
                    spriteBatch.Draw( rightPawPrint, pawPrintPos[i], tmpColor );
                }
            }
        }  
    }
}
