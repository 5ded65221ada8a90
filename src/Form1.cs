/*
 * Runs the main window of a webcam client: it keeps a camera list, lays out one or four video
 * cells, and drives a selected camera over a TCP control link that uses a binary protocol with a
 * 4-byte header. On load it starts the P2P and AV native libraries through P/Invoke and launches
 * the video and audio receive threads. LinkWebcam opens the socket, may send an authorization or
 * root request, and starts backgroundWorker1. That worker reads one framed reply into totalBytes
 * and, according to curStatus, turns it into a short token in g_res for the completion logic.
 * Because curStatus picks the parser, callers must set it before starting the worker; DeLinkWebcam
 * returns everything to ST_IDLE.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using Microsoft.DirectX.DirectSound;

namespace _350Client
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Native P2P layer entry points from IOTCAPIs.dll: initialize and shut down the layer,
        /// connect to a device by UID, query a session and close it. Their Int32 results are
        /// compared against IOTC.IOTC_ER_NoERROR.
        /// </summary>
        [DllImport("IOTCAPIs.dll")]
        static extern Int32 IOTC_Initialize(ushort nUDPPort, string szP2PHostNamePrimary, string szP2PHostNameSecondary, string szP2PHostNameThird, string szP2PHostNameFourth);

        [DllImport("IOTCAPIs.dll")]
        static extern Int32 IOTC_DeInitialize();

        [DllImport("IOTCAPIs.dll")]
        static extern Int32 IOTC_Connect_ByUID(string szUID);

        [DllImport("IOTCAPIs.dll")]
        static extern Int32 IOTC_Session_Check(Int32 nIOTCSessionID, ref IOTC.st_SInfo psSessionInfo);

        [DllImport("IOTCAPIs.dll")]
        static extern void IOTC_Session_Close(Int32 nIOTCSessionID);

        /// <summary>
        /// avInitialize takes the maximum number of AV channels the client may open; Form1_Load
        /// passes 8.
        /// </summary>
        [DllImport("AVApis.dll")]
        static extern Int32 avInitialize(int nMaxChannelNum);

        [DllImport("AVApis.dll")]
        static extern Int32 avDeInitialize();

        /// <summary>
        /// avClientStart opens an AV channel on an existing IOTC session with a view account and
        /// password and reports the service type back through pnServType.
        /// </summary>
        [DllImport("AVApis.dll")]
        static extern Int32 avClientStart(Int32 nIOTCSessionID, string szViewAccount, string szViewPassword, UInt32 nTimeout, ref UInt32 pnServType, Byte nIOTCChannelID);

        [DllImport("AVApis.dll")]
        static extern void avClientStop(Int32 nAVChannelID);

        /// <summary>
        /// Sends an IO control message of the given type on an AV channel; the payload is
        /// marshalled as a string with an explicit size.
        /// </summary>
        [DllImport("AVApis.dll")]
        static extern Int32 avSendIOCtrl(Int32 nAVChannelID, UInt32 nIOCtrlType, string abIOCtrlData, Int32 nIOCtrlDataSize);

        /// <summary>
        /// Fills the caller's abFrameData with at most nFrameDataMaxSize bytes of one video frame
        /// and writes the frame header into abFrameInfo; pnFrameIdx is passed by ref so the library
        /// can report the frame index.
        /// </summary>
        [DllImport("AVApis.dll")]
        static extern Int32 avRecvFrameData(Int32 nAVChannelID,
                                                   byte[] abFrameData,
                                                   Int32 nFrameDataMaxSize,
                                                   ref IOTC.st_FRAMEINFO abFrameInfo,
                                                   Int32 nFrameInfoMaxSize,
                                                   ref UInt32 pnFrameIdx);

        /// <summary>
        /// Lets a receive loop see whether audio is waiting on the channel before calling
        /// avRecvAudioData.
        /// </summary>
        [DllImport("AVApis.dll")]
        static extern Int32 avCheckAudioBuf(Int32 nAVChannelID);

        /// <summary>
        /// Audio counterpart of avRecvFrameData, with the same buffer-size and frame-info contract.
        /// </summary>
        [DllImport("AVApis.dll")]
        static extern Int32 avRecvAudioData(Int32 nAVChannelID,
                                                   byte[] abFrameData,
                                                   Int32 nFrameDataMaxSize,
                                                   ref IOTC.st_FRAMEINFO abFrameInfo,
                                                   Int32 nFrameInfoMaxSize,
                                                   ref UInt32 pnFrameIdx);

        private const string g_sApplicationName = "Client5350";
        private const Int32 FileLengthInfoOffset = 19;

        private int g_curDownFileOffset = 0;
        private int g_curDownFileLength = 0;

        private int g_DownStopCurrent = 0;
        
        public int g_DownRunning = 0;

        private int g_DownStopAll = 0;

        private int g_DownRetryCount = 0;

        private FileStream g_curDownFileHandle = null;

        private int g_ThumbDownStatus = 0;
        private int g_ThumbOffset = 0;
        private int g_curThumbDownloading = 0;

        private int g_timerRefresh_count = 0;

        private int g_OperationBuf = 0;

        private int g_YUVStartPos = 0;

        /// <summary>
        /// StatusRemote_MIN and StatusRemote_MAX bound the remote-set states ST_RECORD (100) to
        /// ST_VERSION (113). backgroundWorker1_DoWork adds 100 to the same bounds to get the
        /// remote-get range 200..213.
        /// </summary>
        private StatusNumber StatusRemote_MIN = StatusNumber.ST_RECORD;

        private StatusNumber StatusRemote_MAX = StatusNumber.ST_VERSION;

        private string sAppTitle = "WebCam Client";

        /// <summary>
        /// Thumbnail buffer of 0x20000 = 131072 bytes. One 160x120 image at 2 bytes per pixel needs
        /// 160*120*2 = 38400 bytes.
        /// </summary>
        private byte[] thumbBytes = new byte[0x20000];
        private int thumbWidth = 160;
        private int thumbHeight = 120;
        private int bytesPerPixel = 2;

        private System.Net.IPAddress ip = null;
        private System.Net.IPEndPoint ipe = null;
        private System.Net.IPHostEntry hostEntry = null;
        private System.Net.Sockets.TcpClient NetworkClient;

        private Stream tcp_stream;
        private String g_res;

        /// <summary>
        /// Shared protocol state: backgroundWorker1_DoWork reads it to pick the reply parser, and
        /// an exception in that worker can reset it to ST_IDLE.
        /// </summary>
        public StatusNumber curStatus = StatusNumber.ST_IDLE;

        private int g_curOperateIndex;

        private StatusNumber curSetStep = StatusNumber.ST_IDLE;

        private StatusNumber curGetStep = StatusNumber.ST_IDLE;

        public int nCountDown = 0;

        private string m_newPass;

        public int lightPollingRecStatus = 0;

        /// <summary>
        /// Camera of the current link. Form1_Load sets it to an empty NetCamera, and DeLinkWebcam
        /// does the same after a link closes.
        /// </summary>
        public NetCamera m_connectNetCamera;

        private SoundRecord recorder;

        private System.ComponentModel.ComponentResourceManager g_resource;

        private bool g_debugLog_Scrolling = true;

        /// <summary>
        /// Built from the process working directory when the form is constructed, so changing the
        /// directory later does not move it.
        /// </summary>
        private string g_pluginPath = System.Environment.CurrentDirectory + "\\vlc\\plugins\\";
        private List<PictureBox> vlc_panel_s = new List<PictureBox>();
        private List<Label> vlc_label_s = new List<Label>();

        /// <summary>
        /// Receive buffer for one reply frame. A header can declare at most 65535 payload bytes,
        /// and with the 4-byte header that is 65539, which fits in the 66560 bytes here.
        /// </summary>
        private byte[] totalBytes = new byte[1024 * 65]; //1024*64 + 1024

        private System.Collections.ArrayList g_selFileItems = new System.Collections.ArrayList();

        /* remote control config detail infomation */
        public RemoteStatus m_RmStatus = new RemoteStatus();
        public Boolean EnableRemoteControl_flag = true;

        /// <summary>
        /// Defaults for a new camera entry: control server address, control port and RTSP port.
        /// </summary>
        public String g_defServer = "192.168.1.8";
        public int g_defPort = 5566;
        public int g_rtspPort = 7070;

        /// <summary>
        /// Username always sent in the authorization packet; only the password comes from the
        /// camera entry.
        /// </summary>
        private String g_defaultUsername = "admin";

        private byte cmdType_file;
        private byte cmdType_rc;
        /// <summary>
        /// First byte of every vendor command that LinkWebcam builds (authorization type 3, root
        /// request type 7).
        /// </summary>
        private byte cmdType_vendor = 0xff;

        public String regDownPath = "downpath";

        private int g_FileListCurrentIndex = 0;
        /// <summary>
        /// File list page size: 50*8 = 400 entries.
        /// </summary>
        private int g_FileListPageSize = 50*8;
        private bool g_FileListPageEnd = false;

        private FormFile m_formFile;
        private FormControl m_formControl;

        private int g_ActionOpenDialog;

        private string g_curDownDirectory = "";
        private int g_curDownMethod = 1;
        private string g_curDownFilePath = "";

        private bool bResolutionChanged = false;


        /// <summary>
        /// Reusable frame-info struct for the native receive calls.
        /// </summary>
        private IOTC.st_FRAMEINFO frameInfo = new IOTC.st_FRAMEINFO();

        private Thread backRecvVideo;
        private Thread backRecvAudio;

        public Int32 g_RecTempValue;
        public Int32 g_RecCountDownOver;

        private int soundPacketsSent = 0;
        #region windows Generate

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.FolderBrowserDialog downPathDialog;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip cMenuFile;
        private System.Windows.Forms.ToolStripMenuItem cMOpenFile;
        private System.Windows.Forms.ToolStripMenuItem cMDownFile;
        private System.Windows.Forms.ToolStripMenuItem cMProtectFile;
        private System.Windows.Forms.ToolStripMenuItem cMDeleteFile;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuFiles;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.ToolStripMenuItem menuFileOpen;
        private System.Windows.Forms.ToolStripMenuItem menuFileDown;
        private System.Windows.Forms.ToolStripMenuItem menuFileProtect;
        private System.Windows.Forms.ToolStripMenuItem menuFileDelete;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ToolStripMenuItem menuAVIs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuRefreshList;
        private System.Windows.Forms.Timer timerRefresh;
        private System.Windows.Forms.ToolStripMenuItem menuClearDownLog;
        private System.Windows.Forms.Timer timerDownload;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem menuSelectAll;
        private System.Windows.Forms.ToolStripMenuItem menuRevSelect;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem menuLvPreview;
        private System.Windows.Forms.ToolStripMenuItem menuLvDetail;
        private System.Windows.Forms.ImageList imagePreview;
        private System.ComponentModel.BackgroundWorker backSyncListImage;
        private System.Windows.Forms.Timer timerPreview;
        private System.Windows.Forms.ImageList imageListDefault;
        private System.Windows.Forms.Timer timerRemoteSet;
        public System.Windows.Forms.Timer timerRemoteGetAll;

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox selPanelDisplay;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.ListView selVLCServer;
        private System.Windows.Forms.Panel panelVLCControl;
        private System.Windows.Forms.Button btnAddNV;
        private System.Windows.Forms.Button btnDelNV;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.ToolStripMenuItem menuRefreshRc;
        private System.Windows.Forms.SplitContainer splitFirstPage;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem menuChangeLog;
        private System.Windows.Forms.ContextMenuStrip cMenuDebug;
        private System.Windows.Forms.ToolStripMenuItem tMenuStopScroll;
        private System.Windows.Forms.ToolStripMenuItem menuCHS;
        private System.Windows.Forms.ToolStripMenuItem menuENU;
        private System.Windows.Forms.Timer timerEmergencySet;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rbLayout1;
        private System.Windows.Forms.RadioButton rbLayout4;
        private System.Windows.Forms.ToolStripMenuItem cMenuItemRemoteFile;
        private System.Windows.Forms.ToolStripMenuItem cMenuItemRemoteControl;
        private System.Windows.Forms.ToolStripMenuItem cMenuRemoteOption;
        public System.Windows.Forms.ContextMenuStrip cMenuRemote;
        public System.Windows.Forms.ToolStripStatusLabel txtStatus1;
        public System.Windows.Forms.ToolStripMenuItem menuLang;
        public System.Windows.Forms.Timer timerSetRemote;
        private Label label1;
        private ComboBox selBufferLen;
        private ComboBox selEncode;
        private Label label3;
        private ComboBox selNetway;
        private Label label2;
        private CheckBox cbMute;
        private ImageList imageListWebCam;
        private ToolStripMenuItem cMenuDel;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator3;
        private Button btnAddSearch;

        #endregion

        private System.Collections.ArrayList g_fItems = new System.Collections.ArrayList();

        /// <summary>
        /// Protocol states. ST_IDLE and STATUS_OFF share the value 0. Values 1..17 are session and
        /// file operations, 100..113 are remote-set steps and 200..213 are remote-get steps, so
        /// remote get N equals remote set N plus 100. ST_RCGET_ALL (200) pairs with ST_RECORD and
        /// ST_RCGET_S (213) pairs with ST_VERSION.
        /// </summary>
        public enum StatusNumber
        {
            ST_IDLE = 0,
            STATUS_OFF = 0,
            ST_INIT = 1,
            ST_CONNECTED = 2,
            ST_READONLY = 3,
            ST_UNREADONLY = 4,
            ST_DELETE = 5,
            ST_DISCONNECT = 6,
            ST_FILELIST_MANUL = 7,
            ST_FILELIST_AUTO = 8,
            ST_DOWNLOAD_FILE = 9,
            ST_DOWNLOAD_THUMB = 10,
            ST_SNAPSHOT = 11,
            ST_SNAPBURST = 12,
            ST_RECSTEP1_REC = 13,
            ST_RECSTEP2_DISK = 14,
            ST_AUTHORIZED = 15,
            ST_CONTROLROOT = 16,
            ST_CHANGEPASSWORD = 17,

            ST_RECORD = 100,
            ST_DATETIME,
            ST_RECTIME,
            ST_DETECTMODE,
            ST_DETECTMODESEN,
            ST_DETECTIR,
            ST_SNAPINTERVAL,
            ST_RESOLUTION,
            ST_FREQ,
            ST_CONTRAST,
            ST_SATUR,
            ST_BRIGHT,
            ST_FRAMERATE,
            ST_VERSION,

            ST_RCGET_ALL = 200,
            ST_RCGET_S = 213,
        }

        public enum CustomType
        {
            CUSTOM_NONE,
            CUSTOM_CALVATRO,
        }

        /// <summary>
        /// Static, so every Form1 instance shares it. Form1_Load checks it once to hide the network
        /// controls and turn off P2P.
        /// </summary>
        public static CustomType g_Custom = CustomType.CUSTOM_NONE;

        public enum MsgType
        {
            MT_NOSD = 12,
        }

        /// <summary>
        /// Receive buffer sizes for video frames and audio packets, in bytes.
        /// </summary>
        public const int VIDEO_BUF_SIZE = 200000;
        public const int AUDIO_BUF_SIZE = 2048;
        private const int BUF_DELAY = 1000;

        private string g_sCmdLineParameter = null;

        private string sVersion = "WebCam Client " + Application.ProductVersion;

        /// <summary>
        /// True only while the remote-control window exists and still reports itself as open.
        /// </summary>
        public bool IsFormControlAvailable()
        {
            return m_formControl != null && m_formControl.isWindow;
        }

        /// <summary>
        /// Writes the first len bytes of buf as space-separated two-digit hex after sTitle. The
        /// loop also stops at buf.Length, so len 24 on a 3-byte buffer prints 3 bytes. The text
        /// reaches the trace only when DebugPrint's /debug switch is on.
        /// </summary>
        public void DebugBuffer(string sTitle, byte[] buf, int len)
        {
            StringBuilder sb = new StringBuilder(sTitle);
            for (int i = 0; i < len && i < buf.Length; i++)
            {
                sb.Append(buf[i].ToString("X2")).Append(' ');
            }
            DebugPrint(sb.ToString());
        }

        /// <summary>
        /// Resets file-list paging before a new listing: start at entry 0, clear the end-of-list
        /// flag and drop collected items.
        /// </summary>
        private void Init_FileListCmd()
        {
            g_FileListCurrentIndex = 0;
            g_FileListPageEnd = false;
            g_fItems.Clear();
        }

        //debug stack
        private StackTrace g_stackTrace = new StackTrace(1, true);

        /* multi aplay */
        private int g_VideoCellCount = 4;

        private bool P2PEnable = true;

        private IOTC iotc = new IOTC();

        private DateTime t2 = DateTime.Now;

        /// <summary>
        /// The resource manager is created before InitializeComponent. The language menu tick
        /// follows the UI culture: CHS checks the Chinese item, and every other culture checks
        /// English.
        /// </summary>
        public Form1()
        {
            g_resource = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            InitializeComponent();

            string CultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName;
            if (CultureName.CompareTo("CHS") == 0)   //Current System Language is Chinese
            {
                menuCHS.Checked = true;

            }
            else
            {
                menuENU.Checked = true;

            }
        }

        /// <summary>
        /// Keeps the command-line argument; DebugPrint enables tracing only when it equals /debug.
        /// </summary>
        public Form1(string sParameter)
        {
            g_sCmdLineParameter = sParameter;

            g_resource = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            InitializeComponent();

            string CultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName;
            if (CultureName.CompareTo("CHS") == 0)   //Current System Language is Chinese
            {
                menuCHS.Checked = true;

            }
            else
            {
                menuENU.Checked = true;
            }
        }

        /// <summary>
        /// Startup order matters: the camera placeholder and server list are loaded before the
        /// video cells are built, and the native libraries start last.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            m_connectNetCamera = new NetCamera();
            this.Text = _350Client.Properties.Resources.sTitle;

            this.AddRootRegister();
            this.LoadServerList();

            txtStatus1.Width = statusStrip1.Width;

            //添加视频单元
            LoadVideoCell();

            // Switches the view to a single cell. ReloadVideoCell changes only the table styles
            // and the screen selector; it does not remove the four cell controls.
            g_VideoCellCount = 1;
            ReloadVideoCell();

            // Index 4 assumes selBufferLen has at least five items.
            selBufferLen.SelectedIndex = 4;
            selEncode.SelectedIndex = 0;
            selNetway.SelectedIndex = 0;

            // Custom build: hides the network-path selector and the layout and screen pickers,
            // turns off P2P, and moves the splitter 50 pixels. The listed controls are then
            // shifted up by the same 50 pixels to close the gap.
            if (g_Custom == CustomType.CUSTOM_CALVATRO)
            {
                label2.Visible = false;
                selNetway.Visible = false;

                P2PEnable = false;

                panel2.Visible = false;
                selPanelDisplay.Visible = false;
                splitFirstPage.SplitterDistance += 50;

                cbMute.Checked = true;

                List<Control> allObj = new List<Control>() {
                    selEncode,
                    selBufferLen,
                    label1,
                    label3,
                    cbMute,
                    btnPlay,
                    btnStop,
                };
                foreach(var obj in allObj)
                {
                    obj.SetBounds(obj.Location.X, obj.Location.Y -50, obj.Width, obj.Height );
                }
            }

            // A failed IOTC_Initialize is only logged. The receive threads still start and
            // avInitialize still runs.
            if (P2PEnable == true)
            {
                // Port 0 and four fixed server host names are passed to the P2P layer.
                Int32 rc = IOTC_Initialize(0, "61.188.37.216", "50.19.254.134", "m4.iotcplatform.com", "m2.iotcplatform.com");
                if (rc != IOTC.IOTC_ER_NoERROR)
                {
                    DebugPrint("IOTCAPIs_Device exit...!!");
                }

                backRecvVideo = new Thread(doVideoWork);
                backRecvVideo.Start();

                backRecvAudio = new Thread(doAudioWork);
                backRecvAudio.Start();

                avInitialize(8);
                // Static switch that turns off the cross-thread access check for every form in the
                // process, so the receive threads can touch controls directly.
                Form.CheckForIllegalCrossThreadCalls = false;
            }
            

        }

        // 重建VideoCell
        public void ReloadVideoCell()
        {
            // Rebuilds only the table styles and the screen selector for the current
            // g_VideoCellCount. For 1 the layout is one 100% row and column; for 4 it is two 50%
            // rows and two 50% columns. Any other value leaves the selector empty.
            selPanelDisplay.Items.Clear();

            if (g_VideoCellCount == 1)
            {
                tableLayoutPanel1.ColumnCount = 1;

                //1行1列
                tableLayoutPanel1.RowStyles.Clear();
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
                tableLayoutPanel1.ColumnStyles.Clear();
                tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));

                selPanelDisplay.Items.Add(_350Client.Properties.Resources.screen + "1");
                selPanelDisplay.SelectedIndex = 0;

            }
            else if (g_VideoCellCount == 4)
            {
                tableLayoutPanel1.ColumnCount = 2;

                //2行2列
                tableLayoutPanel1.RowStyles.Clear();
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
                tableLayoutPanel1.ColumnStyles.Clear();
                tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
                tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));

                for (int i = 0; i < 4; i++)
                {
                    selPanelDisplay.Items.Add(_350Client.Properties.Resources.screen + (i + 1).ToString());
                }
                selPanelDisplay.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Selects the matching screen entry when a cell is clicked; an index outside
        /// 0..g_VideoCellCount-1 is ignored.
        /// </summary>
        public void CellClick(int index1)
        {
            if (index1 >= 0 && index1 < g_VideoCellCount)
            {
                selPanelDisplay.SelectedIndex = index1;
            }
        }

        // 创建VideoCell
        public void LoadVideoCell()
        {
            // Clears the panel and label lists and every table control before building cells
            // again, so the lists and the table stay the same length.
            selPanelDisplay.Items.Clear();
            vlc_panel_s.Clear();
            vlc_label_s.Clear();
            this.tableLayoutPanel1.Controls.Clear();

            if (g_VideoCellCount == 1)
            {
                // In the single-cell case no MyVideoPlayer is put in the panel Tag; only the
                // four-cell branch assigns one.
                this.tableLayoutPanel1.ColumnCount = 1;
                //1行1列

                VideoTabCell cell = new VideoTabCell(this, 0);
                vlc_panel_s.Add(cell.panelDisplay);
                vlc_label_s.Add(cell.lbDis1);

                cell.Dock = DockStyle.Fill;
                this.tableLayoutPanel1.Controls.Add(cell, 0, 0);

                selPanelDisplay.Items.Add(_350Client.Properties.Resources.screen + "1");
                selPanelDisplay.SelectedIndex = 0;
            }
            else if (g_VideoCellCount == 4)
            {
                this.tableLayoutPanel1.ColumnCount = 2;
                //2行2列

                for (int i = 0; i < 4; i++)
                {
                    VideoTabCell cell = new VideoTabCell(this, i);
                    vlc_panel_s.Add(cell.panelDisplay);
                    vlc_label_s.Add(cell.lbDis1);
                    cell.Dock = DockStyle.Fill;
                    this.tableLayoutPanel1.Controls.Add(cell);

                    selPanelDisplay.Items.Add(_350Client.Properties.Resources.screen + (i + 1).ToString());
                    vlc_panel_s[i].Tag = new MyVideoPlayer();
                }
                tableLayoutPanel1.RowStyles.Clear();
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
                tableLayoutPanel1.ColumnStyles.Clear();
                tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
                tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));

                selPanelDisplay.SelectedIndex = 0;
            }
        }


        private bool IsIPAddress(string sInput)
        {

            string[] octets = sInput.Split('.');
            if (octets.Length != 4)
            {
                return false;
            }
            foreach (string octet in octets)
            {
                int value;
                bool parsed = int.TryParse(octet, out value);
                if (!parsed || value < 0 || value > 255)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Status text goes to the open file window first, then to the open control window, and to
        /// this form's status bar only when neither is open.
        /// </summary>
        public void txtStatusDisplayRouter(String s1)
        {
            //select disp window
            if (m_formFile != null && m_formFile.isWindow)
            {
                m_formFile.txtStatus1.Text = s1;
            }
            else if (m_formControl != null && m_formControl.isWindow)
            {
                m_formControl.txtStatus1.Text = s1;
            }
            else
            {
                txtStatus1.Text = s1;
            }
        }

        public void txtExceptionRouter(String sE)
        {
            DebugPrint(sE);
        }

        /// <summary>
        /// Logs the exception text and shows sTip to the user through the status router.
        /// </summary>
        public void txtExceptionRouter(String sE, String sTip)
        {
            DebugPrint(sE);
            txtStatusDisplayRouter(sTip);
        }

        /// <summary>
        /// Return codes: 0 when not exactly one camera is selected, 2 when an authorization request
        /// was sent, 1 when connected without authorization, -1 when a link is already active
        /// (curStatus not ST_IDLE), and -2 after any caught exception. The address is resolved
        /// before the idle check, so a DNS lookup runs even when the result is -1.
        /// </summary>
        public int LinkWebcam()//webcam
        {
            try
            {
                /* socket link */
                if (selVLCServer.SelectedItems.Count != 1)
                {
                    return 0;
                }

                // 设置一个保持当前寄存器NetCamera实例
                NetCamera curNet = (NetCamera)selVLCServer.SelectedItems[0].Tag;

                if (IsIPAddress(curNet.m_Address))
                {
                    ip = System.Net.IPAddress.Parse(curNet.m_Address);
                    ipe = new System.Net.IPEndPoint(ip, curNet.m_RcPort);
                }
                else
                {
                    // A host name uses the first address DNS returns.
                    this.hostEntry = System.Net.Dns.GetHostEntry(curNet.m_Address);
                    ipe = new System.Net.IPEndPoint(hostEntry.AddressList[0], curNet.m_RcPort);
                }

                if (curStatus == StatusNumber.ST_IDLE)
                {
                    txtStatus1.Text = _350Client.Properties.Resources.status0 + curNet.m_Name;



                    // Connect gives up after 2 seconds. The 10-second receive timeout applies to
                    // the reads in backgroundWorker1_DoWork.
                    int timeOut = 2000;
                    NetworkClient = TimeoutSocket.Connect(ipe, timeOut);
                    NetworkClient.ReceiveTimeout = 10000;
                    tcp_stream = NetworkClient.GetStream();

                    curStatus = StatusNumber.ST_CONNECTED;

                    m_connectNetCamera = curNet;
                    if (curNet.m_authorized == 1)
                    {
                        // Authorization packet: [0xff][3][0][dataLen], then [user length][user
                        // bytes][password length][password bytes]. With admin (5 bytes) and a
                        // 4-character password, dataLen = 2+5+4 = 11 and the packet is 15 bytes:
                        // the user sits at 5..9, the password length at 10 and the password at
                        // 11..14.
                        int sendpos = 0;
                        Byte[] tmpUsernameByte = Encoding.ASCII.GetBytes(g_defaultUsername);
                        int dataLen = 2 + tmpUsernameByte.Length + curNet.m_password.Length;
                        byte[] sendbytes = new byte[dataLen + 4];

                        sendbytes[0] = cmdType_vendor;
                        sendbytes[1] = 3; //type
                        sendbytes[2] = 0;
                        sendbytes[3] = (byte)dataLen;//data length

                        sendbytes[4] = (byte)tmpUsernameByte.Length;
                        Array.Copy(tmpUsernameByte, 0, sendbytes, 5, tmpUsernameByte.Length);
                        sendpos = 5 + tmpUsernameByte.Length;

                        Byte[] tmpPasswordByte = Encoding.ASCII.GetBytes(curNet.m_password);
                        sendbytes[sendpos] = (byte)tmpPasswordByte.Length;
                        sendpos++;

                        Array.Copy(tmpPasswordByte, 0, sendbytes, sendpos, tmpPasswordByte.Length);

                        // Writes lock on the form, which is also the lock the worker takes around
                        // its reads. Write errors are only reported, so the state still moves to
                        // ST_AUTHORIZED afterwards.
                        lock (this)
                        {
                            try
                            {
                                tcp_stream.Write(sendbytes, 0, sendbytes.Length);
                            }
                            catch (ArgumentNullException e1)
                            {
                                txtExceptionRouter(e1.Message);
                            }
                            catch (Exception e2)
                            {
                                txtExceptionRouter(e2.Message);
                            }
                        }
                        // The state must be set before the worker starts, because it chooses how
                        // the reply is parsed; the worker maps any reply of 5 or more bytes to
                        // authok.
                        curStatus = StatusNumber.ST_AUTHORIZED;
                        this.backgroundWorker1.RunWorkerAsync();
                        return 2;
                    }


                    // A root request is sent only when the camera reports 0x08 for
                    // m_supportControlRoot. It is a bare 4-byte header with type 7 and a zero
                    // payload length.
                    if (m_connectNetCamera != null && m_connectNetCamera.m_supportControlRoot == 0x08)
                    {
                        Byte[] rootRequestCmdBuf = new byte[4];

                        rootRequestCmdBuf[0] = cmdType_vendor;
                        rootRequestCmdBuf[1] = 7; //type
                        rootRequestCmdBuf[2] = 0;
                        rootRequestCmdBuf[3] = 0;

                        lock (this)
                        {
                            try
                            {
                                tcp_stream.Write(rootRequestCmdBuf, 0, rootRequestCmdBuf.Length);
                            }
                            catch (ArgumentNullException e1)
                            {
                                txtExceptionRouter(e1.Message);
                            }
                            catch (Exception e2)
                            {
                                txtExceptionRouter(e2.Message);
                            }
                        }
                        this.curStatus = StatusNumber.ST_CONTROLROOT;
                        this.backgroundWorker1.RunWorkerAsync();
                    }
                    else
                    {
                        // Without a root request, remote-control setup starts at once.
                        this.InitialServerInfo();
                    }
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            catch (ArgumentNullException e)
            {
                txtExceptionRouter(e.Message);
            }
            catch (System.TimeoutException e)
            {
                txtExceptionRouter(e.Message, _350Client.Properties.Resources.status3);
            }
            catch (Exception e)
            {
                txtExceptionRouter(e.Message);
            }

            return -2;
        }

        /// <summary>
        /// Resets to ST_IDLE, closes the socket, replaces the camera with an empty NetCamera and
        /// stops the preview timer. It always returns 1.
        /// </summary>
        public int DeLinkWebcam()//webcam
        {
            curStatus = StatusNumber.ST_IDLE;
            NetworkClient.Close();
            m_connectNetCamera = new NetCamera();

            timerPreview.Enabled = false;
            return 1;
        }

        /// <summary>
        /// Does nothing beyond a status message when the camera reports no remote-control support
        /// (m_supportRc of 0).
        /// </summary>
        private void InitialServerInfo()
        {

            if (m_connectNetCamera.m_supportRc != 0)
            {

                // With StatusRemote_MIN at ST_RECORD (100), both branches give 200, which is
                // ST_RCGET_ALL.
                if (g_ActionOpenDialog == 1)
                {
                    curGetStep = StatusNumber.ST_RCGET_ALL;
                }
                else
                {
                    curGetStep = StatusRemote_MIN + 100;
                }
                // timerRemoteGetAll drives the reads of the remote settings, and the remote
                // controls stay disabled in the meantime.
                timerRemoteGetAll.Enabled = true;
                EnableRemoteControl(false);
                
                //remote control
                timerPreview.Enabled = true;

                // A pending request to open the control window is handled once here and then reset
                // to 0, so a later connect does not open it again.
                if (g_ActionOpenDialog == 2)
                {
                    m_formControl = new FormControl( this );
                    m_formControl.Show();
                    txtStatus1.Text = _350Client.Properties.Resources.status4;

                    //reset status
                    g_ActionOpenDialog = 0;
                }
            }
            else
            {
                txtStatus1.Text = _350Client.Properties.Resources.status52;
            }
        }

        /// <summary>
        /// Tracing is on only when the form was built with the /debug argument; otherwise messages
        /// are dropped.
        /// </summary>
        public void DebugPrint(String sDebug)
        {
            if (g_sCmdLineParameter != null && g_sCmdLineParameter.CompareTo(@"/debug") == 0)
            {
                Trace.WriteLine(sDebug);
            }
        }

        /// <summary>
        /// Reads one reply frame into totalBytes, then leaves a result token in g_res based on
        /// curStatus and the reply's type and status bytes. A frame is a 4-byte header (byte 0
        /// command class, byte 1 reply type, bytes 2..3 big-endian payload length) followed by the
        /// payload.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            Byte[] readBytes = new Byte[1024];

            int readByteNum = 0;

            int curReadByteNum = 0;

            int packLength = 0;

            g_res = "";
            try
            {
                while (true)
                {
                    // Caps each read at whatever room is left in totalBytes; once the buffer is
                    // full the read fails instead of overrunning it.
                    int readLimit = Math.Min(readBytes.Length, totalBytes.Length - curReadByteNum);
                    if (readLimit <= 0)
                    {
                        throw new IOException("response too long");
                    }
                    lock (this)
                    {
                        // Reads lock on the same object as LinkWebcam's writes, so the two never
                        // use tcp_stream at once.
                        readByteNum = tcp_stream.Read(readBytes, 0, readLimit);
                    }
                    // A zero-byte read means the peer closed the connection.
                    if (readByteNum == 0)
                    {
                        throw new IOException("connection closed");
                    }
                    Array.Copy(readBytes, 0, totalBytes, curReadByteNum, readByteNum);

                    curReadByteNum += readByteNum;
                    if (curReadByteNum >= 4)
                    {
                        // Payload length comes from header bytes 2 and 3. For 0x01 0x02 it is
                        // 1*256+2 = 258, so the loop waits for 262 bytes; a header-only reply
                        // (length 0) completes at exactly 4 bytes. The loop ends only when the
                        // count equals header plus payload.
                        packLength = totalBytes[2];
                        packLength *= 256;
                        packLength += totalBytes[3];

                        if (curReadByteNum == (packLength + 4))
                        {
                            break;
                        }
                    }

                }
            }
            catch (ArgumentNullException e1)
            {

                // An ArgumentNullException leaves curStatus and the byte count unchanged, so
                // parsing below still runs on what was read.
                txtExceptionRouter("ArgumentNullException" + e1.Message);
            }
            catch (System.TimeoutException e1)
            {
                // After a timeout or any other error the count is zeroed and the state set to
                // ST_IDLE. No branch below matches idle, so g_res gets the final fallback string.
                txtExceptionRouter("TimeoutException" + e1.Message);
                curReadByteNum = 0;
                curStatus = StatusNumber.ST_IDLE;
            }
            catch (Exception ee)
            {

                txtExceptionRouter("SocketException:line 981" + ee.Message);
                curReadByteNum = 0;
                curStatus = StatusNumber.ST_IDLE;
            }

            if ((curStatus == StatusNumber.ST_FILELIST_MANUL || curStatus == StatusNumber.ST_FILELIST_AUTO))
            {
                // When the reply type is not 0xa1, no branch sets g_res, so it stays at the empty
                // string set before the read.
                if ((totalBytes[1] == 0xa1)
                    && curReadByteNum >= 4)
                {
                    int entryTextLength = 0;
                    Int32 fileLength = 0;
                    Int32 curIndex = 4;



                    g_res = "|";
                    // A 4-byte payload matching either fixed byte pattern is reported as a busy
                    // device or a missing SD card instead of a list.
                    if (totalBytes[3] == 0x04
                        && totalBytes[4] == 0x42
                        && totalBytes[5] == 0x55
                        && totalBytes[6] == 0x53
                        && totalBytes[7] == 0x59
                    )
                    {
                        g_res = "error_busy";
                        return;
                    }
                    else if (totalBytes[3] == 0x04
                        && totalBytes[4] == 0x4e
                        && totalBytes[5] == 0x4f
                        && totalBytes[6] == 0x53
                        && totalBytes[7] == 0x44
                         )
                    {
                        g_res = "error_nosd";
                        return;
                    }

                    // Each entry is a 2-byte big-endian name length, the ASCII name and a 4-byte
                    // big-endian file size, and g_res grows as |name,size|name,size|. For example
                    // 00 05, five name bytes, then 00 00 04 00 appends name,1024|.
                    while (curIndex < curReadByteNum)
                    {

                        entryTextLength = 0;
                        entryTextLength = totalBytes[curIndex];
                        entryTextLength *= 256;
                        entryTextLength += totalBytes[curIndex + 1];
                        curIndex += 2;
                        // Stops at an entry whose name and size field would run past the received
                        // bytes, keeping the entries parsed so far.
                        if (curIndex + entryTextLength + 4 > curReadByteNum)
                        {
                            System.Diagnostics.Trace.WriteLine("end");
                            break;
                        }
                        g_res += Encoding.ASCII.GetString(totalBytes, curIndex, entryTextLength);

                        curIndex += entryTextLength;

                        fileLength = 0;
                        // Builds the size big-endian by adding each byte and shifting by 256 for
                        // the first three. For 00 00 04 00: 0, 0, 4, then 4*256 = 1024.
                        for (int i = 0; i < 4; i++)
                        {
                            fileLength += totalBytes[curIndex + i];
                            if (i != 3)
                            {
                                fileLength *= 256;
                            }
                        }
                        curIndex += 4;

                        g_res += ",";
                        g_res += fileLength.ToString();
                        g_res += "|";

                    }

                    return;
                }
            }
            else if (curStatus == StatusNumber.ST_READONLY)
            {
                // Only a reply of exactly 5 bytes with type 0xa3 is judged. Status byte 0x01 gives
                // r0 and any other value r1; other lengths leave g_res empty. The unlock (0xa4,
                // u0/u1) and delete (0xa2, d0/d1) branches follow the same pattern.
                if ((totalBytes[1] == 0xa3)
        && curReadByteNum == 5)
                {
                    if (totalBytes[4] == 0x01)
                    {
                        g_res = "r0";
                        return;
                    }
                    else
                    {
                        g_res = "r1";
                        return;
                    }
                }
            }
            else if (curStatus == StatusNumber.ST_UNREADONLY)
            {
                if ((totalBytes[1] == 0xa4)
        && curReadByteNum == 5)
                {
                    if (totalBytes[4] == 0x01)
                    {
                        g_res = "u0";
                        return;
                    }
                    else
                    {
                        g_res = "u1";
                        return;
                    }
                }
            }
            else if (curStatus == StatusNumber.ST_DELETE)
            {
                if ((totalBytes[1] == 0xa2)
        && curReadByteNum == 5)
                {
                    if (totalBytes[4] == 0x01)
                    {
                        g_res = "d0";
                        return;
                    }
                    else
                    {
                        g_res = "d1";
                        return;
                    }
                }
            }
            else if (curStatus == StatusNumber.ST_DOWNLOAD_FILE)
            {
                System.Diagnostics.Trace.WriteLine("totalCount = " + curReadByteNum.ToString());
                DebugBuffer("dwfile : ", totalBytes, 24);

                // Any complete frame counts as a received block. The data stays in totalBytes from
                // index 4 for the caller to copy.
                if (curReadByteNum >= 4)
                {
                    g_res = "downblockok";
                    return;
                }
                else
                {
                    g_res = "error";
                    return;
                }
            }
            else if (curStatus == StatusNumber.ST_DOWNLOAD_THUMB)
            {
                if (curReadByteNum >= 4)
                {
                    g_res = "downblockok";
                    return;
                }
                else
                {
                    g_res = "error";
                    return;
                }
            }
            else if (curStatus == StatusNumber.ST_SNAPSHOT || curStatus == StatusNumber.ST_SNAPBURST)
            {
                DebugBuffer("snap or burst snap: ", totalBytes, 8);
                // Snapshot replies must be exactly 5 bytes; status 0x30 gives s0 and any other
                // value s1.
                if (curReadByteNum == 5)
                {
                    if (totalBytes[4] == 0x30)
                    {
                        g_res = "s0";
                        return;
                    }
                    else
                    {
                        g_res = "s1";
                        return;
                    }
                }
            }
            else if ((int)curStatus >= (int)StatusRemote_MIN && (int)curStatus <= (int)StatusRemote_MAX)
            {
                if (curReadByteNum >= 5)
                {

                    if (totalBytes[4] == 0x30)
                    {
                        g_res = "remotesetok";
                        return;
                    }
                    else
                    {
                        g_res = "remotesetfail";
                        return;
                    }
                }
            }
            else if ((int)curStatus >= (int)StatusRemote_MIN + 100 && (int)curStatus <= (int)StatusRemote_MAX + 100)
            {
                DebugBuffer("rcget : ", totalBytes, 11);
                if (curReadByteNum >= 5)
                {

                    // ST_RCGET_S (213) is judged by its payload length byte alone: 28 or 17 counts
                    // as success, and the status byte is not read.
                    if (curStatus == StatusNumber.ST_RCGET_S)
                    {
                        if (totalBytes[3] == 28 || totalBytes[3] == 17)
                        {
                            g_res = "remotegetok";
                            return;
                        }
                        else
                        {
                            g_res = "remotegetfail";
                            return;
                        }

                    }
                    else
                    {
                        if (totalBytes[4] == 0x00)
                        {
                            g_res = "remotegetok";
                            return;
                        }
                        else
                        {
                            g_res = "remotegetfail";
                            return;
                        }

                    }


                }
            }
            else if (curStatus == StatusNumber.ST_RECSTEP1_REC)
            {
                if (curReadByteNum >= 5)
                {
                    if (totalBytes[4] == 0x00)
                    {
                        g_res = "step1ok";
                        return;
                    }
                    else
                    {
                        g_res = "step1fail";
                        return;
                    }
                }
            }
            else if (curStatus == StatusNumber.ST_RECSTEP2_DISK)
            {
                // Disk information needs at least 12 bytes, that is 8 payload bytes after the
                // header.
                if (curReadByteNum >= 12)
                {
                    g_res = "remotediskok";
                    return;
                }
                else
                {
                    g_res = "remotediskfail";
                    return;
                }
            }
            else if (curStatus == StatusNumber.ST_AUTHORIZED)
            {
                // Authorization, root request and password change are treated as successful on any
                // reply of 5 or more bytes; the payload is not inspected.
                if (curReadByteNum >= 5)
                {
                    g_res = "authok";
                    return;
                }
                else
                {
                    g_res = "authfail";
                    return;
                }
            }
            else if (curStatus == StatusNumber.ST_CONTROLROOT)
            {
                DebugBuffer("rootget : ", totalBytes, 5);
                if (curReadByteNum >= 5)
                {
                    g_res = "rootok";
                    return;
                }
                else
                {
                    g_res = "rootfail";
                    return;
                }
            }
            else if (curStatus == StatusNumber.ST_CHANGEPASSWORD)
            {
                if (curReadByteNum >= 5)
                {
                    g_res = "chpok";
                    return;
                }
                else
                {
                    g_res = "chpfail";
                    return;
                }
            }
            else
            {
                // Fallback when curStatus matches no parser, including after an error reset to
                // ST_IDLE.
                g_res = "未知错误";
            }

        }
    }
}
