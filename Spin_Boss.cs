/*
 * A boss with four turrets at the corners of its base that spin without stopping and fire along
 * their own facing rather than at the player. One shared angle advances at the enemy turn rate and
 * is snapped by DigitizeRotation. The two diagonal pairs take that angle with opposite signs, so
 * they turn against each other. Each turret has its own AttackValues with twenty-bullet bursts and
 * staggered reloads, and the player's distance only decides whether a burst starts. On death it
 * leaves a turret decal at each corner, turned to that turret's angle, and four medium explosions.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace TheGameNamespace
{
    public class Spin_Boss : Enemy
    {
        public SpriteAnimatingObject spinBossBase;
        public SpriteAnimatingObject[] spinTurrets;
        public AttackValues[] spinAttackValues;


        /// <summary>
        /// Per-turret angle used for drawing, decals and bullet headings, filled on each update
        /// from analogTurretRotation.
        /// </summary>
        public float[] turretRotation;
        /// <summary>
        /// A continuous angle that is wrapped down by 2π whenever it passes 2π. Turrets receive the
        /// digitized version.
        /// </summary>
        public float analogTurretRotation;

        /// <summary>
        /// This sizes the arrays, while every loop uses a fixed 4, so the value must stay 4.
        /// </summary>
        public int numSpins = 4;
        public float spinScale = 1.0f;

        public float maxAttackDistance = TheGame.globals.g_Defines.maxEnemyBossAttackDistance;

        public Spin_Boss()
        {
            spinBossBase = new SpriteAnimatingObject();
            type = EnemyManager.EnemyType.Spin_Boss;

            turretRotation = new float[4];
            for (int i = 0; i < 4; i++)
            {
                turretRotation[i] = 0;
            }
            health = 2400;
            isBoss = true;
            score = 25000;

            spinBossBase.AddAnim("idle", "Textures/Enemies/turretBoss_base", 1, TheGame.globals.g_AnimFPS, true);
            spinBossBase.PlayAnim("idle");

            spinTurrets = new SpriteAnimatingObject[numSpins];
            spinAttackValues = new AttackValues[numSpins];
            for (int i = 0; i < numSpins; i++)
            {
                spinTurrets[i] = new SpriteAnimatingObject();
                spinTurrets[i].AddAnim("idle", "Textures/Enemies/tank_large_turret", 1, TheGame.globals.g_AnimFPS, true);
                spinTurrets[i].PlayAnim("idle");

                spinAttackValues[i] = new AttackValues();
                spinAttackValues[i].numBulletsToFire = 20;
                // A reload stagger of 0.25 per index, up to 0.75 extra for turret 3.
                spinAttackValues[i].reloadTime += i * 0.25f;
            }

            radius = TheGame.globals.g_Map.GetMapTextureSize();
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == EnemyManager.EnemyType.None)
                return;

            if (ShouldDraw() == false)
                return;

            Vector2 modPos = pos;

            // Corner offsets of ±40 times spinScale around pos, in world space. With pos at (200,
            // 200), turret 1 is at (240, 160).
            Vector2[] turretPositions = new Vector2[4];
            int turretDist = 40;
            turretPositions[0].X = -turretDist; turretPositions[0].Y = -turretDist;
            turretPositions[1].X = turretDist; turretPositions[1].Y = -turretDist;
            turretPositions[2].X = -turretDist; turretPositions[2].Y = turretDist;
            turretPositions[3].X = turretDist; turretPositions[3].Y = turretDist;
            for (int i = 0; i < 4; i++)
            {
                turretPositions[i] *= spinScale;
                turretPositions[i] += pos;
            }

     
            Matrix worldRotMatrix = Matrix.CreateRotationZ(worldRotation);

            modPos -= worldPos;
            modPos = Vector2.Transform(modPos, worldRotMatrix);
            modPos += screenPos;

            for (int i = 0; i < 4; i++)
            {
                turretPositions[i] -= worldPos;
                turretPositions[i] = Vector2.Transform(turretPositions[i], worldRotMatrix);
                turretPositions[i] += screenPos;
                // Each turret sprite adds its own spin on top of the world and body rotation, and
                // is drawn 0.01 lower in depth than the base.
                spinTurrets[i].Draw(spriteBatch, turretPositions[i], scale * spinScale, worldRotation + rotation + turretRotation[i], depth - .01f);
            }
            spinBossBase.Draw(spriteBatch, modPos, scale, worldRotation + rotation, depth);
        }

        /// <summary>
        /// Drops a small-turret decal at each corner, turned to the angle its turret had at death.
        /// </summary>
        public override void CreateDeathDecal()
        {
            Vector2[] turretPositions = new Vector2[4];
            int turretDist = 40;
            turretPositions[0].X = -turretDist; turretPositions[0].Y = -turretDist;
            turretPositions[1].X = turretDist; turretPositions[1].Y = -turretDist;
            turretPositions[2].X = -turretDist; turretPositions[2].Y = turretDist;
            turretPositions[3].X = turretDist; turretPositions[3].Y = turretDist;
            for (int i = 0; i < 4; i++)
            {
                turretPositions[i] *= spinScale;
                turretPositions[i] += pos;
                Decal newDecal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.SmallTurret, true);
                newDecal.position = turretPositions[i];
                newDecal.rotation = turretRotation[i];
            }
        }

        public override void CreateDeathFX()
        {
            if (deathEffects.Count > 0)
                return;

            Vector2 deathPos = pos;
            // The same walk as the sparkle boss: corners (-45,-45), (+45,-45), (-45,+45) and
            // (+45,+45) relative to pos.
            deathPos.X -= 45; deathPos.Y -= 45;
            for (int i = 0; i < 4; i++)
            {
                FX newFX = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
                if (i == 1)
                    deathPos.X += 90;
                if (i == 2)
                    deathPos.X -= 90;
                if (i == 3)
                    deathPos.X += 90;
                if (i == 2)
                    deathPos.Y += 90;
                newFX.SetPos(deathPos);
                newFX.rotation = 0;
                newFX.rotation -= TheGame.playerTank.rotation;
                deathEffects.Add(newFX);
            }
        }

        public override void PlayDeathSound()
        {
            TheGame.globals.g_Audio.PlaySound("ExplosionMedium");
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

            // Burst timers keep running even when ShouldUpdate stops the rest of the update.
            for (int i = 0; i < 4; i++)
            {
                spinAttackValues[i].Update(updateTime);
            }

            if (ShouldUpdate() == false)
                return;

            Vector2 playerTankToMe = TheGame.playerTank.pos - pos;
            float distPlayerToMe = playerTankToMe.LengthSquared();
            playerTankToMe.Normalize();

            // The loop subtracts 2π until the angle is back at or below 2π; for example, 6.5
            // becomes about 0.217.
            analogTurretRotation += TheGame.globals.g_Defines.enemyRadiansPerSecond * updateTime;
            while (analogTurretRotation > MathHelper.TwoPi)
            {
                analogTurretRotation -= MathHelper.TwoPi;
            }

            float turretToRotation = analogTurretRotation;
            turretToRotation = DigitizeRotation(turretToRotation);
            // Turrets 0 and 3, the (-,-) and (+,+) corners, share the angle, while 1 and 2 take
            // its negative, so the diagonals counter-rotate.
            turretRotation[0] = turretRotation[3] = turretToRotation;
            turretRotation[1] = turretRotation[2] = -turretToRotation;

            for (int i = 0; i < 4; i++)
            {
                // StartAttack receives the player direction, but FireSparkleBullet aims along the
                // turret instead, so distance only decides when a burst begins.
                if (spinAttackValues[i].IsReadyToAttack() && distPlayerToMe < maxAttackDistance * maxAttackDistance)
                {
                    spinAttackValues[i].StartAttack(playerTankToMe);
                }
                if (spinAttackValues[i].CanContinueAttack())
                {
                    spinAttackValues[i].ContinueAttack();
                    FireSparkleBullet(i);
                }
                spinTurrets[i].Update(updateTime);
            }

            spinBossBase.Update(updateTime);
        }

        public virtual void FireSparkleBullet(int sparkleIndex)
        {
            CollisionFlags spawnFlags = CollisionFlags.Tank;
            spawnFlags |= CollisionFlags.Map;
            // Despite the method name, these are small bullets that stop on the map or on the
            // tank.
            Projectile newProjectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SmallBullet, false);
            Vector2 ourPos = pos;

            Vector2[] turretPositions = new Vector2[4];
            int turretDist = 40;
            turretPositions[0].X = -turretDist; turretPositions[0].Y = -turretDist;
            turretPositions[1].X = turretDist; turretPositions[1].Y = -turretDist;
            turretPositions[2].X = -turretDist; turretPositions[2].Y = turretDist;
            turretPositions[3].X = turretDist; turretPositions[3].Y = turretDist;
            for (int i = 0; i < 4; i++)
            {
                turretPositions[i] *= spinScale;
                turretPositions[i] += pos;
            }
            newProjectile.position = turretPositions[sparkleIndex];
            // The heading is the unit X axis turned by this turret's angle, so an angle of π/2
            // gives about (0, 1) before RandomizeHeading adds spread.
            Vector2 newHeading = new Vector2(1, 0);
            Matrix bulletRotMat = Matrix.CreateRotationZ(turretRotation[sparkleIndex]);
            newHeading = Vector2.Transform(newHeading, bulletRotMat);
            newProjectile.heading = newHeading;
            spinAttackValues[sparkleIndex].RandomizeHeading(ref newProjectile.heading);
            newProjectile.speed = TheGame.globals.g_Defines.projectileSpeed;
            newProjectile.collisionFlags = spawnFlags;
            newProjectile.radius = TheGame.globals.g_Defines.bulletRadiusSmall;

            // One short firing sound for each bullet.
            TheGame.globals.g_Audio.PlaySound("EnemyBulletShort");
        }
    }
}
