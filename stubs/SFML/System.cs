// Stand-in for SFML.Net's SFML.System: the members Gravity Glide calls, bound to CSFML 2.5 (libcsfml-system).
using System;
using System.Runtime.InteropServices;

namespace SFML.System
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2f : IEquatable<Vector2f>
    {
        public float X;
        public float Y;

        public Vector2f(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2f operator +(Vector2f a, Vector2f b) => new(a.X + b.X, a.Y + b.Y);
        public static Vector2f operator -(Vector2f a, Vector2f b) => new(a.X - b.X, a.Y - b.Y);
        public static Vector2f operator *(Vector2f v, float f) => new(v.X * f, v.Y * f);
        public static Vector2f operator /(Vector2f v, float f) => new(v.X / f, v.Y / f);
        public static bool operator ==(Vector2f a, Vector2f b) => a.Equals(b);
        public static bool operator !=(Vector2f a, Vector2f b) => !a.Equals(b);

        public bool Equals(Vector2f other) => X == other.X && Y == other.Y;
        public override bool Equals(object obj) => obj is Vector2f other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(X, Y);
        public override string ToString() => $"[Vector2f] X({X}) Y({Y})";
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2u
    {
        public uint X;
        public uint Y;

        public static explicit operator Vector2f(Vector2u v) => new(v.X, v.Y);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Time
    {
        private long microseconds;

        public float AsSeconds() => microseconds / 1000000f;
    }

    /// <summary>
    /// The native clock is never destroyed here and only Restart is offered, while SFML.Net's Clock
    /// is disposable and also has ElapsedTime.
    /// </summary>
    public class Clock
    {
        private const string LIB = "libcsfml-system.so.2.5";
        private readonly IntPtr ptr = sfClock_create();

        public Time Restart() => sfClock_restart(ptr);

        [DllImport(LIB)] private static extern IntPtr sfClock_create();
        [DllImport(LIB)] private static extern Time sfClock_restart(IntPtr clock);
    }
}
