/*
 * Drives the map editor inside the running game and checks its effects on the map, the enemies and
 * the level files. Each test gets a fresh default map, an empty enemy list, edit mode on and the
 * cursor inside tile (5, 5), and edit mode is turned off again after it. Input reaches the game as
 * virtual pad presses through the fixture, or as keys written straight into MonoGame's keyboard
 * list. Results are read back with game.Get. The save tests overwrite level files on disk and
 * restore their text in finally blocks. Tests in the "Game" collection share one fixture and are
 * not run in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TheGameNamespace;
using Xunit;

namespace TheGame.Tests
{
    /// <summary>
    /// The map editor as the program runs it with edit mode on, starting from the map the
    /// program starts with: 16 by 12 tiles of 64 units, solid texture 0 at the edge and floor
    /// texture 1 inside.
    /// </summary>
    [Collection("Game")]
    public class EditorTests : IDisposable
    {
        readonly GameFixture game;

        public EditorTests(GameFixture game)
        {
            this.game = game;
            // Reaching the start screen comes first, so the reset below is not undone by anything
            // that screen loads.
            game.ToStartScreen();
            game.Run(() =>
            {
                globals.g_Map = new Maps();
                globals.g_Enemies.ClearList();
                globals.isEditMapModeActive = true;
            });
            // (370, 370) is 50 units into tile (5, 5), since 370 / 64 floors to 5.
            CursorTo(new Vector2(5 * 64 + 50, 5 * 64 + 50));
        }

        public void Dispose()
        {
            // xUnit makes a new instance per test, so this runs after every test.
            game.Run(() => globals.isEditMapModeActive = false);
        }

        static Globals globals
        {
            get { return TheGameNamespace.TheGame.globals; }
        }

        static Maps.MapTile Tile(int x, int y)
        {
            // MapTile is a struct, so this returns a copy taken when Get runs, not a live view of
            // the tile.
            return globals.g_Map.currentMap[x, y];
        }

        void CursorTo(Vector2 pos)
        {
            // The editor cursor is the camera's world position, as CursorFollowsTheLeftStick
            // checks.
            game.Run(() => globals.g_Camera.worldPos = pos);
        }

        /// <summary>
        /// Presses keys for one frame through MonoGame's own list of keys that are down.
        /// </summary>
        void PressKeys(params Keys[] keys)
        {
            // Space and the arrow keys have no virtual pad button, so the keys are put into this
            // private list instead.
            List<Keys> down = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            game.Run(() => down.AddRange(keys));
            game.Frames(1);
            // Releasing for a frame lets a later PressKeys of the same key count as a new press,
            // since IsNewKeyPress needs the key up in the previous frame.
            game.Run(() => down.RemoveAll(k => Array.IndexOf(keys, k) >= 0));
            game.Frames(1);
        }

        [Fact]
        public void CursorFollowsTheLeftStick()
        {
            game.Hold(Buttons.LeftThumbstickRight, 10);
            game.Hold(Buttons.LeftThumbstickDown, 10);
            Vector2 pos = game.Get(() => globals.g_Camera.worldPos);
            Assert.True(pos.X > 5 * 64 + 50 + 50);
            Assert.True(pos.Y > 5 * 64 + 50 + 50);
            // The tile is the position divided by 64, so (430, 430) would give tile (6, 6).
            Assert.Equal(new Point((int)pos.X / 64, (int)pos.Y / 64), game.Get(() => globals.g_Map.EditTilePos));
        }

        [Fact]
        public void TriggersCycleTheTileUnderTheCursor()
        {
            // Tile (5, 5) starts as floor texture 1, and one step up gives texture 2, which is
            // solid.
            game.Press(Buttons.RightTrigger);
            Assert.Equal(2, game.Get(() => Tile(5, 5).textureIndex));
            Assert.Equal(Maps.CollisionTile.solid, game.Get(() => Tile(5, 5).collisionIndex));
            // Three steps down from 2 go to 1, then 0, then wrap to 31, the last of the 32
            // textures.
            game.Press(Buttons.LeftTrigger);
            game.Press(Buttons.LeftTrigger);
            game.Press(Buttons.LeftTrigger);
            // Below 0 it wraps to the last texture, which is floor.
            Assert.Equal(31, game.Get(() => Tile(5, 5).textureIndex));
            Assert.Equal(Maps.CollisionTile.empty, game.Get(() => Tile(5, 5).collisionIndex));
        }

        [Fact]
        public void PaintButtonsPaintFloorSolidAndTheLastTile()
        {
            game.Press(Buttons.LeftShoulder);
            Assert.Equal(Maps.CollisionTile.solid, game.Get(() => Tile(5, 5).collisionIndex));
            game.Press(Buttons.B);
            Assert.Equal(Maps.CollisionTile.empty, game.Get(() => Tile(5, 5).collisionIndex));
            game.Press(Buttons.RightTrigger);
            // (458, 330) lies in tile (7, 5), because 458 / 64 = 7 and 330 / 64 = 5.
            CursorTo(new Vector2(7 * 64 + 10, 5 * 64 + 10));
            // Y paints the texture last picked with the triggers, which is 2 here.
            game.Press(Buttons.Y);
            Assert.Equal(2, game.Get(() => Tile(7, 5).textureIndex));
        }

        [Fact]
        public void AMakesADiagonalAgainstSolidNeighbours()
        {
            // With world Y growing downward, [5, 4] is above the cursor tile and [4, 5] is to its
            // left.
            game.Run(() => { globals.g_Map.currentMap[5, 4].collisionIndex = Maps.CollisionTile.solid; globals.g_Map.currentMap[4, 5].collisionIndex = Maps.CollisionTile.solid; });
            game.Press(Buttons.A);
            Assert.Equal(7, game.Get(() => Tile(5, 5).textureIndex));
            Assert.Equal(Maps.CollisionTile.solidNW, game.Get(() => Tile(5, 5).collisionIndex));
            // Again, its alternate piece.
            game.Press(Buttons.A);
            Assert.Equal(14, game.Get(() => Tile(5, 5).textureIndex));
        }

        [Fact]
        public void SpaceAddsEdgesAndCorners()
        {
            // Tile (0, 5) is on the left edge, (5, 0) on the top edge and (0, 0) a corner of the
            // default map.
            PressKeys(Keys.Space);
            Assert.Equal(2, game.Get(() => Tile(0, 5).textureIndex));
            Assert.Equal(4, game.Get(() => Tile(5, 0).textureIndex));
            Assert.Equal(13, game.Get(() => Tile(0, 0).textureIndex));
        }

        [Fact]
        public void RightShoulderCyclesTheEnemyThroughEveryTypeAndDPadLeftDeletesIt()
        {
            Vector2 cursor = game.Get(() => globals.g_Camera.worldPos);
            for (int type = 0; type < (int)EnemyManager.EnemyType.EnemyLast; type++)
            {
                game.Press(Buttons.RightShoulder);
                Enemy enemy = game.Get(() => globals.g_Enemies.GetEnemy(cursor));
                Assert.Equal((EnemyManager.EnemyType)type, enemy.GetEnemyType());
                if (type == 0)
                    Assert.Equal(new Vector2(352, 352), enemy.pos);
            }
            // One more press after the last type removes the enemy.
            game.Press(Buttons.RightShoulder);
            Assert.Null(game.Get(() => globals.g_Enemies.GetEnemy(cursor)));

            game.Press(Buttons.RightShoulder);
            game.Press(Buttons.DPadLeft);
            Assert.Null(game.Get(() => globals.g_Enemies.GetEnemy(cursor)));
        }

        [Fact]
        public void ArrowKeysGrowTheMapAndShiftShrinksIt()
        {
            // Up adds a row, giving 12 + 1 = 13. Shift with Right removes a column, giving 16 - 1
            // = 15, and both keys are down in the same frame.
            PressKeys(Keys.Up);
            Assert.Equal(13, game.Get(() => globals.g_Map.GetMapSizeY()));
            PressKeys(Keys.LeftShift, Keys.Right);
            Assert.Equal(15, game.Get(() => globals.g_Map.GetMapSizeX()));
        }

        [Fact]
        public void BackReloadsTheEnemiesOfTheSelectedLevel()
        {
            game.Run(() => globals.g_GameMode.currentSaveLevelIndex = 0);
            game.Press(Buttons.Back);
            // Begin's goal.
            Assert.Equal(EnemyManager.EnemyType.Goal, game.Get(() => globals.g_Enemies.GetEnemy(new Vector2(640, 192)).GetEnemyType()));
        }

        [Fact]
        public void LevelSaveKeepsTheGunRotationOfASpinTurret()
        {
            string map = "Content/Levels/Survival30map.txt";
            string enemies = "Content/Levels/Survival30enemy.txt";
            string savedMap = File.ReadAllText(map);
            string savedEnemies = File.ReadAllText(enemies);
            // The test writes the real level files, so their text is restored even when an assert
            // fails.
            try
            {
                // One Turret_Spin with its gun turned 1.5 radians.
                File.WriteAllLines(enemies, new[] { "1", "160", "160", "1.5", "3" });
                game.Run(() => globals.g_GameMode.currentSaveLevelIndex = 50);
                game.Press(Buttons.Back);
                // X opens the save screen and A saves, with the enemies that Back loaded from the
                // file written above.
                game.Press(Buttons.X);
                game.Press(Buttons.A);
                Assert.Equal("1.5", File.ReadAllLines(enemies)[3]);
            }
            finally
            {
                File.WriteAllText(map, savedMap);
                File.WriteAllText(enemies, savedEnemies);
            }
        }

        [Fact]
        public void LevelSaveWritesTheLevelAndLoadLevelLoadsItBack()
        {
            string map = "Content/Levels/Survival30map.txt";
            string enemies = "Content/Levels/Survival30enemy.txt";
            string savedMap = File.ReadAllText(map);
            string savedEnemies = File.ReadAllText(enemies);
            try
            {
                game.Run(() => globals.g_GameMode.currentSaveLevelIndex = 0);
                // Tile (5, 5) is made solid and an enemy is placed on it, so both can be checked
                // after the level is saved and loaded again.
                game.Press(Buttons.LeftShoulder);
                game.Press(Buttons.RightShoulder);
                game.Press(Buttons.X);
                Assert.Equal(ScreenManager.ScreenType.SaveLevel, game.ActiveScreen);
                // From the first name, left wraps to the last: Survival30.
                game.Press(Buttons.DPadLeft);
                game.Press(Buttons.A);
                Assert.NotEqual(ScreenManager.ScreenType.SaveLevel, game.ActiveScreen);
                Assert.Equal("16 12", File.ReadAllLines(map)[0]);
                Assert.Equal("1", File.ReadAllLines(enemies)[0]);

                // Painting the tile floor and deleting the enemy first means that only the load
                // can bring them back.
                game.Press(Buttons.B);
                game.Press(Buttons.DPadLeft);
                game.Press(Buttons.X);
                game.Press(Buttons.DPadDown);
                // Load Level
                game.Press(Buttons.A);
                Assert.Equal(Maps.CollisionTile.solid, game.Get(() => Tile(5, 5).collisionIndex));
                Assert.Equal(EnemyManager.EnemyType.Turret_Small, game.Get(() => globals.g_Enemies.GetEnemy(new Vector2(352, 352)).GetEnemyType()));
            }
            finally
            {
                File.WriteAllText(map, savedMap);
                File.WriteAllText(enemies, savedEnemies);
            }
        }
    }
}
