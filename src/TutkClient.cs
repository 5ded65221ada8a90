/*
 * Public-field data holders with no logic of their own. One holds a panel's connection state,
 * fixed-size video and audio buffers, frame queues and the threads that use them. Another is a
 * timestamped frame with a byte array of its own. The third pairs a VLC player with such a client.
 */
using System;
using System.Collections;
using System.Threading;

namespace _350Client
{
    public class TutkClient
    {
        public TutkClient(int panelIndex) { PanelIndex = panelIndex; }
        public int PanelIndex;
        public Int32 gSID = -9999;
        public Int32 avIndex = -9999;
        public bool bRunning = false;
        /// <summary>
        /// Both buffers are sized once from Form1's constants and are never resized here.
        /// </summary>
        public byte[] Video_buf = new byte[Form1.VIDEO_BUF_SIZE];
        public byte[] Audio_buf = new byte[Form1.AUDIO_BUF_SIZE];
        public int video_ret, audio_ret;
        public UInt32 frmNo, audNo;
        public ArrayList frameBufferList = new ArrayList();
        public ArrayList audioBufferList = new ArrayList();
        public UInt32 g_ShowTimestamp;
        public DateTime t1;
        public Thread backShowVideo, backPlayVoice;
    }

    public class TutkFrame
    {
        public UInt32 timestamp;
        public byte[] buf;
        public int len;
        /// <summary>
        /// The buffer is allocated at the given length but left zeroed. len matches buf.Length
        /// unless a caller changes len later.
        /// </summary>
        public TutkFrame(UInt32 ts, int length) { timestamp = ts; len = length; buf = new byte[length]; }
    }

    public class MyVideoPlayer
    {
        public VlcPlayer m_VlcPlayer;
        public TutkClient m_TutkClient;
        public int bPlaying = 0;
        public bool bMute = false;
    }
}
