namespace C1.C1Excel
{
  /// <summary>
  /// BIFF record for Begin Of File.
  /// </summary>
  /// <remarks>An Excel file consists of several substreams. The FIRST substream is the "Excel stream", 
  /// which refers to the whole specific Excel file. This stream carries the mandatory types
  /// "Workbook Globals" and "Worksheet, Diagram Sheet, Macro Sheet and optionally the decoration
  /// types "User Interface". If the file is used to hold an array function the BIFF file will contain 
  /// one substream with the "Array macro type".
  ///</remarks>
  internal class BiffRecordBOF
  {
    //Version (0x0600) determines the BIFF 8 version. The following documentation applies to BIFF 8 files only.
    private short _version;

    //Internal file code. (WORKBOOKGLOBALS = 0x0005 / WORKSHEET = 0x0010, WORKSPACE_FILE = 0x0100 , VB_MODULE = 0x1002, MACROSHEET = 0x0040)
    private short _dt;

    //Build Identifier: It shall match for all files saved within one instance of Microsoft Excel
    // The subject of this data element is Microsoft Excel; therefore, the value is tested only after verification of the content of the dt field. Unless it is the file type workspace, in which case this value is undefined.
    // The currently supported value identifies Microsoft Excel.
    private short _rupBuild = 0;

    //Build Year. The subject of this data element is Microsoft Excel, therefore the value is tested only after verification of the content of the dt field.
    // The currently supported values identify Microsoft Excel version 8 (1997) and Microsoft Excel version 9 (1998).
    private short _rupYear = 0;

    //History Flags: the only one bit is used determines if edit history is to be saved in OBJ records within the file.
    private uint _bfh;

    // Lowest Excel version that can read all records in this file: LOTUS123 = 0xA248, BIFF7 = 0x51, BIFF8 = 0x106
    private uint _sfo;

    #region Public Constructor

    internal BiffRecordBOF(StreamType streamType)
    {
      // BIFF8, version 0x600, and the lowest version field 0x106. Build, year and flag values are
      // written as constants.
      _version = 0x600;
      _dt = (short)streamType;
      _rupBuild = 3515;
      _rupYear = 1996;
      _bfh = 0x40C1;
      _sfo = 0x106;
    }
    internal BiffRecordBOF(BiffReader br)
    {
      _version = br.ReadInt16();
      _dt = br.ReadInt16();
      // Build fields are read when the record has at least 4 bytes, history and version fields
      // when it has at least 16. Otherwise they keep their defaults of 0.
      if (br._size >= 4)
      {
        _rupBuild = br.ReadInt16();
        _rupYear = br.ReadInt16();
      }
      // Fields missing from short records stay 0 and are written back as 0 by Save.
      if (br._size >= 16)
      {
        _bfh = br.ReadUInt32();
        _sfo = br.ReadUInt32();
      }
    }

    #endregion

    #region Public Methods

    internal void Save(BiffWriter bw)
    {
      bw.Open(BiffCode.BOF);
      bw.Write(_version);
      bw.Write(_dt);
      bw.Write(_rupBuild);
      bw.Write(_rupYear);
      bw.Write(_bfh);
      bw.Write(_sfo);
      bw.Close();
    }

    #endregion

    #region Public Properties

    internal StreamType StreamType
    {
      get { return (StreamType)_dt; }
    }

    /// <summary>
    /// Only version 0x600 counts as BIFF8. Any other version makes this false.
    /// </summary>
    internal bool IsExcel97
    {
      get { return _version == 0x600; }
    }

    #endregion Public Properties

  }
}
