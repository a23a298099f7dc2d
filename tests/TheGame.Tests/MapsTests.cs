/*
 * Builds default maps and checks three things: circle-against-tile collision, that a written map
 * file loads back, and that resizing shifts tiles and the start. The two collision tests touch
 * only the Maps object. The file and resize tests run inside game.Run, and loading also moves the
 * game's player tank to the stored start.
 */
using System.IO;
using Microsoft.Xna.Framework;
using TheGameNamespace;
using Xunit;

namespace TheGame.Tests
{
    [Collection("Game")]
    public class MapsTests
    {
        readonly GameFixture game;

        public MapsTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// The default map: 16 by 12 tiles of 64 units, solid at the edge and open inside.
        /// </summary>
        static Maps OpenMap()
        {
            return new Maps();
        }

        [Fact]
        public void SolidTileStopsACircleAndOpenFloorDoesNot()
        {
            Maps map = OpenMap();
            Vector2 hit = Vector2.Zero;
            // Tile (5, 5) spans 320 to 384. A tank of radius 42 moving toward it from the left.
            map.currentMap[5, 5].collisionIndex = Maps.CollisionTile.solid;
            // With radius 42, ending at x 280 puts the circle's edge at 322, inside the tile that
            // starts at 320. Ending at 270 leaves the edge at 312, short of the tile.
            Assert.True(map.IsMapCollisionRay(new Vector2(270, 352), new Vector2(280, 352), 42, ref hit));
            Assert.False(map.IsMapCollisionRay(new Vector2(260, 352), new Vector2(270, 352), 42, ref hit));
            // The border counts, and so does anything outside the map.
            Assert.True(map.IsMapCollisionRay(new Vector2(100, 300), new Vector2(90, 300), 42, ref hit));
            Assert.True(map.IsMapCollisionRay(new Vector2(-500, -500), new Vector2(-510, -500), 5, ref hit));
        }

        [Fact]
        public void DiagonalTileIsSolidOnlyInItsHalf()
        {
            Maps map = OpenMap();
            Vector2 hit = Vector2.Zero;
            // Tile (5, 5) from 320 to 384; solidSE fills the half below and right of its diagonal.
            map.currentMap[5, 5].collisionIndex = Maps.CollisionTile.solidSE;
            // Inside the tile, (372, 372) sits at (52, 52), where x plus y is over 64, so it lies
            // on the solidSE side; (332, 332) sits at (12, 12), on the other side. A radius of 2
            // keeps each circle on one side of the diagonal.
            Assert.True(map.IsMapCollisionRay(new Vector2(372, 372), new Vector2(370, 370), 2, ref hit));
            Assert.False(map.IsMapCollisionRay(new Vector2(332, 332), new Vector2(334, 334), 2, ref hit));

            map.currentMap[5, 5].collisionIndex = Maps.CollisionTile.solidNW;
            Assert.True(map.IsMapCollisionRay(new Vector2(332, 332), new Vector2(334, 334), 2, ref hit));
            Assert.False(map.IsMapCollisionRay(new Vector2(372, 372), new Vector2(370, 370), 2, ref hit));
        }

        [Fact]
        public void WrittenMapLoadsBackWithItsTilesAndStart()
        {
            game.Run(() =>
            {
                Maps map = OpenMap();
                map.currentMap[3, 4].textureIndex = 7;
                map.currentMap[3, 4].collisionIndex = Maps.CollisionTile.solidNW;
                map.currentMap[3, 4].tileRotation = 1.5f;
                map.startPos = new Vector2(200, 260);
                string file = "RoundTripmap.txt";
                map.WriteMapFile(file);

                Maps loaded = OpenMap();
                // Growing the target to 19 by 14 first means the 16 by 12 checks pass only if
                // loading takes the size from the file.
                loaded.ModifyMapSize(0, 2, 0, 3);
                loaded.LoadMapFile(file);
                Assert.Equal(16, loaded.GetMapSizeX());
                Assert.Equal(12, loaded.GetMapSizeY());
                Assert.Equal(7, loaded.currentMap[3, 4].textureIndex);
                Assert.Equal(Maps.CollisionTile.solidNW, loaded.currentMap[3, 4].collisionIndex);
                Assert.Equal(1.5f, loaded.currentMap[3, 4].tileRotation);
                Assert.Equal(new Vector2(200, 260), TheGameNamespace.TheGame.playerTank.pos);
                File.Delete(file);
            });
        }

        [Fact]
        public void ResizingAddsSolidEdgesAndMovesTheStart()
        {
            game.Run(() =>
            {
                Maps map = OpenMap();
                Vector2 start = map.startPos;
                // The third and fourth arguments change the width: 16 + 2 - 3 = 15. The first adds
                // a row: 12 + 1 = 13. Two columns and one row added before the old grid shift the
                // start by (2 × 64, 1 × 64) = (128, 64).
                map.ModifyMapSize(1, 0, 2, -3);
                Assert.Equal(16 + 2 - 3, map.GetMapSizeX());
                Assert.Equal(13, map.GetMapSizeY());
                Assert.Equal(Maps.CollisionTile.solid, map.currentMap[0, 0].collisionIndex);
                // Old tile (1, 1), open floor, is now at (3, 2).
                Assert.Equal(Maps.CollisionTile.empty, map.currentMap[3, 2].collisionIndex);
                Assert.Equal(start + new Vector2(128, 64), map.startPos);
            });
        }
    }
}
