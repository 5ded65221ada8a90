/*
 * Dialog that shows and edits the connection settings of one NetCamera. The constructor used picks
 * the mode: add a camera, add one and search for devices at once, or edit an existing camera. On
 * load, a camera passed in fills the controls through LoadNetCamera; otherwise a new empty
 * NetCamera is created. btnOK_Click checks the input, copies it into m_NetCamera and closes with
 * DialogResult.OK, while a failed check leaves the dialog open.
 */
using _350Client.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;

namespace _350Client
{
    public class FormServerInfo : Form
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox txtIP;
        private Label label1;
        private TextBox txtRcPort;
        private Label label2;
        private Button btnOK;
        private Button btnCancel;
        private TextBox txtRtspPort;
        private Label label3;
        private TextBox txtUID;
        private Label label4;
        private ListView listView1;
        private Label label5;
        private Button btnNewSearch;
        private TextBox txtName;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label lbPass;
        private TextBox txtPassword;
        private GroupBox groupBox3;
        private Label label6;
        private Label label7;
        private TextBox txtTUTKPass;
        private TextBox textBox2;
        private TextBox txtTUTKID;
        private Label label8;
        private TextBox txtNickName;
        public Form1 m_MainForm;
        /// <summary>
        /// Camera whose values the form shows, and the same object that btnOK_Click writes the
        /// edited values back into.
        /// </summary>
        public NetCamera m_NetCamera;
        /// <summary>
        /// Set to true only by the constructor that takes a NetCamera; on load it locks the UID and
        /// IP boxes.
        /// </summary>
        private bool bEditing;
        /// <summary>
        /// Set by the two-argument constructor; makes FormServerInfo_Load run the device search
        /// straight away.
        /// </summary>
        private bool bAutoSearch;

		#region 构造函数

		public FormServerInfo(Form1 fm)
        {
            this.m_MainForm = fm;
            this.bEditing = false;
            this.InitializeComponent();
        }

        /// <summary>
        /// Same as adding a new camera, but bAutoSearch opens the device search as soon as the form
        /// loads.
        /// </summary>
        public FormServerInfo(Form1 fm, bool bAutoSearch)
        {
            this.m_MainForm = fm;
            this.bEditing = false;
            this.bAutoSearch = bAutoSearch;
            this.InitializeComponent();
        }

        public FormServerInfo(Form1 fm, NetCamera nc)
        {
            this.m_MainForm = fm;
            this.m_NetCamera = nc;
            this.bEditing = true;
            this.InitializeComponent();
        }
		#endregion

		private void FormServerInfo_Load(object sender, EventArgs e)
        {
            // Runs after the constructor, so a null camera here means add mode and gets a new
            // empty object.
            if (this.m_NetCamera == null)
            {
                this.m_NetCamera = new NetCamera();
            }
            else
            {
                this.LoadNetCamera();
            }
            // In edit mode UID and IP cannot be changed, so the camera's identity stays fixed
            // while the other fields are edited.
            if (this.bEditing)
            {
                this.txtUID.ReadOnly = true;
                this.txtIP.ReadOnly = true;
            }
            else
            {
                this.txtUID.ReadOnly = false;
                this.txtIP.ReadOnly = false;
            }
            if (this.bAutoSearch)
            {
                // Passes null sender and args, which btnNewSearch_Click does not read.
                this.btnNewSearch_Click(null, null);
                if (this.m_NetCamera == null)
                {
                    base.Close();
                }
            }
        }

