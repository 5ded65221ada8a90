using System;
using System.IO;
using System.Threading;
using Microsoft.DirectX.DirectSound;

namespace _350Client
{
    /// <summary>
    /// The sound card over DirectSound, in 8 kHz 16-bit mono PCM. UseRecord captures the
    /// microphone into a WAV file and hands each captured block to Form1.SendSoundData (talk);
    /// UsePlayback plays the blocks the P2P stream brings.
    /// </summary>
    public class SoundRecord
    {
        public enum SoundUsage { UseRecord, UsePlayback }

        // A block is 1024 bytes (64 ms); the capture buffer holds 16 of them.
        private const int cNotifySize = 1024;
        private const int cNotifyNum = 16;

        private Form1 m_mainForm;
        private WaveFormat mWavFormat = new WaveFormat();
        private Capture mCapDev;
        private CaptureBuffer mRecBuffer;
        private Device mPlayDev;
        private SecondaryBuffer mPlayBuffer;
        private int mNextCaptureOffset = 0;
        private int mDataLength = 0;
        private string mFileName;
        private BinaryWriter mWriter;
        private Thread mCaptureThread;
        private volatile bool mCapturing = false;

        public SoundRecord(Form1 fm, SoundUsage usage)
        {
            m_mainForm = fm;
            mWavFormat.FormatTag = WaveFormatTag.Pcm;
            mWavFormat.SamplesPerSecond = 8000;
            mWavFormat.BitsPerSample = 16;
            mWavFormat.Channels = 1;
            mWavFormat.BlockAlign = (short)(mWavFormat.Channels * mWavFormat.BitsPerSample / 8);
            mWavFormat.AverageBytesPerSecond = mWavFormat.BlockAlign * mWavFormat.SamplesPerSecond;
            if (usage == SoundUsage.UseRecord)
            {
                mCapDev = new Capture();
            }
            else
            {
                mPlayDev = new Device();
                mPlayDev.SetCooperativeLevel(fm, CooperativeLevel.Normal);
            }
        }

        public void SetFileName(string fileName)
        {
            mFileName = fileName;
        }

        public void RecStart()
        {
            CaptureBufferDescription desc = new CaptureBufferDescription();
            desc.BufferBytes = cNotifySize * cNotifyNum;
            desc.Format = mWavFormat;
            mRecBuffer = new CaptureBuffer(desc, mCapDev);
            CreateWaveFile();
            mCapturing = true;
            mRecBuffer.Start(true);
            mCaptureThread = new Thread(CaptureThread);
            mCaptureThread.IsBackground = true;
            mCaptureThread.Start();
        }

        /// <summary>
        /// The samples captured since the last whole block are written and sent too, then the
        /// WAV header gets its lengths.
        /// </summary>
        public void RecStop()
        {
            mCapturing = false;
            mCaptureThread.Join();
            mRecBuffer.Stop();
            RecordCapturedData(true);
            mWriter.Seek(4, SeekOrigin.Begin);
            mWriter.Write(36 + mDataLength);
            mWriter.Seek(40, SeekOrigin.Begin);
            mWriter.Write(mDataLength);
            mWriter.Close();
        }

        /// <summary>
        /// Plays one block of the stream's sound; a buffer per block, kept until the next one so
        /// it is not collected while it plays.
        /// </summary>
        public void GetVoiceData(int length, byte[] buffer)
        {
            BufferDescription desc = new BufferDescription(mWavFormat);
            desc.BufferBytes = length;
            desc.GlobalFocus = true;
            mPlayBuffer = new SecondaryBuffer(desc, mPlayDev);
            mPlayBuffer.Write(0, buffer, LockFlag.None);
            mPlayBuffer.Play(0, BufferPlayFlags.Default);
        }

        private void CreateWaveFile()
        {
            mWriter = new BinaryWriter(new FileStream(mFileName, FileMode.Create));
            mWriter.Write("RIFF".ToCharArray());
            mWriter.Write(0);
            mWriter.Write("WAVEfmt ".ToCharArray());
            mWriter.Write(16);
            mWriter.Write((short)mWavFormat.FormatTag);
            mWriter.Write(mWavFormat.Channels);
            mWriter.Write(mWavFormat.SamplesPerSecond);
            mWriter.Write(mWavFormat.AverageBytesPerSecond);
            mWriter.Write(mWavFormat.BlockAlign);
            mWriter.Write(mWavFormat.BitsPerSample);
            mWriter.Write("data".ToCharArray());
            mWriter.Write(0);
        }

        private void CaptureThread()
        {
            while (mCapturing)
            {
                // Half a block's time, so no block waits long.
                Thread.Sleep(cNotifySize * 1000 / mWavFormat.AverageBytesPerSecond / 2);
                RecordCapturedData(false);
            }
        }

        /// <summary>
        /// Takes what was captured since the last read, in whole blocks unless the last part is
        /// wanted too; writes each to the file and sends it.
        /// </summary>
        private void RecordCapturedData(bool withPart)
        {
            int capturePos, readPos;
            mRecBuffer.GetCurrentPosition(out capturePos, out readPos);
            int size = readPos - mNextCaptureOffset;
            if (size < 0)
            {
                size += cNotifySize * cNotifyNum;
            }
            while (size >= cNotifySize || (withPart && size > 0))
            {
                int n = Math.Min(size, cNotifySize);
                byte[] data = (byte[])mRecBuffer.Read(mNextCaptureOffset, typeof(byte), LockFlag.None, n);
                mWriter.Write(data, 0, n);
                mDataLength += n;
                m_mainForm.SendSoundData(data, n);
                mNextCaptureOffset = (mNextCaptureOffset + n) % (cNotifySize * cNotifyNum);
                size -= n;
            }
        }
    }
}
