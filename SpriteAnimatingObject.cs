/*
 * Holds a set of named frame animations and forwards update and draw calls to whichever one is
 * current. AddAnim registers each name once. PlayAnim switches the current animation, restarting
 * it only when it changes or a restart is requested, and resets pause, direction and speed on
 * every successful call.
 */
using System;
using System.Collections.Generic;



using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;



namespace TheGameNamespace
{
    public class SpriteAnimatingObject
    {
        /// <summary>
        /// Keyed by animation name; the first AddAnim for a name wins and later ones are ignored.
        /// </summary>
        protected Dictionary<string, SpriteAnimation> anims;
        public float FPS;
        protected SpriteAnimation currentAnim;
        public bool pauseAnimating;
        public bool playBackwards;
        public float animSpeed = 1.0f;

        public SpriteAnimatingObject()
        {
            FPS = 15.0f;
            currentAnim = null;
            anims = new Dictionary<string, SpriteAnimation>();
        }

        // The return value is whether or not we found the anim.
        public bool PlayAnim(string animName)
        {
            return PlayAnim(animName, false);
        }

        public bool PlayAnim(string animName, bool restart)
        {
            return PlayAnimInternal(animName, restart);
        }

        // The return value is whether or not we found the anim.
        protected bool PlayAnimInternal(string animName, bool restart)
        {
            SpriteAnimation oldAnim = currentAnim;

            // On a miss, TryGetValue sets currentAnim to null, so after a failed PlayAnim nothing
            // updates or draws until a known name is played.
            bool result = anims.TryGetValue(animName, out currentAnim);
            if (result == false)
            {
                String printString = "Could not find anim: ";
                printString += animName;
                System.Console.WriteLine(printString);
                return false;
            }

            // Restart if forced or if we are changing anims.
            if (restart == true || oldAnim != currentAnim)
            {
                // Calling PlayAnim with the name already playing keeps its current frame unless
                // restart is true.
                Restart();
            }

            // Every successful play clears pause and backwards play and returns the speed to 1.
            pauseAnimating = false;
            playBackwards = false;
            animSpeed = 1.0f;
            return result;
        }

        public bool IsCurrentAnimPlaying()
        {
            if (currentAnim == null)
                return false;

            return currentAnim.isPlaying;
        }

        public int GetCurrentAnimFrame()
        {
            if (currentAnim == null)
                return 0;

            return currentAnim.GetCurrentFrame();
        }

        public string GetCurrentAnimName()
        {
            if (currentAnim == null)
                return null;

            return currentAnim.name;
        }

        public void AddAnim(string animName, string textureName, int frameCount, float inFPS, bool isLooping)
        {
            // Do not allow the same animation more than once.
            SpriteAnimation newAnim;
            bool result = anims.TryGetValue(animName, out newAnim);
            if (result == false)
            {
                newAnim = new SpriteAnimation();

                // The object-wide FPS takes the value of the most recently added new animation.
                FPS = inFPS;
                newAnim.Init(frameCount, textureName);
                newAnim.FPS = FPS;
                newAnim.isLoopingAnim = isLooping;

                anims.Add(animName, newAnim);
            }
        }

        public void Restart()
        {
            if (currentAnim != null)
                currentAnim.Restart();
        }

        public void Update(float updateTime)
        {
            // animSpeed scales elapsed time, so a speed of 2 turns a 0.016 s tick into 0.032 s of
            // animation.
            if (currentAnim != null && pauseAnimating == false)
                currentAnim.Update(updateTime * animSpeed, playBackwards);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 screenPos, float scale, float rotation, float depth)
        {
            if (currentAnim != null)
                currentAnim.Draw(spriteBatch, screenPos, scale, rotation, depth);
        }

        public Vector2 GetTextureCenter()
        {
            // Requires a current animation; there is no null check here.
            return currentAnim.textureCenter;
        }
    }
}
