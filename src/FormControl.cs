/*
 * Edits a remote camera's settings in a child window that works through the main form passed to
 * its constructor. Load locks the main form's remote and language menus, resets its recording
 * countdown fields, titles the window with the camera's name and address, and fills the resolution
 * list. Closing stops the main form's remote timers, unlinks the webcam and unlocks those menus.
 * Most buttons forward their clicks to matching main-form handlers. A background worker counts
 * down the recording time on the main form's shared nCountDown, and its completion handler
 * restores the controls according to the result string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
namespace _350Client
{
    public partial class FormControl : Form
    {
        public Form1 m_mainForm = null;
        /// <summary>
        /// True only between Load and FormClosed.
        /// </summary>
        public bool isWindow = false;
        public bool recording = false;
        /// <summary>
        /// Supplies the base label texts from this form's resources; the ValueChanged handlers
        /// append the current slider value to them.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager g_resource = new System.ComponentModel.ComponentResourceManager(typeof(FormControl));
        public FormControl(Form1 fm)
        {
            m_mainForm = fm;
            InitializeComponent();
            
        }
        private void FormControl_Load(object sender, EventArgs e)
        {
            m_mainForm.cMenuRemote.Enabled = false;
            m_mainForm.menuLang.Enabled = false;
            m_mainForm.g_RecCountDownOver = 0;
            m_mainForm.g_RecTempValue = 0;
            this.Text = m_mainForm.m_connectNetCamera.m_Name + "@" + m_mainForm.m_connectNetCamera.m_Address;
            isWindow = true;
            txtStatus1.Width = statusStrip1.Width;

            // bNoWebcam goes false when any ';'-separated media path entry begins with "webcam".
            bool bNoWebcam = true;
            string[] mediaPaths = m_mainForm.m_connectNetCamera.m_MediaPath.Split(';');
            if (mediaPaths.Length > 0)
            {
                for (int i = 0; i < mediaPaths.Length; i++)
                {
                    if (mediaPaths[i].IndexOf("webcam") == 0)
                    {
                        bNoWebcam = false;
                        break;
                    }
                }
            }

            // The main form's flag decides whether the settings controls start enabled.
            // timerSetRemote is switched on here and switched off again in FormClosed.
            EnableRemoteControl(m_mainForm.EnableRemoteControl_flag);
            m_mainForm.timerSetRemote.Enabled = true;

            // CUSTOM_CALVATRO always gets all three resolutions. Other builds offer QVGA only when
            // no media path starts with "webcam". VGA stays at index 0, which btnInitRC_Click
            // selects.
            if (Form1.g_Custom == Form1.CustomType.CUSTOM_CALVATRO)
            {
                selRcResolution.Items.Clear();
                selRcResolution.Items.Add("VGA (640*480)");   
                selRcResolution.Items.Add("HD (1280*720)");
                selRcResolution.Items.Add("QVGA(320*240)"); 
            }
            else
            {
                selRcResolution.Items.Clear();
                selRcResolution.Items.Add("VGA (640*480)");
                selRcResolution.Items.Add("HD (1280*720)");
                if (bNoWebcam == true)
                {
                    selRcResolution.Items.Add("QVGA(320*240)"); 
                }
                
            }
            

            
            
        }
        private void FormControl_FormClosed(object sender, FormClosedEventArgs e)
        {
            isWindow = false;
            // Both remote timers are stopped before DeLinkWebcam runs. The 500 ms sleep blocks the
            // UI thread before the main form's menus are re-enabled.
            m_mainForm.timerRemoteGetAll.Enabled = false;
            m_mainForm.timerSetRemote.Enabled = false;
            
            m_mainForm.DeLinkWebcam();
            Thread.Sleep(500);
            m_mainForm.cMenuRemote.Enabled = true;
            m_mainForm.menuLang.Enabled = true;
            m_mainForm.txtStatus1.Text = "";
        }
        /// <summary>
        /// EnableRemoteControl leaves btnRcRec alone, so this is the only method here that changes
        /// the record button.
        /// </summary>
        public void EnableRecButtons(bool bS)
        {
            btnRcRec.Enabled = bS;
        }
        public void EnableRemoteControl(bool bs)
        {
            btnDefault.Enabled = bs;
            btnRcSnap.Enabled = bs;
            btnRcSnapBurst.Enabled = bs;
            btnInitRC.Enabled = bs;
            btnRcPassword.Enabled = bs;
            selRcRecDur.Enabled = bs;
            tbRcMotion.Enabled = bs;
            dtpickRc.Enabled = bs;
            rbRc50Hz.Enabled = bs;
            rbRc60Hz.Enabled = bs;
            selRcResolution.Enabled = bs;
            tbRcBright.Enabled = bs;
            tbRcContrast.Enabled = bs;
            tbRcInterval.Enabled = bs;
            tbRcSatur.Enabled = bs;
            tbRcFrameRate.Enabled = bs;
            btnSound.Enabled = bs;
        }


        private void tbRcInterval_ValueChanged(object sender, EventArgs e)
        {
            // For example, a value of 5 produces the base text followed by "(5s)".
            lbSnapInterval.Text = g_resource.GetString("lbSnapInterval.Text") + "(" + tbRcInterval.Value.ToString() + "s)";
        }

        

        private void tbRcMotion_ValueChanged(object sender, EventArgs e)
        {
            // For example, a value of 12 produces the base text, a space, then "12".
            lbMdSense.Text = g_resource.GetString("lbMdSense.Text") + " " + tbRcMotion.Value.ToString();
        }
        /// <summary>
        /// After a Yes answer, every setting control is reset on this form. The resulting value
        /// changes refresh the interval, motion and frame-rate labels, so an interval of 3 shows
        /// "(3s)" and a frame rate of 6 shows "(30 fps)". SelectedIndex 0 requires both lists to
        /// hold at least one item.
        /// </summary>
        private void btnInitRC_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show(_350Client.Properties.Resources.msg2, _350Client.Properties.Resources.msgtitle0, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (dr == DialogResult.Yes)
            {
                tbRcInterval.Value = 3;
                selRcRecDur.SelectedIndex = 0;
                selRcResolution.SelectedIndex = 0;
                cbRcMD.Checked = false;
                cbRcIR.Checked = false;
                tbRcMotion.Value = tbRcMotion.Minimum;
                dtpickRc.Value = DateTime.Now;
                rbRc50Hz.Checked = true;
                rbRc60Hz.Checked = false;
                tbRcContrast.Value = 8;
                tbRcSatur.Value = 8;
                tbRcBright.Value = 8;
                tbRcFrameRate.Value = 6;
            }
        }

        /// <summary>
        /// The button handlers below only pass the sender and event args on to the main form.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            m_mainForm.FormControl_btnDefault_Click(sender, e);
        }

        private void btnRcPassword_Click(object sender, EventArgs e)
        {
            m_mainForm.FormControl_btnRcPassword_Click(sender, e);
        }

        private void btnRcSnap_Click(object sender, EventArgs e)
        {
            m_mainForm.FormControl_btnRcSnap_Click(sender, e);
        }

        private void btnRcRec_Click(object sender, EventArgs e)
        {
            m_mainForm.FormControl_btnRcRec_Click(sender, e);
        }

        private void btnRcSnapBurst_Click(object sender, EventArgs e)
        {
            m_mainForm.FormControl_btnRcSnapBurst_Click(sender, e);
        }

        private void btnSound_Click(object sender, EventArgs e)
        {
            m_mainForm.FormControl_btnSound_Click(sender, e);
        }

        /// <summary>
        /// Runs off the UI thread and touches only main-form fields. The countdown starts from
        /// rmRecTime and drops by one each second. When it reaches 0, the result stays null. For
        /// example, starting at 10, the no-space check runs only once the count is 7, and it needs
        /// lightPollingRecStatus to be 4 at that moment. Any other code that drives the count to
        /// -9999 or below ends the loop with "manulstop".
        /// </summary>
        private void bkRecCountDown_DoWork(object sender, DoWorkEventArgs e)
        {
            int startCount;
            m_mainForm.nCountDown = 30;
            m_mainForm.nCountDown = m_mainForm.m_RmStatus.rmRecTime;
            startCount = m_mainForm.nCountDown;
            while (m_mainForm.nCountDown > 0)
            {
                Thread.Sleep(1000);
                m_mainForm.nCountDown--;

                if (startCount - m_mainForm.nCountDown == 3 && m_mainForm.lightPollingRecStatus == 4)
                {
                    m_mainForm.nCountDown = -1;
                    e.Result = "nospace";
                    break;
                }
                else if (m_mainForm.nCountDown <= (-9999))
                {
                    m_mainForm.nCountDown = -1;
                    e.Result = "manulstop";
                    break;
                }
            }
        
        }

        /// <summary>
        /// BackgroundWorker raises this on the context that started it, so it can update the
        /// controls. "manulstop" calls the record click handler with null arguments, which the main
        /// form's handler receives. A null result sets g_RecCountDownOver to 1, and Load resets it
        /// to 0.
        /// </summary>
        private void bkRecCountDown_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null && e.Result.ToString() == "nospace")
            {
                btnRcRec.Text = _350Client.Properties.Resources.btnRcRecText;
                EnableRemoteControl(true);
                txtStatus1.Text = _350Client.Properties.Resources.status32;
            }
            else if (e.Result != null && e.Result.ToString() == "shutdown")
            {
                btnRcRec.Text = _350Client.Properties.Resources.btnRcRecText;
                EnableRemoteControl(true);
                txtStatus1.Text = _350Client.Properties.Resources.status33;
            }
            else if (e.Result != null && e.Result.ToString() == "manulstop")
            {
                btnRcRec_Click(null, null);
                EnableRemoteControl(true);
                txtStatus1.Text = _350Client.Properties.Resources.status34;
            }
            else
            {
                m_mainForm.g_RecCountDownOver = 1;
            }
        }

        private void tbRcFrameRate_ValueChanged(object sender, EventArgs e)
        {
            // The slider range of 1 to 6 maps to 5 to 30 fps, so a value of 4 shows "(20 fps)".
            int fps=tbRcFrameRate.Value*5;
            gbRcFrameRate.Text = g_resource.GetString("gbRcFrameRate.Text") + "(" + fps.ToString() + " fps)";
        }
    }
}
