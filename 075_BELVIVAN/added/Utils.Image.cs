// The WPF edition's image writer, for the XML serializer (C1XmlWriter, read from 095, whose Utils takes GDI+'s
// image): the image is kept encoded, so its bytes are written as they are.
using System.IO;
using System.Windows.Media.Imaging;

namespace BELVIVAN.Document
{
    public static partial class Utils
    {
        /// <summary>
        /// Writes the image's encoded bytes to the stream and returns their format; returns null, writing nothing,
        /// when the image has no bytes or another format is asked for (the image is not re-encoded).
        /// </summary>
        public static BitmapCodecInfo WriteImageToStream(C1ImageHelper image, BitmapCodecInfo imageFormat, Stream stream)
        {
            if (image == null || image.Stream == null || image.RawFormat.ContainerFormat != imageFormat.ContainerFormat)
                return null;
            image.Stream.WriteTo(stream);
            return image.RawFormat;
        }
    }
}
