// Stand-in for the Xbox 360 controller the game is played with: an SDL virtual game controller,
// attached in-process, so that MonoGame's GamePad.GetState sees a connected pad. Its buttons
// follow keys that a player at a keyboard presses (README lists them), and tests press them
// directly with SetButton. A real controller, where one is plugged in, keeps working beside it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace
{
    public static class VirtualGamePad
    {
        const string SDL = "libSDL2-2.0.so.0";
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(SDL)] static extern void SDL_JoystickUpdate();

        // SDL's standard game controller layout.
        static readonly Dictionary<Buttons, int> buttonIndex = new Dictionary<Buttons, int>
        {
            { Buttons.A, 0 }, { Buttons.B, 1 }, { Buttons.X, 2 }, { Buttons.Y, 3 },
            { Buttons.Back, 4 }, { Buttons.BigButton, 5 }, { Buttons.Start, 6 },
            { Buttons.LeftStick, 7 }, { Buttons.RightStick, 8 },
            { Buttons.LeftShoulder, 9 }, { Buttons.RightShoulder, 10 },
            { Buttons.DPadUp, 11 }, { Buttons.DPadDown, 12 }, { Buttons.DPadLeft, 13 }, { Buttons.DPadRight, 14 },
        };

        static readonly Dictionary<Keys, Buttons> keyButtons = new Dictionary<Keys, Buttons>
        {
            { Keys.Enter, Buttons.A }, { Keys.B, Buttons.B }, { Keys.X, Buttons.X }, { Keys.Y, Buttons.Y },
            { Keys.Tab, Buttons.Start }, { Keys.Back, Buttons.Back },
            { Keys.Q, Buttons.LeftShoulder }, { Keys.E, Buttons.RightShoulder },
            { Keys.LeftControl, Buttons.LeftTrigger }, { Keys.RightControl, Buttons.RightTrigger },
            { Keys.T, Buttons.DPadUp }, { Keys.G, Buttons.DPadDown }, { Keys.F, Buttons.DPadLeft }, { Keys.H, Buttons.DPadRight },
            { Keys.NumPad8, Buttons.LeftThumbstickUp }, { Keys.NumPad2, Buttons.LeftThumbstickDown },
            { Keys.NumPad4, Buttons.LeftThumbstickLeft }, { Keys.NumPad6, Buttons.LeftThumbstickRight },
        };

        static IntPtr joystick;

        /// <summary>
        /// Attaches the pad after the Game constructor has started SDL. The pad is connected from
        /// the next frame. Keys are followed as SDL reports them, before the frame reads its
        /// input, so a key and the button it stands for are pressed in the same frame.
        /// </summary>
        public static void Attach(Game game)
        {
            int index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            if (index < 0)
                return;
            joystick = SDL_JoystickOpen(index);
            SetButton(Buttons.LeftTrigger, false);
            SetButton(Buttons.RightTrigger, false);

            game.Window.KeyDown += (sender, args) => FollowKey(args.Key, true);
            game.Window.KeyUp += (sender, args) => FollowKey(args.Key, false);
        }

        static void FollowKey(Keys key, bool down)
        {
            Buttons button;
            if (keyButtons.TryGetValue(key, out button))
                SetButton(button, down);
        }

        public static void SetButton(Buttons button, bool down)
        {
            if (joystick == IntPtr.Zero)
                return;

            int index;
            if (buttonIndex.TryGetValue(button, out index))
                SDL_JoystickSetVirtualButton(joystick, index, (byte)(down ? 1 : 0));
            else if (button == Buttons.LeftTrigger || button == Buttons.RightTrigger)
                // A trigger is released at the lowest value; zero reads as half pressed.
                SDL_JoystickSetVirtualAxis(joystick, button == Buttons.LeftTrigger ? 4 : 5, down ? short.MaxValue : short.MinValue);
            else if (button == Buttons.LeftThumbstickLeft || button == Buttons.LeftThumbstickRight)
                SDL_JoystickSetVirtualAxis(joystick, 0, (short)(down ? (button == Buttons.LeftThumbstickLeft ? short.MinValue : short.MaxValue) : 0));
            else if (button == Buttons.LeftThumbstickUp || button == Buttons.LeftThumbstickDown)
                // SDL's Y axis points down.
                SDL_JoystickSetVirtualAxis(joystick, 1, (short)(down ? (button == Buttons.LeftThumbstickUp ? short.MinValue : short.MaxValue) : 0));
            SDL_JoystickUpdate();
        }
    }
}
