/*
 * Handles each reply that backgroundWorker1 finishes reading. It uses the result text in g_res,
 * the raw reply bytes in totalBytes and the request state in curStatus to decide what the reply
 * means. Branches either update the file list view or the control form, or send the next request
 * on tcp_stream, set curStatus to the state that expects its answer and restart the worker, so a
 * multi-step exchange runs as a chain of completions. File and thumbnail blocks are saved and
 * control passes back to DownWork_Thread or DownThumb_Thread. Branches that do not return early
 * share a tail that restores ST_CONNECTED, clears g_OperationBuf and re-enables the buttons.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Management;
using System.Threading;
using Microsoft.Win32;
using Microsoft.DirectX.DirectSound;
using _350Client.Properties;

namespace _350Client
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs once per completed worker run. Every branch that sends a further request also
        /// restarts backgroundWorker1, so the handler is re-entered for the next reply with the new
        /// curStatus. A branch that returns without restarting it ends the chain. The order of the
        /// else-if tests matters: a state that falls in more than one tested range is handled by
        /// the first test it meets.
        /// </summary>
        void backgroundWorker1_RunWorkerCompleted(object sender,
                                                  RunWorkerCompletedEventArgs e)
        {
            // Exceptions from any branch, such as an index past the end of a short totalBytes or a
            // failed Substring, are caught at the bottom instead of leaving the handler.
            try
            {
                // Manual and automatic listings share all parsing and merging. They differ only in
                // whether status6 is shown once the last page has been merged.
                if (curStatus == StatusNumber.ST_FILELIST_MANUL || curStatus == StatusNumber.ST_FILELIST_AUTO)
                {
                    // The test is a substring search, so any reply containing "error" anywhere
                    // takes the error branch, including "error_nosd".
                    if (g_res.IndexOf("error") < 0)
                    {
                        // A page reply is split on '|', and a page counts as full only when it
                        // yields exactly g_FileListPageSize + 2 pieces. For example, "|a|b|"
                        // splits into four pieces, which counts as full when the page size is 2.
                        // Any other count, fewer or more, marks this page as the last one.
                        string[] entries = g_res.Split('|');
                        if (entries.Length != g_FileListPageSize+2) //| and blank
                        {
                            // Once set, the code after parsing merges the collected rows into the
                            // list view instead of requesting another page.
                            g_FileListPageEnd = true;
                        }
                        foreach (string entry in entries)
                        {
                            // Empty pieces, such as those around a leading or trailing separator,
                            // carry no entry and are skipped.
                            if (entry != "")
                            {
                                // An entry is read as name, date, time, flag and length. The
                                // meaning of each field after the name comes from fieldIndex
                                // below, not from its position in this array.
                                string[] fields = entry.Split(',');

                                // lwItem starts null so that the first non-empty field becomes the
                                // row text. rowTag collects the name without dots, the date field
                                // when it is long enough, and the length field. Together these
                                // form the key that identifies a file across refreshes and is
                                // passed to GetDownFileLocalPath.
                                ListViewItem lwItem = null;
                                string rowTag = "";
                                int fieldIndex = 0;
                                // Only items with exactly five comma fields become rows. Empty
                                // fields are skipped without advancing fieldIndex, so one blank
                                // field shifts the meaning of every field after it.
                                if (fields.Length == 5)
                                {
                                    foreach (string field in fields)
                                    {
                                        if (field != "")
                                        {
                                            if (lwItem == null)
                                            {
                                                lwItem = new ListViewItem(field);
                                                // Dots are dropped from the name before it starts
                                                // the key. With a name "A.B", a date "12345678" and
                                                // a length "2048", the key becomes "AB123456782048".
                                                rowTag = field.Replace(".", "");
                                            }
                                            else
                                            {
                                                fieldIndex++;
                                                string cellText = field;
                                                // A date field of eight or more characters is shown
                                                // as its first eight split 4/2/2, so "12345678"
                                                // shows as "1234/56/78", and the whole field is
                                                // appended to the key. A shorter field is shown as
                                                // is and left out of the key, which moves where the
                                                // length text starts inside the key.
                                                if (fieldIndex == 1 && field.Length >= 8)
                                                {
                                                    cellText = field.Substring(0, 4) + "/" + field.Substring(4, 2) + "/" + field.Substring(6, 2);
                                                    rowTag += field;
                                                }
                                                else if (fieldIndex == 2 && field.Length >= 6)
                                                {
                                                    // A time field of six or more characters shows its
                                                    // first six in colon-separated pairs, so "123456"
                                                    // shows as "12:34:56". A shorter field is shown
                                                    // unchanged, and the time is never part of the key.
                                                    cellText = field.Substring(0, 2) + ":" + field.Substring(2, 2) + ":" + field.Substring(4, 2);
                                                }
                                                else if (fieldIndex == 4)
                                                {
                                                    // The length cell shows "NULL" when the field is
                                                    // zero, negative or not an int, since TryParse
                                                    // leaves 0 on failure. Otherwise it shows the text
                                                    // Int32ToLenString makes from the value. In every
                                                    // case the raw field text is appended to the key, so
                                                    // the key ends with the length exactly as received.
                                                    int fileLength = 0;
                                                    Int32.TryParse(field, out fileLength);
                                                    if (fileLength <= 0)
                                                    {
                                                        cellText = "NULL";
                                                    }
                                                    else
                                                    {
                                                        cellText = Int32ToLenString(fileLength);
                                                    }
                                                    rowTag += field;
                                                }
                                                else if (fieldIndex == 3)
                                                {
                                                    // Only the exact text "1" shows as "RW". Any other
                                                    // value, including "0", shows as "R".
                                                    if (field == "1")
                                                    {
                                                        cellText = "RW";
                                                    }
                                                    else
                                                    {
                                                        cellText = "R";
                                                    }
                                                }
                                                // Each non-empty field after the name adds one cell.
                                                // With all five fields present, the cells are 0
                                                // name, 1 date, 2 time, 3 RW/R and 4 length, and the
                                                // local status added below becomes cell 5. The NULL
                                                // filter and the merge index cells by these
                                                // positions.
                                                lwItem.SubItems.Add(cellText);
                                            }
                                        }
                                    }
                                }
                                // lwItem stays null when the entry does not split into exactly
                                // five fields or when every field is empty. Such entries add no
                                // row.
                                if (lwItem != null)
                                {
                                    // The key is kept in the tag so the merge can match rows by
                                    // sTag. Two rows match only when their name, date and length
                                    // texts all agree.
                                    lwItem.Tag = new MyTag(rowTag, null, -1);

                                    // GetDownFileLocalPath receives both the key and the shown
                                    // name. An empty result skips all disk checks and leaves the
                                    // status at status46.
                                    string localFile = GetDownFileLocalPath(rowTag, lwItem.Text);
                                    string localStatus = Resources.status46;
                                    if (localFile != "")
                                    {
                                        // remoteLength is taken from the tag. The local status
                                        // is compared only when that parses as an int.
                                        string remoteLengthText = rowTag.Substring(FileLengthInfoOffset);
                                        int remoteLength = 0;
                                        // When the text taken from the key is not an int, the
                                        // status stays status46 and the disk is not checked.
                                        if (Int32.TryParse(remoteLengthText, out remoteLength))
                                        {
                                            FileInfo fi = new FileInfo(localFile);
                                            // An existing local file with a positive size is
                                            // compared with the remote length. Equal or larger
                                            // gives status46, and smaller gives status47, so a
                                            // remote length of 2048 against a local size of 1024
                                            // gives status47. An existing but empty file keeps
                                            // status46. The size is cast to int before the
                                            // comparison.
                                            if (fi.Exists)
                                            {
                                                if ((int)fi.Length > 0)
                                                {
                                                    if (remoteLength <= (int)fi.Length)
                                                    {
                                                        localStatus = Resources.status46;
                                                    }
                                                    else
                                                    {
                                                        localStatus = Resources.status47;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // With no file at the full path, the same path minus
                                                // its last four characters is tried, so a
                                                // 20-character path is checked as its first 16
                                                // characters. Only an exact size match with the
                                                // remote length there gives status48. Any other
                                                // outcome keeps status46.
                                                string tmpLocalFile = localFile.Substring(0, localFile.Length - 4);
                                                FileInfo fi2 = new FileInfo(tmpLocalFile);
                                                if (fi2.Exists)
                                                {
                                                    if ((int)fi2.Length > 0)
                                                    {
                                                        if (remoteLength == (int)fi2.Length)
                                                        {
                                                            localStatus = Resources.status48;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The local status becomes cell 5 whether or not a local file
                                    // was found.
                                    lwItem.SubItems.Add(localStatus);
                                    // Rows whose length cell reads "NULL" are built but never
                                    // collected. Files with a zero, negative or unreadable length
                                    // therefore never reach the list view.
                                    if (lwItem.SubItems[4].Text != "NULL")
                                    {
                                        g_fItems.Add(lwItem);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only the exact reply "error_nosd" clears the list and raises the MT_NOSD
                        // message. Any other error text shows status44. Both cases reset the
                        // state, clear g_OperationBuf, re-enable the buttons and return, leaving
                        // g_fItems with whatever earlier pages added.
                        if (g_res == "error_nosd")
                        {
                            m_formFile.listView1.Items.Clear();
                            ErrorMessage((int)MsgType.MT_NOSD);
                        }
                        else
                        {
                            txtStatusDisplayRouter(Resources.status44);
                        }
                        curStatus = StatusNumber.ST_CONNECTED;
                        g_OperationBuf = 0;
                        EnableButtons(true);
                        return;
                    }

                    // The fetched rows are merged into the rows already shown, and existing
                    // ListViewItems are kept in place where possible. A shown row whose key is
                    // fetched again is updated. A shown row that was not fetched is removed.
                    // Fetched rows with no shown match are appended.
                    if (g_FileListPageEnd)
                    {
                        // compareIndex walks the shown rows, and for each one the inner loop scans
                        // g_fItems for the same key. On a match, the fetched RW/R cell and status
                        // cell are copied into the shown row, and the fetched row is removed from
                        // g_fItems so it is not appended again. For example, shown A and B with
                        // fetched A and C leaves A updated, removes B and appends C.
                        int compareIndex = 0; 
                        int h = 0;
                        while (compareIndex < m_formFile.listView1.Items.Count)
                        {
                            h = 0;
                            bool match = false;
                            for (; h < g_fItems.Count; h++)
                            {
                                if (((MyTag)m_formFile.listView1.Items[compareIndex].Tag).sTag ==
                                    ((MyTag)((ListViewItem)g_fItems[h]).Tag).sTag)
                                {
                                    match = true;
                                    m_formFile.listView1.Items[compareIndex].SubItems[5].Text = ((ListViewItem)g_fItems[h]).SubItems[5].Text;
                                    m_formFile.listView1.Items[compareIndex].SubItems[3].Text = ((ListViewItem)g_fItems[h]).SubItems[3].Text;
                                    g_fItems.RemoveAt(h);
                                    break;
                                }
                            }
                            if (match)
                            {
                                compareIndex++; //ok
                            }
                            else
                            {
                                // compareIndex is not advanced here because removing the row
                                // shifts the next shown row into this index.
                                m_formFile.listView1.Items.RemoveAt(compareIndex); //already delete
                            }
                        }

                        // Rows left in g_fItems had no shown match and are added as new rows. The
                        // same ListViewItem objects are inserted into the list view.
                        h = 0;
                        for (; h < g_fItems.Count; h++)
                        {
                            m_formFile.listView1.Items.Add((ListViewItem)g_fItems[h]);
                        }

                      
                        // lvwColumnSorter is reset to the first column in ascending order before
                        // Sort, so every merge ends with the list ordered on the name cell
                        // regardless of any earlier setting.
                        m_formFile.lvwColumnSorter.SortColumn = 0; 
                        m_formFile.lvwColumnSorter.Order = SortOrder.Ascending;
                        m_formFile.listView1.Sort();


                        // Only a manual listing reports status6. An automatic listing, started
                        // after recording, protecting or deleting, finishes silently. Both then
                        // fall to the common tail, which restores ST_CONNECTED and the buttons.
                        if (curStatus == StatusNumber.ST_FILELIST_MANUL)
                        {
                            txtStatusDisplayRouter(Resources.status6);
                        }

                    }
                    else
                    {
                        // The next page starts g_FileListPageSize entries further on. With a page
                        // size of 20, the requests start at 0, 20, 40 and so on.
                        g_FileListCurrentIndex += g_FileListPageSize;
                        // The request is 12 bytes: cmdType_file and 0xa1, then 0 and 8, which give
                        // the count of following bytes high byte first, then the start index and
                        // the page size as four bytes each.
                        byte[] b00 = new byte[12];
                        b00[0] = cmdType_file;
                        b00[1] = 0xa1;
                        b00[2] = 0;
                        b00[3] = 8;
                        Array.Copy(BitConverter.GetBytes(g_FileListCurrentIndex), 0, b00, 4, 4);
                        Array.Copy(BitConverter.GetBytes(g_FileListPageSize), 0, b00, 8, 4);

                        // BitConverter.GetBytes uses the host byte order. On a little-endian host,
                        // the two reversals make both values big-endian, so an index of 20 is sent
                        // as 00 00 00 14.
                        Array.Reverse(b00, 4, 4);
                        Array.Reverse(b00, 8, 4);

                        // The write is made under lock (this), as every tcp_stream write in this
                        // method is, so it cannot interleave with other code that holds the same
                        // lock.
                        lock (this)
                        {
                            try
                            {
                                tcp_stream.Write(b00, 0, b00.Length);
                            }
                            catch (Exception exception)
                            {
                                // A failed write is only reported. The state stays a listing
                                // state, and the worker is still restarted below.
                                txtExceptionRouter("Line 1291 \n" + exception.Message);
                            }
                        }
                        // Restarting the worker brings the next page back into this handler with
                        // the same curStatus. Pages are therefore parsed and requested one per
                        // completion until a short page sets g_FileListPageEnd.
                        backgroundWorker1.RunWorkerAsync();
                        return;
                    }
                }
                else if (curStatus == StatusNumber.ST_DOWNLOAD_FILE)
                {
                    // replyFailed stops the current download. dataLen is the reply length
                    // including its four-byte header, and it is used below to tell whether more
                    // records follow the first.
                    bool replyFailed = false;
                    int dataLen = 0;
                    if (String.Compare(g_res, "downblockok") == 0)
                    {
                        // A block counts as empty when its length in bytes 2 and 3 is zero, or
                        // when that length is 1 and byte 4 is 0x31. Such a block is retried after
                        // the calling thread sleeps for three seconds. Counting from 0, nine empty
                        // blocks are retried, and the tenth sets g_DownRetryCount to 10 and fails
                        // the download.
                        if ((totalBytes[2] == 0 && totalBytes[3] == 0) || (totalBytes[2] == 0 && totalBytes[3] == 1 && totalBytes[4] == 0x31))
                        {//no data
                            Thread.Sleep(3000);
                            g_DownRetryCount++;
                            if (g_DownRetryCount < 10)
                            {
                                replyFailed = false;
                                curStatus = StatusNumber.ST_CONNECTED;
                                // State goes back to ST_CONNECTED before DownWork_Thread so that
                                // it can issue the next block request. The return skips the common
                                // tail, so the buttons are not re-enabled on this path.
                                DownWork_Thread();
                                return;
                            }
                            else
                            {
                                replyFailed = true;
                            }
                        }
                        else
                        {
                            // The length in bytes 2 and 3 is big-endian and excludes the four-byte
                            // header, so bytes 0x01 and 0x20 give dataLen 288 + 4 = 292. Bytes 4
                            // and 5, also big-endian, must equal 0x0c or the reply fails.
                            dataLen = totalBytes[2] * 256 + totalBytes[3] + 4;
                            int protocolType = totalBytes[4] * 256 + totalBytes[5];
                            if (protocolType != 0x0c)
                            {
                                replyFailed = true;
                            }

                        }
                    }
                    else
                    {
                        replyFailed = true;
                    }

                    if (!replyFailed)
                    {
                        // The first record starts at byte 4 with two type bytes and sixteen
                        // further header bytes. A big-endian payload length follows at bytes 22
                        // and 23, and the payload starts at byte 24. Length bytes 0x01 and 0x00
                        // give a payload of 256 bytes, at offsets 24 to 279.
                        int fileInfoLen = (int)totalBytes[22];
                        fileInfoLen <<= 8;
                        fileInfoLen += (int)totalBytes[23];

                        // A zero-length first record writes nothing, and the else branch below
                        // counts it as a retry.
                        if (fileInfoLen > 0)
                        {
                            byte[] d = new byte[fileInfoLen];
                            Array.Copy(totalBytes, 24, d, 0, fileInfoLen);

                            // Seeking to the end before each write appends records in arrival
                            // order. With no open handle the data is dropped, yet
                            // g_curDownFileOffset still advances by its length.
                            if (g_curDownFileHandle != null)
                            {
                                g_curDownFileHandle.Seek(0, SeekOrigin.End);
                                g_curDownFileHandle.Write(d, 0, fileInfoLen);
                            }
                            g_curDownFileOffset += fileInfoLen;

                            // A second record would start right after the first payload. It is
                            // read only when that start lies inside dataLen. For example, with
                            // dataLen 292 and a first payload of 268, st2 is 292 and no second
                            // record is read.
                            int st2 = 24 + fileInfoLen;
                            int protocolType2 = (int)totalBytes[st2] * 256 + (int)totalBytes[st2 + 1];
                            if (st2 < dataLen)
                            {
                                // A later record of another type adds a retry, but payloads
                                // already written from this reply stay in the file.
                                if (protocolType2 != 0x0c)
                                {
                                    g_DownRetryCount++;
                                }
                                else
                                {
                                    // A later record's length is big-endian at header + 18 and
                                    // header + 19. Its type is read from totalBytes before
                                    // the st2 < dataLen check, so totalBytes must be long enough
                                    // for that read.
                                    int fileInfoLen2 = (int)totalBytes[st2 + 18];
                                    fileInfoLen2 <<= 8;
                                    fileInfoLen2 += (int)totalBytes[st2 + 19];

                                    // A zero length in the second record ends work on this reply
                                    // without adding a retry.
                                    if (fileInfoLen2 > 0)
                                    {
                                        byte[] d2 = new byte[fileInfoLen2];
                                        Array.Copy(totalBytes, st2 + 20, d2, 0, fileInfoLen2);

                                        if (g_curDownFileHandle != null)
                                        {
                                            g_curDownFileHandle.Seek(0, SeekOrigin.End);
                                            g_curDownFileHandle.Write(d2, 0, fileInfoLen2);
                                        }
                                        g_curDownFileOffset += fileInfoLen2;

                                        //three
                                        int st3 = 24 + fileInfoLen + 20 + fileInfoLen2;
                                        // The third record starts after the first payload, the
                                        // second record's 20 header bytes and the second payload.
                                        // With payloads of 100 and 50, st3 is 24 + 100 + 20 + 50 =
                                        // 194. At most three records per reply are read, and
                                        // nothing after the third is examined.
                                        int protocolType3 = (int)totalBytes[st3] * 256 + (int)totalBytes[st3 + 1];
                                        if (st3 < dataLen)
                                        {
                                            if (protocolType3 != 0x0c)
                                            {
                                                g_DownRetryCount++;
                                            }
                                            else
                                            {
                                                // The third record's length and payload sit at the
                                                // same offsets from its start as the second record's
                                                // do, 18 and 19 for the length and 20 for the data.
                                                int fileInfoLen3 = (int)totalBytes[st3 + 18];
                                                fileInfoLen3 <<= 8;
                                                fileInfoLen3 += (int)totalBytes[st3 + 19];

                                                if (fileInfoLen3 > 0)
                                                {
                                                    byte[] d3 = new byte[fileInfoLen3];
                                                    Array.Copy(totalBytes, st3 + 20, d3, 0, fileInfoLen3);

                                                    if (g_curDownFileHandle != null)
                                                    {
                                                        g_curDownFileHandle.Seek(0, SeekOrigin.End);
                                                        g_curDownFileHandle.Write(d3, 0, fileInfoLen3);
                                                    }
                                                    g_curDownFileOffset += fileInfoLen3;
                                                }

                                            }

                                        }

                                    }

                                }
                            }
                        }
                        else
                        {
                            g_DownRetryCount++;
                        }
                        // Retries counted by the record checks stop the download only once the
                        // count exceeds 10. Empty blocks fail once it reaches 10, because that
                        // path tests for below 10.
                        if (g_DownRetryCount > 10)
                        {
                            g_DownStopCurrent = 1;
                        }

                    }
                    else
                    {
                        // A reply other than "downblockok", a wrong type in the first record, or
                        // the tenth empty block all set the stop flag here.
                        g_DownStopCurrent = 1;
                    }
                    // State goes back to ST_CONNECTED before DownWork_Thread runs, on success and
                    // on failure alike. DownWork_Thread sees g_DownStopCurrent = 1 when the download
                    // must end.
                    curStatus = StatusNumber.ST_CONNECTED;
                    DownWork_Thread();
                    return;

                }
                else if (curStatus == StatusNumber.ST_DOWNLOAD_THUMB)
                {
                    // Thumbnail blocks use the same reply layout as file blocks. Only the first
                    // record of each reply is read, and its data goes to the thumbBytes buffer at
                    // g_ThumbOffset instead of to a file.
                    bool replyFailed = false;

                    if (String.Compare(g_res, "downblockok") == 0)
                    {
                        // A zero length in bytes 2 and 3 hands back to DownThumb_Thread with
                        // g_ThumbDownStatus and g_ThumbOffset unchanged. Unlike file blocks, there
                        // is no sleep and no retry count here.
                        if ((totalBytes[2] == 0 && totalBytes[3] == 0))
                        {//no data or file has been download
                            replyFailed = false;
                            curStatus = StatusNumber.ST_CONNECTED;
                            DownThumb_Thread();
                            return;
                        }
                        else
                        {
                            int protocolType = totalBytes[4] * 256 + totalBytes[5];
                            if (protocolType != 0x0c)
                            {
                                replyFailed = true;
                            }
                        }
                    }
                    else
                    {
                        replyFailed = true;
                    }

                    if (!replyFailed)
                    {
                        // The payload length is read big-endian from bytes 22 and 23, and the
                        // payload is taken from byte 24, as for the first record of a file block.
                        int fileInfoLen = (int)totalBytes[22];
                        fileInfoLen <<= 8;
                        fileInfoLen += (int)totalBytes[23];

                        // A zero-length record sets g_ThumbDownStatus to 2 and leaves the offset
                        // where it is.
                        if (fileInfoLen == 0)
                        {
                            g_ThumbDownStatus = 2;
                        }
                        else
                        {
                            // The copy is skipped once g_ThumbOffset reaches 131072. The offset
                            // still advances below by the payload length.
                            if (g_ThumbOffset < 131072)
                            { //128K
                                Array.Copy(totalBytes, 24, thumbBytes, g_ThumbOffset, fileInfoLen);
                            }

                        }
                        g_ThumbOffset += fileInfoLen;
                        
                        // State returns to ST_CONNECTED before DownThumb_Thread in every outcome
                        // of this branch, and the buttons are not re-enabled on these paths.
                        curStatus = StatusNumber.ST_CONNECTED;
                        DownThumb_Thread();
                        return;
                    }
                    else
                    {
                        // A reply other than "downblockok", or a record with the wrong type, sets
                        // g_ThumbDownStatus to -1.
                        g_ThumbDownStatus = -1;
                        curStatus = StatusNumber.ST_CONNECTED;
                        DownThumb_Thread();
                        return;
                    }

                }
                else if (curStatus == StatusNumber.ST_SNAPSHOT || curStatus == StatusNumber.ST_SNAPBURST)
                {
                    // Only the exact text "s0" shows status43, and every other reply shows
                    // status44. The branch then falls through to the common tail.
                    if (String.Compare(g_res, "s0") == 0)
                    {
                        txtStatusDisplayRouter(Resources.status43);
                    }
                    else
                    {
                        txtStatusDisplayRouter(Resources.status44);
                    }
                }
                else if (curStatus >= StatusRemote_MIN && curStatus <= StatusRemote_MAX)
                {
                    // A four-byte query follows each remote setting reply: cmdType_rc, a code
                    // taken from the reply, and two zero bytes, since a new byte array starts
                    // zeroed. A reply code of 0x57 is sent as 0x16. Any other code keeps its low
                    // six bits, so 0x45 becomes 0x05.
                    byte[] msg = new byte[4];
                    msg[0] = cmdType_rc;
                    if (totalBytes[1] == 0x57)
                    {
                        msg[1] = 0x16;
                    }
                    else
                    {
                        msg[1] = (byte)(totalBytes[1] & 0x3f);
                    }

                    lock (this)
                    {
                        try
                        {
                            tcp_stream.Write(msg, 0, msg.Length);
                        }
                        catch (Exception exception)
                        {
                            txtExceptionRouter("Line 1560 \n" + exception.Message);
                        }
                    }

                    // Adding 100 moves the state into the range tested further down, where the
                    // answer to this query is applied. Because this range is tested first,
                    // StatusRemote_MAX must stay below StatusRemote_MIN + 100, or the shifted
                    // state would land here again.
                    curStatus += 100;
                    backgroundWorker1.RunWorkerAsync();
                    return;
                }
                else if (curStatus == StatusNumber.ST_RECSTEP1_REC)
                {
                    // EnableRecButtons(true) runs before the reply is judged, so the record
                    // buttons come back whatever the outcome.
                    EnableRecButtons(true);
                    // Values of byte 5 other than 0 to 4 change nothing and fall to the common
                    // tail.
                    if (String.Compare(g_res, "step1ok") == 0)
                    { //step1ok
                        if (totalBytes[5] == 0x01 || totalBytes[5] == 0x02)
                        { //record is on , continue to stop record 
                            // When the client also thinks it is recording, it sends a five-byte
                            // 0x52 command with a length of 1 and a payload byte of 0. The reply
                            // to that command is handled as ST_RECORD in the remote range, which
                            // then queries the state and applies it.
                            if (m_RmStatus.rmRec == 1)
                            {
                                DebugPrint("x1");
                                byte[] b00 = new byte[5];
                                b00[0] = cmdType_rc;
                                b00[1] = 0x52;
                                b00[2] = 0;
                                b00[3] = 1;
                                b00[4] = 0;
                                lock (this)
                                {
                                    try
                                    {
                                        tcp_stream.Write(b00, 0, b00.Length);
                                    }
                                    catch (Exception exception)
                                    {
                                        txtExceptionRouter("Line 1593 \n" + exception.Message);
                                    }
                                }
                                curStatus = StatusNumber.ST_RECORD;
                                backgroundWorker1.RunWorkerAsync();
                                return;
                            }
                            else
                            {
                                // When the client thought it was not recording, no command is
                                // sent. The button and rmRec are brought into line with the
                                // camera, the status text is cleared, and the common tail runs.
                                DebugPrint("x2");
                                if (IsFormControlAvailable())
                                {
                                    m_formControl.btnRcRec.Text = Resources.btnRcRecText2;
                                }
                                m_RmStatus.rmRec = 1;
                                txtStatusDisplayRouter("");
                            }
                        }
                        else if (totalBytes[5] == 0x03)
                        {
                            // Byte values 0x03 and 0x04 differ only in the message shown, status28
                            // or status32. Both mark recording as off and fall to the common tail.
                            DebugPrint("x5");
                            curStatus = StatusNumber.ST_CONNECTED;
                            if (IsFormControlAvailable())
                            {
                                m_formControl.btnRcRec.Text = Resources.btnRcRecText;
                            }
                            m_RmStatus.rmRec = 0;
                            txtStatusDisplayRouter(Resources.status28);
                        }
                        else if (totalBytes[5] == 0x04)
                        {
                            DebugPrint("x6");
                            curStatus = StatusNumber.ST_CONNECTED;
                            if (IsFormControlAvailable())
                            {
                                m_formControl.btnRcRec.Text = Resources.btnRcRecText;
                            }
                            m_RmStatus.rmRec = 0;
                            txtStatusDisplayRouter(Resources.status32);
                        }
                        else if (totalBytes[5] == 0x00)
                        { //stop

                            // When the camera is not recording and the client agrees, the same
                            // 0x52 command is sent with a payload byte of 1. g_RecTempValue = 1
                            // tells the later ST_RECORD answer to start the countdown worker once.
                            // Remote control is disabled before the worker restarts.
                            if (m_RmStatus.rmRec == 0)
                            {
                                DebugPrint("x3");
                                byte[] b00 = new byte[5];
                                b00[0] = cmdType_rc;
                                b00[1] = 0x52;
                                b00[2] = 0;
                                b00[3] = 1;
                                b00[4] = 1;
                                lock (this)
                                {
                                    try
                                    {
                                        tcp_stream.Write(b00, 0, b00.Length);
                                    }
                                    catch (Exception exception)
                                    {
                                        txtExceptionRouter("Line 1666 \n" + exception.Message);
                                    }
                                }
                                curStatus = StatusNumber.ST_RECORD;
                                EnableRemoteControl(false);
                                g_RecTempValue = 1;
                                backgroundWorker1.RunWorkerAsync();
                                return;
                            }
                            else
                            {
                                // When the client thought it was recording, the button and rmRec
                                // are reset, and a fresh automatic file listing is started so that
                                // the list reflects the camera's recordings.
                                DebugPrint("x4");
                                if (IsFormControlAvailable())
                                {
                                    m_formControl.btnRcRec.Text = Resources.btnRcRecText;
                                }
                                m_RmStatus.rmRec = 0;

                                //get recordlist
                                int re = Lock8051FileSystem();
                                // A negative result from Lock8051FileSystem abandons the refresh.
                                // The return skips the common tail, so g_OperationBuf is not
                                // cleared and the buttons are not re-enabled here.
                                if (re < 0)
                                {
                                    curStatus = StatusNumber.ST_CONNECTED;
                                    return;
                                }

                                // Init_FileListCmd runs before the request is built from
                                // g_FileListCurrentIndex and g_FileListPageSize. The request has
                                // the same 12-byte layout, with big-endian values, as the
                                // next-page request.
                                Init_FileListCmd();
                                byte[] b = new byte[12];
                                b[0] = cmdType_file;
                                b[1] = 0xa1;
                                b[2] = 0;
                                b[3] = 8;
                                Array.Copy(BitConverter.GetBytes(g_FileListCurrentIndex), 0, b, 4, 4);
                                Array.Copy(BitConverter.GetBytes(g_FileListPageSize), 0, b, 8, 4);

                                Array.Reverse(b, 4, 4);
                                Array.Reverse(b, 8, 4);

                                lock (this)
                                {
                                    try
                                    {
                                        tcp_stream.Write(b, 0, b.Length);
                                    }
                                    catch (Exception exception)
                                    {
                                        txtExceptionRouter("Line 1710 \n" + exception.Message);
                                    }
                                }

                                // ST_FILELIST_AUTO makes the listing finish without the status6
                                // message.
                                curStatus = StatusNumber.ST_FILELIST_AUTO;
                                backgroundWorker1.RunWorkerAsync();
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A reply other than "step1ok" only shows status10, after which the common
                        // tail restores ST_CONNECTED.
                        txtStatusDisplayRouter(Resources.status10);
                    }
                }
                else if (curStatus >= StatusRemote_MIN + 100 && curStatus <= StatusRemote_MAX + 100)
                {
                    if (String.Compare(g_res, "remotegetok") == 0)
                    {
                        switch (curStatus - 100)
                        {
                            // A byte 5 of 1 or 2 means recording is on, the same codes as in the
                            // step-one reply. The countdown worker and status9 start only when
                            // g_RecTempValue is 1, which the start path sets. The flag is then
                            // cleared, so a later query does not start them again.
                            case StatusNumber.ST_RECORD:
                                //===================================================
                                //  state for record
                                //=================================================== 
                                if (totalBytes[5] == 0x01 || totalBytes[5] == 0x02)
                                {
                                    if (IsFormControlAvailable())
                                    {
                                        m_formControl.btnRcRec.Text = Resources.btnRcRecText2;
                                    }
                                    m_RmStatus.rmRec = 1;
                                    if (g_RecTempValue == 1) //first press btnrcrec, and update GUI now
                                    {
                                        if (IsFormControlAvailable())
                                        {
                                            m_formControl.bkRecCountDown.RunWorkerAsync();
                                        }
                                        txtStatusDisplayRouter(Resources.status9);
                                    }
                                }
                                else
                                {
                                    if (IsFormControlAvailable())
                                    {
                                        m_formControl.btnRcRec.Text = Resources.btnRcRecText;
                                    }
                                    m_RmStatus.rmRec = 0;
                                }

                                if (g_RecTempValue == 1)
                                {
                                    g_RecTempValue = 0;
                                }
                                break;
                            case StatusNumber.ST_DATETIME:
#region ST_DATETIME
                                //===================================================
                                //  state for datetime
                                //===================================================
                                {
                                    // The year is little-endian in bytes 5 and 6, followed by
                                    // month, day, hour, minute and second in bytes 7 to 11. Bytes
                                    // 0x6C and 0x07 give 108 + 7 * 256 = 1900, which fails the
                                    // check because the year must exceed 1900. Out-of-range values
                                    // leave the picker and rmDate unchanged. A day past its
                                    // month's end, such as 31 in a 30-day month, passes the check,
                                    // but the DateTime constructor throws and the catch handles
                                    // it.
                                    int yearLow, yearHigh;
                                    yearLow = ((int)totalBytes[5]);
                                    yearHigh = ((int)totalBytes[6]);
                                    int year = yearLow + yearHigh * 256;
                                    if (year > 1900 && year < 2500 && totalBytes[7] > 0 && totalBytes[7] < 13 && totalBytes[8] > 0 && totalBytes[8] < 32 && totalBytes[9] >= 0 && totalBytes[9] < 24 && totalBytes[10] >= 0 && totalBytes[10] < 60 && totalBytes[11] >= 0 && totalBytes[11] < 60)
                                    {
                                        DateTime cameraTime = new DateTime(((int)totalBytes[5]) + ((int)totalBytes[6]) * 256, ((int)totalBytes[7]), ((int)totalBytes[8]), ((int)totalBytes[9]), ((int)totalBytes[10]), ((int)totalBytes[11]));
                                        if (IsFormControlAvailable())
                                        {
                                            m_formControl.dtpickRc.Value = cameraTime;
                                        }
                                        // rmDate is stored even when the control form is not
                                        // available, so the failure path can restore the picker
                                        // from it later.
                                        m_RmStatus.rmDate = cameraTime;
                                    }
                                }
                                break;
#endregion
                            case StatusNumber.ST_RECTIME:
#region ST_RECTIME
                                //===================================================
                                // state for rectime
                                //===================================================
                                int rm_rectime = ((int)totalBytes[5]) * 256 + ((int)totalBytes[6]);
                                // The value is big-endian in bytes 5 and 6 and is stored raw. Only
                                // 30, 60, 120, 600 and 1800 map to list positions 0 to 4, so bytes
                                // 0x02 and 0x58 give 600 and position 3. Any other value selects
                                // position 0, while rmRecTime keeps the unmapped number.
                                m_RmStatus.rmRecTime = rm_rectime;
                                if (rm_rectime == 30)
                                {
                                    if (IsFormControlAvailable())
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 0;
                                    }
                                }
                                else if (rm_rectime == 60)
                                {
                                    if (IsFormControlAvailable())
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 1;
                                    }
                                }
                                else if (rm_rectime == 120)
                                {
                                    if (IsFormControlAvailable())
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 2;
                                    }
                                }
                                else if (rm_rectime == 600)
                                {
                                    if (IsFormControlAvailable())
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 3;
                                    }
                                }
                                else if (rm_rectime == 1800)
                                {
                                    if (IsFormControlAvailable())
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 4;
                                    }
                                }
                                else
                                {
                                    if (IsFormControlAvailable())
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 0;
                                    }
                                }
                                break;
#endregion
                            case StatusNumber.ST_DETECTMODE:
#region ST_DETECTMODE
                                //===================================================
                                // state for motection
                                //===================================================
                                if (IsFormControlAvailable())
                                {
                                    // Detection state comes from byte 6, not byte 5 as for the
                                    // other settings, and only a value of 1 checks the box.
                                    // rmDetectMode is copied from the box, so it is updated only
                                    // when the form is available.
                                    if (totalBytes[6] == 0x01)
                                    {
                                        m_formControl.cbRcMD.Checked = true;
                                    }
                                    else
                                    {
                                        m_formControl.cbRcMD.Checked = false;
                                    }
                                    m_RmStatus.rmDetectMode = m_formControl.cbRcMD.Checked;
                                }
                                break;
#endregion
                            case StatusNumber.ST_DETECTMODESEN:
#region ST_DETECTMODESEN
                                //===================================================
                                // state for motection SENSITY
                                //===================================================
                                int rm_sensity = (int)totalBytes[5];
                                if (IsFormControlAvailable())
                                {
                                    if (rm_sensity >= m_formControl.tbRcMotion.Minimum && rm_sensity <= m_formControl.tbRcMotion.Maximum)
                                    {
                                        // The slider is inverted relative to the camera's value.
                                        // For example, with Maximum 10, a sensitivity of 3 sets
                                        // the slider to 7, and rmDetectSensitivity reads it back as 3.
                                        m_formControl.tbRcMotion.Value = m_formControl.tbRcMotion.Maximum - rm_sensity;
                                    }
                                    else
                                    {
                                        // Out of range, the slider goes to the middle by integer
                                        // division, such as 5 for a Maximum of 10 or 4 for a
                                        // Maximum of 9. The stored sensitivity then becomes
                                        // Maximum minus that position.
                                        m_formControl.tbRcMotion.Value = m_formControl.tbRcMotion.Maximum / 2;
                                    }
                                    m_RmStatus.rmDetectSensitivity = m_formControl.tbRcMotion.Maximum - m_formControl.tbRcMotion.Value;
                                }
                                break;
#endregion      
                            case StatusNumber.ST_DETECTIR:
#region ST_DETECTIR
                                //===================================================  
                                // state for autoirc
                                //===================================================
                                if (IsFormControlAvailable())
                                {
                                    // Only a byte 5 equal to 1 checks the IR box. rmDetectIR is
                                    // taken from the box afterwards, so it too changes only when
                                    // the form is available.
                                    if (totalBytes[5] == 0x01)
                                    {
                                        m_formControl.cbRcIR.Checked = true;
                                    }
                                    else
                                    {
                                        m_formControl.cbRcIR.Checked = false;
                                    }
                                    m_RmStatus.rmDetectIR = m_formControl.cbRcIR.Checked;
                                }
                                break;
#endregion
                            case StatusNumber.ST_SNAPINTERVAL:
#region ST_SNAPINTERVAL
                                //===================================================  
                                // state for snap interval
                                //===================================================
                                int rm_interval = (int)totalBytes[5];
                                if (IsFormControlAvailable())
                                {
                                    // Intervals from 1 to 30 are shown as received. Anything else,
                                    // including 0, becomes 3, and rmSnapInterval is read back from
                                    // the slider.
                                    if (rm_interval >= 1 && rm_interval <= 30)
                                    {
                                        m_formControl.tbRcInterval.Value = rm_interval;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcInterval.Value = 3;
                                    }
                                    m_RmStatus.rmSnapInterval = m_formControl.tbRcInterval.Value;
                                }
                                break;
#endregion
                            case StatusNumber.ST_RESOLUTION:
#region ST_RESOLUTION
                                //===================================================
                                // state for resolution
                                //===================================================
                                if (IsFormControlAvailable())
                                {
                                    // Byte 5 values 1, 2 and 3 select positions 0, 1 and 2. A
                                    // value of 3 selects 0 instead when the list does not have
                                    // exactly three entries. Any other byte leaves the selection
                                    // as it was, yet rmResolution still stores the raw byte.
                                    if (totalBytes[5] == 0x01)
                                    {
                                        m_formControl.selRcResolution.SelectedIndex = 0;
                                    }
                                    else if (totalBytes[5] == 0x02)
                                    {
                                        m_formControl.selRcResolution.SelectedIndex = 1;
                                    }
                                    else if (totalBytes[5] == 0x03)
                                    {
                                        if (m_formControl.selRcResolution.Items.Count == 3)
                                        {
                                            m_formControl.selRcResolution.SelectedIndex = 2;
                                        }
                                        else
                                        {
                                            m_formControl.selRcResolution.SelectedIndex = 0;
                                        }
                                    }
                                    m_RmStatus.rmResolution = totalBytes[5];
                                    // A pending resolution change triggers RestartVLC once, after
                                    // the camera has answered the resolution query. The flag is
                                    // cleared first, so later queries do not restart it. This
                                    // happens only when the control form is available.
                                    if (bResolutionChanged)
                                    {
                                        bResolutionChanged = false;
                                        RestartVLC();
                                    }
                                }
                                break;
#endregion
                            case StatusNumber.ST_FREQ:
#region ST_FREQ
                                //===================================================
                                // state for powerfreq
                                //===================================================
                                if (IsFormControlAvailable())
                                {
                                    // A byte 5 of 100 selects the 50 Hz button, and 120 selects
                                    // the 60 Hz button. Any other value falls back to the 50 Hz
                                    // button and stores 100.
                                    if (totalBytes[5] == 100)
                                    {
                                        m_formControl.rbRc50Hz.Checked = true;
                                        m_RmStatus.rmFreq = 100;
                                    }
                                    else if (totalBytes[5] == 120)
                                    {
                                        m_formControl.rbRc60Hz.Checked = true;
                                        m_RmStatus.rmFreq = 120;
                                    }
                                    else
                                    {
                                        m_formControl.rbRc50Hz.Checked = true;
                                        m_RmStatus.rmFreq = 100;
                                    }
                                }
                                break;
#endregion
                            case StatusNumber.ST_CONTRAST:
#region ST_CONTRAST
                                //===================================================  
                                // state for contrast
                                //===================================================

                                int rm_contrast = (int)totalBytes[5];
                                if (IsFormControlAvailable())
                                {
                                    // Contrast, saturation and brightness share one rule. Values 0
                                    // to 15 are shown as received, anything else becomes 5, and
                                    // the m_RmStatus value is read back from the slider.
                                    if (rm_contrast >= 0 && rm_contrast <= 15)
                                    {
                                        m_formControl.tbRcContrast.Value = rm_contrast;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcContrast.Value = 5;
                                    }

                                    m_RmStatus.rmContrast = m_formControl.tbRcContrast.Value;
                                }
                                break;
#endregion
                            case StatusNumber.ST_SATUR:
#region ST_SATUR
                                //===================================================  
                                // state for saturation
                                //===================================================
                                int rm_saturation = (int)totalBytes[5];
                                if (IsFormControlAvailable())
                                {
                                    if (rm_saturation >= 0 && rm_saturation <= 15)
                                    {
                                        m_formControl.tbRcSatur.Value = rm_saturation;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcSatur.Value = 5;
                                    }
                                    m_RmStatus.rmSatur = m_formControl.tbRcSatur.Value;
                                }
                                break;
#endregion
                            case StatusNumber.ST_BRIGHT:
#region ST_BRIGHT
                                //===================================================  
                                // state for brightness
                                //===================================================
                                int rm_bright = (int)totalBytes[5];
                                if (IsFormControlAvailable())
                                {
                                    if (rm_bright >= 0 && rm_bright <= 15)
                                    {
                                        m_formControl.tbRcBright.Value = rm_bright;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcBright.Value = 5;
                                    }
                                    m_RmStatus.rmBright = m_formControl.tbRcBright.Value;
                                }
                                break;
#endregion
                            case StatusNumber.ST_FRAMERATE:
#region ST_FRAMERATE
                                //===================================================  
                                // state for frameRate
                                //===================================================
                                int rm_frameRate = (int)totalBytes[5];

                                {
                                    if (IsFormControlAvailable())
                                    {
                                        // The slider counts in steps of five. Rates from 5 to 30
                                        // become rate / 5 by integer division, so 12 shows as 2
                                        // and is stored as 10. Out of range, the slider goes to 6
                                        // and 30 is stored.
                                        if (rm_frameRate >= 5 && rm_frameRate <= 30)
                                        {
                                            m_formControl.tbRcFrameRate.Value = rm_frameRate / 5;
                                        }
                                        else
                                        {
                                            m_formControl.tbRcFrameRate.Value = 6;
                                        }
                                        m_RmStatus.frameRate = m_formControl.tbRcFrameRate.Value * 5;
                                    }
                                }
                                break;
#endregion
                            case StatusNumber.ST_VERSION:
#region ST_VERSION
                                //===================================================
                                // version information
                                //===================================================
                                if (IsFormControlAvailable())
                                {
                                    {
                                        // Byte 3 is the payload length. A length of 28 holds two
                                        // 14-byte ASCII texts at offsets 4 and 18. The one at 18
                                        // is shown after Resources.verMCU, and the one at 4 after
                                        // Resources.verCamera. A length of at most 17 with byte 4
                                        // equal to zero holds one 16-byte text starting at offset
                                        // 5. Anything else clears the label.
                                        if (totalBytes[3] == 28)
                                        {
                                            string fwCVersion = System.Text.Encoding.ASCII.GetString(totalBytes, 4, 14);
                                            string fwMVersion = System.Text.Encoding.ASCII.GetString(totalBytes, 18, 14);

                                            m_formControl.lbFWVersion.Text = Resources.verMCU + fwMVersion + "  " + Resources.verCamera + fwCVersion;
                                        }
                                        else if (totalBytes[3] <= 17 && totalBytes[4] == 0)
                                        {
                                            m_formControl.lbFWVersion.Text = System.Text.Encoding.ASCII.GetString(totalBytes, 5, 16);
                                        }
                                        else
                                        {
                                            m_formControl.lbFWVersion.Text = "";
                                        }
                                    }
                                }
                                break;
#endregion
                        }
                    }
                    else
                    {
                        // A query answer without "remotegetok" shows status11. Each control is
                        // then put back to the value last saved in m_RmStatus, using the same
                        // mappings and fallbacks as the success cases.
                        txtStatusDisplayRouter(Resources.status11);
                        if (IsFormControlAvailable())
                        {
                            switch (curStatus - 100)
                            {
                                // The record and version states have no control value to restore.
                                case StatusNumber.ST_RECORD:
                                    //nothing
                                    break;
                                case StatusNumber.ST_VERSION:
                                    //nothing
                                    break;
                                case StatusNumber.ST_DATETIME:
                                    //recover
                                    m_formControl.dtpickRc.Value = m_RmStatus.rmDate;
                                    break;
                                case StatusNumber.ST_RECTIME:
                                    //recover
                                    if (m_RmStatus.rmRecTime == 30)
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 0;
                                    }
                                    else if (m_RmStatus.rmRecTime == 60)
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 1;
                                    }
                                    else if (m_RmStatus.rmRecTime == 120)
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 2;
                                    }
                                    else if (m_RmStatus.rmRecTime == 600)
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 3;
                                    }
                                    else if (m_RmStatus.rmRecTime == 1800)
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 4;
                                    }
                                    else
                                    {
                                        m_formControl.selRcRecDur.SelectedIndex = 0;
                                    }
                                    break;
                                case StatusNumber.ST_DETECTMODE:
                                    //recover
                                    m_formControl.cbRcMD.Checked = m_RmStatus.rmDetectMode;
                                    break;
                                case StatusNumber.ST_DETECTMODESEN:
                                    // The stored sensitivity is turned back into the inverted
                                    // slider position, as on success. Out of range, the slider
                                    // goes to Maximum / 2.
                                    if (m_RmStatus.rmDetectSensitivity >= m_formControl.tbRcMotion.Minimum &&
                                        m_RmStatus.rmDetectSensitivity <= m_formControl.tbRcMotion.Maximum)
                                    {
                                        m_formControl.tbRcMotion.Value = m_formControl.tbRcMotion.Maximum - m_RmStatus.rmDetectSensitivity;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcMotion.Value = m_formControl.tbRcMotion.Maximum / 2;
                                    }
                                    break;
                                case StatusNumber.ST_DETECTIR:
                                    //recover
                                    m_formControl.cbRcIR.Checked = m_RmStatus.rmDetectIR;
                                    break;
                                case StatusNumber.ST_SNAPINTERVAL:
                                    //recover
                                    if (m_RmStatus.rmSnapInterval >= 1 && m_RmStatus.rmSnapInterval <= 30)
                                    {
                                        m_formControl.tbRcInterval.Value = m_RmStatus.rmSnapInterval;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcInterval.Value = 3;
                                    }
                                    break;
                                // An unknown stored resolution selects position 0 here, whereas
                                // the success case leaves the selection unchanged.
                                case StatusNumber.ST_RESOLUTION:
                                    //recover

                                    if (m_RmStatus.rmResolution == 1)
                                    {
                                        m_formControl.selRcResolution.SelectedIndex = 0;
                                    }
                                    else if (m_RmStatus.rmResolution == 2)
                                    {
                                        m_formControl.selRcResolution.SelectedIndex = 1;
                                    }
                                    else if (m_RmStatus.rmResolution == 3)
                                    {
                                        if (m_formControl.selRcResolution.Items.Count == 3)
                                        {
                                            m_formControl.selRcResolution.SelectedIndex = 2;
                                        }
                                        else
                                        {
                                            m_formControl.selRcResolution.SelectedIndex = 0;
                                        }
                                    }
                                    else
                                    {
                                        m_formControl.selRcResolution.SelectedIndex = 0;
                                    }
                                    break;
                                case StatusNumber.ST_FREQ:
                                    //recover
                                    if (m_RmStatus.rmFreq == 100)
                                    {
                                        m_formControl.rbRc50Hz.Checked = true;
                                    }
                                    else if (m_RmStatus.rmFreq == 120)
                                    {
                                        m_formControl.rbRc60Hz.Checked = true;
                                    }
                                    else
                                    {
                                        m_formControl.rbRc50Hz.Checked = true;
                                    }
                                    break;
                                case StatusNumber.ST_CONTRAST:
                                    //recover
                                    if (m_RmStatus.rmContrast >= 0 && m_RmStatus.rmContrast <= 15)
                                    {
                                        m_formControl.tbRcContrast.Value = m_RmStatus.rmContrast;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcContrast.Value = 5;
                                    }
                                    break;
                                case StatusNumber.ST_SATUR:
                                    //recover
                                    if (m_RmStatus.rmSatur >= 0 && m_RmStatus.rmSatur <= 15)
                                    {
                                        m_formControl.tbRcSatur.Value = m_RmStatus.rmSatur;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcSatur.Value = 5;
                                    }
                                    break;
                                case StatusNumber.ST_BRIGHT:
                                    //recover
                                    if (m_RmStatus.rmBright >= 0 && m_RmStatus.rmBright <= 15)
                                    {
                                        m_formControl.tbRcBright.Value = m_RmStatus.rmBright;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcBright.Value = 5;
                                    }
                                    break;
                                case StatusNumber.ST_FRAMERATE:

                                    if (m_RmStatus.frameRate >= 5 && m_RmStatus.frameRate <= 30)
                                    {
                                        m_formControl.tbRcFrameRate.Value = m_RmStatus.frameRate / 5;
                                    }
                                    else
                                    {
                                        m_formControl.tbRcFrameRate.Value = 6;
                                    }
                                    break;
                                default:
                                    break;

                            }
                        }
                    }
                    // Both branches return to ST_CONNECTED, but the buttons are re-enabled only
                    // when timerRemoteGetAll is stopped. The return skips the common tail, so
                    // g_OperationBuf is not cleared here.
                    if (timerRemoteGetAll.Enabled)
                    {
                        curStatus = StatusNumber.ST_CONNECTED;
                    }
                    else
                    {
                        curStatus = StatusNumber.ST_CONNECTED;
                        EnableButtons(true);
                    }
                    return;
                }
                else if (curStatus == StatusNumber.ST_CONTROLROOT)
                {
                    // The root query succeeds only when the text is "rootok" and byte 4 is 0x30,
                    // and then the session continues with InitialServerInfo. Otherwise the session
                    // is dropped: state goes to ST_IDLE, m_connectNetCamera is replaced with a
                    // fresh NetCamera, status53 is shown and NetworkClient is closed.
                    bool ok = false;
                    if (String.Compare(g_res, "rootok") == 0)
                    {
                        ok = true;
                    }

                    if (ok && (totalBytes[4] == 0x30))
                    {
                        curStatus = StatusNumber.ST_CONNECTED;
                        InitialServerInfo();
                    }
                    else
                    {
                        curStatus = StatusNumber.ST_IDLE;
                        m_connectNetCamera = new NetCamera();
                        txtStatus1.Text = Resources.status53;

                        NetworkClient.Close();
                    }
                    return;
                }
                else if (curStatus == StatusNumber.ST_AUTHORIZED)
                {
                    // For an "authok" reply, byte 4 decides what happens. 0x30 continues, and 0x31
                    // drops the session with status12. Any other value clears m_authorized and
                    // re-registers the camera before continuing. Continuing means sending the root
                    // query when m_supportControlRoot is 8, and otherwise going straight to
                    // InitialServerInfo. A reply that is not "authok" also goes to
                    // InitialServerInfo as connected.
                    bool ok = false;
                    if (String.Compare(g_res, "authok") == 0)
                    {
                        ok = true;
                    }

                    if (ok)
                    {
                        if (totalBytes[4] == 0x30)
                        {  //authorized ok

                            if (m_connectNetCamera != null && m_connectNetCamera.m_supportControlRoot == 8)
                            {
                                // The root query is four bytes: cmdType_vendor, 0x07 and a zero
                                // payload length. Its answer comes back in the ST_CONTROLROOT
                                // branch.
                                byte[] queryRootBytes = new byte[4];
                                queryRootBytes[0] = cmdType_vendor;
                                queryRootBytes[1] = 0x07;
                                queryRootBytes[2] = 0;
                                queryRootBytes[3] = 0;
                                lock (this)
                                {
                                    try
                                    {
                                        tcp_stream.Write(queryRootBytes, 0, queryRootBytes.Length);
                                    }
                                    catch (ArgumentNullException ex)
                                    {
                                        // Both catch blocks only report the message, and the state
                                        // change and worker restart below still happen.
                                        txtExceptionRouter(ex.Message);
                                    }
                                    catch (Exception exception)
                                    {
                                        txtExceptionRouter(exception.Message);
                                    }
                                }
                                curStatus = StatusNumber.ST_CONTROLROOT;
                                backgroundWorker1.RunWorkerAsync();
                            }
                            else
                            {
                                curStatus = StatusNumber.ST_CONNECTED;
                                InitialServerInfo();
                            }
                        }
                        else if (totalBytes[4] == 0x31)
                        {
                            curStatus = StatusNumber.ST_IDLE;
                            m_connectNetCamera = new NetCamera();
                            txtStatus1.Text = Resources.status12;  //user and password  wrong
                            NetworkClient.Close();
                        }
                        else
                        {
                            // m_authorized is cleared before the camera is passed to
                            // AddClientRegister, and the root query or InitialServerInfo follows
                            // exactly as in the 0x30 case.
                            m_connectNetCamera.m_authorized = 0;
                            AddClientRegister(m_connectNetCamera);

                            if (m_connectNetCamera != null && m_connectNetCamera.m_supportControlRoot == 8)
                            {
                                byte[] queryRootBytes = new byte[4];
                                queryRootBytes[0] = cmdType_vendor;
                                queryRootBytes[1] = 0x07;
                                queryRootBytes[2] = 0;
                                queryRootBytes[3] = 0;
                                lock (this)
                                {
                                    try
                                    {
                                        tcp_stream.Write(queryRootBytes, 0, queryRootBytes.Length);
                                    }
                                    catch (ArgumentNullException ex)
                                    {
                                        txtExceptionRouter(ex.Message);
                                    }
                                    catch (Exception exception)
                                    {
                                        txtExceptionRouter(exception.Message);
                                    }
                                }
                                curStatus = StatusNumber.ST_CONTROLROOT;
                                backgroundWorker1.RunWorkerAsync();
                            }
                            else
                            {
                                curStatus = StatusNumber.ST_CONNECTED;
                                InitialServerInfo();
                            }

                        }
                    }
                    else
                    {
                        curStatus = StatusNumber.ST_CONNECTED;
                        InitialServerInfo();
                    }
                    return;
                }
                else if (curStatus == StatusNumber.ST_CHANGEPASSWORD)
                {
                    // The new password replaces the stored one and is re-registered only when the
                    // reply is "chpok" with byte 4 equal to 0x30. Otherwise the stored password is
                    // left unchanged. Remote control is re-enabled in every case, and the return
                    // skips the common tail, so EnableButtons is not called here.
                    bool ok = false;
                    if (String.Compare(g_res, "chpok") == 0)
                    {
                        ok = true;
                    }


                    if (ok)
                    {
                        if (totalBytes[4] == 0x30)
                        {  //ok
                            curStatus = StatusNumber.ST_CONNECTED;
                            m_connectNetCamera.m_password = m_newPass;

                            AddClientRegister(m_connectNetCamera);

                        }
                    }

                    EnableRemoteControl(true);

                    curStatus = StatusNumber.ST_CONNECTED;
                    return;
                }
                else if (curStatus == StatusNumber.ST_DISCONNECT)
                {
                    // Disconnecting closes the file window if it is open, then falls through to
                    // the common tail.
                    if (m_formFile.isWindow)
                    {
                        m_formFile.Close();
                    }
                }
                else if (curStatus == StatusNumber.ST_READONLY || curStatus == StatusNumber.ST_UNREADONLY || curStatus == StatusNumber.ST_DELETE)
                {
                    // Each protect, unprotect or delete reply covers one selected file. The result
                    // text is shown and g_curOperateIndex moves on. While selected items remain,
                    // Protect_Thread or Delete_Thread sends the next request and the handler
                    // returns. After the last item, a fresh automatic listing is started.
                    if (curStatus == StatusNumber.ST_READONLY || curStatus == StatusNumber.ST_UNREADONLY)
                    {
                        string operateString = "";
                        // Replies r0 and r1 go with status40, and u0 and u1 with status41. A
                        // trailing 0 adds status44, and a trailing 1 adds status43. Any other
                        // reply shows nothing but still counts the file as done.
                        if (String.Compare(g_res, "r0") == 0)
                        {
                            operateString = Resources.status40 + Resources.status44;
                        }
                        else if (String.Compare(g_res, "r1") == 0)
                        {
                            operateString = Resources.status40 + Resources.status43;
                        }
                        else if (String.Compare(g_res, "u0") == 0)
                        {
                            operateString = Resources.status41 + Resources.status44;
                        }
                        else if (String.Compare(g_res, "u1") == 0)
                        {
                            operateString = Resources.status41 + Resources.status43;
                        }
                        if (operateString != "")
                        {
                            txtStatusDisplayRouter(operateString);
                        }


                        // With three selected files, the index is 1 after the first reply and 2
                        // after the second, and each time the next file is sent. After the third
                        // reply it is 3, equal to the count, so the list refresh starts.
                        g_curOperateIndex++;
                        if (g_curOperateIndex < g_selFileItems.Count)
                        {
                            Protect_Thread();
                            return;
                        }
                    }
                    else if (curStatus == StatusNumber.ST_DELETE)
                    {
                        string operateString = "";
                        // Replies d0 and d1 follow the same pattern, with status42.
                        if (String.Compare(g_res, "d0") == 0)
                        {
                            operateString = Resources.status42 + Resources.status44;
                        }
                        else if (String.Compare(g_res, "d1") == 0)
                        {
                            operateString = Resources.status42 + Resources.status43;
                        }
                        if (operateString != "")
                        {
                            txtStatusDisplayRouter(operateString);
                        }

                        g_curOperateIndex++;
                        if (g_curOperateIndex < g_selFileItems.Count)
                        {
                            Delete_Thread();
                            return;
                        }
                    }



                    //get recordlist
                    int re = Lock8051FileSystem();
                    // Failing to lock abandons the refresh and returns, so the common tail does
                    // not run and the buttons are not re-enabled here.
                    if (re < 0)
                    {
                        curStatus = StatusNumber.ST_CONNECTED;
                        return;
                    }

                    // The refresh request is the same 12-byte page request used when recording
                    // stops, sent after Init_FileListCmd.
                    Init_FileListCmd();
                    byte[] b = new byte[12];
                    b[0] = cmdType_file;
                    b[1] = 0xa1;
                    b[2] = 0;
                    b[3] = 8;
                    Array.Copy(BitConverter.GetBytes(g_FileListCurrentIndex), 0, b, 4, 4);
                    Array.Copy(BitConverter.GetBytes(g_FileListPageSize), 0, b, 8, 4);

                    Array.Reverse(b, 4, 4);
                    Array.Reverse(b, 8, 4);

                    lock (this)
                    {
                        try
                        {
                            tcp_stream.Write(b, 0, b.Length);
                        }
                        catch (Exception exception)
                        {
                            txtExceptionRouter("Line 2254 \n" + exception.Message);
                        }
                    }

                    // As an automatic listing, the refresh merges without a message and then
                    // reaches the common tail.
                    curStatus = StatusNumber.ST_FILELIST_AUTO;
                    backgroundWorker1.RunWorkerAsync();
                    return;
                }
                // This tail is reached by the branches that do not return: snapshot replies, a
                // finished listing merge, record-step results that need no command, disconnect,
                // and any state not tested above.
                curStatus = StatusNumber.ST_CONNECTED;
                g_OperationBuf = 0;
                EnableButtons(true);
            }
            catch (Exception exception)
            {
                // The exception is logged, and the link goes back to connected with the buttons
                // enabled, as at the end of a reply.
                DebugPrint("complete: \n" + exception.Message);
                curStatus = StatusNumber.ST_CONNECTED;
                g_OperationBuf = 0;
                EnableButtons(true);
            }
        }
    }

}
