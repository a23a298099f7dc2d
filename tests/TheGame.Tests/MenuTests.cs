/*
 * Walks the menus by pressing buttons on VirtualGamePad through the fixture and reading the active
 * screen after each step. SelectMainMenuItem starts from the start screen every time, so a test
 * does not depend on where the one before it left the shared game.
 */
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TheGameNamespace;
using Xunit;

namespace TheGame.Tests
{
    /// <summary>
    /// The screens reached from the start screen, driven through the controller stand-in. Main
    /// menu items in trial: Play, Controls, Volume, Credits, How To Play, Purchase, Quit Game.
    /// </summary>
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture game;

        public MenuTests(GameFixture game)
        {
            this.game = game;
        }

        static Globals globals
        {
            get { return TheGameNamespace.TheGame.globals; }
        }

        [Fact]
        public void StartButtonOpensTheMainMenu()
        {
            game.ToStartScreen();
            game.Press(Buttons.Start);
            Assert.Equal(ScreenManager.ScreenType.MainMenu, game.ActiveScreen);
        }

        /// <summary>
        /// Items 1, 3 and 4 are Controls, Credits and How To Play in the menu order above, and B
        /// from each of them returns to the main menu.
        /// </summary>
        [Theory]
        [InlineData(1, ScreenManager.ScreenType.Controls)]
        [InlineData(3, ScreenManager.ScreenType.Credits)]
        [InlineData(4, ScreenManager.ScreenType.HowToPlay)]
        public void InfoScreenOpensAndGoesBack(int item, ScreenManager.ScreenType screen)
        {
            game.SelectMainMenuItem(item);
            Assert.Equal(screen, game.ActiveScreen);
            game.Press(Buttons.B);
            Assert.Equal(ScreenManager.ScreenType.MainMenu, game.ActiveScreen);
        }

        [Fact]
        public void VolumeChangesWhatTheAudioPlaysAt()
        {
            game.SelectMainMenuItem(2);
            Assert.Equal(ScreenManager.ScreenType.Settings, game.ActiveScreen);
            int music = game.Get(() => globals.g_Defines.musicVolume);
            int sound = game.Get(() => globals.g_Defines.gameVolume);

            // Right raises the music volume by 10 on a 0 to 100 scale, and MediaPlayer.Volume
            // follows as that value over 100. So 50 would become 60 and 0.6, and the check allows
            // three decimals.
            game.Press(Buttons.DPadRight);
            Assert.Equal(music + 10, game.Get(() => globals.g_Defines.musicVolume));
            Assert.Equal((music + 10) / 100f, game.Get(() => MediaPlayer.Volume), 3);

            // Down moves to the sound row, where left lowers the game volume by 10.
            game.Press(Buttons.DPadDown);
            game.Press(Buttons.DPadLeft);
            Assert.Equal(sound - 10, game.Get(() => globals.g_Defines.gameVolume));
            // The next menu sound plays at the new volume.
            game.Press(Buttons.DPadUp);
            // Last() is taken as the sound that the up press just played.
            Assert.Equal((sound - 10) / 100f, game.Get(() => globals.g_Audio.activeMenuSounds.Last().Volume), 3);

            game.Press(Buttons.A);
            Assert.Equal(ScreenManager.ScreenType.MainMenu, game.ActiveScreen);
        }

        [Fact]
        public void PurchaseIsRefusedAndShowsPurchaseInfo()
        {
            game.SelectMainMenuItem(5);
            Assert.Equal(ScreenManager.ScreenType.Purchase, game.ActiveScreen);
            game.Press(Buttons.A);
            Assert.Equal(ScreenManager.ScreenType.PurchaseInfo, game.ActiveScreen);
        }

        [Fact]
        public void QuitInTrialOffersPurchaseAndNoEndsTheProgram()
        {
            game.SelectMainMenuItem(6);
            Assert.Equal(ScreenManager.ScreenType.PurchaseLastChance, game.ActiveScreen);
            // The buttons are set and cleared by hand rather than with Press, which would step a
            // second frame after releasing.
            game.Run(() => VirtualGamePad.SetButton(Buttons.DPadDown, true));
            game.Frames(1);
            game.Run(() => VirtualGamePad.SetButton(Buttons.DPadDown, false));
            game.Frames(1);
            // Only one frame runs after No, since the next would end the program.
            game.Run(() => VirtualGamePad.SetButton(Buttons.A, true));
            game.Frames(1);
            game.Run(() => VirtualGamePad.SetButton(Buttons.A, false));
            Assert.True(game.Get(() => globals.g_ExitGame));
            // The exit flag is cleared before the next frame so that the shared game keeps running
            // for the remaining tests.
            game.Run(() => globals.g_ExitGame = false);
            game.Frames(1);
        }

        /// <summary>
        /// Index 0, Play, leads on to difficulty select rather than starting a level.
        /// </summary>
        [Fact]
        public void PlayOpensDifficultySelect()
        {
            game.SelectMainMenuItem(0);
            Assert.Equal(ScreenManager.ScreenType.DifficultySelect, game.ActiveScreen);
        }
    }
}
