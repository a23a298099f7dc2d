/*
 * Plain particle state that ParticleManager ages and moves each update; a new particle lasts 1.0
 * of update time and stays still until given velocity.
 */
using Microsoft.Xna.Framework;

namespace TheGameNamespace
{
    public class Particle
    {
        public float timeRemaining;
        public Vector2 pos;
        public float rotation;
        public Vector2 velocity;
        public float angularVelocity;

        public Particle() : base()
        {
            timeRemaining = 1.0f;
            pos = Vector2.Zero;
            velocity = Vector2.Zero;
            rotation = 0.0f;
            angularVelocity = 0.0f;
        }
    }
}
