using System;
using System.Windows.Forms;

namespace _350Client
{
    public class VlcPlayer { public VlcPlayer(string p) { } public NetCamera ncPlaying;
        public void SetMute(int m) { } public void SetVolume(int v) { } public void SetRenderWindow(int h) { }
        public void PlayURL(string u, int b) { } public void Stop() { } public void Restart() { } }
    public class FormFile : Form { public FormFile(Form1 f) { } public bool isWindow;
        public ListView listView1 = new ListView(); public ProgressBar progressDown = new ProgressBar();
        public ImageList imagePreview = new ImageList(), imageListDefault = new ImageList();
        public Button btnStopDown = new Button(), btnStopAll = new Button(), btnFileRefresh = new Button();
        public PictureBox picThumb = new PictureBox(); public ContextMenuStrip cMenuFile = new ContextMenuStrip();
        public ToolStripStatusLabel txtStatus1 = new ToolStripStatusLabel();
        public ListViewColumnSorter lvwColumnSorter = new ListViewColumnSorter(); }
    public class ListViewColumnSorter : System.Collections.IComparer { public int SortColumn; public SortOrder Order; public int Compare(object a, object b) { return 0; } }
    public class FormDownConfig : Form { public FormDownConfig(Form1 f, NetCamera nc, string d) { } public string m_sDefDir = ""; public int m_nDefMethod = 1; public int m_res = -1; }
}
