/*
 * A tile-map editor, driven by a gamepad and the keyboard, that treats the camera position as its
 * cursor. Each frame, Update moves the camera with the left stick and finds the tile under the
 * camera. It then turns button and key presses into changes to that tile, enemy placement at the
 * cursor, map resizing, or opening the save-level screen. Every texture change goes through
 * SetMapTexture, which keeps the tile's texture, rotation, collision and lastMapTexture in step.
 * Draw renders the map, enemies, a red outline of the cursor tile and debug coordinates.
 * LoadContent must run before Draw because it creates the cursor sprite, and while the save-level
 * screen is active that screen takes over both Update and Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace
{
    public partial class MapEditor
    {        
        /// <summary>
        /// Each of these flags records that its trigger or shoulder button was held on an earlier
        /// frame, so the matching action fires once, on the frame the button is released.
        /// </summary>
        bool rightTriggerDown;
        bool leftTriggerDown;
        bool rightShoulderDown;
        bool leftShoulderDown;
        /// <summary>
        /// Tracks the X button, despite its name; releasing X opens the save-level screen.
        /// </summary>
        bool AButtonDown;

        /// <summary>
        /// Edge flags for the arrow keys: a flag is set on the first frame its key is down and
        /// cleared when the key is up, so each press resizes the map once.
        /// </summary>
        bool upKeyDown;
        bool downKeyDown;
        bool leftKeyDown;
        bool rightKeyDown;
        /// <summary>
        /// Last texture index written by SetMapTexture, from any caller; holding Y paints it again.
        /// </summary>
        int lastMapTexture;

        /// <summary>
        /// Sprite drawn at the screen anchor to mark the camera, which is the edit cursor.
        /// </summary>
        SpriteAnimatingObject cursor;


        public void LoadContent()
        {
            // Single-frame looping animation, so the cursor is effectively a static image.
            cursor = new SpriteAnimatingObject();
            cursor.AddAnim("idle", "Textures/Tank/cursor", 1, TheGame.globals.g_Defines.animFPS, true);
            cursor.PlayAnim("idle");

            // Loads the edit panels that Draw later renders through DrawEditPanels.
            LoadEditPanels();
        }

        public void Update(GameTime gameTime)
        {
            // While the save-level screen is open it gets all updates, and editing input is
            // ignored.
            if (TheGame.globals.g_Screens.GetActiveScreen() == ScreenManager.ScreenType.SaveLevel)
            {
                TheGame.globals.g_Screens.Update((float)(gameTime.ElapsedGameTime.TotalSeconds));
                return;
            }

            // The speed scales with frame time, so the cursor moves at the same rate at any frame
            // rate. For example, a tankSpeed of 100 and a 1/60 s frame give 100 × 3 × 1.4 / 60 = 7
            // units per frame at full stick deflection.
            float moveVal = TheGame.globals.g_Defines.tankSpeed * 3f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            moveVal *= 1.4f;
            Vector2 newVelocity = Vector2.Zero;
                        
            // The left stick's deflection scales the movement, so a partly pushed stick moves the
            // cursor more slowly.
            GamePadThumbSticks thumbs = GamePad.GetState(PlayerIndex.One).ThumbSticks;
            Vector2 stickPos = thumbs.Left;

            // A thumbstick direction only reports as down once the stick is pushed past a
            // threshold. The left and right cases both add stickPos.X, because the deflection's
            // sign already gives the direction.
            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftThumbstickLeft))
            {
                newVelocity.X += moveVal * stickPos.X;
            }
            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftThumbstickRight))
            {
                newVelocity.X += moveVal * stickPos.X;
            }
            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftThumbstickUp))
            {
                // The stick's Y grows upward while world Y grows downward, so the deflection is
                // subtracted.
                newVelocity.Y -= moveVal * stickPos.Y;
            }
            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftThumbstickDown))
            {
                newVelocity.Y -= moveVal * stickPos.Y;
            }

            // Move the camera
            TheGame.globals.g_Camera.worldPos += newVelocity;

            // The camera position is the cursor, and its tile is found by division rounded down,
            // so with 64-unit tiles a position from -64 to -1 is tile -1, outside the map.
            int mapTextureSize = TheGame.globals.g_Map.GetMapTextureSize();
            int mapX = (int)System.Math.Floor(TheGame.globals.g_Camera.GetPos().X / mapTextureSize);
            int mapY = (int)System.Math.Floor(TheGame.globals.g_Camera.GetPos().Y / mapTextureSize);
            // The tile is stored on the map even when it lies outside it; all edits below are
            // guarded by the bounds check.
            TheGame.globals.g_Map.EditTilePos = new Point(mapX, mapY);

            if (mapX >= 0 && mapX < TheGame.globals.g_Map.GetMapSizeX() &&
                mapY >= 0 && mapY < TheGame.globals.g_Map.GetMapSizeY())
            {
                // Starts from the tile's current texture. The buttons below may replace or step
                // this value before it is painted.
                int mapTexture = TheGame.globals.g_Map.currentMap[mapX, mapY].textureIndex;

                bool doPaint = false;

                // The right shoulder acts on release: it replaces the enemy under the cursor with
                // the next enemy type.
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.RightShoulder))
                {
                    rightShoulderDown = true;
                }
                else
                {
                    if (GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.RightShoulder) && rightShoulderDown)
                    {
                        rightShoulderDown = false;
                        CycleEnemy();
                    }
                }
                                
                // The paint buttons are checked in order, so when several are held the later one
                // decides the texture: the left shoulder beats B, and B beats Y.
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.Y))
                {
                    doPaint = true;
                    mapTexture = lastMapTexture;
                }
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.B))
                {
                    doPaint = true;
                    mapTexture = 1;
                }
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftShoulder))
                {
                    doPaint = true;
                    mapTexture = 0;
                }
                // Passes mapTexture, which is the tile's own texture unless a held paint button
                // replaced it above.
                if (TheGame.IsNewButtonPress(Buttons.A))
                {
                    CreateDiagonalMapTexture(mapX, mapY, mapTexture);            
                }
                if (TheGame.IsNewButtonPress(Buttons.DPadLeft))
                {
                    DeleteEnemy();
                }
                if (TheGame.IsNewButtonPress(Buttons.Back))
                {
                    // Reloads the enemy file of the selected save level, built as
                    // "Content/Levels/" + name + "enemy.txt".
                    var name = TheGame.globals.g_GameMode.saveLevelNames[TheGame.globals.g_GameMode.currentSaveLevelIndex];
                    TheGame.globals.g_Enemies.ReadEnemyFile("Content/Levels/" + name + "enemy.txt");
                }
                // Space runs the automatic edge and corner pass over the whole map.
                if (TheGame.IsNewKeyPress(Keys.Space))
                {
                    AddCornersAndEdges();
                }
                // The triggers step through the textures on release, starting from whatever
                // mapTexture holds at this point.
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.RightTrigger))
                {
                    rightTriggerDown = true;
                }
                else
                {
                    if (GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.RightTrigger) && rightTriggerDown)
                    {
                        rightTriggerDown = false;
                        doPaint = true;
                        mapTexture++;
                        // Wraps forward: stepping from maxMapTextureCount - 1 gives 0.
                        if (mapTexture == TheGame.globals.g_Map.maxMapTextureCount)
                            mapTexture = 0;
                    }
                }                
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftTrigger))
                {
                    leftTriggerDown = true;
                }
                else
                {
                    if (GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.LeftTrigger) && leftTriggerDown)
                    {
                        leftTriggerDown = false;
                        doPaint = true;
                        mapTexture--;
                        // Wraps backward: stepping from 0 gives maxMapTextureCount - 1.
                        if (mapTexture < 0)
                            mapTexture = TheGame.globals.g_Map.maxMapTextureCount - 1;
                    }
                }
                // Painting happens once, after all the buttons are read, so only the final
                // mapTexture of this frame is written.
                if (doPaint)
                {
                    lastMapTexture = mapTexture;
                    SetMapTexture(mapX, mapY, mapTexture);
                }
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.X))
                {
                    AButtonDown = true;
                }
                else if (GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.X) &&
                        AButtonDown == true)
                {
                    AButtonDown = false;                    
                    // Opening the save screen makes the early return at the top of Update and Draw
                    // take effect from the next frame.
                    TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.SaveLevel);
                }

                // Resize map
                if (Keyboard.GetState().IsKeyUp(Keys.Up))
                {
                    upKeyDown = false;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Up) && upKeyDown == false)
                {
                    upKeyDown = true;
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift) ||
                        Keyboard.GetState().IsKeyDown(Keys.RightShift))
                    {
                        TheGame.globals.g_Map.ModifyMapSize(-1, 0, 0, 0);
                    }
                    else
                    {
                        TheGame.globals.g_Map.ModifyMapSize(1, 0, 0, 0);
                    }
                }

                if (Keyboard.GetState().IsKeyUp(Keys.Down))
                {
                    downKeyDown = false;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Down) && downKeyDown == false)
                {
                    downKeyDown = true;
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift) ||
                        Keyboard.GetState().IsKeyDown(Keys.RightShift))
                    {
                        TheGame.globals.g_Map.ModifyMapSize(0, -1, 0, 0);
                    }
                    else
                    {
                        TheGame.globals.g_Map.ModifyMapSize(0, 1, 0, 0);
                    }
                }
                if (Keyboard.GetState().IsKeyUp(Keys.Left))
                {
                    leftKeyDown = false;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Left) && leftKeyDown == false)
                {
                    leftKeyDown = true;
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift) ||
                        Keyboard.GetState().IsKeyDown(Keys.RightShift))
                    {
                        TheGame.globals.g_Map.ModifyMapSize(0, 0, -1, 0);
                    }
                    else
                    {
                        TheGame.globals.g_Map.ModifyMapSize(0, 0, 1, 0);
                    }
                }
                if (Keyboard.GetState().IsKeyUp(Keys.Right))
                {
                    rightKeyDown = false;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Right) && rightKeyDown == false)
                {
                    rightKeyDown = true;
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift) ||
                        Keyboard.GetState().IsKeyDown(Keys.RightShift))
                    {
                        TheGame.globals.g_Map.ModifyMapSize(0, 0, 0, -1);
                    }
                    else
                    {
                        TheGame.globals.g_Map.ModifyMapSize(0, 0, 0, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one tile's texture and resets its rotation. It then picks the collision from the
        /// texture index: 1 and 23 to 31 are empty, 3, 5, 7 and 9 are the SE, SW, NW and NE
        /// diagonal solids, and every other index is solid. The caller must pass coordinates inside
        /// currentMap.
        /// </summary>
        public void SetMapTexture(int mapX, int mapY, int mapTexture)
        {
            // Every caller, including the automatic passes, updates this value, so the Y button
            // repaints whatever was written last.
            lastMapTexture = mapTexture;
            // Stored as a byte, so an index above 255 would wrap.
            TheGame.globals.g_Map.currentMap[mapX, mapY].textureIndex = (byte)mapTexture;
            TheGame.globals.g_Map.currentMap[mapX, mapY].tileRotation = 0;

            switch (mapTexture)
            {
                // Any index not listed below, for example 10 to 22, is solid.
                default:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solid;
                    break;
                case 0:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solid;
                    break;
                case 1:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.empty;
                    break;
                case 2:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solid;
                    break;
                case 3:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solidSE;
                    break;
                case 4:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solid;
                    break;
                case 5:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solidSW;
                    break;
                case 6:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solid;
                    break;
                case 7:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solidNW;
                    break;
                case 8:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solid;
                    break;
                case 9:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.solidNE;
                    break;
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                    TheGame.globals.g_Map.currentMap[mapX, mapY].collisionIndex = Maps.CollisionTile.empty;
                    break;
            }
        }

        /// <summary>
        /// For the cursor tile, chooses a diagonal texture from which of its four neighbours have
        /// non-empty collision. It acts only on tiles with x and y of at least 2 and at most size -
        /// 2, so every neighbour read stays inside the map.
        /// </summary>
        protected void CreateDiagonalMapTexture(int mapX, int mapY, int mapTexture)
        {
            if (mapX <= 1 || mapY <= 1)
                return;
            if (mapX >= TheGame.globals.g_Map.GetMapSizeX()-1 || mapY >= TheGame.globals.g_Map.GetMapSizeY()-1)
                return;

            // Each flag stays true unless that neighbour's collision is empty, so true means the
            // neighbour is solid or diagonal.
            bool northEmpty = true;
            bool eastEmpty = true;
            bool southEmpty = true;
            bool westEmpty = true;
            if (TheGame.globals.g_Map.currentMap[mapX, mapY - 1].collisionIndex == Maps.CollisionTile.empty)
                northEmpty = false;
            if (TheGame.globals.g_Map.currentMap[mapX+1, mapY].collisionIndex == Maps.CollisionTile.empty)
                eastEmpty = false;
            if (TheGame.globals.g_Map.currentMap[mapX, mapY+1].collisionIndex == Maps.CollisionTile.empty)
                southEmpty = false;
            if (TheGame.globals.g_Map.currentMap[mapX - 1, mapY].collisionIndex == Maps.CollisionTile.empty)
                westEmpty = false;

            // The later tests win when several pairs match. For example, if all four neighbours
            // are non-empty the result is 5, and if only north and west are non-empty it is 7.
            int diagTex = 0;
            if (northEmpty && westEmpty)
                diagTex = 7;
            if (northEmpty && eastEmpty)
                diagTex = 9;
            if (southEmpty && eastEmpty)
                diagTex = 3;
            if (southEmpty && westEmpty)
                diagTex = 5;

            // No adjacent pair of non-empty neighbours leaves the tile unchanged.
            if (diagTex == 0)
                return;

            // When the tile already has the chosen diagonal, it switches to the paired texture: 3
            // to 16, 5 to 17, 7 to 14, and 9 to 15. Pressing A again then computes 7 ≠ 14 and sets
            // 7, so repeated presses alternate between the two.
            if (diagTex == mapTexture)
            {
                switch(mapTexture)
                {
                    default:
                        return;
                    case 3:
                        SetMapTexture(mapX, mapY, 16);
                        return;
                    case 5:
                        SetMapTexture(mapX, mapY, 17);
                        return;
                    case 7:
                        SetMapTexture(mapX, mapY, 14);
                        return;
                    case 9:
                        SetMapTexture(mapX, mapY, 15);
                        return;
                    case 4:
                    case 6:
                    case 8:
                        return;
                }
            }

            SetMapTexture(mapX, mapY, diagTex);
        }

        /// <summary>
        /// Three scans over the interior tiles (the border row and column are never changed) that
        /// add corner and edge textures around tiles of texture 1. The scans write as they go, so a
        /// tile changed earlier no longer matches later tests. The order matters: edges from the
        /// second scan stop the third scan from also placing a diagonal piece on those tiles.
        /// </summary>
        protected void AddCornersAndEdges()
        {
            for (int x = 1; x < TheGame.globals.g_Map.GetMapSizeX() - 1; x++)
            {
                for (int y = 1; y < TheGame.globals.g_Map.GetMapSizeY() - 1; y++)
                {
                    // First scan: a tile of texture 0 with texture-1 neighbours on two adjacent
                    // sides gets a corner texture.
                    bool middleSolid = true;
                    if (TheGame.globals.g_Map.currentMap[x, y].textureIndex == 0)
                        middleSolid = false;

                    bool northSolid = false;
                    bool eastSolid = false;
                    bool southSolid = false;
                    bool westSolid = false;
                    if (TheGame.globals.g_Map.currentMap[x, y - 1].textureIndex == 1)
                        northSolid = true;
                    if (TheGame.globals.g_Map.currentMap[x+1, y].textureIndex == 1)
                        eastSolid = true;
                    if (TheGame.globals.g_Map.currentMap[x, y + 1].textureIndex == 1)
                        southSolid = true;
                    if (TheGame.globals.g_Map.currentMap[x - 1, y].textureIndex == 1)
                        westSolid = true;

                    // The flags were computed before any write, so a tile matching several pairs
                    // is written several times. The last match wins, in the order 3, 5, 9, 7.
                    if (!middleSolid)
                    {
                        if (northSolid)
                        {
                            if (westSolid)
                            {
                                SetMapTexture(x, y, 3);
                            }
                        }
                        if (northSolid)
                        {
                            if (eastSolid)
                            {
                                SetMapTexture(x, y, 5);
                            }
                        }
                        if (southSolid)
                        {
                            if (westSolid)
                            {
                                SetMapTexture(x, y, 9);
                            }
                        }
                        if (southSolid)
                        {
                            if (eastSolid)
                            {
                                SetMapTexture(x, y, 7);
                            }
                        }
                    }
                }
            }
            
            for (int x = 1; x < TheGame.globals.g_Map.GetMapSizeX() - 1; x++)
            {
                for (int y = 1; y < TheGame.globals.g_Map.GetMapSizeY() - 1; y++)
                {
                    // Second scan: each orthogonal neighbour of a texture-1 tile that has texture
                    // 0 gets an edge texture: 4 north, 6 east, 8 south, 2 west.
                    bool middleSolid = true;
                    if (TheGame.globals.g_Map.currentMap[x, y].textureIndex != 1)
                        middleSolid = false;

                    bool northEmpty = true;
                    bool eastEmpty = true;
                    bool southEmpty = true;
                    bool westEmpty = true;
                    // Despite the names, a flag becomes false when that neighbour has texture 0,
                    // and false is what triggers the write below.
                    if (TheGame.globals.g_Map.currentMap[x, y-1].textureIndex == 0)
                        northEmpty = false;
                    if (TheGame.globals.g_Map.currentMap[x+1, y].textureIndex == 0)
                        eastEmpty = false;
                    if (TheGame.globals.g_Map.currentMap[x, y+1].textureIndex == 0)
                        southEmpty = false;
                    if (TheGame.globals.g_Map.currentMap[x-1, y].textureIndex == 0)
                        westEmpty = false;

                    if (middleSolid)
                    {
                        if (!northEmpty)
                        {
                            SetMapTexture(x, y-1, 4);
                        }
                        if (!eastEmpty)
                        {
                            SetMapTexture(x+1, y, 6);
                        }
                        if (!southEmpty)
                        {
                            SetMapTexture(x, y+1, 8);
                        }
                        if (!westEmpty)
                        {
                            SetMapTexture(x-1, y, 2);
                        }
                    }
                }
            }

            for (int x = 1; x < TheGame.globals.g_Map.GetMapSizeX() - 1; x++)
            {
                for (int y = 1; y < TheGame.globals.g_Map.GetMapSizeY() - 1; y++)
                {
                    // Third scan: the diagonal neighbours of each texture-1 tile that still have
                    // texture 0 get 10 (north-east), 13 (north-west), 11 (south-east) or 12
                    // (south-west).
                    bool middleSolid = true;
                    if (TheGame.globals.g_Map.currentMap[x, y].textureIndex != 1)
                        middleSolid = false;
                    
                    bool northEmpty = true;
                    bool eastEmpty = true;
                    bool southEmpty = true;
                    bool westEmpty = true;
                    // The flag names are reused from the second scan, but these flags test the
                    // diagonal cells.
                    if (TheGame.globals.g_Map.currentMap[x+1, y-1].textureIndex == 0)
                        northEmpty = false;
                    if (TheGame.globals.g_Map.currentMap[x-1, y-1].textureIndex == 0)
                        eastEmpty = false;
                    if (TheGame.globals.g_Map.currentMap[x+1, y+1].textureIndex == 0)
                        southEmpty = false;
                    if (TheGame.globals.g_Map.currentMap[x-1, y+1].textureIndex == 0)
                        westEmpty = false;

                    if (middleSolid)
                    {
                        if (!northEmpty)
                        {
                            SetMapTexture(x+1, y-1, 10);
                        }
                        if (!eastEmpty)
                        {
                            SetMapTexture(x-1, y-1, 13);
                        }
                        if (!southEmpty)
                        {
                            SetMapTexture(x+1, y+1, 11);
                        }
                        if (!westEmpty)
                        {
                            SetMapTexture(x-1, y+1, 12);
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Removes the enemy that GetEnemy finds at the cursor position. Nothing happens when there
        /// is none.
        /// </summary>
        protected void DeleteEnemy()
        {
            Enemy enemy = TheGame.globals.g_Enemies.GetEnemy(TheGame.globals.g_Camera.GetPos());
            if (enemy != null)
            {
                TheGame.globals.g_Enemies.RemoveEnemy(enemy);
            }
        }

        /// <summary>
        /// Steps the enemy under the cursor to the next EnemyType. With no enemy there it places a
        /// Turret_Small, and stepping past the last type removes the enemy without a replacement.
        /// Pressing repeatedly therefore cycles through every type, then back to an empty tile.
        /// </summary>
        protected void CycleEnemy()
        {
            EnemyManager.EnemyType newType = EnemyManager.EnemyType.None;

            Enemy enemy = TheGame.globals.g_Enemies.GetEnemy(TheGame.globals.g_Camera.GetPos());
            if (enemy != null)
            {
                // Relies on the enum values being consecutive, so adding 1 gives the next type.
                newType = (EnemyManager.EnemyType)(enemy.GetEnemyType() + 1);
                TheGame.globals.g_Enemies.RemoveEnemy(enemy);
            }

            if (newType == EnemyManager.EnemyType.EnemyLast)
                return;

            if (newType == EnemyManager.EnemyType.None)
                newType = EnemyManager.EnemyType.Turret_Small;

            // Snaps the new enemy to the centre of the cursor tile. With 64-unit tiles and the
            // camera at X = 130, 130 / 64 = 2 in integer division, so X = 2 × 64 + 32 = 160.
            enemy = TheGame.globals.g_Enemies.CreateEnemy(newType);
            enemy.pos = TheGame.globals.g_Camera.GetPos();
            int mapX = (int)TheGame.globals.g_Camera.GetPos().X;
            int mapY = (int)TheGame.globals.g_Camera.GetPos().Y;
            int mapTextureSize = TheGame.globals.g_Map.GetMapTextureSize();
            Vector2 offset;
            offset.X = mapTextureSize/2;
            offset.Y = mapTextureSize/2;
            // This integer division truncates toward zero, unlike the Math.Floor used in Update.
            mapX = mapX / mapTextureSize;
            mapY = mapY / mapTextureSize;
            enemy.pos.X = mapX * mapTextureSize + offset.X;
            enemy.pos.Y = mapY * mapTextureSize + offset.Y;

            switch (newType)
            {
                case EnemyManager.EnemyType.BarrierBreakable_Small:
                    {
                        // A small breakable barrier moves a quarter tile from the centre toward
                        // the cursor's side. In the example above, 130 < 160, so X becomes 160 -
                        // 16 = 144.
                        if ((int)TheGame.globals.g_Camera.GetPos().X < enemy.pos.X)
                            enemy.pos.X-=offset.X/2f;
                        else
                            enemy.pos.X+=offset.X/2f;

                        if ((int)TheGame.globals.g_Camera.GetPos().Y < enemy.pos.Y)
                            enemy.pos.Y-=offset.Y/2f;
                        else
                            enemy.pos.Y+=offset.Y/2f;
                    }
                    break;
                case EnemyManager.EnemyType.Turret_Boss_Small:
                case EnemyManager.EnemyType.Turret_Boss:
                case EnemyManager.EnemyType.Sparkle_Boss:
                case EnemyManager.EnemyType.Spin_Boss:
                case EnemyManager.EnemyType.Goal:
                    // Boss and goal types move another half tile, onto the corner shared by four
                    // tiles. In the example, X becomes 192.
                    enemy.pos.X += mapTextureSize/2;
                    enemy.pos.Y += mapTextureSize/2;
                    break;
            }

            // Applies the final position through the enemy's own initialiser rather than only the
            // pos field.
            enemy.InitializePosAndRot(enemy.pos, enemy.rotation);

            
        }

        /// <summary>
        /// Renders the edit view in one sprite batch scaled by gameScreenScale. While the
        /// save-level screen is active, it draws that screen instead.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDevice graphicsDevice, Vector2 screenPos)
        {
            if (TheGame.globals.g_Screens.GetActiveScreen() == ScreenManager.ScreenType.SaveLevel)
            {
                TheGame.globals.g_Screens.Draw(spriteBatch);
                return;
            }

            Matrix spriteMatrix = Matrix.CreateScale(TheGame.globals.g_Defines.gameScreenScale);
            // BackToFront sorting orders the sprites by their layer depth, not by the order of the
            // calls below.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.AnisotropicClamp,
                DepthStencilState.Default, RasterizerState.CullNone, null, spriteMatrix);

            // The camera is the cursor, so the cursor is drawn at the fixed screen anchor while
            // the map scrolls under it.
            cursor.Draw(spriteBatch, screenPos, 1f, 0f, 0f);

            TheGame.globals.g_Map.DrawMap(spriteBatch, TheGame.globals.g_Camera.GetPos(), screenPos, 0f);
            TheGame.globals.g_Enemies.Draw(spriteBatch, TheGame.globals.g_Camera.GetPos(), screenPos, 1f, 0f, TheGame.globals.g_DrawLayers.Enemy);

            // A new line object is built every frame and rendered inside the same sprite batch.
            PrimitiveLine line = new PrimitiveLine(graphicsDevice);

            line.Depth = 0f;
            line.Colour = Color.Red;

            Vector2 mapPos = TheGame.globals.g_Camera.GetPos();
            int mapTextureSize = TheGame.globals.g_Map.GetMapTextureSize();
            int mapX = (int)System.Math.Floor(TheGame.globals.g_Camera.GetPos().X / mapTextureSize);
            int mapY = (int)System.Math.Floor(TheGame.globals.g_Camera.GetPos().Y / mapTextureSize);

            // When the cursor tile is in range, draws a red square around it.
            if (mapX >= 0 && mapX <= TheGame.globals.g_Map.GetMapSizeX() &&
                mapY >= 0 && mapY <= TheGame.globals.g_Map.GetMapSizeY())
            {
                line.ClearVectors();

                Vector2 pos1 = Vector2.Zero;
                Vector2 pos2 = Vector2.Zero;
                Vector2 pos3 = Vector2.Zero;
                Vector2 pos4 = Vector2.Zero;

                // Builds the tile's corners clockwise in world space, then converts them to screen
                // space by subtracting the camera position and adding the anchor. With 64-unit
                // tiles and the camera at (200, 100), the tile is (3, 1), and its first corner
                // (192, 64) ends up at screenPos + (-8, -36).
                pos1.X = mapX * mapTextureSize;
                pos1.Y = mapY * mapTextureSize;

                pos2 = pos1;
                pos2.X += mapTextureSize;

                pos3 = pos2;
                pos3.Y += mapTextureSize;

                pos4 = pos3;
                pos4.X -= mapTextureSize;

                pos1 -= mapPos;
                pos2 -= mapPos;
                pos3 -= mapPos;
                pos4 -= mapPos;

                pos1 += screenPos;
                pos2 += screenPos;
                pos3 += screenPos;
                pos4 += screenPos;

                line.AddVector(pos1);
                line.AddVector(pos2);
                line.AddVector(pos3);
                line.AddVector(pos4);
                // Adding the first corner again closes the outline.
                line.AddVector(pos1);
                line.Render(spriteBatch);
            }

            // Debug text at a fixed screen point shows the camera coordinates, truncated to
            // integers, and the cursor tile.
            Vector2 textPos = Vector2.Zero;
            textPos.X = 100;
            textPos.Y = 200;

            string text;
            int topText = (int)TheGame.globals.g_Camera.GetPos().X;
            int botText = (int)TheGame.globals.g_Camera.GetPos().Y;
            
            text = "CamPos.X: " + topText.ToString() + "\nCamPos.Y: " + botText.ToString();
            text += "\nMapPos X: " + mapX.ToString() + "\nMapPos Y: " + mapY.ToString();
            Vector2 origin = Vector2.Zero;
            spriteBatch.DrawString(Fonts.HudScoreFont, text, textPos, Color.Red, 0.0f, origin, 1.0f, SpriteEffects.None, 0.1f);

            // The edit panels are drawn before End, so they share this batch's scale and depth
            // sorting.
            DrawEditPanels(gameTime, spriteBatch, graphicsDevice, screenPos);

            spriteBatch.End();
        }
    }
}
