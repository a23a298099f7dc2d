/*
 * Bundles the shared managers, settings and flags into one object. TheGame keeps it in its static
 * globals field and fills it in its constructor, except g_Viewport, which is set later in
 * LoadContent.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace
{
    public class Globals
    {
        public ContentManager   g_Content;
        public Maps             g_Map;
        public ProjectileManager g_Projectiles;
        public EnemyManager     g_Enemies;
        public FXManager        g_FX;
        public ParticleManager  g_Particles;
        public DecalManager     g_Decals;
        public DrawLayers       g_DrawLayers;
        /// <summary>
        /// Seeded with a fixed 42 in TheGame, so each run repeats the same sequence.
        /// </summary>
        public Random           g_Random;
        public float            g_AnimFPS = 15.0f;
        public Camera           g_Camera;
        public Viewport         g_Viewport;
        public GlobalDefines    g_Defines;
        public MapEditor        g_MapEditor;
        public InputState       g_Input;
        public ScreenManager    g_Screens;
        public SpawnCountdown   g_SpawnCountdown;
        public HUD              g_HUD;
        public GameMode         g_GameMode;
        public AudioManager     g_Audio;
        public bool             isEditMapModeActive = false;
        /// <summary>
        /// TheGame's input helpers treat -1 as no player chosen yet. They then store the index of
        /// the first player whose press is detected.
        /// </summary>
        public int              g_ActivePlayerIndex;
        public bool             g_ExitGame = false;
    }
}
