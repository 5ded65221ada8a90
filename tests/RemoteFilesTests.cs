/*
 * Runs xUnit tests of the program's remote-files window against a camera stub that serves a
 * temporary folder as its SD card. Each test writes card files with Card, then Open registers one
 * camera under HKLM, starts the main form and opens the window through its context-menu handler.
 * The tests then drive the window's menu and buttons and poll with UI.Until, mostly until the
 * status text or a row changes and Idle holds. The temp folders, registry key, form and stub are
 * per-instance state, and the constructor and Dispose both clear the registry key so no test sees
 * another's camera.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace _350Client.Tests
{
    /// <summary>
    /// The remote-files window against the camera stand-in with an SD-card folder:
    /// right-click a camera, Remote files, then the window's own menu and buttons.
    /// </summary>
    public class RemoteFilesTests : IDisposable
    {
        /// <summary>
        /// Expected status texts are read from the program's own resource table, so the asserts
        /// follow whatever strings it holds.
        /// </summary>
        static readonly ResourceManager Res = new ResourceManager("_350Client.Properties.Resources", typeof(Form1).Assembly);
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty card and
        /// download folders.
        /// </summary>
        readonly string m_sd = NewDir("sd");
        readonly string m_down = NewDir("down");
        Form1 m_form;
        CameraStub m_cam;

        public RemoteFilesTests()
        {
            // The false argument makes the delete a no-op when the key is absent, as on a first
            // run.
            Registry.LocalMachine.OpenSubKey("SOFTWARE", true).DeleteSubKeyTree("Client5350", false);
        }

        public void Dispose()
        {
            // m_form is checked first because Window reads a field of it. The remote-files window
            // is closed before the main form that owns it.
            if (m_form != null && Window != null && Window.isWindow)
            {
                Window.Close();
            }
            if (m_form != null)
            {
                m_form.Close();
            }
            if (m_cam != null)
            {
                m_cam.Dispose();
            }
            // Recursive deletes, so card files, downloads, .tmp and .old leftovers all go.
            Directory.Delete(m_sd, true);
            Directory.Delete(m_down, true);
            Registry.LocalMachine.OpenSubKey("SOFTWARE", true).DeleteSubKeyTree("Client5350", false);
        }

        static string NewDir(string kind)
        {
            // The N format gives 32 hex digits with no hyphens, so names look like sd- followed by
            // 32 hex digits and never collide.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), kind + "-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// Writes a card file of the given size and returns its bytes for later comparison. The
        /// default write time is what the row's date and time columns are checked against.
        /// </summary>
        byte[] Card(string name, int length, DateTime? time = null)
        {
            byte[] data = new byte[length];
            // Seeding with the length makes the content repeatable for a given size.
            new Random(length).NextBytes(data);
            File.WriteAllBytes(Path.Combine(m_sd, name), data);
            File.SetLastWriteTime(Path.Combine(m_sd, name), time ?? new DateTime(2024, 5, 6, 7, 8, 9));
            return data;
        }

        /// <summary>
        /// Read again on every use, so it always reflects the window instance the form holds now.
        /// </summary>
        FormFile Window { get { return UI.Get<FormFile>(m_form, "m_formFile"); } }
        ListView List { get { return Window.listView1; } }
        /// <summary>
        /// First throws if no row has the name, so callers use it only once the row exists.
        /// </summary>
        ListViewItem Row(string name) { return List.Items.Cast<ListViewItem>().First(i => i.Text == name); }
        /// <summary>
        /// Tests wait for this before the next action so a new command does not overlap work still
        /// running in the background worker.
        /// </summary>
        bool Idle { get { return m_form.curStatus == Form1.StatusNumber.ST_CONNECTED && !UI.Get<System.ComponentModel.BackgroundWorker>(m_form, "backgroundWorker1").IsBusy; } }

        /// <summary>Starts the camera stand-in and the program, and opens the remote-files window of the camera.</summary>
        void Open(string sdOption = null)
        {
            // A null option points the stub at the card folder; an empty string leaves out --sd,
            // so the stub has no card.
            m_cam = new CameraStub((sdOption ?? "--sd \"" + m_sd + "\"") + " --search-port " + UI.FreePort());
            // The registry values must match the stub's port and password for the connection to
            // succeed.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Client5350\CAM0001@127.0.0.1");
            key.SetValue("name", "Camera1");
            key.SetValue("RcPort", m_cam.Port.ToString());
            key.SetValue("SupportRC", "1");
            key.SetValue("password", "admin");
            m_form = UI.StartMain();
            // The first camera row is selected before the click because the handler acts on the
            // selected camera.
            UI.Get<ListView>(m_form, "selVLCServer").Items[0].Selected = true;
            UI.Click(m_form, "cMenuItemRemoteFile_Click");
            // Opening is done only once the window exists, shows a status and the connection is
            // idle.
            Assert.True(UI.Until(() => Window != null && Window.isWindow && Window.txtStatus1.Text != "" && Idle));
        }

        void Menu(string name)
        {
            // Looks for the item at the top of the context menu first, then in the
            // toolStripMenuItem2 submenu.
            ToolStripItem item = Window.cMenuFile.Items[name] ?? ((ToolStripMenuItem)Window.cMenuFile.Items["toolStripMenuItem2"]).DropDownItems[name];
            item.PerformClick();
        }

        void Select(params string[] names)
        {
            foreach (ListViewItem item in List.Items)
            {
                // Every row is set, so rows not named are deselected.
                item.Selected = names.Contains(item.Text);
            }
        }

        void Download(string method = "rbResume")
        {
            // The dialog handler is registered before the click that shows the dialog. It sets the
            // target folder and the chosen method, then presses OK.
            UI.OnDialog<FormDownConfig>(dlg =>
            {
                UI.Get<TextBox>(dlg, "txtDir").Text = m_down;
                UI.Get<RadioButton>(dlg, method).Checked = true;
                UI.Click(dlg, "btnOK_Click");
            });
            Menu("menuFileDown");
        }

        [Fact]
        public void ListsTheCardAndRefreshMergesItsChanges()
        {
            // Files are written out of order and with extra .THN and .txt files, so the check
            // below covers both sorting and filtering to the .AVI recordings.
            Card("MOV00002.AVI", 3000);
            Card("MOV00001.AVI", 100);
            Card("MOV00003.AVI", 5);
            File.WriteAllText(Path.Combine(m_sd, "MOV00001.THN"), "thumb");
            File.WriteAllText(Path.Combine(m_sd, "notes.txt"), "not a recording");
            Open();

            Assert.Equal(Res.GetString("status6"), Window.txtStatus1.Text);
            Assert.Equal(new[] { "MOV00001.AVI", "MOV00002.AVI", "MOV00003.AVI" }, List.Items.Cast<ListViewItem>().Select(i => i.Text));
            // 3000 bytes shows as 3000 / 1024 = 2.93 K, and RW because the file is not read-only.
            Assert.Equal(new[] { "MOV00002.AVI", "2024/05/06", "07:08:09", "RW", "2.93 K", Res.GetString("status46") },
                Row("MOV00002.AVI").SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

            File.Delete(Path.Combine(m_sd, "MOV00002.AVI"));
            Card("MOV00004.AVI", 10);
            // The status is cleared so the wait below sees the refresh's own status6 rather than
            // the earlier one.
            Window.txtStatus1.Text = "";
            Window.btnFileRefresh.PerformClick();
            Assert.True(UI.Until(() => Window.txtStatus1.Text == Res.GetString("status6")));
            // The refresh drops the deleted file and adds the new one.
            Assert.Equal(new[] { "MOV00001.AVI", "MOV00003.AVI", "MOV00004.AVI" }, List.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void MoreThanAPageIsListedOverTwoPages()
        {
            // 401 one-byte files, MOV00000.AVI to MOV00400.AVI.
            for (int i = 0; i < 401; i++)
            {
                Card(string.Format("MOV{0:D5}.AVI", i), 1);
            }
            Open();
            Assert.Equal(401, List.Items.Count);
            Assert.Equal("MOV00400.AVI", List.Items[400].Text);
        }

        [Fact]
        public void ProtectThenUnprotect()
        {
            Card("MOV00001.AVI", 10);
            Open();
            string path = Path.Combine(m_sd, "MOV00001.AVI");

            Select("MOV00001.AVI");
            Menu("menuFileProtect");
            // The same menu item toggles protection; column 3 shows R once the card file is
            // read-only.
            Assert.True(UI.Until(() => Row("MOV00001.AVI").SubItems[3].Text == "R" && Idle));
            Assert.True((File.GetAttributes(path) & FileAttributes.ReadOnly) != 0);

            Select("MOV00001.AVI");
            Menu("menuFileProtect");
            Assert.True(UI.Until(() => Row("MOV00001.AVI").SubItems[3].Text == "RW" && Idle));
            Assert.True((File.GetAttributes(path) & FileAttributes.ReadOnly) == 0);
        }

        [Fact]
        public void DeleteAfterConfirmationAndReadOnlyFilesStay()
        {
            Card("MOV00001.AVI", 10);
            Card("MOV00002.AVI", 10);
            File.SetAttributes(Path.Combine(m_sd, "MOV00002.AVI"), FileAttributes.ReadOnly);
            Open();

            Select("MOV00001.AVI");
            // The answer is queued before the click that raises the confirmation; No leaves the
            // file in place.
            UI.AnswerNextMessageBox(DialogResult.No);
            Menu("menuFileDelete");
            Assert.True(File.Exists(Path.Combine(m_sd, "MOV00001.AVI")));

            UI.AnswerNextMessageBox(DialogResult.Yes);
            // MOV00001.AVI is still selected from before, so this deletes it.
            Menu("menuFileDelete");
            Assert.True(UI.Until(() => List.Items.Count == 1 && Idle));
            Assert.False(File.Exists(Path.Combine(m_sd, "MOV00001.AVI")));

            Select("MOV00002.AVI");
            Menu("menuFileDelete");
            // The read-only file is refused at once with status23. The pump then gives any
            // background work time to act before the file is checked.
            Assert.Equal(Res.GetString("status23"), Window.txtStatus1.Text);
            UI.Pump(300);
            Assert.True(File.Exists(Path.Combine(m_sd, "MOV00002.AVI")));
            Assert.Equal(1, List.Items.Count);
        }

        [Fact]
        public void DownloadIsTheSourceFileAndMarkedDownloaded()
        {
            byte[] data = Card("MOV00001.AVI", 200000);
            Open();

            Select("MOV00001.AVI");
            Download();
            // Column 5 changes to status48 when the download has finished.
            Assert.True(UI.Until(() => Row("MOV00001.AVI").SubItems[5].Text == Res.GetString("status48") && Idle));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(m_down, "MOV00001.AVI")));
            // Success leaves no .tmp part and hides the progress bar.
            Assert.False(File.Exists(Path.Combine(m_down, "MOV00001.AVI.tmp")));
            Assert.False(Window.progressDown.Visible);

            // A local copy of another size is kept as .old, in place of an earlier .old.
            File.WriteAllText(Path.Combine(m_down, "MOV00001.AVI"), "changed");
            File.WriteAllText(Path.Combine(m_down, "MOV00001.AVI.old"), "earlier");
            Select("MOV00001.AVI");
            // Restart method; the wait also needs g_DownRunning back at 0 so no download is still
            // in flight.
            Download("rbRestart");
            Assert.True(UI.Until(() => File.Exists(Path.Combine(m_down, "MOV00001.AVI")) && new FileInfo(Path.Combine(m_down, "MOV00001.AVI")).Length == data.Length && Idle && UI.Get<int>(m_form, "g_DownRunning") == 0));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(m_down, "MOV00001.AVI")));
            Assert.Equal("changed", File.ReadAllText(Path.Combine(m_down, "MOV00001.AVI.old")));
        }

        [Fact]
        public void StoppedDownloadIsIncompleteAndResumesWhereItStopped()
        {
            // Large enough that Stop lands before the transfer ends.
            byte[] data = Card("MOV00001.AVI", 2000000);
            Open();

            Select("MOV00001.AVI");
            Download();
            Assert.True(UI.Until(() => Window.btnStopDown.Visible));
            Window.btnStopDown.PerformClick();
            Assert.True(UI.Until(() => Row("MOV00001.AVI").SubItems[5].Text == Res.GetString("status47") && Idle));
            string tmp = Path.Combine(m_down, "MOV00001.AVI.tmp");
            byte[] part = File.ReadAllBytes(tmp);
            // The part is strictly partial and matches the start of the source.
            Assert.InRange(part.Length, 1, data.Length - 1);
            Assert.Equal(data.Take(part.Length), part);

            // The resumed download asks from the end of the part it has, so a part changed here stays.
            File.WriteAllBytes(tmp, new byte[part.Length]);
            Select("MOV00001.AVI");
            Download("rbResume");
            Assert.True(UI.Until(() => Row("MOV00001.AVI").SubItems[5].Text == Res.GetString("status48") && Idle));
            byte[] whole = File.ReadAllBytes(Path.Combine(m_down, "MOV00001.AVI"));
            // The zeroed part is kept as it is and only the remaining bytes are appended.
            Assert.Equal(new byte[part.Length].Concat(data.Skip(part.Length)), whole);
        }

        [Fact]
        public void StopAllEndsTheQueue()
        {
            Card("MOV00001.AVI", 2000000);
            Card("MOV00002.AVI", 2000000);
            Open();

            Select("MOV00001.AVI", "MOV00002.AVI");
            Download();
            Assert.True(UI.Until(() => Window.btnStopAll.Visible));
            Window.btnStopAll.PerformClick();
            Assert.True(UI.Until(() => !Window.btnStopAll.Visible && Idle && UI.Get<int>(m_form, "g_DownRunning") == 0));
            UI.Pump(300);
            // Only the first file left a .tmp, so Stop all ended the queue before the second file
            // started.
            Assert.Equal(new[] { "MOV00001.AVI.tmp" }, Directory.GetFiles(m_down).Select(Path.GetFileName));
        }

        [Fact]
        public void OpenShowsTheDownloadedFileInTheFileManager()
        {
            Card("MOV00001.AVI", 1000);
            Open();
            Select("MOV00001.AVI");
            Download();
            Assert.True(UI.Until(() => Row("MOV00001.AVI").SubItems[5].Text == Res.GetString("status48") && Idle));

            string log = Path.Combine(m_down, "explorer.log");
            string path = Environment.GetEnvironmentVariable("PATH");
            // The stub directory is put first in PATH so the explorer stub runs and writes its
            // arguments to EXPLORER_LOG.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(UI.RepoDir, "stubs", "explorer") + ":" + path);
            Environment.SetEnvironmentVariable("EXPLORER_LOG", log);
            try
            {
                Select("MOV00001.AVI");
                Menu("menuFileOpen");
                Assert.True(UI.Until(() => File.Exists(log)));
                Assert.Equal("/select," + m_down + "\\MOV00001.AVI", File.ReadAllText(log).Trim());
            }
            finally
            {
                // Restored in finally so a failed assert does not leave the stub on PATH for other
                // tests.
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("EXPLORER_LOG", null);
            }
        }

        [Fact]
        public void OpenOfAFileNotDownloadedSaysSo()
        {
            Card("MOV00001.AVI", 1000);
            Open();
            Select("MOV00001.AVI");
            Menu("menuFileOpen");
            // Set synchronously, since nothing was downloaded to show.
            Assert.Equal(Res.GetString("status24"), Window.txtStatus1.Text);
        }

        static Color Pixel(Image image)
        {
            // The center pixel of a 160 by 120 thumbnail.
            return new Bitmap(image).GetPixel(80, 60);
        }

        [Fact]
        public void JpegAndYuvThumbnailsReachTheirRowsInBothViews()
        {
            Card("MOV00001.AVI", 10);
            Card("MOV00002.AVI", 10);
            Card("MOV00003.AVI", 10);
            using (Bitmap blue = new Bitmap(160, 120))
            {
                using (Graphics g = Graphics.FromImage(blue))
                {
                    g.Clear(Color.Blue);
                }
                blue.Save(Path.Combine(m_sd, "MOV00001.THN"), ImageFormat.Jpeg);
            }
            // 8 header bytes, then groups of four pixels: Y0 Y1 Y2 Y3 U01 U23 V01 V23; this is red.
            byte[] yuv = new byte[8 + 160 * 120 * 2];
            // Each step fills 8 bytes holding 4 pixels, 2 bytes per pixel, matching the 160 * 120
            // * 2 body after the header.
            for (int i = 8; i < yuv.Length; i += 8)
            {
                // Y 76, U 85, V 255: with the common BT.601 conversion R = 76 + 1.402 * 127 ≈ 254,
                // G ≈ 76 + 14.8 - 90.7 ≈ 0, B ≈ 76 - 1.772 * 43 ≈ 0.
                new byte[] { 76, 76, 76, 76, 85, 85, 255, 255 }.CopyTo(yuv, i);
            }
            File.WriteAllBytes(Path.Combine(m_sd, "MOV00002.THN"), yuv);
            Open();

            Select("MOV00001.AVI");
            Assert.True(UI.Until(() => Window.picThumb.Image != null));
            Color c = Pixel(Window.picThumb.Image);
            Assert.True(c.B > 200 && c.R < 50 && c.G < 50, c.ToString());
            Select("MOV00002.AVI");
            // The decoded thumbnail is read from the row's tag.
            Assert.True(UI.Until(() => ((MyTag)Row("MOV00002.AVI").Tag).iTag != null && Window.picThumb.Image != null && Idle));
            c = Pixel(((MyTag)Row("MOV00002.AVI").Tag).iTag);
            Assert.True(c.R > 200 && c.G < 50 && c.B < 50, c.ToString());

            Menu("menuLvPreview");
            Assert.Equal(View.LargeIcon, List.View);
            // The preview view gives every row an image, the waiting limit of 15000 allowing for
            // all three loads.
            Assert.True(UI.Until(() => List.Items.Cast<ListViewItem>().All(i => i.ImageIndex >= 0), 15000));
            Assert.Equal(3, Window.imagePreview.Images.Count);
            // MOV00003.AVI has no .THN file, yet its tag still gets an image.
            Assert.NotNull(((MyTag)Row("MOV00003.AVI").Tag).iTag);

            Menu("menuLvDetail");
            Assert.Equal(View.Details, List.View);
        }

        [Fact]
        public void NoSdCardEmptiesTheListAndSaysSo()
        {
            // An empty option starts the stub without a card, which the window reports as
            // status28.
            Open("");
            Assert.Equal(Res.GetString("status28"), Window.txtStatus1.Text);
            Assert.Equal(0, List.Items.Count);
        }

        [Fact]
        public void FileGoneFromTheCardFailsItsDownload()
        {
            Card("MOV00001.AVI", 1000);
            Open();
            // Deleted after the list was read, so the row remains but the card no longer has the
            // file.
            File.Delete(Path.Combine(m_sd, "MOV00001.AVI"));
            Select("MOV00001.AVI");
            Download();
            // The failure text is status37, the file name, then status39.
            Assert.True(UI.Until(() => Window.txtStatus1.Text == Res.GetString("status37") + "MOV00001.AVI" + Res.GetString("status39")));
            Assert.False(File.Exists(Path.Combine(m_down, "MOV00001.AVI")));
        }

        [Fact]
        public void ClosingTheWindowEndsTheLink()
        {
            Open();
            // Closing the window takes the main form back to idle and enables its remote menu
            // again.
            Window.Close();
            UI.Pump(100);
            Assert.False(Window.isWindow);
            Assert.Equal(Form1.StatusNumber.ST_IDLE, m_form.curStatus);
            Assert.True(m_form.cMenuRemote.Enabled);
        }
    }
}
