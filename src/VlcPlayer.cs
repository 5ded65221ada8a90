/*
 * Wraps one libvlc instance and its media player for a video cell. The constructor creates the
 * instance and then the player from it. SetRenderWindow points output at the cell's window, and
 * PlayURL loads a URL with a buffer length picked from m_caching and starts playback. PlayURL
 * saves the URL and buffer index so Restart can replay the same stream, while Stop releases both
 * native handles and zeroes them.
 */
using System;
using System.Runtime.InteropServices;

namespace _350Client
{
    /// <summary>
    /// One video cell's player over libvlc 3: an instance and a media player drawing into the cell.
    /// </summary>
    public class VlcPlayer
    {
        /// <summary>
        /// Native libvlc instance; m_player is created from it and released before it in Stop.
        /// </summary>
        private IntPtr m_vlc;
        private IntPtr m_player;
        /// <summary>
        /// Saved by PlayURL so that Restart can replay the same stream with the same buffer length.
        /// </summary>
        private string m_url;
        private int m_bufferIndex;
        public NetCamera ncPlaying;
        // The buffer lengths selBufferLen offers, in its order, in ms.
        private static readonly int[] m_caching = { 100, 200, 300, 500, 1000, 1500, 2000, 3000, 4000, 5000 };

        /// <summary>
        /// Creates the instance first because libvlc_media_player_new needs it as its parent.
        /// </summary>
        public VlcPlayer(string pluginPath)
        {
            // argc comes from args.Length, so adding an option here needs no other change.
            string[] args = { "--plugin-path=" + pluginPath, "--no-video-title-show" };
            m_vlc = libvlc_new(args.Length, args);
            m_player = libvlc_media_player_new(m_vlc);
        }

        /// <summary>
        /// The cell's window: a window handle on Windows, the X window (Mono's Control.Handle) on X11.
        /// </summary>
        public void SetRenderWindow(int handle)
        {
            // Win32NT takes the value as a window handle; every other platform casts it to an X
            // window id.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                libvlc_media_player_set_hwnd(m_player, (IntPtr)handle);
            else
                libvlc_media_player_set_xwindow(m_player, (uint)handle);
        }

        /// <summary>
        /// Plays the URL, buffering the network stream as long as the chosen buffer length.
        /// </summary>
        public void PlayURL(string url, int bufferIndex)
        {
            m_url = url;
            m_bufferIndex = bufferIndex;
            // bufferIndex must be 0 to 9, or m_caching[bufferIndex] throws
            // IndexOutOfRangeException; for example, index 3 gives ":network-caching=500" and
            // ":live-caching=500".
            IntPtr media = libvlc_media_new_location(m_vlc, url);
            libvlc_media_add_option(media, ":network-caching=" + m_caching[bufferIndex]);
            libvlc_media_add_option(media, ":live-caching=" + m_caching[bufferIndex]);
            libvlc_media_player_set_media(m_player, media);
            // libvlc counts references, and set_media makes the player hold its own, so the local
            // reference is dropped here to avoid leaking the media.
            libvlc_media_release(media);
            libvlc_media_player_play(m_player);
        }

        public void SetMute(int mute)
        {
            libvlc_audio_set_mute(m_player, mute);
        }

        public void SetVolume(int volume)
        {
            libvlc_audio_set_volume(m_player, volume);
        }

        /// <summary>
        /// Stops for good: the cell drops this player afterwards.
        /// </summary>
        public void Stop()
        {
            // Stops playback, then releases the player before the instance that created it.
            libvlc_media_player_stop(m_player);
            libvlc_media_player_release(m_player);
            libvlc_release(m_vlc);
            m_player = m_vlc = IntPtr.Zero;
        }

        /// <summary>
        /// Plays the same URL again, as after the camera changed its resolution.
        /// </summary>
        public void Restart()
        {
            // Stops the current stream before PlayURL loads a new media; it relies on an earlier
            // PlayURL call having set m_url and m_bufferIndex.
            libvlc_media_player_stop(m_player);
            PlayURL(m_url, m_bufferIndex);
        }

        /// <summary>
        /// Cdecl matches libvlc's C calling convention, and string arguments are marshalled as ANSI
        /// by default.
        /// </summary>
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern IntPtr libvlc_new(int argc, string[] argv);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern void libvlc_release(IntPtr vlc);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern IntPtr libvlc_media_new_location(IntPtr vlc, string mrl);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern void libvlc_media_add_option(IntPtr media, string option);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern void libvlc_media_release(IntPtr media);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern IntPtr libvlc_media_player_new(IntPtr vlc);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern void libvlc_media_player_release(IntPtr player);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern void libvlc_media_player_set_media(IntPtr player, IntPtr media);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern void libvlc_media_player_set_hwnd(IntPtr player, IntPtr hwnd);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern void libvlc_media_player_set_xwindow(IntPtr player, uint xid);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern int libvlc_media_player_play(IntPtr player);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern void libvlc_media_player_stop(IntPtr player);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern void libvlc_audio_set_mute(IntPtr player, int mute);
        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)] static extern int libvlc_audio_set_volume(IntPtr player, int volume);
    }
}
