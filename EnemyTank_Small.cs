/*
 * A small enemy tank turns to face the player, fires single-bullet attacks when the player is in
 * range and roughly ahead, and drives toward the player between a near and a far distance limit.
 * Update runs the whole cycle each frame: death handling, attack timing through AttackValues,
 * facing, then movement with collision checks against the map, other enemies and the player. Any
 * of those hits puts the tank back and pauses its movement for a random idle time. Draw converts
 * its world position into screen space through the shared world offset and rotation.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    public class EnemyTank_Small:EnemyTank
    {
        public enum TankState : int
        {
            Idle = 0,
            Turn = 1,
            Move = 2,
        }

        public SpriteAnimatingObject tankBase;
        public TankState tankState;
        public float idleTime;
        public float moveTime;
        /// <summary>
        /// Copied from the shared defines when the tank is constructed, so a later change to the
        /// defines does not update these fields.
        /// </summary>
        public float maxAttackDistance = TheGame.globals.g_Defines.maxEnemyAttackDistance;
        public float maxThinkDistance = TheGame.globals.g_Defines.maxEnemyThinkDistance;
        public float radiansPerSecond = 6.28f;

        public EnemyTank_Small()
        {
            tankBase = new SpriteAnimatingObject();

            type = EnemyManager.EnemyType.EnemyTank_Small;
            score = 750;
            attackValues = new AttackValues();
            attackValues.numBulletsToFire = 1.0f;

            tankBase.AddAnim("idle", "Textures/Enemies/Tank_Small_Idle", 1, TheGame.globals.g_AnimFPS, true);
            tankBase.PlayAnim("idle");

            // Collision radius is the length of the texture-centre vector with a 5% margin.
            radius = tankBase.GetTextureCenter().Length() * 1.05f;

            tankState = TankState.Idle;

            speed = TheGame.globals.g_Defines.enemyTankSpeed;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == EnemyManager.EnemyType.None)
            {
                return;
            }

            if (ShouldDraw() == false)
            {
                return;
            }

            // World to screen: subtract the view's world position, rotate by the world rotation,
            // then add the screen anchor; the sprite turns by the world rotation plus the tank's
            // own.
            Vector2 drawPos = pos;

            Matrix matrix = Matrix.CreateRotationZ(worldRotation);
            drawPos -= worldPos;
            drawPos = Vector2.Transform(drawPos, matrix);
            drawPos += screenPos;

            tankBase.Draw(spriteBatch, drawPos, scale, worldRotation + rotation, depth);
        }

        public override void CreateDeathDecal()
        {
            Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.TankSmallRubble, true);
            decal.position = pos;
            decal.rotation = rotation;
        }

        public override void CreateDeathFX()
        {
            FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
            fx.SetPos(pos);
            fx.rotation = 0.0f;
            // The explosion is counter-rotated by the player tank's rotation.
            fx.rotation -= TheGame.playerTank.rotation;
            deathEffects.Add(fx);
        }
        
        public override void Update(float updateTime)
        {
            if(shouldDelete == true || type == EnemyManager.EnemyType.None)
            {
                return;
            }

            if (health <= 0)
            {
                UpdateDeadState(updateTime);
                return;
            }

            

            // Attack timers tick on every live frame; when ShouldUpdate is false the rest is
            // skipped unless a burst is in progress, so an attack already started still fires.
            attackValues.Update(updateTime);
            if (ShouldUpdate() == false && attackValues.attackState != AttackValues.attackEnum.attacking)
            {
                return;
            }

            Vector2 vecToPlayer = TheGame.playerTank.pos - pos;
            // Squared distance is taken before normalising, and the later checks compare it
            // against squared limits.
            float distSqToPlayer = vecToPlayer.LengthSquared();
            vecToPlayer.Normalize();

            //check to see if we can attack, if so, attack
            Vector2 tankTurretRotation = Vector2.Zero;
            tankTurretRotation.X = 0;
            tankTurretRotation.Y = 1;
            // Forward vector from the current rotation, which still holds last frame's value
            // because rotation is set below. Example: rotation π/2 turns (0,1) by 3π/2 into (1,0),
            // the direction the facing code below gives for a player straight along +X.
            Matrix matrix = Matrix.CreateRotationZ(rotation + ((float)Math.PI));
            tankTurretRotation = Vector2.Transform(tankTurretRotation, matrix);

            float dot = Vector2.Dot(tankTurretRotation, vecToPlayer);

            // A dot above 0.7075 means the player lies within about 45 degrees of the forward
            // vector, since cos 45° is about 0.7071.
            if (attackValues.IsReadyToAttack() == true && distSqToPlayer < maxAttackDistance * maxAttackDistance && dot > 0.7075f)
            {
                attackValues.StartAttack(vecToPlayer);
                TheGame.globals.g_Audio.PlaySound("EnemyFire");
            }

            if (attackValues.CanContinueAttack() == true)
            {
                attackValues.ContinueAttack();
                FireBullet();
            }

            // acos gives 0 to π and the sign of Y extends it to the full circle, the same angle
            // atan2(Y, X) would give; adding π/2 turns it into the sprite rotation before
            // DigitizeRotation.
            float rads = (float)Math.Acos(vecToPlayer.X);
            if (vecToPlayer.Y < 0.0f)
            {
                rads *= -1;
            }

            rotation = rads + ((float)Math.PI / 2.0f);
            rotation = DigitizeRotation(rotation);

            //update the tanks movement
            idleTime -= updateTime;
            // idleTime counts down and is clamped at zero; while it is positive the tank stays
            // put, and this return and the two below also skip tankBase.Update.
            if (idleTime < 0)
            {
                idleTime = 0;
            }

            if (idleTime > 0)
            {
                return;
            }

            // Movement only happens between 250 units and maxThinkDistance from the player; at 200
            // units, for example, the tank holds position but still turns and fires.
            if (distSqToPlayer > maxThinkDistance * maxThinkDistance)
            {
                return;
            }

            if (distSqToPlayer < 250 * 250)
            {
                return;
            }
            Vector2 vecToMove = vecToPlayer;
            // Step length is speed times the frame time, along the normalised direction to the
            // player.
            vecToMove *= (speed * updateTime);
            Vector2 oldPos = pos;
            pos += vecToMove;

            Vector2 newHeading = Vector2.Zero;
            // Each blocked case puts the tank back at oldPos and idles it for 1.5 to 2.5 seconds,
            // since NextDouble returns a value in [0, 1).
            if (TheGame.globals.g_Map.IsMapCollisionRay(oldPos, pos, radius, ref newHeading, false) == true)
            {
                idleTime = 1.5f + (float)(TheGame.globals.g_Random.NextDouble());
                pos = oldPos;
              
            }

            Enemy hitEnemy = TheGame.globals.g_Enemies.CheckCollision(oldPos, pos, radius, ref newHeading, false, this, false);
            if (hitEnemy != null && hitEnemy != this)
            {
                idleTime = 1.5f + (float)(TheGame.globals.g_Random.NextDouble());
                pos = oldPos;
            }

            // The player is tested with three times its radius, so the tank stops well short of
            // it.
            if (Collision.CollideRayToCircle(oldPos, pos, radius, TheGame.playerTank.pos, TheGame.playerTank.radius * 3, ref newHeading) == true)
            {
                idleTime = 1.5f + (float)(TheGame.globals.g_Random.NextDouble());
                pos = oldPos;
            }

            tankBase.Update(updateTime);
        }

        /// <summary>
        /// Spawns one bullet at the tank's centre along the heading AttackValues stored at
        /// StartAttack, colliding with the map and with tanks.
        /// </summary>
        public void FireBullet()
        {
            CollisionFlags collisionFlags = CollisionFlags.Map;
            collisionFlags |= CollisionFlags.Tank;
            Projectile newProjectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SmallBullet, false);
            Vector2 heading = pos;
            newProjectile.position = heading;
            newProjectile.heading = attackValues.attackHeading;
            newProjectile.speed = TheGame.globals.g_Defines.projectileSpeed;
            newProjectile.collisionFlags = collisionFlags;
        }

   

    }
}
