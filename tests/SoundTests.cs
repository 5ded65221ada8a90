/*
 * Runs the talk and P2P sound paths of the client against a camera process and checks the audio by
 * reading WAV files. The microphone comes from a WAV named in DIRECTSOUND_CAPTURE_WAV, and
 * playback goes to the one named in DIRECTSOUND_PLAYBACK_WAV. Each test gets its own temporary
 * directory as the current directory, so files the program writes by relative name, such as
 * test1.wav, land there. Dispose undoes the process-wide changes (current directory, environment
 * variables, registry key) before deleting that directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace _350Client.Tests
{
    /// <summary>
    /// Talk (microphone to camera, kept in test1.wav) and P2P sound, with the DirectSound stand-in
    /// reading the microphone from DIRECTSOUND_CAPTURE_WAV and playing into DIRECTSOUND_PLAYBACK_WAV.
    /// </summary>
    public class SoundTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance keeps directories from different tests apart.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "sound-" + Guid.NewGuid().ToString("N"));
        readonly string m_oldDir = Environment.CurrentDirectory;
        Form1 m_form;
        CameraStub m_camera;

        /// <summary>
        /// Setting the current directory here is what makes test1.wav appear inside m_dir.
        /// </summary>
        public SoundTests()
        {
            Directory.CreateDirectory(m_dir);
            Environment.CurrentDirectory = m_dir;
        }

        /// <summary>
        /// The current directory is restored before the delete, because Windows will not remove a
        /// directory that is still a process's current directory.
        /// </summary>
        public void Dispose()
        {
            if (m_form != null)
            {
                m_form.Close();
            }
            if (m_camera != null)
            {
                m_camera.Dispose();
            }
            Environment.CurrentDirectory = m_oldDir;
            Environment.SetEnvironmentVariable("DIRECTSOUND_CAPTURE_WAV", null);
            Environment.SetEnvironmentVariable("DIRECTSOUND_PLAYBACK_WAV", null);
            // Passing false makes the delete a no-op when the talk test never created the key.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Client5350\SNDCAM@127.0.0.1", false);
            Directory.Delete(m_dir, true);
        }

        /// <summary>8 kHz 16-bit mono samples that differ from block to block.</summary>
        static byte[] Samples(int bytes, int seed)
        {
            // The byte at index i is i*7 + i/251 + seed, truncated to a byte; with seed 3, index 0
            // gives 3, index 1 gives 10 and index 251 gives 1761, which truncates to 225, so the
            // block is not plain i*7 repeating every 256 bytes.
            return Enumerable.Range(0, bytes).Select(i => (byte)(i * 7 + i / 251 + seed)).ToArray();
        }

        static void WriteWav(string path, byte[] samples)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path), Encoding.ASCII))
            {
                // Writes the standard 44-byte PCM header: the RIFF size counts everything after
                // its own 8 bytes, the fmt chunk is 16 bytes, format 1 is PCM, there is 1 channel
                // at 8000 Hz, the byte rate is 16000, and each block is 2 bytes of 16 bits.
                w.Write("RIFF".ToCharArray()); w.Write(36 + samples.Length); w.Write("WAVEfmt ".ToCharArray());
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000);
                w.Write((short)2); w.Write((short)16); w.Write("data".ToCharArray()); w.Write(samples.Length);
                w.Write(samples);
            }
        }

        /// <summary>The samples of an 8 kHz 16-bit mono PCM WAV whose lengths match the file; null while it is not one.</summary>
        static byte[] WavSamples(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            byte[] b;
            // FileShare.ReadWrite lets this poll a file that the program or camera may still hold
            // open for writing.
            using (FileStream s = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                b = new byte[s.Length];
                s.Read(b, 0, b.Length);
            }
            // Both size fields must match the actual length, so a file that is still being written
            // reads as null, and callers polling through UI.Until keep waiting.
            if (b.Length < 44 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || BitConverter.ToInt32(b, 4) != b.Length - 8
                || Encoding.ASCII.GetString(b, 8, 8) != "WAVEfmt " || BitConverter.ToInt16(b, 20) != 1 || BitConverter.ToInt16(b, 22) != 1
                || BitConverter.ToInt32(b, 24) != 8000 || BitConverter.ToInt16(b, 34) != 16
                || Encoding.ASCII.GetString(b, 36, 4) != "data" || BitConverter.ToInt32(b, 40) != b.Length - 44)
            {
                return null;
            }
            return b.Skip(44).ToArray();
        }

        FormControl OpenRemoteControl()
        {
            m_form = UI.StartMain();
            // Points the entry at the camera process's port, which is why m_camera must be created
            // before this call.
            NetCamera nc = new NetCamera { m_Address = "127.0.0.1", m_Name = "Door", m_serialNo = "CAM0001", m_supportRc = 1, m_password = "admin", m_RcPort = m_camera.Port };
            UI.Get<ListView>(m_form, "selVLCServer").Items.Add(new ListViewItem("Door") { Tag = nc, Selected = true });
            UI.Click(m_form, "cMenuItemRemoteControl_Click");
            FormControl fc = null;
            // Waits for the control window to exist and for btnSound to become enabled before a
            // test clicks it.
            Assert.True(UI.Until(() => (fc = UI.Get<FormControl>(m_form, "m_formControl")) != null && fc.btnSound.Enabled));
            return fc;
        }

        [Fact]
        public void TalkSendsTheMicrophoneToTheCameraAndKeepsItInTest1Wav()
        {
            // 6000 bytes is 3000 samples, or 375 ms of 8 kHz 16-bit mono audio.
            byte[] mic = Samples(6000, 3);
            WriteWav(Path.Combine(m_dir, "mic.wav"), mic);
            Environment.SetEnvironmentVariable("DIRECTSOUND_CAPTURE_WAV", Path.Combine(m_dir, "mic.wav"));
            string talk = Path.Combine(m_dir, "talk.wav");
            m_camera = new CameraStub("--search-port " + UI.FreePort() + " --talk-wav \"" + talk + "\"");
            FormControl fc = OpenRemoteControl();

            UI.Click(fc, "btnSound_Click");
            Assert.True(fc.recording);
            // The first click starts talking; the wait lasts until the camera has received at
            // least as many bytes as the microphone file holds.
            Assert.True(UI.Until(() => (WavSamples(talk) ?? new byte[0]).Length >= mic.Length));
            UI.Click(fc, "btnSound_Click");
            Assert.False(fc.recording);

            byte[] kept = WavSamples(Path.Combine(m_dir, "test1.wav"));
            // test1.wav begins with the microphone bytes, and anything after them must be zero
            // padding.
            Assert.Equal(mic, kept.Take(mic.Length));
            Assert.All(kept.Skip(mic.Length), b => Assert.Equal(0, b));
            // The camera's copy may lag behind the second click, so it is polled for up to 3
            // seconds before being compared byte for byte with test1.wav.
            Assert.True(UI.Until(() => WavSamples(talk).Length == kept.Length, 3000));
            Assert.Equal(kept, WavSamples(talk));
        }

        [Fact]
        public void P2PSoundIsPlayedAndNotWhileMuted()
        {
            string played = Path.Combine(m_dir, "played.wav");
            Environment.SetEnvironmentVariable("DIRECTSOUND_PLAYBACK_WAV", played);
            int p2pPort = UI.FreePort();
            m_camera = new CameraStub("--search-port " + UI.FreePort() + " --uid SNDTESTUID0000000001 --tutk-password secret --p2p-port " + p2pPort);
            Environment.SetEnvironmentVariable("IOTC_DEVICE_ADDR", "127.0.0.1:" + p2pPort);
            // These registry values are what put the camera in the list under the name SndCam,
            // with its Tutk id and password.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Client5350\SNDCAM@127.0.0.1"))
            {
                key.SetValue("name", "SndCam");
                key.SetValue("Tutkid", "SNDTESTUID0000000001");
                key.SetValue("Tutkpass", "secret");
            }
            m_form = UI.StartMain();
            UI.Get<ListView>(m_form, "selVLCServer").Items.Cast<ListViewItem>().First(i => i.Text == "SndCam").Selected = true;
            UI.Get<ComboBox>(m_form, "selNetway").SelectedIndex = 1;
            CheckBox mute = UI.Get<CheckBox>(m_form, "cbMute");
            mute.Checked = false;
            UI.Click(m_form, "btnPlay_Click");

            Func<int> playedBytes = () => (WavSamples(played) ?? new byte[0]).Length;
            // 640 bytes is two whole 320-byte blocks, and 320 bytes is 160 samples, or 20 ms at 8
            // kHz.
            Assert.True(UI.Until(() => playedBytes() >= 640));
            byte[] sound = WavSamples(played);
            Assert.Equal(0, sound.Length % 320);
            // Requires real sound rather than silence.
            Assert.Contains(sound, b => b != 0);

            mute.Checked = true;
            // Lets writes already under way finish before the baseline length is taken.
            UI.Pump(200);
            int before = playedBytes();
            TutkClient tc = ((MyVideoPlayer)UI.Get<System.Collections.Generic.List<PictureBox>>(m_form, "vlc_panel_s")[0].Tag).m_TutkClient;
            uint received = tc.audNo;
            // Ten more audio frames counted by the Tutk client prove that sound kept arriving
            // while muted, so an unchanged file shows that muting stopped the playback.
            Assert.True(UI.Until(() => tc.audNo >= received + 10));
            UI.Pump(300);
            Assert.Equal(before, playedBytes());

            mute.Checked = false;
            // Unmuting must make the played file grow again.
            Assert.True(UI.Until(() => playedBytes() > before));
        }
    }
}
