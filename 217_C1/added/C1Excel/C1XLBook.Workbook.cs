// Written from the cell layer's callers: a whole .xls. The workbook globals (BOF, code page,
// window, date system (1900), fonts, number formats, XFs, the Normal style, one BOUNDSHEET per sheet,
// the shared strings, EOF) are followed by each sheet's substream, and the whole "Workbook"
// stream goes into a compound file. The style table _styles is the XF table: entries 0-14 are
// style XFs (0 the Normal style that cells without a style point at), the others cell XFs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace C1.C1Excel
{
  internal partial class C1XLBook
  {
    // Formats from 164 on are the book's own; 0 is "General".
    const int FirstCustomFormat = 164;

    /// <summary>
    /// Saves the book as an .xls file.
    /// </summary>
    public void Save(string fileName)
    {
      using (var fs = File.Create(fileName))
        Save(fs);
    }

    /// <summary>
    /// Saves the book as an .xls compound file into the stream.
    /// </summary>
    public void Save(Stream stream)
    {
      var workbook = new MemoryStream();
      var bw = new BiffWriter(workbook);
      int sstTotal = CollectStylesAndStrings();

      new BiffRecordBOF(StreamType.WORKBOOKGLOBALS).Save(bw);

      bw.Open(BiffCode.CODEPAGE);
      bw.Write((ushort)1200);   // UTF-16
      bw.Close();

      bw.Open(BiffCode.WINDOW1);
      bw.Write((short)0);       // left
      bw.Write((short)0);       // top
      bw.Write((short)0x3000);  // width
      bw.Write((short)0x2000);  // height
      bw.Write((ushort)0x0038); // horizontal and vertical scroll bars, sheet tabs
      bw.Write((ushort)0);      // active sheet
      bw.Write((ushort)0);      // first visible tab
      bw.Write((ushort)1);      // selected tabs
      bw.Write((ushort)600);    // tab bar width ratio
      bw.Close();

      // The cell records write dates as 1900-based serials, whatever the book was loaded with.
      bw.Open(BiffCode.DATEMODE);
      bw.Write((ushort)0);
      bw.Close();

      // Fonts: the default font four times (index 4 is never used, so the book's own fonts are
      // numbered from 5), then each distinct style font.
      var fonts = new List<Font>();
      var fontIndex = new Dictionary<XLStyle, int>();
      for (int i = 0; i < 4; i++)
        WriteFont(bw, null);
      foreach (var style in _styles)
      {
        if (style.Font == null) { fontIndex[style] = 0; continue; }
        int index = fonts.FindIndex(f => f.Name == style.Font.Name && f.SizeInPoints == style.Font.SizeInPoints && f.Style == style.Font.Style);
        if (index < 0)
        {
          index = fonts.Count;
          fonts.Add(style.Font);
          WriteFont(bw, style.Font);
        }
        fontIndex[style] = index + 5;
      }

      // Number formats other than "General".
      var formats = new List<string>();
      foreach (var style in _styles)
      {
        string format = style.Format;
        if (string.IsNullOrEmpty(format) || string.Compare(format, "General", true) == 0 || formats.Contains(format))
          continue;
        bw.Open(BiffCode.FORMAT);
        bw.Write((ushort)(FirstCustomFormat + formats.Count));
        bw.Write(format);
        bw.Close();
        formats.Add(format);
      }

      for (int i = 0; i < _styles.Count; i++)
      {
        var style = _styles[i];
        int format = formats.IndexOf(style.Format);
        WriteXF(bw, i < ReservedStyles - 1, fontIndex[style], format < 0 ? 0 : FirstCustomFormat + format, style.QuotePrefix);
      }
      new BiffRecordStyle(0x8000, 0, 0xFF).Save(bw);   // built-in "Normal" on XF 0

      // One BOUNDSHEET per sheet; the substream offsets are filled in once they are known.
      var offsetPositions = new long[_sheets.Count];
      for (int i = 0; i < _sheets.Count; i++)
      {
        offsetPositions[i] = workbook.Position + 4;
        bw.Open(BiffCode.BOUNDSHEET);
        bw.Write(0);
        bw.Write((byte)0);      // visible
        bw.Write((byte)0);      // worksheet
        bw.WriteShortString(GetSheetName(i));
        bw.Close();
      }

      bw.Open(BiffCode.SST);
      bw.Write(sstTotal);
      bw.Write(_sst.Count);
      foreach (var text in _sst)
        bw.Write(text);
      bw.Close();

      bw.Open(BiffCode.EOF);
      bw.Close();

      for (int i = 0; i < _sheets.Count; i++)
      {
        long offset = workbook.Position;
        workbook.Position = offsetPositions[i];
        workbook.Write(BitConverter.GetBytes((int)offset), 0, 4);
        workbook.Position = offset;
        _sheets[i].Save(bw);
      }

      CompoundFile.Write(stream, "Workbook", workbook.ToArray());
    }

    /// <summary>
    /// Tab name of the sheet at the index: its Name, else "Sheet" and its number.
    /// </summary>
    internal string GetSheetName(int index)
    {
      string name = _sheets[index].Name;
      return string.IsNullOrEmpty(name) ? "Sheet" + (index + 1) : name;
    }

    /// <summary>
    /// Puts every style the sheets use into the style table and every cell text into the shared
    /// string table, before the globals that list them are written. Returns how many cells hold
    /// a shared string.
    /// </summary>
    int CollectStylesAndStrings()
    {
      int total = 0;
      foreach (var sheet in _sheets)
      {
        foreach (var column in sheet.Columns)
          GetStyleIndex(column.Style);
        foreach (var row in sheet.Rows)
        {
          GetStyleIndex(row.Style);
          foreach (var cell in row._cells)
          {
            if (cell == null)
              continue;
            GetStyleIndex(cell.Style);
            var text = cell.Value as string;
            // Formula results and empty texts are not shared strings.
            if (string.IsNullOrEmpty(text) || cell._formula != null)
              continue;
            if (!_sst.Contains(text))
              _sst.Add(text);
            total++;
          }
        }
      }
      return total;
    }

    static void WriteFont(BiffWriter bw, Font font)
    {
      bool bold = font != null && font.Bold;
      bw.Open(BiffCode.FONT);
      bw.Write((ushort)Math.Round((font != null ? font.SizeInPoints : 10f) * 20));
      bw.Write((ushort)((font != null && font.Italic ? 0x02 : 0) | (font != null && font.Strikeout ? 0x08 : 0)));
      bw.Write((ushort)0x7FFF);           // automatic colour
      bw.Write((ushort)(bold ? 700 : 400));
      bw.Write((ushort)0);                // no super- or subscript
      bw.Write((byte)(font != null && font.Underline ? 1 : 0));
      bw.Write((byte)0);                  // family
      bw.Write((byte)0);                  // character set
      bw.Write((byte)0);
      bw.WriteShortString(font != null ? font.Name : "Arial");
      bw.Close();
    }

    /// <summary>
    /// Writes an XF: a style XF, or a cell XF whose parent is the Normal style.
    /// </summary>
    static void WriteXF(BiffWriter bw, bool styleXF, int font, int format, bool quotePrefix)
    {
      bw.Open(BiffCode.XF);
      bw.Write((ushort)font);
      bw.Write((ushort)format);
      // Locked; a style XF has no parent (0xFFF), a cell XF has the Normal style XF 0.
      ushort flags = (ushort)(styleXF ? 0xFFF5 : 0x0001);
      if (quotePrefix) flags |= 0x0008;
      bw.Write(flags);
      bw.Write((byte)0x20);               // general, bottom aligned
      bw.Write((byte)0);                  // no rotation
      bw.Write((byte)0);                  // no indent
      // A cell XF uses its own number format and font instead of the style's.
      bw.Write((byte)(styleXF ? 0 : (format != 0 ? 0x04 : 0) | (font != 0 ? 0x08 : 0)));
      bw.Write(0);                        // no borders
      bw.Write(0);
      bw.Write((ushort)0x20C0);           // automatic pattern colours
      bw.Close();
    }
  }
}
