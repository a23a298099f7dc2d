/*
 * Creates projectiles by type and keeps them in two lists, player and non-player. Creation sets
 * the animation, radius and collision flags per type, then files the projectile by the
 * isPlayerProjectile flag. Update removes projectiles flagged shouldDelete and updates the rest.
 * Draw renders both lists and flags player projectiles that have left the screen, and the next
 * Update removes them. CheckEnemyProjectileCollision tests a ray with a radius against non-player
 * bullets only.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace TheGameNamespace
{
    public class ProjectileManager
    {
        public enum ProjectileType
        {
            ProjectileNone = -1,
            SmallBullet = 0,
            MediumBullet,
            LargeBullet,
            SolidBullet,
            MediumBlob,
            LargeBlob,
            NukeProjectile,
            NukeExplosion,
            Sparkle,
            TildeRay,
            
            ProjectileLast
        };

        //Constructor(s)---------------------
        public ProjectileManager()
        {
            playerProjectile = new List<Projectile>();
            nonPlayerProjectile = new List<Projectile>();
        }
        //Public Methods-----------
        public Projectile CreateProjectile(ProjectileManager.ProjectileType type)
        {
            return CreateProjectile(type, false);
        }
        public Projectile CreateProjectile(ProjectileManager.ProjectileType type, bool isPlayerProjectile)
        {
            return CreateProjectileInternal(type, isPlayerProjectile);
        }
        /// <summary>
        /// NukeProjectile and NukeExplosion are their own classes and also receive
        /// isPlayerProjectile on the object. For every other type, the flag only picks the list.
        /// </summary>
        protected Projectile CreateProjectileInternal(ProjectileManager.ProjectileType type, bool isPlayerProjectile)
        {
            Projectile newProjectile = null;
            switch (type)
            {
                case ProjectileType.NukeProjectile:
                    {
                        newProjectile = new NukeProjectile();
                        NukeProjectile nuke = (NukeProjectile)newProjectile;
                        nuke.isPlayerProjectile = isPlayerProjectile;
                        break;
                    }
                case ProjectileType.NukeExplosion:
                    {
                        newProjectile = new NukeExplosion();
                        NukeExplosion nukeExplosion = (NukeExplosion)newProjectile;
                        nukeExplosion.isPlayerProjectile = isPlayerProjectile;
                        break;
                    }
                case ProjectileType.Sparkle:
                    {
                        newProjectile = new Projectile(type);
                        // Plays three frames at a third of the defined animation rate.
                        newProjectile.animObject.AddAnim("idle", "Textures/Projectiles/sparkle", 3, TheGame.globals.g_Defines.animFPS/3.0f, true);
                        newProjectile.animObject.PlayAnim("idle");
                        newProjectile.radius = 30.0f;
                        // Clears only the IsCollidable bit and keeps the other flags.
                        newProjectile.collisionFlags &= ~CollisionFlags.IsCollidable;
                        break;
                    }
                case ProjectileType.TildeRay:
                    {
                        newProjectile = new Projectile(type);
                        // Plays four frames at a fixed 5 frames per second, independent of the
                        // global animation rate.
                        newProjectile.animObject.AddAnim("idle", "Textures/Projectiles/tilderay", 4, 5.0f, true);
                        newProjectile.animObject.PlayAnim("idle");
                        newProjectile.radius = 11;
                        break;
                    }
                case ProjectileType.SolidBullet:
                    {
                        newProjectile = new Projectile(type);
                        newProjectile.animObject.AddAnim("idle", "Textures/Projectiles/BlackBulletSmall", 1, TheGame.globals.g_Defines.animFPS, true);
                        newProjectile.animObject.PlayAnim("idle");
                        newProjectile.radius = 9;
                        break;
                    }
                // Every other type gets the small bullet sprite and keeps the radius set by the
                // Projectile constructor. This includes the small, medium and large bullets, the
                // blobs, ProjectileNone and ProjectileLast.
                default:
                    {
                        newProjectile = new Projectile(type);
                        newProjectile.animObject.AddAnim("idle", "Textures/Projectiles/Bullet_Small", 1, TheGame.globals.g_AnimFPS, true);
                        newProjectile.animObject.PlayAnim("idle");
                        break;
                    }
            }


            if(newProjectile != null)
            {
                if(isPlayerProjectile)
                    playerProjectile.Add(newProjectile);
                else
                    nonPlayerProjectile.Add(newProjectile);
            }
            return newProjectile;
        }
        
        /// <summary>
        /// Flags every projectile shouldDelete before emptying the lists, so code still holding a
        /// reference sees the flag.
        /// </summary>
        public void ClearList()
        {
            for (int i = 0; i < playerProjectile.Count; ++i)
            {
                playerProjectile[i].shouldDelete = true;
            }
            playerProjectile.Clear();

            for (int i = 0; i < nonPlayerProjectile.Count; ++i)
            {
                nonPlayerProjectile[i].shouldDelete = true;
            }
            nonPlayerProjectile.Clear();
        }

        /// <summary>
        /// Walks each list from the end so that RemoveAt does not shift entries still to be
        /// visited.
        /// </summary>
        public void Update(float updateTime)
        {
            for (int i = playerProjectile.Count - 1; i >= 0; --i)
            {
                if (playerProjectile[i].shouldDelete)
                {
                    playerProjectile.RemoveAt(i);
                    continue;
                }
                playerProjectile[i].Update(updateTime);
            }
            for (int i = nonPlayerProjectile.Count - 1; i >= 0; --i)
            {
                if (nonPlayerProjectile[i].shouldDelete)
                {
                    nonPlayerProjectile.RemoveAt(i);
                    continue;
                }
                nonPlayerProjectile[i].Update(updateTime);
            }
        }

        /// <summary>
        /// Each player projectile is drawn first, then flagged if IsOnScreen reports it off screen;
        /// the flag takes effect at the next Update. Non-player projectiles are not culled here.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            for (int i = playerProjectile.Count - 1; i >= 0; --i)
            {
                playerProjectile[i].Draw(spriteBatch, worldPos, screenPos, scale, worldRotation, depth);

                if (!playerProjectile[i].IsOnScreen(worldPos, screenPos, worldRotation))
                    playerProjectile[i].MarkForDelete();
            }
            for (int i = nonPlayerProjectile.Count - 1; i >= 0; --i)
            {
                nonPlayerProjectile[i].Draw(spriteBatch, worldPos, screenPos, scale, worldRotation, depth);
            }
        }

        public Projectile CheckEnemyProjectileCollision(Vector2 start, Vector2 end, float radius, ref Vector2 intersectionPt)
        {
            return CheckEnemyProjectileCollision(start, end, radius, ref intersectionPt, false);
        }
        
        public Projectile CheckEnemyProjectileCollision(Vector2 start, Vector2 end, float radius, ref Vector2 intersectionPt, bool findClosest)
        {
            return CheckEnemyProjectileCollisionInternal(start, end, radius, ref intersectionPt, findClosest);
        }     

        protected Projectile CheckEnemyProjectileCollisionInternal(Vector2 start, Vector2 end, float radius, ref Vector2 intersectionPt, bool findClosest)
        {
            // Scans from the newest projectile backward and returns the first one hit, or with
            // findClosest the hit projectile nearest the start.
            Projectile closest = null;
            for (int i = nonPlayerProjectile.Count - 1; i >= 0; --i)
            {
                if (nonPlayerProjectile[i].shouldDelete)
                    continue;
	            
                // Only small, medium and large bullets can be hit; blobs, solid bullets, nukes,
                // sparkles and tilde rays are skipped.
                if(nonPlayerProjectile[i].GetType() != ProjectileType.SmallBullet
                   && nonPlayerProjectile[i].GetType() != ProjectileType.MediumBullet
                   && nonPlayerProjectile[i].GetType() != ProjectileType.LargeBullet)
                    continue;

                // Tests the segment from start to end, with the given radius, against the
                // projectile's circle; intersectionPt is passed by reference for the call to fill
                // in.
                bool doesIntersect = Collision.CollideRayToCircle(start, end, radius, nonPlayerProjectile[i].position, nonPlayerProjectile[i].radius, ref intersectionPt);
                if (doesIntersect == false)
                    continue;

                if (findClosest == false)
                    return nonPlayerProjectile[i];

                // Distance is measured from start to each projectile's centre, not to the contact
                // point. Squared lengths keep the same order without a square root: for example,
                // centres 3 and 5 units from start compare as 9 < 25.
                if (closest == null || (nonPlayerProjectile[i].position - start).LengthSquared() < (closest.position - start).LengthSquared())
                    closest = nonPlayerProjectile[i];
            }

            return closest;
        }

        //Protected Members-----------
        protected List<Projectile> playerProjectile;
        /// <summary>
        /// These are the only projectiles that CheckEnemyProjectileCollision tests.
        /// </summary>
        protected List<Projectile> nonPlayerProjectile;
    }
}
