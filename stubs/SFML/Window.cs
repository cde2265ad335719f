// Stand-in for SFML.Net's SFML.Window: the members Gravity Glide calls, bound to CSFML 2.5 (libcsfml-window).
using System;
using System.Runtime.InteropServices;

namespace SFML.Window
{
    [StructLayout(LayoutKind.Sequential)]
    public struct VideoMode
    {
        public uint Width;
        public uint Height;
        public uint BitsPerPixel;

        public VideoMode(uint width, uint height, uint bpp = 32)
        {
            Width = width;
            Height = height;
            BitsPerPixel = bpp;
        }
    }

    public static class Keyboard
    {
        // CSFML's sfKeyCode values
        public enum Key
        {
            A = 0,
            D = 3,
            S = 18,
            W = 22,
            LShift = 38,
            Space = 57,
        }
    }

    public class KeyEventArgs : EventArgs
    {
        /// <summary>
        /// Only the key code is carried here, while SFML.Net's KeyEventArgs also has modifier flags
        /// such as Shift and Control.
        /// </summary>
        public Keyboard.Key Code;

        public KeyEventArgs(Keyboard.Key code)
        {
            Code = code;
        }
    }

    public static class Joystick
    {
        private const string LIB = "libcsfml-window.so.2.5";

        public enum Axis { X, Y }

        public static void Update() => sfJoystick_update();
        public static float GetAxisPosition(uint joystick, Axis axis) => sfJoystick_getAxisPosition(joystick, axis);
        public static bool IsButtonPressed(uint joystick, uint button) => sfJoystick_isButtonPressed(joystick, button);

        [DllImport(LIB)] private static extern void sfJoystick_update();
        [DllImport(LIB)] private static extern float sfJoystick_getAxisPosition(uint joystick, Axis axis);
        [DllImport(LIB)] private static extern bool sfJoystick_isButtonPressed(uint joystick, uint button);
    }
}
