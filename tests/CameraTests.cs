using System;
using System.Linq;
using System.IO;
using System.Net.Sockets;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace _350Client.Tests
{
    /// <summary>
    /// The remote-control window against the camera stand-in, and the search.
    /// </summary>
    public class CameraTests
    {
        /// <summary>
        /// Looks the text up in the program's resource table, so expected messages follow whatever
        /// the resources hold. A new ResourceManager is made on each call.
        /// </summary>
        static string R(string name)
        {
            return new ResourceManager("_350Client.Properties.Resources", typeof(Form1).Assembly).GetString(name);
        }

        /// <summary>The stand-in, its search answered on a port of its own.</summary>
        static CameraStub Camera(string arguments)
        {
            // The caller's camera options come first and the search port is appended, so callers
            // never pass it themselves.
            return new CameraStub(arguments + " --search-port " + UI.FreePort());
        }

        /// <summary>A camera list holding one camera, as the program saves it.</summary>
        static void SaveCamera(int port, string password, string auth = "1", string root = "0")
        {
            // Every saved camera subkey is deleted first, so a test never sees cameras left by
            // another test.
            RegistryKey app = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Client5350");
            foreach (string k in app.GetSubKeyNames())
            {
                app.DeleteSubKeyTree(k);
            }
            // Port 0 stops here, leaving the list empty, as the search tests need.
            if (port == 0)
            {
                return;
            }
            // The key name is serial@address, and every value is stored as a string, the port
            // included. RefusedGetRestoresTheControl passes auth "0", and ControlRootRefused
            // passes root "8".
            RegistryKey c = app.CreateSubKey("CAM0001@127.0.0.1");
            c.SetValue("name", "Camera1");
            c.SetValue("RcPort", port.ToString());
            c.SetValue("SupportRC", "1");
            c.SetValue("Authorization", auth);
            c.SetValue("password", password);
            c.SetValue("Controlroot", root);
        }

        /// <summary>Right-click the camera, Remote control.</summary>
        static Form1 OpenRemoteControl(CameraStub cam, string password, string auth = "1", string root = "0")
        {
            SaveCamera(cam.Port, password, auth, root);
            Form1 f = UI.StartMain();
            // Item 0 is the one camera SaveCamera left in the list, and it must be selected before
            // the menu handler runs.
            UI.Get<ListView>(f, "selVLCServer").Items[0].Selected = true;
            UI.Click(f, "cMenuItemRemoteControl_Click");
            return f;
        }

        static FormControl WindowRead(Form1 f)
        {
            // All three conditions are required: the window exists, the timer that gets every
            // setting has stopped, and the status is connected. A test then starts from values
            // already fetched, not from the controls' initial ones.
            Assert.True(UI.Until(() => UI.Get<FormControl>(f, "m_formControl") != null && !f.timerRemoteGetAll.Enabled
                && f.curStatus == Form1.StatusNumber.ST_CONNECTED));
            return UI.Get<FormControl>(f, "m_formControl");
        }

        /// <summary>A set sequence is running.</summary>
        static bool Setting(Form1 f)
        {
            return UI.Get<Timer>(f, "timerRemoteSet").Enabled;
        }

        static void Close(Form1 f)
        {
            FormControl fc = UI.Get<FormControl>(f, "m_formControl");
            // The control window is closed only when it exists and still counts as a window, and
            // the main window after it. Callers do this in finally, so a failed test still closes
            // both.
            if (fc != null && fc.isWindow)
            {
                fc.Close();
            }
            f.Close();
        }

        /// <summary>Asks the camera one thing on a connection of its own, logged in.</summary>
        static byte[] Ask(int port, string password, byte code, byte type = 0)
        {
            // A connection of its own checks the camera directly, apart from the window's
            // connection. The using block closes it after the reply.
            using (TcpClient c = new TcpClient("127.0.0.1", port))
            {
                NetworkStream s = c.GetStream();
                // With a 3 s read timeout, a reply that never comes throws and fails the test
                // instead of hanging it.
                s.ReadTimeout = 3000;
                byte[] pw = Encoding.ASCII.GetBytes(password);
                // For password "secret" the packet is 0xff, 3, 0, 13 (7 + 6), 5, the five bytes of
                // admin, 6, then the six password bytes: 17 bytes in all.
                byte[] login = new byte[11 + pw.Length];
                login[0] = 0xff;
                login[1] = 3;
                login[3] = (byte)(7 + pw.Length);
                login[4] = 5;
                Encoding.ASCII.GetBytes("admin").CopyTo(login, 5);
                login[10] = (byte)pw.Length;
                pw.CopyTo(login, 11);
                s.Write(login, 0, login.Length);
                // The login reply's payload must start with 0x30 before any request is sent.
                Assert.Equal(0x30, Read(s)[0]);
                // The request is a bare four-byte header of type and code with a zero payload
                // length.
                s.Write(new byte[] { type, code, 0, 0 }, 0, 4);
                return Read(s);
            }
        }

        /// <summary>
        /// Reads one message: a four-byte header, then exactly the payload it announces. Both loops
        /// repeat because Read may return fewer bytes than asked for.
        /// </summary>
        static byte[] Read(NetworkStream s)
        {
            byte[] head = new byte[4];
            for (int n = 0; n < 4; n += s.Read(head, n, 4 - n)) { }
            // The last two header bytes give the length, high byte first; for example 0x01 0x04
            // means 260 bytes.
            byte[] payload = new byte[head[2] * 256 + head[3]];
            for (int n = 0; n < payload.Length; n += s.Read(payload, n, payload.Length - n)) { }
            return payload;
        }

        /// <summary>An SD card folder for the stand-in; these tests leave it empty.</summary>
        static string TempDir()
        {
            // The same fixed folder under the temp path serves every test, and CreateDirectory
            // returns it if it already exists. Passing it with --sd is what makes the camera
            // report a card.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "camera-tests-sd")).FullName;
        }

        [Fact]
        public void RemoteControlReadsEverySetting()
        {
            using (CameraStub cam = Camera("--password secret --sd " + TempDir()))
            {
                Form1 f = OpenRemoteControl(cam, "secret");
                try
                {
                    FormControl fc = WindowRead(f);
                    Assert.Equal("Camera1@127.0.0.1", fc.Text);
                    Assert.Equal(5, fc.tbRcFrameRate.Value);
                    Assert.Equal(1, fc.selRcResolution.SelectedIndex);
                    Assert.Equal(1, fc.selRcRecDur.SelectedIndex);
                    Assert.False(fc.cbRcMD.Checked);
                    Assert.Equal(20, fc.tbRcMotion.Value);
                    Assert.False(fc.cbRcIR.Checked);
                    Assert.Equal(10, fc.tbRcInterval.Value);
                    Assert.True(fc.rbRc50Hz.Checked);
                    Assert.Equal(8, fc.tbRcContrast.Value);
                    Assert.Equal(8, fc.tbRcBright.Value);
                    // The camera's time must be within 5 s of this machine's, in either direction.
                    Assert.True(Math.Abs((fc.dtpickRc.Value - DateTime.Now).TotalSeconds) < 5);
                    // Each resource prefix is followed by its version text, with the exact
                    // trailing spaces shown.
                    Assert.Equal(R("verMCU") + "MCU-FW 1.0.0    " + R("verCamera") + "CAM-FW 1.0.0  ", fc.lbFWVersion.Text);
                    Assert.Equal(1, UI.Get<NetCamera>(f, "m_connectNetCamera").m_SDCardExist);
                }
                finally
                {
                    Close(f);
                }
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (CameraStub cam = Camera("--password secret"))
            {
                Form1 f = OpenRemoteControl(cam, "guess");
                try
                {
                    // status12 must appear in the main window.
                    Assert.True(UI.Until(() => f.txtStatus1.Text == R("status12")));
                    Assert.Equal(Form1.StatusNumber.ST_IDLE, f.curStatus);
                    Assert.Null(UI.Get<FormControl>(f, "m_formControl"));
                    // After the refusal the window's own socket must no longer be connected, not
                    // merely idle in status.
                    Assert.False(UI.Get<TcpClient>(f, "NetworkClient").Connected);
                }
                finally
                {
                    Close(f);
                }
            }
        }

        [Fact]
        public void ChangedControlIsPushedAndReadBack()
        {
            using (CameraStub cam = Camera("--password secret"))
            {
                Form1 f = OpenRemoteControl(cam, "secret");
                try
                {
                    FormControl fc = WindowRead(f);
                    // Two changes made back to back must both arrive. The wait ends only when both
                    // are in m_RmStatus and no set run is left.
                    fc.tbRcBright.Value = 12;
                    fc.selRcRecDur.SelectedIndex = 3;
                    Assert.True(UI.Until(() => f.m_RmStatus.rmBright == 12 && f.m_RmStatus.rmRecTime == 600 && !Setting(f)));
                    // The camera itself, asked on another connection, returns the new brightness
                    // 12.
                    Assert.Equal(new byte[] { 0, 12 }, Ask(cam.Port, "secret", 0x1e));
                    // The trailing bytes 0x02 0x58, read high byte first, give 2 × 256 + 88 = 600,
                    // the record time expected for list index 3.
                    Assert.Equal(new byte[] { 0, 2, 0x58 }, Ask(cam.Port, "secret", 0x15));
                    // The window shows status7 once the pushed values are confirmed.
                    Assert.Equal(R("status7"), fc.txtStatus1.Text);
                }
                finally
                {
                    Close(f);
                }
            }
        }

        [Fact]
        public void SnapshotAndBurst()
        {
            using (CameraStub cam = Camera("--password secret --sd " + TempDir()))
            {
                Form1 f = OpenRemoteControl(cam, "secret");
                try
                {
                    FormControl fc = WindowRead(f);
                    UI.Click(fc, "btnRcSnap_Click");
                    Assert.True(UI.Until(() => fc.txtStatus1.Text == R("status43") && f.curStatus == Form1.StatusNumber.ST_CONNECTED));
                    // Clearing the status means the second wait cannot pass on the text left by
                    // the first snapshot.
                    fc.txtStatus1.Text = "";
                    UI.Click(fc, "btnRcSnapBurst_Click");
                    Assert.True(UI.Until(() => fc.txtStatus1.Text == R("status43") && f.curStatus == Form1.StatusNumber.ST_CONNECTED));
                }
                finally
                {
                    Close(f);
                }
            }
        }

        [Fact]
        public void RecordCountsDownAndStops()
        {
            using (CameraStub cam = Camera("--password secret --sd " + TempDir()))
            {
                Form1 f = OpenRemoteControl(cam, "secret");
                try
                {
                    FormControl fc = WindowRead(f);
                    UI.Click(fc, "btnRcRec_Click");
                    // The first press must turn the button to its stop text and leave the
                    // countdown worker running.
                    Assert.True(UI.Until(() => fc.btnRcRec.Text == R("btnRcRecText2") && fc.bkRecCountDown.IsBusy));
                    // While recording, the camera answers 0, 1 to code 0x12. It answers 0, 0 after
                    // stopping, and 0, 3 in the no-card test.
                    Assert.Equal(new byte[] { 0, 1 }, Ask(cam.Port, "secret", 0x12));
                    // The countdown must have started and be below its 60 starting point.
                    Assert.True(UI.Until(() => f.nCountDown > 0 && f.nCountDown < 60));
                    // While recording only motion and infrared detection are pushed.
                    Assert.False(fc.tbRcBright.Enabled);
                    // Motion detection still goes through while recording, and the third byte of
                    // the 0x16 reply becomes 1.
                    fc.cbRcMD.Checked = true;
                    Assert.True(UI.Until(() => f.m_RmStatus.rmDetectMode && f.curStatus == Form1.StatusNumber.ST_CONNECTED));
                    Assert.Equal(1, Ask(cam.Port, "secret", 0x16)[2]);

                    // The second press stops recording, and status34 and the original button text
                    // must follow.
                    UI.Click(fc, "btnRcRec_Click");
                    Assert.True(UI.Until(() => fc.txtStatus1.Text == R("status34") && fc.btnRcRec.Text == R("btnRcRecText")));
                    Assert.True(UI.Until(() => f.m_RmStatus.rmRec == 0 && f.curStatus == Form1.StatusNumber.ST_CONNECTED));
                    // The camera itself reports the recording stopped, and brightness is enabled
                    // again.
                    Assert.Equal(new byte[] { 0, 0 }, Ask(cam.Port, "secret", 0x12));
                    Assert.True(fc.tbRcBright.Enabled);
                }
                finally
                {
                    Close(f);
                }
            }
        }

        [Fact]
        public void CameraGoneEndsThePollInsteadOfHanging()
        {
            // There is no using block here, because the camera is disposed in mid-test while the
            // window still holds its connection.
            CameraStub cam = Camera("--password secret --sd " + TempDir());
            Form1 f = OpenRemoteControl(cam, "secret");
            try
            {
                WindowRead(f);
                cam.Dispose();
                // The tick is run off the UI thread, so that a poll that never returns fails here.
                System.Threading.Tasks.Task tick = System.Threading.Tasks.Task.Run(() => UI.Click(f, "timerRefresh_Tick"));
                // Five seconds is the limit for a tick whose poll meets a closed camera. The
                // status must then be idle.
                Assert.True(tick.Wait(5000));
                Assert.Equal(Form1.StatusNumber.ST_IDLE, f.curStatus);
            }
            finally
            {
                Close(f);
            }
        }

        [Fact]
        public void ResetPageAndRestoreDefaults()
        {
            using (CameraStub cam = Camera("--password secret"))
            {
                Form1 f = OpenRemoteControl(cam, "secret");
                try
                {
                    FormControl fc = WindowRead(f);
                    // The page's reset puts the controls to their defaults, and the timers push them.
                    UI.AnswerNextMessageBox(DialogResult.Yes);
                    // The answer is set up before the click that raises the box.
                    UI.Click(fc, "btnInitRC_Click");
                    // The reset changes the controls at once, so the interval reads 3 straight
                    // after the click. Reaching the camera takes the timers, hence the wait below.
                    Assert.Equal(3, fc.tbRcInterval.Value);
                    Assert.True(UI.Until(() => f.m_RmStatus.rmSnapInterval == 3 && f.m_RmStatus.rmResolution == 1 && !Setting(f)));
                    // The camera now holds the interval 3 as well.
                    Assert.Equal(new byte[] { 0, 3 }, Ask(cam.Port, "secret", 0x1a));

                    // Motion detection is switched on first so that restoring defaults has a
                    // visible change to undo.
                    fc.cbRcMD.Checked = true;
                    Assert.True(UI.Until(() => f.m_RmStatus.rmDetectMode && !Setting(f)
                        && f.curStatus == Form1.StatusNumber.ST_CONNECTED));
                    UI.Click(fc, "btnDefault_Click");
                    // status31 must show straight after the click, while the camera's motion byte
                    // drops to 0 only later.
                    Assert.Equal(R("status31"), fc.txtStatus1.Text);
                    Assert.True(UI.Until(() => Ask(cam.Port, "secret", 0x16)[2] == 0));
                    // A refresh reads everything back. Motion detection must then be off and the
                    // interval still 3.
                    UI.Click(f, "menuRefreshRc_Click");
                    Assert.True(UI.Until(() => !fc.cbRcMD.Checked && !f.timerRemoteGetAll.Enabled));
                    Assert.Equal(3, fc.tbRcInterval.Value);
                }
                finally
                {
                    Close(f);
                }
            }
        }

        [Fact]
        public void PasswordChangeIsSaved()
        {
            using (CameraStub cam = Camera("--password secret"))
            {
                Form1 f = OpenRemoteControl(cam, "secret");
                try
                {
                    FormControl fc = WindowRead(f);
                    // refused records whether the dialog was still visible after each of the two
                    // bad attempts. The handler is set before the click because the dialog opens
                    // within it.
                    bool[] refused = new bool[2];
                    WhenShown<FormPassword>(p =>
                    {
                        // The first try has a wrong old password, and the second a differing
                        // confirmation ("freshh"); both must leave the dialog open. The third try
                        // matches and is accepted.
                        UI.Get<TextBox>(p, "txtOldPassword").Text = "wrong";
                        UI.Get<TextBox>(p, "txtNewPassword").Text = "fresh";
                        UI.Get<TextBox>(p, "txtNewPassword2").Text = "fresh";
                        UI.Click(p, "btnOK_Click");
                        refused[0] = p.Visible;
                        UI.Get<TextBox>(p, "txtOldPassword").Text = "secret";
                        UI.Get<TextBox>(p, "txtNewPassword2").Text = "freshh";
                        UI.Click(p, "btnOK_Click");
                        refused[1] = p.Visible;
                        UI.Get<TextBox>(p, "txtNewPassword2").Text = "fresh";
                        UI.Click(p, "btnOK_Click");
                    });
                    UI.Click(fc, "btnRcPassword_Click");
                    // The wait ends when remote control is enabled again and the status is
                    // connected.
                    Assert.True(UI.Until(() => f.EnableRemoteControl_flag && f.curStatus == Form1.StatusNumber.ST_CONNECTED));
                    Assert.Equal(new[] { true, true }, refused);
                    // Reloading the list from the registry shows the new password was saved, not
                    // only held in memory.
                    UI.Call(f, "LoadServerList");
                    Assert.Equal("fresh", ((NetCamera)UI.Get<ListView>(f, "selVLCServer").Items[0].Tag).m_password);
                    // The camera now accepts a login with the new password.
                    Assert.Equal(new byte[] { 0, 8 }, Ask(cam.Port, "fresh", 0x1c));
                }
                finally
                {
                    Close(f);
                }
            }
        }

        [Fact]
        public void RefusedGetRestoresTheControl()
        {
            // Without a login the camera refuses every setting.
            using (CameraStub cam = Camera("--password secret"))
            {
                // An empty password with authorization "0" is saved for the camera.
                Form1 f = OpenRemoteControl(cam, "", "0");
                try
                {
                    FormControl fc = WindowRead(f);
                    Assert.True(UI.Until(() => !Setting(f) && f.curStatus == Form1.StatusNumber.ST_CONNECTED));
                    // Changing the slider must start a set run, which must end with the slider
                    // back at the value in m_RmStatus.
                    fc.tbRcContrast.Value = 12;
                    Assert.True(UI.Until(() => Setting(f)));
                    Assert.True(UI.Until(() => !Setting(f) && fc.tbRcContrast.Value == f.m_RmStatus.rmContrast));
                    // That value is 5, while the camera, asked with the right password, still
                    // holds 8, so the refused change never reached it.
                    Assert.Equal(5, fc.tbRcContrast.Value);
                    Assert.Equal(new byte[] { 0, 8 }, Ask(cam.Port, "secret", 0x1c));
                }
                finally
                {
                    Close(f);
                }
            }
        }

        [Fact]
        public void NoSdCardRefusesSnapshotAndRecord()
        {
            using (CameraStub cam = Camera("--password secret"))
            {
                Form1 f = OpenRemoteControl(cam, "secret");
                try
                {
                    FormControl fc = WindowRead(f);
                    // Started without --sd, the camera reports no card.
                    Assert.Equal(0, UI.Get<NetCamera>(f, "m_connectNetCamera").m_SDCardExist);
                    // Snapshot and record must each show status28 right after the click, with no
                    // waiting. The status is cleared between the two, so the second check stands
                    // on its own.
                    UI.Click(fc, "btnRcSnap_Click");
                    Assert.Equal(R("status28"), fc.txtStatus1.Text);
                    fc.txtStatus1.Text = "";
                    UI.Click(fc, "btnRcRec_Click");
                    Assert.Equal(R("status28"), fc.txtStatus1.Text);
                    // The camera answers 0, 3 to code 0x12, so recording never started.
                    Assert.Equal(new byte[] { 0, 3 }, Ask(cam.Port, "secret", 0x12));
                }
                finally
                {
                    Close(f);
                }
            }
        }

        [Fact]
        public void ControlRootRefused()
        {
            // The two using statements nest, so the holder's connection is closed before the
            // camera is disposed.
            using (CameraStub cam = Camera("--password secret"))
            using (TcpClient holder = new TcpClient("127.0.0.1", cam.Port))
            {
                // Another client holds the camera's control.
                NetworkStream s = holder.GetStream();
                // The holder sends a bare header, 0xff and 7 with a zero length, without logging
                // in. It needs a 0x30 reply before the window tries.
                s.Write(new byte[] { 0xff, 7, 0, 0 }, 0, 4);
                Assert.Equal(0x30, Read(s)[0]);
                // Control root "8" is saved for the camera. The window must then give up with
                // status53, stay idle and open no control window.
                Form1 f = OpenRemoteControl(cam, "secret", "1", "8");
                try
                {
                    Assert.True(UI.Until(() => f.txtStatus1.Text == R("status53")));
                    Assert.Equal(Form1.StatusNumber.ST_IDLE, f.curStatus);
                    Assert.Null(UI.Get<FormControl>(f, "m_formControl"));
                }
                finally
                {
                    Close(f);
                }
            }
        }

        /// <summary>
        /// Runs the action on the UI thread once a form of this type is shown and ready; one that is
        /// still not ready after 10 s is cancelled, so the test fails instead of hanging.
        /// </summary>
        static void WhenShown<T>(Action<T> act, Func<T, bool> ready = null) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, here every 50 ms, so act runs there
            // and can touch the dialog. The deadline counts from this call, not from when the form
            // appears.
            Timer t = new Timer { Interval = 50 };
            DateTime end = DateTime.Now.AddSeconds(10);
            t.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    // The first visible form of type T that passes ready gets act once, and the
                    // timer stops. The loop returns at once, because act may open or close forms
                    // and the enumeration must not go on over a changed collection.
                    if (open is T && open.Visible && (ready == null || ready((T)open)))
                    {
                        t.Stop();
                        act((T)open);
                        return;
                    }
                    // Past the deadline, a form of type T is cancelled even if it is hidden or not
                    // ready. Setting DialogResult closes a form shown with ShowDialog, so the
                    // click blocked on it returns.
                    if (open is T && DateTime.Now > end)
                    {
                        t.Stop();
                        open.DialogResult = DialogResult.Cancel;
                        return;
                    }
                }
            };
            t.Start();
        }

        [Fact]
        public void SearchFindsTheCameraAndAddsIt()
        {
            int search = UI.FreePort();
            // The serial, name and uid differ from the defaults so each one can be traced into the
            // saved camera.
            using (CameraStub cam = new CameraStub("--password secret --serial CAM0042 --name Porch --uid ABCD1234 --search-port " + search, UI.FreePort()))
            {
                // Port 0 empties the camera list, so the search result is the only camera.
                SaveCamera(0, null);
                Form1 f = UI.StartMain();
                f.g_defPort = search;
                try
                {
                    string listed = null, filled = null;
                    // The find dialog's handler waits until its list has entries. Inside it, the
                    // server-info handler is set up, because that dialog can open only after OK is
                    // pressed here.
                    WhenShown<FormFindEp>(ep =>
                    {
                        ListView found = UI.Get<ListView>(ep, "listView1");
                        listed = found.Items.Count + " " + found.Items[0].Text + " " + found.Items[0].SubItems[1].Text + " " + found.Items[0].SubItems[2].Text;
                        found.Items[0].Selected = true;
                        UI.Click(ep, "btnOK_Click");
                        WhenShown<FormServerInfo>(fs =>
                        {
                            // filled joins the six boxes in the order listed.
                            filled = string.Join(" ", new[] { "txtNickName", "txtIP", "txtUID", "txtRcPort", "txtRtspPort", "txtTUTKID" }
                                .Select(n => UI.Get<TextBox>(fs, n).Text));
                            UI.Get<TextBox>(fs, "txtPassword").Text = "secret";
                            UI.Click(fs, "btnOK_Click");
                            // If OK left the dialog open, it is cancelled so the test fails on its
                            // asserts rather than hanging.
                            if (fs.Visible)
                            {
                                fs.DialogResult = DialogResult.Cancel;
                            }
                        });
                    }, ep => UI.Get<ListView>(ep, "listView1").Items.Count > 0);
                    UI.Click(f, "btnAddSearch_Click");
                    Assert.Equal("1 Porch 127.0.0.1 CAM0042", listed);
                    Assert.Equal("Porch 127.0.0.1 CAM0042 " + cam.Port + " " + cam.RtspPort + " ABCD1234", filled);
                    ListView list = UI.Get<ListView>(f, "selVLCServer");
                    NetCamera nc = (NetCamera)((ListViewItem)Assert.Single(list.Items)).Tag;
                    // Mono gives registry key names back lower-cased.
                    Assert.Equal("CAM0042", nc.m_serialNo, true);
                    // Besides the searched fields, the saved camera must carry media path
                    // mjwebcam;webcam, authorization 1, control root 8 and the typed password.
                    Assert.Equal(new object[] { "Porch", "127.0.0.1", cam.Port, cam.RtspPort, "mjwebcam;webcam", 1, 8, "secret", "ABCD1234" },
                        new object[] { nc.m_Name, nc.m_Address, nc.m_RcPort, nc.m_RtspPort, nc.m_MediaPath, nc.m_authorized, nc.m_supportControlRoot, nc.m_password, nc.m_TUTKID });
                }
                finally
                {
                    f.Close();
                }
            }
        }

        [Fact]
        public void SearchWithNothingAnsweringLeavesTheDialog()
        {
            SaveCamera(0, null);
            Form1 f = UI.StartMain();
            f.g_defPort = UI.FreePort();
            try
            {
                NetCamera before = null, after = null;
                string ip = null;
                int[] listed = { -1, -1 };
                // The add dialog opens first. Inside it, the find dialog's handler is set up, then
                // search is pressed from the server-info dialog.
                WhenShown<FormServerInfo>(fs =>
                {
                    UI.Get<TextBox>(fs, "txtIP").Text = "10.1.2.3";
                    before = fs.m_NetCamera;
                    WhenShown<FormFindEp>(ep =>
                    {
                        // The list is counted before and after a second search, and both counts
                        // must be 0.
                        listed[0] = UI.Get<ListView>(ep, "listView1").Items.Count;
                        UI.Click(ep, "btnSearch_Click");
                        listed[1] = UI.Get<ListView>(ep, "listView1").Items.Count;
                        ep.DialogResult = DialogResult.Cancel;
                    });
                    UI.Click(fs, "btnNewSearch_Click");
                    // After the find dialog is cancelled, the dialog must keep the same camera
                    // object and the typed IP.
                    after = fs.m_NetCamera;
                    ip = UI.Get<TextBox>(fs, "txtIP").Text;
                    fs.DialogResult = DialogResult.Cancel;
                });
                UI.Click(f, "btnAddNV_Click");
                Assert.Equal(new[] { 0, 0 }, listed);
                Assert.NotNull(before);
                Assert.Same(before, after);
                Assert.Equal("10.1.2.3", ip);
                // Cancelling both dialogs adds no camera.
                Assert.Empty(UI.Get<ListView>(f, "selVLCServer").Items);
            }
            finally
            {
                f.Close();
            }
        }
    }
}
