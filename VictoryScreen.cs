/*
 * Level-complete screen: it offers Next Level unless the current level is the last saved one, plus
 * Quit Level, and draws the combined score under the items while random fireworks burst behind it.
 * Three independent countdowns each spawn a firework when they pass zero. Each firework is a ring
 * of particles handed to the shared particle manager, with a sound played through
 * AudioManager.PlaySound. In trial mode, going past the allowed level opens the purchase screen
 * instead of starting the next level.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace TheGameNamespace
{
    public class VictoryScreen : MenuScreen
    {
        /// <summary>
        /// Initial delays before each of the three firework streams; the last two are random, 0 to
        /// 1.5 s and 0 to 1 s.
        /// </summary>
        public float fireworksTimer1 = 0.2f;
        public float fireworksTimer2 = (float)(TheGame.globals.g_Random.NextDouble() * 1.5);
        public float fireworksTimer3 = (float)(TheGame.globals.g_Random.NextDouble() );

        public VictoryScreen()
            : base()
        {
            title = "Victory!";

            FillInMenuItems();
            LoadBackground();
            isCancelButtonVisible = false;
            isCancelButtonEnabled = false;
        }

        public void FillInMenuItems()
        {
            // Next Level is left out when currentSaveLevelIndex is the last index of
            // saveLevelNames, and Survival games change the title.
            if (TheGame.globals.g_GameMode.currentSaveLevelIndex != TheGame.globals.g_GameMode.saveLevelNames.Count - 1)
            {
                AddMenuItem("Next Level");
            }
            AddMenuItem("Quit Level");
            if (TheGame.globals.g_GameMode.currentGameType == GameMode.GameType.Survival)
            {
                title = "Survive!";
            }
        }

        public override void HandleMenuItemSelect(string menuItemName)
        {
            if (menuItemName == "Quit Level")
            {
                PlaySound("MenuSelect");
                TheGame.globals.g_Screens.ToMainMenu();
                DismissScreen();
            }
            if (menuItemName == "Next Level")
            {
                PlaySound("MenuSelect");

                // In trial mode at or beyond maxTrialLevelIndex, the purchase screen is added and
                // this screen is not dismissed.
                if (Guide.IsTrialMode == true && TheGame.globals.g_GameMode.currentSaveLevelIndex >= TheGame.globals.g_Defines.maxTrialLevelIndex)
                {
                    TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Purchase);
                    return;
                }

                TheGame.globals.g_GameMode.StartNextLevel();
                DismissScreen();
            }
        }

        public override void Draw(SpriteBatch spriteBatch, float depth)
        {
            base.Draw(spriteBatch, depth);

            // Particles are drawn with no world offset or rotation and at depth + 0.05, so
            // fireworks use raw screen coordinates.
            TheGame.globals.g_Particles.Draw(spriteBatch, Vector2.Zero, Vector2.Zero, 1.0f, 0, depth + 0.05f);

            Vector2 pos = Vector2.Zero;
            pos.X = TheGame.globals.g_Viewport.Width / 2;
            pos.Y = TheGame.globals.g_Viewport.Height / 2;
            pos.Y -= background.Height / 2;
            pos.Y += itemRowHeight;
            depth -= TheGame.globals.g_DrawLayers.ScreenIncrement / 2;

            // The score sits one row below the last menu item: the first item row plus one
            // itemRowHeight per item.
            pos.Y = GetStartItemRowY();
            pos.Y += menuItems.Count * itemRowHeight;

            // Shows the current level's score added to totalScore.
            int combinedScore = TheGame.globals.g_GameMode.score + TheGame.globals.g_GameMode.totalScore;
            String scoreString = "Score: " + combinedScore.ToString();
            DrawCenteredString(spriteBatch, scoreString, pos, Fonts.MenuItemFont, depth);

        }

        public override void HandleMenuItemLeft(string menuItemName)
        {

        }

        public override void HandleMenuItemRight(string menuItemName)
        {

        }

        public override void OnAddActiveScreen()
        {
            base.OnAddActiveScreen();

            // Items are rebuilt each time the screen becomes active, so Next Level reflects the
            // current level index.
            ClearMenuItems();
            FillInMenuItems();
        }

        public override void Update(float updateTime)
        {
            base.Update(updateTime);

            TheGame.globals.g_Particles.Update(updateTime);

            // Each timer restarts at a random delay plus 0.25 s: 0.25 to 2.25 s for the first,
            // 0.25 to 1.75 s for the second and 0.25 to 1.25 s for the third.
            fireworksTimer1 -= updateTime;
            if (fireworksTimer1 < 0)
            {
                CreateFirework();
                fireworksTimer1 = (float)(TheGame.globals.g_Random.NextDouble() * 2.0);
                fireworksTimer1 += 0.25f;
            }

            fireworksTimer2 -= updateTime;
            if (fireworksTimer2 < 0)
            {
                CreateFirework();
                fireworksTimer2 = (float)(TheGame.globals.g_Random.NextDouble() * 1.5f);
                fireworksTimer2 += 0.25f;
            }

            fireworksTimer3 -= updateTime;
            if (fireworksTimer3 < 0)
            {
                CreateFirework();
                fireworksTimer3 = (float)(TheGame.globals.g_Random.NextDouble() * 1f);
                fireworksTimer3 += 0.25f;
            }
        }

        public void CreateFirework()
        {
            // The burst centre is a random pixel within the viewport.
            int x = TheGame.globals.g_Random.Next(TheGame.globals.g_Viewport.Width);
            int y = TheGame.globals.g_Random.Next(TheGame.globals.g_Viewport.Height);

            // 16 to 21 particles at 220 to 280 units per second, living 0.6 to 1.1 s; the type is
            // one of the first four ParticleType values.
            int numStars = 16 + TheGame.globals.g_Random.Next(6);
            float particleSpeed = 220.0f + ((float)TheGame.globals.g_Random.NextDouble() * 60.0f);
            float particleTime = 0.6f + ((float)TheGame.globals.g_Random.NextDouble() * 0.5f);

            ParticleManager.ParticleType particleType = (ParticleManager.ParticleType)TheGame.globals.g_Random.Next(4);

            String sound = "EnemyBulletShort";
            sound = "EnemyFire";
            // Of 16 equally likely values, 0 gives ExplosionNuke, 1–2 ExplosionSmall, 3–4
            // EnemyBulletShort and 5–15 EnemyFire, because each later check overrides the earlier
            // ones for smaller values.
            int randSound = TheGame.globals.g_Random.Next(16);
            if(randSound < 5)
            {
                sound = "EnemyBulletShort";
            }
            if (randSound < 3)
            {
                sound = "ExplosionSmall";
            }
            if (randSound < 1)
            {
                sound = "ExplosionNuke";
            }


            // PlaySound's 0.05 s repeat filter and six-copy cap also apply here, so fireworks that
            // go off close together may play fewer sounds.
            TheGame.globals.g_Audio.PlaySound(sound);
            for (int q = 0; q < numStars; q++)
            {
                    // Particles are spaced evenly around the circle, e.g. 16 particles lie 22.5
                    // degrees apart, each moving straight out from the centre.
                    float rad = (MathHelper.TwoPi * q) / numStars;

                    Vector2 direction = Vector2.Zero;
                    direction.X = 1;
                    direction.Y = 0;
                    Matrix rotMatrix = Matrix.CreateRotationZ(rad);
                    direction = Vector2.Transform(direction, rotMatrix);

                    Particle particle = new Particle();
                    particle.pos.X = x;
                    particle.pos.Y = y;
                    particle.velocity = direction;
                    particle.velocity *= particleSpeed;
                    particle.timeRemaining = particleTime;

                    TheGame.globals.g_Particles.AddParticle(particle, particleType);
            }
        }
    }
}
