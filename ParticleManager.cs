/*
 * Holds live particles in one list per particle type, each paired by index with a texture loaded
 * in Initialize. Callers add particles by type, Update ages, moves and expires them, and Draw
 * renders every list with its texture, mapping world positions to screen the same way the
 * explosion effects do. Initialize must run before Draw, since particleTextures is null until
 * then.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    public class ParticleManager
    {
        /// <summary>
        /// MaxParticleType is the count of real types; it sizes the list and texture collections
        /// and is rejected by AddParticle.
        /// </summary>
        public enum ParticleType
        {
            Flame0,
            Flame1,
            Flame2,
            Flame3,
            MaxParticleType,
        }
        protected List<List<Particle>> particleLists;
        protected List<Texture2D> particleTextures;

        public ParticleManager()
        {
            particleLists = new List<List<Particle>>();
            for (int index = 0; index < (int)ParticleType.MaxParticleType; ++index)
            {
                particleLists.Add(new List<Particle>());
            }
        }

        public void Initialize()
        {
            CreateParticleTextures();
        }

        protected void CreateParticleTextures()
        {
            // Textures are built in enum order so particleTextures[i] matches particleLists[i];
            // the default case keeps that match for any type lacking its own case.
            particleTextures = new List<Texture2D>();
            for (int index = 0; index < (int)ParticleType.MaxParticleType; ++index)
            {
                switch (index)
                {
                    case (int)ParticleType.Flame0:
                        particleTextures.Add(TheGame.globals.g_Content.Load<Texture2D>("Textures/FX/Explosion_Small0"));
                        break;
                    case (int)ParticleType.Flame1:
                        particleTextures.Add(TheGame.globals.g_Content.Load<Texture2D>("Textures/FX/Explosion_Small1"));
                        break;
                    case (int)ParticleType.Flame2:
                        particleTextures.Add(TheGame.globals.g_Content.Load<Texture2D>("Textures/FX/Explosion_Small2"));
                        break;
                    case (int)ParticleType.Flame3:
                        particleTextures.Add(TheGame.globals.g_Content.Load<Texture2D>("Textures/FX/Explosion_Small3"));
                        break;
                    default:
                        particleTextures.Add(TheGame.globals.g_Content.Load<Texture2D>("Textures/FX/Explosion_Small0"));
                        break;
                }
            }
        }

        public void ClearList()
        {
            // Empties every list but keeps the lists themselves, so the type indexes stay valid.
            for (int index = 0; index < (int)ParticleType.MaxParticleType; ++index)
            {
                particleLists[index].Clear();
            }
        }

        public void AddParticle(Particle particleToAdd,ParticleType type)
        {
            // Out-of-range types, including MaxParticleType itself, are dropped silently. Nothing
            // stops the same particle being added twice, which would age and move it twice per
            // update.
            if ((int)type < 0 || (int)type >= (int)ParticleType.MaxParticleType)
            {
                return;
            }
            particleLists[(int)type].Add(particleToAdd);
        }

        public void Update(float updateTime)
        {
            for (int listIndex = 0; listIndex < (int)ParticleType.MaxParticleType; ++listIndex)
            {
                // Walks backward so RemoveAt does not shift an unvisited particle into the current
                // slot and skip it.
                for (int particleIndex = particleLists[listIndex].Count - 1; particleIndex >= 0; --particleIndex)
                {
                    Particle particle = particleLists[listIndex][particleIndex];
                    particle.timeRemaining -= updateTime;
                    // An expiring particle is removed without a final move: with timeRemaining 1.0
                    // and updateTime 0.4 it reads 0.6, 0.2, then -0.2 and is removed on the third
                    // update, having moved twice.
                    if (particle.timeRemaining <= 0)
                    {
                        particleLists[listIndex].RemoveAt(particleIndex);
                    }
                    else
                    {
                        particle.pos += particle.velocity * updateTime;
                        particle.rotation += particle.angularVelocity * updateTime;
                    }
                }
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            Matrix rotMat = Matrix.CreateRotationZ(worldRotation);
            float localDepth = depth;
            float depthIncPerParticleType = 1.0f / 1500.0f;
            int numDepthApplies = 0;

            for (int listIndex = 0; listIndex < particleLists.Count; ++listIndex)
            {
                Particle particle;

                Vector2 drawOrigin = Vector2.Zero;
                // Integer halves, so a 33-pixel-wide texture gets an origin X of 16; the same
                // origin serves for rotation and for turning the stored corner into a center.
                drawOrigin.X = particleTextures[listIndex].Width / 2;
                drawOrigin.Y = particleTextures[listIndex].Height / 2;

                for (int particleIndex = 0; particleIndex < particleLists[listIndex].Count; ++particleIndex)
                {
                    particle = particleLists[listIndex][particleIndex];

                    //offset the position by the worldOffset - so object position
                    //remains in world, not at center of player
                    Vector2 drawPos = particle.pos + drawOrigin;
                    drawPos -= worldPos;
                    drawPos = Vector2.Transform(drawPos, rotMat);
                    drawPos += screenPos;

                    spriteBatch.Draw(particleTextures[listIndex], drawPos,
                            null, Color.White, particle.rotation + worldRotation, drawOrigin,
                            scale, SpriteEffects.None, localDepth);
                    numDepthApplies++;

                    // The counter runs across all lists: each particle draws 1/1500 deeper than
                    // the last, and after every 100 the depth restarts before the increment, so
                    // the first hundred span depth to depth+99/1500 and later ones depth+1/1500 to
                    // depth+100/1500.
                    if(numDepthApplies == 100)
                    {
                    numDepthApplies = 0;
                    localDepth = depth;
                    }
                    localDepth += depthIncPerParticleType;
                }
            }
        }
    }
}
