/*
 * Models a nuke blast as a circle whose radius grows linearly from zero to nukeRadius over
 * nukeDuration. Each enemy takes damage the first time the circle reaches it. Update advances the
 * clock, clamps the final step so the radius ends exactly at nukeRadius, and runs the enemy check
 * for player blasts. It then removes the object once the timer runs out. Drawing scales the
 * texture in step with the radius and skips the usual visibility tests.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    public class NukeExplosion : Projectile
    {
        /// <summary>
        /// Enemies already damaged by this blast; each one is hit only once however long it stays
        /// inside the radius.
        /// </summary>
        public List<Enemy> victims;

        public float currentTime;

        public float currentRadius;
        public float nukeTestScale;

        protected bool initalBlastCreated;
        public bool isPlayerProjectile = true;

        protected float drawScale = 1.0f;

        public NukeExplosion()
        {
            animObject.AddAnim("idle", "Textures/FX/nuke_scale_test", 1, TheGame.globals.g_AnimFPS, true);
            animObject.PlayAnim("idle");
            type = ProjectileManager.ProjectileType.NukeExplosion;
            damage = TheGame.globals.g_Defines.nukeDamage;

            selfDestructTimer = TheGame.globals.g_Defines.nukeDuration;
            currentTime = 0;

            victims = new List<Enemy>();

            // determine scale to draw.
            Vector2 origin = animObject.GetTextureCenter();
            // GetTextureCenter gives half the texture size, so this scale makes the drawn
            // half-width equal nukeRadius; a 128-pixel-wide texture and a radius of 256 give 4.
            drawScale = TheGame.globals.g_Defines.nukeRadius / origin.X;
            currentRadius = 0;
            initalBlastCreated = false;

        }
        public override bool ShouldDraw()
        {
            // always draw, since it's a boom
            return true;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == ProjectileManager.ProjectileType.ProjectileNone ||
                ShouldDraw() == false)
            {
                return;
            }

            // adjust scale so that it grows over the blast duration
            float sc = scale * drawScale * (1.0f - (TheGame.globals.g_Defines.nukeDuration - currentTime) / TheGame.globals.g_Defines.nukeDuration) ;
            // The factor above reduces to currentTime / nukeDuration, so with a 2 second duration
            // the sprite is drawn at a quarter of full size after 0.5 seconds.
            base.Draw(spriteBatch, worldPos, screenPos, sc, worldRotation, depth);
        }

        public override bool IsOnScreen(Vector2 worldPos, Vector2 screenPos, float worldRotation)
        {
            // immoveable symetric force... at least, for the time being.
            return true;
        }

        public void Explode()
        {
            MarkForDelete();
        }

        public override void Update(float updateTime)
        {
            // The small explosion is spawned on the first Update rather than in the constructor,
            // so it uses the position the blast has by then instead of the zero it starts with.
            if (initalBlastCreated == false)
            {
                initalBlastCreated = true;
                FX f = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Small);
                f.SetPos(position);
                f.rotation = rotation;
            }


            // god-awful hack
            float adjustedUpdateTime = updateTime;
            bool shouldExplode = false;

            selfDestructTimer -= adjustedUpdateTime;
            if (selfDestructTimer <= 0)
            {
                shouldExplode = true;
                // selfDestructTimer starts at nukeDuration and currentTime at zero, so adding the
                // negative overshoot shortens the last step until currentTime lands on
                // nukeDuration; 0.01 s left and a 0.016 s frame give a 0.01 s step.
                adjustedUpdateTime += selfDestructTimer;
            }
            currentTime += adjustedUpdateTime;
            // determine current radius.
            currentRadius = (currentTime / TheGame.globals.g_Defines.nukeDuration) * TheGame.globals.g_Defines.nukeRadius;

            // check for collision with enemies and apply damage.
            if (isPlayerProjectile == true)
            {
                CheckEnemyCollision();
            }

            animObject.Update(updateTime);
            if (shouldExplode == true)
            {
                Explode();
            }
        }

        /// <summary>
        /// Damage goes only to enemies inside the circle that are not yet in victims; the result is
        /// always false.
        /// </summary>
        public bool CheckEnemyCollision()
        {
            // check if any enemies haven't been hit yet.
            List<Enemy> eInRadius = TheGame.globals.g_Enemies.GetEnemiesInCircle(position, currentRadius);
            // See if any weren't in the list already and add damage and add them.
            for (int x = eInRadius.Count - 1; x >= 0; x--)
            {
                // if x is already in the list, skip it
                bool found = false;
                for (int i = victims.Count - 1; i >= 0; i--)
                {
                    if (victims[i] == eInRadius[x])
                    {
                        found = true;
                    }
                }
                if (found == false)
                {
                    eInRadius[x].ApplyDamage(damage);
                    victims.Add(eInRadius[x]);
                }
            }
            return false;
        }
    }
}
