/*
 * Medium explosion that keeps the small explosion's placement, drawing and lifetime rules but
 * plays its own animation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    public class Explosion_Medium : Explosion_Small
    {
        public Explosion_Medium() : base()
        {
            // Replaces the object the base constructor already filled with the small animation.
            animObject = new SpriteAnimatingObject();
            type = FXManager.FXType.Explosion_Medium;
            noScreenSpaceRotation = false;
            animObject.AddAnim("idle", "Textures/FX/Explosion_medium", 3, 6, false);
            animObject.PlayAnim("idle");
        }
    }
}