        /// <summary>
        /// Copies m_NetCamera into the controls and does nothing when it is null.
        /// </summary>
        public void LoadNetCamera()
        {
            if (this.m_NetCamera != null)
            {
                this.txtNickName.Text = this.m_NetCamera.m_Name;
                this.txtIP.Text = this.m_NetCamera.m_Address;
                // A non-empty serial number takes priority over m_UID for the UID box.
                if (this.m_NetCamera.m_serialNo != "")
                {
                    this.txtUID.Text = this.m_NetCamera.m_serialNo;
                }
                else
                {
                    this.txtUID.Text = this.m_NetCamera.m_UID;
                }
                this.txtRtspPort.Text = this.m_NetCamera.m_RtspPort.ToString();
                this.txtRcPort.Text = this.m_NetCamera.m_RcPort.ToString();
                this.txtTUTKID.Text = this.m_NetCamera.m_TUTKID;
                this.txtTUTKPass.Text = this.m_NetCamera.m_TUTKPassword;
                string mediaPath = this.m_NetCamera.m_MediaPath;
                string[] paths;
                int index;
                string url;
                paths = mediaPath.Split(';');
                this.listView1.Items.Clear();
                if (paths.GetLength(0) > 0)
                {
                    for (index = 0; index < paths.GetLength(0); index++)
                    {
                        if (paths[index].IndexOf("webcam") == 0 || paths[index].IndexOf("mjwebcam") == 0)
                        {
                            url = string.Concat(new string[]
                            {
                                "rtsp://",
                                this.m_NetCamera.m_Address,
                                ":",
                                this.m_NetCamera.m_RtspPort.ToString(),
                                "/",
                                paths[index]
                            });
                            this.listView1.Items.Add(url);
                        }
                    }
                }
                // The password box and its label appear only when m_authorized is 1, and
                // btnOK_Click asks for a password only while the box is visible.
                if (this.m_NetCamera.m_authorized == 1)
                {
                    this.txtPassword.Text = this.m_NetCamera.m_password;
                    this.txtPassword.Visible = true;
                    this.lbPass.Visible = true;
                    return;
                }
                this.txtPassword.Visible = false;
                this.lbPass.Visible = false;
            }
        }

        private void btnNewSearch_Click(object sender, EventArgs e)
        {
            FormFindEp findForm;
            // This form is passed to the search dialog; its result is only traced, and the dialog
            // is disposed after it closes.
            findForm = new FormFindEp(this);
            if (findForm.ShowDialog() == DialogResult.OK)
            {
                Trace.WriteLine("seleck ok");
            }
            findForm.Dispose();
        }

