/*
 * Keeps camera entries in the registry, turns downloaded thumbnail bytes into images, runs file
 * and thumbnail downloads one request at a time, and starts or stops VLC playback in the display
 * panels. Camera entries live under HKLM\SOFTWARE\<g_sApplicationName> as subkeys named
 * serial@address, and only a process in the Administrator role changes them. The download methods
 * share state with backgroundWorker1: thumbBytes, g_ThumbOffset, g_ThumbDownStatus,
 * g_curDownFileOffset/Length and curStatus. Each step acts only when the worker is idle, sends the
 * next request over tcp_stream and then starts the worker again. Two endless loops poll every
 * display cell's TutkClient and append received video and audio frames to that client's buffer
 * lists under lock(this).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using System.Timers;
using System.Security.Cryptography;
using _350Client.Properties;
using Microsoft.DirectX.DirectSound;
using System.Management;
using System.Security.Principal;


namespace _350Client
{
	/// <summary>
	/// Client for IP camera
	/// </summary> 
public partial class Form1 : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates or updates the subkey named serial@address with the camera's settings; both branches
    /// write the same ten values, so an existing entry is overwritten in place. The application key
    /// must already exist, which AddRootRegister ensures.
    /// </summary>
    public void AddClientRegister(NetCamera nc)
    {
    	  //判断是否为 administrator 组， 只有administrator组和具有administrator权限的用户可以试图修改
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(current);
            // A non-administrator gets no write and no error, so the caller cannot tell that the
            // entry was not saved.
            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
    	
                bool bFound = false;
                RegistryKey localMachine = Registry.LocalMachine;
                // Writable access is requested because CreateSubKey and SetValue below need it.
                RegistryKey soft = localMachine.OpenSubKey("SOFTWARE", true);
                RegistryKey key = soft.OpenSubKey(g_sApplicationName, true);
                string[] subkeys = key.GetSubKeyNames();
                foreach (string item in subkeys)
                {
                    // The key name joins serial and address with '@'; for example serial A1 at
                    // host cam1 gives the subkey "A1@cam1". The comparison is ordinal and
                    // case-sensitive.
                    if (item == nc.m_serialNo + "@" + nc.m_Address)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    RegistryKey key1 = key.CreateSubKey(nc.m_serialNo + "@" + nc.m_Address);
                    key1.SetValue("name", nc.m_Name);
                    // Numbers and flags are stored as their ToString text, so whoever reads them
                    // back must parse the strings.
                    key1.SetValue("RtspPort", nc.m_RtspPort.ToString());
                    key1.SetValue("RcPort", nc.m_RcPort.ToString());
                    key1.SetValue("MediaPath", nc.m_MediaPath);
                    key1.SetValue("SupportRC", nc.m_supportRc.ToString());
                    key1.SetValue("Authorization", nc.m_authorized.ToString());
                    key1.SetValue("password", ProtectRegisterValue(nc.m_password));
                    key1.SetValue("Controlroot", nc.m_supportControlRoot.ToString());
                    key1.SetValue("Tutkid", nc.m_TUTKID);
                    key1.SetValue("Tutkpass", ProtectRegisterValue(nc.m_TUTKPassword));
                }
                else
                {
                    RegistryKey key2 = key.OpenSubKey(nc.m_serialNo + "@" + nc.m_Address, true);
                    key2.SetValue("name", nc.m_Name);
                    key2.SetValue("RtspPort", nc.m_RtspPort.ToString());
                    key2.SetValue("RcPort", nc.m_RcPort.ToString());
                    key2.SetValue("MediaPath", nc.m_MediaPath);
                    key2.SetValue("SupportRC", nc.m_supportRc.ToString());
                    key2.SetValue("Authorization", nc.m_authorized.ToString());
                    key2.SetValue("password", ProtectRegisterValue(nc.m_password));
                    key2.SetValue("Controlroot", nc.m_supportControlRoot.ToString());
                    key2.SetValue("Tutkid", nc.m_TUTKID);
                    key2.SetValue("Tutkpass", ProtectRegisterValue(nc.m_TUTKPassword));
                }
            }
    }
    /// <summary>
    /// The passwords are kept under HKLM, which every user can read, so they are stored encrypted
    /// for the current user (DPAPI) as base64.
    /// </summary>
    private static string ProtectRegisterValue(string sValue)
    {
        // The value goes through three steps: UTF-8 bytes, DPAPI protection with no extra entropy,
        // then base64 so it fits in a string value. A null argument throws from GetBytes, so
        // callers must pass at least an empty string.
        return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(sValue), null, DataProtectionScope.CurrentUser));
    }

    /// <summary>
    /// A value that does not decrypt for this user, such as one saved in plain text before, is
    /// taken as it stands.
    /// </summary>
    private static string UnprotectRegisterValue(string sValue)
    {
        try
        {
            // Reverses ProtectRegisterValue in the opposite order: base64 decode, then DPAPI
            // unprotect for the current user, then UTF-8 decode.
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(sValue), null, DataProtectionScope.CurrentUser));
        }
        catch (FormatException)
        {
            // FromBase64String raises this when the stored text is not valid base64, for example a
            // plain password that contains characters outside the base64 alphabet.
            return sValue;
        }
        catch (CryptographicException)
        {
            // Unprotect raises this when the text is valid base64 but is not DPAPI data this user
            // can decrypt.
            return sValue;
        }
    }

    /// <summary>
    /// Removes every subkey that begins with the serial followed by '@', so all addresses stored
    /// for one serial are deleted together. The server list is then rebuilt, which only happens in
    /// the administrator case.
    /// </summary>
    private void DeleteRegisterItem(string sNo)
    {
    	//判断是否为 administrator 组， 只有administrator组和具有administrator权限的用户可以试图修改
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(current);
            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
	
                RegistryKey localMachine = Registry.LocalMachine;
                RegistryKey soft = localMachine.OpenSubKey("SOFTWARE", true);
                RegistryKey key = soft.OpenSubKey(g_sApplicationName, true);
                // The names are read once before any key is deleted, so deleting inside the loop
                // does not change what the loop walks over.
                string[] subkeys = key.GetSubKeyNames();
                foreach (string item in subkeys)
                {
                    // Keys are serial@address: match the serial up to its '@'.
                    if (item.IndexOf(sNo + "@") == 0)
                        key.DeleteSubKeyTree(item);
                }
                LoadServerList();
            }
    }

    /// <summary>
    /// Empties the application key of all its subkeys and values but keeps the key itself, so the
    /// other registry methods can still open it afterwards.
    /// </summary>
    private void ClearRegister()
    {
    	//判断是否为 administrator 组， 只有administrator组和具有administrator权限的用户可以试图修改
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(current);
            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
	
                RegistryKey localMachine = Registry.LocalMachine;
                RegistryKey soft = localMachine.OpenSubKey("SOFTWARE", true);
                RegistryKey key = soft.OpenSubKey(g_sApplicationName, true);
                string[] subkeys = key.GetSubKeyNames();
                foreach (string item in subkeys)
                {
                    // DeleteSubKeyTree also removes any nested subkeys, so an entry that has
                    // children does not stop the clear.
                    key.DeleteSubKeyTree(item);
                }
                string[] vnames = key.GetValueNames();
                foreach (string vname in vnames)
                {
                    key.DeleteValue(vname);
                }
                // The list is reloaded from the now empty key, so the server menu shows no
                // cameras.
                LoadServerList();
            }
    }
    private void AddHistoryReg()
    {
    }

    /// <summary>
    /// Makes sure SOFTWARE\&lt;g_sApplicationName&gt; exists, because the other registry methods
    /// open that key without creating it. It needs administrator rights, like the writers.
    /// </summary>
    private void AddRootRegister()
    {
        //判断是否为 administrator 组， 只有administrator组和具有administrator权限的用户可以试图修改
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            WindowsPrincipal wp = new WindowsPrincipal(current);
            if (wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
	
                bool bFound = false;
                RegistryKey localMachine = Registry.LocalMachine;
                RegistryKey soft = localMachine.OpenSubKey("SOFTWARE", true);
                string[] subkeys = soft.GetSubKeyNames();
                foreach (string item in subkeys)
                {
                    if (item == g_sApplicationName)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    // If the name differs only in case, CreateSubKey opens the existing key
                    // instead of failing, so this branch is harmless in that case.
                    soft.CreateSubKey(g_sApplicationName);
                }
            }
    }

    /// <summary>
    /// Scans the received bytes for a JPEG start marker (FF D8) followed later by an end marker (FF
    /// D9). The flag holds 0 for nothing seen, 1 for a start seen and 2 for a start then an end. A
    /// second start before an end, or an end with no start, resets it to 0. For example, FF D8 … FF
    /// D9 gives "jpg", but FF D8 … FF D8 … FF D9 gives "yuv". The method also resets g_YUVStartPos
    /// to 8, which the YUV conversion depends on.
    /// </summary>
    private string CheckThumbType()
    {
        string thumbType = "yuv";
        int flag = 0;
        g_YUVStartPos = 8;
        // Stopping one byte early keeps thumbBytes[i + 1] inside the received data. With
        // g_ThumbOffset at 0 or 1 the loop never runs and the answer is "yuv".
        for (int i = 0; i < g_ThumbOffset - 1; i++)
        {
            if (thumbBytes[i] == 0xff && thumbBytes[i + 1] == 0xd8)
            {
                if (flag == 0)
                    flag = 1;
                else
                    flag = 0;
            }
            if (thumbBytes[i] == 0xff && thumbBytes[i + 1] == 0xd9)
            {
                if (flag == 1)
                    flag = 2;
                else
                    flag = 0;
            }
            if (flag == 2)
                return "jpg";
        }
        return thumbType;
    }
    /// <summary>
    /// This converts one YUV sample to three bytes, with U and V centred on 128. rgbs[0] receives
    /// the R value, rgbs[1] G and rgbs[2] B. For example, Y=200, U=228 (so U'=100) gives B = 200 +
    /// 177.2 = 377, which is clamped to 255.
    /// </summary>
    private void ConvertYUVtoRGB(byte[] yuvs, byte[] rgbs)
    {
        // The input order is Y, U, V in yuvs[0..2].
        double Y = yuvs[0];
        double U = yuvs[1] - 128.0;
        double V = yuvs[2] - 128.0;

        double R = 1.0 * Y - 0.00093 * U + 1.4017 * V;
        double G = 1.0 * Y - 0.3437 * U - 0.7142 * V;
        double B = 1.0 * Y + 1.77216 * U + 0.001 * V;

        // Clamping to 0..255 before the cast keeps out-of-range results from wrapping. The cast
        // then drops the fraction, so -12.3 becomes 0 and 254.7 becomes 254.
        rgbs[0] = (byte)Math.Min(255, Math.Max(0, R));
        rgbs[1] = (byte)Math.Min(255, Math.Max(0, G));
        rgbs[2] = (byte)Math.Min(255, Math.Max(0, B));

    }
    /// <summary>
    /// Advances the thumbnail download by one step, chosen by g_ThumbDownStatus. Status 2 means all
    /// bytes arrived: they are decoded as JPEG or YUV and stored in the list item's MyTag.iTag.
    /// Status -1 means failure, and the item gets the default image. Status 1 requests the next
    /// chunk from g_ThumbOffset and starts backgroundWorker1. The finished and failed cases both
    /// return to ST_CONNECTED and re-enable the file menus in Details view.
    /// </summary>
    private void DownThumb_Thread()
    {
        if (g_ThumbDownStatus == 2)
        {
            curStatus = StatusNumber.ST_CONNECTED;
            if (m_formFile.listView1.View == View.Details)
                EnableFileMenus(true);

            // Setting the status back to 0 makes the checks below skip this call and any later one
            // until a new download sets it.
            g_ThumbDownStatus = 0;

            // If no bytes were received, the item gets the default image and no decoding is tried.
            if (g_ThumbOffset == 0)
            {
                ((MyTag)m_formFile.listView1.Items[g_curThumbDownloading].Tag).iTag = m_formFile.imageListDefault.Images[0]; //default thumb
            }
            else if (CheckThumbType() == "yuv")
            {
                // The conversion runs only when at least width*height*bytesPerPixel bytes arrived.
                // Otherwise the list item keeps the default picture.
                int comsize = thumbWidth * thumbHeight * bytesPerPixel;
                if (g_ThumbOffset >= comsize)
                {
                    Bitmap image = new Bitmap(thumbWidth, thumbHeight);
                    int pixels = 0;
                    // process thumb 
                    while (g_YUVStartPos < g_ThumbOffset)
                    {
                        // Each 8-byte group gives four pixels. Bytes 0–3 are four Y samples; the
                        // first two pixels take U and V from bytes 4 and 6, the last two from
                        // bytes 5 and 7. For the group at offset 8, pixels 0–3 take Y from
                        // thumbBytes[8..11], pixels 0–1 take chroma from [12] and [14], and pixels
                        // 2–3 from [13] and [15].
                        byte[] yuvs = new byte[3];
                        byte[] rgbs = new byte[3];
                        for (int i = 0; i < 4; i++)
                        {
                            yuvs[0] = thumbBytes[g_YUVStartPos + i];
                            if (i >= 2)
                            {
                                yuvs[1] = thumbBytes[g_YUVStartPos + 4 + 1];
                                yuvs[2] = thumbBytes[g_YUVStartPos + 4 + 3];
                            }
                            else
                            {
                                yuvs[1] = thumbBytes[g_YUVStartPos + 4 + 0];
                                yuvs[2] = thumbBytes[g_YUVStartPos + 4 + 2];
                            }
                            ConvertYUVtoRGB(yuvs, rgbs);
                            // Pixels fill the bitmap row by row; with a width of 80, pixel 85
                            // lands at x=5, y=1.
                            int y = pixels / thumbWidth;
                            int x = pixels % thumbWidth;
                            Color colour = Color.FromArgb(rgbs[0], rgbs[1], rgbs[2]);
                            image.SetPixel(x, y, colour);
                            pixels++;
                        }
                        // Moves to the next 8-byte group. The first 8 bytes are skipped because
                        // CheckThumbType set the start position to 8.
                        g_YUVStartPos += 8;
                    }
                    // The bitmap itself is the thumbnail, so no GDI copy is left to free.
                    if (g_curThumbDownloading >= 0 && g_curThumbDownloading < m_formFile.listView1.Items.Count)
                    {
                        ((MyTag)m_formFile.listView1.Items[g_curThumbDownloading].Tag).iTag = image;
                    }
                }
                else
                {//default thumb
                    ((MyTag)m_formFile.listView1.Items[g_curThumbDownloading].Tag).iTag = imageListDefault.Images[0];
                }
            }
            else //jpg
            {
                // The whole thumbBytes buffer is decoded. The stream is not disposed here, and
                // GDI+ needs its source stream to stay open for as long as the Image is used.
                MemoryStream stream = new MemoryStream(thumbBytes);
                Image localImage = Image.FromStream(stream);
                if (g_curThumbDownloading >= 0 && g_curThumbDownloading < m_formFile.listView1.Items.Count)
                {
                    ((MyTag)m_formFile.listView1.Items[g_curThumbDownloading].Tag).iTag = localImage;
                }
            }
        }
        // In the failure case no request is sent, so the download ends here.
        if (g_ThumbDownStatus == -1)
        {
            curStatus = StatusNumber.ST_CONNECTED;
            //failed, show default thumb
            ((MyTag)m_formFile.listView1.Items[g_curThumbDownloading].Tag).iTag = imageListDefault.Images[0];
            if (m_formFile.listView1.View == View.Details)
                EnableFileMenus(true);
        }

        //retrive next thumb  
        if (g_ThumbDownStatus == 1 && !backgroundWorker1.IsBusy)
        {
            // If the lock fails, the thumbnail ends at once with the default image and the worker
            // is not started.
            if (Lock8051FileSystem() < 0)
            {
                curStatus = StatusNumber.ST_CONNECTED;
                ((MyTag)m_formFile.listView1.Items[g_curThumbDownloading].Tag).iTag = imageListDefault.Images[0];
                if (m_formFile.listView1.View == View.Details)
                    EnableFileMenus(true);
                return;
            }

            // For a list name with exactly one dot, the request name is the base plus "THN", so
            // "CLIP0001.JPG" asks for "CLIP0001THN". Any other count of dots leaves the name
            // empty.
            string fname = m_formFile.listView1.Items[g_curThumbDownloading].Text;
            string[] fnames = fname.Split('.');
            byte nOP = 0xA5;
            string fnameTN = "";
            if (fnames.Length == 2)
            {
                fnameTN = fnames[0] + "THN";
            }
            // The body is the name length (high byte, low byte), then the ASCII name, then a
            // 4-byte offset, so pktLen is the name length + 6. The 32-byte buffer therefore holds
            // names of up to 26 characters. For example, "CLIP0001THN" has 11 characters, so
            // pktLen is 17.
            byte[] request = new byte[32];
            int pktLen = 0;
            byte[] fname_b = Encoding.ASCII.GetBytes(fnameTN);
            pktLen = fnameTN.Length + 6;

            byte pktLenL = (byte)(pktLen & 0xff);
            byte pktLenH = (byte)((pktLen & 0xff00) >> 8);
            byte fnameLenL = (byte)(fnameTN.Length & 0xff);
            byte fnameLenH = (byte)((fnameTN.Length & 0xff00) >> 8);


            // The header is command type, operation 0xA5 and the body length (high byte, low
            // byte). The placeholder first byte is replaced with cmdType_file on the next line.
            byte[] cmdHeader = new byte[] { 0, nOP, pktLenH, pktLenL };
            cmdHeader[0] = cmdType_file;
            request[0] = fnameLenH;
            request[1] = fnameLenL;
            fname_b.CopyTo(request, 2);

            // The offset is written from its last byte backwards, so the most significant byte
            // comes first. With an 11-character name and offset 0x12345, request[13..16] becomes
            // 00 01 23 45.
            int i = fnameTN.Length + 5;
            int offset = g_ThumbOffset;
            for (int j = 0; j < 4; j++)
            {
                request[i--] = (byte)(offset & 0xff);
                offset >>= 8;
            }

            // Locking the form keeps the header and body writes together against other code that
            // locks this form.
            lock (this)
            {
                try
                {
                    tcp_stream.Write(cmdHeader, 0, cmdHeader.Length);
                    tcp_stream.Write(request, 0, pktLen);
                    DebugBuffer("send dwfile 1 : ", request, pktLen);
                }
                catch (Exception e)
                {
                    // A failed write is only reported. The status still changes and the worker
                    // still starts.
                    this.txtExceptionRouter("Line 3674 \n" + e.Message);
                }
            }

            curStatus = StatusNumber.ST_DOWNLOAD_THUMB;
            CmdMessage();
            backgroundWorker1.RunWorkerAsync();
        }///end

    }
    /// <summary>
    /// Advances the file download by one step. If the offset equals the length, the .tmp handle is
    /// closed and the file is renamed to its final name. If a stop was requested and the worker is
    /// idle, the handle is closed and the download is reported as failed. Otherwise the next chunk
    /// is requested from g_curDownFileOffset. The completion check comes first, so a fully received
    /// file is kept even if a stop was also requested.
    /// </summary>
    private void DownWork_Thread()
    {
        //completed
        if (g_curDownFileOffset == g_curDownFileLength)
        {
            g_curDownFileHandle.Close();
            g_curDownFileHandle = null;
            m_formFile.progressDown.Visible = false;
            m_formFile.btnStopDown.Visible = false;
            m_formFile.btnStopAll.Visible = false;
            // The path ends in a four-character ".tmp" suffix, and removing it gives the final
            // name; "x.264.tmp" becomes "x.264".
            string filePath = g_curDownFilePath.Substring(0, g_curDownFilePath.Length - 4);
            txtStatusDisplayRouter(Resources.status37 + Path.GetFileName(filePath) + Resources.status38);  //download file ** success!
            // File.Move throws if the destination exists, so any older copy is deleted first.
            // File.Delete does not throw when the file is absent.
            File.Delete(filePath);
            File.Move(g_curDownFilePath, filePath);
            curStatus = StatusNumber.ST_CONNECTED;
            // Moving to the next index selects the next file in g_selFileItems for the following
            // download, whether this one succeeded or was stopped.
            g_curOperateIndex++;
            g_DownRunning = 0;
            return;
        }
        //stop by client
        if (g_DownStopCurrent == 1 && !backgroundWorker1.IsBusy)
        {
            // The partial .tmp file stays on disk. btnOpenFile_Click uses its size to recognise an
            // unfinished download.
            g_curDownFileHandle.Close(); //close file now!
            g_curDownFileHandle = null;
            string filePath = g_curDownFilePath.Substring(0, g_curDownFilePath.Length - 4);
            txtStatusDisplayRouter(Resources.status37 + Path.GetFileName(filePath) + Resources.status39);//download file ** fail!
            curStatus = StatusNumber.ST_CONNECTED;
            m_formFile.progressDown.Visible = false;
            m_formFile.btnStopDown.Visible = false;
            m_formFile.btnStopAll.Visible = false;
            g_curOperateIndex++;
            g_DownRunning = 0;
            return;
        }

        if (g_curDownFileOffset < g_curDownFileLength && !backgroundWorker1.IsBusy)
        {
            // If the lock fails, an error is shown (15 when lightPollingRecStatus is 5, otherwise
            // 10). Both stop flags are set, so a later call with the worker idle goes through the
            // stop branch and closes the file.
            if (Lock8051FileSystem() < 0)
            {
                if (lightPollingRecStatus == 5)
                    ErrorMessage(15); //camera busy, try again later
                else
                    ErrorMessage(10); //camera system busy, retry later

                g_DownStopCurrent = 1;
                g_DownStopAll = 1;
                return;
            }

            // The request name joins base and extension with no dot, so "CLIP0001.264" is
            // requested as "CLIP0001264".
            string fname = ((ListViewItem)g_selFileItems[g_curOperateIndex]).Text;
            string[] fnames = fname.Split('.');
            byte nOP = 0xA5;
            string filename = "";
            if (fnames.Length == 2)
            {
                filename = fnames[0] + fnames[1]; //name.264
            }
            byte[] request = new byte[32];
            int pktLen = 0;
            byte[] fname_b = Encoding.ASCII.GetBytes(filename);
            pktLen = filename.Length + 6;

            byte pktLenL = (byte)(pktLen & 0xff);
            byte pktLenH = (byte)((pktLen & 0xff00) >> 8);
            byte fnameLenL = (byte)(filename.Length & 0xff);
            byte fnameLenH = (byte)((filename.Length & 0xff00) >> 8);

            byte[] cmdHeader = new byte[] { 0, nOP, pktLenH, pktLenL };
            cmdHeader[0] = cmdType_file;
            request[0] = fnameLenH;
            request[1] = fnameLenL;
            fname_b.CopyTo(request, 2);

            int i = filename.Length + 5;
            int offset = g_curDownFileOffset;
            for (int j = 0; j < 4; j++)
            {
                request[i--] = (byte)(offset & 0xff);
                offset >>= 8;
            }

            lock (this)
            {
                try
                {
                    // Header and body are copied into one array so the command goes out in a
                    // single Write.
                    byte[] lcmd = new byte[cmdHeader.Length + pktLen];
                    Array.Copy(cmdHeader, lcmd, cmdHeader.Length);
                    Array.Copy(request, 0, lcmd, cmdHeader.Length, pktLen);

                    tcp_stream.Write(lcmd, 0, cmdHeader.Length + pktLen);
                    DebugBuffer("send dwfile 2 : ", lcmd, cmdHeader.Length + pktLen);
                }
                catch (Exception e)
                {
                    this.txtExceptionRouter("Line 3785 \n" + e.Message);
                }
            }

            curStatus = StatusNumber.ST_DOWNLOAD_FILE;
            CmdMessage();
            backgroundWorker1.RunWorkerAsync();
        }///end 

    }
    /// <summary>
    /// Public entry point, so the file form can trigger the same open logic.
    /// </summary>
    public void FileForm_btnOpenFile_Click(object sender, EventArgs e)
    {
        btnOpenFile_Click(sender, e);
    }
    /// <summary>
    /// Needs exactly one selected file. GetDownFileLocalPath gives the local .tmp path, and the
    /// expected size is read from tag.sTag. Explorer opens only when the .tmp file is gone and the
    /// final file has exactly the expected size (case 2). A smaller .tmp (case 1) or any other case
    /// shows error 4.
    /// </summary>
    private void btnOpenFile_Click(object sender, EventArgs e)
    {
        // No selection shows error 2; more than one selection shows error 5.
        if (CheckListViewSel() == 0)
        { ErrorMessage(2); return; }

        if (CheckListViewSel() > 1)
        { ErrorMessage(5); return; }

        ListViewItem lvi = (ListViewItem)g_selFileItems[0];
        MyTag tag = (MyTag)lvi.Tag;
        string curFilePath = GetDownFileLocalPath(tag.sTag, ((ListViewItem)g_selFileItems[0]).Text);
        int fileLencmp = 0; //0: not perfect 1 .tmp bigger 2 perfect file without .tmp
        if (curFilePath != "")
        {
            // The expected length is the text after FileLengthInfoOffset. If it is not numeric, no
            // file is checked and error 4 follows.
            string length_info = tag.sTag.Substring(FileLengthInfoOffset);
            int length = 0;
            if (Int32.TryParse(length_info, out length))
            {
                FileInfo fileInfo = new FileInfo(curFilePath);
                if (fileInfo.Exists)
                {
                    if ((int)fileInfo.Length > 0 && length > (int)fileInfo.Length)
                        fileLencmp = 1;
                }
                else
                {
                    // Removing the four-character ".tmp" gives the path of the finished file.
                    string fp = curFilePath.Substring(0, curFilePath.Length - 4); //remove .tmp
                    FileInfo fileInfoP = new FileInfo(fp);
                    if (fileInfoP.Exists)
                    {
                        if ((int)fileInfoP.Length > 0 && length == (int)fileInfoP.Length)
                        {
                            fileLencmp = 2; //perfect file
                        	// Explorer opens with the finished file selected, and only when its
                        	// size matches exactly. The path is quoted, so that its spaces and
                        	// backslashes reach the file manager as they are.
                        	Process.Start("explorer.exe", "/select,\"" + fp + "\"");	
                        }
                    }
                }
            }
        }
        if (fileLencmp != 2)
            ErrorMessage(4);
    }

    private void menuAddServer_Click(object sender, EventArgs e)
    {
        // Servers can only be added before a connection is made, while the status is ST_INIT.
        if (curStatus == StatusNumber.ST_INIT)
        {
            FormServerInfo serverForm = new FormServerInfo(this);
            if (serverForm.ShowDialog() == DialogResult.OK)
            {
                LoadServerList(); //remove all item and reload the server list
            }
        }
    }

    private void menuExit_Click(object sender, EventArgs e)
    {
        Application.Exit();
    }
    /// <summary>
    /// The menu item's Tag is either "host:port:rtspPort" or "ClearAll". A three-part Tag becomes
    /// the default server; for example "cam1:5566:7070" sets the host, the control port and the
    /// RTSP port. A host containing ':' gives more than three parts and is ignored.
    /// </summary>
    private void menuServer_Click(object sender, EventArgs e)
    {
        ToolStripMenuItem sender1 = (ToolStripMenuItem)sender;

        string[] connect_msgs = sender1.Tag.ToString().Split(':');
        if (connect_msgs.Length == 3)
        {
            g_defServer = connect_msgs[0];

            int _defPort = 5566;
            // TryParse writes 0 to its out value on failure, so a non-numeric port is stored as 0,
            // not as the preset 5566. The same happens with 7070 below.
            Int32.TryParse(connect_msgs[1], out _defPort);
            g_defPort = _defPort;

            int _rtspPort = 7070;
            Int32.TryParse(connect_msgs[2], out _rtspPort);
            g_rtspPort = _rtspPort;
        }
        if (sender1.Tag.ToString() == "ClearAll")
        {
            // Every camera entry is cleared only after the user confirms.
            if (MessageBox.Show(Resources.msg8, Resources.msgtitle0, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                ClearRegister();
            }
        }
    }

    private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Tab 2 shows the AVI menu and tab 1 the file menu; any other tab hides both.
        if (this.tabControl1.SelectedIndex == 2)
        {
            this.menuFiles.Visible = false;
            this.menuAVIs.Visible = true;
        }
        else if (this.tabControl1.SelectedIndex == 1)
        {
            this.menuFiles.Visible = true;
            this.menuAVIs.Visible = false;

        	// The first time the file tab is opened with an empty list, the file list is fetched.
        	if (m_formFile.listView1.Items.Count == 0)
                btnList_Click(null, null);	
        }
        else
        {
            this.menuFiles.Visible = false;
            this.menuAVIs.Visible = false;
        }
    }
    /// <summary>
    /// Restarts every playing panel whose player is showing the connected camera; the camera is
    /// matched with Equals against m_connectNetCamera.
    /// </summary>
    private void RestartVLC()
    {
        for (int i = 0; i < vlc_panel_s.Count; i++)
        {
            if (((MyVideoPlayer)vlc_panel_s[i].Tag).bPlaying == 1 && ((MyVideoPlayer)vlc_panel_s[i].Tag).m_VlcPlayer != null
                && m_connectNetCamera.Equals(((MyVideoPlayer)vlc_panel_s[i].Tag).m_VlcPlayer.ncPlaying))
            {
                ((MyVideoPlayer)vlc_panel_s[i].Tag).m_VlcPlayer.Restart();
            }
        }
    }

    /// <summary>
    /// Plays the selected server in the selected panel. Encoder index 1 picks the H264 "webcam"
    /// stream; any other index picks MJPG "mjwebcam". Network index 1 uses P2P and needs a TUTK ID.
    /// Otherwise LAN RTSP is used, after checking the camera's semicolon-separated MediaPath. Play
    /// buttons are disabled whenever exactly one server is selected, even if playback did not
    /// start.
    /// </summary>
    private void PlayVLC()
    {
        if (selPanelDisplay.SelectedIndex >= 0)
        {
            string media_type = "";
            string encode_type = "";
            string net_type = "";
            if (selEncode.SelectedIndex == 1)
            {
                media_type = "webcam";
                encode_type = "H264";
            }
            else
            {
                media_type = "mjwebcam";
                encode_type = "MJPG";
            }
            if (selVLCServer.SelectedItems.Count == 1)
            {
                if (selVLCServer.SelectedItems[0].Tag != null)
                {
                    NetCamera nc = (NetCamera)selVLCServer.SelectedItems[0].Tag;
                    if (selNetway.SelectedIndex == 1)
                    {
                        net_type = "P2P";
                        if (nc.m_TUTKID == "")
                        {
                            vlc_label_s[selPanelDisplay.SelectedIndex].Text = net_type + Resources.status52;
                            return;
                        }
                        StartP2PAV();
                        vlc_label_s[selPanelDisplay.SelectedIndex].Text = nc.m_TUTKID + "_" + net_type;
                    }
                    else
                    {
                        net_type = "LAN";
                        string[] mediaArr = nc.m_MediaPath.Split(';');
                        bool empty_camera = true;
                        // The camera counts as empty when every entry is blank; an empty MediaPath
                        // or one of just ";" both count.
                        for (int j = 0; j < mediaArr.Length; j++)
                        {
                            if ("" != mediaArr[j])
                            {
                                empty_camera = false;
                                break;
                            }
                        }
                        bool media_support = false;
                        for (int k = 0; k < mediaArr.Length; k++)
                        {
                            // The stream type must match an entry exactly. For example,
                            // "webcam;mjwebcam" supports both encoders.
                            if (media_type == mediaArr[k])
                            {
                                media_support = true;
                                break;
                            }
                        }
                        if (empty_camera)
                        {
                            vlc_label_s[selPanelDisplay.SelectedIndex].Text = Resources.status54;
                        }
                        else if (media_support)
                        {
                            if (nc.m_authorized==1)
                            {
                                string Url = "rtsp://" + g_defaultUsername + ":" + nc.m_password + "@" + nc.m_Address + ":" + nc.m_RtspPort + "/" + media_type + "/";
                                //start connect
                                
                                VlcPlayer vlcPlayer = new VlcPlayer(g_pluginPath);
                                IntPtr panelHandle = vlc_panel_s[selPanelDisplay.SelectedIndex].Handle;
                                vlcPlayer.SetRenderWindow((int)panelHandle);
                                vlcPlayer.ncPlaying = nc;
                                MyVideoPlayer player = new MyVideoPlayer();
                                player.m_VlcPlayer = vlcPlayer;
                                player.bPlaying = 1;
                                player.m_TutkClient = null;
                                player.bMute = cbMute.Checked;
                                int mute = 0;
                                if (cbMute.Checked)
                                    mute = 1;
                                vlcPlayer.SetMute(mute);
                                vlcPlayer.PlayURL(Url, selBufferLen.SelectedIndex);
                                vlcPlayer.SetVolume(200);
                                // The new player replaces the panel's Tag. StopVLC, RestartVLC and
                                // the receive loops all read the player from there.
                                vlc_panel_s[selPanelDisplay.SelectedIndex].Tag = player;
                                // The debug URL shown with "/debug" leaves out the credentials.
                                string rtspurl = "rtsp://" + nc.m_Address + ":" + nc.m_RtspPort + "/" + media_type;
                                if (g_sCmdLineParameter == "/debug")
                                    txtStatus1.Text = rtspurl;
                            }
                            else
                            {
                                string rtspurl = "rtsp://" + nc.m_Address + ":" + nc.m_RtspPort + "/" + media_type + "/";
                                //start connect
                                VlcPlayer vlcPlayer = new VlcPlayer(g_pluginPath);
                                IntPtr panelHandle = vlc_panel_s[selPanelDisplay.SelectedIndex].Handle;
                                
                                vlcPlayer.SetRenderWindow((int)panelHandle);
                                vlcPlayer.ncPlaying = nc;
                                MyVideoPlayer player = new MyVideoPlayer();
                                player.m_VlcPlayer = vlcPlayer;
                                player.bPlaying = 1;
                                player.m_TutkClient = null;
                                player.bMute = cbMute.Checked;
                                int mute = 0;
                                if (cbMute.Checked)
                                    mute = 1;
                                vlcPlayer.SetMute(mute);
                                vlcPlayer.PlayURL(rtspurl, selBufferLen.SelectedIndex);
                                vlcPlayer.SetVolume(200);
                                vlc_panel_s[selPanelDisplay.SelectedIndex].Tag = player;
                                if (g_sCmdLineParameter == "/debug")
                                    txtStatus1.Text = rtspurl;
                            }
                            vlc_label_s[selPanelDisplay.SelectedIndex].Text = nc.m_Address + "_" + encode_type + "_" + net_type;
                        }
                        else
                        {
                            // If the camera lists media but not this stream type, only the label
                            // changes.
                            vlc_label_s[selPanelDisplay.SelectedIndex].Text = encode_type + Resources.status52;
                        }
                    }
                }
                EnablePlayButtons(false);
            }
        }
    }

    /// <summary>
    /// Stops the selected panel's VLC player if one is playing. A fresh MyVideoPlayer then replaces
    /// the Tag, so later checks find no player in that panel.
    /// </summary>
    private void StopVLC()
    {
        if (selPanelDisplay.SelectedIndex >= 0)
        {
            MyVideoPlayer player = (MyVideoPlayer)vlc_panel_s[selPanelDisplay.SelectedIndex].Tag;
            if (player.bPlaying == 1 && player.m_VlcPlayer != null)
            {
                player.m_VlcPlayer.Stop();
                vlc_panel_s[selPanelDisplay.SelectedIndex].Tag = new MyVideoPlayer();
            }
            vlc_label_s[selPanelDisplay.SelectedIndex].Text = Resources.screen_idle;
        }
    }

    private void btnPlay_Click(object sender, EventArgs e)
    {
        // If nothing is selected, the first server is picked so Play works straight away.
        if (selVLCServer.SelectedItems.Count == 0 && selVLCServer.Items.Count > 0)
        {
            selVLCServer.Items[0].Selected = true;
        }
        PlayVLC();
    }
    
    private void btnStop_Click(object sender, EventArgs e)
    {
        StopVLC();
        // P2P streaming is stopped separately, and only when P2P is enabled.
        if (this.P2PEnable)
        {
            StopP2PAV();
        }
        EnablePlayButtons(true); //start search server again
    }
    
    /// <summary>
    /// Endless loop over the first g_VideoCellCount panels. For each running TutkClient it reads
    /// one frame into Video_buf. A positive return is the frame size; that many bytes are copied
    /// into a TutkFrame and appended to frameBufferList under lock(this), so readers must take the
    /// same lock. Any continue moves on to the next cell, not back to the same one. A return of 0
    /// or an unlisted negative does nothing.
    /// </summary>
    private void doVideoWork()
    {
        while (true)
        {
            for (int i = 0; i < g_VideoCellCount; i++)
            {
                MyVideoPlayer player = (MyVideoPlayer)vlc_panel_s[i].Tag;
                TutkClient client = player.m_TutkClient;
                if (client != null && client.bRunning == true)
                {
                    client.video_ret = avRecvFrameData(client.avIndex, client.Video_buf, VIDEO_BUF_SIZE, ref frameInfo, Marshal.SizeOf(frameInfo), ref client.frmNo);
                    //AV_OK                 0
                    //AV_ER_DATA_NOREADY    (-20012)
                    //AV_ER_LOSED_THIS_FRAME    (-20014)
                    //AV_ER_SESSION_CLOSE_BY_REMOTE       (-20015)
                    //AV_ER_REMOTE_TIMEOUT_DISCONNECT   (-20016)
                    //AV_ER_INCOMPLETE_FRAME    (-20013)
                    //invalid session   (-14)

                    if (client.video_ret == -20012) // AV_ER_DATA_NOREADY
                    {
                        DebugPrint("AV_ER_DATA_NOREADY[" + client.frmNo + "]\n");
                        // One thread serves every cell, so this 100 ms sleep also delays all the
                        // other panels.
                        Thread.Sleep(100);
                        continue;
                    }
                    else if (client.video_ret == -20014) // AV_ER_LOSED_THIS_FRAME
                    {
                        DebugPrint("Lost video frame NO[" + client.frmNo + "]\n");
                        continue;
                    }
                    else if (client.video_ret == -20013) // AV_ER_INCOMPLETE_FRAME
                    {
                        DebugPrint("Incomplete video frame NO[" + client.frmNo + "]\n");
                        continue;
                    }
                    else if (client.video_ret == -20015) // AV_ER_SESSION_CLOSE_BY_REMOTE
                    {
                        DebugPrint("[thread_ReceiveVideo] AV_ER_SESSION_CLOSE_BY_REMOTE\n");
                        // A session that has ended waits like one with no data, and the pass goes
                        // on to the remaining cells.
                        Thread.Sleep(100);
                        continue;
                    }
                    else if (client.video_ret == -20016) // AV_ER_REMOTE_TIMEOUT_DISCONNECT
                    {
                        DebugPrint("[thread_ReceiveVideo] AV_ER_REMOTE_TIMEOUT_DISCONNECT\n");
                        Thread.Sleep(100);
                        continue;
                    }
                    else if (client.video_ret == -14) // invalid session
                    {
                        DebugPrint("[thread_ReceiveVideo] Session cant be used anymore\n");
                        Thread.Sleep(100);
                        continue;
                    }
                    else if (client.video_ret > 0)
                    {
                        TutkFrame frm = new TutkFrame(frameInfo.timestamp, client.video_ret);
                        Array.Copy(client.Video_buf, frm.buf, client.video_ret);

                        // A g_ShowTimestamp of 0 means not yet set. With BUF_DELAY 1000, a first
                        // timestamp of 5000 sets it to 4000; a timestamp of 300 leaves it at 0, so
                        // the next frame tries again.
                        if (client.g_ShowTimestamp == 0)
                        {
                            if (frameInfo.timestamp < BUF_DELAY)
                                client.g_ShowTimestamp = 0;
                            else
                                client.g_ShowTimestamp = frameInfo.timestamp - BUF_DELAY;
                        }

                        lock (this)
                        {
                            client.frameBufferList.Add(frm);
                        }
                    }
                }
                else
                {
                    // An idle cell costs 20 ms, so with four cells and no clients each pass takes
                    // about 80 ms.
                    System.Threading.Thread.Sleep(20);
                }
            }
        }
    }

    /// <summary>
    /// Works like the video loop, but first asks avCheckAudioBuf how much audio is queued. It reads
    /// only once at least 30 units are waiting. Lost frames and other negative codes are only
    /// logged. Positive reads go into audioBufferList under lock(this).
    /// </summary>
    private void doAudioWork()
    {
        // The audio thread has a frame header of its own, so the video thread's timestamps are
        // not overwritten by audio ones.
        IOTC.st_FRAMEINFO frameInfo = new IOTC.st_FRAMEINFO();
        while (true)
        {
            for (int i = 0; i < g_VideoCellCount; i++)
            {
                MyVideoPlayer player = (MyVideoPlayer)vlc_panel_s[i].Tag;
                TutkClient client = player.m_TutkClient;
                if (client != null && client.bRunning == true)
                {
                    client.audio_ret = avCheckAudioBuf(client.avIndex);
                    // A negative buffer count, or fewer than 30 queued units, waits 100 ms
                    // instead of reading.
                    if (client.audio_ret < 30)
                        Thread.Sleep(100);
                    else
                    {
                        client.audio_ret = avRecvAudioData(client.avIndex, client.Audio_buf, AUDIO_BUF_SIZE, ref frameInfo, Marshal.SizeOf(frameInfo), ref client.audNo);
                        if (client.audio_ret == -20015) // AV_ER_SESSION_CLOSE_BY_REMOTE
                        {
                            DebugPrint("[thread_ReceiveAudio] AV_ER_SESSION_CLOSE_BY_REMOTE\n");
                            Thread.Sleep(100);
                            continue;
                        }
                        else if (client.audio_ret == -20016) // AV_ER_REMOTE_TIMEOUT_DISCONNECT
                        {
                            DebugPrint("[thread_ReceiveAudio] AV_ER_REMOTE_TIMEOUT_DISCONNECT\n");
                            Thread.Sleep(100);
                            continue;
                        }
                        else if (client.audio_ret == -14) // invalid session
                        {
                            DebugPrint("[thread_ReceiveAudio] Session cant be used anymore\n");
                            Thread.Sleep(100);
                            continue;
                        }
                        else if (client.audio_ret == -20014) // AV_ER_LOSED_THIS_FRAME
                        {
                            DebugPrint("AV_ER_LOSED_THIS_FRAME[" + client.audNo + "]\n");
                        }
                        else if (client.audio_ret < 0)
                            DebugPrint("Other error[" + client.audio_ret + "]!!!\n");
                        else if (client.audio_ret > 0)
                        {

                            // The timestamp comes from this loop's own frameInfo, filled by the
                            // read just above.
                            TutkFrame frm = new TutkFrame(frameInfo.timestamp, client.audio_ret);
                            Array.Copy(client.Audio_buf, frm.buf, client.audio_ret);
                            lock (this)
                            {
                                client.audioBufferList.Add(frm);
                            }
                        }
                    }
                }
                else
                {
                    System.Threading.Thread.Sleep(20);
                }
            }
        }
    }
}
}
