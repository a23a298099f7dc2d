/*
 * An enemy that alternates between standing still to fire two-bullet bursts at the player tank and
 * hopping through the air to a random spot near the tank. While airborne it does not attack, it
 * moves at constant velocity, and its sprites grow to twice their size and shrink back. On landing
 * it destroys itself if it overlaps the tank, damaging the tank as well, or if the enemy query
 * around it finds more than one enemy. Within think range the turret is re-aimed at the tank every
 * frame, and that stored direction becomes the heading of each bullet. Its saved data holds the
 * ground position and turret angle, which InitializePosAndRot also sets.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System.IO;

namespace TheGameNamespace
{
    public class FlyingX : Enemy
    {
        public SpriteAnimatingObject machineGunBase;
        public SpriteAnimatingObject machineGun;
        public SpriteAnimatingObject propellers;
        public float turretRotation;

        /// <summary>
        /// Draw multiplier: 1 on the ground, rising to maxScale at the midpoint of a flight.
        /// </summary>
        public float flyingScale = 1;
        protected float maxScale = 2.0f;

        protected Vector2 flyingXToPlayer;

        public float maxAttackDistance = TheGame.globals.g_Defines.maxEnemyAttackDistance;

        public bool isFlying = false;
        /// <summary>
        /// Length of each hop. StartFlying divides the travel distance by this, so the hop ends at
        /// its target.
        /// </summary>
        protected float totalFlightTime = 2.0f;
        protected float currentFlightTime = 0;
        /// <summary>
        /// Countdown to the first hop; after that, StartFlying resets it to a random value from 3
        /// to 5.
        /// </summary>
        protected float timeToNextFlight = 3.0f;
        protected Vector2 flyingVelocity;
        /// <summary>
        /// The position written by WriteEnemyDataToStream. It is set by InitializePosAndRot and on
        /// each landing, never while airborne.
        /// </summary>
        protected Vector2 groundPos;

        public FlyingX()
        {
            machineGunBase = new SpriteAnimatingObject();
            machineGun = new SpriteAnimatingObject();
            propellers = new SpriteAnimatingObject();
            type = EnemyManager.EnemyType.FlyingX;

            score = 1300;

            attackValues = new AttackValues();
            attackValues.numBulletsToFire = 2;
            attackValues.timeBetweenBullets = 1.0f;

            machineGunBase.AddAnim("idle", "Textures/Enemies/flyingXBase", 1, TheGame.globals.g_AnimFPS, true);
            machineGunBase.PlayAnim("idle");

            machineGun.AddAnim("idle", "Textures/Enemies/flyingXGun", 1, TheGame.globals.g_AnimFPS, true);
            machineGun.PlayAnim("idle");

            propellers.AddAnim("idle", "Textures/Enemies/flyingXPropeller", 1, TheGame.globals.g_AnimFPS, true);
            propellers.AddAnim("fly", "Textures/Enemies/flyingXPropeller", 3, TheGame.globals.g_AnimFPS, true);
            propellers.PlayAnim("idle");

            radius = TheGame.globals.g_Map.GetMapTextureSize();
            // Collision radius is 45% of the map texture size. Land uses it for both the tank
            // overlap test and the crowding test.
            radius /= 2; radius *= .9f;

            flyingXToPlayer = new Vector2(0, 0);
            flyingVelocity = new Vector2(0, 0);
            groundPos = pos;

        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == EnemyManager.EnemyType.None)
                return;

            if (ShouldDraw() == false)
                return;

            Vector2 modPos = pos;

            Matrix worldRotMatrix = Matrix.CreateRotationZ(worldRotation);

            modPos -= worldPos;
            modPos = Vector2.Transform(modPos, worldRotMatrix);
            modPos += screenPos;

            machineGunBase.Draw(spriteBatch, modPos, scale * flyingScale, worldRotation + rotation, depth);
            machineGun.Draw(spriteBatch, modPos, scale * flyingScale, worldRotation + rotation + turretRotation, depth - .01f);
            propellers.Draw(spriteBatch, modPos, scale * flyingScale, worldRotation + rotation, depth);
        }

        public override void CreateDeathDecal()
        {
            Decal newDecal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.FlyingX, true);
            newDecal.position = pos;
        }

        public override void CreateDeathFX()
        {
            if (deathEffects.Count > 0)
                return;

            FX newFX = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
            newFX.SetPos(pos);
            newFX.rotation = 0;
            newFX.rotation -= TheGame.playerTank.rotation;
            deathEffects.Add(newFX);
        }


        public override void Update(float updateTime)
        {
            if (shouldDelete || type == EnemyManager.EnemyType.None)
                return;

            if (health <= 0)
            {
                UpdateDeadState(updateTime);
                return;
            }

            // While airborne, attack timers are not advanced, and the flight clock counts down to
            // the landing.
            if (isFlying == true)
            {
                float halfTimeToFly = totalFlightTime / 2;
                currentFlightTime -= updateTime;
                if (currentFlightTime < 0)
                {
                    Land();
                }
                else
                {
                    // Mirrors the remaining time about the midpoint, so the value climbs from 0 to
                    // half the flight and back down. With a 2-second flight, 1.5 left gives a
                    // scale of 1.5, 1.0 left gives 2, and 0.25 left gives 1.25.
                    float tempFlightTimer = currentFlightTime;
                    if (tempFlightTimer > halfTimeToFly)
                    {
                        tempFlightTimer -= halfTimeToFly;
                        tempFlightTimer = halfTimeToFly - tempFlightTimer;
                    }
                    flyingScale = (maxScale-1) * (tempFlightTimer/halfTimeToFly);
                    flyingScale += 1;
                    pos += flyingVelocity * updateTime;
                }
            }
            else
            {
                attackValues.Update(updateTime);
            }

            // Flight movement above has already run, so a hop finishes even when ShouldUpdate is
            // false. An attack already in progress also keeps going past this check.
            if (ShouldUpdate() == false && attackValues.attackState != AttackValues.attackEnum.attacking)
                return;

            Vector2 playerTankToMe = TheGame.playerTank.pos - pos;
            float distPlayerToMe = playerTankToMe.LengthSquared();
            // Beyond think distance nothing below runs, including the aiming and the sprite
            // animation updates.
            if (distPlayerToMe > TheGame.globals.g_Defines.maxEnemyThinkDistance * TheGame.globals.g_Defines.maxEnemyThinkDistance)
                return;

            // Despite its name, this vector points from this enemy toward the tank.
            playerTankToMe.Normalize();

            turretRotation = MathHelper.PiOver2; // The end image is pointing straight up.
            float angleToRotate = (float)Math.Acos(playerTankToMe.X); // never negative.
            // Acos only returns 0 to π, so the sign of Y picks the side. A tank straight to the
            // right gives π/2, and a tank straight above (Y negative) gives 0.
            if (playerTankToMe.Y < 0)
                turretRotation -= angleToRotate;
            else
                turretRotation += angleToRotate;
            turretRotation = DigitizeRotation(turretRotation);

            // Kept for FireBullet, which uses it as the bullet heading.
            flyingXToPlayer = playerTankToMe;


            // The hop timer only runs while the enemy is on the ground, not attacking and within
            // think range, so a running attack delays the next hop.
            if (attackValues.attackState != AttackValues.attackEnum.attacking && isFlying == false)
            {
                timeToNextFlight -= updateTime;
                if (timeToNextFlight < 0)
                {
                    StartFlying();
                }
            }

            // Attacks start and continue only on the ground; a burst is not fired mid-flight.
            if (isFlying == false)
            {
                if (attackValues.IsReadyToAttack() && distPlayerToMe < maxAttackDistance * maxAttackDistance)
                {
                    attackValues.StartAttack(playerTankToMe);
                    TheGame.globals.g_Audio.PlaySound("EnemyFire");
                }

                if (attackValues.CanContinueAttack())
                {
                    attackValues.ContinueAttack();
                    FireBullet();
                }
            }

            machineGunBase.Update(updateTime);
            machineGun.Update(updateTime);
            propellers.Update(updateTime);
        }

        protected void StartFlying()
        {
            // The next hop comes 3 to 5 after this one starts, because NextDouble returns a value
            // in [0, 1).
            timeToNextFlight = 3.0f + (float)TheGame.globals.g_Random.NextDouble()*2.0f;
            isFlying = true;
            propellers.PlayAnim("fly");
            currentFlightTime = totalFlightTime;
            // The target is the tank position moved on each axis by half the texture size minus a
            // random share of the full size. With a size of 64 and a draw of 0.25, X shifts by 32
            // - 16 = +16, so the target stays within half the texture size of the tank.
            Vector2 flyToPos = TheGame.playerTank.pos;
            flyToPos.X += TheGame.globals.g_Map.GetMapTextureSize() / 2;
            flyToPos.X -= (int)(TheGame.globals.g_Map.GetMapTextureSize() * (float)TheGame.globals.g_Random.NextDouble());
            flyToPos.Y += TheGame.globals.g_Map.GetMapTextureSize() / 2;
            flyToPos.Y -= (int)(TheGame.globals.g_Map.GetMapTextureSize() * (float)TheGame.globals.g_Random.NextDouble());
            // A constant velocity that covers the whole distance in totalFlightTime.
            flyingVelocity = flyToPos - pos;
            flyingVelocity /= totalFlightTime;
        }

        protected void Land()
        {
            flyingScale = 1;
            isFlying = false;
            propellers.PlayAnim("idle");
            groundPos = pos;
            flyingVelocity = new Vector2(0, 0);
            // Overlapping circles on landing damage the tank and destroy this enemy at once.
            Vector2 dampening = pos - TheGame.playerTank.pos;
            float dampenDist = dampening.Length();
            if( dampenDist < radius + TheGame.playerTank.radius)
            {
                TheGame.playerTank.ApplyDamage(null);
                ApplyDamage(health);
                return;
            }
            // If the circle holds more than one enemy, this enemy destroys itself.
            List<Enemy> enemyList = TheGame.globals.g_Enemies.GetEnemiesInCircle(pos, radius);
            if (enemyList.Count > 1)
            {
                ApplyDamage(health);
                return;
            }
        }

        public virtual void FireBullet()
        {
            // Bullets stop on the map or on the tank.
            CollisionFlags spawnFlags = CollisionFlags.Map;
            spawnFlags |= CollisionFlags.Tank;
            Projectile newProjectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SmallBullet, false);
            Vector2 ourPos = pos;
            newProjectile.position = ourPos;
            newProjectile.heading = flyingXToPlayer;
            newProjectile.speed = TheGame.globals.g_Defines.projectileSpeed;
            newProjectile.collisionFlags = spawnFlags;
            newProjectile.radius = TheGame.globals.g_Defines.bulletRadiusSmall;
        }

        public override void WriteEnemyDataToStream(StreamWriter enemyWriter)
        {
            // Writes four lines of one value each: ground X, ground Y, turret rotation, then the
            // enemy type as an integer. Because groundPos is used, a save taken mid-flight stores
            // the last landing or initial spot, not the position in the air.
            enemyWriter.WriteLine(groundPos.X);
            enemyWriter.WriteLine(groundPos.Y);
            enemyWriter.WriteLine(turretRotation);
            enemyWriter.WriteLine((int)type);
        }

        public override void InitializePosAndRot(Vector2 initPos, float initRot)
        {
            // Stores the given position only as groundPos; pos itself is not set here.
            turretRotation = initRot;
            rotation = 0;
            groundPos = initPos;
        }

        public override bool IsFlying()
        {
            return isFlying;
        }
    }
}
