// Image <-> Base64 text for the XML form of styles (ItemStyle.ReadXml/WriteXml); no part holds it.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace C1.Win.Util
{
    internal static class BinarySerializer
    {
        public static string ImageToBase64String(Image image)
        {
            if (image == null)
                return null;
            using (var ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static Image ImageFromBase64String(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            using (var ms = new MemoryStream(Convert.FromBase64String(text)))
                return new Bitmap(Image.FromStream(ms));
        }
    }
}
