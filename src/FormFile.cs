/*
 * Hosts the camera's remote file list while Form1 holds the connection and runs every remote
 * operation. This form only lays out the list, thumbnail, progress bar and stop buttons, exposes
 * them publicly for Form1 to fill and show, and forwards each click to the matching Form1 handler.
 * Loading disables Form1's remote menu, titles the window name@address of the connected camera,
 * sets isWindow and starts a 100 ms timer that asks for the first listing once Form1 reports
 * ST_CONNECTED. Closing undoes this: it clears isWindow, stops Form1's timerRemoteGetAll, calls
 * DeLinkWebcam, re-enables the menu and clears Form1's status text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace _350Client
{
    /// <summary>
    /// The remote-files window: the recordings on the camera's SD card. Form1 does the work and
    /// drives the public members; the menu and the buttons only forward their clicks to it.
    /// </summary>
    public class FormFile : Form
    {
        public Form1 m_mainForm = null;
        /// <summary>
        /// True from Load to FormClosed, so other code can tell whether the window is open.
        /// </summary>
        public bool isWindow = false;
        public ListViewColumnSorter lvwColumnSorter = new ListViewColumnSorter();

        public FormFile(Form1 fm)
        {
            m_mainForm = fm;
            InitializeComponent();
            // Set after InitializeComponent, because listView1 is created there.
            listView1.ListViewItemSorter = lvwColumnSorter;
        }

        private void FormFile_Load(object sender, EventArgs e)
        {
            m_mainForm.cMenuRemote.Enabled = false;
            // Form1's m_connectNetCamera must be set before the form loads; a null one makes this
            // line throw.
            this.Text = m_mainForm.m_connectNetCamera.m_Name + "@" + m_mainForm.m_connectNetCamera.m_Address;
            isWindow = true;
            timerFirstList.Enabled = true;
        }

        /// <summary>
        /// The window opens while the last settings reply is still being read, so the empty list is
        /// asked for once the link is back to connected, as tabControl1_SelectedIndexChanged does.
        /// </summary>
        private void timerFirstList_Tick(object sender, EventArgs e)
        {
            // Until the link reports connected, the timer keeps ticking every 100 ms.
            if (m_mainForm.curStatus == Form1.StatusNumber.ST_CONNECTED)
            {
                timerFirstList.Enabled = false;
                // A list already filled by the time the link is connected is not asked for again.
                if (listView1.Items.Count == 0)
                {
                    // Null sender and arguments: the Form1 handler runs as a plain call, not as a
                    // reply to a control.
                    m_mainForm.FileForm_btnList_Click(null, null);
                }
            }
        }

        private void FormFile_FormClosed(object sender, FormClosedEventArgs e)
        {
            isWindow = false;
            // The remote polling timer is stopped before the link is dropped.
            m_mainForm.timerRemoteGetAll.Enabled = false;
            m_mainForm.DeLinkWebcam();
            m_mainForm.cMenuRemote.Enabled = true;
            m_mainForm.txtStatus1.Text = "";
        }

        private void menuLvPreview_Click(object sender, EventArgs e)
        {
            // Large icons are drawn from imagePreview at 96x72; the side thumbnail is shown only
            // in the details view.
            listView1.View = View.LargeIcon;
            menuLvPreview.Checked = true;
            menuLvDetail.Checked = false;
            picThumb.Visible = false;
        }

        private void menuLvDetail_Click(object sender, EventArgs e)
        {
            listView1.View = View.Details;
            menuLvPreview.Checked = false;
            menuLvDetail.Checked = true;
            picThumb.Visible = true;
        }

        private void btnList_Click(object sender, EventArgs e)
        {
            m_mainForm.FileForm_btnList_Click(sender, e);
        }

        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            m_mainForm.FileForm_btnOpenFile_Click(sender, e);
        }

        /// <summary>
        /// Also handles a double-click on the list, so double-clicking a file starts its download.
        /// </summary>
        private void btnDownLoad_Click(object sender, EventArgs e)
        {
            m_mainForm.FileForm_btnDownLoad_Click(sender, e);
        }

        private void btnProtect_Click(object sender, EventArgs e)
        {
            m_mainForm.FileForm_btnProtect_Click(sender, e);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            m_mainForm.FileForm_btnDelete_Click(sender, e);
        }

        private void btnStopDown_Click(object sender, EventArgs e)
        {
            m_mainForm.FormFile_btnStopDown_Click(sender, e);
        }

        private void btnStopAll_Click(object sender, EventArgs e)
        {
            m_mainForm.FormFile_btnStopAll_Click(sender, e);
        }

        private System.ComponentModel.IContainer components = null;
        public ListView listView1;
        private ColumnHeader colName, colDate, colTime, colRW, colLength, colLocal;
        /// <summary>
        /// Supplies the large-icon view; its images are not added here.
        /// </summary>
        public ImageList imagePreview;
        public ImageList imageListDefault;
        public ContextMenuStrip cMenuFile;
        private ToolStripMenuItem menuRefreshList, toolStripMenuItem2, menuLvPreview, menuLvDetail;
        private ToolStripMenuItem menuFileOpen, menuFileDown, menuFileProtect, menuFileDelete;
        private Panel panelRight, panelDown;
        public PictureBox picThumb;
        public Button btnFileRefresh;
        /// <summary>
        /// Starts hidden, as do both stop buttons.
        /// </summary>
        public ProgressBar progressDown;
        public Button btnStopDown;
        public Button btnStopAll;
        private StatusStrip statusStripFile;
        public ToolStripStatusLabel txtStatus1;
        private Timer timerFirstList;

        protected override void Dispose(bool disposing)
        {
            // Here components is created in InitializeComponent, so this frees the image lists,
            // the menu and the timer with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The resource manager reads Form1's resources, so the menu items must keep the names
        /// under which Form1's resources hold their texts.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.components = new System.ComponentModel.Container();
            this.listView1 = new ListView();
            this.colName = new ColumnHeader();
            this.colDate = new ColumnHeader();
            this.colTime = new ColumnHeader();
            this.colRW = new ColumnHeader();
            this.colLength = new ColumnHeader();
            this.colLocal = new ColumnHeader();
            this.imagePreview = new ImageList(this.components);
            this.imageListDefault = new ImageList(this.components);
            this.cMenuFile = new ContextMenuStrip(this.components);
            this.menuRefreshList = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripMenuItem();
            this.menuLvPreview = new ToolStripMenuItem();
            this.menuLvDetail = new ToolStripMenuItem();
            this.menuFileOpen = new ToolStripMenuItem();
            this.menuFileDown = new ToolStripMenuItem();
            this.menuFileProtect = new ToolStripMenuItem();
            this.menuFileDelete = new ToolStripMenuItem();
            this.panelRight = new Panel();
            this.picThumb = new PictureBox();
            this.btnFileRefresh = new Button();
            this.panelDown = new Panel();
            this.progressDown = new ProgressBar();
            this.btnStopDown = new Button();
            this.btnStopAll = new Button();
            this.statusStripFile = new StatusStrip();
            this.txtStatus1 = new ToolStripStatusLabel();
            this.timerFirstList = new Timer(this.components);
            this.cMenuFile.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelDown.SuspendLayout();
            this.statusStripFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.colName, this.colDate, this.colTime, this.colRW, this.colLength, this.colLocal });
            this.listView1.ContextMenuStrip = this.cMenuFile;
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.LargeImageList = this.imagePreview;
            this.listView1.Name = "listView1";
            this.listView1.View = View.Details;
            this.listView1.MouseDoubleClick += new MouseEventHandler(this.btnDownLoad_Click);
            this.colName.Text = "Name";
            this.colName.Width = 110;
            this.colDate.Text = "Date";
            this.colDate.Width = 85;
            this.colTime.Text = "Time";
            this.colTime.Width = 70;
            this.colRW.Text = "RW";
            this.colRW.Width = 40;
            this.colLength.Text = "Length";
            this.colLength.Width = 75;
            this.colLocal.Text = "Local";
            this.colLocal.Width = 110;
            // 
            // imagePreview, imageListDefault (its one image: the blank placeholder thumbnail)
            // 
            this.imagePreview.ColorDepth = ColorDepth.Depth32Bit;
            this.imagePreview.ImageSize = new Size(96, 72);
            this.imageListDefault.ColorDepth = ColorDepth.Depth32Bit;
            this.imageListDefault.ImageSize = new Size(160, 120);
            Bitmap blank = new Bitmap(160, 120);
            using (Graphics g = Graphics.FromImage(blank))
            {
                g.Clear(Color.Gainsboro);
            }
            this.imageListDefault.Images.Add(blank);
            // 
            // cMenuFile: the items are named and worded as Form1's file menu, in Form1's resources
            // 
            this.cMenuFile.Items.AddRange(new ToolStripItem[] { this.menuRefreshList, this.toolStripMenuItem2, this.menuFileOpen, this.menuFileDown, this.menuFileProtect, this.menuFileDelete });
            this.cMenuFile.Name = "cMenuFile";
            this.menuRefreshList.Name = "menuRefreshList";
            resources.ApplyResources(this.menuRefreshList, "menuRefreshList");
            this.menuRefreshList.Click += new EventHandler(this.btnList_Click);
            this.toolStripMenuItem2.DropDownItems.AddRange(new ToolStripItem[] { this.menuLvPreview, this.menuLvDetail });
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.menuLvPreview.Name = "menuLvPreview";
            resources.ApplyResources(this.menuLvPreview, "menuLvPreview");
            this.menuLvPreview.Click += new EventHandler(this.menuLvPreview_Click);
            this.menuLvDetail.Checked = true;
            this.menuLvDetail.Name = "menuLvDetail";
            resources.ApplyResources(this.menuLvDetail, "menuLvDetail");
            this.menuLvDetail.Click += new EventHandler(this.menuLvDetail_Click);
            this.menuFileOpen.Name = "menuFileOpen";
            resources.ApplyResources(this.menuFileOpen, "menuFileOpen");
            this.menuFileOpen.Click += new EventHandler(this.btnOpenFile_Click);
            this.menuFileDown.Name = "menuFileDown";
            resources.ApplyResources(this.menuFileDown, "menuFileDown");
            this.menuFileDown.Click += new EventHandler(this.btnDownLoad_Click);
            this.menuFileProtect.Name = "menuFileProtect";
            resources.ApplyResources(this.menuFileProtect, "menuFileProtect");
            this.menuFileProtect.Click += new EventHandler(this.btnProtect_Click);
            this.menuFileDelete.Name = "menuFileDelete";
            resources.ApplyResources(this.menuFileDelete, "menuFileDelete");
            this.menuFileDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // panelRight: the details view's thumbnail and the refresh button
            // 
            this.panelRight.Controls.Add(this.picThumb);
            this.panelRight.Controls.Add(this.btnFileRefresh);
            this.panelRight.Dock = DockStyle.Right;
            this.panelRight.Name = "panelRight";
            this.panelRight.Width = 180;
            this.picThumb.BorderStyle = BorderStyle.FixedSingle;
            this.picThumb.Location = new Point(10, 10);
            this.picThumb.Name = "picThumb";
            this.picThumb.Size = new Size(162, 122);
            this.picThumb.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btnFileRefresh.Location = new Point(10, 145);
            this.btnFileRefresh.Name = "btnFileRefresh";
            this.btnFileRefresh.Size = new Size(162, 28);
            this.btnFileRefresh.Text = "Refresh";
            this.btnFileRefresh.Click += new EventHandler(this.btnList_Click);
            // 
            // panelDown: the download's progress and its stop buttons, shown while it runs
            // 
            this.panelDown.Controls.Add(this.progressDown);
            this.panelDown.Controls.Add(this.btnStopDown);
            this.panelDown.Controls.Add(this.btnStopAll);
            this.panelDown.Dock = DockStyle.Bottom;
            this.panelDown.Height = 36;
            this.panelDown.Name = "panelDown";
            this.progressDown.Location = new Point(8, 7);
            this.progressDown.Name = "progressDown";
            this.progressDown.Size = new Size(480, 22);
            this.progressDown.Visible = false;
            this.btnStopDown.Location = new Point(500, 4);
            this.btnStopDown.Name = "btnStopDown";
            this.btnStopDown.Size = new Size(90, 28);
            this.btnStopDown.Text = "Stop";
            this.btnStopDown.Visible = false;
            this.btnStopDown.Click += new EventHandler(this.btnStopDown_Click);
            this.btnStopAll.Location = new Point(596, 4);
            this.btnStopAll.Name = "btnStopAll";
            this.btnStopAll.Size = new Size(90, 28);
            this.btnStopAll.Text = "Stop all";
            this.btnStopAll.Visible = false;
            this.btnStopAll.Click += new EventHandler(this.btnStopAll_Click);
            // 
            // statusStripFile
            // 
            this.statusStripFile.Items.AddRange(new ToolStripItem[] { this.txtStatus1 });
            this.statusStripFile.Name = "statusStripFile";
            this.txtStatus1.Name = "txtStatus1";
            this.txtStatus1.Spring = true;
            this.txtStatus1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // timerFirstList
            // 
            this.timerFirstList.Interval = 100;
            this.timerFirstList.Tick += new EventHandler(this.timerFirstList_Tick);
            // 
            // FormFile
            // 
            this.ClientSize = new Size(700, 420);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelDown);
            this.Controls.Add(this.statusStripFile);
            this.Name = "FormFile";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.FormFile_Load);
            this.FormClosed += new FormClosedEventHandler(this.FormFile_FormClosed);
            this.cMenuFile.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelDown.ResumeLayout(false);
            this.statusStripFile.ResumeLayout(false);
            this.statusStripFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
