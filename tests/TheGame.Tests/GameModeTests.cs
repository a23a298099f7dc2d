/*
 * Checks GameMode's rules by calling its methods directly rather than going through the menus.
 * Each test first resets the shared game to the start screen. It then makes its calls and asserts
 * inside game.Run, so everything runs on the game's own thread, and a failed Assert is caught
 * there and rethrown to the test by Run.
 */
using TheGameNamespace;
using Xunit;

namespace TheGame.Tests
{
    /// <summary>
    /// The rules of GameMode that the play jobs rest on.
    /// </summary>
    [Collection("Game")]
    public class GameModeTests
    {
        readonly GameFixture game;

        public GameModeTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Read from the globals on every access, so it names the GameMode the game holds at that
        /// moment.
        /// </summary>
        static GameMode mode
        {
            get { return TheGameNamespace.TheGame.globals.g_GameMode; }
        }

        /// <summary>
        /// Level index 1 is started, so each time is compared with that level's base time. For
        /// example, Hard expects levelInitialTimes[1] - 15, one life and one shot to kill the
        /// player tank.
        /// </summary>
        [Theory]
        [InlineData(GameMode.GameType.Easy, 30f, 5, 2)]
        [InlineData(GameMode.GameType.Normal, 0f, 3, 1)]
        [InlineData(GameMode.GameType.Hard, -15f, 1, 1)]
        [InlineData(GameMode.GameType.Survival, 0f, 1, 1)]
        public void DifficultySetsLivesTimeAndShots(GameMode.GameType type, float extraTime, int lives, int shots)
        {
            game.ToStartScreen();
            game.Run(() =>
            {
                mode.StartGame(type, 1);
                Assert.Equal(mode.levelInitialTimes[1] + extraTime, mode.timeRemaining);
                Assert.Equal(lives, mode.lives);
                Assert.Equal(shots, TheGameNamespace.TheGame.playerTank.numShotsToKill);
            });
        }

        [Fact]
        public void RestartRestoresLivesAndScoreOfTheLevelStartAndKeepsTheTotal()
        {
            game.ToStartScreen();
            game.Run(() =>
            {
                mode.StartGame(GameMode.GameType.Normal, 0);
                mode.score = 300;
                // Banking the level's 300 points moves on to index 1. The 200 scored there
                // afterwards is dropped by the restart, while the total stays at 300.
                mode.StartNextLevel();
                Assert.Equal(300, mode.totalScore);
                mode.score = 200;
                mode.lives = 1;
                mode.RestartLevel();
                Assert.Equal(1, mode.currentSaveLevelIndex);
                Assert.Equal(3, mode.lives);
                Assert.Equal(0, mode.score);
                Assert.Equal(300, mode.totalScore);
            });
        }

        [Fact]
        public void NextLevelGivesTheDifficultyTimeAsRestartDoes()
        {
            game.ToStartScreen();
            game.Run(() =>
            {
                mode.StartGame(GameMode.GameType.Hard, 0);
                mode.StartNextLevel();
                Assert.Equal(mode.levelInitialTimes[1] - 15f, mode.timeRemaining);
                mode.RestartLevel();
                Assert.Equal(mode.levelInitialTimes[1] - 15f, mode.timeRemaining);
            });
        }

        /// <summary>
        /// Index 20 is the last Normal level and 50 the last Survival one, and one below either
        /// shows the ordinary Victory screen. Type and index are set directly, skipping StartGame.
        /// </summary>
        [Theory]
        [InlineData(GameMode.GameType.Normal, 19, ScreenManager.ScreenType.Victory)]
        [InlineData(GameMode.GameType.Normal, 20, ScreenManager.ScreenType.EndGameVictory)]
        [InlineData(GameMode.GameType.Survival, 49, ScreenManager.ScreenType.Victory)]
        [InlineData(GameMode.GameType.Survival, 50, ScreenManager.ScreenType.EndGameVictory)]
        public void OnlyTheLastLevelEndsTheRun(GameMode.GameType type, int level, ScreenManager.ScreenType screen)
        {
            game.ToStartScreen();
            game.Run(() =>
            {
                mode.currentGameType = type;
                mode.currentSaveLevelIndex = level;
                mode.HandleVictory();
                Assert.Equal(screen, TheGameNamespace.TheGame.globals.g_Screens.GetActiveScreen());
            });
        }
    }
}
