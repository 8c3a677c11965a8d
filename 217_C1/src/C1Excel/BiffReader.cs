/*
 * Reads Excel BIFF records and the values inside them. It pulls records either from a raw stream,
 * where each record has a 2-byte code, a 2-byte size and a body, or from an OpaqueRecordList. Read
 * loads the next record into a MemoryStream over _buf, and the typed readers consume that record.
 * When a record runs out, ReadByte and ReadBytes go on into the following record, so a value split
 * across records still reads as one.
 */
using System;
using System.IO;

namespace C1.C1Excel
{
  /// <summary>
  /// BiffReader class
  /// </summary>
  internal class BiffReader
  {
    /// <summary>
    /// Called continuously while reading an Excel file from a stream.
    /// </summary>
    internal event BiffProgressEventHandler Progress;

    #region Fields

    /// <summary>
    /// The whole BIFF stream when reading from a raw stream; null in the other two constructors.
    /// </summary>
    internal Stream _mainStream = null;
    /// <summary>
    /// Holds only the body of the current record, and Position and Remainder are measured in it.
    /// </summary>
    internal Stream _stream = null;
    internal UInt16 _code = 0;
    internal Int16 _size = 0;
    /// <summary>
    /// Kept between records and only replaced when a record is larger, so it can be longer than
    /// _size.
    /// </summary>
    internal byte[] _buf = null;
    internal OpaqueRecordList _opaqueTable = null;
    private static System.Text.Encoding _encoding;
    internal long _fileLength = -1;

    #endregion Fields

    /// <summary>
    /// Code page 1252 decodes 8-bit text in ReadText; if GetEncoding throws, the platform default
    /// encoding is used instead.
    /// </summary>
    static BiffReader()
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

    internal BiffReader(Stream stream, long fileLength = -1)
    {
      _mainStream = _stream = stream;
      _fileLength = fileLength;
    }

    /// <summary>
    /// Wraps a stream that already holds one record body with a known code; with no main stream or
    /// table, Read has no further record to load.
    /// </summary>
    internal BiffReader(Stream stream, BiffCode code)
    {
      _stream = stream;
      _code = (UInt16)code;
      _size = (Int16)stream.Length;
    }

    /// <summary>
    /// Takes the code from the table's current record, so the table must already point at the
    /// record that the stream holds.
    /// </summary>
    internal BiffReader(Stream stream, OpaqueRecordList opaqueTable)
    {
      _stream = stream;
      _opaqueTable = opaqueTable;
      _code = (UInt16)opaqueTable.CurrentRecord.Code;
      _size = (Int16)stream.Length;
    }

    #endregion

    #region Methods

    internal void Read()
    {
      if (_opaqueTable != null)
      {
        var rec = _opaqueTable.NextRecord();
        _code = (UInt16)rec.Code;

        // Special handling of stream name records. 
        if (_code == 2150)
        {
          // Stream names is saved in a UTF16 formatted string after 14 bytes. 
          _size = (Int16)(rec.Buffer.Length - 14);
          _buf = new byte[_size];
          Array.Copy(rec.Buffer, 14, _buf, 0, _size);
        }
        else
        {
          _buf = rec.Buffer;
          _size = (Int16)_buf.Length;
        }
        _stream = new MemoryStream(_buf, 0, _size);

        return;
      }

      if (_mainStream != null)
      {
        // Code and size are little-endian: bytes 0x3C 0x00 give code 60.
        _code = (UInt16)(_mainStream.ReadByte() + (_mainStream.ReadByte() << 8));
        int size = _mainStream.ReadByte() + (_mainStream.ReadByte() << 8);
        // _size is an Int16, so any size above 32767 could not be stored and is rejected.
        if (size > Int16.MaxValue)
          throw new InvalidDataException("Invalid BIFF record size.");
        _size = (Int16)size;

        if (_size > 0)
        {
          if ((_buf == null) || (_buf.Length < _size))
            _buf = new byte[_size];

          _mainStream.Read(_buf, 0, _size);
          _stream = new MemoryStream(_buf, 0, _size);

          // Progress is raised only when there is a listener and the caller passed a positive file
          // length.
          if (Progress!=null && _fileLength>0)
          {
            Progress(this, new BiffProgressEventArgs(_mainStream.Position,_fileLength));
          }
        }
      }
    }

    internal byte[] CopyBuffer()
    {
      byte[] res = new byte[_size];
      Array.Copy(_buf, res, res.Length);
      return res;
    }

    /// <summary>
    /// Returns the next record's code without consuming it. In table mode the index is saved and
    /// restored around NextRecord, and a missing record is reported as BOF. In stream mode the two
    /// code bytes are read and then the stream is moved back.
    /// </summary>
    internal BiffCode PeekCode()
    {
      if (_opaqueTable != null)
      {
        int position = _opaqueTable._currentIndex;
        var rec = _opaqueTable.NextRecord();
        _opaqueTable._currentIndex = position;

        if (rec == null)
          return BiffCode.BOF;

        return rec.Code;
      }

      UInt16 code = (UInt16)(_mainStream.ReadByte() + (_mainStream.ReadByte() << 8));
      _mainStream.Position -= 2;
      return (BiffCode)code;
    }

    #endregion

    #region Public Properties

    internal BiffCode Code
    {
      get { return (BiffCode)_code; }
    }

    internal Int16 Size
    {
      get { return _size; }
    }

    internal long Position
    {
      get
      {
        return _stream.Position;
      }
      set
      {
        _stream.Position = value;
      }
    }

    /// <summary>
    /// Bytes left in the current record, never negative.
    /// </summary>
    internal short Remainder
    {
      get
      {
        return (short)(Math.Max(0, _size - _stream.Position));
      }
    }

