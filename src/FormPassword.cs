/*
 * Checks a password change locally before anything is sent. The caller passes the current password
 * in, the dialog compares the typed old one with it and the two new entries with each other, and
 * only then sets DialogResult.OK. The caller should read sNewPassword only after an OK result.
 */
using System;
using System.Windows.Forms;

namespace _350Client
{
    /// <summary>
    /// Asks the camera's old password and the new one twice. OK closes the dialog only when the old
    /// one matches and the two new ones agree, and leaves the new one in sNewPassword.
    /// </summary>
    public class FormPassword : Form
    {
        /// <summary>
        /// Stays empty unless OK passes both checks.
        /// </summary>
        public string sNewPassword = "";
        private string m_currentPassword;

        private Label label1;
        private Label label2;
        private Label label3;
        private Label lbTip;
        private TextBox txtOldPassword;
        private TextBox txtNewPassword;
        private TextBox txtNewPassword2;
        private Button btnOK;
        private Button btnCancel;

        public FormPassword(Form1 fm, string currentPassword)
        {
            m_currentPassword = currentPassword;
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The comparison is ordinal and case-sensitive; each failed check keeps the dialog
            // open with a message in lbTip.
            if (txtOldPassword.Text != m_currentPassword)
            {
                lbTip.Text = "The old password is wrong.";
                return;
            }
            // Two empty new boxes agree, so an empty new password is accepted.
            if (txtNewPassword.Text != txtNewPassword2.Text)
            {
                lbTip.Text = "The two new passwords differ.";
                return;
            }
            sNewPassword = txtNewPassword.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbTip = new System.Windows.Forms.Label();
            this.txtOldPassword = new System.Windows.Forms.TextBox();
            this.txtNewPassword = new System.Windows.Forms.TextBox();
            this.txtNewPassword2 = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Size = new System.Drawing.Size(110, 20);
            this.label1.Name = "label1";
            this.label1.Text = "Old password";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Size = new System.Drawing.Size(110, 20);
            this.label2.Name = "label2";
            this.label2.Text = "New password";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 75);
            this.label3.Size = new System.Drawing.Size(110, 20);
            this.label3.Name = "label3";
            this.label3.Text = "Repeat it";
            // 
            // txtOldPassword
            // 
            this.txtOldPassword.Location = new System.Drawing.Point(130, 12);
            this.txtOldPassword.Size = new System.Drawing.Size(150, 20);
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.UseSystemPasswordChar = true;
            // 
            // txtNewPassword
            // 
            this.txtNewPassword.Location = new System.Drawing.Point(130, 42);
            this.txtNewPassword.Size = new System.Drawing.Size(150, 20);
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.UseSystemPasswordChar = true;
            // 
            // txtNewPassword2
            // 
            this.txtNewPassword2.Location = new System.Drawing.Point(130, 72);
            this.txtNewPassword2.Size = new System.Drawing.Size(150, 20);
            this.txtNewPassword2.Name = "txtNewPassword2";
            this.txtNewPassword2.UseSystemPasswordChar = true;
            // 
            // lbTip
            // 
            this.lbTip.Location = new System.Drawing.Point(12, 100);
            this.lbTip.Size = new System.Drawing.Size(268, 20);
            this.lbTip.Name = "lbTip";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(124, 125);
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(205, 125);
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // FormPassword
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(294, 162);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtOldPassword);
            this.Controls.Add(this.txtNewPassword);
            this.Controls.Add(this.txtNewPassword2);
            this.Controls.Add(this.lbTip);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
