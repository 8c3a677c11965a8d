// Written from the callers of the whole .xls (C1XLBook.Workbook.cs): the book's colour palette. Cell XFs and fonts
// name colours by palette index; the colours the styles use (text, fill, borders) take the palette's entries 8-63 in
// turn, and the PALETTE record of the workbook globals holds them. A colour past the 56 entries takes the entry of
// the nearest colour.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.C1Excel
{
  internal class XLPalette
  {
    // The automatic (window text) colour of a font.
    internal const int Automatic = 0x7FFF;
    const int FirstIndex = 8;
    const int Size = 56;

    private List<Color> _colors = new List<Color>();

    /// <summary>
    /// The palette of the colours <paramref name="styles"/> use.
    /// </summary>
    public XLPalette(IEnumerable<XLStyle> styles)
    {
      foreach (var style in styles)
      {
        Use(style.ForeColor);
        Use(style.BackColor);
        if (style.BorderLeft != XLLineStyleEnum.None) Use(BorderColor(style.BorderColorLeft));
        if (style.BorderRight != XLLineStyleEnum.None) Use(BorderColor(style.BorderColorRight));
        if (style.BorderTop != XLLineStyleEnum.None) Use(BorderColor(style.BorderColorTop));
        if (style.BorderBottom != XLLineStyleEnum.None) Use(BorderColor(style.BorderColorBottom));
      }
    }

    static Color BorderColor(Color color)
    {
      return color.A == 0 ? Color.Black : color;
    }

    void Use(Color color)
    {
      if (color.A == 0 || _colors.Count >= Size)
        return;
      Color opaque = Color.FromArgb(color.R, color.G, color.B);
      if (!_colors.Contains(opaque))
        _colors.Add(opaque);
    }

    /// <summary>
    /// The palette index of <paramref name="color"/>: its own entry or the nearest one; Automatic for a transparent colour.
    /// </summary>
    public int GetIndex(Color color)
    {
      if (color.A == 0)
        return Automatic;
      int nearest = 0;
      int distance = int.MaxValue;
      for (int i = 0; i < _colors.Count; i++)
      {
        Color c = _colors[i];
        int d = (c.R - color.R) * (c.R - color.R) + (c.G - color.G) * (c.G - color.G) + (c.B - color.B) * (c.B - color.B);
        if (d < distance)
        {
          distance = d;
          nearest = i;
        }
      }
      return FirstIndex + nearest;
    }

    /// <summary>
    /// Writes the PALETTE record (all 56 entries, the unused ones black) when the styles use a colour.
    /// </summary>
    public void Save(BiffWriter bw)
    {
      if (_colors.Count == 0)
        return;
      bw.Open(BiffCode.PALETTE);
      bw.Write((ushort)Size);
      for (int i = 0; i < Size; i++)
      {
        Color c = i < _colors.Count ? _colors[i] : Color.Black;
        bw.Write(c.R);
        bw.Write(c.G);
        bw.Write(c.B);
        bw.Write((byte)0);
      }
      bw.Close();
    }
  }
}
