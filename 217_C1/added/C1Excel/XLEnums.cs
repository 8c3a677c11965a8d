// Written from the callers of the XLS export of the print documents (062's XlsMetaBook): the alignments and border
// line styles of a cell style. The values are the XF record's own codes (XlsMetaBook casts 7, the XF record's
// distributed alignment, for justified text); Undefined leaves the default.
namespace C1.C1Excel
{
  /// <summary>
  /// Horizontal alignment of a cell's content.
  /// </summary>
  internal enum XLAlignHorzEnum
  {
    General = 0,
    Left = 1,
    Center = 2,
    Right = 3,
    Undefined = 0xFF,
  }

  /// <summary>
  /// Vertical alignment of a cell's content.
  /// </summary>
  internal enum XLAlignVertEnum
  {
    Top = 0,
    Center = 1,
    Bottom = 2,
    Undefined = 0xFF,
  }

  /// <summary>
  /// Line style of a cell border.
  /// </summary>
  internal enum XLLineStyleEnum
  {
    None = 0,
    Thin = 1,
    Medium = 2,
    Thick = 5,
  }
}
