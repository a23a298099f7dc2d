/*
 * One-shot animated explosion effect. Its stored position is the sprite's top-left corner, and
 * Draw maps that back to the sprite center in screen space. Update deletes the effect once its
 * animation stops, or once a looping effect runs out of duration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    public class Explosion_Small : FX
    {
        public SpriteAnimatingObject animObject;

        public Explosion_Small() : base()
        {
            animObject = new SpriteAnimatingObject();
            type = FXManager.FXType.Explosion_Small;
            animObject.AddAnim("idle","Textures/FX/Explosion_Small",4,8,false);
            animObject.PlayAnim("idle");
        }

        public override void SetPos(Vector2 newPos)
        {
            if (animObject != null)
            {
                // Stores the corner, not the center: with a texture center of (16,16),
                // SetPos((100,100)) keeps (84,84).
                newPos -= animObject.GetTextureCenter();
            }
            base.SetPos(newPos);
        }

        public override bool ShouldDraw()
        {
            if (!base.ShouldDraw())
            {
                return false;
            }
            return IsCloseToPlayer(pos, -1);
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == FXManager.FXType.None || !ShouldDraw())
            {
                return;
            }

            Vector2 drawPos = pos;
            // Adds the center back, then maps world to screen: offset from worldPos, rotate by
            // worldRotation, shift to screenPos.
            drawPos += animObject.GetTextureCenter();
            Matrix rotMat = Matrix.CreateRotationZ(worldRotation);
            drawPos -= worldPos;
            drawPos = Vector2.Transform(drawPos, rotMat);
            drawPos += screenPos;

            float drawRotation = rotation;

            if (noScreenSpaceRotation)
            {
                drawRotation = -TheGame.playerTank.rotation;
            }

            animObject.Draw(spriteBatch,drawPos, scale,(worldRotation+drawRotation),depth);
        }

        public override void Update(float updateTime)
        {
            if (type == FXManager.FXType.None || !ShouldUpdate())
            {
                return;
            }

            duration -= updateTime;
            // The effect is flagged when its current animation has finished, or when duration is
            // below zero on a looping effect; it still updates this frame.
            if ((duration < 0 && isLooping) || !animObject.IsCurrentAnimPlaying())
            {
                MarkForDelete();
            }
            animObject.Update(updateTime);
        }
    }
}
