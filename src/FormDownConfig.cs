/*
 * Collects two choices before a download and hands them back through public fields rather than
 * DialogResult. The caller reads m_sDefDir and m_nDefMethod after the form closes and trusts them
 * only when m_res is 0. The folder box starts from the folder passed in, the browse button can
 * replace it, and OK copies both choices out and closes. Cancel, Escape (through CancelButton) and
 * the window's close box all leave m_res at -1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace _350Client
{
    /// <summary>
    /// Asked before a download: the folder the files go to, and what to do with a file that was
    /// partly downloaded before: 1 resume it, 2 start it again. m_res is 0 when OK was pressed.
    /// </summary>
    public class FormDownConfig : Form
    {
        public NetCamera m_netCamera = null;
        public string m_sDefDir = "";
        /// <summary>
        /// Mirrors rbResume, which starts checked, so 1 is also the result when the user leaves the
        /// choice alone.
        /// </summary>
        public int m_nDefMethod = 1;
        /// <summary>
        /// Stays -1 on any close but OK.
        /// </summary>
        public int m_res = -1;

        public FormDownConfig(Form1 fm, NetCamera nc, string sDir)
        {
            m_netCamera = nc;
            // With no folder remembered for this camera, the user's documents folder is offered.
            m_sDefDir = sDir != "" ? sDir : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            InitializeComponent();
            this.Text = "Download from " + nc.m_Name;
            txtDir.Text = m_sDefDir;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // The browser opens at the folder now typed, and a cancelled browse leaves the box as
            // it was.
            dlg.SelectedPath = txtDir.Text;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtDir.Text = dlg.SelectedPath;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The text is taken as typed; nothing here checks that the folder exists or is
            // writable.
            m_sDefDir = txtDir.Text;
            // Example: with "Start it again" chosen, rbResume is unchecked and the method becomes
            // 2.
            m_nDefMethod = rbResume.Checked ? 1 : 2;
            m_res = 0;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private Label lbDir;
        private TextBox txtDir;
        private Button btnBrowse;
        private GroupBox gbMethod;
        private RadioButton rbResume;
        private RadioButton rbRestart;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.lbDir = new Label();
            this.txtDir = new TextBox();
            this.btnBrowse = new Button();
            this.gbMethod = new GroupBox();
            this.rbResume = new RadioButton();
            this.rbRestart = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.gbMethod.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbDir, txtDir, btnBrowse
            // 
            this.lbDir.AutoSize = true;
            this.lbDir.Location = new Point(12, 15);
            this.lbDir.Name = "lbDir";
            this.lbDir.Text = "Save to:";
            this.txtDir.Location = new Point(12, 35);
            this.txtDir.Name = "txtDir";
            this.txtDir.Size = new Size(330, 22);
            this.btnBrowse.Location = new Point(348, 33);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(40, 26);
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // gbMethod: what to do with a file partly downloaded before
            // 
            this.gbMethod.Controls.Add(this.rbResume);
            this.gbMethod.Controls.Add(this.rbRestart);
            this.gbMethod.Location = new Point(12, 70);
            this.gbMethod.Name = "gbMethod";
            this.gbMethod.Size = new Size(376, 75);
            this.gbMethod.Text = "A partly downloaded file";
            this.rbResume.AutoSize = true;
            this.rbResume.Checked = true;
            this.rbResume.Location = new Point(12, 22);
            this.rbResume.Name = "rbResume";
            this.rbResume.Text = "Resume it";
            this.rbRestart.AutoSize = true;
            this.rbRestart.Location = new Point(12, 46);
            this.rbRestart.Name = "rbRestart";
            this.rbRestart.Text = "Start it again";
            // 
            // btnOK, btnCancel
            // 
            this.btnOK.Location = new Point(212, 158);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(85, 28);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new Point(303, 158);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FormDownConfig
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(400, 198);
            this.Controls.Add(this.lbDir);
            this.Controls.Add(this.txtDir);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.gbMethod);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDownConfig";
            this.StartPosition = FormStartPosition.CenterParent;
            this.gbMethod.ResumeLayout(false);
            this.gbMethod.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
