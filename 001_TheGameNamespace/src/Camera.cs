/*
 * Tracks the view position for the game world. Each Update snaps it to the player tank and, while
 * isShaking is set, rolls a new random jitter every shakePeriod seconds. GetPos returns the
 * position plus that jitter. Once isShaking is cleared, the next Update zeroes both the jitter and
 * its timer.
 */
using Microsoft.Xna.Framework;

namespace TheGameNamespace
{
    //-----------------------------------------------------------------------------
    // Camera Class
    //-----------------------------------------------------------------------------
    public class Camera
    {
        /// <summary>
        /// Nothing in this class sets isShaking; Update only reads it.
        /// </summary>
        public bool                 isShaking;
        public Vector2              worldPos;
        /// <summary>
        /// GetPos adds this to worldPos but it is never stored into worldPos, so each Update's snap
        /// to the tank leaves the jitter intact.
        /// </summary>
        protected Vector2           shakeOffset;
        public float                shakeTimer;
        public float                shakeDistance = 2.0f;
        public float                shakePeriod = 0.075f;

        //-----------------------------------------------------------------------------
        // Camera Constructor
        //-----------------------------------------------------------------------------
        public Camera()
        {
            worldPos = Vector2.Zero;
            shakeOffset = Vector2.Zero;
        }

        //-----------------------------------------------------------------------------
        // Camera GetPos()
        //-----------------------------------------------------------------------------
        public Vector2 GetPos()
        {
            return worldPos + shakeOffset;
        }

        //-----------------------------------------------------------------------------
        // Camera Update()
        //-----------------------------------------------------------------------------
        public void Update( float updateTime )
        {
            worldPos = TheGame.playerTank.pos;

            if( isShaking )
            {
                shakeTimer += updateTime;

                // Worked numbers: with a period of 0.075 and 60 Hz frames of about 0.0167 s, the
                // fifth frame pushes the timer past 0.075 and a new offset is rolled, about 12
                // times per second; resetting to 0 drops the overshoot.
                if( shakeTimer > shakePeriod )
                {
                    shakeTimer = 0;

                    // Each axis gets a magnitude of NextDouble() + 0.5, in [0.5, 1.5), then a
                    // coin-flip sign, then scaling by shakeDistance; with 2.0 that is 1 to just
                    // under 3 units either way, never zero.
                    shakeOffset.X = (float)TheGame.globals.g_Random.NextDouble();
                    shakeOffset.X += 0.5f;
                    if( TheGame.globals.g_Random.Next( 2 ) == 0 )
                    {
                        shakeOffset.X *= -1.0f;
                    }
                    shakeOffset.X *= shakeDistance;

                    shakeOffset.Y = (float)TheGame.globals.g_Random.NextDouble();
                    shakeOffset.Y += 0.5f;
                    if( TheGame.globals.g_Random.Next( 2 ) == 0 )
                    {
                        shakeOffset.Y *= -1.0f;
                    }
                    shakeOffset.Y *= shakeDistance;
                }
            }
            else
            {
                shakeTimer = 0.0f;
                shakeOffset = Vector2.Zero;
            }
        }
    }
}
