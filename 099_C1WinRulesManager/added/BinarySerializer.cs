// Image <-> Base64 text (PNG) in XML, for the XML form of styles (ItemStyle.ReadXml/WriteXml) and for
// the grid's XML layout files (028 references this assembly: GridXmlSerializer,
// Types.FromString/ToString); no part holds it.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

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

        public static void SaveImage(XmlWriter w, Image image)
        {
            w.WriteString(ImageToBase64String(image));
        }

        public static Image LoadImage(XmlNode node)
        {
            return ImageFromBase64String(node.InnerText);
        }
    }
}
