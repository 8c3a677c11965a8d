using System;
using System.Collections.Generic;
using System.IO;

namespace C1.C1Excel
{
  /// <summary>
  /// BiffWriter class
  /// </summary>
  internal class BiffWriter
  {
    /// <summary>
    /// Called continuously while writing an Excel file to a stream.
    /// </summary>
    internal event BiffProgressEventHandler Progress;

    #region Fields

    internal Stream _stream = null;
    internal BinaryWriter _bw = null;
    internal ushort _code = 0;
    internal long _fileLength = -1;
    private static System.Text.Encoding _encoding;

    #endregion Fields

    static BiffWriter()
    {
      try
      {
        _encoding = System.Text.Encoding.GetEncoding(1252); // western
      }
      catch
      {
        _encoding = System.Text.Encoding.Default;
      }
    }

    #region Constructor

    internal BiffWriter(Stream stream, long fileLength = -1)
    {
      _fileLength = fileLength;
      _stream = stream;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Starts a record in memory. Nothing reaches the stream until Close, when the size is known.
    /// </summary>
    internal void Open(BiffCode code)
    {
      var ms = new MemoryStream();
      _bw = new BinaryWriter(ms);
      _code = (ushort)code;
    }

    internal void Close()
    {
      var ms = (MemoryStream)_bw.BaseStream;
      var buf = ms.ToArray();
      // Header: code then body length, both little endian. Bodies over 65535 bytes would lose the
      // high bits of the length.
      _stream.WriteByte((byte)(_code & 0xff));
      _stream.WriteByte((byte)(_code >> 8));
      _stream.WriteByte((byte)(buf.Length & 0xff));
      _stream.WriteByte((byte)(buf.Length >> 8));
      _stream.Write(buf, 0, buf.Length);
      _bw = null;
      ms.Dispose();
      if (Progress != null)
      {
        var fileLength = _fileLength;
        // With no known total length, 16 KB past the current position is used as the total, so
        // progress is always below 100%.
        if (fileLength <= 0)
          fileLength = _stream.Position + 16 * 1024;
        Progress(this, new BiffProgressEventArgs(_stream.Position, fileLength));
      }
    }

    internal void Write(byte value)
    {
      _bw.Write(value);
    }

    internal void Write(byte[] value)
    {
      _bw.Write(value);
    }

    internal void Write(byte[] value, int index, int count)
    {
      _bw.Write(value, index, count);
    }

    internal void Write(Int16 value)
    {
      _bw.Write(value);
    }

    internal void Write(Int32 value)
    {
      _bw.Write(value);
    }

    internal void Write(UInt16 value)
    {
      _bw.Write(value);
    }

    internal void Write(UInt32 value)
    {
      _bw.Write(value);
    }

    internal void Write(Double value)
    {
      _bw.Write(value);
    }

    internal void Write(string value)
    {
      WriteString(null, value, false);
    }

    // Used for field names like Font.Name and Style.Name.
    internal void WriteShortString(string value)
    {
      WriteString(null, value, true);
    }

    internal void Write(C1XLBook book, string value)
    {
      WriteString(book, value, false);
    }

    /// <summary>
    /// Splits a long block into CONTINUE records. freeSize is the space kept back in each record;
    /// the first chunk is also adjusted by how far the open record is from an 8-byte offset.
    /// </summary>
    internal void Write(byte[] value, int freeSize)
    {
      const int maxDataLength = 8224;

      int contentSize = maxDataLength - freeSize;

      int p = 0;
      while (p < value.Length)
      {
        var n = Math.Min(value.Length - p, contentSize);

        if (p > 0)
        {
          // After the first chunk, each chunk goes into a new CONTINUE record.
          Close();
          Open(BiffCode.CONTINUE);
        }
        else
        {
          n += 8 - (int)_bw.BaseStream.Position;
        }
        _bw.Write(value, p, n);

        p += n;
      }
    }

    private void WriteString(C1XLBook book, string value, bool byteLength)
    {
      var fontRuns = new Dictionary<int, int>();

      // Text exceeding 32767 character cannot be saved.
      if (value.Length > 32767)
        value = value.Substring(0, 32767);

      bool ascii;
      byte[] data = GetTextData(value, false, out ascii);
      int overhead = data.Length + 1 + (data.Length == 0 ? 0 : (byteLength ? 1 : 2));

      // If the string does not fit in the record, keeping 10 bytes free, a CONTINUE record is
      // started so the length and the first flag byte are not split apart.
      if (((int)_bw.BaseStream.Length + overhead) > 8224 - 10)
      {
        // Reserves 10 bytes for the Continue header and remainig Ustr information
        Close();
        Open(BiffCode.CONTINUE);
      }
      if (byteLength)
        _bw.Write((byte)value.Length);
      else
        _bw.Write((Int16)value.Length);

      const int maxContinueSize = 8214;
      int p = 0;
      while (p < data.Length)
      {
        if (p > 0)
        {
          Close();
          Open(BiffCode.CONTINUE);
        }

        // Calculate the length of the chunk to write to the file. If the
        // entire record doesn't fit, just fill this record and continue in
        // the next CONTINUE record.
        int n = Math.Min(maxContinueSize, data.Length - p);

        // Note that in continued strings, the terminating bit is included in
        // every continued chunk. We use ascii that way, as this only makes
        // sense for strings under 8kB. For longer strings we could introduce
        // an array of unicode markers, and a bit more infrastructure.
        byte unicode = (ascii) ? (byte)0 : (byte)1;
        // fontRuns is always empty here, so the rich-text bit and the run list are never written.
        if (fontRuns.Count > 0)
        {
          // Only write the bit indicating rich text strings.
          unicode |= 8;
        }
        _bw.Write(unicode);
        if (fontRuns.Count > 0)
        {
          _bw.Write((UInt16)fontRuns.Count);
        }
        _bw.Write(data, p, n);

        p += maxContinueSize;
      }
      if (fontRuns.Count > 0)
      {
        foreach (var pos in fontRuns.Keys)
        {
          _bw.Write((UInt16)pos);
          _bw.Write((UInt16)fontRuns[pos]);
        }
      }
    }
    private static byte[] GetTextData(string text, bool unicode, out bool ascii)
    {
      var unicodeBuffer = System.Text.Encoding.Unicode.GetBytes(text);
      var asciiBuffer = _encoding.GetBytes(text);
      ascii = false;
      // The text is stored as 8-bit only if each 1252 byte matches the low byte of its UTF-16 code
      // and the high byte is 0, e.g. "A" gives 0x41 and 0x41,0x00.
      if (!unicode && (unicodeBuffer.Length == asciiBuffer.Length * 2))
      {
        ascii = true;
        for (int i = 0; i < asciiBuffer.Length; i++)
          if ((unicodeBuffer[2 * i] != asciiBuffer[i]) || (unicodeBuffer[2 * i + 1] != 0))
          {
            ascii = false;
            break;
          }
      }
      if (ascii)
        return asciiBuffer;
      return unicodeBuffer;
    }
    internal static bool IsUnicode(string text)
    {
      bool ascii;
      GetTextData(text, false, out ascii);
      return !ascii;
    }

    internal void WriteText(string text, bool unicode)
    {
      bool ascii;
      var data = GetTextData(text, unicode, out ascii);
      _bw.Write(data, 0, data.Length);
    }
    #endregion
  }
}
