using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Security.Principal;
using Microsoft.Win32;

namespace _350Client
{ 
    public partial class Form1 : Form
    {        
       //公共函数_检查列表视图的所选项目,并把相应值赋给 g_selFileItems;
        private int CheckListViewSel()
        {
            // The selection is copied into g_selFileItems because later operations walk it by
            // g_curOperateIndex. The return value is the number of selected items, so 0 means
            // nothing is selected.
            g_selFileItems.Clear();
            for (int i = 0; i < m_formFile.listView1.SelectedItems.Count; i++)
            {
                g_selFileItems.Add(m_formFile.listView1.SelectedItems[i]);
            }
            return m_formFile.listView1.SelectedItems.Count;
        }
        /// <summary>
        /// Flips a protection flag: "R" becomes "RW", and any other value, including "RW" itself,
        /// becomes "R".
        /// </summary>
        private string revYesNo(string sS)
        {
            if (sS == "R")
                return "RW";
            else
                return "R";
        }
        /// <summary>
        /// Public entry point for the file form's list button; it only forwards to btnList_Click so
        /// both paths share the same checks.
        /// </summary>
        public void FileForm_btnList_Click(System.Object sender, System.EventArgs e)
        {
            btnList_Click(sender, e);
        }

        public void btnList_Click(System.Object sender, System.EventArgs e)
        {
            // Details view sends the request at once. In other views the request is deferred by
            // setting g_OperationBuf to 1, and only when no other operation code is already
            // waiting, so an earlier queued action is never replaced.
            if (m_formFile.listView1.View == View.Details)
            {
                btnList_Action();
                return;
            }

            // When the link is off nothing is queued; error code 1 reports status20 in this state.
            if(curStatus == StatusNumber.STATUS_OFF)
            {
                  ErrorMessage(1);
                  return;
            }

            if (g_OperationBuf == 0)
            {
                g_OperationBuf = 1;
            }
        }

        /// <summary>
        /// Sends a request for one page of the file list, starting at g_FileListCurrentIndex with
        /// g_FileListPageSize entries, then starts backgroundWorker1. It acts only in ST_CONNECTED;
        /// any other state gets error code 1.
        /// </summary>
        private void btnList_Action()
        {
            if (curStatus == StatusNumber.ST_CONNECTED )
            {
                // A negative result from Lock8051FileSystem cancels the request: the state goes
                // back to ST_CONNECTED and the message is status51 (code 15) when
                // lightPollingRecStatus is 5, else status26 (code 10).
                if (Lock8051FileSystem() < 0)
                {
                    curStatus = StatusNumber.ST_CONNECTED;
                    if(lightPollingRecStatus == 5)
                    {
                       ErrorMessage(15);
                    }
                    else
                    {
                       ErrorMessage(10);
                    }
                    return;
                }

                Init_FileListCmd();
                // Twelve-byte frame: command type, opcode 0xa1, a two-byte payload length written
                // high byte first (0x0008, matching the two 4-byte fields), then the start index
                // and the page size, both filled in below.
                byte[] postData = new byte[] { cmdType_file, 0xa1, 0x00, 0x08, 0x00, 0x00, 0x00, 0x00 /*请求第一页文件列表*/, 0x00, 0x00, 0x00, 0x00 };
                // BitConverter writes in the machine's byte order; on a little-endian host the
                // reversals below turn this into high-byte-first order. For example an index of 20
                // comes out as 14 00 00 00 and is sent as 00 00 00 14.
                Array.Copy(BitConverter.GetBytes(g_FileListCurrentIndex), 0, postData, 4, 4);
                Array.Copy(BitConverter.GetBytes(g_FileListPageSize), 0, postData, 8, 4);
                Array.Reverse(postData, 4, 4);
                Array.Reverse(postData, 8, 4);
                // Locking on the form keeps this frame from interleaving with any other frame
                // written under the same lock.
                lock (this)
                {
                    try
                    {
                        tcp_stream.Write(postData, 0, postData.Length);
                    }
                    catch (Exception e)
                    {
                        txtExceptionRouter("Line 2341 \n" + e.Message, Properties.Resources.status14);
                    }
                }
                // CmdMessage reports ST_FILELIST_MANUL with the status15 text.
                curStatus=StatusNumber.ST_FILELIST_MANUL;

                EnableButtons(false);

                // RunWorkerAsync throws InvalidOperationException if backgroundWorker1 is still
                // busy from an earlier command.
                backgroundWorker1.RunWorkerAsync();
            }
            else
            {
                ErrorMessage(1);
            }          
        }
        /// <summary>
        /// Shuts the client down in a fixed order. First the socket, the worker and the recorder;
        /// then, with P2P on, each video cell's P2P channels and threads, the shared receive
        /// threads, and finally the two P2P libraries.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (NetworkClient != null && NetworkClient.Connected)
            {
                NetworkClient.Close();
            }

            // CancelAsync only requests cancellation; the worker sees it through
            // CancellationPending and the form does not wait for it here.
            if (backgroundWorker1.IsBusy == true)
                backgroundWorker1.CancelAsync();

