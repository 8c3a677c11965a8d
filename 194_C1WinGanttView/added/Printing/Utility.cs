// The scaling helpers of the Gantt view's printer (no part holds them): sizes and images are
// scaled by the print scale, and images get names unique in the document's dictionary.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace C1.Win.GanttView.Printing
{
    internal static class Utility
    {
        internal static int ScaleByPercentage(int value, double scale)
        {
            return (int)Math.Round(value * scale);
        }

        internal static float ScaleByPercentage(float value, double scale)
        {
            return (float)(value * scale);
        }

        internal static double ScaleByPercentage(double value, double scale)
        {
            return value * scale;
        }

        /// <summary>
        /// The image scaled by the print scale (the image itself at scale 1, null for null).
        /// </summary>
        internal static Image ResizeImage(Image image, double scale)
        {
            if (image == null || scale == 1.0)
                return image;
            int width = Math.Max(1, ScaleByPercentage(image.Width, scale));
            int height = Math.Max(1, ScaleByPercentage(image.Height, scale));
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, new Rectangle(0, 0, width, height));
            }
            return bmp;
        }

        /// <summary>
        /// The first name made from the pattern (with {0} replaced by 0, 1, 2, ...) that the
        /// document's dictionary does not hold yet.
        /// </summary>
        internal static string MakeUniqueDictName(PrintDocumentWrapper doc, string pattern)
        {
            object dictionary = doc.Dictionary;
            MethodInfo contains = dictionary == null ? null : dictionary.GetType().GetMethod("Contains", new Type[] { typeof(string) });
            for (int i = 0; ; i++)
            {
                string name = string.Format(pattern, i);
                if (contains == null || !(bool)contains.Invoke(dictionary, new object[] { name }))
                    return name;
            }
        }
    }
}
