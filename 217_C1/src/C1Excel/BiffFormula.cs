using System;

namespace C1.C1Excel
{
  #region BiffFormula internal class
  /// <summary>
  /// A formula record: cached result, option flags, token bytes and, when present, the bytes of a
  /// following shared or array record.
  /// </summary>
  internal class BiffFormula : IValue
  {
    #region Fields

    private byte[] _data = null;
    private byte[] _sharedData = null;
    internal object _owner;
    private FormulaFlags _options = 0;
    private readonly string _text;
    private object _value = null;
    private string _link = null;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructs an empty formula.
    /// </summary>
    /// <param name="owner">C1XLBook / XLSheet</param>
    internal BiffFormula(object owner)
    {
      _owner = owner;
    }

    /// <summary>
    /// Constructs a formula without any owner sheet.
    /// </summary>
    /// <param name="formula">The formula text.</param>
    internal BiffFormula(string formula)
    {
      _text = formula;
    }

    /// <summary>
    /// Constructs a new object from a binary data reader.
    /// </summary>
    /// <param name="owner">The owner XL object hosting the formula.</param>
    /// <param name="br">The BiffReader to be used for reading data.</param>
    internal BiffFormula(object owner, BiffReader br)
      : this(owner)
    {
      // The first 8 bytes hold the cached result: either a double, or a type byte plus a payload
      // with 0xFFFF in bytes 6-7.
      byte valueType = br.ReadByte();
      br.ReadByte(); // unused
      byte errorCode = br.ReadByte();
      br.ReadBytes(3);
      UInt16 val2 = br.ReadUInt16();
      if (val2 != 0xFFFF)
      {
        // When the marker is not 0xFFFF, all 8 bytes are a double, so the reader rewinds to the
        // start of the result and reads it again.
        br.Position = 6;
        _value = br.ReadDouble();
      }
      else
      {
        switch (valueType)
        {
          case 0x00: _value = ""; break; // String Value. Must be followed by a RECORD.code=STRING which contains the char string.
          // A boolean result is true for any nonzero payload byte.
          case 0x01: _value = errorCode != 0x00; break;
          case 0x02: _value = XLCell.GetErrorValue(errorCode); break;
          case 0x03: _value = null; break; //Empty String. There is no following STRING record.
        }
      }
      Options = (FormulaFlags)br.ReadInt16();
      br.ReadInt32(); // unused
      // Whatever is left in the record after the flags and the 4 unused bytes is the token data.
      int len = (int)(br.Size - br.Position);
      _data = br.ReadBytes(len);
      byte type = _data.Length > 0 ? _data[0] : (byte)0;
      byte data = _data.Length > 1 ? _data[1] : (byte)0;

      // A SHRFMLA or ARRAY record right after the formula belongs to it, so it is used here before
      // the caller reads on.
      var code = br.PeekCode();
      if (code == BiffCode.SHRFMLA || code == BiffCode.ARRAY)
      {
        br.Read();  // It get the Array record, read it into BiffReader stream
        len = (int)(br.Size - br.Position);
        _sharedData = br.ReadBytes(len);
      }

      // Text value is decoded in the next STRINGRESULT record.
      if ((val2 == 0xFFFF) && (valueType == 0x00))
      {
        // A string result has its text in the next record. If that record is not STRINGRESULT, it
        // is still used up and the value stays "".
        br.Read();
        // Normally, we don't need to check there is the STRING record.
        if (br.Code == BiffCode.STRINGRESULT)
          _value = br.ReadString();
      }
    }

    #endregion Constructor

    #region Public Properties

    /// <summary>
    /// Gets or sets the packed data with the formula tokens.
    /// </summary>
    internal byte[] Data
    {
      get
      {
        return _data == null ? null : (byte[])_data;
      }
      set
      {
        _data = value;
      }
    }

    /// <summary>
    /// Gets or sets the packed data with the shared formula tokens.
    /// </summary>
    internal byte[] SharedData
    {
      get
      {
        return _sharedData == null ? null : _sharedData;
      }
      set
      {
        _sharedData = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="FormulaFlags"/> of the formula.
    /// </summary>
    internal FormulaFlags Options
    {
      get { return _options; }
      set { _options = value; }
    }

    /// <summary>
    /// Gets or sets the formula value.
    /// </summary>
    public object Value
    {
      get
      {
        return _value;
      }
      set
      {
        _value = value;
      }
    }

    /// <summary>
    /// Gets or sets the URI for the formular value.
    /// </summary>
    public string Link
    {
      get
      {
        return _link;
      }
      set
      {
        _link = value;
      }
    }

    /// <summary>
    /// Gets the textual representation of the formula.
    /// </summary>
    public string Text
    {
      get
      {
        return GetText();
      }
    }

    /// <summary>
    /// Internal method returning the textual representation of the formula.
    /// </summary>
    internal string GetText()
    {
      // Formulas built from a book or a reader have no text and give an empty string, never null.
      if (_text == null)
        return string.Empty;
      else
        return _text;
    }

    internal bool IsShared
    {
      get
      {
        return false;
      }
    }

    internal bool IsArray
    {
      get
      {
        return false;
      }
    }

    internal bool IsTable
    {
      get
      {
        return false;
      }
    }

    internal bool IsMainTable
    {
      get
      {
        return false;
      }
    }

    internal bool IsParentShared
    {
      get
      {
        return false;
      }
    }

    #endregion

    #region Internal Properties

    internal C1XLBook Book
    {
      get
      {
        // The owner may be a book or a sheet. For a sheet the book comes from the sheet; any other
        // owner gives null.
        if (_owner is C1XLBook)
          return (C1XLBook)_owner;
        if (_owner is XLSheet)
          return ((XLSheet)_owner).Book;
        return null;
      }
      set
      {
        _owner = value;
      }
    }

    internal XLSheet Sheet
    {
      get
      {
        if (_owner is XLSheet)
          return (XLSheet)_owner;
        return null;
      }
      set
      {
        _owner = value;
      }
    }

    #endregion Public Properties

    #region Misc

    #region ICloneable Members

    /// <summary>
    /// Shallow copy: the token and shared byte arrays are the same arrays as in the source. The
    /// owner must be a sheet or a book, or resolve to a book, or ArgumentException is thrown.
    /// </summary>
    public BiffFormula Clone(object owner)
    {
      C1XLBook book = null;
      if (owner is XLSheet)
        book = ((XLSheet)owner).Book;
      else if (owner is C1XLBook)
        book = (C1XLBook)owner;
      if (book == null)
        throw new ArgumentException("owner");
      BiffFormula f = (BiffFormula)this.MemberwiseClone();
      f._owner = owner;
      return f;
    }

    #endregion

    #endregion

  }
  #endregion BiffFormula class
}
