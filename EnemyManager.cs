using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.IO;

namespace TheGameNamespace
{
    /// <summary>
    /// Manages a collection of enemies. For now all enemies are managed by the enemy manager.
    /// There can be more than one instance of EnemyManager at any one time, so we can combine
    /// the result of the "GetEnemyCount" function for all managers to obtain the total number of
    /// enemies in the game world at any one time.
    /// </summary>
    public class EnemyManager
    {
        /// <summary>
        /// Each enemy type has a corresponding enum. We want to be able to turn an
        /// enum into a enemy class instance, so lets map out what we want to make available.
        /// </summary>
        public enum EnemyType
        {
            /// <summary>
            /// The numbers are written to and read from enemy files, so existing values must not
            /// change.
            /// </summary>
            None = -1,
            Turret_Small = 0,
            Turret_3Way = 1,
            Turret_Sparkle = 2,
            Turret_Spin = 3,
            EnemyTank_Small = 4,
            EnemyTank_Large = 5,
            EnemyTank_Sparkle = 6,
            BarrierBreakable_Small = 7,
            BarrierBreakable_Large = 8,
            MultiShot = 9,

            // Boss enemies.
            Turret_Boss_Small = 10,
            Turret_Boss = 11,
            Sparkle_Boss = 12,
            Spin_Boss = 13,

            // Special enemies
            Clock = 14,
            FlyingX = 15,
            Goal = 16,
            EnemyTank_Large_StraightShot = 17,

            EnemyLast = 18,
        }

        protected List<Enemy> enemies;

        /// <summary>
        /// Construction.
        /// </summary>
        public EnemyManager()
        {
            enemies = new List<Enemy>();
        }

        /// <summary>
        /// Create a enemy of the passed in type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Enemy CreateEnemy(EnemyType type)
        {
            Enemy currEnemy = null;
            // Types with no case here, such as None and EnemyLast, give null and nothing is added
            // to the list.
            switch (type)
            {
                case EnemyType.Turret_Small:
                    currEnemy = new Turret_Small();
                    break;
                case EnemyType.Turret_Sparkle:
                    currEnemy = new Turret_Sparkle();
                    break;
                case EnemyType.Turret_Spin:
                    currEnemy = new Turret_Spin();
                    break;
                case EnemyType.EnemyTank_Small:
                    currEnemy = new EnemyTank_Small();
                    break;
                case EnemyType.EnemyTank_Large:
                    currEnemy = new EnemyTank_Large();
                    break;
                case EnemyType.EnemyTank_Large_StraightShot:
                    currEnemy = new EnemyTank_Large_StraightShot();
                    break;
                case EnemyType.EnemyTank_Sparkle:
                    currEnemy = new EnemyTankSparkle();
                    break;
                case EnemyType.Turret_3Way:
                    currEnemy = new Turret3Way();
                    break;
                case EnemyType.BarrierBreakable_Small:
                    currEnemy = new BreakableBarrier_Small();
                    break;
                case EnemyType.BarrierBreakable_Large:
                    currEnemy = new BreakableBarrier_Large();
                    break;
                case EnemyType.MultiShot:
                    currEnemy = new MultiShot();
                    break;
                case EnemyType.Turret_Boss_Small:
                    currEnemy = new Turret_Boss_Small();
                    break;
                case EnemyType.Turret_Boss:
                    currEnemy = new Turret_Boss();
                    break;
                case EnemyType.Sparkle_Boss:
                    currEnemy = new Sparkle_Boss();
                    break;
                case EnemyType.Spin_Boss:
                    currEnemy = new Spin_Boss();
                    break;
                case EnemyType.Clock:
                    currEnemy = new Clock();
                    break;
                case EnemyType.FlyingX:
                    currEnemy = new FlyingX();
                    break;
                case EnemyType.Goal:
                    currEnemy = new Goal();
                    break;
                default:
                    break;
            }

            // If we made something, add it to our list of enemies.
            if (currEnemy != null)
            {
                enemies.Add(currEnemy);
                return currEnemy;
            }
            else
            {
                return currEnemy; // will be null;
            }
        }

        /// <summary>
        /// Go through the enemies and call update.
        /// Also go through and check if we need to mark them for delete.
        /// </summary>
        /// <param name="updateTime"></param>
        public void Update(float updateTime)
        {
            // The loop runs backwards so RemoveAt does not skip the next enemy.
            for (int i = enemies.Count - 1; i >= 0; i--)
            {
                // Enemies marked for deletion are removed here without a last update.
                if (enemies[i].shouldDelete == true)
                {
                    enemies.RemoveAt(i);
                    continue;
                }
                enemies[i].Update(updateTime);
            }
        }

        /// <summary>
        /// For all enemies that we need to draw, draw them.
        /// Also go through and check if we need to mark them for delete.
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="worldPos"></param>
        /// <param name="screenPos"></param>
        /// <param name="scale"></param>
        /// <param name="worldRotation"></param>
        /// <param name="depth"></param>
        public void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale,
            float worldRotation, float depth)
        {
            for (int i = enemies.Count - 1; i >= 0; i--)
            {
                // Drawing also removes marked enemies, so they go even on frames with no update.
                if (enemies[i].shouldDelete == true)
                {
                    enemies.RemoveAt(i);
                    continue;
                }
                enemies[i].Draw(spriteBatch, worldPos, screenPos, scale, worldRotation, depth);
            }
        }

