// Written from the callers in this folder (no file of the tree holds these types): BIFF8 record
// codes, BOF substream types, FORMULA option bits and the progress delegate.
namespace C1.C1Excel
{
  /// <summary>
  /// BIFF8 record identifiers.
  /// </summary>
  internal enum BiffCode : ushort
  {
    FORMULA = 0x0006,
    EOF = 0x000A,
    DATEMODE = 0x0022,
    FONT = 0x0031,
    CONTINUE = 0x003C,
    WINDOW1 = 0x003D,
    CODEPAGE = 0x0042,
    OBJ = 0x005D,
    COLINFO = 0x007D,
    BOUNDSHEET = 0x0085,
    PALETTE = 0x0092,
    MULRK = 0x00BD,
    MULBLANK = 0x00BE,
    XF = 0x00E0,
    MERGECELLS = 0x00E5,
    MSODRAWINGGROUP = 0x00EB,
    MSODRAWING = 0x00EC,
    SST = 0x00FC,
    LABELSST = 0x00FD,
    HLINK = 0x01B8,
    DIMENSIONS = 0x0200,
    BLANK = 0x0201,
    NUMBER = 0x0203,
    LABEL = 0x0204,
    BOOLERR = 0x0205,
    STRINGRESULT = 0x0207,
    ROW = 0x0208,
    ARRAY = 0x0221,
    WINDOW2 = 0x023E,
    RK = 0x027E,
    STYLE = 0x0293,
    FORMAT = 0x041E,
    SHRFMLA = 0x04BC,
    BOF = 0x0809,
  }

  /// <summary>
  /// Substream type of a BOF record.
  /// </summary>
  internal enum StreamType : short
  {
    WORKBOOKGLOBALS = 0x0005,
    WORKSHEET = 0x0010,
  }

  /// <summary>
  /// Option bits of a FORMULA record.
  /// </summary>
  [System.Flags]
  internal enum FormulaFlags : ushort
  {
    RecalcAlways = 0x0001,
  }

  /// <summary>
  /// How formulas of a book are calculated.
  /// </summary>
  internal enum CalculationMode
  {
    Manual = 0,
    Auto = 1,
  }

  internal delegate void BiffProgressEventHandler(object sender, BiffProgressEventArgs e);
}
