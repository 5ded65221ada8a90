/*
 * Plays camera video and audio over a peer-to-peer session into a grid of picture-box panels, and
 * drives a camera's recording, snapshot, settings and file transfer over a TCP command stream.
 * StartP2PAV opens a session for the selected device and stores a new TutkClient in the selected
 * panel's MyVideoPlayer tag. It then starts one video thread and one audio thread per panel; each
 * pulls frames from the client's buffer lists and paces them against the shared g_ShowTimestamp
 * counter. StopP2PAV clears the running flag, closes the session, aborts both threads and resets
 * the panel. On the TCP side, short commands starting with cmdType_rc are written under lock(this)
 * and answered by 6-byte replies whose byte 1 echoes the command and byte 5 carries a status.
 * Timer handlers poll that status, push changed settings from the control form, and fetch missing
 * thumbnails for the file list.
 */
namespace _350Client
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.IO;
    using System.Net.Sockets;
    using System.Resources;
    using System.Security.Principal;
    using System.Management;
    using System.Threading;
    using Microsoft.DirectX.DirectSound;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using _350Client.Properties;
    using System.Linq;

    public partial class Form1 : Form
    {
        
        /// <summary>
        /// Video loop for one panel, started by StartP2PAV with the panel index as its argument; it
        /// never returns and ends only when StopP2PAV aborts the thread. Each pass rereads the
        /// panel's Tag, so it always works on the client currently attached to that panel.
        /// </summary>
        void doShowWork(object id)
        {           
            int iPanel = (int)id;
            TutkFrame oFrame=null;
            // Pass length in milliseconds. It is both the sleep time and the amount the playback
            // clock advances per pass.
            UInt32 unSleep = 20;           

            while (true)
            {
                MyVideoPlayer vPlayer = (MyVideoPlayer)vlc_panel_s[iPanel].Tag;
                TutkClient tc = vPlayer.m_TutkClient;
                if (tc == null)
                {
                    continue;
                }
                if (tc.bRunning == false)
                {
                    continue;                
                }

                // A frame is held across passes until its timestamp is due. It is removed from
                // the buffer once it has been shown, or has failed to be.
                if (oFrame == null)
                {
                    // lock(this) is the same lock the audio loop, StopP2PAV's callers and the TCP
                    // command code use, so list access here is serialized with them.
                    lock (this)
                    {                        
                        if (tc.frameBufferList.Count > 0)
                        {
                            // The frame is only read here, not removed; it stays first in the list
                            // until it has been handled below.
                            oFrame = (TutkFrame)tc.frameBufferList[0];
                        }
                    }
                    // The wait is outside the lock, so the receive thread can add to the list meanwhile.
                    if (oFrame == null)
                    {
                        Thread.Sleep((int)unSleep);
                        continue;
                    }
                }

                // The clock advances once per pass, and the audio loop adds to the same counter.
                // Example: from g_ShowTimestamp 0, a frame stamped 100 is due once five 20 ms
                // increments have been added.
                tc.g_ShowTimestamp += unSleep;
                if (oFrame.timestamp <= tc.g_ShowTimestamp)
                {
                    try
                    {
                        MemoryStream ms = new MemoryStream(oFrame.buf);
                        // Each buffer must hold a complete encoded still image. A frame that fails
                        // to decode is logged and dropped.
                        Image newImage = Image.FromStream(ms);
                        // The cell is changed on the UI thread, and only while the stream runs, so
                        // a frame queued before a stop does not come back; the picture it
                        // replaces is released.
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            if (!tc.bRunning)
                            {
                                newImage.Dispose();
                                return;
                            }
                            Image oldImage = this.vlc_panel_s[tc.PanelIndex].Image;
                            this.vlc_panel_s[tc.PanelIndex].Image = newImage;
                            vlc_panel_s[tc.PanelIndex].SizeMode = PictureBoxSizeMode.Zoom;
                            if (oldImage != null)
                            {
                                oldImage.Dispose();
                            }
                        });
                        lock (this)
                        {
                            // RemoveAt(0) relies on the held frame still being first, since only
                            // this loop removes video frames while the stream runs.
                            tc.frameBufferList.RemoveAt(0);
                        }
                        oFrame = null;
                    }
                    catch (Exception ex)
                    {
                        DebugPrint("doShowTutk Exception:" + ex.Message);
                        lock (this)
                        {
                            // Removed by reference here, so a bad frame is dropped even if it is
                            // no longer at index 0.
                            tc.frameBufferList.Remove(oFrame);
                        }
                        oFrame = null;
                    }
                }
                else
                {
                    // A frame that is not yet due stays held, and the loop sleeps one step before
                    // advancing the clock again.
                    Thread.Sleep((int)unSleep);
                }
            }
        }

 
        /// <summary>
        /// Audio loop for one panel, built like the video loop but reading audioBufferList. It
        /// shares the panel's g_ShowTimestamp, so audio and video are released against a single
        /// clock.
        /// </summary>
        void doVoiceWork(object id)
        {
            int iPanel = (int)id;
            TutkFrame oFrame=null;
            UInt32 unSleep = 20;
            // One playback device is created per thread and reused for every audio frame this
            // thread plays.
            SoundRecord oVoice = new SoundRecord(this, SoundRecord.SoundUsage.UsePlayback);

            while (true)
            {
                MyVideoPlayer vPlayer = (MyVideoPlayer)vlc_panel_s[iPanel].Tag;
                TutkClient tc = vPlayer.m_TutkClient;
                if (tc == null)
                {
                    continue;
                }
                if (tc.bRunning == false)
                {
                    continue;               
                }

                if (oFrame == null)
                {
                    lock (this)
                    {                
                        if (tc.audioBufferList.Count > 0)
                        {
                            oFrame = (TutkFrame)tc.audioBufferList[0];
                        }
                    }
                    // The wait is outside the lock, so the receive thread can add to the list meanwhile.
                    if (oFrame == null)
                    {
                        Thread.Sleep((int)unSleep);
                        continue;
                    }
                }
                
                tc.g_ShowTimestamp += unSleep;
                if (oFrame.timestamp <= tc.g_ShowTimestamp)
                {
                    try
                    {
                        // When muted, the frame is still taken off the list on time, so the audio
                        // queue keeps pace with video instead of piling up.
                        if (vPlayer.bMute == false)
                        {
                            oVoice.GetVoiceData(oFrame.len, oFrame.buf);
                        }
                        lock (this)
                        {
                            tc.audioBufferList.RemoveAt(0);                        
                        }
                        oFrame = null;
                    }
                    catch (Exception ex)
                    {
                        // On an exception the frame stays held and stays in the list, so the next
                        // due pass tries it again.
                        DebugPrint("doVoiceWork Exception:" + ex.Message);
                    }
                }
                else
                {
                    Thread.Sleep((int)unSleep);
                }
            }
        }


        void UpdateUIPro()
        {
        }


        /// <summary>
        /// Starts live view for the camera selected in selVLCServer on the panel selected in
        /// selPanelDisplay. It does nothing unless P2P is enabled, a panel is selected, exactly one
        /// server entry is selected, and that entry carries a NetCamera tag.
        /// </summary>
        void StartP2PAV()
        {
            if (P2PEnable == false)
            {
                return;
            }
            if (this.selPanelDisplay.SelectedIndex < 0)
            {
                return;
            }
            if (this.selVLCServer.SelectedItems.Count != 1)
            {
                return;
            }
            if (this.selVLCServer.SelectedItems[0].Tag != null)
            {
                NetCamera nc = (NetCamera)this.selVLCServer.SelectedItems[0].Tag;
                MyVideoPlayer vPlayer = (MyVideoPlayer)vlc_panel_s[selPanelDisplay.SelectedIndex].Tag;
                // The client is attached to the panel's player before the connection is tried. On
                // an early return the panel keeps this client with bRunning still false, so
                // StopP2PAV later skips its teardown.
                TutkClient tc = new TutkClient(this.selPanelDisplay.SelectedIndex);
                vPlayer.m_TutkClient = tc;
                vPlayer.m_VlcPlayer = null;
                // Setting m_VlcPlayer to null and bPlaying to 2 marks the panel as driven by the
                // P2P client rather than the VLC player.
                vPlayer.bPlaying = 2;
                vPlayer.bMute = cbMute.Checked;
                string szTutkID = nc.m_TUTKID;
                vlc_panel_s[selPanelDisplay.SelectedIndex].Tag = vPlayer;                

                tc.gSID = IOTC_Connect_ByUID(szTutkID);
                DebugPrint("Step 2: call IOTC_Connect_ByUID(" + szTutkID + ") ret(" + tc.gSID + ").......");
                IOTC.st_SInfo sessionInfo = new IOTC.st_SInfo();
                // Session details are only logged. Mode 0, 1 and 2 are printed as P2P, RLY and
                // LAN, and any other mode prints no origin line.
                IOTC_Session_Check(tc.gSID, ref sessionInfo);
                if (sessionInfo.Mode == 0)
                {
                    DebugPrint("Device is from " + sessionInfo.RemoteIP[0] + ":" + sessionInfo.RemotePort + "[" + sessionInfo.UID + "]Mode=P2P");
                }
                else if (sessionInfo.Mode == 1)
                {
                    DebugPrint("Device is from " + sessionInfo.RemoteIP[0] + ":" + sessionInfo.RemotePort + "[" + sessionInfo.UID + "]Mode=RLY");
                }
                else if (sessionInfo.Mode == 2)
                {
                    DebugPrint("Device is from " + sessionInfo.RemoteIP[0] + ":" + sessionInfo.RemotePort + "[" + sessionInfo.UID + "]Mode=LAN");
                }
                DebugPrint("Device info VER[" + sessionInfo.IOTCVersion + "] NAT[" + sessionInfo.NatType + "]");
                UInt32 pnServType = 0;
                tc.avIndex = avClientStart(tc.gSID, "admin", nc.m_TUTKPassword, 20000, ref pnServType, 0);
                // A negative index is the failure result of avClientStart. The session opened
                // above is left as it is, and no threads are started.
                if (tc.avIndex < 0)
                {
                    DebugPrint("avClientStart failed[" + tc.avIndex + "]");
                    return;
                }
                if (start_ipcam_stream(tc.avIndex) > 0)
                {
                    // The clock is reset before either thread starts, so frame timestamps are
                    // measured from the start of this stream.
                    tc.g_ShowTimestamp = 0;
                    tc.backShowVideo = new Thread(new ParameterizedThreadStart(doShowWork));
                    tc.backShowVideo.Start(this.selPanelDisplay.SelectedIndex);
                    tc.backPlayVoice = new Thread(new ParameterizedThreadStart(doVoiceWork));
                    tc.backPlayVoice.Start(this.selPanelDisplay.SelectedIndex);
                    
                    tc.t1 = DateTime.Now;
                    // The threads are started before bRunning is set; until then their loops just
                    // pass over this client. t1 is the start time StopP2PAV uses for the
                    // frame-rate figure.
                    tc.bRunning = true;
                    DebugPrint("start_ipcam_stream ok");
                }
            }
        }


        /// <summary>
        /// Enables or disables the four playback option controls together.
        /// </summary>
        void EnablePlayButtons(bool bs)
        {
            this.selNetway.Enabled = bs;
            this.selEncode.Enabled = bs;
            this.selBufferLen.Enabled = bs;
            this.btnPlay.Enabled = bs;
        }


        /// <summary>
        /// Stops live view on the selected panel and gives it a fresh MyVideoPlayer. The panel is
        /// reset even when no client was running on it.
        /// </summary>
        void StopP2PAV()
        {
            if (this.selPanelDisplay.SelectedIndex >= 0)
            {
                MyVideoPlayer vPlayer = (MyVideoPlayer)vlc_panel_s[selPanelDisplay.SelectedIndex].Tag;
                TutkClient tc = vPlayer.m_TutkClient;
                if (tc!=null)
                {                    
                    if (tc.bRunning==true)
                    {
                        // bRunning is cleared first. This makes both loops skip the client, and
                        // any image callback still queued on the UI thread disposes its image
                        // instead of showing it.
                        tc.bRunning = false;
                        // The AV channel is stopped before its session is closed. -9999 then marks
                        // both handles as closed.
                        avClientStop(tc.avIndex);
                        tc.avIndex = -9999;
                        IOTC_Session_Close(tc.gSID);
                        tc.gSID = -9999;
                        tc.frameBufferList.Clear();
                        tc.audioBufferList.Clear();
                        this.t2 = DateTime.Now;
                        TimeSpan elapsed = this.t2.Subtract(tc.t1);
                        // Average rate over the whole stream: frmNo divided by seconds since t1.
                        // Example: 300 frames over 12 s gives 25. It is shown only when the
                        // program was started with /debug.
                        double fps = ((double)tc.frmNo) / elapsed.TotalSeconds;
                        if (g_sCmdLineParameter == "/debug")
                        {
                            this.txtStatus1.Text = "Panel:"+tc.PanelIndex.ToString() +",fps = " + fps;
                        }
                        
                        if (tc.backShowVideo != null)
                        {
                            // Abort and Join run on the UI thread. Join waits until each loop has
                            // actually ended before the reference is dropped.
                            tc.backShowVideo.Abort();
                            tc.backShowVideo.Join();
                            tc.backShowVideo = null;
                        }

                        if (tc.backPlayVoice != null)
                        {
                            tc.backPlayVoice.Abort();
                            tc.backPlayVoice.Join();
                            tc.backPlayVoice = null;
                        }
                    }           
                }
                vlc_panel_s[selPanelDisplay.SelectedIndex].Tag = new MyVideoPlayer();
                vlc_panel_s[selPanelDisplay.SelectedIndex].Image = null;
                vlc_label_s[selPanelDisplay.SelectedIndex].Visible = true;
            }
        }


        /// <summary>
        /// Sends three IO control requests to the AV channel in a fixed order and stops at the
        /// first one that returns a negative value, logging which step failed. Returns 1 only when
        /// all three succeed, otherwise 0; StartP2PAV starts playback only on a result above 0.
        /// </summary>
        int start_ipcam_stream(int avIndex)
        {

            int ret;
            string dummy = "";
            ret = avSendIOCtrl(avIndex, 0xFFu, dummy, 2);
            if (ret < 0)
            {
                DebugPrint("start_ipcam_stream 1 failed[" + ret + "]\n");
                return 0;
            }

            ret = avSendIOCtrl(avIndex, 0x1FFu, dummy, 8);
            if (ret < 0)
            {
                DebugPrint("start_ipcam_stream 2 failed[" + ret + "]\n");
                return 0;
            }


            ret = avSendIOCtrl(avIndex, 0x300u, dummy, 8);
            if (ret < 0)
            {
                DebugPrint("start_ipcam_stream 3 failed[" + ret + "]\n");
                return 0;
            }
            return 1;
        }

        private void menuPlayH264_Click(object sender, EventArgs e)
        {
            PlayVLC();
        }

        private void menuPlayMJPG_Click(object sender, EventArgs e)
        {
        }

        private void menuAVIStop_Click(object sender, EventArgs e)
        {
        }

        private void menuAVIOpen_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts a thumbnail download for the item whose index the caller has put in
        /// g_curThumbDownloading. In Details view a list selection is required. The status, offset
        /// and thumbBytes buffer are reset before DownThumb_Thread runs, so no data from an earlier
        /// download is carried over.
        /// </summary>
        private void menuFilePic_Click(object sender, EventArgs e)
        {
            bool bDetails = m_formFile.listView1.View == View.Details;
            if (bDetails && m_formFile.listView1.SelectedItems.Count <= 0)
            {
                return;
            }
            g_ThumbDownStatus = 1;
            g_ThumbOffset = 0;
            Array.Clear(thumbBytes, 0, thumbBytes.Length);
            if (bDetails)
            {
                // File menus are disabled only in Details view, where the download follows a user
                // selection.
                EnableFileMenus(false);
            }
            DownThumb_Thread();
        }

        private void picThumb_Click(object sender, EventArgs e)
        {
           

        }

        /// <summary>
        /// Public entry point for the file form's stop button, forwarding to the private handler.
        /// </summary>
        public void FormFile_btnStopDown_Click(object sender, EventArgs e)
        {
            btnStopDown_Click( sender, e);
        }

        /// <summary>
        /// Only sets a flag, and only while a download is running; the download code checks the
        /// flag.
        /// </summary>
        private void btnStopDown_Click(object sender, EventArgs e)
        {
            if (g_DownRunning == 1)
            {
                g_DownStopCurrent = 1;
            }
        }

        public void FormFile_btnStopAll_Click(object sender, EventArgs e)
        {
            btnStopAll_Click(sender, e);
        }

        /// <summary>
        /// Stop-all sets both flags: the current transfer ends, and g_DownStopAll marks the
        /// remaining queued transfers to be skipped.
        /// </summary>
        private void btnStopAll_Click(object sender, EventArgs e)
        {
            if (g_DownRunning == 1)
            {
                g_DownStopCurrent = 1;
                g_DownStopAll = 1;
            }
        }

        #region comb
        /// <summary>
        /// Polls the camera status only while connected and while neither the remote get-all nor
        /// the remote set timer sequence is active. Those sequences use the same TCP stream.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            if (curStatus == StatusNumber.ST_CONNECTED)
            {
                if (timerRemoteGetAll.Enabled == false && timerRemoteSet.Enabled == false)
                {
                    LightPollingSomeValue();
                }               
            }
        }

        /// <summary>
        /// Queries the camera's busy state before file-system work. Returns 0 when it is not busy,
        /// or right away without sending when remote control is enabled and neither IR nor motion
        /// detection is on. Returns -1 on I/O failure or when no branch applies, and -2 when the
        /// camera still reports busy after the allowed tries.
        /// </summary>
        int Lock8051FileSystem()
        {
            // The IR and motion-detect branches are empty on purpose, so those modes fall through
            // to the query below.
            if (m_RmStatus.rmDetectIR)
            {

            }
            else if (m_RmStatus.rmDetectMode)
            {

            }
            else if (EnableRemoteControl_flag)
            {
                return 0;
            }
            else
            {
                return -1;
            }



            DebugPrint("Lock8051FileSystem IN");

            // With a count of 1, a busy reply is retried zero times: after the 900 ms wait the
            // loop ends and the method returns -2.
            int nTryTimes = 1;
            while (nTryTimes > 0)
            {
                // Command 18 is the same status request LightPollingSomeValue and btnRcRec send.
                byte[] data = new byte[4]{cmdType_rc, 18, 0, 0};
                lock (this)
                {
                    try
                    {
                        tcp_stream.Write(data, 0, data.Length);
                    }
                    catch (Exception ex)
                    {
                        txtExceptionRouter("Line 4145 \n" + ex.Message);
                        return -1;
                    }
                }

                byte[] receiveByte = new byte[32];
                byte[] orderBuf = new byte[1024];
                int rs                          = 0;
                int i                           = 0;
                try
                {
                    // Reads are collected until exactly 6 bytes have arrived and byte 1 echoes
                    // command 18. No read goes past the 6 bytes, so a closed connection, or a
                    // 6-byte reply to another command, ends in the catch below.
                    do
                    {
                        lock (this)
                        {
                            rs = tcp_stream.Read(receiveByte, 0, 6 - i);
                        }
                        if (rs == 0)
                        {
                            throw new IOException("connection closed");
                        }
                        Array.Copy(receiveByte, 0, orderBuf, i, rs);
                        i = i + rs;
                    } while (i != 6 || orderBuf[1] != 18);
                    DebugPrint("Lock8051FileSystem," + receiveByte[5].ToString());
                    // Status byte values 1 and 2 are treated as busy. Any other value means the
                    // file system can be used.
                    if (orderBuf[5] == 2 || orderBuf[5] == 1)
                    {
                        nTryTimes--;
                        Thread.Sleep(900);
                        DebugPrint("Lock8051FileSystem busy");
                        continue;
                    }
                    else
                    {
                        return 0;
                    }                  

                }
                catch (Exception e)
                {
                    txtExceptionRouter("Line 4190 \n" + e.Message);
                    return -1;
                }
            }
            return -2;
        }      

        /// <summary>
        /// Sends status request 18 and reads its 6-byte reply. Byte 5 of the reply sets the record
        /// button, rmRec, whether remote control is enabled, and whether the camera counts as
        /// having an SD card. Any failure sets curStatus to ST_IDLE, which stops further polling
        /// from timerRefresh_Tick.
        /// </summary>
        void LightPollingSomeValue()
        {
            byte[] data = new byte[4]{cmdType_rc, 18, 0, 0};
            lock (this)
            {
                try
                {
                    tcp_stream.Write(data, 0, data.Length);
                }
                catch (Exception ex)
                {
                    txtExceptionRouter("Line 4219 \n" + ex.Message);
                    curStatus = StatusNumber.ST_IDLE;
                }
            }

            /* Waiting for answer from the server. */
            byte[] receiveByte = new byte[16];

            byte[] orderBuf = new byte[512];
            int rs = 0;
            int i = 0;
            try
            {
                // The reply is read up to its 6 bytes and no further; a closed connection ends in
                // the catch below.
                do
                {
                    lock (this)
                    {
                        rs = tcp_stream.Read(receiveByte, 0, 6 - i);
                    }
                    if (rs == 0)
                    {
                        throw new IOException("connection closed");
                    }
                    Array.Copy(receiveByte, 0, orderBuf, i, rs);
                    i = i + rs;
                } while (i != 6);

                // A full 6-byte reply whose byte 1 is not 18 is read and ignored, leaving every
                // status unchanged.
                if (orderBuf[1] == 18)
                {
                    DebugPrint("LightPollingSomeValue," + orderBuf[5].ToString());
                    // Kept for btnRcRec_Click, which refuses to start recording while the last
                    // polled status is 5.
                    this.lightPollingRecStatus = orderBuf[5];
                 
                    // Statuses 1 and 2 both mean recording: remote settings are locked and the
                    // button shows the second text. Status 2 also clears the status line.
                    if (orderBuf[5] == 1)
                    {
                        EnableRemoteControl(false);
                        if (IsFormControlAvailable())
                        {
                            m_formControl.btnRcRec.Text = Resources.btnRcRecText2;
                        }
                        m_RmStatus.rmRec = 1;                       
                    }
                    else if (orderBuf[5] == 2)
                    {
                        EnableRemoteControl(false);
                        if (IsFormControlAvailable())
                        {                            
                            m_formControl.btnRcRec.Text = Resources.btnRcRecText2;
                            txtStatusDisplayRouter("");
                        }
                        m_RmStatus.rmRec = 1;
                    }
                    else if (orderBuf[5] == 5)
                    {
                        // Status 5 locks remote settings but leaves the record button and rmRec as
                        // they were.
                        EnableRemoteControl(false);
                        
                    }
                    else
                    {
                        EnableRemoteControl(true);
                        if (IsFormControlAvailable())
                        {
                            m_formControl.btnRcRec.Text = Resources.btnRcRecText;
                        }
                        m_RmStatus.rmRec = 0;

                        // After a recording countdown has finished, the first idle poll shows
                        // status34 once and clears the flag.
                        if (g_RecCountDownOver == 1)
                        {
                            EnableRemoteControl(true);
                            txtStatusDisplayRouter(Resources.status34);
                            g_RecCountDownOver = 0;
                        }
                    }

                    // This check is separate from the ones above. Status 3 means no SD card; every
                    // other status marks a card present, and the snapshot and record handlers
                    // check that value.
                    if (orderBuf[5] == 3)
                    {
                        if (m_connectNetCamera != null)
                        {
                            m_connectNetCamera.m_SDCardExist = 0;
                        }
                    }
                    else
                    {
                        if (m_connectNetCamera != null)
                        {
                            m_connectNetCamera.m_SDCardExist = 1;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                txtExceptionRouter("LightPolling Exception" + e.Message+"\n" + i.ToString() +";" + rs.ToString());
                curStatus = StatusNumber.ST_IDLE;
            }
        }

        private void menuClearDownLog_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called by timerPreview_Tick. It keeps thumbnails in the file form in step with the file
        /// list, and in icon view it also runs any file operation queued in g_OperationBuf. New
        /// downloads start only while connected, with no download running, nCountDown at or below
        /// 0, and both remote timers off.
        /// </summary>
        void SyncImagePreview()
        {         
            if (m_formFile.listView1.View == View.Details)
            {
                if (m_formFile.listView1.SelectedItems != null && m_formFile.listView1.SelectedItems.Count == 1)
                {

                    if (((MyTag)m_formFile.listView1.SelectedItems[0].Tag).iTag != null)
                    {
                        // A thumbnail already stored in the item's MyTag is shown directly without
                        // a download.
                        this.m_formFile.picThumb.Image = ((MyTag)m_formFile.listView1.SelectedItems[0].Tag).iTag;
                    }
                    else
                    {
                        if (curStatus == StatusNumber.ST_CONNECTED && g_DownRunning != 1 && nCountDown <= 0)
                        {
                            if (timerRemoteGetAll.Enabled == false && timerRemoteSet.Enabled == false)
                            {
                                g_curThumbDownloading = m_formFile.listView1.SelectedItems[0].Index;
                                menuFilePic_Click(null, null);
                            }
                        }
                    }
                }
                else
                {
                    m_formFile.picThumb.Image = null;
                }
            }
            else
            {
                // A queued operation takes priority over thumbnails for this tick. Values 1 to 3
                // run list, protect or delete; 4 only logs; any other positive value is reset to
                // 0.
                if (g_OperationBuf > 0)
                {
                    DebugPrint("Operation = :" + g_OperationBuf.ToString());
                    switch (g_OperationBuf)
                    {
                        case 1:
                            btnList_Action();
                            return;
                        case 2:
                            btnProtect_Action();
                            return;
                        case 3:
                            btnDelete_Action();
                            return;
                        case 4:
                            DebugPrint("Downing");
                            return;
                        default:
                            g_OperationBuf = 0;
                            return;
                    }
                }

                if (g_OperationBuf == 0)
                {
                    // Only the first item with no thumbnail starts a download per tick, because of
                    // the break below. Later ticks continue with the next item once this one has
                    // its image.
                    for (int i = 0; i < m_formFile.listView1.Items.Count; i++)
                    {
                        if (((MyTag)m_formFile.listView1.Items[i].Tag).iTag == null)
                        {
                            if (curStatus == StatusNumber.ST_CONNECTED && g_DownRunning != 1 && nCountDown <= 0)
                            {
                                if (timerRemoteGetAll.Enabled == false && timerRemoteSet.Enabled == false)
                                {
                                    DebugPrint("Thumbing id = :" + i.ToString());
                                    g_curThumbDownloading = i;
                                    menuFilePic_Click(null, null);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // idPreview -1 means the thumbnail has not been added to the image
                            // list yet. Storing the new index makes sure each image is added only
                            // once.
                            if (((MyTag)m_formFile.listView1.Items[i].Tag).idPreview == -1)
                            {
                                m_formFile.imagePreview.Images.Add(((MyTag)m_formFile.listView1.Items[i].Tag).iTag);
                                m_formFile.listView1.Items[i].ImageIndex = m_formFile.imagePreview.Images.Count - 1;
                                ((MyTag)m_formFile.listView1.Items[i].Tag).idPreview = m_formFile.listView1.Items[i].ImageIndex;
                                DebugPrint("imagePreview count = :" + m_formFile.imagePreview.Images.Count.ToString());
                            }
                        }
                    }
                }
            }
           
        }
        /// <summary>
        /// Thumbnail syncing runs only while remote control is enabled, neither IR nor motion
        /// detection is on, and the file form is open.
        /// </summary>
        private void timerPreview_Tick(object sender, EventArgs e)
        {            
            if (EnableRemoteControl_flag == true && m_RmStatus.rmDetectIR == false && m_RmStatus.rmDetectMode == false)
            {
                if (this.m_formFile != null && this.m_formFile.isWindow == true)
                {
                    SyncImagePreview();
                }
            }           
        }

        /// <summary>
        /// Copies each status text change into the debug log.
        /// </summary>
        private void txtStatus1_TextChanged(object sender, EventArgs e)
        {
            DebugPrint("desklog:"+this.txtStatus1.Text);

        }

        /// <summary>
        /// A double-click on a file row acts like the download button.
        /// </summary>
        private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {

            btnDownLoad_Click(sender,e);
        }

        private void debugLog_TextChanged(object sender, EventArgs e)
        {
        }
        public void FormControl_btnRcSnap_Click(object sender, EventArgs e)
        {
            btnRcSnap_Click(sender, e);
        }
        /// <summary>
        /// Takes a single snapshot with command 81. It needs a connection and an SD card; with no
        /// card it shows the no-SD message and sends nothing. curStatus becomes ST_SNAPSHOT and the
        /// buttons are disabled before backgroundWorker1 starts, so the worker runs with that
        /// status.
        /// </summary>
        private void btnRcSnap_Click(object sender, EventArgs e)
        {
            if (curStatus == StatusNumber.ST_CONNECTED)
            {
                if (m_connectNetCamera.m_SDCardExist == 0)
                {
                    ErrorMessage((int)MsgType.MT_NOSD);
                    return;
                }
                byte[] buffer = new byte[4]{cmdType_rc, 81, 0, 0};
                lock (this)
                {
                    try
                    {
                        tcp_stream.Write(buffer, 0, buffer.Length);
                    }
                    catch (Exception ex)
                    {
                        txtExceptionRouter("Line 4549 \n" + ex.Message, Resources.status14);
                    }
                }

                curStatus = StatusNumber.ST_SNAPSHOT;
                CmdMessage();
                EnableButtons(false);
                this.backgroundWorker1.RunWorkerAsync();               
            }     
            else
            {
                ErrorMessage(1);
            }     
        }

        public void FormControl_btnRcSnapBurst_Click(object sender, EventArgs e)
        {        
            btnRcSnapBurst_Click(sender, e);
        }

        /// <summary>
        /// Burst snapshot: the same sequence as the single snapshot, but with command 89 and status
        /// ST_SNAPBURST.
        /// </summary>
        private void btnRcSnapBurst_Click(object sender, EventArgs e)
        {
            if (curStatus == StatusNumber.ST_CONNECTED)
            {
                if (m_connectNetCamera.m_SDCardExist == 0)
                {
                    ErrorMessage((int)MsgType.MT_NOSD);
                    return;
                }
                byte[] buffer = new byte[4]{cmdType_rc, 89, 0, 0};
                lock (this)
                {
                    try
                    {
                        tcp_stream.Write(buffer, 0, buffer.Length);
                    }
                    catch (Exception ex)
                    {
                        txtExceptionRouter("Line 4585 \n" + ex.Message, Resources.status14);
                    }
                }

                curStatus = StatusNumber.ST_SNAPBURST;
                CmdMessage();
                EnableButtons(false);
                this.backgroundWorker1.RunWorkerAsync();               
            }
            else
            {
                ErrorMessage(1);
            }
        }
        public void FormControl_btnRcRec_Click(object sender, EventArgs e)
        {
            btnRcRec_Click(sender, e);
        }
        /// <summary>
        /// Toggles recording with command 18. While the record countdown worker is busy, the click
        /// only sets nCountDown to -9999 and returns. Recording is also refused during a download
        /// (message 14), without an SD card, and when the last polled status was 5 (message 15).
        /// </summary>
        private void btnRcRec_Click(object sender, EventArgs e)
        {
            if(m_formControl.bkRecCountDown.IsBusy)
            {
                nCountDown = -9999;
                return;
            }            
            DebugPrint("Record click");
            if (curStatus == StatusNumber.ST_CONNECTED)
            {
                if (g_DownRunning == 1)
                {
                    ErrorMessage(14);
                    return;
                }
                if (m_connectNetCamera.m_SDCardExist == 0)
                {
                    ErrorMessage((int)MsgType.MT_NOSD);
                    return;
                }
                if (lightPollingRecStatus == 5)
                {
                    ErrorMessage(15);
                    return;
                }

                byte[] buffer = new byte[4]{cmdType_rc, 18, 0, 0};// record control
                lock (this)
                {
                    try
                    {
                        tcp_stream.Write(buffer, 0, buffer.Length);
                    }
                    catch (Exception ex)
                    {
                        txtExceptionRouter("Line 4642 \n" + ex.Message, Resources.status14);
                    }
                }

                // ST_RECSTEP1_REC is the status backgroundWorker1 starts with. Record and general
                // buttons stay disabled until that work re-enables them.
                curStatus = StatusNumber.ST_RECSTEP1_REC;
                EnableButtons(false);
                EnableRecButtons(false);
                backgroundWorker1.RunWorkerAsync();
            }
            else
            {
                ErrorMessage(1);               
            }
        }

        /// <summary>
        /// Reports whether any control on the control form differs from the last known camera
        /// settings in m_RmStatus. Returns false when that form is not available. Controls the user
        /// is still changing, such as an open drop-down or a slider held by the mouse (Capture
        /// true), are skipped, so half-made edits are not sent.
        /// </summary>
        bool CheckRemoteControlDirty()
        {
            if (IsFormControlAvailable() == false)
            {
                return false;
            }
            if (m_RmStatus.rmDate != m_formControl.dtpickRc.Value)
            {
                return true;
            }
            if (m_formControl.selRcResolution.DroppedDown == false)
            {
                // Resolution maps to list index as 3 to index 2 (only when the list has three
                // entries), 2 to index 1, and 1 to index 0.
                if (m_formControl.selRcResolution.Items.Count == 3&&m_RmStatus.rmResolution == 3 && m_formControl.selRcResolution.SelectedIndex != 2)
                {
                    return true;
                }
                else if (m_RmStatus.rmResolution == 2 && m_formControl.selRcResolution.SelectedIndex != 1)
                {
                    return true;
                }
                else if (m_RmStatus.rmResolution == 1 && m_formControl.selRcResolution.SelectedIndex != 0)
                {
                    return true;
                }
            }
            if (m_formControl.selRcRecDur.DroppedDown == false)
            {
                // Duration list index maps to seconds as 0:30, 1:60, 2:120, 3:600, 4:1800. Any
                // other index, including -1 for no selection, counts as 30.
                int recSeconds = 30;
                if (m_formControl.selRcRecDur.SelectedIndex == 0)
                {
                    recSeconds = 30;
                }
                else if (m_formControl.selRcRecDur.SelectedIndex == 1)
                {
                    recSeconds = 60;
                }
                else if (m_formControl.selRcRecDur.SelectedIndex == 2)
                {
                    recSeconds = 120;
                }
                else if (m_formControl.selRcRecDur.SelectedIndex == 3)
                {
                    recSeconds = 600;
                }
                else if (m_formControl.selRcRecDur.SelectedIndex == 4)
                {
                    recSeconds = 1800;
                }
                else
                {
                    recSeconds = 30;
                }
                if (m_RmStatus.rmRecTime != recSeconds)
                {
                    return true;
                }
            }
            if (m_RmStatus.rmDetectMode != m_formControl.cbRcMD.Checked)
            {
                return true;
            }
            if (m_formControl.tbRcMotion.Capture == false)
            {
                // The slider is inverted relative to the stored sensitivity. Example: Maximum 10
                // and Value 3 correspond to rmDetectSensitivity 7.
                if (m_RmStatus.rmDetectSensitivity != m_formControl.tbRcMotion.Maximum - m_formControl.tbRcMotion.Value)
                {
                    return true;
                }
            }
            if (m_RmStatus.rmDetectIR != m_formControl.cbRcIR.Checked)
            {
                return true;
            }
            if (m_formControl.tbRcInterval.Capture == false)
            {
                if (m_RmStatus.rmSnapInterval != m_formControl.tbRcInterval.Value)
                {
                    return true;
                }
            }
            // Stored frequency 100 corresponds to the 50 Hz button and 120 to the 60 Hz button.
            // Only the button that is checked is compared.
            if (m_RmStatus.rmFreq != 100u && m_formControl.rbRc50Hz.Checked == true)
            {
                return true;
            }
            else if (m_RmStatus.rmFreq != 120u && m_formControl.rbRc60Hz.Checked == true)
            {
                return true;
            }
            if (m_formControl.tbRcContrast.Capture == false)
            {
                if (m_RmStatus.rmContrast != m_formControl.tbRcContrast.Value)
                {
                    return true;
                }
            }
            if (m_formControl.tbRcSatur.Capture == false)
            {
                if (m_RmStatus.rmSatur != m_formControl.tbRcSatur.Value)
                {
                    return true;
                }
            }
            if (m_formControl.tbRcBright.Capture == false)
            {
                if (m_RmStatus.rmBright != m_formControl.tbRcBright.Value)
                {
                    return true;
                }
            }
            if (m_formControl.tbRcFrameRate.Capture == false)
            {
                // The frame-rate slider counts in steps of 5. Example: slider value 4 matches a
                // stored frameRate of 20.
                if (m_RmStatus.frameRate != m_formControl.tbRcFrameRate.Value * 5)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reduced check used while remote control is disabled. Only the motion-detect and IR
        /// checkboxes are compared.
        /// </summary>
        bool CheckEmergencyRemoteControlDirty()
        {
            if (IsFormControlAvailable() == false)
            {
                return false;
            }
            if (m_RmStatus.rmDetectMode != m_formControl.cbRcMD.Checked)
            {
                return true;
            }
            if (m_RmStatus.rmDetectIR != m_formControl.cbRcIR.Checked)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Periodic push of control-form changes, only while connected. With no download running it
        /// starts a full settings sequence when remote control is enabled, or the two-setting
        /// emergency sequence otherwise. During a download it shows message 14 on every tick.
        /// </summary>
        void timerSetRemote_Tick(object sender, EventArgs e)
        {
            if (curStatus == StatusNumber.ST_CONNECTED)
            {
                if (g_DownRunning == 0)
                {
                    if (this.EnableRemoteControl_flag == true)
                    {
                        if (this.CheckRemoteControlDirty() == true)
                        {
                            txtStatusDisplayRouter("");
                            btnRcSet_Click(null, null);
                        }
                    }
                    else
                    {
                        if (this.CheckEmergencyRemoteControlDirty() == true)
                        {
                            btnEmergencySet_Click();
                        }
                    }
                }
                else
                {
                    ErrorMessage(14);
                }
            }
        }

        /// <summary>
        /// Starts the timerRemoteSet step sequence at StatusRemote_MIN and disables the
        /// remote-control UI while that sequence runs.
        /// </summary>
        private void btnRcSet_Click(object sender, EventArgs e)
        {
            if (curStatus == StatusNumber.ST_CONNECTED)
            {
                DebugPrint("RcSet In");
                curSetStep = StatusRemote_MIN;
                timerRemoteSet.Enabled = true;
                EnableRemoteControl(false);
            }
            else
            {
                ErrorMessage(1);               
            }
        }

        /// <summary>
        /// Starts the emergency sequence at ST_DETECTMODE. EmergencySet_Tick then handles one step
        /// per tick.
        /// </summary>
        private void btnEmergencySet_Click()
        {
            if (curStatus == StatusNumber.ST_CONNECTED)
            {               
                DebugPrint("EmergencySet In");
                
                curSetStep = StatusNumber.ST_DETECTMODE;
                timerEmergencySet.Enabled = true;
            }
            else
            {
                ErrorMessage(1);
            }

        }

        /// <summary>
        /// Runs one step of the emergency settings sequence per timer tick. It sends a 5-byte
        /// command only for a setting that differs from m_RmStatus. Steps it does not handle, or an
        /// unavailable control form, send nothing, but the step still advances.
        /// </summary>
        private void EmergencySet_Tick(object sender, EventArgs e)
        {
            if (curStatus != StatusNumber.ST_CONNECTED)
            {
                return;
            }

            bool needSend = true;
            byte[] buffer = null;

            if (IsFormControlAvailable())
            {
                switch (curSetStep)
                {
                    case StatusNumber.ST_DETECTMODE:
                        // Layout is command type, command number, two length bytes giving 1, then
                        // the value byte. Byte 0 is filled in with cmdType_rc just before sending.
                        buffer = new byte[5] { 0, 86, 0, 1, 0 };
                        if (m_RmStatus.rmDetectMode == m_formControl.cbRcMD.Checked)
                        {
                            needSend = false;
                        }
                        else
                        {
                            buffer[4] = Utils.BoolToByte(m_formControl.cbRcMD.Checked);
                        }
                        break;
                    case StatusNumber.ST_DETECTIR:
                        buffer = new byte[5] { 0, 88, 0, 1, 0 };// detect IR mode
                        if (m_RmStatus.rmDetectIR == m_formControl.cbRcIR.Checked)
                        {
                            needSend = false;
                        }
                        else
                        {
                            buffer[4] = Utils.BoolToByte(m_formControl.cbRcIR.Checked);
                        }
                        break;
                    default:
                        needSend = false;
                        break;
                }
            }
            else
            {
                needSend = false;
            }

            if (needSend == true)
            {
                lock (this)
                {
                    buffer[0] = this.cmdType_rc;
                    try
                    {
                        tcp_stream.Write(buffer, 0, buffer.Length);
                    }
                    catch (Exception ex)
                    {
                        txtExceptionRouter("Line 4865 \n" + ex.Message, Resources.status14);
                    }
                }

                DebugBuffer("Emergency Set:", buffer, buffer.Length);
                // The worker starts with the step as the current status, so it handles the reply
                // to this particular command.
                curStatus = this.curSetStep;

                backgroundWorker1.RunWorkerAsync();
            }
           

            // The step moves on every tick whether or not something was sent. The timer is turned
            // off, with status7 shown, once the step's numeric value passes 106.
            curSetStep ++;
            if ((int)curSetStep > 106)
            {               
                txtStatusDisplayRouter(Resources.status7);
                timerEmergencySet.Enabled = false;
            }
        }
        #endregion comb
    }
}
