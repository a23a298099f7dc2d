/*
 * Models a nuke blast as a stationary circle that grows to nukeRadius over nukeDuration. As the
 * radius sweeps outward it damages each non-goal enemy once, and the blast deletes itself when its
 * time runs out. Draw scales the sprite on the same timeline.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace  TheGameNamespace
{
    public class NukeExplosion : Projectile
    {

        /// <summary>
        /// Enemies already damaged by this blast; CheckEnemyCollision checks this list so an enemy
        /// that stays inside the circle for many frames is hit only once.
        /// </summary>
        public List<Enemy> victims;
        public float currentTime;
        /// <summary>
        /// Grows linearly from 0 to nukeRadius as currentTime goes from 0 to nukeDuration; a
        /// duration of 2 and a radius of 300 give 75 at time 0.5.
        /// </summary>
        public float currentRadius;

        public float nukeTestScale;

        protected bool initialBlastCreated;
        public bool isPlayerProjectile = true;  //for game modes
        protected float drawScale = 1.0f;

        public NukeExplosion()
            : base()
        {
            animObject.AddAnim("idle", "Textures/FX/nuke_scale_test", 1, TheGame.globals.g_AnimFPS, true);
            animObject.PlayAnim("idle");
            type = ProjectileManager.ProjectileType.NukeExplosion;

            damage = TheGame.globals.g_Defines.nukeDamage;
            selfDestructTimer = TheGame.globals.g_Defines.nukeDuration; // nuke go boom
            currentTime = 0.0f;
            victims = new List<Enemy>();
            Vector2 texCenter = animObject.GetTextureCenter();
            // nukeRadius divided by the texture's half-width: a 150-pixel half-width and a radius
            // of 300 give 2, so at full size the sprite's edge matches the full radius.
            drawScale = TheGame.globals.g_Defines.nukeRadius / texCenter.X;
            currentRadius = 0.0f;
            initialBlastCreated = false;
        }

        /// <summary>
        /// Always true, ignoring both the deletion flag and the distance-to-player test in
        /// Projectile.ShouldDraw.
        /// </summary>
        public override bool ShouldDraw()
        {
             return true;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth) //draw is relative to the
        {
            if (type == ProjectileManager.ProjectileType.ProjectileNone) //just ignore it instead of causing a fault
                return;
            if (!ShouldDraw())
            { //off-screen or specialty game rendering mode
                return;
            }
            // The factor simplifies to currentTime / nukeDuration, so the drawn size grows from
            // nothing to full in step with currentRadius. At a quarter of the duration the sprite
            // is drawn at a quarter size.
            float fadeScale = scale * drawScale * (1.0f - (TheGame.globals.g_Defines.nukeDuration - currentTime) / TheGame.globals.g_Defines.nukeDuration);

            base.Draw(spriteBatch, worldPos, screenPos, fadeScale, worldRotation, depth);
        }

        public override bool IsOnScreen(Vector2 worldPos, Vector2 screenPos, float worldRotation)
        {
            return true; //we check collisions separately
        }

        public void Explode()
        {
            MarkForDelete();
        }

        /// <summary>
        /// Replaces Projectile.Update, so the blast never moves, never runs CheckCollision and does
        /// not check ShouldUpdate or type. The small explosion effect is spawned once, on the first
        /// update.
        /// </summary>
        public override void Update(float updateTime)
        {
            if (!initialBlastCreated)
            {
                initialBlastCreated = true;
                FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Small);
                //center it on our bullet
                fx.SetPos(position);
                fx.rotation = rotation;
            }

            float updateTimeLeft = updateTime;

            bool shouldExplode = false;

            selfDestructTimer -= updateTimeLeft;
            if (selfDestructTimer <= 0) //detonate
            {
                shouldExplode = true;
                // Trims the step to the part before expiry. With 0.1 left and a 0.25 step, the
                // step becomes 0.1, so currentTime ends at nukeDuration and the last radius is
                // exactly nukeRadius.
                updateTimeLeft += selfDestructTimer; // only count time up to when it exploded
            }
     
            currentTime += updateTimeLeft;
            currentRadius = (currentTime / TheGame.globals.g_Defines.nukeDuration) * TheGame.globals.g_Defines.nukeRadius;

            if (isPlayerProjectile && TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Survival)
            {
                CheckEnemyCollision();
            }

            animObject.Update(updateTime);

            if (shouldExplode)
            {
                // Deletion comes after the final damage pass, so enemies reached by the full
                // radius are still hit.
                Explode();
            }
        }


        /// <summary>
        /// Walks the enemies in the circle from the end and skips goal enemies. Any enemy not found
        /// in victims by a linear search is damaged and added. The result is always false.
        /// </summary>
        public bool CheckEnemyCollision()
        {
            List<Enemy> enemiesInRange = TheGame.globals.g_Enemies.GetEnemiesInCircle(position, currentRadius);

            for (int i = enemiesInRange.Count - 1; i >= 0; i--)
            {
                if (enemiesInRange[i].GetEnemyType() != EnemyManager.EnemyType.Goal)
                {
                    bool hasEnemyBeenAlreadyAffected = false;
                    for (int k = victims.Count - 1; k >= 0; k--)
                    {
                        if (victims[k] == enemiesInRange[i])
                        {
                            hasEnemyBeenAlreadyAffected = true;
                        }
                    }

                    if (hasEnemyBeenAlreadyAffected == false)
                    {
                        enemiesInRange[i].ApplyDamage(damage);
                        victims.Add(enemiesInRange[i]);
                    }
                }
            }


            return false;
        }
    }
}
