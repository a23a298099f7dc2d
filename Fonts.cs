using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    /// <summary>
    /// The fonts shared by the HUD, the menus and the editor. TheGame loads them once in
    /// LoadContent, before any screen draws.
    /// </summary>
    public static class Fonts
    {
        public static SpriteFont HudTimeFont;
        public static SpriteFont HudScoreFont;
        public static SpriteFont DamageFont;
        public static SpriteFont MenuItemFont;

        public static void LoadContent(ContentManager content)
        {
            HudTimeFont     = content.Load<SpriteFont>("Fonts/HudTimeFont");
            HudScoreFont    = content.Load<SpriteFont>("Fonts/HudScoreFont");
            DamageFont      = content.Load<SpriteFont>("Fonts/DamageFont");
            MenuItemFont    = content.Load<SpriteFont>("Fonts/MenuItemFont");
        }

        public static void UnloadContent()
        {
            HudTimeFont     = null;
            HudScoreFont    = null;
            DamageFont      = null;
            MenuItemFont    = null;
        }
    }
}
