using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace
{
    /// <summary>
    /// Keeps this frame's and last frame's keyboard and game pad states, so a press can be told
    /// apart from a held button. A null player means any player, and the one who pressed comes
    /// back. The keyboard belongs to player one.
    /// </summary>
    public class InputState
    {
        public const int MaxInputs = 4;

        public KeyboardState currentKeyboardState;
        public KeyboardState lastKeyboardState;
        public GamePadState[] currentGamePadStates = new GamePadState[MaxInputs];
        public GamePadState[] lastGamePadStates = new GamePadState[MaxInputs];

        /// <summary>
        /// Called once at the start of each TheGame.Update, before any screen reads input.
        /// </summary>
        public void Update()
        {
            lastKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();

            for (int i = 0; i < MaxInputs; i++)
            {
                lastGamePadStates[i] = currentGamePadStates[i];
                currentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;
                int i = (int)playerIndex;
                return currentGamePadStates[i].IsButtonDown(button) && lastGamePadStates[i].IsButtonUp(button);
            }

            for (int i = 0; i < MaxInputs; i++)
            {
                if (IsNewButtonPress(button, (PlayerIndex)i, out playerIndex))
                    return true;
            }
            playerIndex = PlayerIndex.One;
            return false;
        }

        public bool IsButtonPressed(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;
                return currentGamePadStates[(int)playerIndex].IsButtonDown(button);
            }

            for (int i = 0; i < MaxInputs; i++)
            {
                if (IsButtonPressed(button, (PlayerIndex)i, out playerIndex))
                    return true;
            }
            playerIndex = PlayerIndex.One;
            return false;
        }

        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            return currentKeyboardState.IsKeyDown(key) && lastKeyboardState.IsKeyUp(key);
        }
    }
}
