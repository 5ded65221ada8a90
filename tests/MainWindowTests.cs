using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace _350Client.Tests
{
    /// <summary>
    /// The main window: the camera list in the registry, the video cells, the language
    /// switch, the version box and the change log.
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        Form1 m_form;

        public MainWindowTests()
        {
            Registry.LocalMachine.OpenSubKey("SOFTWARE", true).DeleteSubKeyTree("Client5350", false);
        }

        public void Dispose()
        {
            if (m_form != null)
            {
                m_form.Close();
            }
        }

        ListView CameraList { get { return UI.Get<ListView>(m_form, "selVLCServer"); } }

        static void Fill(FormServerInfo dlg, string name, string address, string serial, string password)
        {
            UI.Get<TextBox>(dlg, "txtNickName").Text = name;
            UI.Get<TextBox>(dlg, "txtIP").Text = address;
            UI.Get<TextBox>(dlg, "txtUID").Text = serial;
            UI.Get<TextBox>(dlg, "txtPassword").Text = password;
        }

        void AddByHand(string name, string address, string serial, string password)
        {
            UI.OnDialog<FormServerInfo>(dlg =>
            {
                Fill(dlg, name, address, serial, password);
                UI.Click(dlg, "btnOK_Click");
            });
            UI.Click(m_form, "btnAddNV_Click");
        }

        [Fact]
        public void AddedCameraIsInTheListAndTheRegistryAndReadBackAtStart()
        {
            m_form = UI.StartMain();
            AddByHand("Door", "127.0.0.1", "cam01", "secret");

            Assert.Equal(new[] { "Door" }, new[] { CameraList.Items[0].Text });
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Client5350\cam01@127.0.0.1");
            Assert.Equal("Door", key.GetValue("name"));
            Assert.Equal("5566", key.GetValue("RcPort"));
            // Other users can read the key, so the password is not kept in it as typed.
            Assert.DoesNotContain("secret", (string)key.GetValue("password"));

            m_form.Close();
            m_form = UI.StartMain();
            NetCamera nc = (NetCamera)CameraList.Items[0].Tag;
            Assert.Equal("secret", nc.m_password);
            Assert.Equal("127.0.0.1", nc.m_Address);
            Assert.Equal(7070, nc.m_RtspPort);
            Assert.Equal("mjwebcam;webcam", nc.m_MediaPath);
        }

        [Fact]
        public void CameraDialogRefusesIncompleteInput()
        {
            m_form = UI.StartMain();
            FormServerInfo dlg = new FormServerInfo(m_form);
            dlg.Show();
            UI.Pump(100);

            Fill(dlg, "Door", " ", "cam01", "secret");
            UI.Click(dlg, "btnOK_Click");
            Assert.Equal(DialogResult.None, dlg.DialogResult);
            Assert.Equal("", dlg.m_NetCamera.m_Address);

            Fill(dlg, "Door", "127.0.0.1", "cam01", "secret");
            UI.Get<TextBox>(dlg, "txtRcPort").Text = "80";
            UI.Click(dlg, "btnOK_Click");
            Assert.Equal("5566", UI.Get<TextBox>(dlg, "txtRcPort").Text);
            Assert.Equal(DialogResult.None, dlg.DialogResult);

            UI.Get<TextBox>(dlg, "txtRtspPort").Text = "10000";
            UI.Click(dlg, "btnOK_Click");
            Assert.Equal("7070", UI.Get<TextBox>(dlg, "txtRtspPort").Text);

            Fill(dlg, "Door", "127.0.0.1", "cam01", "");
            UI.AnswerNextMessageBox(DialogResult.OK);
            UI.Click(dlg, "btnOK_Click");
            Assert.Equal(DialogResult.None, dlg.DialogResult);
            Assert.Equal("", dlg.m_NetCamera.m_password);

            Fill(dlg, "", "127.0.0.1", "cam01", "secret");
            UI.AnswerNextMessageBox(DialogResult.OK);
            UI.Click(dlg, "btnOK_Click");
            Assert.Equal("CAM_cam01", UI.Get<TextBox>(dlg, "txtNickName").Text);
            Assert.Equal(DialogResult.None, dlg.DialogResult);
            dlg.Close();
        }

        [Fact]
        public void EditDeleteOneAndDeleteAll()
        {
            m_form = UI.StartMain();
            AddByHand("Door", "127.0.0.1", "cam01", "secret");
            AddByHand("Yard", "127.0.0.1", "cam012", "secret");
            Assert.Equal(2, CameraList.Items.Count);

            // The same serial and address again, in capitals, is warned about and overwrites.
            bool warned = false;
            UI.OnMessageBox(box => { warned = true; box.Close(); });
            AddByHand("Door", "127.0.0.1", "CAM01", "secret");
            Assert.True(warned);
            Assert.Equal(2, CameraList.Items.Count);

            ListViewItem door = CameraList.FindItemWithText("Door");
            door.Selected = true;
            UI.OnDialog<FormServerInfo>(dlg =>
            {
                Assert.True(UI.Get<TextBox>(dlg, "txtIP").ReadOnly);
                UI.Get<TextBox>(dlg, "txtNickName").Text = "Front door";
                UI.Get<TextBox>(dlg, "txtRcPort").Text = "6000";
                UI.Click(dlg, "btnOK_Click");
            });
            UI.Click(m_form, "cMenuItemRemoteOption_Click");
            Assert.Equal(2, CameraList.Items.Count);
            Assert.Equal("6000", Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Client5350\cam01@127.0.0.1").GetValue("RcPort"));
            Assert.NotNull(CameraList.FindItemWithText("Front door"));

            // Deleting cam01 leaves cam012, whose serial begins with it.
            CameraList.FindItemWithText("Front door").Selected = true;
            UI.AnswerNextMessageBox(DialogResult.Yes);
            UI.Click(m_form, "cMenuDel_Click");
            Assert.Equal("Yard", CameraList.Items[0].Text);
            Assert.Equal(new[] { "cam012@127.0.0.1" }, Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Client5350").GetSubKeyNames());

            UI.AnswerNextMessageBox(DialogResult.Yes);
            UI.Click(m_form, "btnDelNV_Click");
            Assert.Empty(CameraList.Items);
            Assert.Empty(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Client5350").GetSubKeyNames());
        }

        [Fact]
        public void FourCellsAndAClickSelectsOne()
        {
            m_form = UI.StartMain();
            ComboBox screens = UI.Get<ComboBox>(m_form, "selPanelDisplay");
            Assert.Single(screens.Items);

            UI.Get<RadioButton>(m_form, "rbLayout4").Checked = true;
            Assert.Equal(4, screens.Items.Count);
            Assert.Equal(2, UI.Get<TableLayoutPanel>(m_form, "tableLayoutPanel1").ColumnCount);

            VideoTabCell third = (VideoTabCell)UI.Get<TableLayoutPanel>(m_form, "tableLayoutPanel1").Controls[2];
            UI.Call(third.panelDisplay, "OnClick", EventArgs.Empty);
            Assert.Equal(2, screens.SelectedIndex);

            UI.Get<RadioButton>(m_form, "rbLayout1").Checked = true;
            Assert.Single(screens.Items);
            UI.Call(third.panelDisplay, "OnClick", EventArgs.Empty);
            Assert.Equal(0, screens.SelectedIndex);
        }

        [Fact]
        public void LanguageSwitchesAndBack()
        {
            m_form = UI.StartMain();
            m_form.Show();
            string english = m_form.Text;
            ToolStripMenuItem exit = UI.Get<ToolStripMenuItem>(m_form, "menuExit");
            string englishExit = exit.Text;

            UI.Click(m_form, "menuCHS_Click");
            Assert.NotEqual(english, m_form.Text);
            Assert.NotEqual(englishExit, exit.Text);
            Assert.True(UI.Get<ToolStripMenuItem>(m_form, "menuCHS").Checked);
            Assert.Equal("局域网", UI.Get<ComboBox>(m_form, "selNetway").Items[0]);

            UI.Click(m_form, "menuENU_Click");
            Assert.Equal(english, m_form.Text);
            Assert.Equal(englishExit, exit.Text);
            Assert.Equal("LAN", UI.Get<ComboBox>(m_form, "selNetway").Items[0]);
        }

        [Fact]
        public void VersionBoxChangeLogAndTraceFollowDebug()
        {
            StringWriter trace = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(trace);
            Trace.Listeners.Add(listener);
            try
            {
                m_form = UI.StartMain();
                string title = null;
                UI.OnMessageBox(box => { title = box.Text; box.Close(); });
                UI.Click(m_form, "menuChangeLog_Click");
                Assert.Equal("WebCam Client", title);
                m_form.DebugPrint("quiet");
                m_form.Close();

                m_form = UI.StartMain("/debug");
                string log = null;
                UI.OnDialog<FormChangeLog>(dlg =>
                {
                    log = dlg.Controls[0].Text;
                    dlg.Close();
                });
                UI.Click(m_form, "menuChangeLog_Click");
                Assert.Contains(typeof(Form1).Assembly.GetName().Version.ToString(3), log);
                m_form.DebugPrint("traced");
                Trace.Flush();
                Assert.Contains("traced", trace.ToString());
                Assert.DoesNotContain("quiet", trace.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }
    }
}
