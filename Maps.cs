using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    /// <summary>
    /// The tile grid of the current level. currentMap[x, y] is column x, row y, and world Y grows
    /// downward. Each tile is mapTextureSize world units on a side and has a texture, a rotation
    /// and a collision kind. The map file also carries the player tank's start point.
    /// </summary>
    public class Maps
    {
        /// <summary>
        /// The diagonal kinds are solid in the named half of the tile, so solidSE is the triangle
        /// below and right of the line from the tile's top right to its bottom left.
        /// </summary>
        public enum CollisionTile
        {
            empty,
            solid,
            solidNE,
            solidNW,
            solidSE,
            solidSW,
        }

        public struct MapTile
        {
            public byte             textureIndex;
            public float            tileRotation;
            public CollisionTile    collisionIndex;
            /// <summary>
            /// Set by a collision test that asks for it, cleared by ClearDebugCollisionFlags.
            /// </summary>
            public bool             debugCollision;
        }

        public MapTile[,]   currentMap;
        public int          maxMapTextureCount = 32;
        /// <summary>
        /// Where the player tank is put when the map is loaded, in world units.
        /// </summary>
        public Vector2      startPos;
        /// <summary>
        /// The tile under the map editor's cursor.
        /// </summary>
        public Point        EditTilePos;

        protected int           mapTextureSize = 64;
        protected Texture2D[]   mapTextures;

        /// <summary>
        /// This runs before the graphics device exists, so the tile textures are loaded on the
        /// first draw.
        /// </summary>
        public Maps()
        {
            currentMap = new MapTile[16, 12];
            for (int x = 0; x < GetMapSizeX(); x++)
            {
                for (int y = 0; y < GetMapSizeY(); y++)
                {
                    bool isEdge = (x == 0 || y == 0 || x == GetMapSizeX() - 1 || y == GetMapSizeY() - 1);
                    currentMap[x, y].textureIndex = (byte)(isEdge ? 0 : 1);
                    currentMap[x, y].collisionIndex = isEdge ? CollisionTile.solid : CollisionTile.empty;
                }
            }
            startPos = new Vector2(GetMapSizeX() * mapTextureSize / 2, GetMapSizeY() * mapTextureSize / 2);
        }

        public int GetMapTextureSize()
        {
            return mapTextureSize;
        }

        public int GetMapSizeX()
        {
            return currentMap.GetLength(0);
        }

        public int GetMapSizeY()
        {
            return currentMap.GetLength(1);
        }

        /// <summary>
        /// A positive count adds that many rows or columns of solid tiles on the side, a negative
        /// count removes them. Rows added at the top or columns at the left move the tiles, so the
        /// start point and the enemies move with them. The map keeps at least one tile.
        /// </summary>
        public void ModifyMapSize(int top, int bottom, int left, int right)
        {
            int newSizeX = Math.Max(1, GetMapSizeX() + left + right);
            int newSizeY = Math.Max(1, GetMapSizeY() + top + bottom);
            MapTile[,] newMap = new MapTile[newSizeX, newSizeY];

            for (int x = 0; x < newSizeX; x++)
            {
                for (int y = 0; y < newSizeY; y++)
                {
                    int oldX = x - left;
                    int oldY = y - top;
                    if (oldX >= 0 && oldX < GetMapSizeX() && oldY >= 0 && oldY < GetMapSizeY())
                    {
                        newMap[x, y] = currentMap[oldX, oldY];
                    }
                    else
                    {
                        newMap[x, y].textureIndex = 0;
                        newMap[x, y].collisionIndex = CollisionTile.solid;
                    }
                }
            }
            currentMap = newMap;

            Vector2 offset = new Vector2(left * mapTextureSize, top * mapTextureSize);
            if (offset == Vector2.Zero)
                return;
            startPos += offset;
            foreach (Enemy enemy in TheGame.globals.g_Enemies.GetEnemiesInCircle(Vector2.Zero, float.MaxValue))
            {
                enemy.pos += offset;
                enemy.InitializePosAndRot(enemy.pos, enemy.rotation);
            }
        }

        public bool IsMapCollisionRay(Vector2 start, Vector2 end, float radius, ref Vector2 collisionPt)
        {
            return IsMapCollisionRay(start, end, radius, ref collisionPt, false);
        }

        /// <summary>
        /// Tests a circle of radius moving from start to end against every tile its end position
        /// can touch. Places outside the map count as solid. With markDebugCollision the tiles that
        /// were hit are flagged until ClearDebugCollisionFlags.
        /// </summary>
        public bool IsMapCollisionRay(Vector2 start, Vector2 end, float radius, ref Vector2 collisionPt, bool markDebugCollision)
        {
            if (start == end)
                return false;

            int minX = (int)Math.Floor((end.X - radius) / mapTextureSize);
            int maxX = (int)Math.Floor((end.X + radius) / mapTextureSize);
            int minY = (int)Math.Floor((end.Y - radius) / mapTextureSize);
            int maxY = (int)Math.Floor((end.Y + radius) / mapTextureSize);

            bool collided = false;
            for (int x = minX; x <= maxX; x++)
            {
                for (int y = minY; y <= maxY; y++)
                {
                    if (IsTileCollision(x, y, start, end, radius, ref collisionPt))
                    {
                        collided = true;
                        if (markDebugCollision && x >= 0 && x < GetMapSizeX() && y >= 0 && y < GetMapSizeY())
                        {
                            currentMap[x, y].debugCollision = true;
                        }
                    }
                }
            }
            return collided;
        }

        protected bool IsTileCollision(int x, int y, Vector2 start, Vector2 end, float radius, ref Vector2 collisionPt)
        {
            CollisionTile kind = CollisionTile.solid;
            if (x >= 0 && x < GetMapSizeX() && y >= 0 && y < GetMapSizeY())
            {
                kind = currentMap[x, y].collisionIndex;
            }

            Vector2 nw = new Vector2(x * mapTextureSize, y * mapTextureSize);
            Vector2 ne = nw + new Vector2(mapTextureSize, 0);
            Vector2 se = nw + new Vector2(mapTextureSize, mapTextureSize);
            Vector2 sw = nw + new Vector2(0, mapTextureSize);

            switch (kind)
            {
                case CollisionTile.solid:
                    Rectangle rect = new Rectangle((int)nw.X, (int)nw.Y, mapTextureSize, mapTextureSize);
                    return Collision.CollideRayToAARectangle(start, end, rect, radius, ref collisionPt);
                case CollisionTile.solidNE:
                    return IsTriangleCollision(start, end, nw, ne, se, radius, ref collisionPt);
                case CollisionTile.solidNW:
                    return IsTriangleCollision(start, end, nw, ne, sw, radius, ref collisionPt);
                case CollisionTile.solidSE:
                    return IsTriangleCollision(start, end, ne, se, sw, radius, ref collisionPt);
                case CollisionTile.solidSW:
                    return IsTriangleCollision(start, end, nw, se, sw, radius, ref collisionPt);
            }
            return false;
        }

        /// <summary>
        /// Collision.CollideRayToTriangle tests only the edges and corners, so an end point deep
        /// inside the triangle is tested here too.
        /// </summary>
        protected bool IsTriangleCollision(Vector2 start, Vector2 end, Vector2 tri1, Vector2 tri2, Vector2 tri3, float radius, ref Vector2 collisionPt)
        {
            if (Collision.CollideRayToTriangle(start, end, tri1, tri2, tri3, radius, ref collisionPt))
                return true;

            float side1 = Cross(tri2 - tri1, end - tri1);
            float side2 = Cross(tri3 - tri2, end - tri2);
            float side3 = Cross(tri1 - tri3, end - tri3);
            if ((side1 >= 0 && side2 >= 0 && side3 >= 0) || (side1 <= 0 && side2 <= 0 && side3 <= 0))
            {
                collisionPt = start;
                return true;
            }
            return false;
        }

        protected static float Cross(Vector2 a, Vector2 b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        public void ClearDebugCollisionFlags()
        {
            for (int x = 0; x < GetMapSizeX(); x++)
            {
                for (int y = 0; y < GetMapSizeY(); y++)
                {
                    currentMap[x, y].debugCollision = false;
                }
            }
        }

        /// <summary>
        /// The file is plain text: the map width and height, the start point, then one line per
        /// row with a "texture,collision,rotation" entry per tile. Like the enemy file, it is read
        /// from the title container. Loading puts the player tank at the start point.
        /// </summary>
        public void LoadMapFile(string fileName)
        {
            string[] lines;
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(fileName)))
            {
                lines = reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
            }
            string[] size = lines[0].Split(' ');
            string[] start = lines[1].Split(' ');

            MapTile[,] newMap = new MapTile[int.Parse(size[0]), int.Parse(size[1])];
            for (int y = 0; y < newMap.GetLength(1); y++)
            {
                string[] tiles = lines[2 + y].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                for (int x = 0; x < newMap.GetLength(0); x++)
                {
                    string[] values = tiles[x].Split(',');
                    newMap[x, y].textureIndex = byte.Parse(values[0]);
                    newMap[x, y].collisionIndex = (CollisionTile)int.Parse(values[1]);
                    newMap[x, y].tileRotation = float.Parse(values[2], CultureInfo.InvariantCulture);
                }
            }
            currentMap = newMap;
            startPos = new Vector2(float.Parse(start[0], CultureInfo.InvariantCulture), float.Parse(start[1], CultureInfo.InvariantCulture));

            if (TheGame.playerTank != null)
            {
                TheGame.playerTank.pos = startPos;
                TheGame.globals.g_Camera.worldPos = startPos;
            }
        }

        public void WriteMapFile(string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                writer.WriteLine(GetMapSizeX() + " " + GetMapSizeY());
                writer.WriteLine(startPos.X.ToString(CultureInfo.InvariantCulture) + " " + startPos.Y.ToString(CultureInfo.InvariantCulture));
                for (int y = 0; y < GetMapSizeY(); y++)
                {
                    string[] tiles = new string[GetMapSizeX()];
                    for (int x = 0; x < GetMapSizeX(); x++)
                    {
                        tiles[x] = currentMap[x, y].textureIndex + "," + (int)currentMap[x, y].collisionIndex + "," +
                            currentMap[x, y].tileRotation.ToString(CultureInfo.InvariantCulture);
                    }
                    writer.WriteLine(string.Join(" ", tiles));
                }
            }
        }

        /// <summary>
        /// Tiles go through the same transform as the other world objects: offset from the camera,
        /// turned by the world rotation, then moved to the screen anchor. Tiles too far from the
        /// camera to be seen are skipped.
        /// </summary>
        public void DrawMap(SpriteBatch spriteBatch, Vector2 cameraPos, Vector2 screenPos, float rotation)
        {
            if (mapTextures == null)
            {
                mapTextures = new Texture2D[maxMapTextureCount];
                for (int i = 0; i < maxMapTextureCount; i++)
                {
                    mapTextures[i] = TheGame.globals.g_Content.Load<Texture2D>("Textures/Map/tile" + i);
                }
            }

            Matrix rotationMatrix = Matrix.CreateRotationZ(rotation);
            float drawDistance = 1400;
            for (int x = 0; x < GetMapSizeX(); x++)
            {
                for (int y = 0; y < GetMapSizeY(); y++)
                {
                    Vector2 tileCenter = new Vector2((x + 0.5f) * mapTextureSize, (y + 0.5f) * mapTextureSize);
                    Vector2 drawPos = tileCenter - cameraPos;
                    if (drawPos.LengthSquared() > drawDistance * drawDistance)
                        continue;
                    drawPos = Vector2.Transform(drawPos, rotationMatrix);
                    drawPos += screenPos;

                    Texture2D texture = mapTextures[currentMap[x, y].textureIndex % maxMapTextureCount];
                    Vector2 origin = new Vector2(texture.Width / 2, texture.Height / 2);
                    spriteBatch.Draw(texture, drawPos, null, Color.White, rotation + currentMap[x, y].tileRotation, origin,
                        (float)mapTextureSize / texture.Width, SpriteEffects.None, TheGame.globals.g_DrawLayers.Map);
                }
            }
        }
    }
}
