/*
 * Holds the depth values passed as SpriteBatch layerDepth, spread from Front 0.0 to Back 1.0 in
 * steps of 0.05 between Screen5 and Map. One instance lives in Globals.g_DrawLayers, and HUD draws
 * at its HUD value. Which end appears on top depends on the sort mode used where the batch begins.
 */
namespace TheGameNamespace
{
    public class DrawLayers
    {
        public float                        Front = 0.0f;
        /// <summary>
        /// Equals the gap between neighbouring named layers, for example Screen5 0.25 to Screen4
        /// 0.3.
        /// </summary>
        public float                        ScreenIncrement = 0.05f;
        public float                        Screen5 = 0.25f;
        public float                        Screen4 = 0.3f;
        public float                        Screen3 = 0.35f;
        public float                        Screen2 = 0.4f;
        public float                        Screen1 = 0.45f;
        public float                        HUD = 0.5f;
        public float                        Projectile = 0.55f;
        public float                        Tank = 0.6f;
        public float                        Enemy = 0.65f;
        public float                        MapObject = 0.7f;
        public float                        MapDecal = 0.75f;
        public float                        Map = 0.8f;
        public float                        Back = 1.0f;
    }
}
