// Written from the cell layer's callers: reads a whole .xls back. The globals give the date
// system, fonts, number formats, the XF table (into _styles, in file order, as the cell records
// index it), the shared strings and the sheets, whose substreams XLSheet.Load then reads.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace C1.C1Excel
{
  internal partial class C1XLBook
  {
    // Number formats every book has without a FORMAT record (the en-US forms).
    static readonly Dictionary<int, string> BuiltInFormats = new Dictionary<int, string>
    {
      { 1, "0" }, { 2, "0.00" }, { 3, "#,##0" }, { 4, "#,##0.00" }, { 9, "0%" }, { 10, "0.00%" },
      { 11, "0.00E+00" }, { 12, "# ?/?" }, { 13, "# ??/??" }, { 14, "m/d/yyyy" }, { 15, "d-mmm-yy" },
      { 16, "d-mmm" }, { 17, "mmm-yy" }, { 18, "h:mm AM/PM" }, { 19, "h:mm:ss AM/PM" }, { 20, "h:mm" },
      { 21, "h:mm:ss" }, { 22, "m/d/yyyy h:mm" }, { 37, "#,##0_);(#,##0)" }, { 38, "#,##0_);[Red](#,##0)" },
      { 39, "#,##0.00_);(#,##0.00)" }, { 40, "#,##0.00_);[Red](#,##0.00)" }, { 45, "mm:ss" },
      { 46, "[h]:mm:ss" }, { 47, "mm:ss.0" }, { 48, "##0.0E+0" }, { 49, "@" },
    };

    /// <summary>
    /// Loads an .xls file, replacing the book's sheets, styles and strings.
    /// </summary>
    public void Load(string fileName)
    {
      using (var fs = File.OpenRead(fileName))
        Load(fs);
    }

    /// <summary>
    /// Loads an .xls compound file from the stream.
    /// </summary>
    public void Load(Stream stream)
    {
      byte[] workbook = CompoundFile.Read(stream, "Workbook", "Book");
      if (workbook == null)
        throw new InvalidDataException("The file holds no workbook stream.");
      var ms = new MemoryStream(workbook);
      var br = new BiffReader(ms, ms.Length);
      br.Read();
      if (br.Code != BiffCode.BOF || new BiffRecordBOF(br).StreamType != StreamType.WORKBOOKGLOBALS)
        throw new InvalidDataException("No workbook globals substream.");

      _sheets.Clear();
      _styles.Clear();
      _sst.Clear();
      _use1904DateSystem = false;
      var fonts = new List<Font>();
      var formats = new Dictionary<int, string>(BuiltInFormats);
      var sheetOffsets = new List<int>();
      var sheetNames = new List<string>();

      for (br.Read(); br.Code != BiffCode.EOF && br.Size >= 0; br.Read())
      {
        switch (br.Code)
        {
          case BiffCode.DATEMODE:
            _use1904DateSystem = br.ReadUInt16() != 0;
            break;
          case BiffCode.FONT:
            fonts.Add(ReadFont(br));
            // Font index 4 is never used: the fifth record is font 5.
            if (fonts.Count == 4)
              fonts.Add(null);
            break;
          case BiffCode.FORMAT:
            int ifmt = br.ReadUInt16();
            formats[ifmt] = br.ReadString();
            break;
          case BiffCode.XF:
            int ifnt = br.ReadUInt16();
            int format = br.ReadUInt16();
            ushort flags = br.ReadUInt16();
            string formatText;
            _styles.Add(new XLStyle(this)
            {
              Font = ifnt > 0 && ifnt < fonts.Count ? fonts[ifnt] : null,
              Format = formats.TryGetValue(format, out formatText) ? formatText : null,
              QuotePrefix = (flags & 0x0008) != 0,
            });
            break;
          case BiffCode.BOUNDSHEET:
            int offset = br.ReadInt32();
            br.ReadByte();                  // visibility
            byte type = br.ReadByte();
            string name = br.ReadString(true);
            // Only worksheets hold cells; charts and macro sheets are left out.
            if (type == 0)
            {
              sheetOffsets.Add(offset);
              sheetNames.Add(name);
            }
            break;
          case BiffCode.SST:
            br.ReadInt32();                 // cells that use a shared string
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
              _sst.Add(br.ReadString());
            break;
        }
      }
      // A short XF table is filled up to the reserved entries, so new styles become cell XFs.
      while (_styles.Count < ReservedStyles)
        _styles.Add(new XLStyle(this));

      for (int i = 0; i < sheetOffsets.Count; i++)
      {
        var sheet = new XLSheet(this) { Name = sheetNames[i] };
        _sheets.Add(sheet);
        ms.Position = sheetOffsets[i];
        sheet.Load(new BiffReader(ms, ms.Length));
      }
    }

    static Font ReadFont(BiffReader br)
    {
      float size = br.ReadUInt16() / 20f;
      ushort attributes = br.ReadUInt16();
      br.ReadUInt16();                      // colour
      ushort weight = br.ReadUInt16();
      br.ReadUInt16();                      // super- or subscript
      byte underline = br.ReadByte();
      br.ReadBytes(3);                      // family, character set, reserved
      string name = br.ReadString(true);
      var style = FontStyle.Regular;
      if (weight >= 700) style |= FontStyle.Bold;
      if ((attributes & 0x02) != 0) style |= FontStyle.Italic;
      if ((attributes & 0x08) != 0) style |= FontStyle.Strikeout;
      if (underline != 0) style |= FontStyle.Underline;
      return new Font(name, size > 0 ? size : 10f, style);
    }
  }
}
