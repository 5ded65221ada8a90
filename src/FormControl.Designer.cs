namespace _350Client
{
    partial class FormControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormControl));
            this.btnRcSnapBurst = new System.Windows.Forms.Button();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.btnRcSnap = new System.Windows.Forms.Button();
            this.btnRcRec = new System.Windows.Forms.Button();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.cbRcRec = new System.Windows.Forms.CheckBox();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.btnRcPassword = new System.Windows.Forms.Button();
            this.lbSnapInterval = new System.Windows.Forms.Label();
            this.tbRcInterval = new System.Windows.Forms.TrackBar();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.selRcRecDur = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dtpickRc = new System.Windows.Forms.DateTimePicker();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.btnSound = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.tbRcMotion = new System.Windows.Forms.TrackBar();
            this.lbMdSense = new System.Windows.Forms.Label();
            this.cbRcIR = new System.Windows.Forms.CheckBox();
            this.cbRcMD = new System.Windows.Forms.CheckBox();
            this.gbRcFrameRate = new System.Windows.Forms.GroupBox();
            this.tbRcFrameRate = new System.Windows.Forms.TrackBar();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.selRcResolution = new System.Windows.Forms.ComboBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbRcBright = new System.Windows.Forms.TrackBar();
            this.tbRcSatur = new System.Windows.Forms.TrackBar();
            this.tbRcContrast = new System.Windows.Forms.TrackBar();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.rbRc60Hz = new System.Windows.Forms.RadioButton();
            this.rbRc50Hz = new System.Windows.Forms.RadioButton();
            this.btnInitRC = new System.Windows.Forms.Button();
            this.btnDefault = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.txtStatus1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbFWVersion = new System.Windows.Forms.Label();
            this.bkRecCountDown = new System.ComponentModel.BackgroundWorker();
            this.groupBox9.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcInterval)).BeginInit();
            this.groupBox6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcMotion)).BeginInit();
            this.gbRcFrameRate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcFrameRate)).BeginInit();
            this.groupBox11.SuspendLayout();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcBright)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcSatur)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcContrast)).BeginInit();
            this.groupBox7.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRcSnapBurst
            // 
            this.btnRcSnapBurst.AccessibleDescription = null;
            this.btnRcSnapBurst.AccessibleName = null;
            resources.ApplyResources(this.btnRcSnapBurst, "btnRcSnapBurst");
            this.btnRcSnapBurst.BackgroundImage = null;
            this.btnRcSnapBurst.Font = null;
            this.btnRcSnapBurst.Name = "btnRcSnapBurst";
            this.btnRcSnapBurst.UseVisualStyleBackColor = true;
            this.btnRcSnapBurst.Click += new System.EventHandler(this.btnRcSnapBurst_Click);
            // 
            // groupBox9
            // 
            this.groupBox9.AccessibleDescription = null;
            this.groupBox9.AccessibleName = null;
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.BackColor = System.Drawing.Color.Transparent;
            this.groupBox9.BackgroundImage = null;
            this.groupBox9.Controls.Add(this.btnRcSnap);
            this.groupBox9.Font = null;
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // btnRcSnap
            // 
            this.btnRcSnap.AccessibleDescription = null;
            this.btnRcSnap.AccessibleName = null;
            resources.ApplyResources(this.btnRcSnap, "btnRcSnap");
            this.btnRcSnap.BackgroundImage = null;
            this.btnRcSnap.Font = null;
            this.btnRcSnap.Name = "btnRcSnap";
            this.btnRcSnap.UseVisualStyleBackColor = true;
            this.btnRcSnap.Click += new System.EventHandler(this.btnRcSnap_Click);
            // 
            // btnRcRec
            // 
            this.btnRcRec.AccessibleDescription = null;
            this.btnRcRec.AccessibleName = null;
            resources.ApplyResources(this.btnRcRec, "btnRcRec");
            this.btnRcRec.BackgroundImage = null;
            this.btnRcRec.Font = null;
            this.btnRcRec.Name = "btnRcRec";
            this.btnRcRec.UseVisualStyleBackColor = true;
            this.btnRcRec.Click += new System.EventHandler(this.btnRcRec_Click);
            // 
            // groupBox10
            // 
            this.groupBox10.AccessibleDescription = null;
            this.groupBox10.AccessibleName = null;
            resources.ApplyResources(this.groupBox10, "groupBox10");
            this.groupBox10.BackColor = System.Drawing.Color.Transparent;
            this.groupBox10.BackgroundImage = null;
            this.groupBox10.Controls.Add(this.btnRcRec);
            this.groupBox10.Controls.Add(this.cbRcRec);
            this.groupBox10.Font = null;
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.TabStop = false;
            // 
            // cbRcRec
            // 
            this.cbRcRec.AccessibleDescription = null;
            this.cbRcRec.AccessibleName = null;
            resources.ApplyResources(this.cbRcRec, "cbRcRec");
            this.cbRcRec.BackgroundImage = null;
            this.cbRcRec.Font = null;
            this.cbRcRec.Name = "cbRcRec";
            this.cbRcRec.UseVisualStyleBackColor = true;
            // 
            // groupBox15
            // 
            this.groupBox15.AccessibleDescription = null;
            this.groupBox15.AccessibleName = null;
            resources.ApplyResources(this.groupBox15, "groupBox15");
            this.groupBox15.BackgroundImage = null;
            this.groupBox15.Controls.Add(this.btnRcPassword);
            this.groupBox15.Font = null;
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.TabStop = false;
            // 
            // btnRcPassword
            // 
            this.btnRcPassword.AccessibleDescription = null;
            this.btnRcPassword.AccessibleName = null;
            resources.ApplyResources(this.btnRcPassword, "btnRcPassword");
            this.btnRcPassword.BackgroundImage = null;
            this.btnRcPassword.Font = null;
            this.btnRcPassword.Name = "btnRcPassword";
            this.btnRcPassword.UseVisualStyleBackColor = true;
            this.btnRcPassword.Click += new System.EventHandler(this.btnRcPassword_Click);
            // 
            // lbSnapInterval
            // 
            this.lbSnapInterval.AccessibleDescription = null;
            this.lbSnapInterval.AccessibleName = null;
            resources.ApplyResources(this.lbSnapInterval, "lbSnapInterval");
            this.lbSnapInterval.Font = null;
            this.lbSnapInterval.Name = "lbSnapInterval";
            // 
            // tbRcInterval
            // 
            this.tbRcInterval.AccessibleDescription = null;
            this.tbRcInterval.AccessibleName = null;
            resources.ApplyResources(this.tbRcInterval, "tbRcInterval");
            this.tbRcInterval.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbRcInterval.BackgroundImage = null;
            this.tbRcInterval.Font = null;
            this.tbRcInterval.Maximum = 30;
            this.tbRcInterval.Minimum = 1;
            this.tbRcInterval.Name = "tbRcInterval";
            this.tbRcInterval.TickFrequency = 3;
            this.tbRcInterval.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.tbRcInterval.Value = 5;
            this.tbRcInterval.ValueChanged += new System.EventHandler(this.tbRcInterval_ValueChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.AccessibleDescription = null;
            this.groupBox6.AccessibleName = null;
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.BackColor = System.Drawing.Color.Transparent;
            this.groupBox6.BackgroundImage = null;
            this.groupBox6.Controls.Add(this.btnRcSnapBurst);
            this.groupBox6.Controls.Add(this.lbSnapInterval);
            this.groupBox6.Controls.Add(this.tbRcInterval);
            this.groupBox6.Font = null;
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.AccessibleDescription = null;
            this.groupBox4.AccessibleName = null;
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.BackColor = System.Drawing.Color.Transparent;
            this.groupBox4.BackgroundImage = null;
            this.groupBox4.Controls.Add(this.selRcRecDur);
            this.groupBox4.Font = null;
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // selRcRecDur
            // 
            this.selRcRecDur.AccessibleDescription = null;
            this.selRcRecDur.AccessibleName = null;
            resources.ApplyResources(this.selRcRecDur, "selRcRecDur");
            this.selRcRecDur.BackgroundImage = null;
            this.selRcRecDur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selRcRecDur.Font = null;
            this.selRcRecDur.FormattingEnabled = true;
            this.selRcRecDur.Items.AddRange(new object[] {
            resources.GetString("selRcRecDur.Items"),
            resources.GetString("selRcRecDur.Items1"),
            resources.GetString("selRcRecDur.Items2"),
            resources.GetString("selRcRecDur.Items3"),
            resources.GetString("selRcRecDur.Items4")});
            this.selRcRecDur.Name = "selRcRecDur";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.dtpickRc);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // dtpickRc
            // 
            this.dtpickRc.AccessibleDescription = null;
            this.dtpickRc.AccessibleName = null;
            resources.ApplyResources(this.dtpickRc, "dtpickRc");
            this.dtpickRc.BackgroundImage = null;
            this.dtpickRc.CalendarFont = null;
            this.dtpickRc.Font = null;
            this.dtpickRc.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpickRc.Name = "dtpickRc";
            // 
            // groupBox14
            // 
            this.groupBox14.AccessibleDescription = null;
            this.groupBox14.AccessibleName = null;
            resources.ApplyResources(this.groupBox14, "groupBox14");
            this.groupBox14.BackgroundImage = null;
            this.groupBox14.Controls.Add(this.btnSound);
            this.groupBox14.Font = null;
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.TabStop = false;
            // 
            // btnSound
            // 
            this.btnSound.AccessibleDescription = null;
            this.btnSound.AccessibleName = null;
            resources.ApplyResources(this.btnSound, "btnSound");
            this.btnSound.BackgroundImage = null;
            this.btnSound.Font = null;
            this.btnSound.Name = "btnSound";
            this.btnSound.UseVisualStyleBackColor = true;
            this.btnSound.Click += new System.EventHandler(this.btnSound_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.AccessibleDescription = null;
            this.groupBox5.AccessibleName = null;
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.BackColor = System.Drawing.Color.Transparent;
            this.groupBox5.BackgroundImage = null;
            this.groupBox5.Controls.Add(this.tbRcMotion);
            this.groupBox5.Controls.Add(this.lbMdSense);
            this.groupBox5.Controls.Add(this.cbRcIR);
            this.groupBox5.Controls.Add(this.cbRcMD);
            this.groupBox5.Font = null;
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // tbRcMotion
            // 
            this.tbRcMotion.AccessibleDescription = null;
            this.tbRcMotion.AccessibleName = null;
            resources.ApplyResources(this.tbRcMotion, "tbRcMotion");
            this.tbRcMotion.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbRcMotion.BackgroundImage = null;
            this.tbRcMotion.Font = null;
            this.tbRcMotion.Maximum = 30;
            this.tbRcMotion.Name = "tbRcMotion";
            this.tbRcMotion.TickFrequency = 10;
            this.tbRcMotion.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.tbRcMotion.ValueChanged += new System.EventHandler(this.tbRcMotion_ValueChanged);
            // 
            // lbMdSense
            // 
            this.lbMdSense.AccessibleDescription = null;
            this.lbMdSense.AccessibleName = null;
            resources.ApplyResources(this.lbMdSense, "lbMdSense");
            this.lbMdSense.Font = null;
            this.lbMdSense.Name = "lbMdSense";
            // 
            // cbRcIR
            // 
            this.cbRcIR.AccessibleDescription = null;
            this.cbRcIR.AccessibleName = null;
            resources.ApplyResources(this.cbRcIR, "cbRcIR");
            this.cbRcIR.BackgroundImage = null;
            this.cbRcIR.Font = null;
            this.cbRcIR.Name = "cbRcIR";
            this.cbRcIR.UseVisualStyleBackColor = true;
            // 
            // cbRcMD
            // 
            this.cbRcMD.AccessibleDescription = null;
            this.cbRcMD.AccessibleName = null;
            resources.ApplyResources(this.cbRcMD, "cbRcMD");
            this.cbRcMD.BackgroundImage = null;
            this.cbRcMD.Font = null;
            this.cbRcMD.Name = "cbRcMD";
            this.cbRcMD.UseVisualStyleBackColor = true;
            // 
            // gbRcFrameRate
            // 
            this.gbRcFrameRate.AccessibleDescription = null;
            this.gbRcFrameRate.AccessibleName = null;
            resources.ApplyResources(this.gbRcFrameRate, "gbRcFrameRate");
            this.gbRcFrameRate.BackgroundImage = null;
            this.gbRcFrameRate.Controls.Add(this.tbRcFrameRate);
            this.gbRcFrameRate.Font = null;
            this.gbRcFrameRate.Name = "gbRcFrameRate";
            this.gbRcFrameRate.TabStop = false;
            // 
            // tbRcFrameRate
            // 
            this.tbRcFrameRate.AccessibleDescription = null;
            this.tbRcFrameRate.AccessibleName = null;
            resources.ApplyResources(this.tbRcFrameRate, "tbRcFrameRate");
            this.tbRcFrameRate.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbRcFrameRate.BackgroundImage = null;
            this.tbRcFrameRate.Font = null;
            this.tbRcFrameRate.Maximum = 6;
            this.tbRcFrameRate.Minimum = 1;
            this.tbRcFrameRate.Name = "tbRcFrameRate";
            this.tbRcFrameRate.Value = 6;
            this.tbRcFrameRate.ValueChanged += new System.EventHandler(this.tbRcFrameRate_ValueChanged);
            // 
            // groupBox11
            // 
            this.groupBox11.AccessibleDescription = null;
            this.groupBox11.AccessibleName = null;
            resources.ApplyResources(this.groupBox11, "groupBox11");
            this.groupBox11.BackColor = System.Drawing.Color.Transparent;
            this.groupBox11.BackgroundImage = null;
            this.groupBox11.Controls.Add(this.selRcResolution);
            this.groupBox11.Font = null;
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.TabStop = false;
            // 
            // selRcResolution
            // 
            this.selRcResolution.AccessibleDescription = null;
            this.selRcResolution.AccessibleName = null;
            resources.ApplyResources(this.selRcResolution, "selRcResolution");
            this.selRcResolution.BackgroundImage = null;
            this.selRcResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selRcResolution.Font = null;
            this.selRcResolution.FormattingEnabled = true;
            this.selRcResolution.Items.AddRange(new object[] {
            resources.GetString("selRcResolution.Items"),
            resources.GetString("selRcResolution.Items1"),
            resources.GetString("selRcResolution.Items2")});
            this.selRcResolution.Name = "selRcResolution";
            // 
            // groupBox8
            // 
            this.groupBox8.AccessibleDescription = null;
            this.groupBox8.AccessibleName = null;
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.BackColor = System.Drawing.Color.Transparent;
            this.groupBox8.BackgroundImage = null;
            this.groupBox8.Controls.Add(this.label4);
            this.groupBox8.Controls.Add(this.label3);
            this.groupBox8.Controls.Add(this.label2);
            this.groupBox8.Controls.Add(this.tbRcBright);
            this.groupBox8.Controls.Add(this.tbRcSatur);
            this.groupBox8.Controls.Add(this.tbRcContrast);
            this.groupBox8.Font = null;
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // tbRcBright
            // 
            this.tbRcBright.AccessibleDescription = null;
            this.tbRcBright.AccessibleName = null;
            resources.ApplyResources(this.tbRcBright, "tbRcBright");
            this.tbRcBright.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbRcBright.BackgroundImage = null;
            this.tbRcBright.Font = null;
            this.tbRcBright.Maximum = 15;
            this.tbRcBright.Name = "tbRcBright";
            this.tbRcBright.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // tbRcSatur
            // 
            this.tbRcSatur.AccessibleDescription = null;
            this.tbRcSatur.AccessibleName = null;
            resources.ApplyResources(this.tbRcSatur, "tbRcSatur");
            this.tbRcSatur.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbRcSatur.BackgroundImage = null;
            this.tbRcSatur.Font = null;
            this.tbRcSatur.Maximum = 15;
            this.tbRcSatur.Name = "tbRcSatur";
            this.tbRcSatur.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // tbRcContrast
            // 
            this.tbRcContrast.AccessibleDescription = null;
            this.tbRcContrast.AccessibleName = null;
            resources.ApplyResources(this.tbRcContrast, "tbRcContrast");
            this.tbRcContrast.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbRcContrast.BackgroundImage = null;
            this.tbRcContrast.Font = null;
            this.tbRcContrast.Maximum = 15;
            this.tbRcContrast.Name = "tbRcContrast";
            this.tbRcContrast.TickFrequency = 0;
            this.tbRcContrast.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // groupBox7
            // 
            this.groupBox7.AccessibleDescription = null;
            this.groupBox7.AccessibleName = null;
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.BackColor = System.Drawing.Color.Transparent;
            this.groupBox7.BackgroundImage = null;
            this.groupBox7.Controls.Add(this.rbRc60Hz);
            this.groupBox7.Controls.Add(this.rbRc50Hz);
            this.groupBox7.Font = null;
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // rbRc60Hz
            // 
            this.rbRc60Hz.AccessibleDescription = null;
            this.rbRc60Hz.AccessibleName = null;
            resources.ApplyResources(this.rbRc60Hz, "rbRc60Hz");
            this.rbRc60Hz.BackgroundImage = null;
            this.rbRc60Hz.Font = null;
            this.rbRc60Hz.Name = "rbRc60Hz";
            this.rbRc60Hz.TabStop = true;
            this.rbRc60Hz.UseVisualStyleBackColor = true;
            // 
            // rbRc50Hz
            // 
            this.rbRc50Hz.AccessibleDescription = null;
            this.rbRc50Hz.AccessibleName = null;
            resources.ApplyResources(this.rbRc50Hz, "rbRc50Hz");
            this.rbRc50Hz.BackgroundImage = null;
            this.rbRc50Hz.Font = null;
            this.rbRc50Hz.Name = "rbRc50Hz";
            this.rbRc50Hz.TabStop = true;
            this.rbRc50Hz.UseVisualStyleBackColor = true;
            // 
            // btnInitRC
            // 
            this.btnInitRC.AccessibleDescription = null;
            this.btnInitRC.AccessibleName = null;
            resources.ApplyResources(this.btnInitRC, "btnInitRC");
            this.btnInitRC.BackgroundImage = null;
            this.btnInitRC.Font = null;
            this.btnInitRC.Name = "btnInitRC";
            this.btnInitRC.UseVisualStyleBackColor = true;
            this.btnInitRC.Click += new System.EventHandler(this.btnInitRC_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.AccessibleDescription = null;
            this.btnDefault.AccessibleName = null;
            resources.ApplyResources(this.btnDefault, "btnDefault");
            this.btnDefault.BackgroundImage = null;
            this.btnDefault.Font = null;
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.AccessibleDescription = null;
            this.statusStrip1.AccessibleName = null;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.BackgroundImage = null;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.txtStatus1});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.SizingGrip = false;
            // 
            // txtStatus1
            // 
            this.txtStatus1.AccessibleDescription = null;
            this.txtStatus1.AccessibleName = null;
            resources.ApplyResources(this.txtStatus1, "txtStatus1");
            this.txtStatus1.BackgroundImage = null;
            this.txtStatus1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.txtStatus1.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.txtStatus1.ForeColor = System.Drawing.Color.OrangeRed;
            this.txtStatus1.Name = "txtStatus1";
            // 
            // lbFWVersion
            // 
            this.lbFWVersion.AccessibleDescription = null;
            this.lbFWVersion.AccessibleName = null;
            resources.ApplyResources(this.lbFWVersion, "lbFWVersion");
            this.lbFWVersion.Font = null;
            this.lbFWVersion.ForeColor = System.Drawing.Color.Blue;
            this.lbFWVersion.Name = "lbFWVersion";
            // 
            // bkRecCountDown
            // 
            this.bkRecCountDown.WorkerSupportsCancellation = true;
            this.bkRecCountDown.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkRecCountDown_DoWork);
            this.bkRecCountDown.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkRecCountDown_RunWorkerCompleted);
            // 
            // FormControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BackgroundImage = null;
            this.Controls.Add(this.lbFWVersion);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnInitRC);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.gbRcFrameRate);
            this.Controls.Add(this.groupBox11);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox14);
            this.Controls.Add(this.groupBox9);
            this.Controls.Add(this.groupBox10);
            this.Controls.Add(this.groupBox15);
            this.Controls.Add(this.groupBox6);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormControl";
            this.Load += new System.EventHandler(this.FormControl_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormControl_FormClosed);
            this.groupBox9.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbRcInterval)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcMotion)).EndInit();
            this.gbRcFrameRate.ResumeLayout(false);
            this.gbRcFrameRate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcFrameRate)).EndInit();
            this.groupBox11.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcBright)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcSatur)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbRcContrast)).EndInit();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public System.Windows.Forms.ToolStripStatusLabel txtStatus1;
        public System.Windows.Forms.Button btnRcSnapBurst;
        public System.Windows.Forms.GroupBox groupBox9;
        public System.Windows.Forms.Button btnRcSnap;
        public System.Windows.Forms.Button btnRcRec;
        public System.Windows.Forms.GroupBox groupBox10;
        public System.Windows.Forms.CheckBox cbRcRec;
        public System.Windows.Forms.GroupBox groupBox15;
        public System.Windows.Forms.Button btnRcPassword;
        public System.Windows.Forms.Label lbSnapInterval;
        public System.Windows.Forms.TrackBar tbRcInterval;
        public System.Windows.Forms.GroupBox groupBox6;
        public System.Windows.Forms.GroupBox groupBox4;
        public System.Windows.Forms.ComboBox selRcRecDur;
        public System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.DateTimePicker dtpickRc;
        public System.Windows.Forms.GroupBox groupBox14;
        public System.Windows.Forms.Button btnSound;
        public System.Windows.Forms.GroupBox groupBox5;
        public System.Windows.Forms.TrackBar tbRcMotion;
        public System.Windows.Forms.Label lbMdSense;
        public System.Windows.Forms.CheckBox cbRcIR;
        public System.Windows.Forms.CheckBox cbRcMD;
        public System.Windows.Forms.GroupBox gbRcFrameRate;
        public System.Windows.Forms.TrackBar tbRcFrameRate;
        public System.Windows.Forms.GroupBox groupBox11;
        public System.Windows.Forms.ComboBox selRcResolution;
        public System.Windows.Forms.GroupBox groupBox8;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.TrackBar tbRcBright;
        public System.Windows.Forms.TrackBar tbRcSatur;
        public System.Windows.Forms.TrackBar tbRcContrast;
        public System.Windows.Forms.GroupBox groupBox7;
        public System.Windows.Forms.RadioButton rbRc60Hz;
        public System.Windows.Forms.RadioButton rbRc50Hz;
        public System.Windows.Forms.Button btnInitRC;
        public System.Windows.Forms.Button btnDefault;
        public System.Windows.Forms.StatusStrip statusStrip1;
        public System.Windows.Forms.Label lbFWVersion;
        public System.ComponentModel.BackgroundWorker bkRecCountDown;
    }
}
