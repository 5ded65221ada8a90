/*
 * Finds cameras on the network by UDP. On load and on each Search press it clears the list, sends
 * one probe and turns every answer into a NetCamera kept in its row's Tag. Replies are read on the
 * UI thread until a receive times out, so the window stays busy about a second after the last
 * answer. OK or a double-click copies the selected camera into the owning FormServerInfo and has
 * it reload its fields.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace _350Client
{
    /// <summary>
    /// Lists the cameras that answer a search: one UDP probe, "Client5350 search", to the cameras'
    /// control port at the search address (appSettings "SearchAddress", the broadcast address by
    /// default). Each camera answers with "key=value" lines: serial, uid, address, name, rtsp, rc,
    /// media, auth, root and tutkid. OK hands the chosen camera to the camera dialog.
    /// </summary>
    public class FormFindEp : Form
    {
        /// <summary>
        /// Supplies the control port through its main form and receives the chosen camera.
        /// </summary>
        private FormServerInfo m_formServerInfo;

        private ListView listView1;
        private ColumnHeader colName;
        private ColumnHeader colAddress;
        private ColumnHeader colSerial;
        private Button btnSearch;
        private Button btnOK;
        private Button btnCancel;

        public FormFindEp(FormServerInfo fs)
        {
            m_formServerInfo = fs;
            InitializeComponent();
        }

        private void FormFindEp_Load(object sender, EventArgs e)
        {
            btnSearch_Click(null, null);
        }

        /// <summary>
        /// Sends the probe and lists every answer until none has come for a second.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            listView1.Items.Clear();
            // A missing key falls back to the limited broadcast address; a key set to a single
            // host's address probes only that host.
            string address = ConfigurationManager.AppSettings["SearchAddress"] ?? "255.255.255.255";
            byte[] probe = Encoding.ASCII.GetBytes("Client5350 search");
            using (UdpClient udp = new UdpClient())
            {
                // Without this, sending to a broadcast address fails with a SocketException, which
                // the catch below swallows, leaving an empty list.
                udp.EnableBroadcast = true;
                // One second with no answer ends a receive with a SocketException, which is the
                // loop's only way out.
                udp.Client.ReceiveTimeout = 1000;
                try
                {
                    // The probe goes to the same port the program uses by default for camera
                    // control.
                    udp.Send(probe, probe.Length, new IPEndPoint(IPAddress.Parse(address), m_formServerInfo.m_MainForm.g_defPort));
                    while (true)
                    {
                        // The row shows the address the answer states, not the sender endpoint
                        // written into from.
                        IPEndPoint from = null;
                        NetCamera nc = ParseAnswer(Encoding.ASCII.GetString(udp.Receive(ref from)));
                        // The third column falls back to the UID when the answer gave an empty
                        // serial.
                        ListViewItem item = new ListViewItem(new string[] { nc.m_Name, nc.m_Address, nc.m_serialNo != "" ? nc.m_serialNo : nc.m_UID });
                        item.Tag = nc;
                        listView1.Items.Add(item);
                    }
                }
                catch (SocketException)
                {
                }
            }
        }

        /// <summary>
        /// Splits on \n, then each line at its first '=', so a value may itself contain '='. Keys
        /// are matched exactly and untrimmed, lines without '=' and unknown keys are skipped, and a
        /// repeated key overwrites the earlier one. Example: "rtsp=554\r" gives key "rtsp" and,
        /// after Trim, value "554", so m_RtspPort becomes 554. Keys the answer omits keep
        /// NetCamera's defaults.
        /// </summary>
        private static NetCamera ParseAnswer(string answer)
        {
            NetCamera nc = new NetCamera();
            foreach (string line in answer.Split('\n'))
            {
                int i = line.IndexOf('=');
                if (i < 0)
                {
                    continue;
                }
                string v = line.Substring(i + 1).Trim();
                switch (line.Substring(0, i))
                {
                    case "serial": nc.m_serialNo = v; break;
                    case "uid": nc.m_UID = v; break;
                    case "address": nc.m_Address = v; break;
                    case "name": nc.m_Name = v; break;
                    // A value that is not an integer sets the field to 0, since TryParse writes
                    // its out argument either way.
                    case "rtsp": int.TryParse(v, out nc.m_RtspPort); break;
                    case "rc": int.TryParse(v, out nc.m_RcPort); break;
                    case "media": nc.m_MediaPath = v; break;
                    case "auth": int.TryParse(v, out nc.m_authorized); break;
                    case "root": int.TryParse(v, out nc.m_supportControlRoot); break;
                    case "tutkid": nc.m_TUTKID = v; break;
                }
            }
            return nc;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so the count is 0 or 1; with nothing selected the dialog stays
            // open.
            if (listView1.SelectedItems.Count != 1)
            {
                return;
            }
            // The camera is passed through this field, so it must be set before LoadNetCamera
            // runs.
            m_formServerInfo.m_NetCamera = (NetCamera)listView1.SelectedItems[0].Tag;
            m_formServerInfo.LoadNetCamera();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.listView1 = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colAddress = new System.Windows.Forms.ColumnHeader();
            this.colSerial = new System.Windows.Forms.ColumnHeader();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colName, this.colAddress, this.colSerial });
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(12, 12);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(400, 180);
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.DoubleClick += new System.EventHandler(this.btnOK_Click);
            this.colName.Text = "Name";
            this.colName.Width = 130;
            this.colAddress.Text = "Address";
            this.colAddress.Width = 130;
            this.colSerial.Text = "Serial No.";
            this.colSerial.Width = 130;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(12, 202);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 25);
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(256, 202);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(337, 202);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.Text = "Cancel";
            // 
            // FormFindEp
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 239);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFindEp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Search cameras";
            this.Load += new System.EventHandler(this.FormFindEp_Load);
            this.ResumeLayout(false);
        }
    }
}
