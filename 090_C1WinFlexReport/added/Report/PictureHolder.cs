// PictureHolder for this (WinForms) edition, in no WinForms part: 037 holds the same class over WPF imaging
// (BitmapSource, C1ImageHelper), so it can't join. Written from the callers (fields, check marks, watermark, the
// legacy reader) after that edition's rules, on GDI+ images.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Holds the image of a field, check mark or watermark: an image, a file or URL it was loaded from, an
    /// expression evaluated while the report renders, or text not yet resolved.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PictureHolder : IC1Serializable
    {
        private const string c_propImage = "Image";
        private const string c_propUrl = "Url";
        private const string c_propFile = "File";
        private const string c_propExpression = "Expression";
        private const string c_propSource = "Source";

        private PictureHolderType _type;
        // The expression, file name, URL or unparsed text, by _type.
        private string _strValue;
        private Image _image;
        // The image's key in the render dictionary; cleared after rendering.
        private string _imageName;

        internal PictureHolder()
        {
        }

        /// <summary>Gets the image, or null.</summary>
        public Image Image
        {
            get { return _image; }
        }

        /// <summary>Gets how the image is held.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PictureHolderType Type
        {
            get { return _type; }
        }

        internal string ImageName
        {
            get { return _imageName; }
        }

        /// <summary>A holder never assigned (type 0) is not written.</summary>
        [DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            return _type != 0;
        }

        internal bool IsSameAs(object value)
        {
            if (value as PictureHolder == this)
                return true;
            switch (_type)
            {
                case PictureHolderType.Image:
                    return _image == value as Image;
                case PictureHolderType.Empty:
                    return value == null;
                case PictureHolderType.Expression:
                case PictureHolderType.File:
                case PictureHolderType.Url:
                case PictureHolderType.UnparsedString:
                    return value is string && (string)value == _strValue;
            }
            return false;
        }

        internal static bool IsSameAs(PictureHolder pictureHolder, object value)
        {
            return (pictureHolder == null && value == null) || (pictureHolder != null && value != null && pictureHolder.IsSameAs(value));
        }

        internal void AfterRender()
        {
            _imageName = null;
        }

        internal void ResetValue()
        {
            if (_type == PictureHolderType.UnparsedString || _type == PictureHolderType.Expression)
            {
                _image = null;
                _imageName = null;
            }
        }

        /// <summary>
        /// Resolves the picture before rendering: unparsed text becomes a file or URL when it opens, else an
        /// expression; an expression is evaluated on every call (a string result is opened as a file or URL, or read
        /// as Base64 image bytes); a resolved image is added once to the document's dictionary.
        /// </summary>
        internal void CalculateValue(C1FlexReport report, C1.Win.Document.Dictionary dictionary)
        {
            if (_type == 0)
                return;
            if (_type == PictureHolderType.UnparsedString)
            {
                using (ResourceNameParser rnp = ResourceNameParser.Open(_strValue, C1FlexReport.GetActualBasePath(report)))
                {
                    if (rnp != null)
                    {
                        _type = rnp is FileNameParser ? PictureHolderType.File : PictureHolderType.Url;
                        _imageName = null;
                        _image = LoadFromStream(rnp.Stream);
                    }
                    else
                        _type = PictureHolderType.Expression;
                }
            }
            if (_type != PictureHolderType.Expression)
            {
                if (_image != null && string.IsNullOrEmpty(_imageName) && dictionary != null)
                {
                    _imageName = dictionary.Count.ToString();
                    dictionary.Add(new DictionaryImage(_imageName, new C1Image(_image)));
                }
                return;
            }
            _image = null;
            _imageName = null;
            object val;
            if (!report.ScriptContext.Evaluate(_strValue, null, out val))
                return;
            string sv = val as string;
            byte[] bv = val as byte[];
            if (!string.IsNullOrEmpty(sv))
            {
                using (ResourceNameParser rnp = ResourceNameParser.Open(sv, C1FlexReport.GetActualBasePath(report)))
                {
                    if (rnp != null)
                        _image = LoadFromStream(rnp.Stream);
                    else
                    {
                        try
                        {
                            bv = Convert.FromBase64String(sv);
                        }
                        catch (FormatException)
                        {
                        }
                    }
                }
            }
            if (bv != null)
                _image = LoadFromByteArray(bv);
        }

        /// <summary>Copies the image, type and text; the image name is not copied.</summary>
        internal static void Assign(ref PictureHolder dst, PictureHolder src)
        {
            if (src == null)
            {
                dst = null;
                return;
            }
            if (dst == null)
                dst = new PictureHolder();
            dst._image = src._image;
            dst._type = src._type;
            dst._strValue = src._strValue;
        }

        private static Image LoadFromStream(Stream s)
        {
            // The parser's stream is disposed when its using block ends: the image reads from a copy.
            MemoryStream ms = new MemoryStream();
            s.CopyTo(ms);
            ms.Seek(0, SeekOrigin.Begin);
            try
            {
                return Image.FromStream(ms);
            }
            catch (ArgumentException)
            {
                ms.Dispose();
                return null;
            }
        }

        private static Image LoadFromByteArray(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            int offset = 0;
            // An OLE-wrapped image (Access): skip the header up to the bitmap's 'BM' signature.
            if (data.Length >= 80 && data[0] == 0x15 && data[1] == 0x1C)
            {
                offset = 78;
                while (offset < data.Length - 1 && !(data[offset] == (byte)'B' && data[offset + 1] == (byte)'M'))
                    offset++;
                if (offset >= data.Length - 1)
                    offset = 135;
            }
            if (offset >= data.Length)
                return null;
            MemoryStream ms = new MemoryStream(data, offset, data.Length - offset);
            try
            {
                return Image.FromStream(ms);
            }
            catch (ArgumentException)
            {
                ms.Dispose();
                return null;
            }
        }

        /// <summary>"(Picture)" or "(None)" for an image, else the text held.</summary>
        public override string ToString()
        {
            if (_type == PictureHolderType.Image)
                return _image == null ? Strings.GetNoneInBrackets() : Strings.GetPictureInBrackets();
            return _strValue;
        }

        /// <summary>
        /// A holder of the value: an image (GDI+ image or its bytes), a holder, or text ("=expr", "[field]" or text
        /// without a dot is an expression; else a file or URL, kept as text when it doesn't open); null gives an
        /// empty holder.
        /// </summary>
        public static PictureHolder FromObject(object value, string basePath)
        {
            if (value == null)
                return new PictureHolder();
            Image img = value as Image;
            if (img != null)
                return new PictureHolder { _image = img, _type = PictureHolderType.Image };
            string sv = value as string;
            if (!string.IsNullOrEmpty(sv))
            {
                string trimmed = sv.Trim();
                if (trimmed.Length > 0 && trimmed[0] == '=')
                    return new PictureHolder { _strValue = trimmed.Substring(1), _type = PictureHolderType.Expression };
                if (trimmed.StartsWith("[") || trimmed.IndexOf('.') < 0)
                    return new PictureHolder { _strValue = trimmed, _type = PictureHolderType.Expression };
                using (ResourceNameParser rnp = ResourceNameParser.Open(sv, basePath))
                {
                    if (rnp != null)
                        return new PictureHolder
                        {
                            _image = LoadFromStream(rnp.Stream),
                            _type = rnp is FileNameParser ? PictureHolderType.File : PictureHolderType.Url,
                            _strValue = trimmed
                        };
                }
                return new PictureHolder { _strValue = sv, _type = PictureHolderType.UnparsedString };
            }
            byte[] bv = value as byte[];
            if (bv != null)
            {
                img = LoadFromByteArray(bv);
                if (img != null)
                    return new PictureHolder { _image = img, _type = PictureHolderType.Image };
            }
            PictureHolder p = value as PictureHolder;
            if (p != null)
                return new PictureHolder { _image = p._image, _strValue = p._strValue, _type = p._type };
            throw new ArgumentException(Strings.InvalidPictureHolderParameter);
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            // File, URL and unresolved text embed the image only when the serializer embeds images.
            C1ReportSerializer serializer = writer.Serializer as C1ReportSerializer;
            if (_image != null && (_type == PictureHolderType.Image ||
                ((_type == PictureHolderType.File || _type == PictureHolderType.Url || _type == PictureHolderType.UnparsedString) &&
                 serializer != null && serializer.EmbedImages)))
            {
                writer.WriteImage(c_propImage, _image);
                return;
            }
            switch (_type)
            {
                case PictureHolderType.UnparsedString: writer.WriteString(c_propSource, _strValue); break;
                case PictureHolderType.Expression: writer.WriteString(c_propExpression, _strValue); break;
                case PictureHolderType.File: writer.WriteString(c_propFile, _strValue); break;
                case PictureHolderType.Url: writer.WriteString(c_propUrl, _strValue); break;
            }
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            // Only the first property is read; none means an empty picture.
            _image = null;
            _strValue = null;
            if (!reader.ReadProp())
            {
                _type = PictureHolderType.Empty;
                return;
            }
            switch (reader.PropName)
            {
                case c_propExpression:
                    _type = PictureHolderType.Expression;
                    _strValue = reader.ReadString();
                    break;
                case c_propSource:
                    _type = PictureHolderType.UnparsedString;
                    _strValue = reader.ReadString();
                    break;
                case c_propFile:
                    _type = PictureHolderType.File;
                    _strValue = reader.ReadString();
                    using (FileNameParser rnp = FileNameParser.Open(_strValue, reader.Serializer.BasePath, true))
                        _image = rnp == null ? null : LoadFromStream(rnp.Stream);
                    break;
                case c_propUrl:
                    _type = PictureHolderType.Url;
                    _strValue = reader.ReadString();
                    using (UrlParser rnp = UrlParser.Open(_strValue, reader.Serializer.BasePath))
                        _image = rnp == null ? null : LoadFromStream(rnp.Stream);
                    break;
                case c_propImage:
                    _type = PictureHolderType.Image;
                    _image = reader.ReadImage();
                    break;
            }
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
    }
}
