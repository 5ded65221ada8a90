/*
 * Builds a small fixed-size dialog whose read-only, scrolling text box is filled once, in the
 * constructor, with the product version and a fixed list of features; the OK button returns
 * DialogResult.OK, and Enter presses it as the AcceptButton.
 */
using System;
using System.Windows.Forms;

namespace _350Client
{
    /// <summary>
    /// Shows the program's change log, read-only.
    /// </summary>
    public class FormChangeLog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox txtLog;
        private Button btnOK;

        public FormChangeLog()
        {
            // InitializeComponent must run first, since txtLog is null until it creates the box.
            InitializeComponent();
            // Lines end in \r\n because a multiline TextBox starts a new line only at that pair;
            // the version comes from the running assembly.
            txtLog.Text = "WebCam Client " + Application.ProductVersion + "\r\n"
                + "- Camera list kept in the registry; add by hand or by search, edit, delete.\r\n"
                + "- Live view over the LAN (RTSP) and over P2P, in one or four cells.\r\n"
                + "- Remote control: settings, record, snapshot, talk, password, defaults.\r\n"
                + "- Remote files: list, protect, delete, download with resume, thumbnails.\r\n"
                + "- Chinese and English interface.\r\n";
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so it stays null here and only the
            // base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtLog = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtLog
            // 
            this.txtLog.Location = new System.Drawing.Point(12, 12);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(460, 200);
            this.txtLog.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(397, 222);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // FormChangeLog
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(484, 259);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChangeLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change log";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
