using System;
using System.Windows.Forms;
using Xunit;

namespace _350Client.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartsAndCloses()
        {
            Form1 f = UI.StartMain();
            Assert.True(f.Visible);
            f.Close();
        }
    }
}
