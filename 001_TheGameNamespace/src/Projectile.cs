/*
 * Base type for moving shots: it carries a position, heading, speed, self-destruct timer and
 * animated sprite, moves itself each Update and tests the swept path for hits. CheckCollision
 * tests the player tank, ground enemies, enemy projectiles and the map in that order, filtered by
 * collisionFlags. The first hit applies damage, spawns a small explosion and marks the shot for
 * deletion. Draw and IsOnScreen share one world-to-screen transform: subtract the camera position,
 * rotate by the world rotation, then add the screen offset. A type of ProjectileNone turns off
 * both drawing and updating.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    public class Projectile  : AttanckGameObject
    {
        // This is the vector direction the rocket is traveling in.
        public Vector2 heading = Vector2.Zero;
        public Vector2 position = Vector2.Zero;

        public float radius = 8.0f;
        public float speed;

        /// <summary>
        /// Seconds left before a shot that hits nothing is deleted.
        /// </summary>
        public float selfDestructTimer = 9.0f;

        public float rotation;

        protected ProjectileManager.ProjectileType type;
        public SpriteAnimatingObject animObject;

        /// <summary>
        /// Bit flags set by subclasses; the default tests only the map.
        /// </summary>
        public CollisionFlags collisionFlags = CollisionFlags.Map;

        public int damage = 100;

        public Projectile()
        {
            ProjectileInternal(ProjectileManager.ProjectileType.ProjectileNone);
        }

        public Projectile(ProjectileManager.ProjectileType newType)
        {
            ProjectileInternal(newType);
        }

        protected void ProjectileInternal(ProjectileManager.ProjectileType newType)
        {
            animObject = new SpriteAnimatingObject();
            type = newType;
        }

        /// <summary>
        /// Returns the projectile category; because it hides object.GetType, code that wants the
        /// runtime class must call it through an object reference.
        /// </summary>
        public ProjectileManager.ProjectileType GetType()
        {
            return type;
        }

        public override bool ShouldDraw()
        {
            if (!base.ShouldDraw()) { return false; }

            // regardless of where we are, we check if we're close to the player.
            return IsCloseToPlayer(position,-1.0f);
        }

        public virtual void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == ProjectileManager.ProjectileType.ProjectileNone ||
                ShouldDraw() == false)
            {
                return;
            }

            Vector2 screenItemPos = position;
            Matrix mRot = Matrix.CreateRotationZ(worldRotation);

            // translate the position backwards by the camera pos
            screenItemPos -= worldPos;
            screenItemPos = Vector2.Transform(screenItemPos, mRot);

            // now translate by screenPos
            screenItemPos += screenPos;


            animObject.Draw(spriteBatch, screenItemPos, scale, worldRotation + rotation, depth);
        }

        public virtual bool IsOnScreen(Vector2 worldPos, Vector2 screenPos, float worldRotation)
        {
            // Determines if we should be drawing.
            Vector2 screenItemPos = position;
            Matrix mRot = Matrix.CreateRotationZ(worldRotation);
            // translate the position backwards by the camera pos
            screenItemPos -= worldPos;
            screenItemPos = Vector2.Transform(screenItemPos, mRot);


            // now translate by screenPos
            screenItemPos += screenPos;


            // get the edge of the game screen.
            int x = (int)(TheGame.globals.g_Viewport.Width * (1.0f / (TheGame.globals.g_Defines.gameScreenScale)));
            // x ends up as half the width outside viewableScreenWidth, in unscaled units, clamped
            // at zero; a viewport of 1280, a viewable width of 960 and a scale of 1 give 160, so a
            // shot counts as on screen only between 160 and 1120 with its radius included.
            x -= (int)(TheGame.globals.g_Defines.viewableScreenWidth * (1.0f / TheGame.globals.g_Defines.gameScreenScale));
            x = x / 2;
            if (x < 0) { x = 0; }

            if (screenItemPos.X - radius < x)
            {
                return false;
            }
            if (screenItemPos.X + radius > TheGame.globals.g_Viewport.Width * (1.0f / TheGame.globals.g_Defines.gameScreenScale) - x)
            {
                return false;
            }
            // Vertically the whole viewport height counts, with no side margin.
            if (screenItemPos.Y - radius < 0)
            {
                return false;
            }

            if (screenItemPos.Y + radius > TheGame.globals.g_Viewport.Height * (1.0f / TheGame.globals.g_Defines.gameScreenScale))
            {
                return false;
            }

            return true ;
        }

        public void Explode()
        {
            FX f = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Small);
            f.SetPos(position);
            f.rotation = rotation;
            TheGame.globals.g_Audio.PlaySound("ExplosionSmall");
            MarkForDelete();
        }

        public virtual void Update(float updateTime)
        {
            if (type == ProjectileManager.ProjectileType.ProjectileNone  ||
                ShouldUpdate() == false)
            {
                return;
            }
            Vector2 oldPos = position;
            position += heading * speed * updateTime;
            // check for collision
            Vector2 testCollisionPt = Vector2.Zero;
            // On a hit the method returns early, so the animation and timer do not advance that
            // frame; the shot is already marked for deletion.
            if (CheckCollision(oldPos, ref testCollisionPt))
            {
                return;
            }
            animObject.Update(updateTime);
            selfDestructTimer -= updateTime;
            if (selfDestructTimer < 0)
            {
                MarkForDelete();
            }
        }

        public bool CheckCollision(Vector2 oldPos, ref Vector2 testCollisionPt)
        {
            // Passing both the old and the new position lets each test cover the whole path of
            // this step, not just the end point.
            if (((collisionFlags & CollisionFlags.Tank) > 0) &&
                Collision.CollideRayToCircle(oldPos, position, radius, TheGame.playerTank.pos, TheGame.playerTank.radius, ref testCollisionPt))
            {
                // Tank, enemy and map hits move the shot back to oldPos, so the explosion appears
                // at its previous position rather than inside the target.
                position = oldPos;
                TheGame.playerTank.ApplyDamage(this);
                Explode(); 
                return true;
            }

            if ((collisionFlags & CollisionFlags.EnemyGround) > 0)
            {
                Enemy e = TheGame.globals.g_Enemies.CheckCollision(oldPos, position, radius, ref testCollisionPt, false, null);
                if (e != null)
                {
                    e.ApplyDamage(damage);
                    position = oldPos;
                    Explode();
                    return true;
                }
            }

            // check for collisions with enemiy bullets
            if ((collisionFlags & CollisionFlags.EnemyProjectile) > 0)
            {
                // Both shots explode on contact; in this case the position is not reset and no
                // damage is applied.
                Projectile eBullet = TheGame.globals.g_Projectiles.CheckEnemyProjectileCollision(oldPos, position, radius, ref testCollisionPt, false);
                if(eBullet != null)
                {
                    // hit a bullet, so explode
                    eBullet.Explode();
                    Explode();
                    return true;
                }
            }


            if (((collisionFlags & CollisionFlags.Map) > 0) &&
                TheGame.globals.g_Map.IsMapCollisionRay(oldPos, position, radius, ref testCollisionPt, false))
            {
                    position = oldPos;
                    Explode();
                    return true;
            }
            return false;
        }
    }
}
