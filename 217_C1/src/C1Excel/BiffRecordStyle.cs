namespace C1.C1Excel
{
  /// <summary>
  /// Represents the Excel style structure.
  /// </summary>
  /// <remarks>Reference:http://sc.openoffice.org/excelfileformat.pdf </remarks>
  internal class BiffRecordStyle
  {
    //An unsigned integer specifies the index to cell format XF record. Only the lower 12 bit are used here
    internal ushort _ixfe = 0;

    //If fBuiltIn has value 0000H (user style) istyBuiltIn has no meaning
    internal byte _istyBuiltIn = 0;

    //If istyBuiltIn has value 0 = Normal – no outlining (PARENT record bFormat = 1)
    internal byte _iLevel = 0;

    #region Constructors

    /// <summary>
    /// Reads the XF index as 16 bits, then the built-in style id and the outline level as one byte
    /// each.
    /// </summary>
    internal BiffRecordStyle(BiffReader br)
    {
      _ixfe = br.ReadIXFE();
      _istyBuiltIn = br.ReadByte();
      _iLevel = br.ReadByte();
    }

    /// <summary>
    /// Values are cut to the field widths: the XF index to 16 bits, the style id and level to one
    /// byte each.
    /// </summary>
    internal BiffRecordStyle(uint ixfe, int isstyBuiltIn, int iLevel)
    {
      _ixfe = (ushort)ixfe;
      _istyBuiltIn = (byte)isstyBuiltIn;
      _iLevel = (byte)iLevel;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Writes 4 bytes in the order they are read: XF index, style id, outline level.
    /// </summary>
    internal void Save(BiffWriter bw)
    {
      bw.Open(BiffCode.STYLE);
      bw.Write(_ixfe);
      bw.Write(_istyBuiltIn);
      bw.Write(_iLevel);
      bw.Close();
    }

    #endregion
  }

}
