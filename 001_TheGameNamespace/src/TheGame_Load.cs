/*
 * Content and level loading. LoadContent builds the sprite batch, fonts, viewport copy and screen
 * centre, plus the editor content and audio. LoadLevel reads a level's map and enemy files, clears
 * decals and shows the game screen. UnloadCurrentLevel empties the per-level lists.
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
        //-----------------------------------------------------------------------------
        // TheGame LoadContent()
        //-----------------------------------------------------------------------------
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch( GraphicsDevice );

            Fonts.LoadContent( Content );

            globals.g_Viewport = graphics.GraphicsDevice.Viewport;
            // Centre of the viewport; for the 1280x720 back buffer this is 640, 360.
            screenpos.X = globals.g_Viewport.Width / 2;
            screenpos.Y = globals.g_Viewport.Height / 2;
            globals.g_MapEditor.LoadContent();

            globals.g_Audio.LoadSFX();
            globals.g_Audio.LoadMusic();
        }

        public static void LoadLevel( String filename )
        {
            // The paths join the folder, the level name and a suffix with no separator: a name of
            // "3" reads Content/Levels/3map.txt and Content/Levels/3enemy.txt.
            globals.g_Map.LoadMapFile( "Content/Levels/" + filename + "map.txt" );
            globals.g_Enemies.ReadEnemyFile( "Content/Levels/" + filename + "enemy.txt" );
            globals.g_Decals.ClearList();
            globals.g_Screens.AddActiveScreen( ScreenManager.ScreenType.Game );
        }

        /// <summary>
        /// Empties enemies, effects, projectiles and decals; the map itself is left as it is.
        /// </summary>
        public static void UnloadCurrentLevel()
        {
            globals.g_Enemies.ClearList();
            globals.g_FX.ClearList();
            globals.g_Projectiles.ClearList();
            globals.g_Decals.ClearList();
        }

        //-----------------------------------------------------------------------------
        // TheGame UnloadContent()
        //-----------------------------------------------------------------------------
        protected override void UnloadContent()
        {
            Fonts.UnloadContent();
        }
    }
}
