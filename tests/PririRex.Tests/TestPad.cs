using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PririRex.Tests
{
    /// <summary>
    /// A pad for tests: an SDL virtual game controller, attached as the game's KeyboardGamePad
    /// attaches one, whose buttons and left stick a test sets. RunOneFrame does not pump SDL's
    /// events as the game's own loop does, so Pump runs the platform's event step, which is where
    /// MonoGame takes the new controller in and SDL takes in the set values.
    /// </summary>
    static class TestPad
    {
        [StructLayout(LayoutKind.Sequential)]
        struct VirtualJoystickDesc
        {
            public ushort version;
            public ushort type;
            public ushort naxes;
            public ushort nbuttons;
            public ushort nhats;
            public ushort vendor_id;
            public ushort product_id;
            public ushort padding;
            public uint button_mask;
            public uint axis_mask;
            public IntPtr name;
            public IntPtr userdata;
            public IntPtr Update;
            public IntPtr SetPlayerIndex;
            public IntPtr Rumble;
            public IntPtr RumbleTriggers;
            public IntPtr SetLED;
            public IntPtr SendEffect;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int AttachVirtualEx(ref VirtualJoystickDesc desc);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr JoystickOpen(int index);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int SetVirtualAxis(IntPtr joystick, int axis, short value);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int SetVirtualButton(IntPtr joystick, int button, byte value);

        // SDL's game controller buttons in its order: A, B, X, Y, Back, Guide, Start.
        public const int A = 0, B = 1, Back = 4, Start = 6;

        static IntPtr joystick;
        static SetVirtualAxis setAxis;
        static SetVirtualButton setButton;

        /// <summary>
        /// Attaches the pad once for the whole run; it is pad 0, the game's player pad.
        /// </summary>
        public static void Attach(Game game)
        {
            if (joystick != IntPtr.Zero)
                return;
            IntPtr sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary").GetValue(null);
            AttachVirtualEx attach = Marshal.GetDelegateForFunctionPointer<AttachVirtualEx>(NativeLibrary.GetExport(sdl, "SDL_JoystickAttachVirtualEx"));
            JoystickOpen open = Marshal.GetDelegateForFunctionPointer<JoystickOpen>(NativeLibrary.GetExport(sdl, "SDL_JoystickOpen"));
            setAxis = Marshal.GetDelegateForFunctionPointer<SetVirtualAxis>(NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualAxis"));
            setButton = Marshal.GetDelegateForFunctionPointer<SetVirtualButton>(NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualButton"));

            VirtualJoystickDesc desc = new VirtualJoystickDesc();
            desc.version = 1;
            desc.type = 1; // game controller
            desc.naxes = 2;
            desc.nbuttons = 7;
            desc.name = Marshal.StringToHGlobalAnsi("Test");
            joystick = open(attach(ref desc));
            Pump(game);
        }

        public static void Button(Game game, int button, bool down)
        {
            setButton(joystick, button, (byte)(down ? 1 : 0));
            Pump(game);
        }

        /// <summary>
        /// The left stick's X and Y, from -1 to 1, up positive as MonoGame gives it.
        /// </summary>
        public static void Stick(Game game, float x, float y)
        {
            setAxis(joystick, 0, (short)(x * short.MaxValue));
            // SDL's Y grows downward.
            setAxis(joystick, 1, (short)(-y * short.MaxValue));
            Pump(game);
        }

        /// <summary>
        /// A press in the running game: down for one frame, then up for wait frames.
        /// </summary>
        public static void Press(GameFixture fixture, int button, int wait = 16)
        {
            fixture.Run(() => Button(fixture.Game, button, true));
            fixture.Step(1);
            fixture.Run(() => Button(fixture.Game, button, false));
            fixture.Step(wait);
        }

        /// <summary>
        /// The stick pushed for one frame, then let go for the menus' 16-frame repeat wait.
        /// </summary>
        public static void Move(GameFixture fixture, float x, float y)
        {
            fixture.Run(() => Stick(fixture.Game, x, y));
            fixture.Step(1);
            fixture.Run(() => Stick(fixture.Game, 0, 0));
            fixture.Step(16);
        }

        public static void Down(GameFixture fixture, int times)
        {
            for (int i = 0; i < times; i++)
                Move(fixture, 0, -1);
        }

        static void Pump(Game game)
        {
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
            platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(platform, null);
        }
    }
}
