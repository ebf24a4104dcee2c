// Stands in for a real game controller, which this machine lacks: the game reads only
// GamePad.GetState, so this component attaches an SDL virtual game controller (in the SDL2
// library MonoGame has loaded) and every frame sets its buttons and left stick from the keyboard.
// Keys: arrows = left stick, Z = A, X = B, C = X, V = Y, Enter = Start, Escape or Backspace = Back.
// The pad sees each change on the next frame, when MonoGame pumps SDL's events.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Input
{
    public unsafe class KeyboardGamePad : GameComponent
    {
        // SDL_VirtualJoystickDesc, version 1 (SDL 2.24 and later).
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
            public byte* name;
            public IntPtr userdata;
            public IntPtr Update;
            public IntPtr SetPlayerIndex;
            public IntPtr Rumble;
            public IntPtr RumbleTriggers;
            public IntPtr SetLED;
            public IntPtr SendEffect;
        }

        const ushort SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;

        // The keys for each SDL game controller button, in SDL's order: A, B, X, Y, Back, Guide,
        // Start. With type game controller and no button mask, SDL maps button n to its n-th
        // controller button.
        static readonly Keys[][] buttonKeys = new Keys[][]
        {
            new Keys[] { Keys.Z },
            new Keys[] { Keys.X },
            new Keys[] { Keys.C },
            new Keys[] { Keys.V },
            new Keys[] { Keys.Escape, Keys.Back },
            new Keys[] { },
            new Keys[] { Keys.Enter },
        };

        delegate* unmanaged[Cdecl]<int, IntPtr> joystickOpen;
        delegate* unmanaged[Cdecl]<IntPtr, int, short, int> setVirtualAxis;
        delegate* unmanaged[Cdecl]<IntPtr, int, byte, int> setVirtualButton;

        IntPtr joystick;

        public KeyboardGamePad(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            // MonoGame keeps its SDL handle in the internal Sdl class; using the same handle makes
            // sure the pad is attached in the very library MonoGame reads pads from.
            IntPtr sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary").GetValue(null);
            var attachVirtualEx = (delegate* unmanaged[Cdecl]<VirtualJoystickDesc*, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickAttachVirtualEx");
            joystickOpen = (delegate* unmanaged[Cdecl]<int, IntPtr>)NativeLibrary.GetExport(sdl, "SDL_JoystickOpen");
            setVirtualAxis = (delegate* unmanaged[Cdecl]<IntPtr, int, short, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualAxis");
            setVirtualButton = (delegate* unmanaged[Cdecl]<IntPtr, int, byte, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualButton");

            fixed (byte* name = "Keyboard"u8)
            {
                VirtualJoystickDesc desc = new VirtualJoystickDesc();
                desc.version = 1;
                desc.type = SDL_JOYSTICK_TYPE_GAMECONTROLLER;
                // Two axes are the left stick's X and Y.
                desc.naxes = 2;
                desc.nbuttons = (ushort)buttonKeys.Length;
                desc.name = name;
                joystick = joystickOpen(attachVirtualEx(&desc));
            }

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keys = Keyboard.GetState();

            // SDL's stick Y grows downward; MonoGame turns it back so that up is positive.
            setVirtualAxis(joystick, 0, Axis(keys, Keys.Left, Keys.Right));
            setVirtualAxis(joystick, 1, Axis(keys, Keys.Up, Keys.Down));

            for (int button = 0; button < buttonKeys.Length; button++)
            {
                byte down = 0;
                foreach (Keys key in buttonKeys[button])
                {
                    if (keys.IsKeyDown(key)) down = 1;
                }
                setVirtualButton(joystick, button, down);
            }

            base.Update(gameTime);
        }

        static short Axis(KeyboardState keys, Keys low, Keys high)
        {
            short value = 0;
            if (keys.IsKeyDown(low)) value -= short.MaxValue;
            if (keys.IsKeyDown(high)) value += short.MaxValue;
            return value;
        }
    }
}
