/*
 * Constructs the game and its shared state. Static fields hold the graphics manager, the Globals
 * instance and the player tank, so any class can reach them through TheGame. The constructor sets
 * a 1280x720 back buffer, fills every Globals manager and rescales several distances. Initialize
 * then creates the player tank and every screen, and starts on the splash screen. Order matters
 * because screens and managers read TheGame.globals as soon as they are built; for example,
 * SolvaZoScreen's constructor loads through g_Content.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;

namespace TheGameNamespace
{
    //-----------------------------------------------------------------------------
    // TheGame Class
    //-----------------------------------------------------------------------------
    public partial class TheGame : Game
    {
        /// <summary>
        /// Registered so that Guide calls such as IsTrialMode, used by the menus and UpdateGame,
        /// work.
        /// </summary>
        public static GamerServicesComponent gamerComponent;
        public static GraphicsDeviceManager graphics;

        public static Globals globals;

        private SpriteBatch spriteBatch;

        public static Attanck playerTank;

        /// <summary>
        /// Screen centre, set in LoadContent and passed to the map editor's Draw.
        /// </summary>
        public static Vector2 screenpos;

        private enum joystick
        {
            zero = 0,
            up = 1,
            down = 2,
            left = 3,
            right = 4,
        }

        //-----------------------------------------------------------------------------
        // TheGame Constructor
        //-----------------------------------------------------------------------------
        public TheGame() : base()
        {
            gamerComponent = new GamerServicesComponent( this );
            Components.Add( gamerComponent );
            graphics = new GraphicsDeviceManager( this );
            graphics.SynchronizeWithVerticalRetrace = true;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();
            Content.RootDirectory = "Content";

            globals = new Globals();
            globals.g_Content                               = Content;
            globals.g_Projectiles                           = new ProjectileManager();
            globals.g_Enemies                               = new EnemyManager();
            globals.g_FX                                    = new FXManager();
            globals.g_Decals                                = new DecalManager();
            globals.g_DrawLayers                            = new DrawLayers();
            globals.g_Defines                               = new GlobalDefines();
            // Fixed seed: random sequences such as camera shake offsets repeat identically on
            // every run.
            globals.g_Random                                = new Random( 42 );
            globals.g_Camera                                = new Camera();
            globals.g_Input                                 = new InputState();
            globals.g_MapEditor                             = new MapEditor();
            globals.g_Map                                   = new Maps();
            globals.g_Screens                               = new ScreenManager();
            globals.g_SpawnCountdown                        = new SpawnCountdown();
            globals.g_HUD                                   = new HUD();
            globals.g_GameMode                              = new GameMode();
            globals.g_Audio                                 = new AudioManager();

            // Multiplying by 1/0.75 enlarges each distance by a third: 600 becomes 800, 680 about
            // 906.7 and 710 about 946.7.
            globals.g_Defines.maxEnemyAttackDistance *= 1.0f / globals.g_Defines.gameScreenScale;
            globals.g_Defines.maxEnemyBossAttackDistance *= 1.0f / globals.g_Defines.gameScreenScale;
            globals.g_Defines.maxEnemyThinkDistance *= 1.0f / globals.g_Defines.gameScreenScale;

            // The nuke targeting range becomes about 133.3 to 666.7.
            globals.g_Defines.nukeTargetMaxDistance *= 1.0f / globals.g_Defines.gameScreenScale;
            globals.g_Defines.nukeTargetMinDistance *= 1.0f / globals.g_Defines.gameScreenScale;
        }

        //-----------------------------------------------------------------------------
        // TheGame Initialize()
        //-----------------------------------------------------------------------------
        protected override void Initialize()
        {
            // Camera.Update reads playerTank.pos, so the tank must exist before any game update.
            playerTank = new Attanck();
            // Screens are built before base.Initialize, which in XNA triggers LoadContent, so
            // screen constructors run before g_Viewport and screenpos are set.
            InitializeScreens();

            base.Initialize();
        }

        //-----------------------------------------------------------------------------
        // TheGame InitializeScreens()
        //-----------------------------------------------------------------------------
        protected void InitializeScreens()
        {
            if( globals.g_Screens == null )
                return;

            // Each screen type is created once up front; later code activates it by type.
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.Game );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.Start );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.Pause );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.Purchase );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.PurchaseLastChance );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.PurchaseInfo );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.GameOver );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.SolvaZo );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.Controls );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.Credits );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.MainMenu );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.DifficultySelect );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.Victory );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.EndGameVictory );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.Settings );
            globals.g_Screens.CreateScreen( ScreenManager.ScreenType.SaveLevel );

            // Only the splash is active at start; when it ends, it hands off to the Start screen.
            globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.SolvaZo );
        }
    }
}
