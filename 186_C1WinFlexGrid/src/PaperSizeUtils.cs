using System.Drawing.Printing;
using GrapeCity.Documents.Excel;

namespace C1.Win.FlexGrid
{
  static class PaperSizeUtils
  {
    public static GrapeCity.Documents.Excel.PaperSize PaperKindDotNetToXL(PaperKind kind)
    {
      // Excel paper sizes use the same numbering as .NET paper kinds,
      // except for the unused values 48 and 49; anything else is a user size
      int value = (int)kind;
      // Any value outside these ranges, including 0 and custom kinds, is mapped to PaperUser.
      if ((value >= 1 && value <= 47) || (value >= 50 && value <= 118))
        return (GrapeCity.Documents.Excel.PaperSize)value;
      return GrapeCity.Documents.Excel.PaperSize.PaperUser;
    }
  }
}
