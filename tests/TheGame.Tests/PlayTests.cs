/*
 * Plays levels of the shared game from the start screen, driving PlayLevel and EndCountdown on the
 * fixture. After that, each test either holds VirtualGamePad buttons or sets fields inside
 * game.Run, such as the tank's position, lives and time remaining. Enemies are added with
 * PlaceEnemy, and many checks wait with FramesUntil up to a frame limit instead of running a fixed
 * count. Tests that leave trial mode set Guide.IsTrialMode back to true in a finally block, so the
 * tests after them still find the game in trial.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using TheGameNamespace;
using Xunit;

namespace TheGame.Tests
{
    /// <summary>
    /// Playing the levels from the program's start. Difficulty menu: Easy 0, Normal 1, Hard 2,
    /// ASCII Kicker 3, No Bomb 4, Bomb Only 5, Survival 6. The first level, Begin, is 20 by 26
    /// tiles of 64 units; the tank starts at (640, 1504) and a wall fills row 20 (y 1280 to
    /// 1344) but for a gap at columns 9 to 11.
    /// </summary>
    [Collection("Game")]
    public class PlayTests
    {
        /// <summary>
        /// Menu index of Normal. PlayLevel counts its presses from here, since the difficulty menu
        /// opens on it.
        /// </summary>
        const int Normal = 1;
        readonly GameFixture game;

        public PlayTests(GameFixture game)
        {
            this.game = game;
        }

        static Globals globals
        {
            get { return TheGameNamespace.TheGame.globals; }
        }

        static Attanck tank
        {
            get { return TheGameNamespace.TheGame.playerTank; }
        }

        /// <summary>
        /// Puts an enemy of the type on the map, as a level's enemy file does.
        /// </summary>
        Enemy PlaceEnemy(EnemyManager.EnemyType type, Vector2 pos)
        {
            // Creation and placement run on the game thread. The enemy is returned so that later
            // reads, such as shouldDelete, can be made through game.Get.
            return game.Get(() =>
            {
                Enemy enemy = globals.g_Enemies.CreateEnemy(type);
                enemy.pos = pos;
                enemy.InitializePosAndRot(pos, 0);
                return enemy;
            });
        }

        /// <summary>
        /// Opens Begin on Normal and waits up to 600 frames for the spawn countdown to finish.
        /// </summary>
        void PlayBegin()
        {
            game.PlayLevel(Normal, 0);
            game.EndCountdown();
        }

        [Fact]
        public void LevelStartsFromTheMenusAfterItsCountdown()
        {
            game.PlayLevel(Normal, 0);
            Assert.Equal(ScreenManager.ScreenType.Game, game.ActiveScreen);
            Assert.Equal("Begin", game.Get(() => globals.g_GameMode.saveLevelNames[globals.g_GameMode.currentSaveLevelIndex]));
            Assert.True(game.Get(() => globals.g_SpawnCountdown.isActive));
            Assert.Equal(new Vector2(640, 1504), game.Get(() => tank.pos));
            // The world waits while the countdown runs.
            float time = game.Get(() => globals.g_GameMode.timeRemaining);
            game.Frames(10);
            Assert.Equal(time, game.Get(() => globals.g_GameMode.timeRemaining));
            game.EndCountdown();
            game.Frames(10);
            Assert.True(game.Get(() => globals.g_GameMode.timeRemaining) < time);
        }

        [Fact]
        public void TankDrivesWithTheStickAndIsStoppedByWalls()
        {
            PlayBegin();
            // Twenty frames of stick up must carry the tank more than 30 units toward smaller y
            // from its start at 1504.
            game.Hold(Buttons.LeftThumbstickUp, 20);
            Assert.True(game.Get(() => tank.pos.Y) < 1504 - 30);

            // Below the solid part of the wall, driving on cannot take it into the wall.
            game.Run(() => { tank.pos = new Vector2(160, 1420); tank.rotation = 0; });
            // x 160 is column 2 (128 to 192), well left of the gap at columns 9 to 11 (576 to
            // 768), so the wall lies straight ahead. After 90 frames the tank must have moved up,
            // yet still have its centre at least 40 units below the wall's lower edge at 1344.
            game.Hold(Buttons.LeftThumbstickUp, 90);
            Assert.True(game.Get(() => tank.pos.Y) >= 1344 + 40);
            Assert.True(game.Get(() => tank.pos.Y) < 1420);
        }

        [Fact]
        public void BulletsDestroyAnEnemyForScoreAndLeaveRubble()
        {
            PlayBegin();
            game.Run(() => tank.numShotsToKill = 1000);
            // At x 640, which is column 10, the turret sits 250 units ahead at y 1254. That is
            // past the wall row and in line with its gap, so shots from the start can reach it.
            Enemy turret = PlaceEnemy(EnemyManager.EnemyType.Turret_Small, new Vector2(640, 1504 - 250));
            int score = game.Get(() => globals.g_GameMode.score);
            // Fires up to 40 bursts of 20 held frames, 800 frames in all, stopping as soon as the
            // turret is marked for deletion.
            for (int i = 0; i < 40 && !game.Get(() => turret.shouldDelete); i++)
                game.Hold(Buttons.RightTrigger, 20);
            Assert.True(game.Get(() => turret.shouldDelete));
            Assert.True(game.Get(() => globals.g_GameMode.score) > score);
            // Rubble is looked for as a decal at the turret's last position.
            Assert.True(game.Get(() => globals.g_Decals.IsWithinDecal(turret.pos, 1)));
        }

        [Fact]
        public void BreakableBarriersExplodeWithTheirSound()
        {
            PlayBegin();
            Enemy small = PlaceEnemy(EnemyManager.EnemyType.BarrierBreakable_Small, new Vector2(640, 1504 - 250));
            Enemy large = PlaceEnemy(EnemyManager.EnemyType.BarrierBreakable_Large, new Vector2(640, 1504 - 400));
            // Both barriers are damaged directly in one call rather than shot. The assertions then
            // look for both explosion sounds among the active game sounds.
            game.Run(() => { small.ApplyDamage(100000); large.ApplyDamage(100000); });
            Assert.True(game.Get(() => globals.g_Audio.activeGameSounds.Exists(s => s.soundName == "ExplosionSmall")));
            Assert.True(game.Get(() => globals.g_Audio.activeGameSounds.Exists(s => s.soundName == "ExplosionMedium")));
        }

        [Fact]
        public void ChargedNukeDestroysAnEnemy()
        {
            PlayBegin();
            game.Run(() => tank.numShotsToKill = 1000);
            Enemy turret = PlaceEnemy(EnemyManager.EnemyType.Turret_Small, new Vector2(640, 1504 - 300));
            // The shoulder stays held for up to 120 frames until nuking starts, then 20 more
            // frames, then it is released. Nuking must end on the frame after release, and the
            // turret must be gone within 120 more frames.
            game.Run(() => VirtualGamePad.SetButton(Buttons.RightShoulder, true));
            Assert.True(game.FramesUntil(() => tank.isNuking, 120));
            game.Frames(20);
            game.Run(() => VirtualGamePad.SetButton(Buttons.RightShoulder, false));
            game.Frames(1);
            Assert.False(game.Get(() => tank.isNuking));
            Assert.True(game.FramesUntil(() => turret.shouldDelete, 120));
        }

        [Fact]
        public void EnemyShotKillsTheTankAndItRespawnsWithALifeLess()
        {
            PlayBegin();
            // The turret is left to fire. Normal starts with three lives, so after the death
            // animation the count drops to 2 and a new spawn countdown begins in the Game screen.
            PlaceEnemy(EnemyManager.EnemyType.Turret_Small, new Vector2(640, 1504 - 250));
            Assert.True(game.FramesUntil(() => tank.deathAnimTimeRemaining > 0, 600));
            Assert.True(game.FramesUntil(() => globals.g_GameMode.lives == 2, 200));
            Assert.True(game.Get(() => globals.g_SpawnCountdown.isActive));
            Assert.Equal(ScreenManager.ScreenType.Game, game.ActiveScreen);
        }

        [Fact]
        public void TimerRunningOutKillsTheTank()
        {
            PlayBegin();
            // 0.05 s is three of the fixture's 1/60 s steps, so the death animation should begin
            // well within 20 frames.
            game.Run(() => globals.g_GameMode.timeRemaining = 0.05f);
            Assert.True(game.FramesUntil(() => tank.deathAnimTimeRemaining > 0, 20));
        }

        [Fact]
        public void LastLifeLostShowsGameOverAndRestartRestoresTheLevelStart()
        {
            PlayBegin();
            // Score 500 is set so the restart can be seen to drop it back to 0, the level's
            // starting score.
            game.Run(() => { globals.g_GameMode.lives = 1; globals.g_GameMode.score = 500; globals.g_GameMode.timeRemaining = 0.05f; });
            Assert.True(game.FramesUntil(() => globals.g_Screens.GetActiveScreen() == ScreenManager.ScreenType.GameOver, 300));
            // Restart Level
            game.Press(Buttons.A);
            Assert.Equal(ScreenManager.ScreenType.Game, game.ActiveScreen);
            Assert.Equal(3, game.Get(() => globals.g_GameMode.lives));
            Assert.Equal(0, game.Get(() => globals.g_GameMode.score));
            Assert.Equal(new Vector2(640, 1504), game.Get(() => tank.pos));

            game.EndCountdown();
            // A second Game Over is forced the same way, to try the menu's other item.
            game.Run(() => { globals.g_GameMode.lives = 1; globals.g_GameMode.timeRemaining = 0.05f; });
            Assert.True(game.FramesUntil(() => globals.g_Screens.GetActiveScreen() == ScreenManager.ScreenType.GameOver, 300));
            // Main Menu
            game.Press(Buttons.DPadDown);
            game.Press(Buttons.A);
            Assert.Equal(ScreenManager.ScreenType.Start, game.ActiveScreen);
        }

        [Fact]
        public void ReachingTheGoalWinsAndNextLevelLoadsTheNext()
        {
            PlayBegin();
            // Begin's goal is at (640, 192).
            game.Run(() => tank.pos = new Vector2(640, 230));
            // Placed 38 units below the goal, the tank reaches it within two frames and wins.
            game.Frames(2);
            Assert.Equal(ScreenManager.ScreenType.Victory, game.ActiveScreen);
            game.Press(Buttons.A);
            Assert.Equal(ScreenManager.ScreenType.Game, game.ActiveScreen);
            // Victory's first item advances to save index 1, the level after Begin, which opens
            // with its own countdown.
            Assert.Equal(1, game.Get(() => globals.g_GameMode.currentSaveLevelIndex));
            Assert.True(game.Get(() => globals.g_SpawnCountdown.isActive));
        }

        [Fact]
        public void PauseAndResume()
        {
            PlayBegin();
            game.Press(Buttons.Start);
            Assert.Equal(ScreenManager.ScreenType.Pause, game.ActiveScreen);
            float time = game.Get(() => globals.g_GameMode.timeRemaining);
            // Time sampled on the pause screen must not change over ten frames.
            game.Frames(10);
            Assert.Equal(time, game.Get(() => globals.g_GameMode.timeRemaining));
            game.Press(Buttons.A);
            Assert.Equal(ScreenManager.ScreenType.Game, game.ActiveScreen);
        }

        [Fact]
        public void PausingPausesTheSoundEffectsAndResumingResumesThem()
        {
            PlayBegin();
            // The shot's sound is playing when the pause opens.
            game.Run(() => { tank.numShotsToKill = 1000; VirtualGamePad.SetButton(Buttons.RightTrigger, true); });
            game.Frames(1);
            game.Run(() => VirtualGamePad.SetButton(Buttons.RightTrigger, false));
            // The TankBullet entry's instance is kept so its state can be read again across pause
            // and resume, each time through game.Get.
            var shot = game.Get(() => globals.g_Audio.activeGameSounds.Find(s => s.soundName == "TankBullet").instance);
            Assert.Equal(Microsoft.Xna.Framework.Audio.SoundState.Playing, game.Get(() => shot.State));
            game.Press(Buttons.Start);
            Assert.Equal(Microsoft.Xna.Framework.Audio.SoundState.Paused, game.Get(() => shot.State));
            // Thirty paused frames must not restart the sound.
            game.Frames(30);
            Assert.Equal(Microsoft.Xna.Framework.Audio.SoundState.Paused, game.Get(() => shot.State));
            // Resume Game
            game.Press(Buttons.A);
            Assert.Equal(Microsoft.Xna.Framework.Audio.SoundState.Playing, game.Get(() => shot.State));
        }

        [Fact]
        public void TrialLocksLaterLevelsAndModes()
        {
            // In trial, level index 4 leads to the purchase screen instead of the level.
            game.PlayLevel(Normal, 4);
            Assert.Equal(ScreenManager.ScreenType.Purchase, game.ActiveScreen);

            game.PlayLevel(Normal, 3);
            game.EndCountdown();
            // Winning level index 3 directly and choosing the victory screen's first item also
            // ends at purchase, since the level after it is locked.
            game.Run(() => globals.g_GameMode.HandleVictory());
            game.Frames(1);
            game.Press(Buttons.A);
            Assert.Equal(ScreenManager.ScreenType.Purchase, game.ActiveScreen);

            foreach (int mode in new int[] { 3, 6 })
            {
                game.ToStartScreen();
                game.Press(Buttons.A);
                game.Press(Buttons.A);
                // The menu opens on Normal, index 1, so mode - 1 presses reach ASCII Kicker at 3
                // and Survival at 6.
                for (int i = 1; i < mode; i++)
                    game.Press(Buttons.DPadDown);
                game.Press(Buttons.A);
                Assert.Equal(ScreenManager.ScreenType.Purchase, game.ActiveScreen);
            }
        }

        [Fact]
        public void PaidSurvivalIsWonByOutlastingTheTimer()
        {
            try
            {
                game.Run(() => Guide.IsTrialMode = false);
                game.PlayLevel(6, 0);
                Assert.Equal("Survival01", game.Get(() => globals.g_GameMode.saveLevelNames[globals.g_GameMode.currentSaveLevelIndex]));
                game.EndCountdown();
                // With the timer set to 0.05 s, Survival's clock runs out within three frames.
                // Outlasting it must show Victory with a score of 100.
                game.Run(() => { tank.numShotsToKill = 1000; globals.g_GameMode.timeRemaining = 0.05f; });
                game.Frames(3);
                Assert.Equal(ScreenManager.ScreenType.Victory, game.ActiveScreen);
                Assert.Equal(100, game.Get(() => globals.g_GameMode.score));
            }
            finally
            {
                game.Run(() => Guide.IsTrialMode = true);
            }
        }

        [Fact]
        public void PaidWinOfTheLastLevelShowsEndGameVictory()
        {
            try
            {
                game.Run(() => Guide.IsTrialMode = false);
                game.ToStartScreen();
                game.Run(() =>
                {
                    // Game is pushed before Start is removed, so the stack is not empty between
                    // the two calls. StartGame then opens save index 20, the End level.
                    globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Game);
                    globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.Start);
                    globals.g_GameMode.StartGame(GameMode.GameType.Normal, 20);
                });
                Assert.Equal("End", game.Get(() => globals.g_GameMode.saveLevelNames[globals.g_GameMode.currentSaveLevelIndex]));
                game.EndCountdown();
                // Winning the last Normal level must show EndGameVictory instead of Victory.
                game.Run(() => globals.g_GameMode.HandleVictory());
                Assert.Equal(ScreenManager.ScreenType.EndGameVictory, game.ActiveScreen);
            }
            finally
            {
                game.Run(() => Guide.IsTrialMode = true);
            }
        }
    }
}