            if (recorder != null)
            {
                recorder.RecStop();
            }
            //tutk
            if (P2PEnable)
            {
                // Each of the g_VideoCellCount panels carries its MyVideoPlayer in Tag; a cell
                // with no TutkClient is skipped.
                for (int ii = 0; ii < g_VideoCellCount; ii++)
                {
                    MyVideoPlayer myVP = (MyVideoPlayer)vlc_panel_s[ii].Tag;
                    TutkClient tutkPlayer = myVP.m_TutkClient;
                    if (tutkPlayer != null)
                    {
                        tutkPlayer.bRunning = false;
                        // -9999 marks a channel or session that is not open. Each handle is closed
                        // only when it differs from that marker and is reset to it afterwards, so
                        // the same cleanup can run twice without closing a handle again.
                        if (tutkPlayer.avIndex != -9999)
                        {
                            avClientStop(tutkPlayer.avIndex);
                            tutkPlayer.avIndex = -9999;
                        }
                        if (tutkPlayer.gSID != -9999)
                        {
                            IOTC_Session_Close(tutkPlayer.gSID);
                            tutkPlayer.gSID = -9999;
                        }
                        if (tutkPlayer.backShowVideo != null)
                        {
                            // Join after Abort waits until the thread has actually ended before
                            // the reference is dropped.
                            tutkPlayer.backShowVideo.Abort();
                            tutkPlayer.backShowVideo.Join();
                            tutkPlayer.backShowVideo = null;
                        }
                        if (tutkPlayer.backPlayVoice != null)
                        {
                            tutkPlayer.backPlayVoice.Abort();
                            tutkPlayer.backPlayVoice.Join();
                            tutkPlayer.backPlayVoice = null;
                        }
                    }
                }
                if (backRecvVideo != null)
                {
                    backRecvVideo.Abort();
                    backRecvVideo.Join();
                    backRecvVideo = null;
                }
                if (backRecvAudio != null)
                {
                    backRecvAudio.Abort();
                    backRecvAudio.Join();
                    backRecvAudio = null;
                }
                // The receive threads have ended before the libraries are torn down.
                avDeInitialize();
                IOTC_DeInitialize();

                Control.CheckForIllegalCrossThreadCalls = true;

            }

        }

        /// <summary>
        /// Shows a status line for the command held in curStatus. Download state updates the
        /// progress bar instead and leaves sS empty, so no text is written then; states with no
        /// branch also write nothing.
        /// </summary>
        private void CmdMessage()
        {
            string sS = "";
            if (curStatus == StatusNumber.ST_FILELIST_MANUL)
            {
                sS = Properties.Resources.status15;
            }
            else if (curStatus == StatusNumber.ST_READONLY)
            {
                sS = Properties.Resources.status16;
            }
            else if (curStatus == StatusNumber.ST_UNREADONLY)
            {
                sS = Properties.Resources.status17;
            }
            else if (curStatus == StatusNumber.ST_DELETE)
            {
                sS = Properties.Resources.status18;
            }
            else if (curStatus == StatusNumber.ST_DOWNLOAD_FILE)
            {
                // Percent done is offset over length: 307200 of 1228800 bytes gives 25, and the
                // cast truncates the result to a whole number for the progress bar.
                double downFinish=(double)g_curDownFileOffset;
                downFinish=downFinish/(double)g_curDownFileLength;
                downFinish*=100;

                m_formFile.progressDown.Visible = true;
                m_formFile.btnStopDown.Visible = true;
                m_formFile.btnStopAll.Visible = true;
                m_formFile.progressDown.Value = (int)downFinish;
            }
            else if (curStatus >= StatusRemote_MIN+100 && curStatus <= StatusRemote_MAX+100)
            {
                sS = Properties.Resources.status19;
            }
            else if (curStatus == StatusNumber.ST_SNAPSHOT)
            { 
                // Single snapshot and burst snapshot report the same text, status38.
                sS = Properties.Resources.status38;
            }
            else if (curStatus == StatusNumber.ST_SNAPBURST)
            {
                sS = Properties.Resources.status38;
            }
            if (sS != "")
            {
                txtStatusDisplayRouter(sS);
            }
        }

        /// <summary>
        /// Maps an error code to a status text and always passes it on to txtStatusDisplayRouter.
        /// Codes without a branch, and code 1 in a state that is neither off nor downloading, send
        /// an empty string.
        /// </summary>
        private void ErrorMessage(int errorCode)
        {
            string sS = "";

            if (errorCode == 1)
            {
                // Code 1 depends on the state: status20 when the link is off, status21 while
                // g_DownRunning is 1.
                if (curStatus == StatusNumber.STATUS_OFF)
                {
                    sS = Properties.Resources.status20;
                }
                else if(g_DownRunning==1)
                {
                    sS = Properties.Resources.status21;
                }
            }
            if (errorCode == 2)
            {
                sS = Properties.Resources.status22;
            }
            if (errorCode == 3)
            {
                sS = Properties.Resources.status23;
            }
            if (errorCode == 4)
            {
                sS = Properties.Resources.status24;
            }
            if (errorCode == 5)
            {
                sS = Properties.Resources.status25;
            }
            if (errorCode == 10)
            {
                sS = Properties.Resources.status26;
            }
            if (errorCode == 11)
            {
                sS = Properties.Resources.status27;
            }
            if (errorCode == 12)
            {
                sS = Properties.Resources.status28;
            }
            if (errorCode == 13)
            {
                // Code 13 uses the same text, status49, that timerDownload_Tick shows when IR
                // detection or detection mode is active.
                sS = Properties.Resources.status49;
            }
            if (errorCode == 14)
            {
                sS = Properties.Resources.status50;
            }
            if (errorCode == 15)
            {
                sS = Properties.Resources.status51;
            }
            txtStatusDisplayRouter(sS);
        }

