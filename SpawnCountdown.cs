/*
 * Plays a one-shot four-frame countdown animation from "Textures/UI/countdown" and tracks whether
 * it is still running. StartCountdown rebuilds the animation and sets isActive. Update advances
 * the animation and clears isActive once it stops playing; GameScreen reads that flag to decide
 * whether to draw the countdown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace;

public class SpawnCountdown
{
    public float currentTimer;
    public int currentFrame;
    public SpriteAnimatingObject countdownAnimation;
	
    public float[] countdownTimers;
    public bool isActive;
	
    public void Initialize()
    {
        countdownTimers = new float[4];

        for (int i = 0; i < 4; i++)
        {
            countdownTimers[i] = 1.0f;
        }

        countdownAnimation = new SpriteAnimatingObject();

        countdownAnimation.AddAnim("idle", "Textures/UI/countdown", 4, 1.0f, false);
        countdownAnimation.PlayAnim("idle");

        currentTimer = 0.0f;
        currentFrame = 0;
    }

    public void Reset()
    {
        if (countdownAnimation != null)
        {
            countdownAnimation.Restart();
        }

        currentTimer = 0.0f;
        currentFrame = 0;
    }

    public void StartCountdown()
    {
        // On the first start the animation is still null, so Reset skips Restart. Initialize then
        // creates a fresh animation in either case.
        Reset();
        Initialize();
        isActive = true;
        countdownAnimation.PlayAnim("idle");
    }
	
	public void Update(float updateTime)
	{
        // Until Initialize has run there is nothing to advance, so Update returns early.
        if (countdownAnimation == null)
        {
            return;
        }
		
		countdownAnimation.Update(updateTime);
		
		if(countdownAnimation.IsCurrentAnimPlaying() == false)
		{
			isActive = false;
		}
	}
}
