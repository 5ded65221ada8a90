using System;
using System.Drawing;

namespace _350Client
{
    /// <summary>
    /// Groups a text, an image and a preview index.
    /// </summary>
    public class MyTag
    {
        public String sTag;
        public Image iTag;
        public int idPreview;
        public MyTag(String s1, Image i1, int n1)
        {
            sTag = s1;
            iTag = i1;
            idPreview = n1;
        }
    }
}