        private void EnableButtons(bool bS)
        {
        }
        /// <summary>
        /// Forwards to the control form only when IsFormControlAvailable reports it; otherwise the
        /// call does nothing.
        /// </summary>
        private void EnableRecButtons(bool bs)
        {
            if (IsFormControlAvailable())
            {
                m_formControl.EnableRecButtons(bs);         
            }
        }
        /// <summary>
        /// The refresh button and the file context menu are always switched together.
        /// </summary>
        private void EnableFileMenus(bool bs)
        {
            m_formFile.btnFileRefresh.Enabled = bs;
            m_formFile.cMenuFile.Enabled = bs;
        }

        /// <summary>
        /// The flag is stored even when the control form is absent, so btnDownLoad_Click can still
        /// refuse downloads while remote control is disabled.
        /// </summary>
        private void EnableRemoteControl(bool bs)
        {
            
            if (IsFormControlAvailable())
            {
                m_formControl.EnableRemoteControl(bs);
                
            }
            EnableRemoteControl_flag = bs;
        }
        /// <summary>
        /// Formats a byte count with the largest unit it strictly exceeds, so exactly 1024 stays
        /// "1024 Bytes". Whole results print as integers and fractional ones with two decimals:
        /// 2048 gives "2 K", 1536 gives "1.50 K". Zero and negative counts fall through to Bytes.
        /// </summary>
        private string Int32ToLenString(int nLen)
        {
            string str = "";
            // 1024 * 1024 * 1024 is computed in int as 1073741824, which still fits, before it is
            // stored as a double.
            double GB = 1024 * 1024 * 1024;
            double MB = 1024 * 1024;
            double KB = 1024;
            double temp=0;
            double nTemp=nLen;
            if (nTemp > GB)
            {
                str = " G";
                temp = nTemp / GB;
            }
            else if (nLen > MB)
            {
                str = " M";
                temp=nTemp/MB;
            }
            else if (nLen > KB)
            {
                str = " K";
                temp=nTemp/KB;
            }
            else
            {
                str = " Bytes";
                temp=nTemp;
            }

            // Truncation tests for a fraction: int.MaxValue gives 1.9999999991 G, nInt is 1, and
            // the "0.00" format rounds the text to "2.00 G".
            int nInt = (int)temp;
            if (nInt < temp)
            {
                return temp.ToString("0.00") + str;
            }
            else
            {
                return nInt.ToString() + str;
            }
        }

        /// <summary>
        /// Sends a protect or unprotect command for the item at g_curOperateIndex and starts
        /// backgroundWorker1. Callers set g_curOperateIndex to 0 after CheckListViewSel found at
        /// least one selected item.
        /// </summary>
        private void Protect_Thread()
        {

            if (g_selFileItems[g_curOperateIndex] != null)
            {
                // Same lock failure handling as btnList_Action: back to ST_CONNECTED with error 15
                // or 10.
                if (Lock8051FileSystem() < 0)
                {
                    curStatus = StatusNumber.ST_CONNECTED;
                    if(lightPollingRecStatus == 5)
                    {
                       ErrorMessage(15);
                    }
                    else
                    {
                       ErrorMessage(10);
                    }
                    return;
                }
                string sS = ((ListViewItem)g_selFileItems[g_curOperateIndex]).Text;
                string filename = "";
                // The wire name drops the dot, so "CLIP0001.AVI" becomes "CLIP0001AVI". A name
                // with no dot or more than one dot leaves filename empty, and a header with length
                // 0 and no name bytes is sent.
                string[] names = sS.Split('.');
                // Column 3 holds the protection flag; "R" selects opcode 0xA4 and any other text
                // 0xA3.
                string readWrite = ((ListViewItem)g_selFileItems[g_curOperateIndex]).SubItems[3].Text;
                byte nOP=0xA3;
                if (readWrite == "R")
                {
                   nOP=0xA4;
                }
                if (names.Length == 2)
                {
                    filename = names[0] + names[1];
                }
                
                byte[] filestring = new ASCIIEncoding().GetBytes(filename);

                // The name length goes out high byte first; for "CLIP0001AVI" (11 characters) the
                // bytes are 0x00 and 0x0B. Lengths above 65535 lose their upper bits.
                byte nNameLengthLowByte = (byte)((filename.Length & 0x00FF));
                byte nNameLengthHighByte = (byte)(((filename.Length & 0xFF00) >> 8));
                byte[] postData = new byte[] { cmdType_file, nOP, nNameLengthHighByte, nNameLengthLowByte /* 文件名长度低八位 */,
                                                    /* 文件名 */};
                // Header and name are two writes inside one lock, so no other writer using the
                // same lock can slip between them.
                lock (this)
                {
                    try
                    {
                        tcp_stream.Write(postData, 0, postData.Length);
                        tcp_stream.Write(filestring, 0, filestring.Length);
                    }
                    catch (Exception e)
                    {
                        txtExceptionRouter("Line 2635 \n" + e.Message);
                    }
                }

                // The status is the opcode's low nibble, 3 for 0xA3 and 4 for 0xA4, so those
                // StatusNumber values must stay paired with the read-only states that CmdMessage
                // checks.
                curStatus = (StatusNumber)(nOP & 0x0F);
                CmdMessage();

                EnableButtons(false);

                backgroundWorker1.RunWorkerAsync();
            }
        }

