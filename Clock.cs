/*
 * A timed enemy that stays frozen on its first frame until the player tank comes within 95% of the
 * normal enemy attack range, and then plays a 16-frame animation once. If the animation ends
 * before the player kills it, Update destroys it through ApplyDamage. If the player kills it
 * first, OnDeath adds score and turns the frames still left into extra timeRemaining on the game
 * mode. Each frame its sprite is counter-rotated against the player tank and drawn through the
 * shared subtract, rotate and add world-to-screen transform.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace TheGameNamespace
{
    public class Clock : Enemy
    {
        public SpriteAnimatingObject clockAnimObject;

        /// <summary>
        /// Update compares this against squared distances, so it is squared there instead of taking
        /// a square root.
        /// </summary>
        public float maxAttackDistance = TheGame.globals.g_Defines.maxEnemyAttackDistance * .95f;

        public Clock()
        {
            clockAnimObject = new SpriteAnimatingObject();
            type = EnemyManager.EnemyType.Clock;


            score = 15;

            attackValues = new AttackValues();

            // The clock lives only as long as this animation: once IsCurrentAnimPlaying reports
            // false in Update, the clock destroys itself.
            clockAnimObject.AddAnim("idle", "Textures/Enemies/Clock",16, 1.0f, false);
            clockAnimObject.PlayAnim("idle", true);
            clockAnimObject.pauseAnimating = true;
            radius = TheGame.globals.g_Map.GetMapTextureSize();
            radius /= 2;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == EnemyManager.EnemyType.None)
                return;

            if (ShouldDraw() == false)
                return;
            
            Vector2 modPos = pos;

            Matrix worldRotMatrix = Matrix.CreateRotationZ(worldRotation);

            modPos -= worldPos;
            modPos = Vector2.Transform(modPos, worldRotMatrix);
            modPos += screenPos;

            clockAnimObject.Draw(spriteBatch, modPos, scale, worldRotation + rotation, depth);
        }

        public override void CreateDeathDecal()
        {
        }

        public override void ResetAttackValues()
        {
            clockAnimObject.PlayAnim("idle", true);
            clockAnimObject.pauseAnimating = true;
        }

        public override void OnDeath()
        {
            TheGame.globals.g_GameMode.IncrementScore(score);

            CreateDeathFX();
            PlayDeathSound();

            // Frames not yet reached become bonus time. Killed on frame 5, the clock adds 15 - 5 =
            // 10, and the clamp keeps a later frame from taking time away.
            int leftoverFrames = 15 - clockAnimObject.GetCurrentAnimFrame();
            if (leftoverFrames < 0)
                leftoverFrames = 0;
            TheGame.globals.g_GameMode.timeRemaining += leftoverFrames;
        }

        public override void CreateDeathFX()
        {
            if (deathEffects.Count > 0)
                return;

            FX newFX = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
            newFX.SetPos(pos);
            newFX.rotation = 0;
            newFX.rotation -= TheGame.playerTank.rotation;
            deathEffects.Add(newFX);
        }

        public override void Update(float updateTime)
        {
            if (shouldDelete || type == EnemyManager.EnemyType.None)
                return;

            if (health <= 0)
            {
                UpdateDeadState(updateTime);
                return;
            }

            // Once unpaused, the clock keeps counting down even while ShouldUpdate returns false.
            if (ShouldUpdate() == false && clockAnimObject.pauseAnimating == true)
                return;

            if (clockAnimObject.IsCurrentAnimPlaying() == false)
            {
                // Deals 10 more than the remaining health, which ends a clock whose animation has
                // run out.
                ApplyDamage(health + 10);
                return;
            }

            // Counter-rotates against the player tank's rotation, and DigitizeRotation then snaps
            // the result.
            rotation = 0;
            rotation -= TheGame.playerTank.rotation;
            rotation = DigitizeRotation(rotation);

            Vector2 playerTankToMe = TheGame.playerTank.pos - pos;
            float distPlayerToMe = playerTankToMe.LengthSquared();
            // Reaching range starts the countdown. Nothing in Update pauses it again; only
            // ResetAttackValues does.
            if (distPlayerToMe < maxAttackDistance * maxAttackDistance)
                clockAnimObject.pauseAnimating = false;

            clockAnimObject.Update(updateTime);

        }

        /// <summary>
        /// Only rotation is reset here; the given position and rotation are not stored by this
        /// override.
        /// </summary>
        public override void InitializePosAndRot(Vector2 initPos, float initRot)
        {
            rotation = 0;
        }
    }
}
