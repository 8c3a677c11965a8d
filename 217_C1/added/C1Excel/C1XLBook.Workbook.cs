// Written from the cell layer's callers: a whole .xls. The workbook globals (BOF, code page,
// window, date system (1900), fonts, number formats, XFs, the Normal style, the colour palette, one
// BOUNDSHEET per sheet, the pictures' drawing group, the shared strings, EOF) are followed by each
// sheet's substream, and the whole "Workbook" stream goes into a compound file (with the summary
// information when the book has an author). The style table _styles is the XF table: entries 0-14
// are style XFs (0 the Normal style that cells without a style point at), the others cell XFs.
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
      var palette = new XLPalette(_styles);
      var fonts = new List<XLStyle>();
      var fontIndex = new Dictionary<XLStyle, int>();
      for (int i = 0; i < 4; i++)
        WriteFont(bw, null, XLPalette.Automatic);
      foreach (var style in _styles)
      {
        // A coloured text without a font of its own has the default font in that colour.
        if (style.Font == null && style.ForeColor.A == 0) { fontIndex[style] = 0; continue; }
        int index = fonts.FindIndex(f => SameFont(f.Font, style.Font) && f.ForeColor.ToArgb() == style.ForeColor.ToArgb());
        if (index < 0)
        {
          index = fonts.Count;
          fonts.Add(style);
          WriteFont(bw, style.Font, palette.GetIndex(style.ForeColor));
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
        WriteXF(bw, i < ReservedStyles - 1, fontIndex[style], format < 0 ? 0 : FirstCustomFormat + format, style, palette);
      }
      new BiffRecordStyle(0x8000, 0, 0xFF).Save(bw);   // built-in "Normal" on XF 0
      palette.Save(bw);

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

      XLDrawing.SaveGroup(bw, this);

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

      var streams = new List<KeyValuePair<string, byte[]>>();
      streams.Add(new KeyValuePair<string, byte[]>("Workbook", workbook.ToArray()));
      if (!string.IsNullOrEmpty(_author))
        streams.Add(new KeyValuePair<string, byte[]>("\u0005SummaryInformation", GetSummaryInformation(_author)));
      CompoundFile.Write(stream, streams);
    }

    // The format id of the summary information property set.
    static readonly Guid SummaryInformationId = new Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9");

    /// <summary>
    /// The summary information property set stream ([MS-OLEPS]) holding the author: its header with the one set's
    /// format id and offset, then the set: its size, the code page (1252) and the author (an 8-bit string).
    /// </summary>
    static byte[] GetSummaryInformation(string author)
    {
      // The string with its terminating zero, padded to 4 bytes.
      byte[] bytes = System.Text.Encoding.GetEncoding(1252).GetBytes(author);
      int length = bytes.Length + 1;
      var text = new byte[(length + 3) / 4 * 4];
      Array.Copy(bytes, text, bytes.Length);
      var set = new MemoryStream();
      var sw = new BinaryWriter(set);
      const int properties = 2;
      int codePageOffset = 8 + properties * 8;
      int authorOffset = codePageOffset + 8;
      sw.Write(authorOffset + 8 + text.Length); // size of the set
      sw.Write(properties);
      sw.Write(1);                              // code page
      sw.Write(codePageOffset);
      sw.Write(4);                              // author
      sw.Write(authorOffset);
      sw.Write((ushort)0x0002);                 // VT_I2
      sw.Write((ushort)0);
      sw.Write((short)1252);
      sw.Write((ushort)0);
      sw.Write((ushort)0x001E);                 // VT_LPSTR
      sw.Write((ushort)0);
      sw.Write(length);
      sw.Write(text);
      sw.Flush();

      var ms = new MemoryStream();
      var bw = new BinaryWriter(ms);
      bw.Write((ushort)0xFFFE);                 // byte order
      bw.Write((ushort)0);                      // version
      bw.Write(0x00020006);                     // system: Windows
      bw.Write(new byte[16]);                   // class id
      bw.Write(1);                              // one property set
      bw.Write(SummaryInformationId.ToByteArray());
      bw.Write(48);                             // its offset
      bw.Write(set.ToArray());
      bw.Flush();
      return ms.ToArray();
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

    static bool SameFont(Font a, Font b)
    {
      if (a == null || b == null)
        return a == b;
      return a.Name == b.Name && a.SizeInPoints == b.SizeInPoints && a.Style == b.Style;
    }

    static void WriteFont(BiffWriter bw, Font font, int color)
    {
      bool bold = font != null && font.Bold;
      bw.Open(BiffCode.FONT);
      bw.Write((ushort)Math.Round((font != null ? font.SizeInPoints : 10f) * 20));
      bw.Write((ushort)((font != null && font.Italic ? 0x02 : 0) | (font != null && font.Strikeout ? 0x08 : 0)));
      bw.Write((ushort)color);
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
    static void WriteXF(BiffWriter bw, bool styleXF, int font, int format, XLStyle style, XLPalette palette)
    {
      bw.Open(BiffCode.XF);
      bw.Write((ushort)font);
      bw.Write((ushort)format);
      // Locked; a style XF has no parent (0xFFF), a cell XF has the Normal style XF 0.
      ushort flags = (ushort)(styleXF ? 0xFFF5 : 0x0001);
      if (style.QuotePrefix) flags |= 0x0008;
      bw.Write(flags);
      // Horizontal alignment (general where undefined), wrapping, vertical alignment (bottom where undefined).
      int alignHorz = style.AlignHorz == XLAlignHorzEnum.Undefined ? 0 : (int)style.AlignHorz & 0x07;
      int alignVert = style.AlignVert == XLAlignVertEnum.Undefined ? 2 : (int)style.AlignVert & 0x07;
      bool aligned = alignHorz != 0 || alignVert != 2 || style.WordWrap || style.Rotation != 0;
      bw.Write((byte)(alignHorz | (style.WordWrap ? 0x08 : 0) | (alignVert << 4)));
      bw.Write((byte)(style.Rotation >= 0 && style.Rotation <= 180 || style.Rotation == 255 ? style.Rotation : 0));
      bw.Write((byte)0);                  // no indent
      bool bordered = style.BorderLeft != XLLineStyleEnum.None || style.BorderRight != XLLineStyleEnum.None ||
        style.BorderTop != XLLineStyleEnum.None || style.BorderBottom != XLLineStyleEnum.None;
      bool filled = style.BackColor.A != 0;
      // A cell XF uses its own number format, font, alignment, borders and fill instead of the style's.
      bw.Write((byte)(styleXF ? 0 : (format != 0 ? 0x04 : 0) | (font != 0 ? 0x08 : 0) | (aligned ? 0x10 : 0) |
        (bordered ? 0x20 : 0) | (filled ? 0x40 : 0)));
      // Border line styles (4 bits each: left, right, top, bottom), then the left and right border colours.
      bw.Write((int)style.BorderLeft | (int)style.BorderRight << 4 | (int)style.BorderTop << 8 | (int)style.BorderBottom << 12 |
        BorderColor(palette, style.BorderLeft, style.BorderColorLeft) << 16 | BorderColor(palette, style.BorderRight, style.BorderColorRight) << 23);
      // The top and bottom border colours, then the fill pattern (solid where filled).
      bw.Write(BorderColor(palette, style.BorderTop, style.BorderColorTop) | BorderColor(palette, style.BorderBottom, style.BorderColorBottom) << 7 |
        (filled ? 1 << 26 : 0));
      // Pattern colours: the fill colour in front, the automatic colour behind.
      bw.Write((ushort)((filled ? palette.GetIndex(style.BackColor) : 0x40) | 0x41 << 7));
      bw.Close();
    }

    /// <summary>
    /// The palette index of a border's colour: 0 where there is no border, black where it has no colour.
    /// </summary>
    static int BorderColor(XLPalette palette, XLLineStyleEnum line, Color color)
    {
      if (line == XLLineStyleEnum.None)
        return 0;
      return palette.GetIndex(color.A == 0 ? Color.Black : color);
    }
  }
}
