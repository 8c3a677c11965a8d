// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs, src/PdfSignature.cs): the
// engine members the widgets, appearance streams and signature write through. No part holds them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using C1.Pdf.Internal;

namespace C1.Pdf
{
    public abstract partial class C1PdfDocumentBase
    {
        /// <summary>
        /// The form fields placed on the pages, in the order they are written.
        /// </summary>
        internal readonly PdfAcrofieldCollection _acrofields = new PdfAcrofieldCollection();

        /// <summary>
        /// What the current save pass knows of the file (its length, once a first pass wrote it).
        /// </summary>
        internal readonly PdfPass _pass = new PdfPass();

        /// <summary>
        /// The fonts the pages and fields use; a font's resource name is /F and its index here.
        /// </summary>
        internal readonly List<PdfFont> _fonts = new List<PdfFont>();

        /// <summary>
        /// The Tf command of the font SetFont selected last.
        /// </summary>
        internal string _cmdFont = string.Empty;

        /// <summary>
        /// The file identifier of the trailer; one per save, so that every pass writes the same bytes.
        /// </summary>
        internal string _fileID = string.Empty;

        StreamWriter _writer;

        /// <summary>
        /// The writer over the current output: the file while it is saved, or a stream an appearance
        /// is built in. Setting it sends the output to its stream; the text goes to the stream
        /// directly, so the writer's own buffer stays empty.
        /// </summary>
        internal StreamWriter _sw
        {
            get { return _writer; }
            set
            {
                _writer = value;
                _output = value != null ? value.BaseStream : null;
            }
        }

        /// <summary>
        /// Starts a save: the first pass does not know the file's length yet, and the save's time and
        /// file identifier are fixed for all its passes.
        /// </summary>
        internal void BeginSave()
        {
            _pass.FileLength = -1;
            _pass.PassRequest = false;
            Security.SignedTime = DateTime.Now;
            _fileID = Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// The bytes of a string: a text string (PDFDocEncoding or UTF-16BE) with isText, else the
        /// single-byte (Windows-1252) bytes of PDF syntax.
        /// </summary>
        internal static byte[] ToBytes(string text, bool isText)
        {
            return isText ? TextToBytes(text) : AnsiEncoding.GetBytes(text);
        }

        /// <summary>
        /// The codes of text in the fonts the writer uses: one byte per character (WinAnsiEncoding),
        /// or with unicode two bytes per character (UTF-16BE).
        /// </summary>
        internal byte[] TextToBytes(string text, bool unicode)
        {
            return unicode ? Encoding.BigEndianUnicode.GetBytes(text) : AnsiEncoding.GetBytes(text);
        }

        /// <summary>
        /// Writes bytes as a string object: hexadecimal (&lt;...&gt;) with hex, else a literal string with
        /// its parentheses, backslashes and non-printing bytes escaped. The writer does not encrypt, so
        /// a key is not supported.
        /// </summary>
        internal void WriteData(byte[] data, byte[] encryptionKey, bool hex)
        {
            if (encryptionKey != null)
                throw new NotSupportedException("The document writer does not encrypt strings.");
            var hexText = new StringBuilder();
            if (hex)
            {
                hexText.Append('<');
                foreach (byte value in data)
                    hexText.Append(value.ToString("X2"));
                hexText.Append('>');
                Write(hexText.ToString());
                return;
            }
            using (var literal = new MemoryStream())
            {
                literal.WriteByte((byte)'(');
                foreach (byte value in data)
                {
                    if (value == '(' || value == ')' || value == '\\')
                    {
                        literal.WriteByte((byte)'\\');
                        literal.WriteByte(value);
                    }
                    else if (value < 32 || value > 126)
                    {
                        byte[] octal = Encoding.ASCII.GetBytes("\\" + Convert.ToString(value, 8).PadLeft(3, '0'));
                        literal.Write(octal, 0, octal.Length);
                    }
                    else
                        literal.WriteByte(value);
                }
                literal.WriteByte((byte)')');
                WriteData(literal.ToArray());
            }
        }

        /// <summary>
        /// Writes a string object: a text string with isText, else single-byte text.
        /// </summary>
        internal void WriteString(string text, bool isText)
        {
            WriteData(ToBytes(text, isText), null, false);
        }
    }
}

namespace C1.Pdf.Internal
{
    /// <summary>
    /// The state of a save's passes. A signature needs the file's length, which only a finished
    /// pass knows: it asks for another pass, which then knows the length of the first.
    /// </summary>
    internal class PdfPass
    {
        /// <summary>
        /// The length of the file the previous pass wrote; -1 in the first pass.
        /// </summary>
        internal long FileLength = -1;

        /// <summary>
        /// Set while writing when the file has to be written once more.
        /// </summary>
        internal bool PassRequest;
    }

    /// <summary>
    /// The document's form fields; also keeps the number of the ZapfDingbats font the check boxes
    /// and radio buttons share (0 until the first of them writes it).
    /// </summary>
    internal class PdfAcrofieldCollection : List<PdfAcrofield>
    {
        internal int _zadbObjID;
    }
}
