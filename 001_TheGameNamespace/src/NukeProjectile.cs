/*
 * Flies a nuke shell in a straight line for its self-destruct time while pulsing its drawn size.
 * When the timer ends it replaces itself with a NukeExplosion at its last position. It has no
 * collision flags, and its Update does not call the base one, so it passes through everything
 * until then.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    public class NukeProjectile : Projectile
    {
        public float totalTravelTimer;

        public bool isPlayerProjectile = true;

        protected float scaleFactor = 1.0f;

        public NukeProjectile()
        {
            animObject.AddAnim("idle", "Textures/FX/nuke_projectile", 4, TheGame.globals.g_AnimFPS, true);
            animObject.PlayAnim("idle");
            type = ProjectileManager.ProjectileType.NukeProjectile;

            collisionFlags = CollisionFlags.None;

            selfDestructTimer = 2.0f;

            damage = 0;
        }

        public void Explode()
        {
            // CreateProjectile may return null; then no blast is spawned, but the sound still
            // plays and the shell is still removed.
            NukeExplosion  ne = (NukeExplosion)TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.NukeExplosion, isPlayerProjectile);
            if (ne != null)
            {
                ne.position = position;
                ne.isPlayerProjectile = isPlayerProjectile;
            }
            TheGame.globals.g_Audio.PlaySound("ExplosionNuke");

            MarkForDelete();
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            base.Draw(spriteBatch, worldPos, screenPos, scale * 0.33f * scaleFactor, worldRotation, depth);
        }

        public override void Update(float updateTime)
        {
            // god-awful hack
            float adjustedUpdateTime = updateTime;
            bool shouldExplode = false;

            selfDestructTimer -= adjustedUpdateTime;
            if (selfDestructTimer <= 0)
            {
                shouldExplode = true;
                // Adding the negative overshoot trims the last movement to the time actually left.
                adjustedUpdateTime += selfDestructTimer;
                scaleFactor = 1.0f;
            }
            float sInc = 3.0f;
            // Size grows 3 per second while more than half of totalTravelTimer remains, then
            // shrinks at the same rate; with both timers at 2 it goes from 1 to 4 and back to 1.
            if (selfDestructTimer < totalTravelTimer * 0.5)
            {
                sInc *= -1;
            }
            scaleFactor += adjustedUpdateTime * sInc;

            position += heading * speed * adjustedUpdateTime;
            animObject.Update(updateTime);

            if (shouldExplode == true)
            {
                Explode();
            }
        }
    }
}
