/*
 * Flies a nuke shell straight along its heading for a fixed fuse time while pulsing its drawn
 * size. When the fuse ends it replaces itself with a NukeExplosion at its position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;




namespace TheGameNamespace
{
    public class NukeProjectile : Projectile
    {
        /// <summary>
        /// The scale rises while selfDestructTimer is at or above half this value and falls after
        /// it, so this value sets the turning point of the pulse.
        /// </summary>
        public float totalTravelTimer;
        public bool isPlayerProjectile = true;  //for game modes
        protected float scaleFactor = 1.0f;

        public NukeProjectile() : base()
        {
            animObject.AddAnim("idle", "Textures/FX/nuke_projectile", 4, TheGame.globals.g_AnimFPS, true);   //4 frames in total
            animObject.PlayAnim("idle");

            type = ProjectileManager.ProjectileType.NukeProjectile;

            // No collision flags are set, and Update does not call Projectile.Update, so the shell
            // passes through everything until the fuse ends.
            collisionFlags = CollisionFlags.None;
            selfDestructTimer = 2.0f; // nuke go boom
            damage = 0; // nukes don't count initial.
        }

        public void Explode()
        {
            // The explosion takes the shell's position and isPlayerProjectile, which decides
            // whether it damages enemies. If creation returns null, the sound still plays and the
            // shell is still deleted.
            NukeExplosion fx = (NukeExplosion)TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.NukeExplosion, isPlayerProjectile);
            if (fx != null)
            {
                fx.position = this.position;
                fx.isPlayerProjectile = isPlayerProjectile;
            }
            TheGame.globals.g_Audio.PlaySound("ExplosionNuke");
            MarkForDelete();
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth) //draw is relative to the
        {
            // Draws at a third of the passed scale times the pulsing factor.
            base.Draw(spriteBatch, worldPos, screenPos, scale * 0.33f * scaleFactor, worldRotation, depth);
        }

        public override void Update(float updateTime)
        {
            float updateTimeLeft = updateTime;

            bool shouldExplode = false;

            selfDestructTimer -= updateTimeLeft;
            if (selfDestructTimer <= 0) //detonate
            {
                shouldExplode = true;
                updateTimeLeft += selfDestructTimer; // only count time up to when it exploded
                // On detonation the factor is reset to 1 before this frame's trimmed change is
                // added.
                scaleFactor = 1.0f;
            }

            float speedPerSecond = 3.0f;

            if (selfDestructTimer < totalTravelTimer/2)
            {
                speedPerSecond *= -1.0f;
            }

            scaleFactor += (speedPerSecond * updateTimeLeft);

            Vector2 oldPos = position;
            // Movement uses the trimmed step, so the shell stops where the fuse ran out.
            position += heading * speed * updateTimeLeft;


            animObject.Update(updateTime);

            if (shouldExplode)
            {
                Explode();
            }
        }
    }
}