        public void FileForm_btnProtect_Click(System.Object sender, System.EventArgs e)
        {
            btnProtect_Click(sender, e);
        }
        private void btnProtect_Click(System.Object sender, System.EventArgs e)
        {

            // A running countdown blocks the command with error 10 before any view or state check.
            if (nCountDown > 0)
            {
                ErrorMessage(10);
                return;
            }

            if (m_formFile.listView1.View == View.Details)
            {
                btnProtect_Action();
                return;
            }

            if (curStatus == StatusNumber.STATUS_OFF)
            {
                ErrorMessage(1);
                return;
            }
            // Outside Details view the protect command is deferred as code 2, and only if nothing
            // else is pending.
            if (g_OperationBuf == 0)
            {
                g_OperationBuf = 2;
            }
        }

        /// <summary>
        /// Runs the protect command on the first selected item. On an empty selection or a wrong
        /// state it clears g_OperationBuf only when it holds this command's code 2, leaving other
        /// pending codes in place.
        /// </summary>
        private void btnProtect_Action()
        {
            if (curStatus == StatusNumber.ST_CONNECTED)
            {
                if (CheckListViewSel() == 0)
                {
                    ErrorMessage(2);
                    if (g_OperationBuf == 2)
                    {
                        g_OperationBuf = 0;
                    }
                    return;
                }
                g_curOperateIndex = 0;

                Protect_Thread();
            }
            else
            {
                ErrorMessage(1);
                if (g_OperationBuf == 2)
                {
                    g_OperationBuf = 0;
                }
            }
        }

        /// <summary>
        /// Builds the same frame as Protect_Thread with opcode 0xA2: the dot-less name and its
        /// two-byte length go out under the lock, then the state becomes ST_DELETE and
        /// backgroundWorker1 is started.
        /// </summary>
        private void Delete_Thread()
        {
            if (g_selFileItems[g_curOperateIndex] != null)
            {
                if (Lock8051FileSystem() < 0)
                {
                    curStatus = StatusNumber.ST_CONNECTED;
                    if(lightPollingRecStatus == 5)
                    {
                      ErrorMessage(15);
                    }
                    else
                    {
                      ErrorMessage(10);
                    }
                    return;
                }

                string sS = ((ListViewItem)g_selFileItems[g_curOperateIndex]).Text;
                string filename = "";
                string[] names = sS.Split('.');
                byte nOP = 0xA2;
                if (names.Length == 2)
                {
                    filename = names[0] + names[1];
                }
                byte[] filestring = new ASCIIEncoding().GetBytes(filename);

                byte nNameLengthLowByte = (byte)((filename.Length & 0x00FF));
                byte nNameLengthHighByte = (byte)(((filename.Length & 0xFF00) >> 8));

                byte[] postData = new byte[] { cmdType_file, nOP, nNameLengthHighByte, nNameLengthLowByte /* 文件名长度低八位 */,
                                                    /* 文件名 */};
                lock (this)
                {
                    try
                    {
                        tcp_stream.Write(postData, 0, postData.Length);
                        tcp_stream.Write(filestring, 0, filestring.Length);
                    }
                    catch (Exception e)
                    {
                        txtExceptionRouter("Line 2734 \n" + e.Message);
                    }
                }


                curStatus = StatusNumber.ST_DELETE;
                CmdMessage();
                EnableButtons(false);

                backgroundWorker1.RunWorkerAsync();
            }
        }

        public void FileForm_btnDelete_Click(System.Object sender, System.EventArgs e)
        {
            btnDelete_Click(sender, e);
        }

        private void btnDelete_Click(System.Object sender, System.EventArgs e)
        {
            if (nCountDown > 0)
            {
                ErrorMessage(10);
                return;
            }             
            if (m_formFile.listView1.View == View.Details)
            {
                btnDelete_Action();
                return;
            }

             if (curStatus == StatusNumber.STATUS_OFF)
             {
                  ErrorMessage(1);
                  return;
             }

             // A deferred delete uses code 3, set only when no other code is pending.
             if (g_OperationBuf == 0)
            {
                g_OperationBuf = 3;
            }
        }