    /// <summary>
    /// If the current record is used up, the next record is loaded before the byte is read.
    /// </summary>
    internal byte ReadByte()
    {
      if (Size - Position < 1)
        Read();
      return (byte)_stream.ReadByte();
    }

    internal byte[] ReadBytes(int count)
    {
      return ReadBytes(count, true);
    }

    /// <summary>
    /// Reads into the result until count is met. With readContinue, each exhausted record is
    /// followed by Read and the rest is taken from the next one. For example, count 10 with 4 bytes
    /// left reads 4, loads the next record, then reads 6. It stops early if the next record is
    /// empty.
    /// </summary>
    internal byte[] ReadBytes(int count, bool readContinue)
    {
      if (count < 0)
        throw new InvalidDataException("Invalid BIFF data length.");
      using (var ms = new MemoryStream())
      {
        var buf = new byte[Math.Min(count, 8224)];
        while (true)
        {
          int cnt = Math.Min(count, Remainder);
          _stream.Read(buf, 0, cnt);
          ms.Write(buf, 0, cnt);
          count -= cnt;
          if ((count <= 0) || !readContinue)
            break;
          Read();
          if (Remainder == 0)
            break;
        }
        return ms.ToArray();
      }
    }

    /// <summary>
    /// The multi-byte readers go through ReadBytes, so a value may span two records, and
    /// BinaryReader decodes it as little-endian.
    /// </summary>
    internal Int16 ReadInt16()
    {
      using (var stream = new MemoryStream(ReadBytes(2)))
      using (var reader = new BinaryReader(stream))
        return reader.ReadInt16();
    }

    internal Int32 ReadInt32()
    {
      using (var stream = new MemoryStream(ReadBytes(4)))
      using (var reader = new BinaryReader(stream))
        return reader.ReadInt32();
    }

    internal UInt16 ReadUInt16()
    {
      using (var stream = new MemoryStream(ReadBytes(2)))
      using (var reader = new BinaryReader(stream))
        return reader.ReadUInt16();
    }

    internal UInt32 ReadUInt32()
    {
      using (var stream = new MemoryStream(ReadBytes(4)))
      using (var reader = new BinaryReader(stream))
        return reader.ReadUInt32();
    }

    internal double ReadDouble()
    {
      using (var stream = new MemoryStream(ReadBytes(8)))
      using (var reader = new BinaryReader(stream))
        return reader.ReadDouble();
    }

    internal Double ReadRK()
    {
      return ToRK(ReadInt32());
    }

    internal string ReadString()
    {
      return ReadString(null, false, -1);
    }

    internal string ReadString(bool byteLength)
    {
      return ReadString(null, true, -1);
    }

    internal string ReadString(int len)
    {
      return ReadString(null, false, len);
    }

    internal string ReadString(C1XLBook book)
    {
      return ReadString(book, false, -1);
    }

    internal ushort ReadIXFE()
    {
      return ReadUInt16();
    }

    /// <summary>
    /// A negative len means that a 1-byte or 2-byte length prefix is read first. In the option
    /// byte, bit 0 means 2 bytes per character, bit 3 adds a run count and bit 2 adds an extended
    /// data size. If the record ends before len characters, the next record is loaded and the rest
    /// is read by a recursive call, which reads that record's own option byte.
    /// </summary>
    private string ReadString(C1XLBook book, bool bytesNeeded, int len)
    {
      if (_size == 0)
        return string.Empty;
      if (len < 0)
      {
        len = bytesNeeded ? ReadByte() : ReadUInt16();
        if ((len == 0) && (Size == Position))
          return string.Empty;
      }
      byte option = ReadByte();
      bool unicode = (option & 0x1) != 0;
      bool extSt = (option & 0x4) != 0;
      int cRun;
      if ((option & 0x8) == 0)
      {
        cRun = 0;
      }
      else
      {
        cRun = ReadInt16();
      }

      int cbExtRst = extSt ? ReadInt32() : 0;

      var txt = ReadText(unicode, len);
      if (txt.Length < len)
      {
        Read();
        if (Remainder > 0)
          txt += ReadString(book, bytesNeeded, len - txt.Length);
      }

      // Formatting runs (4 bytes each) and extended string data are skipped, not kept.
      if (cRun > 0)
        ReadBytes(4 * cRun);
      if (cbExtRst > 0)
      {
        ReadBytes(cbExtRst);
      }

      return txt;
    }

    /// <summary>
    /// Does not cross records, so it can return fewer than len characters; ReadString deals with
    /// that case.
    /// </summary>
    internal string ReadText(bool unicode, int len)
    {
      int count = unicode ? 2 * len : len;
      var buffer = ReadBytes(count, false);
      if (!unicode)
        return _encoding.GetString(buffer);
      return System.Text.Encoding.Unicode.GetString(buffer);
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Bit 1 set means a 30-bit integer: 402 has bit 1 set, so 402 &gt;&gt; 2 = 100. Otherwise the
    /// masked value becomes the upper 32 bits of a double whose low 32 bits are zero. Bit 0 then
    /// divides by 100, so 403 gives 1.00.
    /// </summary>
    internal static Double ToRK(Int32 rk)
    {
      Double RK;
      if ((rk & 2) != 0)
        RK = rk >> 2;
      else
      {
        using (var stream = new MemoryStream())
        {
          var writer = new BinaryWriter(stream);
          writer.Write((Int32)0);
          writer.Write((Int32)(rk & 0xFFFFFFFC));
          stream.Position = 0;
          RK = new BinaryReader(stream).ReadDouble();
        }
      }
      if ((rk & 1) != 0)
        RK = RK / 100;

      return RK;
    }

    #endregion
  }
}
