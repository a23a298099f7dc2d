/*
 * A boss with a fixed base and four sparkle emitters at the corners of a square around its centre,
 * each with its own AttackValues. The emitters' reload times are offset by 0.25 per index. Each
 * shot leaves its own corner along the attack heading with random spread, collides only with the
 * tank and moves 15% faster than standard projectiles. Death spawns four medium explosions at the
 * corners of a 90-unit square, and no decal is left.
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
    public class Sparkle_Boss : Enemy
    {
        public SpriteAnimatingObject sparkleBossBase;
        public SpriteAnimatingObject[] sparkles;
        public AttackValues[] sparkleAttackValues;

        public float turretRotation;

        /// <summary>
        /// This sizes the arrays, but Draw, Update and FireSparkleBullet loop over a fixed 4, so
        /// the value must stay 4.
        /// </summary>
        public int numSparkles = 4;
        /// <summary>
        /// Scales both the corner offsets and the sparkle sprites, so offsets of ±40 become ±36.
        /// </summary>
        public float sparkleScale = 0.9f;

        public float maxAttackDistance = TheGame.globals.g_Defines.maxEnemyBossAttackDistance;

        public Sparkle_Boss()
        {
            sparkleBossBase = new SpriteAnimatingObject();
            type = EnemyManager.EnemyType.Sparkle_Boss;
            health = 2400;
            isBoss = true;
            score = 25000;

            sparkleBossBase.AddAnim("idle", "Textures/Enemies/turretBoss_base", 1, TheGame.globals.g_AnimFPS, true);
            sparkleBossBase.PlayAnim("idle");

            sparkles = new SpriteAnimatingObject[numSparkles];
            sparkleAttackValues = new AttackValues[numSparkles];
            for (int i = 0; i < numSparkles; i++)
            {
                sparkles[i] = new SpriteAnimatingObject();
                sparkles[i].AddAnim("idle", "Textures/Enemies/tank_large_sparkle", 3, TheGame.globals.g_AnimFPS/3.0f, true);
                sparkles[i].PlayAnim("idle");

                sparkleAttackValues[i] = new AttackValues();
                sparkleAttackValues[i].numBulletsToFire = 1;
                // Staggers the reloads: index 0 keeps the default, index 1 gets 0.25 more, and
                // index 3 gets 0.75 more.
                sparkleAttackValues[i].reloadTime += i * 0.25f;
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

            // Corner positions in world space, before the camera transform. With pos at (100,
            // 100), sparkle 0 sits at (64, 64) and sparkle 3 at (136, 136).
            Vector2[] sparklePositions = new Vector2[4];
            int sparkleDist = 40;
            sparklePositions[0].X = -sparkleDist; sparklePositions[0].Y = -sparkleDist;
            sparklePositions[1].X = sparkleDist; sparklePositions[1].Y = -sparkleDist;
            sparklePositions[2].X = -sparkleDist; sparklePositions[2].Y = sparkleDist;
            sparklePositions[3].X = sparkleDist; sparklePositions[3].Y = sparkleDist;
            for (int i = 0; i < 4; i++)
            {
                sparklePositions[i] *= sparkleScale;
                sparklePositions[i] += pos;
            }

            Matrix worldRotMatrix = Matrix.CreateRotationZ(worldRotation);

            modPos -= worldPos;
            modPos = Vector2.Transform(modPos, worldRotMatrix);
            modPos += screenPos;

            // Each corner goes through the same subtract, rotate and add as the base, so the
            // emitters stay fixed to the body as the view turns.
            for (int i = 0; i < 4; i++)
            {
                sparklePositions[i] -= worldPos;
                sparklePositions[i] = Vector2.Transform(sparklePositions[i], worldRotMatrix);
                sparklePositions[i] += screenPos;
                sparkles[i].Draw(spriteBatch, sparklePositions[i], scale * sparkleScale, worldRotation + rotation, depth - .01f);
            }
            // The base is drawn after the sparkles, at a depth 0.01 greater than theirs.
            sparkleBossBase.Draw(spriteBatch, modPos, scale, worldRotation + rotation, depth);
        }

        public override void CreateDeathDecal()
        {
        }

        public override void CreateDeathFX()
        {
            if (deathEffects.Count > 0)
                return;

            Vector2 deathPos = pos;
            // Walks one point around a square relative to pos: (-45,-45), then (+45,-45), then
            // (-45,+45) when both X and Y change at i == 2, then (+45,+45).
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
                // Each explosion is counter-rotated by the player tank's rotation, as the
                // single-explosion enemies do.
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

            // Reload timers advance before the ShouldUpdate check, so the emitters keep reloading
            // while the rest of the update is skipped.
            for (int i = 0; i < 4; i++)
            {
                sparkleAttackValues[i].Update(updateTime);
            }

            if (ShouldUpdate() == false)
                return;

            Vector2 playerTankToMe = TheGame.playerTank.pos - pos;
            float distPlayerToMe = playerTankToMe.LengthSquared();
            playerTankToMe.Normalize();

            for (int i = 0; i < 4; i++ )
            {
                // Each emitter starts its own attack with the shared direction to the tank, but
                // only while the tank is within the boss attack range.
                if (sparkleAttackValues[i].IsReadyToAttack() && distPlayerToMe < maxAttackDistance * maxAttackDistance)
                {
                    sparkleAttackValues[i].StartAttack(playerTankToMe);
                    TheGame.globals.g_Audio.PlaySound("EnemyFire");
                }
                if (sparkleAttackValues[i].CanContinueAttack())
                {
                    sparkleAttackValues[i].ContinueAttack();
                    FireSparkleBullet(i);
                }
                sparkles[i].Update(updateTime);
            }

            sparkleBossBase.Update(updateTime);
        }

        public virtual void FireSparkleBullet(int sparkleIndex)
        {
            CollisionFlags spawnFlags = CollisionFlags.Tank;
            Projectile newProjectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.Sparkle, false);
            Vector2 ourPos = pos;

            // Recomputes the same corner positions as Draw, so a shot leaves the emitter it
            // belongs to.
            Vector2[] sparklePositions = new Vector2[4];
            int sparkleDist = 40;
            sparklePositions[0].X = -sparkleDist; sparklePositions[0].Y = -sparkleDist;
            sparklePositions[1].X = sparkleDist; sparklePositions[1].Y = -sparkleDist;
            sparklePositions[2].X = -sparkleDist; sparklePositions[2].Y = sparkleDist;
            sparklePositions[3].X = sparkleDist; sparklePositions[3].Y = sparkleDist;
            for (int i = 0; i < 4; i++)
            {
                sparklePositions[i] *= sparkleScale;
                sparklePositions[i] += pos;
            }
            newProjectile.position = sparklePositions[sparkleIndex];
            // Uses the heading captured when this emitter's attack started, then lets
            // RandomizeHeading change it in place.
            newProjectile.heading = sparkleAttackValues[sparkleIndex].attackHeading;
            sparkleAttackValues[sparkleIndex].RandomizeHeading(ref newProjectile.heading);
            // 15% faster than the standard projectile speed.
            newProjectile.speed = TheGame.globals.g_Defines.projectileSpeed * 1.15f;
            newProjectile.collisionFlags = spawnFlags;

            // Played for each bullet, on top of the EnemyFire sound played when the attack starts.
            TheGame.globals.g_Audio.PlaySound("MultiShot");
        }
    }
}
