using System;
using System.Windows.Forms;

namespace _350Client
{
    public class VlcPlayer { public VlcPlayer(string p) { } public NetCamera ncPlaying;
        public void SetMute(int m) { } public void SetVolume(int v) { } public void SetRenderWindow(int h) { }
        public void PlayURL(string u, int b) { } public void Stop() { } public void Restart() { } }
}
