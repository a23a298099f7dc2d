/*
 * Runs an in-game level editor over the global map, camera and enemy manager. Update pans the
 * camera with the left stick and finds the map tile under the camera. Gamepad buttons then repaint
 * that tile, cycle or delete the enemy on it, reload enemies or open the level-save screen, and
 * the arrow keys resize the map. Draw outlines that tile in red over the map and enemies and
 * prints the camera and tile coordinates. While the SaveLevel screen is on top, both methods hand
 * everything to the screen manager, so the editor is frozen until that screen goes away.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace
{
    public class MapEditor
    {
        /// <summary>
        /// Gamepad flags: each is set while its button is held and cleared on release, which is
        /// when the button's action runs, so triggers, shoulders and A act once per release rather
        /// than on every frame.
        /// </summary>
        bool rightTriggerDown = false;
        bool leftTriggerDown = false;
        bool rightShoulderDown = false;
        bool leftShoulderDown = false;
        bool AButtonDown = false;
        /// <summary>
        /// Keyboard flags work the other way round: the action runs on the first frame an arrow key
        /// is down, and the flag blocks repeats until the key is released.
        /// </summary>
        bool upKeyDown = false;
        bool downKeyDown = false;
        bool leftKeyDown = false;
        bool rightKeyDown = false;
        /// <summary>
        /// Texture index of the most recent tile change; holding Y repaints the current tile with
        /// it. It starts at 0.
        /// </summary>
        int lastMapTexture = 0;

        /// <summary> Object classes/model  </summary>
        SpriteAnimatingObject cursor;

        /// <summary>  Load asset  </summary>
        public void LoadContent()
        {
            // Builds the cursor sprite that Draw places at screenPos; Draw uses it without a null
            // check, so this must run before the first Draw.
            cursor = new SpriteAnimatingObject();
            cursor.AddAnim("idle", "Textures/Tank/cursor", 1, (int)(TheGame.globals.g_Defines.animFPS), true);
            cursor.PlayAnim("idle");
        }

        public void Update(GameTime gameTime)
        {
            // While the save screen is on top, only the screen manager updates and all the editor
            // input below is skipped.
            if (TheGame.globals.g_Screens.GetActiveScreen() == ScreenManager.ScreenType.SaveLevel)
            {
                TheGame.globals.g_Screens.Update(gameTime.ElapsedGameTime.Seconds);
                return;
            }
            
            // Pan speed is three times the tank speed, scaled by the frame time so the camera
            // moves at the same rate at any frame rate.
            float speed = TheGame.globals.g_Defines.tankSpeed * 3f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            Vector2 movement = Vector2.Zero;
            
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);
            GamePadThumbSticks ts = gamePadState.ThumbSticks;
            Vector2 movementValues = ts.Left;

            // Stick X is negative to the left and Y is positive upward, so adding X covers both
            // left and right, and subtracting Y makes pushing up move toward smaller world Y. The
            // direction buttons only count once the stick is pushed past their threshold, so small
            // deflections give no movement.
            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftThumbstickLeft))
                movement.X += speed * movementValues.X;
            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftThumbstickRight))
                movement.X += speed * movementValues.X;
            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftThumbstickUp))
                movement.Y -= speed * movementValues.Y;
            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftThumbstickDown))
                movement.Y -= speed * movementValues.Y;

            TheGame.globals.g_Camera.worldPos += movement;

            // Tile under the camera by integer division: with size 64 and camera (130, 70) the
            // tile is (2, 1). Division truncates toward zero, so positions just below 0 also give
            // tile 0.
            int x = (int)TheGame.globals.g_Camera.GetPos().X;
            int y = (int)TheGame.globals.g_Camera.GetPos().Y;
            int size = TheGame.globals.g_Map.GetMapTextureSize();

            x /= size;
            y /= size;

            // Every edit below needs a valid tile index, so while the camera is off the map
            // nothing here runs, including the map resizing.
            if (x >= 0 && x < TheGame.globals.g_Map.GetMapSizeX()
                && y >= 0 && y < TheGame.globals.g_Map.GetMapSizeY())
            {
                // Starts from the tile's current texture so that the triggers step relative to it.
                int texture = TheGame.globals.g_Map.currentMap[x, y].textureIndex;
                bool change = false;

                // Right shoulder on release cycles the enemy type on this tile through CycleEnemy.
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.RightShoulder))
                    rightShoulderDown = true;
                else if (GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.RightShoulder) && rightShoulderDown == true)
                {
                    rightShoulderDown = false;
                    CycleEnemy();
                }

                // Y, B and left shoulder act every frame they are held and are checked in this
                // order, so when several are held the later one wins: left shoulder over B, and B
                // over Y.
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.Y))
                {
                    change = true;
                    texture = lastMapTexture;
                }
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.B))
                {
                    change = true;
                    texture = 1; // empty
                }
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftShoulder))
                {
                    change = true;
                    texture = 0;
                }

                // D-pad left removes the enemy found at the camera position, once per new press.
                if (TheGame.IsNewButtonPress(Buttons.DPadLeft))
                    DeleteEnemy();
                // Back reads the enemy file of the currently selected save level, whose path is
                // built as Content/Levels/ plus the level name plus enemy.txt.
                if (TheGame.IsNewButtonPress(Buttons.Back))
                {
                    string levelName = TheGame.globals.g_GameMode.saveLevelNames[TheGame.globals.g_GameMode.currentSaveLevelIndex];
                    TheGame.globals.g_Enemies.ReadEnemyFile("Content/Levels/" + levelName + "enemy.txt");
                }

                // Triggers step the texture index on release and wrap around. With
                // maxMapTextureCount 32, stepping up from 31 gives 0 and stepping down from 0
                // gives 31. They run after Y, B and left shoulder, so they step from whatever
                // those just chose.
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.RightTrigger))
                    rightTriggerDown = true;
                else if (GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.RightTrigger) && rightTriggerDown == true)
                {
                    rightTriggerDown = false;
                    change = true;
                    texture++;
                    if (texture == TheGame.globals.g_Map.maxMapTextureCount)
                        texture = 0;
                }


                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.LeftTrigger))
                    leftTriggerDown = true;
                else if (GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.LeftTrigger) && leftTriggerDown == true)
                {
                    leftTriggerDown = false;
                    change = true;
                    texture--;
                    if (texture < 0)
                        texture = TheGame.globals.g_Map.maxMapTextureCount - 1;
                }
                
                // Applies the chosen texture: it becomes lastMapTexture, the rotation is reset,
                // and the collision is set from the index alone, overwriting whatever the tile
                // had.
                if (change == true)
                {
                    lastMapTexture = texture;
                    // Stored as a byte; the wrap above keeps trigger results between 0 and
                    // maxMapTextureCount - 1.
                    TheGame.globals.g_Map.currentMap[x, y].textureIndex = (byte)texture;
                    TheGame.globals.g_Map.currentMap[x, y].tileRotation = 0f;
                    // Indices 3, 5, 7 and 9 get the four diagonal solid kinds, 1 and 23 to 31 are
                    // empty, and every other index, including any not listed, is solid.
                    switch (texture)
                    { 
                        case 0: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solid; break;
                        case 1: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.empty; break;
                        case 2: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solid; break;
                        case 3: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solidSE; break;
                        case 4: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solid; break;
                        case 5: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solidSW; break;
                        case 6: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solid; break;
                        case 7: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solidNW; break;
                        case 8: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solid; break;
                        case 9: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solidNE; break;
                        case 23: 
                        case 24: 
                        case 25: 
                        case 26: 
                        case 27: 
                        case 28:
                        case 29:
                        case 30:
                        case 31:

                            TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.empty; break;
                        default: TheGame.globals.g_Map.currentMap[x, y].collisionIndex = Maps.CollisionTile.solid; break;
                    }
                }

                // A on release pushes the SaveLevel screen, which from the next frame takes over
                // Update and Draw.
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A))
                    AButtonDown = true;
                else if (GamePad.GetState(PlayerIndex.One).IsButtonUp(Buttons.A) && AButtonDown == true)
                {
                    AButtonDown = false;
                    TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.SaveLevel);
                }

                // Each arrow key calls ModifyMapSize with 1 in its own argument slot (Up first,
                // Down second, Left third, Right fourth), or with -1 when either Shift key is
                // held.
                if (Keyboard.GetState().IsKeyUp((Keys.Up)))
                    upKeyDown = false;
                else if (Keyboard.GetState().IsKeyDown((Keys.Up)) && upKeyDown == false)
                {
                    upKeyDown = true;
                    if (Keyboard.GetState().IsKeyDown((Keys.LeftShift)) || Keyboard.GetState().IsKeyDown(Keys.RightShift))
                        TheGame.globals.g_Map.ModifyMapSize(-1, 0, 0, 0);
                    else
                        TheGame.globals.g_Map.ModifyMapSize(1, 0, 0, 0);
                }

                if (Keyboard.GetState().IsKeyUp((Keys.Down)))
                    downKeyDown = false;
                else if (Keyboard.GetState().IsKeyDown((Keys.Down)) && downKeyDown == false)
                {
                    downKeyDown = true;
                    if (Keyboard.GetState().IsKeyDown((Keys.LeftShift)) || Keyboard.GetState().IsKeyDown(Keys.RightShift))
                        TheGame.globals.g_Map.ModifyMapSize(0, -1, 0, 0);
                    else
                        TheGame.globals.g_Map.ModifyMapSize(0, 1, 0, 0);
                }

                if (Keyboard.GetState().IsKeyUp((Keys.Left)))
                    leftKeyDown = false;
                else if (Keyboard.GetState().IsKeyDown((Keys.Left)) && leftKeyDown == false)
                {
                    leftKeyDown = true;
                    if (Keyboard.GetState().IsKeyDown((Keys.LeftShift)) || Keyboard.GetState().IsKeyDown(Keys.RightShift))
                        TheGame.globals.g_Map.ModifyMapSize(0, 0, -1, 0);
                    else
                        TheGame.globals.g_Map.ModifyMapSize(0, 0, 1, 0);
                }

                if (Keyboard.GetState().IsKeyUp((Keys.Right)))
                    rightKeyDown = false;
                else if (Keyboard.GetState().IsKeyDown((Keys.Right)) && rightKeyDown == false)
                {
                    rightKeyDown = true;
                    if (Keyboard.GetState().IsKeyDown((Keys.LeftShift)) || Keyboard.GetState().IsKeyDown(Keys.RightShift))
                    {
                        TheGame.globals.g_Map.ModifyMapSize(0, 0, 0, -1);
                        return;
                    }
                    else
                        TheGame.globals.g_Map.ModifyMapSize(0, 0, 0, 1);
                }
            }
        }

        /// <summary>
        /// Removes the enemy that GetEnemy finds at the camera position and does nothing when there
        /// is none.
        /// </summary>
        protected void DeleteEnemy()
        {
            Enemy e = TheGame.globals.g_Enemies.GetEnemy(TheGame.globals.g_Camera.GetPos());
            if (e != null)
                TheGame.globals.g_Enemies.RemoveEnemy(e);
        }
        /// <summary>
        /// Replaces the enemy at the camera position with the next enemy type, or places a
        /// Turret_Small on an empty spot. Stepping past the last type leaves the spot empty, so
        /// repeated presses go through every type and then clear the tile.
        /// </summary>
        protected void CycleEnemy()
        {
            EnemyManager.EnemyType type = EnemyManager.EnemyType.None;
            Enemy oldEnemy = TheGame.globals.g_Enemies.GetEnemy(TheGame.globals.g_Camera.GetPos());
            if (oldEnemy != null)
            {
                type = oldEnemy.GetEnemyType();
                // The next type is simply the next enum value, so this depends on the order of
                // EnemyType.
                type++;
                TheGame.globals.g_Enemies.RemoveEnemy(oldEnemy);
            }
            if (type == EnemyManager.EnemyType.EnemyLast) // this will delete the enemy on that spot
                return;
            // None here means that no enemy was found at the camera position.
            if (type == EnemyManager.EnemyType.None)
                type = EnemyManager.EnemyType.Turret_Small;

            Enemy e = TheGame.globals.g_Enemies.CreateEnemy(type);
            
            // get camera pos and position on center of map tile
            e.pos = TheGame.globals.g_Camera.GetPos();
            // Snaps to the centre of the tile: size 64 and camera (130, 70) give tile (2, 1) and
            // position (160, 96).
            int x = (int)TheGame.globals.g_Camera.GetPos().X;
            int y = (int)TheGame.globals.g_Camera.GetPos().Y;
            int size = TheGame.globals.g_Map.GetMapTextureSize();
            Vector2 center;
            center.X = size / 2;
            center.Y = size / 2;

            x /= size;
            y /= size;

            e.pos.X = (x * size) + center.X;
            e.pos.Y = (y * size) + center.Y;

            switch(type)
            {
                // Small breakable barriers sit a quarter tile from the centre, toward the camera's
                // side. In the example the camera is left of and above the centre, so X becomes
                // 144 and Y becomes 80.
                case EnemyManager.EnemyType.BarrierBreakable_Small:
                    if ((int)TheGame.globals.g_Camera.GetPos().X < e.pos.X)
                        e.pos.X -= center.X / 2;
                    else
                        e.pos.X += center.X / 2;
                    if ((int)TheGame.globals.g_Camera.GetPos().Y < e.pos.Y)
                        e.pos.Y -= center.Y / 2;
                    else
                        e.pos.Y += center.Y / 2;
                break;
                // Boss types move a further half tile in both axes, onto the tile's lower-right
                // corner, which is (192, 128) in the example.
                case EnemyManager.EnemyType.Turret_Boss_Small:
                case EnemyManager.EnemyType.Turret_Boss:
                case EnemyManager.EnemyType.Sparkle_Boss:
                case EnemyManager.EnemyType.Spin_Boss:
                    e.pos.X += size / 2;
                    e.pos.Y += size / 2;
                    break;
            }

            // Applies the final position together with the enemy's current rotation.
            e.InitializePosAndRot(e.pos, e.rotation);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDevice graphicsDevice, Vector2 screenPos)
        {
            // Overlay screen
            if (TheGame.globals.g_Screens.GetActiveScreen() == ScreenManager.ScreenType.SaveLevel)
            {
                TheGame.globals.g_Screens.Draw(spriteBatch);
                return;
            }

            Matrix scaleMatrix = Matrix.CreateScale(TheGame.globals.g_Defines.gameScreenScale);
            // Scaled by gameScreenScale and sorted BackToFront, so layer depth rather than call
            // order decides what covers what.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.AnisotropicClamp, DepthStencilState.Default, RasterizerState.CullNone, null, scaleMatrix);
            cursor.Draw(spriteBatch, screenPos, 1f, 0f, 0f);
            // Map and enemies are placed from the camera position and screenPos, the same
            // world-to-screen shift the outline uses below.
            TheGame.globals.g_Map.DrawMap(spriteBatch, TheGame.globals.g_Camera.GetPos(), screenPos, 0f);
            TheGame.globals.g_Enemies.Draw(spriteBatch, TheGame.globals.g_Camera.GetPos(), screenPos, 1f, 0.0f, TheGame.globals.g_DrawLayers.Enemy);

            PrimitiveLine line = new PrimitiveLine(graphicsDevice);
            line.Depth = 0.0f;
            line.Colour = Color.Red;
            Vector2 worldPos = TheGame.globals.g_Camera.GetPos();
            int x = (int)TheGame.globals.g_Camera.GetPos().X;
            int y = (int)TheGame.globals.g_Camera.GetPos().Y;
            int size = TheGame.globals.g_Map.GetMapTextureSize();

            x /= size;
            y /= size;

            if (x >= 0 && x <= TheGame.globals.g_Map.GetMapSizeX()
                && y >= 0 && y <= TheGame.globals.g_Map.GetMapSizeY())
            {
                line.ClearVectors();
                Vector2 p = Vector2.Zero;
                Vector2 p2 = Vector2.Zero;
                Vector2 p3 = Vector2.Zero;
                Vector2 p4 = Vector2.Zero;
                // Corners run clockwise from the tile's top-left in world space: size 64 and tile
                // (2, 1) give (128, 64), (192, 64), (192, 128) and (128, 128).
                p.X = x * size;
                p.Y = y * size;
                p2 = p;
                p2.X += size;
                p3 = p2;
                p3.Y += size;
                p4 = p3;
                p4.X -= size;

                // Draw on tile
                p -= worldPos;
                p += screenPos;
                p2 -= worldPos;
                p2 += screenPos;
                p3 -= worldPos;
                p3 += screenPos;
                p4 -= worldPos;
                p4 += screenPos;
                line.AddVector(p);
                line.AddVector(p2);
                line.AddVector(p3);
                line.AddVector(p4);
                line.AddVector(p);
                line.Render(spriteBatch);
            }

            // Debug text at a fixed (100, 200) with depth 0.1; x and y hold the tile indices here
            // even when the outline was skipped.
            Vector2 pos = Vector2.Zero;
            pos.X = 100;
            pos.Y = 200;
            string info = "CamPos.X: " + ((int)(TheGame.globals.g_Camera.GetPos().X)).ToString()
                            + "\nCamPos.Y: " + ((int)(TheGame.globals.g_Camera.GetPos().Y)).ToString()
                            + "\nMapPos X: " + x.ToString()
                            + "\nMapPos Y: " + y.ToString();

            spriteBatch.DrawString(Fonts.HudScoreFont, info,
                                   pos,
                                   Color.Red,
                                   0.0f,
                                   Vector2.Zero,
                                   1.0f,
                                   SpriteEffects.None,
                                   0.1f);
            // Ends the single batch begun above, which also holds the outline and the text.
            spriteBatch.End();
        }
    }
}