        /// <summary>
        /// Go through each enemy and have them reset their attack values.
        /// </summary>
        public void ResetAllEnemyAttackValues()
        {
            for (int i = enemies.Count - 1; i >= 0; i--)
            {
                // Dead enemies keep whatever attack values they had.
                if (enemies[i].health <= 0)
                    continue;

                if (enemies[i].shouldDelete == true)
                {
                    continue;
                }
                enemies[i].ResetAttackValues();
            }
        }

        /// <summary>
        /// Clear the list of enemies. This can happen when we die.
        /// </summary>
        public void ClearList()
        {
            for (int i = 0; i < enemies.Count; i++)
            {
                // Each enemy is marked first so any other holder of a reference sees it as
                // deleted.
                enemies[i].shouldDelete = true;
            }
            enemies.Clear();
        }

        /// <summary>
        /// By conventional wisdom this function checks for and marks for deletion any enemies on the list
        /// that are in the same location as any other enemy on the list.
        /// </summary>
        public void RemoveDuplicateEnemies()
        {
            // Each live enemy keeps its place and marks every other enemy overlapping it; since
            // marked ones are skipped, the earlier enemy in the list wins.
            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i].shouldDelete == true)
                    continue;

                // The search runs on the global enemy manager, not on this one, so overlaps are
                // found across managers.
                List<Enemy> closeOtherEnemies = TheGame.globals.g_Enemies.GetEnemiesInCircle(enemies[i].pos, enemies[i].radius);

                for (int j = 0; j < closeOtherEnemies.Count; j++)
                {
                    if (closeOtherEnemies[j] == enemies[i])
                        continue;

                    closeOtherEnemies[j].MarkForDelete();
                }
            }
        }

        /// <summary>
        /// This function will return the enemy we collided with, or null if none.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="radius"></param>
        /// <param name="intersectionPt"></param>
        /// <returns></returns>
        public Enemy CheckCollision(Vector2 start, Vector2 end, float radius, ref Vector2 intersectionPt, Enemy ignore)
        {
            return CheckCollision(start, end, radius, ref intersectionPt, false, ignore, false);
        }

        /// <summary>
        /// There is potentially more than one collision, and we just return the first one encountered in the map list.
        /// </summary>
        public Enemy CheckCollision(Vector2 start, Vector2 end, float radius, ref Vector2 intersectionPt, bool findClosest,
            Enemy ignore, bool flyingOnly)
        {
            return CheckCollisionInternal(start, end, radius, ref intersectionPt, findClosest, ignore, flyingOnly);
        }

        protected Enemy CheckCollisionInternal(Vector2 start, Vector2 end, float radius, ref Vector2 intersectionPt,
            bool findClosest, Enemy ignore, bool flyingOnly)
        {
            for (int i = enemies.Count - 1; i >= 0; i--)
            {
                if (enemies[i].shouldDelete == true)
                    continue;

                if (enemies[i] == ignore)
                    continue;

                // Flying and ground enemies never collide in the same call; flyingOnly chooses
                // which group is tested.
                if (flyingOnly && !enemies[i].IsFlying())
                    continue;

                if (!flyingOnly && enemies[i].IsFlying())
                    continue;

                switch (enemies[i].GetEnemyType())
                {
                    case EnemyType.Turret_Small:
                    case EnemyType.Turret_3Way:
                    case EnemyType.Turret_Sparkle:
                    case EnemyType.Turret_Spin:
                    case EnemyType.BarrierBreakable_Small:
                    case EnemyType.BarrierBreakable_Large:
                    case EnemyType.MultiShot:
                    case EnemyType.Turret_Boss_Small:
                    case EnemyType.Turret_Boss:
                    case EnemyType.Sparkle_Boss:
                    case EnemyType.Spin_Boss:
                        {
                            // These types are tested as a square box of side 2 * radius around
                            // their position.
                            Rectangle r = Rectangle.Empty;
                            r.X = (int)(enemies[i].pos.X - enemies[i].radius);
                            r.Y = (int)(enemies[i].pos.Y - enemies[i].radius);
                            r.Width = (int)(2.0f * enemies[i].radius);
                            r.Height = (int)(2.0f * enemies[i].radius);
                            if (Collision.CollideRayToAARectangle(start, end, r, radius, ref intersectionPt))
                                return enemies[i];
                            break;
                        }
                    // The goal never blocks a ray.
                    case EnemyType.Goal:
                        break;
                    default:
                        {
                            if (Collision.CollideRayToCircle(start, end, radius, enemies[i].pos,
                                (enemies[i].radius), ref intersectionPt))
                                return enemies[i];
                            break;
                        }
                }
            }
            return null;
        }

        public List<Enemy> GetEnemiesInCircle(Vector2 center, float radius)
        {
            List<Enemy> result = new List<Enemy>();

            for (int i = enemies.Count - 1; i >= 0; i--)
            {
                if (enemies[i].shouldDelete == true)
                    continue;
                Enemy currEnemy = enemies[i];
                float radiiSum = radius + currEnemy.radius;
                // Compared squared to avoid a square root; enemies touching exactly at the edge
                // are not included.
                if ((currEnemy.pos - center).LengthSquared() < radiiSum * radiiSum)
                {
                    result.Add(currEnemy);
                }
            }

            return result;
        }

        /// <summary>
        /// Finds and returns a enemy at a certain point.
        /// If none, returns null.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public Enemy GetEnemy(Vector2 pt)
        {
            return GetEnemy(pt, 0.0f);
        }
        public Enemy GetEnemy(Vector2 pt, float fudgeRadius)
        {
            return GetEnemyInternal(pt, fudgeRadius);
        }
        protected Enemy GetEnemyInternal(Vector2 pt, float fudgeRadius)
        {
            // Fun level design alert! There could be multiple candidates in this list...but that is probably
            // an error, so just report the closest Enemy center.
            float closestDist = 100000.0f;
            Enemy closestEnemy = null;

            // Enemies marked for deletion are not skipped here, unlike the other searches.
            foreach (Enemy target in enemies)
            {
                Vector2 dist = target.pos - pt;
                if (dist.Length() < target.radius + fudgeRadius)
                {
                    if (dist.Length() < closestDist)
                    {
                        closestDist = dist.Length();
                        closestEnemy = target;
                    }
                }
            }

            return closestEnemy;
        }

        /// <summary>
        /// Removes every instance on the list that matches what is passed in.
        /// </summary>
        /// <param name="removeEnemy"></param>
        public void RemoveEnemy(Enemy removeEnemy)
        {
            enemies.Remove(removeEnemy);
        }

        public void CheckVictoryConditions()
        {
        }

        public void WriteEnemyFile()
        {
            WriteEnemyFile("enemyfile.txt");
        }

        /// <summary>
        /// Call internal function.
        /// </summary>
        /// <param name="filename"></param>
        public void WriteEnemyFile(string filename)
        {
            WriteEnemyFileInternal(filename);
        }

        /// <summary>
        /// For when we start new campaign back before until beating the first level again
        /// </summary>
        /// <param name="filename"></param>
        public void WriteEmptyEnemyFile(string filename)
        {
            // Write all of the enemies in our list to a file.
            StreamWriter enemyWriter = new StreamWriter(filename);
            // The StreamWriter constructor throws on failure and never returns null.
            if (enemyWriter == null)
                return;

            // A count of zero makes a valid file that loads no enemies.
            enemyWriter.WriteLine(0);

            enemyWriter.Flush();

            enemyWriter.Close();
        }

        /// <summary>
        /// Write all of the enemies in our list to a file.
        /// </summary>
        /// <param name="filename"></param>
        protected void WriteEnemyFileInternal(string filename)
        {
            // Write all of the enemies in our list to a file.
            StreamWriter enemyWriter = new StreamWriter(filename);
            if (enemyWriter == null)
                return;

            // File format: the enemy count, then each enemy's own block of lines.
            enemyWriter.WriteLine(enemies.Count);

            foreach (Enemy currEnemy in enemies)
            {
                currEnemy.WriteEnemyDataToStream(enemyWriter);
            }

            enemyWriter.Flush();

            enemyWriter.Close();
        }

        public void ReadEnemyFile(string fileName)
        {
            ReadEnemyFileInternal(fileName);
        }

        protected void ReadEnemyFileInternal(string filename)
        {
            StreamReader enemyReader = null;
            // Reads from the title container, so the file must be shipped with the game.
            Stream enemyStream = TitleContainer.OpenStream(filename);
            if (enemyStream == null)
                return;
            enemyReader = new StreamReader(enemyStream);

            if (enemyReader == null)
                return;

            // Existing enemies are cleared only after the file has opened.
            enemies.Clear();

            // Parse the file for the total number of enemies.
            string numEnemiesString = enemyReader.ReadLine();
            // Throws if the first line is not a whole number.
            int numEnemies = Int32.Parse(numEnemiesString);

            for (int enemyIndex = 0; enemyIndex < numEnemies; enemyIndex++)
            {
                // Create a dummy enemy.
                Enemy tempEnemy = new Enemy();
                tempEnemy.ReadEnemyDataFromStream(enemyReader);

                // Create a real enemy of the same type.
                Enemy realEnemy = CreateEnemy(tempEnemy.GetEnemyType());

                // Give it the aspects of the dummy.
                realEnemy.pos = tempEnemy.pos;
                realEnemy.rotation = tempEnemy.rotation;
                // Subclasses finish their setup here, since the constructor does not know the
                // position.
                realEnemy.InitializePosAndRot(realEnemy.pos, realEnemy.rotation);
            }

            enemyReader.Close();
        }
    }
}
