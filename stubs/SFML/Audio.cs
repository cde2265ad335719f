// Stand-in for SFML.Net's SFML.Audio: the members Gravity Glide calls, bound to CSFML 2.5 (libcsfml-audio).
using System;
using System.Runtime.InteropServices;

namespace SFML.Audio
{
    public enum SoundStatus { Stopped, Paused, Playing }

    /// <summary>
    /// None of these audio classes frees its native object, while SFML.Net's release theirs on
    /// Dispose or finalization.
    /// </summary>
    public class SoundBuffer
    {
        internal readonly IntPtr Ptr;

        public SoundBuffer(string filename)
        {
            Ptr = Native.Loaded(Native.sfSoundBuffer_createFromFile(filename), filename);
        }
    }

    public class Sound
    {
        private readonly IntPtr ptr = Native.sfSound_create();
        private readonly SoundBuffer buffer;

        public Sound(SoundBuffer buffer)
        {
            this.buffer = buffer;
            Native.sfSound_setBuffer(ptr, buffer.Ptr);
        }

        /// <summary>
        /// Pitch and Volume can only be set here, while SFML.Net's Sound also lets them be read.
        /// </summary>
        public float Pitch { set => Native.sfSound_setPitch(ptr, value); }
        public float Volume { set => Native.sfSound_setVolume(ptr, value); }
        public SoundStatus Status => Native.sfSound_getStatus(ptr);
        public void Play() => Native.sfSound_play(ptr);
        public void Stop() => Native.sfSound_stop(ptr);
    }

    public class Music
    {
        private readonly IntPtr ptr;

        public Music(string filename)
        {
            ptr = Native.Loaded(Native.sfMusic_createFromFile(filename), filename);
        }

        public float Volume { set => Native.sfMusic_setVolume(ptr, value); }
        public bool Loop { set => Native.sfMusic_setLoop(ptr, value); }
        public SoundStatus Status => Native.sfMusic_getStatus(ptr);
        public void Play() => Native.sfMusic_play(ptr);
        public void Stop() => Native.sfMusic_stop(ptr);
    }

    internal static class Native
    {
        private const string LIB = "libcsfml-audio.so.2.5";

        /// <summary>
        /// A failed load throws InvalidOperationException here, where SFML.Net throws its own
        /// LoadingFailedException.
        /// </summary>
        internal static IntPtr Loaded(IntPtr ptr, string filename) =>
            ptr != IntPtr.Zero ? ptr : throw new InvalidOperationException("Failed to load " + filename);

        [DllImport(LIB)] internal static extern IntPtr sfSoundBuffer_createFromFile(string filename);
        [DllImport(LIB)] internal static extern IntPtr sfSound_create();
        [DllImport(LIB)] internal static extern void sfSound_setBuffer(IntPtr sound, IntPtr buffer);
        [DllImport(LIB)] internal static extern void sfSound_setPitch(IntPtr sound, float pitch);
        [DllImport(LIB)] internal static extern void sfSound_setVolume(IntPtr sound, float volume);
        [DllImport(LIB)] internal static extern SoundStatus sfSound_getStatus(IntPtr sound);
        [DllImport(LIB)] internal static extern void sfSound_play(IntPtr sound);
        [DllImport(LIB)] internal static extern void sfSound_stop(IntPtr sound);
        [DllImport(LIB)] internal static extern IntPtr sfMusic_createFromFile(string filename);
        [DllImport(LIB)] internal static extern void sfMusic_setVolume(IntPtr music, float volume);
        [DllImport(LIB)] internal static extern void sfMusic_setLoop(IntPtr music, bool loop);
        [DllImport(LIB)] internal static extern SoundStatus sfMusic_getStatus(IntPtr music);
        [DllImport(LIB)] internal static extern void sfMusic_play(IntPtr music);
        [DllImport(LIB)] internal static extern void sfMusic_stop(IntPtr music);
    }
}
