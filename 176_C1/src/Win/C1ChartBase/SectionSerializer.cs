/*
 * Converts images to and from an XML fragment whose root is images; each image element has an
 * imagename attribute and base64 content. CreateXmlImages writes an optional background image
 * first, under a reserved name, then the named images, and can wrap the base64 into indented
 * 80-character lines. CreateImagesFromXml reverses this: it strips that wrapping and splits the
 * background image back out when the first element carries the reserved name. Metafiles are
 * encoded as enhanced metafile bits through GDI, and other images in their raw format.
 * GetSectionByRootName picks one XML document out of a string that holds several in sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace C1.Win.C1ChartBase
{
    internal class SectionSerializer
    {
        #region format const
        private const string xmlHeaderString = "<?xml version";
        /// <summary>
        /// Reserved image name that marks the background image, which is always written at the
        /// first position.
        /// </summary>
        private const string ChartBackgroundImageName = "Chart-BackgroundImage";
        #endregion

        #region EMF API
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode,
            ExactSpelling = false, SetLastError = true)]
        private static extern UInt32 GetEnhMetaFileBits(
            IntPtr hEnf,
            UInt32 bufsize,
            byte[] buffer);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode,
            ExactSpelling = false, SetLastError = true)]
        private static extern UInt32 DeleteEnhMetaFile(IntPtr hEnf);

        #endregion

        #region Image serialization
        /// <summary>
        /// Returns base64 text, or null when encoding fails or produces no bytes.
        /// </summary>
        private static string SerializeImage(Image img)
        {
            byte[] data = null;
            if (img is Metafile)
            {
                try
                {
                    // A clone is taken because GetHenhmetafile leaves the Metafile it is called on
                    // unusable, so the caller's image stays intact.
                    IntPtr hEnf = ((Metafile)img.Clone()).GetHenhmetafile();
                    // The first call, with a null buffer, returns the size in bytes needed for the
                    // second call.
                    UInt32 size = GetEnhMetaFileBits(hEnf, 0, null);
                    data = new byte[size];
                    size = GetEnhMetaFileBits(hEnf, size, data);
                    DeleteEnhMetaFile(hEnf);
                }
                catch
                {
                    data = null;
                }
            }
            else
            {
                try
                {
                    MemoryStream ms = new MemoryStream();
                    // RawFormat keeps the image's original codec, for example PNG stays PNG.
                    img.Save(ms, img.RawFormat);
                    data = new byte[ms.Length];
                    ms.Seek(0, SeekOrigin.Begin);
                    ms.Read(data, 0, (int)ms.Length);
                    ms.Close();
                }
                catch
                {
                    data = null;
                }
            }

            // Null leads CreateXmlImages to write an empty element for this image.
            if (data == null || data.Length == 0) return null;
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Returns null when the text is not valid base64 or the bytes are not a readable image.
        /// </summary>
        private static Image DeserializeImage(string imgstr)
        {
            byte[] data = null;
            Image result = null;
            try
            {
                data = Convert.FromBase64String(imgstr);
                if (data != null)
                {
                    MemoryStream ms = new MemoryStream();
                    ms.Write(data, 0, data.Length);
                    data = null;
                    ms.Seek(0, SeekOrigin.Begin);
                    // The stream is left open, since Image.FromStream requires it for the lifetime
                    // of the image.
                    result = Image.FromStream(ms);
                }
            }
            catch
            {
                data = null;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Splits the text into lines of at most 80 characters, each indented by four spaces and
        /// ending in a newline; 170 characters give lines of 80, 80 and 10.
        /// </summary>
        private static string FormatLongString(string str)
        {
            StringBuilder sb = new StringBuilder();
            // break long string
            const int maxLen = 80;
            for (int i = 0; i < str.Length; i += maxLen)
            {
                int len = i + maxLen < str.Length ? maxLen : str.Length - i;
                sb.AppendLine("    " + str.Substring(i, len));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Removes every whitespace character that FormatLongString or the XML layout added; base64
        /// text contains none of these characters, so the data itself is unchanged.
        /// </summary>
        private static string CombineLongStrings(string str)
        { 
            StringBuilder sb = new StringBuilder(str);
            str = sb.Replace(" ", "")
                        .Replace("\t", "")
                        .Replace("\r", "")
                        .Replace("\n", "")
                        .Replace("\f", "").ToString();
            return str;
        }

        public static string CreateXmlImages(Image backImage, 
                                              string[] names, Image[] images,
                                              bool withFormat)
        {
            // Null is returned only when there is no background image and the names and images are
            // also missing, empty or of unequal length.
            if (names == null || names.Length == 0 || images == null || 
                images.Length != names.Length)
                if (backImage == null)
                    return null;

            // Slot 0 is reserved for the background image when one is given, shifting the named
            // images up by one.
            int offset = backImage != null ? 1 : 0;

            // For a background image plus two images this gives three entries.
            string[] imagedata = new string[(images == null ? 0 : images.Length) + offset];
            for (int i = 0; i < imagedata.Length; i++)
            {
                string str = SerializeImage(i < offset ? backImage : images[i - offset]);
                if (str != null && withFormat) str = FormatLongString(str);
                imagedata[i] = str;
            }

            StringBuilder sb = new StringBuilder();
            // Writing to a StringBuilder emits a utf-16 XML declaration, which
            // GetSectionByRootName later finds as the section header.
            XmlWriter writer = XmlWriter.Create(sb);
            if (withFormat)
                writer.WriteWhitespace("\r\n");
            writer.WriteStartElement("images");
            for (int i = 0; i < imagedata.Length; i++)
            {
                if (withFormat)
                    writer.WriteWhitespace("\r\n  ");
                writer.WriteStartElement("image");
                string name = i < offset ? ChartBackgroundImageName :names[i - offset];
                writer.WriteAttributeString("imagename", name);
                if (withFormat)
                    writer.WriteWhitespace("\r\n");
                // A failed or empty image still gets an element, so positions stay aligned with
                // names.
                if (imagedata[i] != null)
                    writer.WriteString(imagedata[i]);
                if (withFormat)
                    writer.WriteWhitespace("  ");

                writer.WriteEndElement();
            }
            if (withFormat)
                writer.WriteWhitespace("\r\n");
            writer.WriteEndElement();
            if (withFormat)
                writer.WriteWhitespace("\r\n");
            writer.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Fills the three ref outputs from XML produced by CreateXmlImages and returns true on
        /// every path that completes; malformed XML raises an exception from the reader. Empty
        /// input yields null for all outputs.
        /// </summary>
        public static bool CreateImagesFromXml(string xmlData, 
                                                ref Image backImage, 
                                                ref string[] names, ref Image[] images)
        {
            backImage = null;
            if (xmlData == null || xmlData.Length == 0)
            {
                names = null;
                images = null;
                return true;
            }

            // UTF-16 bytes match the utf-16 declaration written by CreateXmlImages.
            MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(xmlData));
            XmlReader reader = XmlReader.Create(ms);
            List<string> namelist = new List<string>();
            List<string> stringlist = new List<string>();
            // ReadStartElement first skips the XML declaration and whitespace, then consumes the
            // images start tag.
            reader.ReadStartElement("images");
            do
            {
                if (reader.IsStartElement() && reader.Name == "image")
                {
                    string name = reader.GetAttribute("imagename");
                    // ReadInnerXml returns the base64 text and moves past the element, and
                    // IsStartElement then skips whitespace, so the loop stops at the closing
                    // images tag.
                    string str = reader.ReadInnerXml();
                    namelist.Add(name);
                    stringlist.Add(str);
                    reader.MoveToElement();
                }
            } while (reader.IsStartElement());
            reader.Close();
            ms.Close();

            int offset = 0;
            // Only the first element is checked for the reserved name, matching the position at
            // which CreateXmlImages writes the background image.
            if (namelist[0] == ChartBackgroundImageName)
            {
                offset = 1;
                namelist.RemoveAt(0);
            }
            names = namelist.ToArray();

            images = new Image[stringlist.Count - offset];
            for (int i = 0; i < stringlist.Count; i++)
            {
                string str = stringlist[i];
                // FormatLongString always indents with spaces, so a space marks wrapped data that
                // needs its whitespace removed.
                if (str != null && str.Length > 0 && str.IndexOf(' ') >= 0)
                    str = CombineLongStrings(stringlist[i]);
                // An empty element decodes to a null image, keeping images aligned with names.
                Image img = str == null || str.Length == 0 ? null : DeserializeImage(str);
                if (i < offset)
                    backImage = img;
                else
                    images[i - offset] = img;
            }

            return true;
        }

        /// <summary>
        /// Scans for each case-insensitive "&lt;?xml version" header; a section runs from its
        /// header to the next header or to the end of the string. It returns the first section
        /// whose first tag after "?&gt;" matches rootName, ignoring case, with the header included,
        /// or null when none matches.
        /// </summary>
        public static string GetSectionByRootName(string xmlData, string rootName)
        {
            string strresult = null;
            if (xmlData == null || xmlData.Length == 0) return strresult;

            int pos = 0;
            do
            {
                pos = xmlData.IndexOf(xmlHeaderString, pos, StringComparison.OrdinalIgnoreCase);
                if (pos < 0) break;
                int end = xmlData.IndexOf(xmlHeaderString, pos + xmlHeaderString.Length, StringComparison.OrdinalIgnoreCase);
                if (end < 0) end = xmlData.Length;
                int pos2 = xmlData.IndexOf("?>", pos + xmlHeaderString.Length);
                if (pos2 >= 0)
                {
                    pos2 = xmlData.IndexOf("<", pos2);
                    if (pos2 >= 0)
                    {
                        if (String.Compare(xmlData.Substring(pos2 + 1, rootName.Length), rootName, true) == 0)
                        {
                            // The character after the name must be whitespace or '>', so a
                            // rootName of "chart" does not match a tag named "chartData".
                            char chr = xmlData[pos2 + 1 + rootName.Length];
                            if (Char.IsWhiteSpace(chr) || chr == '>')
                                strresult = xmlData.Substring(pos, end - pos);
                        }
                    }
                }
                // Moves on to the next header.
                pos = end;
            } while (strresult == null && pos < xmlData.Length);

            return strresult;
        }
    }
}