        private void btnDelete_Action()
        { 
             if (curStatus == StatusNumber.ST_CONNECTED)
             {
                   if (CheckListViewSel() == 0)
                    {
                        ErrorMessage(2);
                        if (g_OperationBuf == 3)
                        {
                            g_OperationBuf = 0;
                        }
                        return;
                    }
                    // One write-protected item ("R" in column 3) cancels the whole batch with
                    // error 3 before any confirmation is asked.
                    for (int i = 0; i < g_selFileItems.Count; i++)                    
                    {
                        if (((ListViewItem)g_selFileItems[i]).SubItems[3].Text == "R")
                        {
                            ErrorMessage(3);
                            if (g_OperationBuf == 3)
                            {
                                g_OperationBuf = 0;
                            }
                            return;
                        }
                    }



                        // -1 marks the confirmation dialog as open. g_OperationBuf is set to 3 on
                        // Yes, and on No it is reset to 0 only if it still holds -1.
                        g_OperationBuf = -1;
                        DialogResult result = MessageBox.Show(Properties.Resources.msg0, Properties.Resources.msgtitle0, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        if (result == DialogResult.Yes)
                        {
                            g_OperationBuf = 3;
                            g_curOperateIndex = 0;
                            Delete_Thread();
                        }
                        else
                        {
                            if (g_OperationBuf == -1)
                            {
                                g_OperationBuf = 0;
                            }
                        }
                    
             }

             else
             {
                 ErrorMessage(1);
                 if (g_OperationBuf == 3)
                 {
                     g_OperationBuf = 0;
                 }
             }
        }

        /// <summary>
        /// Each tick starts at most one file, and only when g_DownRunning is 0 and
        /// backgroundWorker1 is idle. When the index passes the last selected item, or
        /// g_DownStopAll is set, it requests the file list again and stops the timer.
        /// </summary>
        private void timerDownload_Tick(object sender, EventArgs e)
        {
            if (g_DownRunning == 0 && !backgroundWorker1.IsBusy)
            {
                if (g_curOperateIndex < g_selFileItems.Count&&g_DownStopAll==0)
                {
                    // Per-file state is reset and the previous file handle closed before
                    // GetDownFileInfo fills them in again for the current item.
                    g_curDownFilePath = "";

                    g_curDownFileOffset = 0;
                    g_curDownFileLength = 0;
                    if (g_curDownFileHandle != null)
                    {
                        g_curDownFileHandle.Close();
                        g_curDownFileHandle = null;
                    }
                    g_DownRunning = 1;

                    ListViewItem curFileView=(ListViewItem)g_selFileItems[g_curOperateIndex];
                    MyTag tag = (MyTag)curFileView.Tag;

                    // The item's MyTag.sTag is the file ID, which also names the registry value,
                    // and column 0 is the remote file name.
                    GetDownFileInfo(tag.sTag, ((ListViewItem)g_selFileItems[g_curOperateIndex]).SubItems[0].Text);

                    //交给工作进程下载
                    if (g_curDownFilePath != "")
                    {
                        //文件没找到
                        //文件已经存在并确认重新开始
                        g_DownStopCurrent = 0;
                        // The stored or chosen folder may no longer exist, so it is created before
                        // the file is opened.
                        if (!Directory.Exists(Path.GetDirectoryName(g_curDownFilePath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(g_curDownFilePath));
                        }
                        
                        string filename = Path.GetFileName(g_curDownFilePath);
                        
                        if (m_RmStatus.rmDetectIR || m_RmStatus.rmDetectMode)
                        {
                            txtStatusDisplayRouter(Properties.Resources.status49);
                        }
                        else
                        {
                            // Cutting the last four characters removes the ".tmp" suffix that
                            // GetDownFileInfo always appends, so "CLIP0001.AVI.tmp" is shown as
                            // "CLIP0001.AVI".
                            txtStatusDisplayRouter(Properties.Resources.status36+filename.Substring(0,filename.Length-4));
                        }
                        // OpenOrCreate keeps an existing .tmp file, whose length GetDownFileInfo
                        // already used as g_curDownFileOffset when resuming.
                        g_curDownFileHandle = new FileStream(g_curDownFilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write);
                        g_DownRetryCount = 0;
                        DownWork_Thread();
                    }
                    else
                    {
                        // An empty path means the file was skipped: a declined overwrite, no
                        // camera address or registry entry, an unparsable length or no
                        // administrator rights. The index moves on and the next tick tries the
                        // next item.
                        g_DownRunning = 0;
                        g_curOperateIndex++;
                    }
                    
                }
                else                        //下载完毕
                {
                        // If the lock fails the timer stays enabled, so the refresh is tried again
                        // on the next tick.
                        if (Lock8051FileSystem() < 0)
                        {
                            curStatus =StatusNumber.ST_CONNECTED;
                            return;
                        }
                        Init_FileListCmd();
                        // Same first-page request as btnList_Action, but the state is set to
                        // ST_FILELIST_AUTO.
                        byte[] postData = new byte[] { cmdType_file, 0xa1, 0x00, 0x08, 0x00, 0x00, 0x00, 0x00 /*请求第一页文件列表*/, 0x00, 0x00, 0x00, 0x00 };
                        Array.Copy(BitConverter.GetBytes(g_FileListCurrentIndex), 0, postData, 4, 4);
                        Array.Copy(BitConverter.GetBytes(g_FileListPageSize), 0, postData, 8, 4);
                        Array.Reverse(postData, 4, 4);
                        Array.Reverse(postData, 8, 4);
                        lock (this)
                        {
                            try
                            {
                                tcp_stream.Write(postData, 0, postData.Length);
                            }
                            catch (Exception ee)
                            {
                                txtExceptionRouter("Line 2907 \n" + ee.Message);
                            }
                        }
                        curStatus=StatusNumber.ST_FILELIST_AUTO;
                        backgroundWorker1.RunWorkerAsync();
                        EnableButtons(true);
                        timerDownload.Enabled = false;
                }
            }
        }

        public void FileForm_btnDownLoad_Click(System.Object sender, System.EventArgs e)
        {
            btnDownLoad_Click(sender, e);
        }

        private void btnDownLoad_Click(System.Object sender, System.EventArgs e)
        {
            if (nCountDown > 0)
            {
                ErrorMessage(10);
                return;
            }
            // Downloads also need remote control enabled and neither IR detection nor detection
            // mode active; otherwise error 13 (status49) is shown.
            if (!EnableRemoteControl_flag||m_RmStatus.rmDetectIR || m_RmStatus.rmDetectMode)
            {
                ErrorMessage(13);
                return;
            }

            if (m_formFile.listView1.View == View.Details)
            {
                btnDownLoad_Action();
                return;
            }

            // Unlike list, protect and delete, a download outside Details view is not deferred
            // through g_OperationBuf but started directly once the link is not off.
            if (curStatus == StatusNumber.STATUS_OFF)
            {
                ErrorMessage(1);
                return;
            }
            btnDownLoad_Action();
        }

        /// <summary>
        /// Acts as a toggle. With g_DownRunning 0 it asks for a folder and starts timerDownload;
        /// with 1 it stops the timer and sets g_DownStopCurrent for the current file; any other
        /// value gives error 1.
        /// </summary>
        private void btnDownLoad_Action()
        {

            if (g_DownRunning == 0)
            {
                if (CheckListViewSel() == 0)
                {
                    ErrorMessage(2);
                    if (g_OperationBuf == 4)
                    {
                        g_OperationBuf = 0;
                    }
                    return;
                }
                // g_OperationBuf holds -1 while the modal folder dialog is open and 4 afterwards.
                g_OperationBuf = -1;
                FormDownConfig formDown = new FormDownConfig(this, m_connectNetCamera,GetDownDirectoryInfo());
                formDown.ShowDialog();
                formDown.Dispose();
                g_OperationBuf = 4;
                // m_res 0 means the dialog was accepted. The folder is saved for this camera, and
                // g_curDownMethod decides in GetDownFileInfo whether a .tmp file is resumed (1) or
                // restarted.
                if (formDown.m_res == 0)
                {
                    UpdateDownDirectoryInfo(formDown.m_sDefDir);
                    g_curDownDirectory = formDown.m_sDefDir;
                    g_curDownMethod = formDown.m_nDefMethod;
                    if (g_OperationBuf == 0)
                    {
                        g_OperationBuf = 4;
                    }
                }
                else
                {
                    // Cancelling shows status29 and starts nothing.
                    txtStatusDisplayRouter(Properties.Resources.status29);
                    if (g_OperationBuf == 4)
                    {
                        g_OperationBuf = 0;
                    }
                    return;
                }
                EnableButtons(false);
                g_curOperateIndex = 0;
                g_DownStopAll = 0;
                // The timer now drives the batch from index 0 with the stop-all flag cleared.
                timerDownload.Enabled = true;
            }
            else if (g_DownRunning == 1)
            {
                // Stopping leaves g_curOperateIndex as it is; a later start sets it back to 0 in
                // the branch above.
                timerDownload.Enabled = false;
                g_DownRunning = 0;
                g_DownStopCurrent = 1;
                if (g_OperationBuf == 4)
                {
                    g_OperationBuf = 0;
                }
            }
            else
            {
                ErrorMessage(1);
                if (g_OperationBuf == 4)
                {
                    g_OperationBuf = 0;
                }
            }
        }

        /// <summary>
        /// Returns the name of the first camera subkey whose stored download folder equals sDir
        /// exactly, as a case-sensitive string compare. It returns an empty string when none
        /// matches, the application key is missing or the process is not an administrator.
        /// </summary>
        public string FindExistDirectoryServer(string sDir)
        {
            WindowsIdentity wi = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(wi);
            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
                RegistryKey rkLocal = Registry.LocalMachine;
                RegistryKey rkSoftware = rkLocal.OpenSubKey("SOFTWARE", true);
                RegistryKey cmQuavivel = rkSoftware.OpenSubKey(g_sApplicationName, true);
                if (cmQuavivel == null)
                {
                    return "";
                }
                string[] srKeyServer = cmQuavivel.GetSubKeyNames();
                string sTemp;
                foreach(string skVS in srKeyServer)
                {
                    RegistryKey rkVS = cmQuavivel.OpenSubKey(skVS, true);
                    sTemp= rkVS.GetValue(regDownPath, "").ToString();
                    if (sDir == sTemp)
                    {
                        return skVS;
                    }
                }

            }
            return "";

        }
        /// <summary>
        /// Stores sDir as the download folder under the connected camera's serial@address key. It
        /// creates no keys: false is returned when the application or camera key is missing or the
        /// user is not an administrator.
        /// </summary>
        private bool UpdateDownDirectoryInfo(string sDir)
        {
            WindowsIdentity wi = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(wi);
            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
                RegistryKey rkLocal = Registry.LocalMachine;
                // Writable access to keys under the local machine hive normally requires
                // administrator rights, which the role check above tests for.
                RegistryKey rkSoftware = rkLocal.OpenSubKey("SOFTWARE",true);
                RegistryKey cmQuavivel = rkSoftware.OpenSubKey(g_sApplicationName,true);
                if (cmQuavivel == null)
                {
                    return false;
                }
                
                RegistryKey cmSubQuavivel = cmQuavivel.OpenSubKey(m_connectNetCamera.m_serialNo+"@"+m_connectNetCamera.m_Address, true);

                if (cmSubQuavivel == null)
                {
                    return false;
                }

                cmSubQuavivel.SetValue(regDownPath, sDir);
                return true;
            }
            return false;


        }

