using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class TheGame : Game
    {
        public static GamerServicesComponent gamerComponent;
        public static GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        public static Globals globals;
	    /// <summary>
	    /// This is the one player tank. Camera, restart and return-to-menu all act on this
	    /// instance.
	    /// </summary>
	    public static Attanck playerTank;
	    public static Vector2 screenpos;

        private enum joystick
        {
            zero,
            up,
            down,
            left,
            right
        }

        public TheGame()
        {
            // GamerServicesComponent is added here in the constructor, before Guide is used in
            // UpdateGame.
            gamerComponent = new GamerServicesComponent(this);
            Components.Add(gamerComponent);
            graphics = new GraphicsDeviceManager(this);

            graphics.SynchronizeWithVerticalRetrace = true;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();

            // The controller stand-in, for machines with no controller.
            VirtualGamePad.Attach(this);

            Content.RootDirectory = "Content";

            globals                     = new Globals();
            globals.g_Content           = Content; //save off our content manager
            globals.g_Projectiles       = new ProjectileManager();
            globals.g_Enemies           = new EnemyManager();
            globals.g_FX                = new FXManager();
            globals.g_Particles         = new ParticleManager();
            globals.g_Decals            = new DecalManager();
            globals.g_DrawLayers        = new DrawLayers();
            globals.g_Defines           = new GlobalDefines();
            // A fixed seed gives the same random sequence, such as camera shake, on every run.
            globals.g_Random            = new Random(42);
            globals.g_Camera            = new Camera();
            globals.g_Input             = new InputState();
            globals.g_MapEditor         = new MapEditor();
            globals.g_Map               = new Maps();
            globals.g_Screens           = new ScreenManager();
            globals.g_SpawnCountdown    = new SpawnCountdown();
            globals.g_HUD               = new HUD();
            globals.g_GameMode          = new GameMode();
            globals.g_Audio             = new AudioManager();


            /// all my local units are set from 100% of an 800 x 600 screen, from the way these units were derives
            /// therefore, when this value is derivaed and manipulated on an 1280 x 720 screen, the resulting locals need to be brought in line with this change
            globals.g_Defines.maxEnemyAttackDistance        *= (1 / globals.g_Defines.gameScreenScale);
            // Each distance is multiplied by 1/0.75, about 1.333. This runs once, so a second run
            // would scale the distances again.
            globals.g_Defines.maxEnemyBossAttackDistance    *= (1 / globals.g_Defines.gameScreenScale);
            globals.g_Defines.maxEnemyThinkDistance         *= (1 / globals.g_Defines.gameScreenScale);
            globals.g_Defines.nukeTargetMaxDistance         *= (1 / globals.g_Defines.gameScreenScale);
            globals.g_Defines.nukeTargetMinDistance         *= (1 / globals.g_Defines.gameScreenScale);
        }
        
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
		    // The tank is created before the screens, because screen code refers to
		    // TheGame.playerTank.
		    playerTank      = new Attanck();

            // we need to do this before we map.Load2 because that will create our first level - it needs screen to exist
            // screens
            InitializeScreens();

            globals.g_Particles.Initialize();

            base.Initialize();
        }

        protected void InitializeScreens()
        {
            if (globals.g_Screens == null)
                return;

            // Every screen is created once up front. AddActiveScreen ignores any type that was not
            // created here.
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.Game);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.Start);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.Pause);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.Purchase);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.PurchaseLastChance);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.PurchaseInfo);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.GameOver);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.SolvaZo);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.Controls);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.HowToPlay);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.Credits);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.MainMenu);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.DifficultySelect);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.Victory);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.EndGameVictory);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.Settings);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.SaveLevel);
            globals.g_Screens.CreateScreen(ScreenManager.ScreenType.LevelSelect);

            // This is the first and only screen on the stack at startup.
            globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.SolvaZo);
 
        }   
 
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Fonts.LoadContent(Content);

            //save off the viewport
            globals.g_Viewport = graphics.GraphicsDevice.Viewport;

            // Half the viewport is the screen centre, passed to the map editor as screenpos.
            screenpos.X = globals.g_Viewport.Width / 2;
            screenpos.Y = globals.g_Viewport.Height / 2;

            globals.g_MapEditor.LoadContent();

            globals.g_Audio.LoadSFX();
            globals.g_Audio.LoadMusic();
        }

        public static void LoadLevel(string filename)
        {
           // The filename is a prefix. For example, "level1_" reads Content/Levels/level1_map.txt
           // and Content/Levels/level1_enemy.txt.
           globals.g_Map.LoadMapFile(@"Content/Levels/" + filename + @"map.txt");
		   globals.g_Enemies.ReadEnemyFile(@"Content/Levels/" + filename + @"enemy.txt");

           globals.g_Decals.ClearList();

           // Pushing has no effect if the game screen is already active.
           globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Game);
        }

        public static void UnloadCurrentLevel()
        {
            globals.g_Enemies.ClearList();
            globals.g_FX.ClearList();
            globals.g_Particles.ClearList();
            globals.g_Projectiles.ClearList();
            globals.g_Decals.ClearList();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            Fonts.UnloadContent();
        }

        // Method combines Input.IsButtonPressed and tank's playerIndex
        public static bool IsNewButtonPress(Buttons button)
        {
            PlayerIndex playerIndex;
            bool result = false;
            // if we don't have a player index focus on this index
            if (globals.g_ActivePlayerIndex == -1)
            {
                result = globals.g_Input.IsNewButtonPress(button, null, out playerIndex);

                if (result == true)
                    globals.g_ActivePlayerIndex = (int)playerIndex;

            }
            else
            {
                result = globals.g_Input.IsNewButtonPress(button, (PlayerIndex)globals.g_ActivePlayerIndex, out playerIndex);
            }

            return result;
        }

        public static bool IsButtonPressed(Buttons button)
        {
            PlayerIndex playerIndex;
            bool result = false;
            if (globals.g_ActivePlayerIndex == -1)
            {
                result = globals.g_Input.IsButtonPressed(button, null, out playerIndex);

                if (result == true)
                    globals.g_ActivePlayerIndex = (int)playerIndex;
            }
            else
            {
                result = globals.g_Input.IsButtonPressed(button, (PlayerIndex)globals.g_ActivePlayerIndex, out playerIndex);
            }
            return result;
        }

        public static bool IsNewKeyPress(Keys key)
        {
            PlayerIndex playerIndex;
            bool result = false;
            if (globals.g_ActivePlayerIndex == -1)
            {
                result = globals.g_Input.IsNewKeyPress(key, null, out playerIndex);

                if (result == true)
                    globals.g_ActivePlayerIndex = (int)playerIndex;
            }
            else
            {
                result = globals.g_Input.IsNewKeyPress(key, (PlayerIndex)globals.g_ActivePlayerIndex, out playerIndex);
            }
            return result;
        }


        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            if (globals.g_ExitGame)
            {
                // Exit is requested, but the rest of this frame still runs.
                this.Exit();
            }

            globals.g_Input.Update();
            globals.g_Audio.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            // Edit mode runs the map editor instead of the screens, as Draw does.
            if (globals.isEditMapModeActive)
                globals.g_MapEditor.Update(gameTime);
            else
                // Only the top screen runs. UpdateGame runs only when the game screen is on top.
                globals.g_Screens.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            base.Update(gameTime);
        }

        public static void UpdateGame(float updateTime)
        {
            // Pause checks run before everything else, so pausing works even during a spawn
            // countdown or a death animation.
            if ((TheGame.IsNewButtonPress(Buttons.Start)) || (TheGame.IsNewKeyPress(Keys.Escape)))
            {
                globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Pause);
                return;
            }
            else if (Guide.IsVisible && globals.g_Screens.GetActiveScreen() != ScreenManager.ScreenType.Pause)
            {
                globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Pause);
                return;
            }
            else if (Guide.IsTrialMode && TheGame.IsNewButtonPress(Buttons.Y))
            {
                // Pause is pushed before Purchase, so closing the purchase screen leaves the game
                // paused.
                globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Pause);
                globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Purchase);
                return;
            }

            // While the countdown runs, the world, camera and enemies are not updated.
            if (globals.g_SpawnCountdown.isActive == true)
            {
                globals.g_SpawnCountdown.Update(updateTime);
                return;
            }

    	    bool collidedWithMap = false;

		    //update
		    playerTank.Update(updateTime, ref collidedWithMap);

            // During the death animation the camera and every manager below stop updating, so the
            // world freezes behind the tank.
            if (playerTank.deathAnimTimeRemaining > 0)
                return;

		    globals.g_Camera.Update(updateTime);
		    if (collidedWithMap)
		    {
			    globals.g_Map.ClearDebugCollisionFlags();
		    }

		    globals.g_Projectiles.Update(updateTime);
		    globals.g_Enemies.Update(updateTime);
		    globals.g_FX.Update(updateTime);
		    globals.g_Particles.Update(updateTime);
		    globals.g_Decals.Update(updateTime);
		    globals.g_GameMode.Update(updateTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // Edit mode replaces all screen drawing, menus included.
            if (globals.isEditMapModeActive)
            {
                globals.g_MapEditor.Draw(gameTime, spriteBatch, graphics.GraphicsDevice, screenpos);
            }
            else
            {              
                globals.g_Screens.Draw(spriteBatch);
            }

            base.Draw(gameTime);
        }
    }
}
