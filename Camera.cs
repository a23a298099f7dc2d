/*
 * Keeps the view on the player tank. While isShaking is set, it adds a random jitter that changes
 * every shakePeriod seconds. GetPos returns the followed position plus that jitter.
 */
using Microsoft.Xna.Framework;

namespace TheGameNamespace
{
    public class Camera
    {
	    public bool	isShaking;
        public float shakePeriod = 0.075f;
        public Vector2 worldPos;
        protected Vector2 shakeOffset;
        public float shakeTimer;
        public float shakeDistance = 2;

        public Camera()
        {
            worldPos = Vector2.Zero;
            shakeOffset = Vector2.Zero;
        }

        public Vector2 GetPos()
        {
            return (worldPos + shakeOffset);
        }

        public void Update(float updateTime)
        {
            worldPos = TheGame.playerTank.pos;

            if ( !isShaking )
            {
                shakeTimer = 0;
                shakeOffset = Vector2.Zero;
                return;
            }

            // only update at our shaking FPS
            shakeTimer += updateTime;

            // every shakePeriod seconds, calculate a new offset
            if (shakeTimer > shakePeriod)
            {
                // Resetting to 0 rather than subtracting the period drops any overshoot past it.
                shakeTimer = 0;
                // Each axis gets a magnitude in [0.5, 1.5) with a random sign, scaled by
                // shakeDistance: NextDouble 0.2 becomes 0.7, perhaps -0.7, then -1.4 at the
                // default distance of 2, so offsets span 1 to 3 units.
                shakeOffset.X = (float)TheGame.globals.g_Random.NextDouble();
                shakeOffset.X += 0.5f;
                if (TheGame.globals.g_Random.Next(2) == 0)
                    shakeOffset.X *= -1;
                shakeOffset.X *= shakeDistance;

                shakeOffset.Y = (float)TheGame.globals.g_Random.NextDouble();
                shakeOffset.Y += 0.5f;
                if (TheGame.globals.g_Random.Next(2) == 0)
                    shakeOffset.Y *= -1;
                shakeOffset.Y *= shakeDistance;
            }
        }
    }
}