        /// <summary>
        /// Reads the saved download folder for the connected camera. It returns an empty string
        /// when there is no address, no administrator role, no key or no value.
        /// </summary>
        private string GetDownDirectoryInfo()
        {
            if (m_connectNetCamera.m_Address == "")
            {
               return "";
            }
            WindowsIdentity wi = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(wi);
            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
                RegistryKey rkLocal = Registry.LocalMachine;
                RegistryKey rkSoftware = rkLocal.OpenSubKey("SOFTWARE", true);
                RegistryKey cmQuavivel = rkSoftware.OpenSubKey(g_sApplicationName, true);
                if (cmQuavivel == null)
                {
                    return "";
                }

                RegistryKey cmSubQuavivel = cmQuavivel.OpenSubKey(m_connectNetCamera.m_serialNo + "@" + m_connectNetCamera.m_Address, true);

                if (cmSubQuavivel == null)
                {
                    return "";
                }
                string sDir =  cmSubQuavivel.GetValue(regDownPath, "").ToString();
                if (sDir != "")
                {
                    return sDir;
                }
                else
                {
                    return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Builds the local .tmp path of a file from the folder stored under its file ID: folder
        /// "C:\Video" and name "a\CLIP.AVI" give "C:\Video\CLIP.AVI.tmp". It returns an empty
        /// string in the same cases as GetDownDirectoryInfo or when the file ID has no value.
        /// </summary>
        private string GetDownFileLocalPath(string sFileID,string FileName)
        {
            if (m_connectNetCamera.m_Address == "")
            {
                return "";
            }
            WindowsIdentity wi = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(wi);
            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
                RegistryKey rkLocal = Registry.LocalMachine;
                RegistryKey rkSoftware = rkLocal.OpenSubKey("SOFTWARE", true);
                RegistryKey cmQuavivel = rkSoftware.OpenSubKey(g_sApplicationName, true);
                if (cmQuavivel == null)
                {
                    return "";
                }

                RegistryKey cmSubQuavivel = cmQuavivel.OpenSubKey(m_connectNetCamera.m_serialNo + "@" + m_connectNetCamera.m_Address, true);

                if (cmSubQuavivel == null)
                {
                    return "";
                }

                string sDir = cmSubQuavivel.GetValue(sFileID, "").ToString();
                if (sDir != "")
                {
                    return sDir + "\\" + Path.GetFileName(FileName) + ".tmp";
                }
                else
                {
                    return "";
                }
            }
            return "";
        }


        /// <summary>
        /// This fills g_curDownFilePath, g_curDownFileOffset and g_curDownFileLength for the
        /// current file. The path always ends in ".tmp" and stays unchanged when the camera address
        /// is empty, the caller is not an administrator or the camera has no registry entry.
        /// </summary>
        private void GetDownFileInfo(string sFileID, string FileName)
        {
            if (m_connectNetCamera.m_Address == "")
            {
                return;
            }
            FileName = Path.GetFileName(FileName);
            WindowsIdentity wi = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(wi);

            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
                RegistryKey rkLocal = Registry.LocalMachine;
                RegistryKey rkSoftware = rkLocal.OpenSubKey("SOFTWARE", true);
                RegistryKey cmQuavivel = rkSoftware.OpenSubKey(g_sApplicationName, true);
                // The conditional keeps a missing application key from being dereferenced; either
                // missing key ends the method with the outputs unchanged.
                RegistryKey cmSubQuavivel = cmQuavivel == null ? null : cmQuavivel.OpenSubKey(m_connectNetCamera.m_serialNo + "@" + m_connectNetCamera.m_Address, true);
                if (cmSubQuavivel == null)
                {
                    return;
                }
                // The value named by the file ID holds the folder this file was last downloaded
                // to, or is empty for a file not seen before.
                string sDir = cmSubQuavivel.GetValue(sFileID, "").ToString();

                // The file length is the part of the ID from FileLengthInfoOffset on. A failed
                // parse sets g_curDownFileLength to 0 and changes nothing else, so the path stays
                // as the caller left it.
                string sLen = sFileID.Substring(FileLengthInfoOffset);

                if (Int32.TryParse(sLen, out g_curDownFileLength))
                {
                    bool bRestart = false;
                    if (sDir != "")
                    {
                        if (Directory.Exists(sDir))
                        {
                            FileInfo fitmp = new FileInfo(sDir + "\\" + FileName+ ".tmp");
                            if (fitmp.Exists)
                            {
                                // Method 1 resumes, so a 300000-byte .tmp file makes the download
                                // start at offset 300000. Any other method deletes the partial
                                // file and starts over.
                                if (g_curDownMethod == 1)
                                {
                                    g_curDownFileOffset = (int)fitmp.Length;
                                }
                                else
                                {
                                    File.Delete(fitmp.FullName);
                                    bRestart = true;
                                }
                            }
                            FileInfo fi = new FileInfo(sDir + "\\" + FileName);
                            if (fi.Exists)
                            {
                                // A finished file of the expected size is replaced only if the
                                // user agrees. A file of a different size is renamed to ".old" so
                                // it is not overwritten; an earlier ".old" gives way to it.
                                if (fi.Length == g_curDownFileLength)
                                {
                                    DialogResult result = MessageBox.Show(FileName+Properties.Resources.msg1, Properties.Resources.msgtitle1, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                                    if (result == DialogResult.Yes)
                                    {
                                        File.Delete(fi.FullName);
                                        bRestart = true;
                                    }
                                    else
                                    {
                                        g_curDownFilePath = "";
                                        return;
                                    }
                                }
                                else
                                {
                                    // File.Delete raises no error when the ".old" file is absent,
                                    // so this works whether or not an earlier copy exists.
                                    File.Delete(fi.FullName + ".old");
                                    File.Move(fi.FullName, fi.FullName + ".old");
                                    // A differing size resets the offset to 0 even if a .tmp file
                                    // set it for resuming above.
                                    g_curDownFileOffset = 0;
                                }
                            }
                            // Without a restart the file keeps its earlier folder, even when
                            // g_curDownDirectory now names another one.
                            g_curDownFilePath = sDir + "\\" + FileName+".tmp";
                        }
                        else
                        {
                            // A stored folder that no longer exists is treated like a file not
                            // seen before.
                            bRestart = true;
                        }

                    }
                    else
                    {
                        bRestart = true;
                    }
                    // A restart records g_curDownDirectory under the file ID, so a later resume
                    // finds this folder, and always begins at offset 0.
                    if (bRestart)
                    {
                        cmSubQuavivel.SetValue(sFileID, g_curDownDirectory);
                        g_curDownFilePath = g_curDownDirectory + "\\" + FileName+".tmp";
                        g_curDownFileOffset = 0;
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds selVLCServer from the registry: each camera subkey named serial@address becomes
        /// a NetCamera held in a list item's Tag. Subkeys without exactly one "@" are skipped, and
        /// the list is cleared only after the application key was found.
        /// </summary>
        private void LoadServerList()
        {
            WindowsIdentity wi = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(wi);
            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {

                RegistryKey rkLocal = Registry.LocalMachine;
                RegistryKey rkSoftware = rkLocal.OpenSubKey("SOFTWARE", true);
                RegistryKey cmQuavivel = rkSoftware.OpenSubKey(g_sApplicationName, true);
                if (cmQuavivel == null)
                {
                    return;
                }
                string[] srKeyServer = cmQuavivel.GetSubKeyNames();
                selVLCServer.Items.Clear();
                foreach (string skVS in srKeyServer)
                {
                    string[] sNames=skVS.Split('@');
                    if (sNames.Length == 2)
                    {
                        RegistryKey rkVS = cmQuavivel.OpenSubKey(skVS, true);
                        NetCamera tmpCamera = new NetCamera();
                        tmpCamera.m_serialNo=sNames[0];
                        tmpCamera.m_Address=sNames[1];
                        tmpCamera.m_Name=rkVS.GetValue("name").ToString();
                        // Missing values fall back to defaults: ports 7070 and 5566, media path
                        // "webcam", SupportRC 0, Authorization 1 and Controlroot 0.
                        tmpCamera.m_RtspPort=int.Parse(rkVS.GetValue("RtspPort","7070").ToString());
                        tmpCamera.m_RcPort=int.Parse(rkVS.GetValue("RcPort","5566").ToString());
                        tmpCamera.m_MediaPath=rkVS.GetValue("MediaPath","webcam").ToString();
                        tmpCamera.m_supportRc=int.Parse(rkVS.GetValue("SupportRC","0").ToString());
                        tmpCamera.m_authorized=int.Parse(rkVS.GetValue("Authorization","1").ToString());
                        // Both stored passwords pass through UnprotectRegisterValue before they
                        // are kept on the camera object.
                        tmpCamera.m_password = UnprotectRegisterValue(rkVS.GetValue("password", "").ToString());
                        tmpCamera.m_supportControlRoot = int.Parse(rkVS.GetValue("Controlroot", "0").ToString());
                        tmpCamera.m_TUTKID = rkVS.GetValue("Tutkid", "").ToString();
                        tmpCamera.m_TUTKPassword = UnprotectRegisterValue(rkVS.GetValue("Tutkpass", "").ToString());

                        ListViewItem curCameraView=new ListViewItem(tmpCamera.m_Name);
                        curCameraView.Tag=tmpCamera;
                        curCameraView.ImageIndex=0;
                        // The tooltip shows the address after tip1 and the serial number after
                        // tip2, both taken from the key name.
                        curCameraView.ToolTipText=Properties.Resources.tip1+sNames[1]+"\n"+Properties.Resources.tip2+sNames[0];

                        selVLCServer.Items.Add(curCameraView);
                    }

                }
            }
        }
    }
}
