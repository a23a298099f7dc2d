/*
 * Plays a sequence of separately loaded textures as a looping or one-shot animation driven by
 * elapsed time. Init loads the frames, UpdateInternal turns accumulated time into a frame index,
 * and Draw renders that frame centered on its position. A one-shot animation stops drawing once
 * time runs past either end.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace
{
    public class SpriteAnimation
    {
        public int numFrames;
        public float FPS;
        protected Texture2D[] animTextures;
        protected Rectangle[] animRectangles;

        public string name;

        /// <summary>
        /// Frame index derived from currentTime and clamped to 0 through numFrames - 1.
        /// </summary>
        protected int currentFrame;
        /// <summary>
        /// Seconds into the animation, kept within one animation length while looping.
        /// </summary>
        protected float currentTime;
        public Vector2 textureCenter;

        public bool isLoopingAnim;
        public bool isPlaying;

        public SpriteAnimation()
        {
            numFrames = 0;
            currentFrame = 0;
            currentTime = 0.0f;
            FPS = 15.0f;
            isLoopingAnim = true;
            isPlaying = true;
            textureCenter = Vector2.Zero;
        }

        public int GetCurrentFrame()
        {
            return currentFrame;
        }

        /// <summary>
        /// Also needed to replay a one-shot animation after it has stopped.
        /// </summary>
        public void Restart()
        {
            currentFrame = 0;
            currentTime = 0.0f;
            isPlaying = true;
        }

        public void Update(float updateTime)
        {
            Update(updateTime, false);
        }

        public void Update(float updateTime, bool playBackwards)
        {
            UpdateInternal(updateTime, playBackwards);
        }

        protected void UpdateInternal(float updateTime, bool playBackwards)
        {
            // With no frames the length is zero and the loops below would never end.
            if (isPlaying == false || numFrames == 0)
                return;

            // Total length in seconds; for example, 4 frames at 15 FPS give about 0.267 s.
            float animLength = numFrames / FPS;
            if (playBackwards == false)
            {
                currentTime += updateTime;
                // Wraps by whole lengths, so one long tick can pass several loops. A one-shot
                // animation stops on its first overrun and keeps its previous frame index.
                while (currentTime > animLength)
                {
                    if (isLoopingAnim == false)
                    {
                        isPlaying = false;
                        return;
                    }
                    currentTime -= animLength;
                }
            }
            else
            {
                currentTime -= updateTime;
                while (currentTime < 0.0f)
                {
                    if (isLoopingAnim == false)
                    {
                        isPlaying = false;
                        return;
                    }
                    currentTime += animLength;
                }
            }
            // Maps time to a frame: 0.1 s into the 0.267 s example gives 0.1 / 0.267 * 4 = 1.5,
            // which truncates to frame 1.
            currentFrame = (int)(currentTime / animLength * numFrames);

            if (currentFrame < 0)
                currentFrame = 0;
            // A time exactly equal to the length is not wrapped and yields numFrames, which this
            // clamp turns into the last frame.
            if (currentFrame >= numFrames)
                currentFrame = numFrames - 1;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 screenPos, float scale, float rotation, float depth)
        {
            // A stopped one-shot animation draws nothing.
            if (isPlaying == false)
                return;
            // Don't use a rectangle.
            spriteBatch.Draw(animTextures[currentFrame], screenPos, null, Color.White, rotation,
                textureCenter, scale, SpriteEffects.None, depth);
        }

        public void Init(int frameCount, string name)
        {
            // Error check the count.
            if (frameCount < 0)
                frameCount = 0;
            // Negative counts are treated as zero, which leaves no textures and makes
            // UpdateInternal return early.
            if (frameCount == 0)
            {
                numFrames = 0;
                animTextures = null;
                animRectangles = null;
                textureCenter = Vector2.Zero;
                return;
            }

            numFrames = frameCount;
            animTextures = new Texture2D[numFrames];
            animRectangles = new Rectangle[numFrames];
            for (int i = 0; i < frameCount; i++)
            {
                // Frame textures are loaded by appending the index to the base name, so base name
                // "Anim" with 3 frames loads "Anim0", "Anim1" and "Anim2".
                string currFrame = "";
                currFrame = name;
                currFrame += i;
                animTextures[i] = TheGame.globals.g_Content.Load<Texture2D>(currFrame);
                animRectangles[i] = Rectangle.Empty;
            }

            // The center comes from the first frame alone, using integer division, and serves as
            // the rotation origin for every frame.
            textureCenter.X = animTextures[0].Width / 2;
            textureCenter.Y = animTextures[0].Height / 2;
        }
    }
}
