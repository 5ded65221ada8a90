// Stand-in for Managed DirectX's Microsoft.DirectX.DirectSound (Windows-only, and these machines have
// no sound card), with only the members SoundRecord calls. The microphone hears, in real time, the
// samples of the WAV file named by DIRECTSOUND_CAPTURE_WAV (silence after its end, or when unset);
// the speaker appends what it plays to the WAV file named by DIRECTSOUND_PLAYBACK_WAV (created anew
// by the first playback into it; discarded when unset).
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
    public enum WaveFormatTag { Pcm = 1 }
    public enum LockFlag { None = 0 }
    public enum CooperativeLevel { Normal = 1, Priority = 2 }
    public enum BufferPlayFlags { Default = 0 }

    public struct WaveFormat
    {
        public WaveFormatTag FormatTag;
        public short Channels, BlockAlign, BitsPerSample;
        public int SamplesPerSecond, AverageBytesPerSecond;
    }

    public class CaptureBufferDescription
    {
        public int BufferBytes;
        public WaveFormat Format;
    }

    public class Capture
    {
        public Capture() { }
    }

    public class CaptureBuffer
    {
        readonly byte[] m_ring;
        readonly WaveFormat m_fmt;
        readonly Stream m_wav;
        readonly Stopwatch m_clock = new Stopwatch();
        long m_captured, m_left;

        public CaptureBuffer(CaptureBufferDescription desc, Capture parent)
        {
            m_ring = new byte[desc.BufferBytes];
            m_fmt = desc.Format;
            string path = Environment.GetEnvironmentVariable("DIRECTSOUND_CAPTURE_WAV");
            if (!string.IsNullOrEmpty(path))
            {
                m_wav = File.OpenRead(path);
                m_left = Wav.SeekData(m_wav, m_fmt);
                if (m_left < 0)
                {
                    throw new ArgumentException(path + ": not a PCM WAV in the capture buffer's format");
                }
            }
        }

        /// <summary>
        /// The looping flag is ignored and the clock runs until Stop. A real non-looping
        /// DirectSound capture buffer stops once it has filled.
        /// </summary>
        public void Start(bool looping) { m_clock.Start(); }

        public void Stop() { Fill(); m_clock.Stop(); }

        public void GetCurrentPosition(out int capturePosition, out int readPosition)
        {
            Fill();
            // Both positions come back equal here. DirectSound reports a read position that trails
            // the capture position.
            capturePosition = readPosition = (int)(m_captured % m_ring.Length);
        }

        /// <summary>
        /// returnedDataType and flag are ignored, so this stub always returns bytes. DirectSound
        /// returns an array of the requested type.
        /// </summary>
        public Array Read(int bufferStartingLocation, Type returnedDataType, LockFlag flag, params int[] ranks)
        {
            byte[] data = new byte[ranks[0]];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = m_ring[(bufferStartingLocation + i) % m_ring.Length];
            }
            return data;
        }

        // The device has captured every sample due by now on its clock.
        void Fill()
        {
            long due = m_clock.ElapsedMilliseconds * m_fmt.AverageBytesPerSecond / 1000;
            due -= due % m_fmt.BlockAlign;
            for (; m_captured < due; m_captured++)
            {
                int b = m_left-- > 0 ? m_wav.ReadByte() : -1;
                m_ring[m_captured % m_ring.Length] = b < 0 ? (byte)0 : (byte)b;
            }
        }
    }

    public class Device
    {
        public Device() { }
        public void SetCooperativeLevel(Control owner, CooperativeLevel level) { }
    }

    public class BufferDescription
    {
        public BufferDescription(WaveFormat format) { Format = format; }
        public WaveFormat Format;
        public int BufferBytes;
        public bool GlobalFocus;
    }

    public class SecondaryBuffer
    {
        static FileStream s_out;
        static string s_path;
        readonly byte[] m_data;
        readonly WaveFormat m_fmt;

        public SecondaryBuffer(BufferDescription desc, Device parent)
        {
            m_data = new byte[desc.BufferBytes];
            m_fmt = desc.Format;
        }

        public void Write(int bufferStartingLocation, Array data, LockFlag flag)
        {
            Buffer.BlockCopy(data, 0, m_data, bufferStartingLocation, Math.Min(Buffer.ByteLength(data), m_data.Length - bufferStartingLocation));
        }

        /// <summary>
        /// priority and flags are ignored, and nothing is heard. Each call appends the whole buffer
        /// once, so a buffer played twice is written twice.
        /// </summary>
        public void Play(int priority, BufferPlayFlags flags)
        {
            string path = Environment.GetEnvironmentVariable("DIRECTSOUND_PLAYBACK_WAV");
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            lock (typeof(SecondaryBuffer))
            {
                if (s_path != path)
                {
                    if (s_out != null)
                    {
                        s_out.Close();
                    }
                    s_path = path;
                    s_out = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
                    Wav.WriteHeader(s_out, m_fmt, 0);
                }
                s_out.Seek(0, SeekOrigin.End);
                s_out.Write(m_data, 0, m_data.Length);
                Wav.WriteHeader(s_out, m_fmt, (int)s_out.Length - 44);
                s_out.Flush();
            }
        }
    }

    static class Wav
    {
        public static void WriteHeader(Stream s, WaveFormat f, int dataBytes)
        {
            s.Seek(0, SeekOrigin.Begin);
            BinaryWriter w = new BinaryWriter(s, Encoding.ASCII);
            w.Write("RIFF".ToCharArray()); w.Write(36 + dataBytes); w.Write("WAVEfmt ".ToCharArray()); w.Write(16);
            w.Write((short)f.FormatTag); w.Write(f.Channels); w.Write(f.SamplesPerSecond); w.Write(f.AverageBytesPerSecond);
            w.Write(f.BlockAlign); w.Write(f.BitsPerSample); w.Write("data".ToCharArray()); w.Write(dataBytes);
            w.Flush();
        }

        // Leaves the stream at the start of the samples and returns their length; -1 unless it is a PCM WAV in format f.
        public static long SeekData(Stream s, WaveFormat f)
        {
            BinaryReader r = new BinaryReader(s, Encoding.ASCII);
            if (new string(r.ReadChars(4)) != "RIFF") return -1;
            r.ReadInt32();
            if (new string(r.ReadChars(4)) != "WAVE") return -1;
            bool fmtOk = false;
            while (s.Position + 8 <= s.Length)
            {
                string id = new string(r.ReadChars(4));
                int size = r.ReadInt32();
                if (id == "data") return fmtOk ? Math.Min(size, s.Length - s.Position) : -1;
                long next = s.Position + size + (size & 1);
                if (id == "fmt ")
                {
                    fmtOk = r.ReadInt16() == (short)f.FormatTag && r.ReadInt16() == f.Channels && r.ReadInt32() == f.SamplesPerSecond
                        && r.ReadInt32() == f.AverageBytesPerSecond && r.ReadInt16() == f.BlockAlign && r.ReadInt16() == f.BitsPerSample;
                }
                s.Position = next;
            }
            return -1;
        }
    }
}
