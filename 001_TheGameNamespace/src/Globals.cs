/*
 * Shared state container. TheGame's constructor creates one instance in the static TheGame.globals
 * and assigns every manager field, and the other classes reach those managers through it. It
 * derives from Game, but TheGame fills and reads it as a plain holder.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    public class Globals : Game
    {
        public ContentManager               g_Content;
        public Maps                         g_Map;
        public ProjectileManager            g_Projectiles;
        public EnemyManager                 g_Enemies;
        public FXManager                    g_FX;
        public DecalManager                 g_Decals;
        public DrawLayers                   g_DrawLayers;
        public Random                       g_Random;
        public Camera                       g_Camera;
        /// <summary>
        /// A copy of the device viewport taken in TheGame.LoadContent, so it holds no real size
        /// before that runs.
        /// </summary>
        public Viewport                     g_Viewport;
        public GlobalDefines                g_Defines;
        public MapEditor                    g_MapEditor;
        public InputState                   g_Input;
        public ScreenManager                g_Screens;
        public SpawnCountdown               g_SpawnCountdown;
        public HUD                          g_HUD;
        public GameMode                     g_GameMode;
        public float                        g_AnimFPS = 15.0f;
        public AudioManager                 g_Audio;

        public bool isEditMapModeActive;
        /// <summary>
        /// A value of -1 means no controller has claimed input yet; TheGame.IsNewButtonPress and
        /// IsNewKeyPress then accept any controller and store the index of the one that pressed.
        /// </summary>
        public int g_ActivePlayerIndex;
        /// <summary>
        /// TheGame.Update checks this at the start of each frame and calls Exit when it is set.
        /// </summary>
        public bool g_ExitGame;
    }
}
