/*
 * Edit-panel part of the map editor. It loads the panel art and font from the shared content
 * manager, then draws three panel boxes along the top, the current edit tile position and the name
 * of the active edit mode. LoadEditPanels must run before DrawEditPanels, since the textures and
 * font start null.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    //-----------------------------------------------------------------------------
    // MapEditor Class
    //-----------------------------------------------------------------------------
    public partial class MapEditor
    {
        /// <summary>
        /// Indexed by currEdit; index 0 is No Edit.
        /// </summary>
        public static string[] editModes = { "No Edit", "Terrain", "Object", "Decal"};

        /// <summary>
        /// Fixed screen-space rectangles, each 30 by 30.
        /// </summary>
        public static Rectangle up = new Rectangle( 10, 5, 30, 30 );
        public static Rectangle down = new Rectangle(10, 205, 30, 30);
        public static Rectangle left = new Rectangle( 5, 35, 30, 30 );
        public static Rectangle right = new Rectangle( 330, 35, 30, 30 );
        public static Rectangle select = new Rectangle( 345, 5, 30, 30 );

        /// <summary>
        /// Starts at 0, so the panel shows No Edit until it is changed; it must stay within 0 to 3
        /// to index editModes.
        /// </summary>
        private int currEdit;

        private Texture2D sprite;
        private Texture2D editbox;
        private SpriteFont spritefont;

        private Vector2 topLeft;

        public int TileSize = 32;

        //-----------------------------------------------------------------------------
        // MapEditor Constructor
        //-----------------------------------------------------------------------------
        public MapEditor()
        {
            currEdit = 0;
        }

        //-----------------------------------------------------------------------------
        // MapEditor LoadEditPanels()
        //-----------------------------------------------------------------------------
        public void LoadEditPanels()
        {
            ContentManager content = TheGame.globals.g_Content;
            sprite = content.Load<Texture2D>( "SpriteSheet" );
            editbox = content.Load<Texture2D>( "textures/UI/editbox" );
            spritefont = content.Load<SpriteFont>( "Fonts/editfont" );
        }

        //-----------------------------------------------------------------------------
        // MapEditor Update()
        //-----------------------------------------------------------------------------
        public void Update()
        {
        }

        //-----------------------------------------------------------------------------
        // MapEditor DrawEditPanels()
        //-----------------------------------------------------------------------------
        public void DrawEditPanels( GameTime gameTime, SpriteBatch sb, GraphicsDevice graphicsDevice, Vector2 screenpos )
        {
            // Three copies of the box, at x 0, 336 and 640 across the top.
            sb.Draw( editbox, new Vector2( 0, 0 ), Color.White );
            sb.Draw( editbox, new Vector2( 336, 0 ), Color.White );
            sb.Draw( editbox, new Vector2( 640, 0 ), Color.White );

            // Tile position text sits below the boxes at y 240.
            sb.DrawString( spritefont, TheGame.globals.g_Map.EditTilePos.ToString(), new Vector2( 10, 240 ), Color.White );

            sb.DrawString( spritefont, editModes[currEdit], new Vector2( 730, 35 ), Color.White );
        }
    }
}
