/*
 * Per-frame update and shared input helpers. Update reads elapsed seconds, refreshes input and
 * audio, then lets the screen manager update the active screens. UpdateGame holds the in-game
 * step: it handles pause and trial prompts first, then updates either the spawn countdown or the
 * world. The two press helpers bind input to the first controller that presses a queried button or
 * key, and ignore other controllers after that.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;

namespace TheGameNamespace
{
    //-----------------------------------------------------------------------------
    // TheGame Class
    //-----------------------------------------------------------------------------
    public partial class TheGame : Game
    {
        //-----------------------------------------------------------------------------
        // IsNewButtonPress()
        //-----------------------------------------------------------------------------
        public static bool IsNewButtonPress( Buttons button )
        {
            PlayerIndex playerIndex;
            bool result = false;

            // While unclaimed, every controller is asked, and on a press the index of the one that
            // pressed is stored; a press on PlayerIndex.Two stores 1. From then on only that index
            // is checked.
            if( globals.g_ActivePlayerIndex == -1 )
            {
                result = globals.g_Input.IsNewButtonPress( button, null, out playerIndex );
                if( result )
                {
                    globals.g_ActivePlayerIndex = (int)playerIndex;
                }
            }
            else
            {
                result = globals.g_Input.IsNewButtonPress( button, (PlayerIndex)globals.g_ActivePlayerIndex, out playerIndex );
            }
            return result;
        }

        //-----------------------------------------------------------------------------
        // IsNewKeyPress()
        //-----------------------------------------------------------------------------
        public static bool IsNewKeyPress( Keys key )
        {
            PlayerIndex playerIndex;
            bool result = false;

            // Applies the same claiming rule as IsNewButtonPress to keys.
            if( globals.g_ActivePlayerIndex == -1 )
            {
                result = globals.g_Input.IsNewKeyPress( key, null, out playerIndex );
                if( result )
                {
                    globals.g_ActivePlayerIndex = (int)playerIndex;
                }
            }
            else
            {
                result = globals.g_Input.IsNewKeyPress( key, (PlayerIndex)globals.g_ActivePlayerIndex, out playerIndex );
            }
            return result;
        }     

        //-----------------------------------------------------------------------------
        // TheGame Update()
        //-----------------------------------------------------------------------------
        protected override void Update( GameTime gameTime )
        {
            // Set by the main menu's Quit Game item.
            if( globals.g_ExitGame )
            {
                this.Exit();
            }

            float updateTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Input is refreshed before screens update, so new-press checks compare this frame
            // against the last.
            globals.g_Input.Update();
            globals.g_Audio.Update();
            globals.g_Screens.Update( updateTime );

            base.Update( gameTime );
        }

        //-----------------------------------------------------------------------------
        // TheGame UpdateGame()
        //-----------------------------------------------------------------------------
        public static void UpdateGame( float updateTime )
        {
            // Pause takes priority: on a press, nothing else in the world updates this frame.
            if( IsNewButtonPress( Buttons.Start ) ||
                IsNewKeyPress( Keys.Escape ) )
            {
                globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.Pause );
                return;
            }
            if( Guide.IsTrialMode )
            {
                if( IsNewButtonPress( Buttons.A ) ||
                    IsNewButtonPress( Buttons.B ) ||
                    IsNewButtonPress( Buttons.X ) ||
                    IsNewButtonPress( Buttons.Y ) )
                {
                    // Pause is added first and Purchase after it, so a trial player pressing any
                    // face button gets both screens.
                    globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.Pause );
                    globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.Purchase );
                    return;
                }
            }

            // During the spawn countdown, the tank and the world stay frozen.
            if( globals.g_SpawnCountdown.isActive )
            {
                globals.g_SpawnCountdown.Update( updateTime );
            }
            else
            {
                bool isMoving = false;

                playerTank.Update( updateTime, ref isMoving );

                // While the tank's death animation runs, only the tank updates; camera,
                // projectiles, enemies, effects, decals and game mode wait.
                if( playerTank.deathAnimTimeRemaining <= 0.0f )
                {
                    // Updated after the tank, so the camera snaps to the tank's new position this
                    // frame.
                    globals.g_Camera.Update( updateTime );

                    if( isMoving )
                    {
                        // Debug collision flags are reset only on frames where the tank moved.
                        globals.g_Map.ClearDebugCollisionFlags();
                    }
                    globals.g_Projectiles.Update( updateTime );
                    globals.g_Enemies.Update( updateTime );
                    globals.g_FX.Update( updateTime );
                    globals.g_Decals.Update( updateTime );
                    globals.g_GameMode.Update( updateTime );
                }
            }
        }
    }
}
