using System;

namespace _350Client
{
    /// <summary>
    /// One camera of the list, as kept in the registry under "serialNo@address".
    /// </summary>
    public class NetCamera
    {
        public String m_serialNo = "";
        public String m_UID = "";
        public String m_Address = "";
        public String m_Name = "";
        public int m_RtspPort = 7070;
        public int m_RcPort = 5566;
        public String m_MediaPath = "mjwebcam;webcam";
        public int m_supportRc = 0;
        public int m_authorized = 1;
        public String m_password = "";
        public int m_supportControlRoot = 0;
        public String m_TUTKID = "";
        public String m_TUTKPassword = "";
        public int m_SDCardExist = 0;

        /// <summary>
        /// The same camera: same serial number at the same address, the registry's key.
        /// </summary>
        public override bool Equals(object obj)
        {
            NetCamera nc = obj as NetCamera;
            if (nc == null)
            {
                return false;
            }
            return string.Equals(m_serialNo, nc.m_serialNo, StringComparison.OrdinalIgnoreCase)
                && string.Equals(m_Address, nc.m_Address, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(m_serialNo + "@" + m_Address);
        }
    }

    /// <summary>
    /// The camera's settings as last confirmed by it, used to restore a control the camera refused.
    /// </summary>
    public class RemoteStatus
    {
        public int rmRec = 0;
        public DateTime rmDate = DateTime.Now;
        public int rmRecTime = 30;
        public Boolean rmDetectMode = false;
        public int rmDetectSensitivity = 5;
        public Boolean rmDetectIR = false;
        public int rmSnapInterval = 3;
        public int rmResolution = 1;
        public int rmFreq = 100;
        public int rmContrast = 5;
        public int rmSatur = 5;
        public int rmBright = 5;
        public int frameRate = 30;
    }

    public static class Utils
    {
        public static byte BoolToByte(bool b)
        {
            return b ? (byte)1 : (byte)0;
        }
    }
}
