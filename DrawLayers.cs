/*
 * Holds the layer depths passed to sprite drawing. Under BackToFront sorting within one batch, a
 * smaller value is drawn on top, so screens sit above the HUD, projectiles, tanks, enemies and the
 * map.
 */
using Microsoft.Xna.Framework;

namespace TheGameNamespace
{
    public class DrawLayers
    {
        public float    Front;
        public float    Screen5              = 0.25f;
        public float    Screen4              = 0.30f;
        public float    Screen3              = 0.35f;
        public float    Screen2              = 0.40f;
        public float    Screen1              = 0.45f;
        public float    HUD                  = 0.50f;
        public float    Projectile           = 0.55f;
        public float    Tank                 = 0.60f;
        public float    Enemy                = 0.65f;
        public float    MapObject            = 0.70f;
        public float    MapDecal             = 0.75f;
        public float    Map                  = 0.80f;
        public float    Back                 = 1;

        /// <summary>
        /// ScreenManager.Draw subtracts this once per stacked screen, starting from Screen1.
        /// </summary>
        public float    ScreenIncrement      = 0.05f;
    }
}