        /// <summary>
        /// Each failed check returns and leaves the dialog open, and the IP and port checks return
        /// without any message.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            int rcPort;
            int rtspPort;
            rcPort = 0;
            rtspPort = 0;
            if (this.txtIP.Text.Trim() == "")
            {
                return;
            }
            if (!int.TryParse(this.txtRcPort.Text.Trim(), out rcPort))
            {
                return;
            }
            if (!int.TryParse(this.txtRtspPort.Text.Trim(), out rtspPort))
            {
                return;
            }
            // Both ports must lie in 1025..9999. Example: an RC port of 80 sets the text to "5566"
            // and returns, so the next OK press goes on with 5566.
            if (rcPort <= 1024 || rcPort >= 10000)
            {
                this.txtRcPort.Text = "5566";
                return;
            }
            if (rtspPort <= 1024 || rtspPort >= 10000)
            {
                this.txtRtspPort.Text = "7070";
                return;
            }
            // An empty nickname is filled with "CAM_" plus the UID text and reported through msg12
            // further down. The dialog stays open so the generated name can be seen, and the next
            // OK press stores it in m_Name.
            bool bNickNameEmpty= false;
            if (this.txtNickName.Text.Trim().Equals(""))
            {
                bNickNameEmpty= true;
                this.txtNickName.Text = "CAM_" + this.txtUID.Text;
            }
            else
            {
                this.m_NetCamera.m_Name = this.txtNickName.Text.Trim();
            }
            // These assignments run before the password and nickname checks, so m_NetCamera is
            // already changed even when one of those checks returns.
            this.m_NetCamera.m_serialNo = this.txtUID.Text.Trim();
            this.m_NetCamera.m_Address = this.txtIP.Text;
            this.m_NetCamera.m_RtspPort = int.Parse(this.txtRtspPort.Text);
            this.m_NetCamera.m_RcPort = int.Parse(this.txtRcPort.Text);
            this.m_NetCamera.m_supportRc = 1;
            this.m_NetCamera.m_TUTKID = this.txtTUTKID.Text.Trim();
            this.m_NetCamera.m_TUTKPassword = this.txtTUTKPass.Text;
            string mediaPath = this.m_NetCamera.m_MediaPath;
            string[] paths;
            paths = mediaPath.Split(';');
            // A media path with more than two entries is reset to the two default paths.
            if (paths.Length == 0 || paths.Length > 2)
            {
                this.m_NetCamera.m_MediaPath = "mjwebcam;webcam";
            }
            if (this.txtPassword.Visible && this.txtPassword.Text == "")
            {
                MessageBox.Show(Resources.msg6, Resources.msgtitle0, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (bNickNameEmpty)
            {
                MessageBox.Show(Resources.msg12, Resources.msgtitle0, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The password is stored only after every check has passed, just before the dialog
            // closes with OK.
            this.m_NetCamera.m_password = this.txtPassword.Text;
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the form's resource file through ApplyResources,
        /// looked up under each control's own name. groupBox1 holds the address, ports and stream
        /// list, groupBox2 the UID, nickname and password, and groupBox3 the TUTK boxes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(FormServerInfo));
            this.txtIP = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtRcPort = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtRtspPort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtUID = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.label5 = new System.Windows.Forms.Label();
            this.btnNewSearch = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbPass = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtNickName = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtTUTKPass = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.txtTUTKID = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            base.SuspendLayout();
            componentResourceManager.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.AccessibleDescription = null;
            this.txtIP.AccessibleName = null;
            this.txtIP.BackgroundImage = null;
            this.txtIP.Font = null;
            this.txtIP.Name = "txtIP";
            componentResourceManager.ApplyResources(this.label1, "label1");
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            this.label1.ForeColor = System.Drawing.Color.BlueViolet;
            this.label1.Name = "label1";
            componentResourceManager.ApplyResources(this.txtRcPort, "txtRcPort");
            this.txtRcPort.AccessibleDescription = null;
            this.txtRcPort.AccessibleName = null;
            this.txtRcPort.BackgroundImage = null;
            this.txtRcPort.Font = null;
            this.txtRcPort.Name = "txtRcPort";
            componentResourceManager.ApplyResources(this.label2, "label2");
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            this.label2.ForeColor = System.Drawing.Color.BlueViolet;
            this.label2.Name = "label2";
            componentResourceManager.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            componentResourceManager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            componentResourceManager.ApplyResources(this.txtRtspPort, "txtRtspPort");
            this.txtRtspPort.AccessibleDescription = null;
            this.txtRtspPort.AccessibleName = null;
            this.txtRtspPort.BackgroundImage = null;
            this.txtRtspPort.Font = null;
            this.txtRtspPort.Name = "txtRtspPort";
            componentResourceManager.ApplyResources(this.label3, "label3");
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            this.label3.ForeColor = System.Drawing.Color.BlueViolet;
            this.label3.Name = "label3";
            componentResourceManager.ApplyResources(this.txtUID, "txtUID");
            this.txtUID.AccessibleDescription = null;
            this.txtUID.AccessibleName = null;
            this.txtUID.BackgroundImage = null;
            this.txtUID.Font = null;
            this.txtUID.Name = "txtUID";
            componentResourceManager.ApplyResources(this.label4, "label4");
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            this.label4.ForeColor = System.Drawing.Color.BlueViolet;
            this.label4.Name = "label4";
            componentResourceManager.ApplyResources(this.listView1, "listView1");
            this.listView1.AccessibleDescription = null;
            this.listView1.AccessibleName = null;
            this.listView1.BackgroundImage = null;
            this.listView1.Font = null;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.List;
            componentResourceManager.ApplyResources(this.label5, "label5");
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            this.label5.ForeColor = System.Drawing.Color.BlueViolet;
            this.label5.Name = "label5";
            componentResourceManager.ApplyResources(this.btnNewSearch, "btnNewSearch");
            this.btnNewSearch.AccessibleDescription = null;
            this.btnNewSearch.AccessibleName = null;
            this.btnNewSearch.BackgroundImage = null;
            this.btnNewSearch.Font = null;
            this.btnNewSearch.Name = "btnNewSearch";
            this.btnNewSearch.UseVisualStyleBackColor = true;
            this.btnNewSearch.Click += new System.EventHandler(this.btnNewSearch_Click);
            componentResourceManager.ApplyResources(this.txtName, "txtName");
            this.txtName.AccessibleDescription = null;
            this.txtName.AccessibleName = null;
            this.txtName.BackgroundImage = null;
            this.txtName.Font = null;
            this.txtName.Name = "txtName";
            componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.listView1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtRtspPort);
            this.groupBox1.Controls.Add(this.txtRcPort);
            this.groupBox1.Controls.Add(this.txtIP);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            componentResourceManager.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.lbPass);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtPassword);
            this.groupBox2.Controls.Add(this.txtName);
            this.groupBox2.Controls.Add(this.txtNickName);
            this.groupBox2.Controls.Add(this.txtUID);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            componentResourceManager.ApplyResources(this.lbPass, "lbPass");
            this.lbPass.AccessibleDescription = null;
            this.lbPass.AccessibleName = null;
            this.lbPass.ForeColor = System.Drawing.Color.BlueViolet;
            this.lbPass.Name = "lbPass";
            componentResourceManager.ApplyResources(this.label8, "label8");
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            this.label8.ForeColor = System.Drawing.Color.BlueViolet;
            this.label8.Name = "label8";
            componentResourceManager.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.AccessibleDescription = null;
            this.txtPassword.AccessibleName = null;
            this.txtPassword.BackgroundImage = null;
            this.txtPassword.Font = null;
            this.txtPassword.Name = "txtPassword";
            componentResourceManager.ApplyResources(this.txtNickName, "txtNickName");
            this.txtNickName.AccessibleDescription = null;
            this.txtNickName.AccessibleName = null;
            this.txtNickName.BackgroundImage = null;
            this.txtNickName.Font = null;
            this.txtNickName.Name = "txtNickName";
            componentResourceManager.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.AccessibleDescription = null;
            this.groupBox3.AccessibleName = null;
            this.groupBox3.BackgroundImage = null;
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.txtTUTKPass);
            this.groupBox3.Controls.Add(this.textBox2);
            this.groupBox3.Controls.Add(this.txtTUTKID);
            this.groupBox3.Font = null;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            componentResourceManager.ApplyResources(this.label6, "label6");
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            this.label6.ForeColor = System.Drawing.Color.BlueViolet;
            this.label6.Name = "label6";
            componentResourceManager.ApplyResources(this.label7, "label7");
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            this.label7.ForeColor = System.Drawing.Color.BlueViolet;
            this.label7.Name = "label7";
            componentResourceManager.ApplyResources(this.txtTUTKPass, "txtTUTKPass");
            this.txtTUTKPass.AccessibleDescription = null;
            this.txtTUTKPass.AccessibleName = null;
            this.txtTUTKPass.BackgroundImage = null;
            this.txtTUTKPass.Font = null;
            this.txtTUTKPass.Name = "txtTUTKPass";
            componentResourceManager.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.AccessibleDescription = null;
            this.textBox2.AccessibleName = null;
            this.textBox2.BackgroundImage = null;
            this.textBox2.Font = null;
            this.textBox2.Name = "textBox2";
            componentResourceManager.ApplyResources(this.txtTUTKID, "txtTUTKID");
            this.txtTUTKID.AccessibleDescription = null;
            this.txtTUTKID.AccessibleName = null;
            this.txtTUTKID.BackgroundImage = null;
            this.txtTUTKID.Font = null;
            this.txtTUTKID.Name = "txtTUTKID";
            componentResourceManager.ApplyResources(this, "$this");
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            base.Controls.Add(this.groupBox3);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnNewSearch);
            base.Controls.Add(this.btnOK);
            this.Font = null;
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormServerInfo";
            base.Load += new System.EventHandler(this.FormServerInfo_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
