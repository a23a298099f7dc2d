/*
 * Base for moving shots with a position, heading, speed, collision radius and lifetime. Update
 * moves the shot, tests the swept segment against the targets its collisionFlags select, then
 * explodes or expires it. Draw maps the world position into screen space from a camera position
 * and rotation. Both Draw and Update ignore objects whose type is ProjectileNone, and hits or
 * expiry only mark the shot for deletion.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;




namespace TheGameNamespace {
    public class Projectile : AttanckGameObject {
        /// <summary>
        /// Multiplied by speed and the step time on each update; its length is not normalised here.
        /// </summary>
        public Vector2 heading = Vector2.Zero;
        public Vector2 position = Vector2.Zero;
        public float speed;
        public float rotation;

        public float radius =  8;	// the radius used for collision detection...	
        /// <summary>
        /// Lifetime in the same units as updateTime; Update marks the shot for deletion once this
        /// drops below zero.
        /// </summary>
        public float selfDestructTimer = 9.0f;

        /// <summary>
        /// Bit flags; the default tests only against the map.
        /// </summary>
        public CollisionFlags collisionFlags = CollisionFlags.Map;
        public int damage = 100;

        /// <summary>
        /// Set by the constructors or subclass constructors; ProjectileNone makes Draw and Update
        /// return at once.
        /// </summary>
        protected ProjectileManager.ProjectileType type;
        public SpriteAnimatingObject animObject;

        public Projectile()
            : base() {
            ProjectileInternal(ProjectileManager.ProjectileType.ProjectileNone);
        }

        public Projectile(ProjectileManager.ProjectileType newType) {
            ProjectileInternal(newType);
        }

        protected void ProjectileInternal(ProjectileManager.ProjectileType newType) {
            animObject = new SpriteAnimatingObject();
            type = newType;
        }

        /// <summary>
        /// Hides object.GetType and returns the ProjectileType.
        /// </summary>
        public ProjectileManager.ProjectileType GetType() {
            return type;
        }

        /// <summary>
        /// Adds distance culling with the default range of IsCloseToPlayer, so shots far from the
        /// tank are not drawn.
        /// </summary>
        public override bool ShouldDraw() {
            if (!base.ShouldDraw()) {
                return false;
            }
            return IsCloseToPlayer(position, -1); ;
        }

        /// <summary>
        /// Maps world to screen: subtract the camera's world position, rotate by worldRotation,
        /// then add the screen position. The sprite's rotation is the world rotation plus its own.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth) {
            if (type == ProjectileManager.ProjectileType.ProjectileNone) //just ignore it instead of causing a fault
                return;

            if (!ShouldDraw()) { //off-screen or specialty game rendering mode
                return;
            }

            Vector2 drawPos = position;
            Matrix rotationMatrix = Matrix.CreateRotationZ(worldRotation);
            drawPos -= worldPos;
            drawPos = Vector2.Transform(drawPos, rotationMatrix);
            drawPos += screenPos;

            animObject.Draw(spriteBatch, drawPos, scale, worldRotation + rotation, depth);
        }

        /// <summary>
        /// Uses the Draw transform, then requires the whole radius to lie inside the scaled
        /// viewport, inset horizontally by half the gap between viewport and viewableScreenWidth,
        /// with the inset clamped at 0. Width 1280, viewable 1024 and scale 1 give an inset of 128,
        /// so x must lie from 128+radius to 1152-radius.
        /// </summary>
        public virtual bool IsOnScreen( Vector2 worldPos, Vector2 screenPos, float worldRotation) {
            Vector2 drawPos = position;
            Matrix rotationMatrix = Matrix.CreateRotationZ(worldRotation);
            drawPos -= worldPos;
            drawPos = Vector2.Transform(drawPos, rotationMatrix);
            drawPos += screenPos;

            int attanckGameScreenWidthOffset;
            attanckGameScreenWidthOffset = (int)(TheGame.globals.g_Viewport.Width * (1f / TheGame.globals.g_Defines.gameScreenScale));
            attanckGameScreenWidthOffset -= (int)(TheGame.globals.g_Defines.viewableScreenWidth * (1f / TheGame.globals.g_Defines.gameScreenScale));
            attanckGameScreenWidthOffset /= 2;
            if (attanckGameScreenWidthOffset < 0) {
                attanckGameScreenWidthOffset = 0;
            }

            if (drawPos.X - radius < attanckGameScreenWidthOffset) {
                return false;
            }
            if (drawPos.X + radius > TheGame.globals.g_Viewport.Width * (1f / TheGame.globals.g_Defines.gameScreenScale) - attanckGameScreenWidthOffset) {
                return false;
            }
            if (drawPos.Y - radius < 0) {
                return false;
            }
            if (drawPos.Y + radius > TheGame.globals.g_Viewport.Height * (1f / TheGame.globals.g_Defines.gameScreenScale)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Because Explode is not virtual, a call through a Projectile reference runs this version
        /// even on subclasses that declare their own Explode.
        /// </summary>
        public void Explode() {
            FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Small);
            //center it on our bullet
            fx.SetPos(position);
            fx.rotation = rotation;
            TheGame.globals.g_Audio.PlaySound("ExplosionSmall");
            MarkForDelete();
        }

        /// <summary>
        /// The move comes first so CheckCollision can test the segment from oldPos. A hit returns
        /// before animation and the lifetime countdown, since the shot is already marked for
        /// deletion.
        /// </summary>
        public virtual void Update(float updateTime) {
            if (type == ProjectileManager.ProjectileType.ProjectileNone) //just ignore it instead of causing a fault
                return;
            if (!ShouldUpdate()) {
                return;
            }

            Vector2 oldPos = position;
            position += heading * speed * updateTime;

            Vector2 testCollisionPt = Vector2.Zero;
            if (CheckCollision(oldPos, ref testCollisionPt)) {
                return;
            }

            animObject.Update(updateTime);

            //give the bullets a limited time to live
            selfDestructTimer -= updateTime;
            // A timer of exactly 0 survives one more update.
            if (selfDestructTimer < 0) {
                MarkForDelete();
            }
        }

        /// <summary>
        /// Tests in a fixed order (tank, ground enemies, flying enemies, enemy shots, map) and
        /// stops at the first hit. Except on a shot-on-shot hit, the position is moved back to
        /// oldPos before exploding.
        /// </summary>
        public bool CheckCollision(Vector2 oldPos, ref Vector2 testCollisionPt) {
            if ((collisionFlags & CollisionFlags.Tank) != 0)
                if (Collision.CollideRayToCircle(oldPos, position, radius, TheGame.playerTank.pos, TheGame.playerTank.radius, ref testCollisionPt)) {
                    position = oldPos;
                    TheGame.playerTank.ApplyDamage(this);
                    Explode();
                    return true;
                }

            if ((collisionFlags & CollisionFlags.EnemyGround) != 0) {
                Enemy checkCollEnemy = TheGame.globals.g_Enemies.CheckCollision(oldPos, position, radius, ref testCollisionPt, false, null, false);
                if (checkCollEnemy != null) {
                    // In Survival, enemies take no damage but the shot still explodes on them.
                    if (TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Survival)
                        checkCollEnemy.ApplyDamage(damage);

                    position = oldPos;
                    Explode();
                    return true;
                }
            }

            if ((collisionFlags & CollisionFlags.EnemyFlying) != 0) {
                Enemy checkCollEnemy = TheGame.globals.g_Enemies.CheckCollision(oldPos, position, radius, ref testCollisionPt, false, null, true);
                if (checkCollEnemy != null) {

                    if (TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Survival)
                        checkCollEnemy.ApplyDamage(damage);

                    position = oldPos;
                    Explode();
                    return true;
                }
            }

            if ((collisionFlags & CollisionFlags.EnemyProjectile) != 0) {
                Projectile checkCollProj = TheGame.globals.g_Projectiles.CheckEnemyProjectileCollision(oldPos, position, radius, ref testCollisionPt, false);
                if (checkCollProj != null) {
                    // Both shots explode; in Survival this also adds 10 to the score.
                    checkCollProj.Explode();
                    Explode();
                    if (TheGame.globals.g_GameMode.currentGameType == GameMode.GameType.Survival)
                            TheGame.globals.g_GameMode.IncrementScore(10);
                    return true;
                }
            }

            if ((collisionFlags & CollisionFlags.Map) != 0)
                if (TheGame.globals.g_Map.IsMapCollisionRay(oldPos, position, radius, ref testCollisionPt, false)) {
                    position = oldPos;
                    Explode();
                    return true;
                }

            return false;
        }
    }
}
