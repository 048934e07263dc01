// Stand-in for an Xbox 360 gamepad on a machine that has none. It attaches a virtual game
// controller to SDL (which MonoGame's GamePad reads on DesktopGL) and drives it each frame from
// the keyboard, or from the fields below, which tests set instead of pressing keys.
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Hypotenuse
{
    internal class StandInPad : GameComponent
    {
        /// <summary>Buttons a test holds down until it clears them.</summary>
        public Buttons Held;

        /// <summary>Stick positions a test sets, -1..1 each way, +Y up (XNA convention).</summary>
        public Vector2 LeftStick, RightStick;

        /// <summary>Trigger positions a test sets, 0..1.</summary>
        public float LeftTrigger, RightTrigger;

        // SDL's buttons 0..14, in the order of the mapping below.
        private static readonly Buttons[] PadButtons =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight,
        };

        // The key for each of those buttons; the guide button has none.
        private static readonly Keys[] PadKeys =
        {
            Keys.Z, Keys.X, Keys.C, Keys.V, Keys.Back, Keys.None, Keys.Enter,
            Keys.F, Keys.H, Keys.Q, Keys.E,
            Keys.W, Keys.S, Keys.A, Keys.D,
        };

        private const string Mapping = ",Stand-in pad,a:b0,b:b1,x:b2,y:b3,back:b4,guide:b5,start:b6,"
            + "leftstick:b7,rightstick:b8,leftshoulder:b9,rightshoulder:b10,dpup:b11,dpdown:b12,dpleft:b13,"
            + "dpright:b14,leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:a4,righttrigger:a5,";

        private IntPtr joystick;

        public StandInPad(Game game) : base(game)
        {
            Attach();
        }

        /// <summary>Plugs the pad in (again); MonoGame sees it once its event loop has run.</summary>
        public void Attach()
        {
            if (joystick != IntPtr.Zero)
                return;
            int device = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            if (device < 0)
                throw new InvalidOperationException("SDL could not attach a virtual game controller.");
            byte[] guid = new byte[33];
            SDL_JoystickGetGUIDString(SDL_JoystickGetDeviceGUID(device), guid, guid.Length);
            SDL_GameControllerAddMapping(Encoding.ASCII.GetString(guid, 0, 32) + Mapping);
            joystick = SDL_JoystickOpen(device);
        }

        /// <summary>Unplugs the pad; GamePad.GetState then reads it as disconnected.</summary>
        public void Detach()
        {
            if (joystick == IntPtr.Zero)
                return;
            int id = SDL_JoystickInstanceID(joystick);
            for (int i = 0; i < SDL_NumJoysticks(); i++)
            {
                if (SDL_JoystickGetDeviceInstanceID(i) == id)
                {
                    SDL_JoystickDetachVirtual(i);
                    break;
                }
            }
            SDL_JoystickClose(joystick);
            joystick = IntPtr.Zero;
        }

        public override void Update(GameTime gameTime)
        {
            if (joystick == IntPtr.Zero)
                return;
            KeyboardState keys = Keyboard.GetState();
            for (int i = 0; i < PadButtons.Length; i++)
            {
                bool down = (Held & PadButtons[i]) != 0 || (PadKeys[i] != Keys.None && keys.IsKeyDown(PadKeys[i]));
                SDL_JoystickSetVirtualButton(joystick, i, (byte)(down ? 1 : 0));
            }
            Vector2 left = LeftStick + KeyStick(keys, Keys.Left, Keys.Right, Keys.Down, Keys.Up);
            Vector2 right = RightStick + KeyStick(keys, Keys.J, Keys.L, Keys.K, Keys.I);
            // SDL's Y axes point down; MonoGame flips them back.
            SDL_JoystickSetVirtualAxis(joystick, 0, ToAxis(left.X));
            SDL_JoystickSetVirtualAxis(joystick, 1, ToAxis(-left.Y));
            SDL_JoystickSetVirtualAxis(joystick, 2, ToAxis(right.X));
            SDL_JoystickSetVirtualAxis(joystick, 3, ToAxis(-right.Y));
            // A trigger's whole axis, -32768..32767, reads as 0..1.
            float leftTrigger = Math.Max(LeftTrigger, keys.IsKeyDown(Keys.D1) ? 1 : 0);
            float rightTrigger = Math.Max(RightTrigger, keys.IsKeyDown(Keys.D3) ? 1 : 0);
            SDL_JoystickSetVirtualAxis(joystick, 4, ToAxis(2 * leftTrigger - 1));
            SDL_JoystickSetVirtualAxis(joystick, 5, ToAxis(2 * rightTrigger - 1));
        }

        private static Vector2 KeyStick(KeyboardState keys, Keys left, Keys right, Keys down, Keys up)
        {
            return new Vector2((keys.IsKeyDown(right) ? 1 : 0) - (keys.IsKeyDown(left) ? 1 : 0),
                (keys.IsKeyDown(up) ? 1 : 0) - (keys.IsKeyDown(down) ? 1 : 0));
        }

        // -1..1 to SDL's -32768..32767, the way MonoGame reads it back.
        private static short ToAxis(float value)
        {
            value = MathHelper.Clamp(value, -1, 1);
            return (short)Math.Round(value < 0 ? value * 32768 : value * 32767);
        }

        private const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] private static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] private static extern Guid SDL_JoystickGetDeviceGUID(int deviceIndex);
        [DllImport(Sdl)] private static extern void SDL_JoystickGetGUIDString(Guid guid, byte[] text, int size);
        [DllImport(Sdl)] private static extern int SDL_GameControllerAddMapping([MarshalAs(UnmanagedType.LPUTF8Str)] string mapping);
        [DllImport(Sdl)] private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] private static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(Sdl)] private static extern int SDL_JoystickInstanceID(IntPtr joystick);
        [DllImport(Sdl)] private static extern int SDL_JoystickGetDeviceInstanceID(int deviceIndex);
        [DllImport(Sdl)] private static extern int SDL_NumJoysticks();
        [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
    }
}
