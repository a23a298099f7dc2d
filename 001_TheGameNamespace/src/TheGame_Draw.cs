/*
 * Per-frame drawing. It clears to black, then either draws only the map editor when edit mode is
 * on, or lets the screen manager draw the active screens. Both paths call base.Draw so registered
 * components still draw.
 */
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
        // TheGame Draw()
        //-----------------------------------------------------------------------------
        protected override void Draw( GameTime gameTime )
        {
            GraphicsDevice.Clear( Color.Black );

            if( globals.isEditMapModeActive )
            {
                // Passes screenpos, which LoadContent sets to the viewport centre.
                globals.g_MapEditor.Draw( gameTime, spriteBatch, graphics.GraphicsDevice, screenpos );

                base.Draw( gameTime );
                return;
            }

            globals.g_Screens.Draw( spriteBatch );

            base.Draw( gameTime );
        }
    }
}
