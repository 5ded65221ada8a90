/*
 * Holds a text, an image and a preview index together, all set once by the constructor.
 */
using System;
using System.Drawing;

namespace _350Client
{
    public class MyTag
    {
        public String sTag;
        public Image iTag;
        public int idPreview;
        public MyTag(String text, Image image, int previewIndex)
        {
            sTag = text;
            iTag = image;
            idPreview = previewIndex;
        }
    }
}
