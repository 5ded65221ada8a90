using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Net.Sockets;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace _350Client.Tests
{
    /// <summary>
    /// Live view over P2P and the sessions' end on exit, against the camera
    /// stand-in's device side reached through the IOTC/AV library stand-in.
    /// </summary>
    public class P2PTests
    {
        const string Uid = "P2PTESTUID0000000001";

        /// <summary>A camera stand-in with P2P, one list entry for it, and the main window.</summary>
        sealed class Rig : IDisposable
        {
            public CameraStub Camera;
            public Form1 Form;

            public Rig(string tutkId, string tutkPassword)
            {
                int p2pPort = UI.FreePort();
                Camera = new CameraStub("--search-port " + UI.FreePort() + " --uid " + Uid + " --tutk-password secret --p2p-port " + p2pPort);
                try
                {
                    WaitListening(p2pPort);
                    Environment.SetEnvironmentVariable("IOTC_DEVICE_ADDR", "127.0.0.1:" + p2pPort);
                    Registry.LocalMachine.OpenSubKey("SOFTWARE", true).DeleteSubKeyTree("Client5350", false);
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Client5350\P2PCAM@127.0.0.1"))
                    {
                        key.SetValue("name", "P2PCam");
                        key.SetValue("Tutkid", tutkId);
                        key.SetValue("Tutkpass", tutkPassword);
                    }
                    Form = UI.StartMain();
                    Get<ListView>("selVLCServer").Items[0].Selected = true;
                    Get<ComboBox>("selNetway").SelectedIndex = 1;
                }
                catch (Exception)
                {
                    Dispose();
                    throw;
                }
            }

            public T Get<T>(string name)
            {
                return UI.Get<T>(Form, name);
            }

            public PictureBox Cell
            {
                get { return Get<List<PictureBox>>("vlc_panel_s")[0]; }
            }

            public Label Label
            {
                get { return Get<List<Label>>("vlc_label_s")[0]; }
            }

            public TutkClient Client
            {
                get { return ((MyVideoPlayer)Cell.Tag).m_TutkClient; }
            }

            public void Dispose()
            {
                if (Form != null && !Form.IsDisposed)
                {
                    Form.Close();
                }
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Client5350\P2PCAM@127.0.0.1", false);
                Camera.Dispose();
            }

            static void WaitListening(int port)
            {
                Stopwatch sw = Stopwatch.StartNew();
                while (true)
                {
                    try
                    {
                        new TcpClient("127.0.0.1", port).Close();
                        return;
                    }
                    catch (SocketException)
                    {
                        if (sw.ElapsedMilliseconds > 10000)
                        {
                            throw;
                        }
                        Thread.Sleep(100);
                    }
                }
            }
        }

        [Fact]
        public void PlayShowsTheDevicesPicturesAndTakesItsSound()
        {
            using (Rig rig = new Rig(Uid, "secret"))
            {
                UI.Click(rig.Form, "btnPlay_Click");
                Assert.Equal(Uid + "_P2P", rig.Label.Text);
                Assert.True(UI.Until(() => rig.Cell.Image != null));
                Assert.True(UI.Until(() => rig.Client.audNo > 0));

                // A frame that is no picture is passed over, and the pictures after it still come.
                TutkClient tc = rig.Client;
                TutkFrame bad;
                lock (rig.Form)
                {
                    bad = new TutkFrame(tc.frameBufferList.Count > 0 ? ((TutkFrame)tc.frameBufferList[tc.frameBufferList.Count - 1]).timestamp : tc.g_ShowTimestamp, 16);
                    tc.frameBufferList.Add(bad);
                }
                Assert.True(UI.Until(() => { lock (rig.Form) { return !tc.frameBufferList.Contains(bad); } }));
                Image shown = rig.Cell.Image;
                Assert.True(UI.Until(() => rig.Cell.Image != shown));
            }
        }

        [Fact]
        public void DeviceGoneLeavesTheReceiveLoopWaitingAndStopStillWorks()
        {
            using (Rig rig = new Rig(Uid, "secret"))
            {
                UI.Click(rig.Form, "btnPlay_Click");
                Assert.True(UI.Until(() => rig.Cell.Image != null));
                TutkClient tc = rig.Client;
                rig.Camera.Dispose();
                Assert.True(UI.Until(() => tc.video_ret == -20015));
                // The ended session is polled with pauses, not in a busy loop.
                TimeSpan cpu = Process.GetCurrentProcess().TotalProcessorTime;
                UI.Pump(1000);
                Assert.True(Process.GetCurrentProcess().TotalProcessorTime - cpu < TimeSpan.FromMilliseconds(500));
                UI.Click(rig.Form, "btnStop_Click");
                Assert.Equal(-9999, tc.avIndex);
                Assert.Null(rig.Cell.Image);
            }
        }

        [Fact]
        public void WrongTutkPasswordGivesNoSessionAndNoPicture()
        {
            using (Rig rig = new Rig(Uid, "wrong"))
            {
                UI.Click(rig.Form, "btnPlay_Click");
                UI.Pump(500);
                Assert.True(rig.Client.avIndex < 0);
                Assert.False(rig.Client.bRunning);
                Assert.Null(rig.Client.backShowVideo);
                Assert.Null(rig.Cell.Image);
            }
        }

        [Fact]
        public void EmptyTutkIdIsNotSupported()
        {
            using (Rig rig = new Rig("", ""))
            {
                UI.Click(rig.Form, "btnPlay_Click");
                Assert.Equal("P2P" + new ResourceManager("_350Client.Properties.Resources", typeof(Form1).Assembly).GetString("status52"), rig.Label.Text);
                Assert.Null(rig.Client);
            }
        }

        [Fact]
        public void StopEndsBothWorkersAndClearsTheCell()
        {
            using (Rig rig = new Rig(Uid, "secret"))
            {
                UI.Click(rig.Form, "btnPlay_Click");
                Assert.True(UI.Until(() => rig.Cell.Image != null));
                TutkClient tc = rig.Client;
                Thread show = tc.backShowVideo, voice = tc.backPlayVoice;
                UI.Click(rig.Form, "btnStop_Click");
                Assert.False(show.IsAlive);
                Assert.False(voice.IsAlive);
                Assert.Equal(-9999, tc.avIndex);
                Assert.Equal(-9999, tc.gSID);
                Assert.Null(rig.Cell.Image);
                Assert.Null(rig.Client);
            }
        }

        [Fact]
        public void ClosingTheFormClosesEverySession()
        {
            using (Rig rig = new Rig(Uid, "secret"))
            {
                UI.Click(rig.Form, "btnPlay_Click");
                Assert.True(UI.Until(() => rig.Cell.Image != null));
                TutkClient tc = rig.Client;
                Thread show = tc.backShowVideo, voice = tc.backPlayVoice;
                rig.Form.Close();
                Assert.Equal(-9999, tc.avIndex);
                Assert.Equal(-9999, tc.gSID);
                Assert.False(show.IsAlive);
                Assert.False(voice.IsAlive);
                Assert.Null(rig.Get<Thread>("backRecvVideo"));
                Assert.Null(rig.Get<Thread>("backRecvAudio"));
            }
        }
    }
}
