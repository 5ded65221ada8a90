using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace _350Client.Tests
{
    /// <summary>
    /// Live view over the LAN: Play, Stop, Mute and the restart, against the camera stand-in's RTSP.
    /// The picture itself is not checked here; what the stand-in was asked for and the labels are.
    /// </summary>
    public class LiveViewTests : IDisposable
    {
        Form1 m_form;
        Process m_camera;
        readonly List<string> m_seen = new List<string>();
        readonly int m_rtspPort = UI.FreePort(), m_port = UI.FreePort();

        public LiveViewTests()
        {
            Registry.LocalMachine.OpenSubKey("SOFTWARE", true).DeleteSubKeyTree("Client5350", false);
        }

        public void Dispose()
        {
            if (m_form != null)
            {
                FormControl fc = UI.Get<FormControl>(m_form, "m_formControl");
                if (fc != null && fc.isWindow)
                {
                    fc.Close();
                }
                for (int i = 0; i < Screens.Items.Count; i++)
                {
                    Screens.SelectedIndex = i;
                    UI.Click(m_form, "btnStop_Click");
                }
                m_form.Close();
            }
            if (m_camera != null)
            {
                m_camera.Kill();
                m_camera.WaitForExit(3000);
            }
        }

        ComboBox Screens { get { return UI.Get<ComboBox>(m_form, "selPanelDisplay"); } }

        string Label(int cell) { return UI.Get<List<Label>>(m_form, "vlc_label_s")[cell].Text; }

        MyVideoPlayer Cell(int cell) { return (MyVideoPlayer)UI.Get<List<PictureBox>>(m_form, "vlc_panel_s")[cell].Tag; }

        static string Res(string name)
        {
            return new ResourceManager("_350Client.Properties.Resources", typeof(Form1).Assembly).GetString(name);
        }

        /// <summary>The camera in the list as read at start, and the stand-in on its RTSP port.</summary>
        void Start(string mediaPath, bool camera = true)
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Client5350\CAM0001@127.0.0.1");
            key.SetValue("name", "Camera1");
            key.SetValue("RtspPort", m_rtspPort.ToString());
            key.SetValue("MediaPath", mediaPath);
            key.SetValue("password", "secret");
            key.SetValue("RcPort", m_port.ToString());
            key.SetValue("SupportRC", "1");
            if (camera)
            {
                ProcessStartInfo psi = new ProcessStartInfo("python3", "-u \"" + Path.Combine(UI.RepoDir, "stubs", "camera", "camera.py")
                    + "\" --password secret --port " + m_port + " --search-port " + UI.FreePort() + " --rtsp-port " + m_rtspPort);
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                m_camera = Process.Start(psi);
                m_camera.OutputDataReceived += (s, e) => { lock (m_seen) { m_seen.Add(e.Data); } };
                m_camera.BeginOutputReadLine();
                Assert.True(UI.Until(() => Seen("camera ready")));
            }
            m_form = UI.StartMain();
        }

        bool Seen(string line)
        {
            lock (m_seen)
            {
                return m_seen.FindAll(l => l != null && l.Equals(line, StringComparison.OrdinalIgnoreCase)).Count > 0;
            }
        }

        void Play(int encoder)
        {
            UI.Get<ComboBox>(m_form, "selEncode").SelectedIndex = encoder;
            UI.Click(m_form, "btnPlay_Click");
        }

        /// <summary>
        /// The stand-in was asked for the path and then to play it. Stopping between the two hangs
        /// Debian's libvlc 3 (its satip access drops the PLAY but waits for the answer).
        /// </summary>
        bool Played(string path)
        {
            return UI.Until(() => Seen("rtsp SETUP rtsp://admin:secret@127.0.0.1:" + m_rtspPort + "/" + path + "/")
                && Seen("rtsp PLAY rtsp://127.0.0.1:" + m_rtspPort + "/stream=0"), 5000);
        }

        [Theory]
        [InlineData(0, "mjwebcam", "MJPG")]
        [InlineData(1, "webcam", "H264")]
        public void PlayOverLanAsksTheCameraForTheEncodersPath(int encoder, string path, string name)
        {
            Start("mjwebcam;webcam");
            Play(encoder);

            Assert.Equal("127.0.0.1_" + name + "_LAN", Label(0));
            Assert.Equal(1, Cell(0).bPlaying);
            Assert.True(Played(path));
        }

        [Fact]
        public void EncoderTheCameraDoesNotListIsNotSupported()
        {
            Start("mjwebcam", false);
            Play(1);

            Assert.Equal("H264" + Res("status52"), Label(0));
            Assert.Equal(0, Cell(0).bPlaying);
        }

        [Fact]
        public void EmptyMediaPathIsNoCamera()
        {
            Start(";", false);
            Play(0);

            Assert.Equal(Res("status54"), Label(0));
            Assert.Equal(0, Cell(0).bPlaying);
        }

        [Fact]
        public void StopLeavesAFreshIdleCell()
        {
            Start("mjwebcam;webcam");
            Play(1);
            Assert.True(Played("webcam"));
            MyVideoPlayer playing = Cell(0);

            UI.Click(m_form, "btnStop_Click");
            Assert.NotSame(playing, Cell(0));
            Assert.Equal(0, Cell(0).bPlaying);
            Assert.Null(Cell(0).m_VlcPlayer);
            Assert.Equal(Res("screen_idle"), Label(0));
        }

        [Fact]
        public void MuteReachesThePlayingCellOnly()
        {
            Start("mjwebcam;webcam");
            UI.Get<RadioButton>(m_form, "rbLayout4").Checked = true;
            Screens.SelectedIndex = 2;
            Play(0);
            Assert.True(Played("mjwebcam"));

            Screens.SelectedIndex = 1;
            UI.Get<CheckBox>(m_form, "cbMute").Checked = true;
            Assert.False(Cell(1).bMute);
            Assert.False(Cell(2).bMute);

            Screens.SelectedIndex = 2;
            Assert.False(UI.Get<CheckBox>(m_form, "cbMute").Checked);
            UI.Get<CheckBox>(m_form, "cbMute").Checked = true;
            Assert.True(Cell(2).bMute);
        }

        [Fact]
        public void ResolutionChangedInTheControlWindowPlaysTheCellAgain()
        {
            Start("mjwebcam;webcam");
            Play(1);
            Assert.True(Played("webcam"));
            lock (m_seen) { m_seen.Clear(); }

            UI.Click(m_form, "cMenuItemRemoteControl_Click");
            FormControl fc = null;
            Assert.True(UI.Until(() => (fc = UI.Get<FormControl>(m_form, "m_formControl")) != null
                && !m_form.timerRemoteGetAll.Enabled && m_form.curStatus == Form1.StatusNumber.ST_CONNECTED));
            fc.selRcResolution.SelectedIndex = 1 - fc.selRcResolution.SelectedIndex;
            Assert.True(Played("webcam"));
            Assert.Equal(1, Cell(0).bPlaying);
        }
    }
}
