namespace _350Client {
	public partial class Form1 : System.Windows.Forms.Form {
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( Form1 ) );
			splitFirstPage = new System.Windows.Forms.SplitContainer();
			groupBox13 = new System.Windows.Forms.GroupBox();
			panel1 = new System.Windows.Forms.Panel();
			btnDelNV = new System.Windows.Forms.Button();
			btnAddSearch = new System.Windows.Forms.Button();
			btnAddNV = new System.Windows.Forms.Button();
			selVLCServer = new System.Windows.Forms.ListView();
			imageListWebCam = new System.Windows.Forms.ImageList( this.components );
			groupBox3 = new System.Windows.Forms.GroupBox();
			cbMute = new System.Windows.Forms.CheckBox();
			selEncode = new System.Windows.Forms.ComboBox();
			label3 = new System.Windows.Forms.Label();
			selNetway = new System.Windows.Forms.ComboBox();
			label2 = new System.Windows.Forms.Label();
			selBufferLen = new System.Windows.Forms.ComboBox();
			label1 = new System.Windows.Forms.Label();
			button1 = new System.Windows.Forms.Button();
			btnStop = new System.Windows.Forms.Button();
			btnPlay = new System.Windows.Forms.Button();
			selPanelDisplay = new System.Windows.Forms.ComboBox();
			cMenuFile = new System.Windows.Forms.ContextMenuStrip( this.components );
			cMOpenFile = new System.Windows.Forms.ToolStripMenuItem();
			cMDownFile = new System.Windows.Forms.ToolStripMenuItem();
			cMProtectFile = new System.Windows.Forms.ToolStripMenuItem();
			cMDeleteFile = new System.Windows.Forms.ToolStripMenuItem();
			imagePreview = new System.Windows.Forms.ImageList( this.components );
			imageList1 = new System.Windows.Forms.ImageList( this.components );
			cMenuDebug = new System.Windows.Forms.ContextMenuStrip( this.components );
			tMenuStopScroll = new System.Windows.Forms.ToolStripMenuItem();
			cMenuRemote = new System.Windows.Forms.ContextMenuStrip( this.components );
			cMenuRemoteOption = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			cMenuItemRemoteFile = new System.Windows.Forms.ToolStripMenuItem();
			cMenuItemRemoteControl = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			cMenuDel = new System.Windows.Forms.ToolStripMenuItem();
			statusStrip1 = new System.Windows.Forms.StatusStrip();
			txtStatus1 = new System.Windows.Forms.ToolStripStatusLabel();
			backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			downPathDialog = new System.Windows.Forms.FolderBrowserDialog();
			menuStrip1 = new System.Windows.Forms.MenuStrip();
			toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			menuLang = new System.Windows.Forms.ToolStripMenuItem();
			menuCHS = new System.Windows.Forms.ToolStripMenuItem();
			menuENU = new System.Windows.Forms.ToolStripMenuItem();
			menuExit = new System.Windows.Forms.ToolStripMenuItem();
			menuFiles = new System.Windows.Forms.ToolStripMenuItem();
			menuRefreshList = new System.Windows.Forms.ToolStripMenuItem();
			menuClearDownLog = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			menuLvPreview = new System.Windows.Forms.ToolStripMenuItem();
			menuLvDetail = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			menuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
			menuFileDown = new System.Windows.Forms.ToolStripMenuItem();
			menuFileProtect = new System.Windows.Forms.ToolStripMenuItem();
			menuFileDelete = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			menuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			menuRevSelect = new System.Windows.Forms.ToolStripMenuItem();
			menuAVIs = new System.Windows.Forms.ToolStripMenuItem();
			menuRefreshRc = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			menuChangeLog = new System.Windows.Forms.ToolStripMenuItem();
			tabControl1 = new System.Windows.Forms.TabControl();
			tabPage1 = new System.Windows.Forms.TabPage();
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			panel2 = new System.Windows.Forms.Panel();
			rbLayout1 = new System.Windows.Forms.RadioButton();
			rbLayout4 = new System.Windows.Forms.RadioButton();
			panelVLCControl = new System.Windows.Forms.Panel();
			timerRefresh = new System.Windows.Forms.Timer( this.components );
			timerDownload = new System.Windows.Forms.Timer( this.components );
			backSyncListImage = new System.ComponentModel.BackgroundWorker();
			timerPreview = new System.Windows.Forms.Timer( this.components );
			imageListDefault = new System.Windows.Forms.ImageList( this.components );
			timerRemoteSet = new System.Windows.Forms.Timer( this.components );
			timerRemoteGetAll = new System.Windows.Forms.Timer( this.components );
			timerSetRemote = new System.Windows.Forms.Timer( this.components );
			timerEmergencySet = new System.Windows.Forms.Timer( this.components );
			splitFirstPage.Panel1.SuspendLayout();
			splitFirstPage.Panel2.SuspendLayout();
			splitFirstPage.SuspendLayout();
			groupBox13.SuspendLayout();
			panel1.SuspendLayout();
			groupBox3.SuspendLayout();
			cMenuFile.SuspendLayout();
			cMenuDebug.SuspendLayout();
			cMenuRemote.SuspendLayout();
			statusStrip1.SuspendLayout();
			menuStrip1.SuspendLayout();
			tabControl1.SuspendLayout();
			tabPage1.SuspendLayout();
			panel2.SuspendLayout();
			panelVLCControl.SuspendLayout();
			SuspendLayout();
			// 
			// splitFirstPage
			// 
			this.splitFirstPage.AccessibleDescription = null;
			this.splitFirstPage.AccessibleName = null;
			resources.ApplyResources( this.splitFirstPage, "splitFirstPage" );
			this.splitFirstPage.BackgroundImage = null;
			this.splitFirstPage.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitFirstPage.Font = null;
			this.splitFirstPage.Name = "splitFirstPage";
			// 
			// splitFirstPage.Panel1
			// 
			this.splitFirstPage.Panel1.AccessibleDescription = null;
			this.splitFirstPage.Panel1.AccessibleName = null;
			resources.ApplyResources( this.splitFirstPage.Panel1, "splitFirstPage.Panel1" );
			this.splitFirstPage.Panel1.BackgroundImage = null;
			this.splitFirstPage.Panel1.Controls.Add( this.groupBox13 );
			this.splitFirstPage.Panel1.Font = null;
			// 
			// splitFirstPage.Panel2
			// 
			this.splitFirstPage.Panel2.AccessibleDescription = null;
			this.splitFirstPage.Panel2.AccessibleName = null;
			resources.ApplyResources( this.splitFirstPage.Panel2, "splitFirstPage.Panel2" );
			this.splitFirstPage.Panel2.BackgroundImage = null;
			this.splitFirstPage.Panel2.Controls.Add( this.groupBox3 );
			this.splitFirstPage.Panel2.Font = null;
			// 
			// groupBox13
			// 
			this.groupBox13.AccessibleDescription = null;
			this.groupBox13.AccessibleName = null;
			resources.ApplyResources( this.groupBox13, "groupBox13" );
			this.groupBox13.BackgroundImage = null;
			this.groupBox13.Controls.Add( this.panel1 );
			this.groupBox13.Controls.Add( this.selVLCServer );
			this.groupBox13.Font = null;
			this.groupBox13.Name = "groupBox13";
			this.groupBox13.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources( this.panel1, "panel1" );
			this.panel1.BackgroundImage = null;
			this.panel1.Controls.Add( this.btnDelNV );
			this.panel1.Controls.Add( this.btnAddSearch );
			this.panel1.Controls.Add( this.btnAddNV );
			this.panel1.Font = null;
			this.panel1.Name = "panel1";
			// 
			// btnDelNV
			// 
			this.btnDelNV.AccessibleDescription = null;
			this.btnDelNV.AccessibleName = null;
			resources.ApplyResources( this.btnDelNV, "btnDelNV" );
			this.btnDelNV.BackgroundImage = null;
			this.btnDelNV.Font = null;
			this.btnDelNV.Name = "btnDelNV";
			this.btnDelNV.UseVisualStyleBackColor = true;
			this.btnDelNV.Click += new System.EventHandler( btnDelNV_Click );
			// 
			// btnAddSearch
			// 
			this.btnAddSearch.AccessibleDescription = null;
			this.btnAddSearch.AccessibleName = null;
			resources.ApplyResources( this.btnAddSearch, "btnAddSearch" );
			this.btnAddSearch.BackgroundImage = null;
			this.btnAddSearch.Font = null;
			this.btnAddSearch.Name = "btnAddSearch";
			this.btnAddSearch.UseVisualStyleBackColor = true;
			this.btnAddSearch.Click += new System.EventHandler( btnAddSearch_Click );
			// 
			// btnAddNV
			// 
			this.btnAddNV.AccessibleDescription = null;
			this.btnAddNV.AccessibleName = null;
			resources.ApplyResources( this.btnAddNV, "btnAddNV" );
			this.btnAddNV.BackgroundImage = null;
			this.btnAddNV.Font = null;
			this.btnAddNV.Name = "btnAddNV";
			this.btnAddNV.UseVisualStyleBackColor = true;
			this.btnAddNV.Click += new System.EventHandler( btnAddNV_Click );
			// 
			// selVLCServer
			// 
			this.selVLCServer.AccessibleDescription = null;
			this.selVLCServer.AccessibleName = null;
			resources.ApplyResources( this.selVLCServer, "selVLCServer" );
			this.selVLCServer.BackgroundImage = null;
			this.selVLCServer.Font = null;
			this.selVLCServer.HideSelection = false;
			this.selVLCServer.LargeImageList = this.imageListWebCam;
			this.selVLCServer.MultiSelect = false;
			this.selVLCServer.Name = "selVLCServer";
			this.selVLCServer.ShowItemToolTips = true;
			this.selVLCServer.UseCompatibleStateImageBehavior = false;
			this.selVLCServer.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( selVLCServer_MouseDoubleClick );
			this.selVLCServer.MouseClick += new System.Windows.Forms.MouseEventHandler( selVLCServer_MouseClick );
			// 
			// imageListWebCam
			// 
			this.imageListWebCam.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageListWebCam.ImageStream" ) ) );
			this.imageListWebCam.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListWebCam.Images.SetKeyName( 0, "webcam.png" );
			// 
			// groupBox3
			// 
			this.groupBox3.AccessibleDescription = null;
			this.groupBox3.AccessibleName = null;
			resources.ApplyResources( this.groupBox3, "groupBox3" );
			this.groupBox3.BackgroundImage = null;
			this.groupBox3.Controls.Add( this.cbMute );
			this.groupBox3.Controls.Add( this.selEncode );
			this.groupBox3.Controls.Add( this.label3 );
			this.groupBox3.Controls.Add( this.selNetway );
			this.groupBox3.Controls.Add( this.label2 );
			this.groupBox3.Controls.Add( this.selBufferLen );
			this.groupBox3.Controls.Add( this.label1 );
			this.groupBox3.Controls.Add( this.button1 );
			this.groupBox3.Controls.Add( this.btnStop );
			this.groupBox3.Controls.Add( this.btnPlay );
			this.groupBox3.Controls.Add( this.selPanelDisplay );
			this.groupBox3.Font = null;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// cbMute
			// 
			this.cbMute.AccessibleDescription = null;
			this.cbMute.AccessibleName = null;
			resources.ApplyResources( this.cbMute, "cbMute" );
			this.cbMute.BackgroundImage = null;
			this.cbMute.Font = null;
			this.cbMute.Name = "cbMute";
			this.cbMute.UseVisualStyleBackColor = true;
			this.cbMute.CheckedChanged += new System.EventHandler( cbMute_CheckedChanged );
			// 
			// selEncode
			// 
			this.selEncode.AccessibleDescription = null;
			this.selEncode.AccessibleName = null;
			resources.ApplyResources( this.selEncode, "selEncode" );
			this.selEncode.BackgroundImage = null;
			this.selEncode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.selEncode.Font = null;
			this.selEncode.FormattingEnabled = true;
			this.selEncode.Items.AddRange( new object[] {
            resources.GetString("selEncode.Items"),
            resources.GetString("selEncode.Items1")} );
			this.selEncode.Name = "selEncode";
			// 
			// label3
			// 
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			resources.ApplyResources( this.label3, "label3" );
			this.label3.Font = null;
			this.label3.Name = "label3";
			// 
			// selNetway
			// 
			this.selNetway.AccessibleDescription = null;
			this.selNetway.AccessibleName = null;
			resources.ApplyResources( this.selNetway, "selNetway" );
			this.selNetway.BackgroundImage = null;
			this.selNetway.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.selNetway.Font = null;
			this.selNetway.FormattingEnabled = true;
			this.selNetway.Items.AddRange( new object[] {
            resources.GetString("selNetway.Items"),
            resources.GetString("selNetway.Items1")} );
			this.selNetway.Name = "selNetway";
			this.selNetway.SelectedIndexChanged += new System.EventHandler( selNetway_SelectedIndexChanged );
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources( this.label2, "label2" );
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// selBufferLen
			// 
			this.selBufferLen.AccessibleDescription = null;
			this.selBufferLen.AccessibleName = null;
			resources.ApplyResources( this.selBufferLen, "selBufferLen" );
			this.selBufferLen.BackgroundImage = null;
			this.selBufferLen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.selBufferLen.Font = null;
			this.selBufferLen.FormattingEnabled = true;
			this.selBufferLen.Items.AddRange( new object[] {
            resources.GetString("selBufferLen.Items"),
            resources.GetString("selBufferLen.Items1"),
            resources.GetString("selBufferLen.Items2"),
            resources.GetString("selBufferLen.Items3"),
            resources.GetString("selBufferLen.Items4"),
            resources.GetString("selBufferLen.Items5"),
            resources.GetString("selBufferLen.Items6"),
            resources.GetString("selBufferLen.Items7"),
            resources.GetString("selBufferLen.Items8"),
            resources.GetString("selBufferLen.Items9")} );
			this.selBufferLen.Name = "selBufferLen";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources( this.label1, "label1" );
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// button1
			// 
			this.button1.AccessibleDescription = null;
			this.button1.AccessibleName = null;
			resources.ApplyResources( this.button1, "button1" );
			this.button1.BackgroundImage = null;
			this.button1.Font = null;
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler( menuAVIOpen_Click );
			// 
			// btnStop
			// 
			this.btnStop.AccessibleDescription = null;
			this.btnStop.AccessibleName = null;
			resources.ApplyResources( this.btnStop, "btnStop" );
			this.btnStop.BackgroundImage = null;
			this.btnStop.Font = null;
			this.btnStop.Name = "btnStop";
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.Click += new System.EventHandler( btnStop_Click );
			// 
			// btnPlay
			// 
			this.btnPlay.AccessibleDescription = null;
			this.btnPlay.AccessibleName = null;
			resources.ApplyResources( this.btnPlay, "btnPlay" );
			this.btnPlay.BackgroundImage = null;
			this.btnPlay.Font = null;
			this.btnPlay.Name = "btnPlay";
			this.btnPlay.UseVisualStyleBackColor = true;
			this.btnPlay.Click += new System.EventHandler( btnPlay_Click );
			// 
			// selPanelDisplay
			// 
			this.selPanelDisplay.AccessibleDescription = null;
			this.selPanelDisplay.AccessibleName = null;
			resources.ApplyResources( this.selPanelDisplay, "selPanelDisplay" );
			this.selPanelDisplay.BackgroundImage = null;
			this.selPanelDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.selPanelDisplay.Font = null;
			this.selPanelDisplay.FormattingEnabled = true;
			this.selPanelDisplay.Items.AddRange( new object[] {
            resources.GetString("selPanelDisplay.Items"),
            resources.GetString("selPanelDisplay.Items1"),
            resources.GetString("selPanelDisplay.Items2"),
            resources.GetString("selPanelDisplay.Items3")} );
			this.selPanelDisplay.Name = "selPanelDisplay";
			this.selPanelDisplay.SelectedIndexChanged += new System.EventHandler( selPanelDisplay_SelectedIndexChanged );
			// 
			// cMenuFile
			// 
			this.cMenuFile.AccessibleDescription = null;
			this.cMenuFile.AccessibleName = null;
			resources.ApplyResources( this.cMenuFile, "cMenuFile" );
			this.cMenuFile.BackgroundImage = null;
			this.cMenuFile.Font = null;
			this.cMenuFile.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.cMOpenFile,
            this.cMDownFile,
            this.cMProtectFile,
            this.cMDeleteFile} );
			this.cMenuFile.Name = "cMenuFile";
			// 
			// cMOpenFile
			// 
			this.cMOpenFile.AccessibleDescription = null;
			this.cMOpenFile.AccessibleName = null;
			resources.ApplyResources( this.cMOpenFile, "cMOpenFile" );
			this.cMOpenFile.BackgroundImage = null;
			this.cMOpenFile.Name = "cMOpenFile";
			this.cMOpenFile.ShortcutKeyDisplayString = null;
			this.cMOpenFile.Click += new System.EventHandler( btnOpenFile_Click );
			// 
			// cMDownFile
			// 
			this.cMDownFile.AccessibleDescription = null;
			this.cMDownFile.AccessibleName = null;
			resources.ApplyResources( this.cMDownFile, "cMDownFile" );
			this.cMDownFile.BackgroundImage = null;
			this.cMDownFile.Name = "cMDownFile";
			this.cMDownFile.ShortcutKeyDisplayString = null;
			this.cMDownFile.Click += new System.EventHandler( btnDownLoad_Click );
			// 
			// cMProtectFile
			// 
			this.cMProtectFile.AccessibleDescription = null;
			this.cMProtectFile.AccessibleName = null;
			resources.ApplyResources( this.cMProtectFile, "cMProtectFile" );
			this.cMProtectFile.BackgroundImage = null;
			this.cMProtectFile.Name = "cMProtectFile";
			this.cMProtectFile.ShortcutKeyDisplayString = null;
			this.cMProtectFile.Click += new System.EventHandler( btnProtect_Click );
			// 
			// cMDeleteFile
			// 
			this.cMDeleteFile.AccessibleDescription = null;
			this.cMDeleteFile.AccessibleName = null;
			resources.ApplyResources( this.cMDeleteFile, "cMDeleteFile" );
			this.cMDeleteFile.BackgroundImage = null;
			this.cMDeleteFile.Name = "cMDeleteFile";
			this.cMDeleteFile.ShortcutKeyDisplayString = null;
			this.cMDeleteFile.Click += new System.EventHandler( btnDelete_Click );
			// 
			// imagePreview
			// 
			this.imagePreview.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources( this.imagePreview, "imagePreview" );
			this.imagePreview.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources( this.imageList1, "imageList1" );
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cMenuDebug
			// 
			this.cMenuDebug.AccessibleDescription = null;
			this.cMenuDebug.AccessibleName = null;
			resources.ApplyResources( this.cMenuDebug, "cMenuDebug" );
			this.cMenuDebug.BackgroundImage = null;
			this.cMenuDebug.Font = null;
			this.cMenuDebug.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.tMenuStopScroll} );
			this.cMenuDebug.Name = "cMenuDebug";
			// 
			// tMenuStopScroll
			// 
			this.tMenuStopScroll.AccessibleDescription = null;
			this.tMenuStopScroll.AccessibleName = null;
			resources.ApplyResources( this.tMenuStopScroll, "tMenuStopScroll" );
			this.tMenuStopScroll.BackgroundImage = null;
			this.tMenuStopScroll.Name = "tMenuStopScroll";
			this.tMenuStopScroll.ShortcutKeyDisplayString = null;
			this.tMenuStopScroll.Click += new System.EventHandler( tMenuStopScroll_Click );
			// 
			// cMenuRemote
			// 
			this.cMenuRemote.AccessibleDescription = null;
			this.cMenuRemote.AccessibleName = null;
			resources.ApplyResources( this.cMenuRemote, "cMenuRemote" );
			this.cMenuRemote.BackgroundImage = null;
			this.cMenuRemote.Font = null;
			this.cMenuRemote.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.cMenuRemoteOption,
            this.toolStripSeparator4,
            this.cMenuItemRemoteFile,
            this.cMenuItemRemoteControl,
            this.toolStripSeparator3,
            this.cMenuDel} );
			this.cMenuRemote.Name = "cMenuFile";
			// 
			// cMenuRemoteOption
			// 
			this.cMenuRemoteOption.AccessibleDescription = null;
			this.cMenuRemoteOption.AccessibleName = null;
			resources.ApplyResources( this.cMenuRemoteOption, "cMenuRemoteOption" );
			this.cMenuRemoteOption.BackgroundImage = null;
			this.cMenuRemoteOption.Name = "cMenuRemoteOption";
			this.cMenuRemoteOption.ShortcutKeyDisplayString = null;
			this.cMenuRemoteOption.Click += new System.EventHandler( cMenuItemRemoteOption_Click );
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.AccessibleDescription = null;
			this.toolStripSeparator4.AccessibleName = null;
			resources.ApplyResources( this.toolStripSeparator4, "toolStripSeparator4" );
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			// 
			// cMenuItemRemoteFile
			// 
			this.cMenuItemRemoteFile.AccessibleDescription = null;
			this.cMenuItemRemoteFile.AccessibleName = null;
			resources.ApplyResources( this.cMenuItemRemoteFile, "cMenuItemRemoteFile" );
			this.cMenuItemRemoteFile.BackgroundImage = null;
			this.cMenuItemRemoteFile.Name = "cMenuItemRemoteFile";
			this.cMenuItemRemoteFile.ShortcutKeyDisplayString = null;
			this.cMenuItemRemoteFile.Click += new System.EventHandler( cMenuItemRemoteFile_Click );
			// 
			// cMenuItemRemoteControl
			// 
			this.cMenuItemRemoteControl.AccessibleDescription = null;
			this.cMenuItemRemoteControl.AccessibleName = null;
			resources.ApplyResources( this.cMenuItemRemoteControl, "cMenuItemRemoteControl" );
			this.cMenuItemRemoteControl.BackgroundImage = null;
			this.cMenuItemRemoteControl.Name = "cMenuItemRemoteControl";
			this.cMenuItemRemoteControl.ShortcutKeyDisplayString = null;
			this.cMenuItemRemoteControl.Click += new System.EventHandler( cMenuItemRemoteControl_Click );
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.AccessibleDescription = null;
			this.toolStripSeparator3.AccessibleName = null;
			resources.ApplyResources( this.toolStripSeparator3, "toolStripSeparator3" );
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			// 
			// cMenuDel
			// 
			this.cMenuDel.AccessibleDescription = null;
			this.cMenuDel.AccessibleName = null;
			resources.ApplyResources( this.cMenuDel, "cMenuDel" );
			this.cMenuDel.BackgroundImage = null;
			this.cMenuDel.Name = "cMenuDel";
			this.cMenuDel.ShortcutKeyDisplayString = null;
			this.cMenuDel.Click += new System.EventHandler( cMenuDel_Click );
			// 
			// statusStrip1
			// 
			this.statusStrip1.AccessibleDescription = null;
			this.statusStrip1.AccessibleName = null;
			resources.ApplyResources( this.statusStrip1, "statusStrip1" );
			this.statusStrip1.BackgroundImage = null;
			this.statusStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.txtStatus1} );
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.SizingGrip = false;
			// 
			// txtStatus1
			// 
			this.txtStatus1.AccessibleDescription = null;
			this.txtStatus1.AccessibleName = null;
			resources.ApplyResources( this.txtStatus1, "txtStatus1" );
			this.txtStatus1.BackgroundImage = null;
			this.txtStatus1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.txtStatus1.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			this.txtStatus1.ForeColor = System.Drawing.Color.OrangeRed;
			this.txtStatus1.Name = "txtStatus1";
			this.txtStatus1.TextChanged += new System.EventHandler( txtStatus1_TextChanged );
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerSupportsCancellation = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler( backgroundWorker1_DoWork );
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler( backgroundWorker1_RunWorkerCompleted );
			// 
			// downPathDialog
			// 
			resources.ApplyResources( this.downPathDialog, "downPathDialog" );
			// 
			// menuStrip1
			// 
			this.menuStrip1.AccessibleDescription = null;
			this.menuStrip1.AccessibleName = null;
			resources.ApplyResources( this.menuStrip1, "menuStrip1" );
			this.menuStrip1.BackgroundImage = null;
			this.menuStrip1.Font = null;
			this.menuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.menuFiles,
            this.menuAVIs,
            this.toolStripMenuItem3} );
			this.menuStrip1.Name = "menuStrip1";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.AccessibleDescription = null;
			this.toolStripMenuItem1.AccessibleName = null;
			resources.ApplyResources( this.toolStripMenuItem1, "toolStripMenuItem1" );
			this.toolStripMenuItem1.BackgroundImage = null;
			this.toolStripMenuItem1.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.menuLang,
            this.menuExit} );
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.ShortcutKeyDisplayString = null;
			// 
			// menuLang
			// 
			this.menuLang.AccessibleDescription = null;
			this.menuLang.AccessibleName = null;
			resources.ApplyResources( this.menuLang, "menuLang" );
			this.menuLang.BackgroundImage = null;
			this.menuLang.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.menuCHS,
            this.menuENU} );
			this.menuLang.Name = "menuLang";
			this.menuLang.ShortcutKeyDisplayString = null;
			// 
			// menuCHS
			// 
			this.menuCHS.AccessibleDescription = null;
			this.menuCHS.AccessibleName = null;
			resources.ApplyResources( this.menuCHS, "menuCHS" );
			this.menuCHS.BackgroundImage = null;
			this.menuCHS.Name = "menuCHS";
			this.menuCHS.ShortcutKeyDisplayString = null;
			this.menuCHS.Click += new System.EventHandler( menuCHS_Click );
			// 
			// menuENU
			// 
			this.menuENU.AccessibleDescription = null;
			this.menuENU.AccessibleName = null;
			resources.ApplyResources( this.menuENU, "menuENU" );
			this.menuENU.BackgroundImage = null;
			this.menuENU.Name = "menuENU";
			this.menuENU.ShortcutKeyDisplayString = null;
			this.menuENU.Click += new System.EventHandler( menuENU_Click );
			// 
			// menuExit
			// 
			this.menuExit.AccessibleDescription = null;
			this.menuExit.AccessibleName = null;
			resources.ApplyResources( this.menuExit, "menuExit" );
			this.menuExit.BackgroundImage = null;
			this.menuExit.Name = "menuExit";
			this.menuExit.ShortcutKeyDisplayString = null;
			this.menuExit.Click += new System.EventHandler( menuExit_Click );
			// 
			// menuFiles
			// 
			this.menuFiles.AccessibleDescription = null;
			this.menuFiles.AccessibleName = null;
			resources.ApplyResources( this.menuFiles, "menuFiles" );
			this.menuFiles.BackgroundImage = null;
			this.menuFiles.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.menuRefreshList,
            this.menuClearDownLog,
            this.toolStripMenuItem2,
            this.toolStripSeparator1,
            this.menuFileOpen,
            this.menuFileDown,
            this.menuFileProtect,
            this.menuFileDelete,
            this.toolStripSeparator2,
            this.menuSelectAll,
            this.menuRevSelect} );
			this.menuFiles.Name = "menuFiles";
			this.menuFiles.ShortcutKeyDisplayString = null;
			// 
			// menuRefreshList
			// 
			this.menuRefreshList.AccessibleDescription = null;
			this.menuRefreshList.AccessibleName = null;
			resources.ApplyResources( this.menuRefreshList, "menuRefreshList" );
			this.menuRefreshList.BackgroundImage = null;
			this.menuRefreshList.Name = "menuRefreshList";
			this.menuRefreshList.ShortcutKeyDisplayString = null;
			this.menuRefreshList.Click += new System.EventHandler( btnList_Click );
			// 
			// menuClearDownLog
			// 
			this.menuClearDownLog.AccessibleDescription = null;
			this.menuClearDownLog.AccessibleName = null;
			resources.ApplyResources( this.menuClearDownLog, "menuClearDownLog" );
			this.menuClearDownLog.BackgroundImage = null;
			this.menuClearDownLog.Name = "menuClearDownLog";
			this.menuClearDownLog.ShortcutKeyDisplayString = null;
			this.menuClearDownLog.Click += new System.EventHandler( menuClearDownLog_Click );
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.AccessibleDescription = null;
			this.toolStripMenuItem2.AccessibleName = null;
			resources.ApplyResources( this.toolStripMenuItem2, "toolStripMenuItem2" );
			this.toolStripMenuItem2.BackgroundImage = null;
			this.toolStripMenuItem2.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.menuLvPreview,
            this.menuLvDetail} );
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.ShortcutKeyDisplayString = null;
			// 
			// menuLvPreview
			// 
			this.menuLvPreview.AccessibleDescription = null;
			this.menuLvPreview.AccessibleName = null;
			resources.ApplyResources( this.menuLvPreview, "menuLvPreview" );
			this.menuLvPreview.BackgroundImage = null;
			this.menuLvPreview.Name = "menuLvPreview";
			this.menuLvPreview.ShortcutKeyDisplayString = null;
			// 
			// menuLvDetail
			// 
			this.menuLvDetail.AccessibleDescription = null;
			this.menuLvDetail.AccessibleName = null;
			resources.ApplyResources( this.menuLvDetail, "menuLvDetail" );
			this.menuLvDetail.BackgroundImage = null;
			this.menuLvDetail.Checked = true;
			this.menuLvDetail.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuLvDetail.Name = "menuLvDetail";
			this.menuLvDetail.ShortcutKeyDisplayString = null;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.AccessibleDescription = null;
			this.toolStripSeparator1.AccessibleName = null;
			resources.ApplyResources( this.toolStripSeparator1, "toolStripSeparator1" );
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// menuFileOpen
			// 
			this.menuFileOpen.AccessibleDescription = null;
			this.menuFileOpen.AccessibleName = null;
			resources.ApplyResources( this.menuFileOpen, "menuFileOpen" );
			this.menuFileOpen.BackgroundImage = null;
			this.menuFileOpen.Name = "menuFileOpen";
			this.menuFileOpen.ShortcutKeyDisplayString = null;
			this.menuFileOpen.Click += new System.EventHandler( btnOpenFile_Click );
			// 
			// menuFileDown
			// 
			this.menuFileDown.AccessibleDescription = null;
			this.menuFileDown.AccessibleName = null;
			resources.ApplyResources( this.menuFileDown, "menuFileDown" );
			this.menuFileDown.BackgroundImage = null;
			this.menuFileDown.Name = "menuFileDown";
			this.menuFileDown.ShortcutKeyDisplayString = null;
			this.menuFileDown.Click += new System.EventHandler( btnDownLoad_Click );
			// 
			// menuFileProtect
			// 
			this.menuFileProtect.AccessibleDescription = null;
			this.menuFileProtect.AccessibleName = null;
			resources.ApplyResources( this.menuFileProtect, "menuFileProtect" );
			this.menuFileProtect.BackgroundImage = null;
			this.menuFileProtect.Name = "menuFileProtect";
			this.menuFileProtect.ShortcutKeyDisplayString = null;
			this.menuFileProtect.Click += new System.EventHandler( btnProtect_Click );
			// 
			// menuFileDelete
			// 
			this.menuFileDelete.AccessibleDescription = null;
			this.menuFileDelete.AccessibleName = null;
			resources.ApplyResources( this.menuFileDelete, "menuFileDelete" );
			this.menuFileDelete.BackgroundImage = null;
			this.menuFileDelete.Name = "menuFileDelete";
			this.menuFileDelete.ShortcutKeyDisplayString = null;
			this.menuFileDelete.Click += new System.EventHandler( btnDelete_Click );
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.AccessibleDescription = null;
			this.toolStripSeparator2.AccessibleName = null;
			resources.ApplyResources( this.toolStripSeparator2, "toolStripSeparator2" );
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			// 
			// menuSelectAll
			// 
			this.menuSelectAll.AccessibleDescription = null;
			this.menuSelectAll.AccessibleName = null;
			resources.ApplyResources( this.menuSelectAll, "menuSelectAll" );
			this.menuSelectAll.BackgroundImage = null;
			this.menuSelectAll.Name = "menuSelectAll";
			this.menuSelectAll.ShortcutKeyDisplayString = null;
			// 
			// menuRevSelect
			// 
			this.menuRevSelect.AccessibleDescription = null;
			this.menuRevSelect.AccessibleName = null;
			resources.ApplyResources( this.menuRevSelect, "menuRevSelect" );
			this.menuRevSelect.BackgroundImage = null;
			this.menuRevSelect.Name = "menuRevSelect";
			this.menuRevSelect.ShortcutKeyDisplayString = null;
			// 
			// menuAVIs
			// 
			this.menuAVIs.AccessibleDescription = null;
			this.menuAVIs.AccessibleName = null;
			resources.ApplyResources( this.menuAVIs, "menuAVIs" );
			this.menuAVIs.BackgroundImage = null;
			this.menuAVIs.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.menuRefreshRc} );
			this.menuAVIs.Name = "menuAVIs";
			this.menuAVIs.ShortcutKeyDisplayString = null;
			// 
			// menuRefreshRc
			// 
			this.menuRefreshRc.AccessibleDescription = null;
			this.menuRefreshRc.AccessibleName = null;
			resources.ApplyResources( this.menuRefreshRc, "menuRefreshRc" );
			this.menuRefreshRc.BackgroundImage = null;
			this.menuRefreshRc.Name = "menuRefreshRc";
			this.menuRefreshRc.ShortcutKeyDisplayString = null;
			this.menuRefreshRc.Click += new System.EventHandler( menuRefreshRc_Click );
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.AccessibleDescription = null;
			this.toolStripMenuItem3.AccessibleName = null;
			resources.ApplyResources( this.toolStripMenuItem3, "toolStripMenuItem3" );
			this.toolStripMenuItem3.BackgroundImage = null;
			this.toolStripMenuItem3.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.menuChangeLog} );
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.ShortcutKeyDisplayString = null;
			// 
			// menuChangeLog
			// 
			this.menuChangeLog.AccessibleDescription = null;
			this.menuChangeLog.AccessibleName = null;
			resources.ApplyResources( this.menuChangeLog, "menuChangeLog" );
			this.menuChangeLog.BackgroundImage = null;
			this.menuChangeLog.Name = "menuChangeLog";
			this.menuChangeLog.ShortcutKeyDisplayString = null;
			this.menuChangeLog.Click += new System.EventHandler( menuChangeLog_Click );
			// 
			// tabControl1
			// 
			this.tabControl1.AccessibleDescription = null;
			this.tabControl1.AccessibleName = null;
			resources.ApplyResources( this.tabControl1, "tabControl1" );
			this.tabControl1.BackgroundImage = null;
			this.tabControl1.Controls.Add( this.tabPage1 );
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler( tabControl1_SelectedIndexChanged );
			// 
			// tabPage1
			// 
			this.tabPage1.AccessibleDescription = null;
			this.tabPage1.AccessibleName = null;
			resources.ApplyResources( this.tabPage1, "tabPage1" );
			this.tabPage1.BackgroundImage = null;
			this.tabPage1.Controls.Add( this.tableLayoutPanel1 );
			this.tabPage1.Controls.Add( this.panel2 );
			this.tabPage1.Controls.Add( this.panelVLCControl );
			this.tabPage1.Font = null;
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AccessibleDescription = null;
			this.tableLayoutPanel1.AccessibleName = null;
			resources.ApplyResources( this.tableLayoutPanel1, "tableLayoutPanel1" );
			this.tableLayoutPanel1.BackgroundImage = null;
			this.tableLayoutPanel1.Font = null;
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel2
			// 
			this.panel2.AccessibleDescription = null;
			this.panel2.AccessibleName = null;
			resources.ApplyResources( this.panel2, "panel2" );
			this.panel2.BackgroundImage = null;
			this.panel2.Controls.Add( this.rbLayout1 );
			this.panel2.Controls.Add( this.rbLayout4 );
			this.panel2.Font = null;
			this.panel2.Name = "panel2";
			// 
			// rbLayout1
			// 
			this.rbLayout1.AccessibleDescription = null;
			this.rbLayout1.AccessibleName = null;
			resources.ApplyResources( this.rbLayout1, "rbLayout1" );
			this.rbLayout1.BackgroundImage = null;
			this.rbLayout1.Checked = true;
			this.rbLayout1.FlatAppearance.BorderColor = System.Drawing.Color.Yellow;
			this.rbLayout1.Font = null;
			this.rbLayout1.Name = "rbLayout1";
			this.rbLayout1.TabStop = true;
			this.rbLayout1.UseVisualStyleBackColor = true;
			this.rbLayout1.CheckedChanged += new System.EventHandler( rbLayout1_CheckedChanged );
			// 
			// rbLayout4
			// 
			this.rbLayout4.AccessibleDescription = null;
			this.rbLayout4.AccessibleName = null;
			resources.ApplyResources( this.rbLayout4, "rbLayout4" );
			this.rbLayout4.BackgroundImage = null;
			this.rbLayout4.FlatAppearance.BorderColor = System.Drawing.Color.Yellow;
			this.rbLayout4.Font = null;
			this.rbLayout4.Name = "rbLayout4";
			this.rbLayout4.UseVisualStyleBackColor = true;
			this.rbLayout4.CheckedChanged += new System.EventHandler( rbLayout4_CheckedChanged );
			// 
			// panelVLCControl
			// 
			this.panelVLCControl.AccessibleDescription = null;
			this.panelVLCControl.AccessibleName = null;
			resources.ApplyResources( this.panelVLCControl, "panelVLCControl" );
			this.panelVLCControl.BackgroundImage = null;
			this.panelVLCControl.Controls.Add( this.splitFirstPage );
			this.panelVLCControl.Font = null;
			this.panelVLCControl.Name = "panelVLCControl";
			// 
			// timerRefresh
			// 
			this.timerRefresh.Enabled = true;
			this.timerRefresh.Interval = 2000;
			this.timerRefresh.Tick += new System.EventHandler( timerRefresh_Tick );
			// 
			// timerDownload
			// 
			this.timerDownload.Tick += new System.EventHandler( timerDownload_Tick );
			// 
			// timerPreview
			// 
			this.timerPreview.Interval = 1000;
			this.timerPreview.Tick += new System.EventHandler( timerPreview_Tick );
			// 
			// imageListDefault
			// 
			this.imageListDefault.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageListDefault.ImageStream" ) ) );
			this.imageListDefault.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListDefault.Images.SetKeyName( 0, "nothumb.jpg" );
			// 
			// timerRemoteSet
			// 
			this.timerRemoteSet.Tick += new System.EventHandler( timerRemoteSet_Tick );
			// 
			// timerRemoteGetAll
			// 
			this.timerRemoteGetAll.Tick += new System.EventHandler( timerRemoteGetAll_Tick );
			// 
			// timerSetRemote
			// 
			this.timerSetRemote.Interval = 300;
			this.timerSetRemote.Tick += new System.EventHandler( timerSetRemote_Tick );
			// 
			// timerEmergencySet
			// 
			this.timerEmergencySet.Tick += new System.EventHandler( EmergencySet_Tick );
			// 
			// Form1
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add( this.tabControl1 );
			this.Controls.Add( this.statusStrip1 );
			this.Controls.Add( this.menuStrip1 );
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "Form1";
			this.Load += new System.EventHandler( this.Form1_Load );
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.Form1_FormClosing );
			this.splitFirstPage.Panel1.ResumeLayout( false );
			this.splitFirstPage.Panel2.ResumeLayout( false );
			this.splitFirstPage.ResumeLayout( false );
			this.groupBox13.ResumeLayout( false );
			this.panel1.ResumeLayout( false );
			this.groupBox3.ResumeLayout( false );
			this.groupBox3.PerformLayout();
			this.cMenuFile.ResumeLayout( false );
			this.cMenuDebug.ResumeLayout( false );
			this.cMenuRemote.ResumeLayout( false );
			this.statusStrip1.ResumeLayout( false );
			this.statusStrip1.PerformLayout();
			this.menuStrip1.ResumeLayout( false );
			this.menuStrip1.PerformLayout();
			this.tabControl1.ResumeLayout( false );
			this.tabPage1.ResumeLayout( false );
			this.panel2.ResumeLayout( false );
			this.panelVLCControl.ResumeLayout( false );
			this.ResumeLayout( false );
			this.PerformLayout();

		}
	}
}
