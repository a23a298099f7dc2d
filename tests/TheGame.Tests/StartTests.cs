/*
 * Steps the shared game for up to 600 frames, ten seconds at the fixture's 1/60 s step, and passes
 * once the start screen is the active one.
 */
using TheGameNamespace;
using Xunit;

namespace TheGame.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void SplashHandsOverToTheStartScreen()
        {
            Assert.True(game.FramesUntil(() => TheGameNamespace.TheGame.globals.g_Screens.GetActiveScreen() == ScreenManager.ScreenType.Start, 600));
        }
    }
}
