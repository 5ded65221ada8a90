using System;
using System.Windows.Forms;

namespace _350Client
{
    public class VlcPlayer { public VlcPlayer(string p) { } public NetCamera ncPlaying;
        public void SetMute(int m) { } public void SetVolume(int v) { } public void SetRenderWindow(int h) { }
        public void PlayURL(string u, int b) { } public void Stop() { } public void Restart() { } }
    public class SoundRecord { public enum SoundUsage { UseRecord, UsePlayback } public SoundRecord(Form1 f, SoundUsage u) { }
        public void RecStop() { } public void RecStart() { } public void SetFileName(string s) { } public void GetVoiceData(int l, byte[] b) { } }
}
namespace Microsoft.DirectX.DirectSound { public class Placeholder { } }
