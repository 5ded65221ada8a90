/*
 * Pushes camera settings to a connected device over tcp_stream and reads them back. The main form
 * also uses it to manage its server list, send audio, change the password and switch the UI
 * language. timerRemoteSet walks curSetStep and writes a change frame only when a control differs
 * from the last reported value in m_RmStatus. timerRemoteGetAll walks curGetStep, offset by 100,
 * and sends one query frame per step. After each send the step is stored in curStatus and
 * backgroundWorker1 is started, and both ticks act only while curStatus equals ST_CONNECTED, so a
 * sequence pauses until curStatus is set back. Every frame starts with a 4-byte header: command
 * type, command code, then a big-endian payload length, and every write in this file holds
 * lock(this).
 */
namespace _350Client
{
    using _350Client.Properties;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Handles one settings step per tick. It builds a frame for curSetStep, sends it only if
        /// the form value differs from m_RmStatus, and then advances curSetStep whether or not
        /// anything was sent. Once the step passes StatusRemote_MAX, the timer stops and the
        /// buttons and remote controls are enabled again.
        /// </summary>
        private void timerRemoteSet_Tick(object sender, EventArgs e)
        {
            // While an earlier step is waiting (curStatus holds that step), ticks return here
            // without advancing, which keeps the steps in order.
            if (this.curStatus == StatusNumber.ST_CONNECTED)
            {
                // Each case below clears needSend when the device already has the value, so
                // unchanged settings produce no traffic.
                bool needSend = true;
                byte[] buffer = null;
                // Without the control form no frame is built, but curSetStep still advances below,
                // so the steps are skipped rather than retried.
                if (this.IsFormControlAvailable())
                {
                    switch (this.curSetStep)
                    {
                        case StatusNumber.ST_DATETIME:
                            // 4-byte header plus a 7-byte payload, which matches the 7 in byte 3:
                            // year as two bytes, then month, day, hour, minute and second.
                            buffer = new byte[] { 0, 0x53, 0, 7, 0, 0, 0, 0, 0, 0, 0 };
                            // Any difference, down to the second, between the picker and the last
                            // reported date triggers a send of the whole date and time.
                            if (this.m_RmStatus.rmDate != this.m_formControl.dtpickRc.Value)
                            {
                                // The year goes low byte first, unlike the big-endian length
                                // fields. For 2024 (0x07E8), byte 4 is 0xE8 (232) and byte 5 is 7.
                                buffer[4] = (byte)(this.m_formControl.dtpickRc.Value.Year & 0xff);
                                buffer[5] = (byte)(this.m_formControl.dtpickRc.Value.Year / 0x100);
                                buffer[6] = (byte)this.m_formControl.dtpickRc.Value.Month;
                                buffer[7] = (byte)this.m_formControl.dtpickRc.Value.Day;
                                buffer[8] = (byte)this.m_formControl.dtpickRc.Value.Hour;
                                buffer[9] = (byte)this.m_formControl.dtpickRc.Value.Minute;
                                buffer[10] = (byte)this.m_formControl.dtpickRc.Value.Second;
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        case StatusNumber.ST_RECTIME:
                        {
                            // A 6-byte frame with a 2-byte payload. Byte 1 is the command code and
                            // byte 3 is the payload length, 2.
                            buffer = new byte[6];
                            buffer[1] = 0x55;
                            buffer[3] = 2;
                            // Maps the duration list index to seconds: 0→30, 1→60, 2→120, 3→600,
                            // 4→1800 (0x708). Any other index, including -1 for no selection,
                            // falls back to 30.
                            int recSeconds = 30;
                            if (this.m_formControl.selRcRecDur.SelectedIndex == 0)
                            {
                                recSeconds = 30;
                            }
                            else if (this.m_formControl.selRcRecDur.SelectedIndex == 1)
                            {
                                recSeconds = 60;
                            }
                            else if (this.m_formControl.selRcRecDur.SelectedIndex == 2)
                            {
                                recSeconds = 120;
                            }
                            else if (this.m_formControl.selRcRecDur.SelectedIndex == 3)
                            {
                                recSeconds = 600;
                            }
                            else if (this.m_formControl.selRcRecDur.SelectedIndex == 4)
                            {
                                recSeconds = 0x708;
                            }
                            else
                            {
                                recSeconds = 30;
                            }
                            // The comparison uses the mapped seconds, so m_RmStatus.rmRecTime must
                            // hold seconds in the same units.
                            if (this.m_RmStatus.rmRecTime != recSeconds)
                            {
                                // Seconds go high byte first. For 1800 (0x0708), byte 4 is 7 and
                                // byte 5 is 8.
                                buffer[4] = (byte)((recSeconds & 0xff00) >> 8);
                                buffer[5] = (byte)(recSeconds & 0xff);
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;
                        }
                        case StatusNumber.ST_DETECTMODE:
                            // This single-byte form (header with length 1, value at index 4) is
                            // shared by every remaining case. Only the command code in byte 1
                            // changes.
                            buffer = new byte[] { 0, 0x56, 0, 1, 0 };
                            if (this.m_RmStatus.rmDetectMode != this.m_formControl.cbRcMD.Checked)
                            {
                                // Utils.BoolToByte turns the checkbox state into the one payload
                                // byte.
                                buffer[4] = Utils.BoolToByte(this.m_formControl.cbRcMD.Checked);
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        case StatusNumber.ST_DETECTMODESEN:
                            buffer = new byte[] { 0, 0x57, 0, 1, 0 };
                            // The trackbar runs opposite to the stored sensitivity, so the value
                            // sent is Maximum minus Value. With Maximum 10 and Value 3,
                            // sensitivity 7 is compared and sent.
                            if (this.m_RmStatus.rmDetectSensitivity != (this.m_formControl.tbRcMotion.Maximum - this.m_formControl.tbRcMotion.Value))
                            {
                                buffer[4] = (byte)(this.m_formControl.tbRcMotion.Maximum - this.m_formControl.tbRcMotion.Value);
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        case StatusNumber.ST_DETECTIR:
                            buffer = new byte[] { 0, 0x58, 0, 1, 0 };
                            if (this.m_RmStatus.rmDetectIR != this.m_formControl.cbRcIR.Checked)
                            {
                                buffer[4] = Utils.BoolToByte(this.m_formControl.cbRcIR.Checked);
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        case StatusNumber.ST_SNAPINTERVAL:
                            buffer = new byte[] { 0, 90, 0, 1, 0 };
                            // Trackbar values are cast to byte, which keeps only the low 8 bits,
                            // so their ranges must stay within 0–255 to arrive intact.
                            if (this.m_RmStatus.rmSnapInterval != this.m_formControl.tbRcInterval.Value)
                            {
                                buffer[4] = (byte)this.m_formControl.tbRcInterval.Value;
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        case StatusNumber.ST_RESOLUTION:
                            buffer = new byte[] { 0, 0x54, 0, 1, 0 };
                            // The device numbers resolutions 1 to 3 and the list index is one
                            // lower. A send is skipped only when the selection already matches.
                            // The index 2 / value 3 match also needs exactly three list items;
                            // with any other item count, index 2 is sent as 3 again.
                            if ((this.m_formControl.selRcResolution.Items.Count == 3) && (this.m_RmStatus.rmResolution == 3) && (this.m_formControl.selRcResolution.SelectedIndex == 2))
                            {
                                needSend = false;
                            }
                            else if ((this.m_RmStatus.rmResolution == 2) && (this.m_formControl.selRcResolution.SelectedIndex == 1))
                            {
                                needSend = false;
                            }
                            else if ((this.m_RmStatus.rmResolution == 1) && (this.m_formControl.selRcResolution.SelectedIndex == 0))
                            {
                                needSend = false;
                            }
                            else
                            {
                                // No selection (-1) and any index outside 0–2 both send resolution
                                // 1. For example, index 1 while the device reports 3 sends 2.
                                if (this.m_formControl.selRcResolution.SelectedIndex != -1)
                                {
                                    if (this.m_formControl.selRcResolution.SelectedIndex == 2)
                                    {
                                        buffer[4] = 3;
                                    }
                                    else if (this.m_formControl.selRcResolution.SelectedIndex == 0)
                                    {
                                        buffer[4] = 1;
                                    }
                                    else if (this.m_formControl.selRcResolution.SelectedIndex == 1)
                                    {
                                        buffer[4] = 2;
                                    }
                                    else
                                    {
                                        buffer[4] = 1;
                                    }
                                }
                                else
                                {
                                    buffer[4] = 1;
                                }
                                // Set only on the paths that send a resolution frame, so it marks
                                // a resolution change actually sent to the device.
                                this.bResolutionChanged = true;
                            }
                            break;

                        case StatusNumber.ST_FREQ:
                            buffer = new byte[] { 0, 0x5b, 0, 1, 0 };
                            // The radio buttons map to payload values 100 (50 Hz) and 120 (60 Hz).
                            // A send happens only when the checked button disagrees with rmFreq,
                            // and nothing is sent when neither button is checked.
                            if ((this.m_RmStatus.rmFreq == 100) && this.m_formControl.rbRc50Hz.Checked)
                            {
                                needSend = false;
                            }
                            else if ((this.m_RmStatus.rmFreq == 120) && this.m_formControl.rbRc60Hz.Checked)
                            {
                                needSend = false;
                            }
                            else if (this.m_formControl.rbRc50Hz.Checked)
                            {
                                buffer[4] = 100;
                            }
                            else if (this.m_formControl.rbRc60Hz.Checked)
                            {
                                buffer[4] = 120;
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        case StatusNumber.ST_CONTRAST:
                            buffer = new byte[] { 0, 0x5c, 0, 1, 0 };
                            if (this.m_RmStatus.rmContrast != this.m_formControl.tbRcContrast.Value)
                            {
                                buffer[4] = (byte)this.m_formControl.tbRcContrast.Value;
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        case StatusNumber.ST_SATUR:
                            buffer = new byte[] { 0, 0x5d, 0, 1, 0 };
                            if (this.m_RmStatus.rmSatur != this.m_formControl.tbRcSatur.Value)
                            {
                                buffer[4] = (byte)this.m_formControl.tbRcSatur.Value;
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        case StatusNumber.ST_BRIGHT:
                            buffer = new byte[] { 0, 0x5e, 0, 1, 0 };
                            if (this.m_RmStatus.rmBright != this.m_formControl.tbRcBright.Value)
                            {
                                buffer[4] = (byte)this.m_formControl.tbRcBright.Value;
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        case StatusNumber.ST_FRAMERATE:
                            buffer = new byte[] { 0, 80, 0, 1, 0 };
                            // The frame-rate trackbar counts in steps of five: Value 3 is sent as
                            // 15, and rmFrameRate is compared against that product.
                            if (this.m_RmStatus.frameRate != (this.m_formControl.tbRcFrameRate.Value * 5))
                            {
                                buffer[4] = (byte)(this.m_formControl.tbRcFrameRate.Value * 5);
                            }
                            else
                            {
                                needSend = false;
                            }
                            break;

                        // Steps without a case, such as those between the defined settings, send
                        // nothing but still count as a step below.
                        default:
                            needSend = false;
                            break;
                    }
                }
                else
                {
                    needSend = false;
                }
                if (needSend)
                {
                    // The lock keeps this write from interleaving with other writers on
                    // tcp_stream, such as SendSoundData.
                    lock (this)
                    {
                        // The command type is filled in only at send time, so every case leaves
                        // byte 0 as a placeholder.
                        buffer[0] = this.cmdType_rc;
                        try
                        {
                            this.tcp_stream.Write(buffer, 0, buffer.Length);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5095 \n" + exception.Message, Resources.status14);
                        }
                    }
                    this.DebugBuffer("Remote Set:", buffer, buffer.Length);
                    // Storing the step in curStatus stops further ticks from acting until
                    // curStatus is set back to ST_CONNECTED. backgroundWorker1 is started on that
                    // state.
                    this.curStatus = this.curSetStep;
                    this.EnableButtons(false);
                    this.backgroundWorker1.RunWorkerAsync();
                }
                // The step advances on every acting tick, so an unchanged setting costs one tick
                // and no round trip.
                this.curSetStep += 1;
                // After the last step the sequence ends. This check runs on the same tick as the
                // final send, so the timer is stopped even while that last reply is outstanding.
                if (this.curSetStep > this.StatusRemote_MAX)
                {
                    this.txtStatusDisplayRouter(Resources.status7);
                    this.EnableButtons(true);
                    this.EnableRemoteControl(true);
                    this.timerRemoteSet.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Queries the device one setting per tick. Each request carries no payload and the same
        /// lifecycle as the set timer: send, store the step in curStatus, start backgroundWorker1.
        /// At the end it either opens the file dialog or resumes normal polling, depending on
        /// g_ActionOpenDialog.
        /// </summary>
        private void timerRemoteGetAll_Tick(object sender, EventArgs e)
        {
            if (this.curStatus == StatusNumber.ST_CONNECTED)
            {
                bool needSend = true;
                // Query frames are the bare 4-byte header. Bytes 2 and 3 stay 0, meaning an empty
                // payload.
                byte[] buffer = new byte[4];
                // curGetStep counts from StatusRemote_MIN + 100, so subtracting 100 maps it onto
                // the same StatusNumber values the set timer uses.
                switch (this.curGetStep - 100)
                {
                    case StatusNumber.ST_FRAMERATE:
                        buffer[1] = 0x10;
                        break;

                    case StatusNumber.ST_RECORD:
                        buffer[1] = 0x12;
                        break;

                    case StatusNumber.ST_DATETIME:
                        buffer[1] = 0x13;
                        break;

                    case StatusNumber.ST_RECTIME:
                        buffer[1] = 0x15;
                        break;

                    // Detect mode and detect sensitivity share one query code. Both steps send the
                    // same request.
                    case StatusNumber.ST_DETECTMODE:
                    case StatusNumber.ST_DETECTMODESEN:
                        buffer[1] = 0x16;
                        break;

                    case StatusNumber.ST_DETECTIR:
                        buffer[1] = 0x18;
                        break;

                    case StatusNumber.ST_SNAPINTERVAL:
                        buffer[1] = 0x1a;
                        break;

                    case StatusNumber.ST_RESOLUTION:
                        buffer[1] = 20;
                        break;

                    case StatusNumber.ST_FREQ:
                        buffer[1] = 0x1b;
                        break;

                    case StatusNumber.ST_CONTRAST:
                        buffer[1] = 0x1c;
                        break;

                    case StatusNumber.ST_SATUR:
                        buffer[1] = 0x1d;
                        break;

                    case StatusNumber.ST_BRIGHT:
                        buffer[1] = 30;
                        break;

                    case StatusNumber.ST_VERSION:
                        buffer[1] = 160;
                        break;

                    default:
                        needSend = false;
                        break;
                }
                if (needSend)
                {
                    buffer[0] = this.cmdType_rc;
                    lock (this)
                    {
                        try
                        {
                            this.tcp_stream.Write(buffer, 0, buffer.Length);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5188 \n" + exception.Message, Resources.status14);
                        }
                    }
                    // curStatus takes the offset value (step + 100), which keeps a pending query
                    // distinct from a pending set of the same setting.
                    this.curStatus = this.curGetStep;
                    this.EnableButtons(false);
                    this.backgroundWorker1.RunWorkerAsync();
                }
                // When the settings read was started to open the file dialog, the end point is the
                // fixed value 206 rather than StatusRemote_MAX + 100.
                if (this.g_ActionOpenDialog == 1)
                {
                    if ((int)this.curGetStep > 206)
                    {
                        this.timerRemoteGetAll.Enabled = false;
                        this.EnableRemoteControl(true);
                        // Uses the detection flags just read back. If motion or IR detection is
                        // on, the user is warned and DeLinkWebcam is called instead of opening
                        // FormFile.
                        if (this.m_RmStatus.rmDetectMode || this.m_RmStatus.rmDetectIR)
                        {
                            this.txtStatusDisplayRouter(Resources.status49);
                            MessageBox.Show(Resources.status49, Resources.msgtitle0, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            this.DeLinkWebcam();
                        }
                        else
                        {
                            this.m_formFile = new FormFile(this);
                            this.m_formFile.Show();
                            this.txtStatus1.Text = Resources.status4;
                        }
                        // Clearing the flag makes the next refresh use the normal end condition
                        // below.
                        this.g_ActionOpenDialog = 0;
                    }
                }
                else if (this.curGetStep > (this.StatusRemote_MAX + 100))
                {
                    // Normal refresh end: both checks read curGetStep before the increment below,
                    // so the timer stops on the tick after the one that handled the last step.
                    this.timerRemoteGetAll.Enabled = false;
                    this.EnableRemoteControl(true);
                    this.LightPollingSomeValue();
                }
                // Advances even when nothing was sent, so unknown steps are passed over.
                this.curGetStep += 1;
            }
        }

        /// <summary>
        /// Public pass-through to the private btnDefault_Click, with the same sender and arguments.
        /// </summary>
        public void FormControl_btnDefault_Click(object sender, EventArgs e)
        {
            this.btnDefault_Click(sender, e);
        }

        /// <summary>
        /// Sends one vendor command, then re-sends the current m_RmStatus values for resolution,
        /// recording time, sensitivity, snapshot interval, contrast, saturation, brightness and
        /// frame rate, forcing motion and IR detection off. It does not wait for replies and does
        /// not change curStatus.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            if (this.curStatus == StatusNumber.ST_CONNECTED)
            {
                // Reads the first selected server's NetCamera. At least one item must be selected,
                // and its Tag must be a NetCamera.
                NetCamera camera = (NetCamera) this.selVLCServer.SelectedItems[0].Tag;
                if (camera.m_supportRc == 1)
                {
                    this.DebugPrint("SetDefault In");
                    // The initial literal 0xff is a placeholder. Byte 0 is overwritten with
                    // cmdType_vendor on the next line, leaving a 2-byte payload of 0, 10.
                    byte[] buffer = new byte[] { 0xff, 1, 0, 2, 0, 10 };
                    buffer[0] = this.cmdType_vendor;
                    lock (this)
                    {
                        try
                        {
                            this.tcp_stream.Write(buffer, 0, buffer.Length);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5291 \n" + exception.Message, Resources.status14);
                        }
                    }
                    // One 16-byte array is reused for every wrapped frame. Only the first 9 or 10
                    // bytes are written each time, so leftover bytes from an earlier frame are
                    // never sent.
                    byte[] bytes = new byte[0x10];
                    // Each write is spaced 100 ms from the previous one. The ten sleeps block the
                    // calling thread for about one second in total.
                    Thread.Sleep(100);
                    lock (this)
                    {
                        // Vendor wrapper: bytes 0–3 are a vendor header whose length (5) covers a
                        // whole inner remote frame. Bytes 4–8 are that inner frame: command type,
                        // code, length 1 and the value. That makes 9 bytes written.
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        bytes[3] = 5;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 0x54;
                        bytes[6] = 0;
                        bytes[7] = 1;
                        bytes[8] = (byte)this.m_RmStatus.rmResolution;
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 9);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5316 \n" + exception.Message, Resources.status14);
                        }
                    }
                    Thread.Sleep(100);
                    lock (this)
                    {
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        // The wrapped recording-time frame has a 2-byte payload, so the outer
                        // length is 6 and 10 bytes are written.
                        bytes[3] = 6;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 0x55;
                        bytes[6] = 0;
                        bytes[7] = 2;
                        // Recording time goes big-endian as in the set timer: 600 seconds (0x0258)
                        // becomes 2 then 0x58.
                        bytes[8] = (byte)((this.m_RmStatus.rmRecTime & 0xff00) >> 8);
                        bytes[9] = (byte)(this.m_RmStatus.rmRecTime & 0xff);
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 10);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5339 \n" + exception.Message, Resources.status14);
                        }
                    }
                    Thread.Sleep(100);
                    lock (this)
                    {
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        bytes[3] = 5;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 0x56;
                        bytes[6] = 0;
                        bytes[7] = 1;
                        // Motion detection is always sent as 0 here, whatever m_RmStatus holds.
                        bytes[8] = 0;
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 9);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5362 \n" + exception.Message, Resources.status14);
                        }
                    }
                    Thread.Sleep(100);
                    lock (this)
                    {
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        bytes[3] = 5;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 0x57;
                        bytes[6] = 0;
                        bytes[7] = 1;
                        bytes[8] = (byte)this.m_RmStatus.rmDetectSensitivity;
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 9);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5385 \n" + exception.Message, Resources.status14);
                        }
                    }
                    Thread.Sleep(100);
                    lock (this)
                    {
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        bytes[3] = 5;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 0x58;
                        bytes[6] = 0;
                        bytes[7] = 1;
                        // IR detection is likewise always sent as 0.
                        bytes[8] = 0;
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 9);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5407 \n" + exception.Message, Resources.status14);
                        }
                    }
                    Thread.Sleep(100);
                    lock (this)
                    {
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        bytes[3] = 5;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 90;
                        bytes[6] = 0;
                        bytes[7] = 1;
                        bytes[8] = (byte)this.m_RmStatus.rmSnapInterval;
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 9);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5430 \n" + exception.Message, Resources.status14);
                        }
                    }
                    Thread.Sleep(100);
                    lock (this)
                    {
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        bytes[3] = 5;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 0x5c;
                        bytes[6] = 0;
                        bytes[7] = 1;
                        bytes[8] = (byte)this.m_RmStatus.rmContrast;
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 9);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5452 \n" + exception.Message, Resources.status14);
                        }
                    }
                    Thread.Sleep(100);
                    lock (this)
                    {
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        bytes[3] = 5;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 0x5d;
                        bytes[6] = 0;
                        bytes[7] = 1;
                        bytes[8] = (byte)this.m_RmStatus.rmSatur;
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 9);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5474 \n" + exception.Message, Resources.status14);
                        }
                    }
                    Thread.Sleep(100);
                    lock (this)
                    {
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        bytes[3] = 5;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 0x5e;
                        bytes[6] = 0;
                        bytes[7] = 1;
                        bytes[8] = (byte)this.m_RmStatus.rmBright;
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 9);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5496 \n" + exception.Message, Resources.status14);
                        }
                    }
                    Thread.Sleep(100);
                    lock (this)
                    {
                        bytes[0] = this.cmdType_vendor;
                        bytes[1] = 2;
                        bytes[2] = 0;
                        bytes[3] = 5;
                        bytes[4] = this.cmdType_rc;
                        bytes[5] = 80;
                        bytes[6] = 0;
                        bytes[7] = 1;
                        bytes[8] = (byte)this.m_RmStatus.frameRate;
                        try
                        {
                            this.tcp_stream.Write(bytes, 0, 9);
                        }
                        catch (Exception exception)
                        {
                            this.txtExceptionRouter("Line 5520 \n" + exception.Message, Resources.status14);
                        }
                    }
                    // The status message is shown once all writes have been attempted. A failed
                    // write is only reported through txtExceptionRouter and the remaining frames
                    // are still sent.
                    this.txtStatusDisplayRouter(Resources.status31);
                }
                else
                {
                    // Reached when the selected camera's m_supportRc is not 1. Nothing is sent.
                    this.ErrorMessage(11);
                }
            }
            else
            {
                this.ErrorMessage(1);
            }
        }

        private void menuSearch_Click(object sender, EventArgs e)
        {
        }

        private void btnAddSearch_Click(object sender, EventArgs e)
        {
            // The true flag passed to FormServerInfo is the only difference from btnAddNV_Click.
            FormServerInfo info = new FormServerInfo(this, true);
            if (info.ShowDialog() == DialogResult.OK)
            {
                // A duplicate only produces a message with the serial number. AddClientRegister
                // and LoadServerList run either way.
                if (this.CheckServerListExist(info.m_NetCamera))
                {
                    MessageBox.Show("SerialNo:" + info.m_NetCamera.m_serialNo.ToString() + Resources.msg3);
                }
                this.AddClientRegister(info.m_NetCamera);
                this.LoadServerList();
            }
        }

        private void btnAddNV_Click(object sender, EventArgs e)
        {
            // Same flow as btnAddSearch_Click but with false passed to FormServerInfo.
            FormServerInfo info = new FormServerInfo(this, false);
            if (info.ShowDialog() == DialogResult.OK)
            {
                if (this.CheckServerListExist(info.m_NetCamera))
                {
                    MessageBox.Show("SerialNo:" + info.m_NetCamera.m_serialNo.ToString() + Resources.msg3);
                }
                this.AddClientRegister(info.m_NetCamera);
                this.LoadServerList();
            }
        }

        private void selVLCServer_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Editing needs exactly one selected item. Zero or several selected items do nothing.
            if (this.selVLCServer.SelectedItems.Count == 1)
            {
                FormServerInfo info = new FormServerInfo(this, (NetCamera) this.selVLCServer.SelectedItems[0].Tag);
                if (info.ShowDialog() == DialogResult.OK)
                {
                    // The edited camera replaces the item's Tag before the register is updated and
                    // the list is reloaded from it.
                    this.selVLCServer.SelectedItems[0].Tag = info.m_NetCamera;
                    this.AddClientRegister(info.m_NetCamera);
                    this.LoadServerList();
                }
            }
        }

        private void btnDelNV_Click(object sender, EventArgs e)
        {
            // ClearRegister runs only after the user answers Yes.
            if (MessageBox.Show(Resources.msg8, Resources.msgtitle0, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                this.ClearRegister();
            }
        }

        /// <summary>
        /// Linear scan of the server list using NetCamera.Equals. It returns true on the first
        /// match and false for an empty list.
        /// </summary>
        private bool CheckServerListExist(NetCamera nc)
        {
            for (int i = 0; i < this.selVLCServer.Items.Count; i++)
            {
                // Items without a Tag are skipped, so they never count as a match.
                if (this.selVLCServer.Items[i].Tag != null)
                {
                    NetCamera listedCamera = (NetCamera) this.selVLCServer.Items[i].Tag;
                    if (listedCamera.Equals(nc))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void btnRcNV_Click(object sender, EventArgs e)
        {
        }

        private void menuRefreshRc_Click(object sender, EventArgs e)
        {
            // A refresh starts only while connected and while EnableRemoteControl_flag is set, so
            // it cannot start over a running sequence that has disabled remote control.
            if ((this.curStatus == StatusNumber.ST_CONNECTED) && this.EnableRemoteControl_flag)
            {
                // Restarts the query sequence from the first step, using the same +100 offset that
                // timerRemoteGetAll_Tick subtracts.
                this.curGetStep = this.StatusRemote_MIN + 100;
                this.timerRemoteGetAll.Enabled = true;
                this.EnableRemoteControl(false);
            }
        }

        /// <summary>
        /// Public pass-through to the private btnSound_Click.
        /// </summary>
        public void FormControl_btnSound_Click(object sender, EventArgs e)
        {
            this.btnSound_Click(sender, e);
        }

        private void btnSound_Click(object sender, EventArgs e)
        {
            // The control form's recording flag decides whether this click stops or starts audio,
            // so it must stay in step with recorder.
            if (this.m_formControl.recording)
            {
                // STATUS_OFF means no connection. Audio can be started or stopped in any other
                // state.
                if (this.curStatus != StatusNumber.STATUS_OFF)
                {
                    // The recorder is dropped after RecStop, so a later start always builds a new
                    // SoundRecord.
                    this.recorder.RecStop();
                    this.recorder = null;
                    this.m_formControl.recording = false;
                    this.m_formControl.btnSound.Text = Resources.btnSoundText;
                }
                else
                {
                    this.ErrorMessage(1);
                }
            }
            else if (this.curStatus != StatusNumber.STATUS_OFF)
            {
                // Each start records to the same fixed file name.
                this.recorder = new SoundRecord(this, SoundRecord.SoundUsage.UseRecord);
                this.recorder.SetFileName("test1.wav");
                this.recorder.RecStart();
                // soundPacketsSent counts the sound packets sent since this start.
                this.soundPacketsSent = 0;
                this.m_formControl.recording = true;
                this.m_formControl.btnSound.Text = Resources.btnSoundText2;
            }
            else
            {
                this.ErrorMessage(1);
            }
        }

        /// <summary>
        /// Sends one audio packet as a 4-byte header followed by the raw data. The header length is
        /// the packet size in big-endian order.
        /// </summary>
        public void SendSoundData(byte[] buff, int bufSize)
        {
            lock (this)
            {
                // Only the low 16 bits of bufSize reach the header. For 1024 (0x0400), bytes 2 and
                // 3 are 4 and 0.
                int n = bufSize & 0xffff;
                byte[] array = new byte[] { 0, 0xa7, (byte) ((n & 0xff00) >> 8), (byte) (n & 0xff) };
                array[0] = this.cmdType_rc;
                try
                {
                    // Both writes happen under one lock, so no other frame can land between this
                    // header and its data.
                    this.tcp_stream.Write(array, 0, 4);
                    this.tcp_stream.Write(buff, 0, bufSize);
                    this.DebugPrint("Sound send:" + bufSize.ToString());
                    // The counter rises only when both writes succeed. A thrown write skips it.
                    this.soundPacketsSent++;
                }
                catch (Exception exception)
                {
                    this.txtExceptionRouter("Line 5735 \n" + exception.Message);
                }
            }
        }

        /// <summary>
        /// Public pass-through to the private btnRcPassword_Click.
        /// </summary>
        public void FormControl_btnRcPassword_Click(object sender, EventArgs e)
        {
            this.btnRcPassword_Click(sender, e);
        }

        /// <summary>
        /// Changes the device password: builds a vendor frame holding the default user name and the
        /// new password, sends it, then hands the result to backgroundWorker1 with curStatus set to
        /// ST_CHANGEPASSWORD.
        /// </summary>
        private void btnRcPassword_Click(object sender, EventArgs e)
        {
            if (this.curStatus != StatusNumber.ST_CONNECTED)
            {
                this.ErrorMessage(1);
            }
            else if (this.m_connectNetCamera.m_authorized == 1)
            {
                // The dialog gets the current password. The change is offered only to connections
                // with m_authorized equal to 1.
                FormPassword passwordForm = new FormPassword(this, this.m_connectNetCamera.m_password);
                if (passwordForm.ShowDialog() == DialogResult.OK)
                {
                    int index = 0;
                    // An empty new password sends nothing, and the dialog closes without any
                    // status change.
                    if (passwordForm.sNewPassword != "")
                    {
                        byte[] buffer = Encoding.ASCII.GetBytes(this.g_defaultUsername);
                        // The payload is a length byte and the user name, then a length byte and
                        // the password. For a user name of 5 characters and a password of 8,
                        // payloadLength = 2 + 5 + 8 = 15 and the array is 19 bytes long.
                        int payloadLength = (2 + buffer.Length) + passwordForm.sNewPassword.Length;
                        byte[] array = new byte[payloadLength + 4];
                        array[0] = this.cmdType_vendor;
                        array[1] = 4;
                        array[2] = 0;
                        // The payload length fits in byte 3 only, with byte 2 left at 0.
                        array[3] = (byte) payloadLength;
                        array[4] = (byte) buffer.Length;
                        Array.Copy(buffer, 0, array, 5, buffer.Length);
                        // index points just past the user name, where the password's length byte
                        // goes. With a 5-character name it is 10, and the password occupies bytes
                        // 11 to 18.
                        index = 5 + buffer.Length;
                        byte[] bytes = Encoding.ASCII.GetBytes(passwordForm.sNewPassword);
                        array[index] = (byte) bytes.Length;
                        index++;
                        Array.Copy(bytes, 0, array, index, bytes.Length);
                        lock (this)
                        {
                            try
                            {
                                this.tcp_stream.Write(array, 0, array.Length);
                            }
                            catch (Exception exception)
                            {
                                this.txtExceptionRouter("Line 5786 \n" + exception.Message);
                            }
                        }
                        // The new password is kept in m_newPass so it is still available once the
                        // worker runs.
                        this.curStatus = StatusNumber.ST_CHANGEPASSWORD;
                        this.EnableRemoteControl(false);
                        this.m_newPass = passwordForm.sNewPassword;
                        this.backgroundWorker1.RunWorkerAsync();
                    }
                }
            }
            else
            {
                this.txtStatusDisplayRouter(Resources.status35);
            }
        }

        /// <summary>
        /// With the command-line parameter "/debug" the change-log dialog opens. Otherwise only the
        /// version string is shown.
        /// </summary>
        private void menuChangeLog_Click(object sender, EventArgs e)
        {
            if (g_sCmdLineParameter == "/debug")
            {
                new FormChangeLog().ShowDialog();
            }
            else
            {
                MessageBox.Show(sVersion, this.sAppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void tMenuStopScroll_Click(object sender, EventArgs e)
        {
            // Flips the debug log's auto-scroll flag. The menu text then switches between two
            // fixed labels to match the new state.
            this.g_debugLog_Scrolling = !this.g_debugLog_Scrolling;
            if (this.g_debugLog_Scrolling)
            {
                this.tMenuStopScroll.Text = "停止滚动";
            }
            else
            {
                this.tMenuStopScroll.Text = "自动滚动";
            }
        }

        /// <summary>
        /// Switches the current thread's UI culture to zh-CN and reapplies resources. The two
        /// language menu checks are kept mutually exclusive.
        /// </summary>
        private void menuCHS_Click(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("zh-CN");
            this.ApplyResource();
            this.menuENU.Checked = false;
            this.menuCHS.Checked = true;
        }

        private void menuENU_Click(object sender, EventArgs e)
        {
            // Same as menuCHS_Click with en-US.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
            this.ApplyResource();
            this.menuENU.Checked = true;
            this.menuCHS.Checked = false;
        }

        /// <summary>
        /// Depth-first walk over every nested control, applying the resources stored under each
        /// control's Name. The parent itself is not updated here.
        /// </summary>
        private static void ApplyControlRes(ComponentResourceManager resources, Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                resources.ApplyResources(control, control.Name);
                ApplyControlRes(resources, control);
            }
        }

        /// <summary>
        /// Applies resources to the drop-down items of a menu item, then recurses into each. Items
        /// that are not ToolStripMenuItem have no drop-down list and are left unchanged.
        /// </summary>
        private static void ApplyMenuRes(ComponentResourceManager resources, ToolStripItem parent)
        {
            if (parent is ToolStripMenuItem)
            {
                foreach (ToolStripItem item in ((ToolStripMenuItem) parent).DropDownItems)
                {
                    resources.ApplyResources(item, item.Name);
                    ApplyMenuRes(resources, item);
                }
            }
        }
    }
}
