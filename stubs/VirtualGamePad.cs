// Stand-in for the game pad: a virtual game controller attached through SDL, the same SDL library
// that MonoGame loaded, so that MonoGame reports it as a connected pad. It does nothing unless
// asked for: tests call VirtualGamePad.Attach and VirtualGamePad.Set; and when the environment
// variable VIRTUAL_GAMEPAD names a file or FIFO, the pad is attached at start and that file's
// lines are read as commands, a control's name and its value: "START 1", "START 0", "RT 1",
// "LX -0.5". Buttons take 1 or 0, sticks -1 to 1 (LY 1 is up) and triggers 0 to 1.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;

namespace VirtualPad
{
    public static unsafe class VirtualGamePad
    {
        [StructLayout(LayoutKind.Sequential)]
        struct SDL_VirtualJoystickDesc
        {
            public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
            public uint button_mask, axis_mask;
            public IntPtr name, userdata, update, setPlayerIndex, rumble, rumbleTriggers, setLED, sendEffect;
        }

        // SDL's game controller buttons and axes, in SDL's order; the triggers, the last two axes,
        // run over the axis' whole range from released to fully pressed.
        static readonly string[] buttons = { "A", "B", "X", "Y", "BACK", "GUIDE", "START", "LS", "RS", "LB", "RB", "UP", "DOWN", "LEFT", "RIGHT" };
        static readonly string[] axes = { "LX", "LY", "RX", "RY", "LT", "RT" };

        static IntPtr sdl;
        static IntPtr joystick;

        internal static IntPtr Export(string name)
        {
            return NativeLibrary.GetExport(sdl, name);
        }

        /// <summary>
        /// Attaches the pad, unless SDL already has it since it was last started; MonoGame sees it
        /// as a connected game pad.
        /// </summary>
        public static void Attach()
        {
            sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
            ((delegate* unmanaged<uint, int>)Export("SDL_InitSubSystem"))(0x200 | 0x2000);
            int count = ((delegate* unmanaged<int>)Export("SDL_NumJoysticks"))();
            for (int i = 0; i < count; i++)
            {
                if (((delegate* unmanaged<int, int>)Export("SDL_JoystickIsVirtual"))(i) != 0)
                {
                    joystick = ((delegate* unmanaged<int, IntPtr>)Export("SDL_JoystickOpen"))(i);
                    return;
                }
            }

            SDL_VirtualJoystickDesc desc = new SDL_VirtualJoystickDesc
            {
                version = 1,
                type = 1,
                naxes = (ushort)axes.Length,
                nbuttons = (ushort)buttons.Length,
                button_mask = (1u << buttons.Length) - 1,
                axis_mask = (1u << axes.Length) - 1,
                name = Marshal.StringToHGlobalAnsi("Virtual game pad")
            };
            int index = ((delegate* unmanaged<SDL_VirtualJoystickDesc*, int>)Export("SDL_JoystickAttachVirtualEx"))(&desc);
            joystick = ((delegate* unmanaged<int, IntPtr>)Export("SDL_JoystickOpen"))(index);
            if (index < 0 || joystick == IntPtr.Zero)
                throw new InvalidOperationException("SDL refused the virtual game pad: " + Marshal.PtrToStringAnsi(((delegate* unmanaged<IntPtr>)Export("SDL_GetError"))()));
        }

        /// <summary>Presses (1) or releases (0) a button, or moves a stick or trigger.</summary>
        public static void Set(string control, float value)
        {
            control = control.ToUpperInvariant();
            int button = Array.IndexOf(buttons, control);
            int axis = Array.IndexOf(axes, control);
            if (button >= 0)
                ((delegate* unmanaged<IntPtr, int, byte, int>)Export("SDL_JoystickSetVirtualButton"))(joystick, button, (byte)(value != 0 ? 1 : 0));
            else if (axis >= 4)
                ((delegate* unmanaged<IntPtr, int, short, int>)Export("SDL_JoystickSetVirtualAxis"))(joystick, axis, (short)(Math.Clamp(value, 0f, 1f) * 65535 - 32768));
            else if (axis >= 0)
                ((delegate* unmanaged<IntPtr, int, short, int>)Export("SDL_JoystickSetVirtualAxis"))(joystick, axis, (short)(Math.Clamp(control == "LY" || control == "RY" ? -value : value, -1f, 1f) * 32767));
            else
                throw new ArgumentException("No such control on the pad: " + control);
        }

        [ModuleInitializer]
        internal static void StartFromEnvironment()
        {
            string path = Environment.GetEnvironmentVariable("VIRTUAL_GAMEPAD");
            if (string.IsNullOrEmpty(path))
                return;
            Attach();
            Thread reader = new Thread(() =>
            {
                using (StreamReader commands = new StreamReader(path))
                {
                    string line;
                    while ((line = commands.ReadLine()) != null)
                    {
                        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 2)
                            Set(parts[0], float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            });
            reader.IsBackground = true;
            reader.Start();
        }
    }
}
