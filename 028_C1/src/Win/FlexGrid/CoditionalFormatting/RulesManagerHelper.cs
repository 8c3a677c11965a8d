using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.FlexGrid;

namespace C1.Win.FlexGrid.CoditionalFormatting
{
  /// <summary>
  /// Links conditional-formatting rules to the grid: field names, cell values, which cells may be
  /// formatted, and owner-draw of formatted cells.
  /// </summary>
  internal class RulesManagerHelper
  {
    GridModel _grid;

    public RulesManagerHelper(GridModel grid)
    {
      _grid = grid;
    }

    public IEnumerable<string> GetFieldNames()
    {
      if (_grid == null)
        return null;
      // Math.Min(0, Fixed) is 0 whenever Fixed is not negative, so fixed columns are included in
      // the list; only unnamed columns are left out.
      int start = Math.Min(0, _grid._cols.Fixed);
      List<string> list = new List<string>();
      for (int i = start; i < _grid._cols.Count; i++)
      {
        string name = _grid._cols[i].Name;
        if (!string.IsNullOrEmpty(name))
          list.Add(name);
      }

      return list;
    }
    public object GetValue(int row, string col)
    {
      int c = _grid._cols.IndexOf(col);
      if (c < 0)
        return null;
      // Values are never given for fixed cells, so rules don't evaluate headers.
      if (_grid.IsCellFixed(row, c))
        return null;
      return _grid.GetData(row, c);
    }

    public bool IsAllowFormatting(int row, int col)
    {
      if (row < 0 || row >= _grid._rows.Count)
        return false;
      var r = _grid._rows[row];
      // Footer and group node rows are never formatted, besides fixed cells and out-of-range rows.
      return !_grid.IsCellFixed(row, col) && !r.IsFooter && !r.IsNode;
    }

    #region cell rendering
    /// <summary>
    /// Returns the pixel width the rule's icon takes once scaled into the content rectangle, or 0
    /// when there is no icon or the rectangle is empty.
    /// </summary>
    internal int GetFormatIconWidth(ItemFormattingEventArgs e, Style style, Rectangle contentRect)
    {
      Image img = e.Style?.Icon;
      if (img != null && contentRect.Width > 0 && contentRect.Height > 0)
      {
        var alignment = GetStringFormat(style, e.Style, null, false).LineAlignment;
        Rectangle dstR, srcR;
        GetImageRect(img, contentRect, alignment, out dstR, out srcR);
        return dstR.Width;
      }
      return 0;
    }
    /// <summary>
    /// Draws a formatted cell in layers: background, border, histogram, icon, then content, each
    /// inside the rectangle left by the one before.
    /// </summary>
    internal void RenderStyle(OwnerDrawCellEventArgs ode, ItemFormattingEventArgs e)
    {
      if (e.Style == null)
        return;
      IItemStyle s = e.Style;
      Style sd = ode.StyleDisplay;
      // When the display style is named "Highlight", the grid's own background and highlight
      // colours are kept.
      bool highlight = sd.GetName() == "Highlight";

      Rectangle r = ode.Bounds;
      this.DrawBackground(ode, r, s.BackColor, highlight);

      Margins m = (Margins)sd.GetAttribute("Margins");
      r = StyleContext.InnerRect(r, m, this._grid.View.Rtl);
      // Nothing is drawn past the background once the margins leave no room, and Handled stays
      // false.
      if (r.Width <= 0 || r.Height <= 0)
        return;
      this.DrawBorder(ode, r, s.BorderColor);

      // Border, padding and the histogram are applied in this order so the histogram and text sit
      // inside the border, not over it.
      r = ((Border)sd.GetAttribute("Border")).InnerRect(r, this._grid.View.Rtl);

      m = (Margins)sd.GetAttribute("Padding");
      r = StyleContext.InnerRect(r, m, this._grid.View.Rtl);

      this.DrawHistogram(ode, s, r);
      // DrawIcon narrows r by the icon width, so the content is laid out beside the icon instead
      // of under it.
      this.DrawIcon(ode, s, ref r);
      this.DrawContent(ode, sd, s, r, highlight);

      // Handled tells the grid that the cell is fully drawn, so it skips its own default drawing.
      ode.Handled = true;
    }

    private void DrawBackground(OwnerDrawCellEventArgs ode, Rectangle rect, Color color, bool isHighlighted)
    {
      // use the default drawing if no color is defined or the cell or all cells in the same column is highlighted
      if (color.IsEmpty || isHighlighted || !string.IsNullOrEmpty(ode.Search) && ode.StartSearchIndex > -1)
      {
        ode.DrawCell(DrawCellFlags.Background);
      }
      else
      {
        using (Brush brush = new SolidBrush(color))
        {
          ode.Graphics.FillRectangle(brush, rect);
        }
      }
    }

    private void DrawBorder(OwnerDrawCellEventArgs ode, Rectangle rect, Color color)
    {
      if (!color.IsEmpty)
      {
        Rectangle rectDraw = rect;
        // The rectangle moves up and left by one pixel so the border lines up with the grid lines;
        // at the 0 edge it cannot move back.
        if (rectDraw.X > 0)
          rectDraw.X -= 1;
        if (rectDraw.Y > 0)
          rectDraw.Y -= 1;
        using (Pen pen = new Pen(color))
        {
          ode.Graphics.DrawRectangle(pen, rectDraw);
        }
      }
      else
      {
        ode.DrawCell(DrawCellFlags.Border);
      }
    }

    private void DrawHistogram(OwnerDrawCellEventArgs ode, IItemStyle style, Rectangle rect)
    {
      // The histogram image is made for this rectangle on each draw and disposed right after it is
      // drawn.
      Image img = style.GetHistogramImage(rect);
      if (img != null)
      {
        ode.Graphics.DrawImage(img, rect);
        img.Dispose();
      }
    }

    private void DrawIcon(OwnerDrawCellEventArgs ode, IItemStyle style, ref Rectangle rect)
    {
      Image img = style.Icon;
      if (img != null)
      {
        Style sd = ode.StyleDisplay;
        Rectangle dstR, srcR;
        var format = GetStringFormat(sd, style, ode.Text, false);
        StringAlignment a = format.LineAlignment;
        GetImageRect(img, rect, a, out dstR, out srcR);
        if (this._grid.View.Rtl)
          dstR.X = rect.Right - dstR.Width;
        ode.Graphics.DrawImage(img, dstR, srcR, GraphicsUnit.Pixel);
        // The icon's width is taken from the text area; in RTL the icon sits at the right and only
        // the width shrinks, otherwise X also moves past it.
        rect.Width -= dstR.Width;
        if (!this._grid.View.Rtl)
          rect.X += dstR.Width;
      }
    }

    /// <summary>
    /// Scales the icon to at most the default row height, keeping its aspect, then crops it to the
    /// content rectangle; e.g. a 32x32 icon with row height 16 gives a ratio of 0.5 and a 16x16
    /// target, and a 10px-wide content rectangle crops the source to 20px.
    /// </summary>
    internal void GetImageRect(Image img, Rectangle contentRect, StringAlignment a, out Rectangle dstR, out Rectangle srcR)
    {
      int targetHeight = Math.Min(_grid.View.Rows.DefaultSizeDisplay, img.Height);
      // The ratio is kept at exactly 1 when no scaling is needed, so rounding cannot change the
      // size.
      float targetRatio = targetHeight == img.Height ? 1 : (float)targetHeight / img.Height;
      int targetWidth = Math.Min((int)Math.Round(img.Width * targetRatio), contentRect.Width);
      int targetHeight2 = Math.Min(targetHeight, contentRect.Height);
      int sourceWidth = Math.Min(img.Width, (int)Math.Round(contentRect.Width / targetRatio));
      int sourceHeight = Math.Min(img.Height, (int)Math.Round(contentRect.Height / targetRatio));

      dstR = new Rectangle(contentRect.X, contentRect.Y, targetWidth, targetHeight2);
      srcR = new Rectangle(0, 0, sourceWidth, sourceHeight);

      switch (a)
      {
        case StringAlignment.Center:
          // Center and Far alignment move the destination down and the source crop window as well,
          // so a cropped icon shows its middle or its bottom part.
          dstR.Y += (int)((contentRect.Height - targetHeight2) * .5f);
          srcR.Y = (int)((img.Height - sourceHeight) * .5f);
          break;

        case StringAlignment.Far:
          dstR.Y += contentRect.Height - targetHeight2;
          srcR.Y = img.Height - sourceHeight;
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Renders a text string in a given rectangle.
    /// </summary>
    /// <param name="ode">The event data associated with a <see cref="FlexGrid.OwnerDrawCell"/> event.</param>
    /// <param name="styleDisplay">The target cell display style.</param>
    /// <param name="s">The specified <see cref="cm.IItemStyle"/> to use when drawing a string.</param>
    /// <param name="rect">A rectangle that specifies the location of the string.</param>
    /// <param name="isHighlighted">True if the cell is highlighted. The actual highlighting mode is set by the <see cref="C1FlexGridBase.HighlightMode"/>.</param>
    private void DrawContent(OwnerDrawCellEventArgs ode, Style styleDisplay, IItemStyle s, Rectangle rect, bool isHighlighted)
    {
      // With a sparkline, or when the rule sets no font style, colour, alignment or icon, the
      // grid's default content drawing is used.
      if (ode.Sparkline != null || (s.FontStyle == FontStyle.Regular && s.ForeColor.IsEmpty && s.TextAlignment == default(ContentAlignment) && s.Icon == null))
      {
        ode.DrawCell(DrawCellFlags.Content);
        return;
      }

      Image img = (Image)(ode.Image);
      string txt = ode.Text;
      DisplayEnum display = (DisplayEnum)styleDisplay.GetAttribute("Display");
      switch (display)
      {
        case DisplayEnum.ImageOnly:
          txt = null;
          break;
        case DisplayEnum.TextOnly:
          img = null;
          break;
        case DisplayEnum.None:
          // Display None draws no content at all.
          return;
      }

      bool hasImg = (img != null);
      bool hasStr = (txt != null && txt.Length > 0);
      if (!hasImg && !hasStr)
        return;

      // draw icon
      if (hasImg)
        RenderUtils.RenderImage(styleDisplay, ode.Graphics, rect, ode.Image, (AlignImageEnum)styleDisplay.GetAttribute("AlignImage"), _grid.View.Rtl);

      // move rect for text
      if (hasImg && hasStr && display == DisplayEnum.Stack)
        rect = RenderUtils.GetTextRectangle(styleDisplay, rect, img, _grid.View.Rtl);

      if (!hasStr)
        return;

      DrawString(ode, styleDisplay, s, rect, isHighlighted);
    }

    /// <summary>
    /// Renders a text string in a given rectangle.
    /// </summary>
    /// <param name="ode">The event data associated with a <see cref="FlexGrid.OwnerDrawCell"/> event.</param>
    /// <param name="styleDisplay">The target cell display style.</param>
    /// <param name="s">The specified <see cref="cm.IItemStyle"/> to use when drawing a string.</param>
    /// <param name="rect">A rectangle that specifies the location of the string.</param>
    /// <param name="isHighlighted">True if the cell is highlighted. The actual highlighting mode is set by the <see cref="C1FlexGridBase.HighlightMode"/>.</param>
    private void DrawString(OwnerDrawCellEventArgs ode, Style styleDisplay, IItemStyle s, Rectangle rect, bool isHighlighted)
    {
      // get string and check that it is not empty
      string str = ode.Text;
      if (str == null || str.Length == 0 || rect.Width <= 0 || rect.Height <= 0)
      {
        return;
      }

      // Text is cut to 32000 characters before drawing.
      if (str.Length > 32000)
      {
        str = str.Substring(0, 32000);
      }

      // get resources for drawing the string
      // GDI+ Font object is reference type, so we need to dispose it if it was to be modified
      Font baseFont = (Font)styleDisplay.GetAttribute("Font");
      // A new Font is made only when the rule changes the style; it is disposed at the end under
      // the same test, so the style's own font is never disposed.
      Font font = (s.FontStyle == FontStyle.Regular) ? baseFont : new Font(baseFont, s.FontStyle);

      // GDI+ SolidBrush object is reference type, so we need to dispose it if it was to be modified
      Color foreColor = s.ForeColor.IsEmpty ? ((SolidBrush)styleDisplay.GetAttribute("ForeColor")).Color : s.ForeColor;
      Brush baseSearchBackBrush = (Brush)styleDisplay.GetAttribute("SearchBackColor");
      TextEffectEnum textEffect = (TextEffectEnum)styleDisplay.GetAttribute("TextEffect");
      TextDirEnum td = (TextDirEnum)styleDisplay.GetAttribute("Direction");

      // The GDI TextRenderer path or the GDI+ DrawString path is chosen per string, text direction
      // and the view's compatible-rendering setting.
      if (RenderUtils.GetUseTextRenderer(str, td, !this._grid.View.UseCompatibleTextRendering))
      {
        // draw search string
        Color searchBackColor = ((SolidBrush)baseSearchBackBrush).Color;
        TextFormatFlags flags = RenderUtils.GetTextFormatFlags(styleDisplay, s, str, this._grid.View.Rtl);

        // draw shadow or lighter replica in the background
        switch (textEffect)
        {
          case TextEffectEnum.Flat:
            break;
          default:
            // Raised draws a shadow copy one pixel down and right; any other effect other than
            // Flat draws a lighter copy one pixel up and left. The offset is undone before the
            // main text.
            int off = textEffect == TextEffectEnum.Raised ? 1 : -1;
            SolidBrush br = textEffect == TextEffectEnum.Raised 
              ? StyleContext._shadowBrush
              : StyleContext._lightBrush;
            rect.Offset(off, off);
            TextRenderer.DrawText(ode.Graphics, str, font, rect, br.Color, flags);
            rect.Offset(-off, -off);
            break;
        }

        // draw the text with GDI render with Search style
        using (NativeStringHandler nativeStringHandler = new NativeStringHandler(ode.Graphics))
        {
          nativeStringHandler.DrawSearchedStringGDI(rect, str, ode.Search, font, flags, foreColor, searchBackColor, ode.StartSearchIndex);
        }
      }
      else
      {
        // get string format
        bool shortBox = rect.Height <= ode.Graphics.MeasureString("A", font).Height;
        using (StringFormat format = GetStringFormat(styleDisplay, s, str, shortBox))
        {
          // rotate if necessary
          Matrix mtx = null;
          GraphicsState gw = null;
          // Rotation is applied before both the effect pass and the main pass so they use the same
          // transform.
          ApplyRotation(ode.Graphics, rect, td, str, format, out mtx, out gw);

          // draw shadow or lighter replica in the background
          switch (textEffect)
          {
            case TextEffectEnum.Flat:
              break;
            default:
              int off = textEffect == TextEffectEnum.Raised ? 1 : -1;
              SolidBrush br = textEffect == TextEffectEnum.Raised
                ? StyleContext._shadowBrush
                : StyleContext._lightBrush;
              rect.Offset(off, off);
              ode.Graphics.DrawString(str, font, br, rect, format);
              rect.Offset(-off, -off);
              break;
          }

          // draw the text
          using (NativeStringHandler nativeStringHandler = new NativeStringHandler(ode.Graphics))
          {
            using(SolidBrush foreColorBrush = new SolidBrush(foreColor))
            {
              nativeStringHandler.DrawSearchedStringGDIPlus(rect, str, ode.Search, font, format, foreColorBrush, baseSearchBackBrush, ode.StartSearchIndex);
            }
          }

          // restore graphics object if it was rotated
          if (gw != null)
          {
            ode.Graphics.Restore(gw);
            mtx.Dispose();
          }
        }
      }

      // get rid of allocated font if was to be modified
      if (s.FontStyle != FontStyle.Regular)
        font.Dispose();
    }

    /// <summary>
    /// Gets a StringFormat object that determines text layout and how the text fits in its display rectangle.
    /// </summary>
    /// <param name="styleDisplay">The target cell display style.</param>
    /// <param name="s">The style to provide alignment information.</param>
    /// <param name="str">The string to display.</param>
    /// <param name="shortBox">Indicates whether we need a single line container to draw the text.</param>
    /// <returns>A <see cref="StringFormat"/> object reflecting the data stored in the <see cref="CellStyle"/> object.</returns>
    internal StringFormat GetStringFormat(Style styleDisplay, IItemStyle s, string str, bool shortBox)
    {
      // Returns null once the view is disposed, so callers reading LineAlignment must not run
      // after disposal.
      if (_grid.View.IsDisposed) return null;

      if (str == null) str = string.Empty;
      bool rtl = _grid.View.Rtl;
      // A copy of the style's format is made so the changes below never alter the shared format;
      // the caller owns the copy and must dispose it.
      StringFormat format = new StringFormat(styleDisplay.GetStringFormat());

      // get alignment and trimming (ignore align image - CF do it by self)
      format.Trimming = (StringTrimming)styleDisplay.GetAttribute("Trimming");
      bool wrap = (bool)styleDisplay.GetAttribute("Wrap");
      SetFormatFlag(format, StringFormatFlags.NoWrap, !wrap);
      // A rule's TextAlignment overrides the style's AlignHorz and AlignVert; the default value
      // means the rule sets no alignment.
      if (s.TextAlignment != default(ContentAlignment))
      {
        switch (s.TextAlignment)
        {
          case ContentAlignment.TopLeft:
            format.LineAlignment = StringAlignment.Near; format.Alignment = StringAlignment.Near;
            break;
          case ContentAlignment.TopCenter:
            format.LineAlignment = StringAlignment.Near; format.Alignment = StringAlignment.Center;
            break;
          case ContentAlignment.TopRight:
            format.LineAlignment = StringAlignment.Near; format.Alignment = StringAlignment.Far;
            break;
          case ContentAlignment.MiddleLeft:
            format.LineAlignment = StringAlignment.Center; format.Alignment = StringAlignment.Near;
            break;
          case ContentAlignment.MiddleCenter:
            format.LineAlignment = StringAlignment.Center; format.Alignment = StringAlignment.Center;
            break;
          case ContentAlignment.MiddleRight:
            format.LineAlignment = StringAlignment.Center; format.Alignment = StringAlignment.Far;
            break;
          case ContentAlignment.BottomLeft:
            format.LineAlignment = StringAlignment.Far; format.Alignment = StringAlignment.Near;
            break;
          case ContentAlignment.BottomCenter:
            format.LineAlignment = StringAlignment.Far; format.Alignment = StringAlignment.Center;
            break;
          case ContentAlignment.BottomRight:
            format.LineAlignment = StringAlignment.Far; format.Alignment = StringAlignment.Far;
            break;
        }
      }
      else
      {
        switch ((AlignHorzEnum)styleDisplay.GetAttribute("AlignHorz"))
        {
          case AlignHorzEnum.Near:
          case AlignHorzEnum.Justify: // no distinction for justify: not too meaningful for a single-line box
            format.Alignment = StringAlignment.Near;
            break;
          case AlignHorzEnum.Far:
            format.Alignment = StringAlignment.Far;
            break;
          case AlignHorzEnum.General:
            // General alignment puts numbers to the right and other text to the left; in RTL it is
            // Near, and the numeric swap further down then makes it Far.
            format.Alignment = rtl 
              ? StringAlignment.Near
              : Util.Types.IsNumeric(str) 
                ? StringAlignment.Far 
                : StringAlignment.Near;
            break;
          case AlignHorzEnum.Center:
            format.Alignment = StringAlignment.Center;
            break;
        }
        switch ((AlignVertEnum)styleDisplay.GetAttribute("AlignVert"))
        {
          case AlignVertEnum.Top:
            format.LineAlignment = StringAlignment.Near;
            break;
          case AlignVertEnum.Center:
            format.LineAlignment = StringAlignment.Center;
            break;
          case AlignVertEnum.Bottom:
            format.LineAlignment = StringAlignment.Far;
            break;
        }
      }

      // adjust NoClip and LineLimit flags
      if (shortBox)
      {
        SetFormatFlag(format, StringFormatFlags.LineLimit, false);
        SetFormatFlag(format, StringFormatFlags.NoClip, false);
        // A single-line box is always top-aligned, whatever alignment was chosen above.
        format.LineAlignment = StringAlignment.Near;
      }
      else
      {
        SetFormatFlag(format, StringFormatFlags.LineLimit, true);
        SetFormatFlag(format, StringFormatFlags.NoClip, format.Trimming != StringTrimming.None);
      }

      // handle trailing spaces
      if (str.EndsWith(" ")
        && ((format.Alignment == StringAlignment.Far && !rtl)
          || (format.Alignment == StringAlignment.Near && rtl)))
      {
        SetFormatFlag(format, StringFormatFlags.MeasureTrailingSpaces, true);
      }
      else
      {
        if ((format.FormatFlags & StringFormatFlags.MeasureTrailingSpaces) != 0)
        {
          SetFormatFlag(format, StringFormatFlags.MeasureTrailingSpaces, false);
        }
      }

      // adjust direction
      if (rtl && Util.Types.IsNumeric(str))
      {
        SetFormatFlag(format, StringFormatFlags.DirectionRightToLeft, false);
        switch (format.Alignment)
        {
          case StringAlignment.Near:
            format.Alignment = StringAlignment.Far;
            break;
          case StringAlignment.Far:
            format.Alignment = StringAlignment.Near;
            break;
        }
      }
      else
      {
        SetFormatFlag(format, StringFormatFlags.DirectionRightToLeft, rtl);
      }

      // adjust other flags
      SetFormatFlag(format, StringFormatFlags.DirectionVertical, false);

      // done
      return format;
    }

    /// <summary>
    /// Sets or removes a string format flag.
    /// </summary>
    /// <param name="format">The StringFormat object to modify.</param>
    /// <param name="f">The flag to set or remove.</param>
    /// <param name="value">True to set the flag, false to clear it.</param>
    private void SetFormatFlag(StringFormat format, StringFormatFlags f, bool value)
    {
      // After the view is disposed, flags are left as they are.
      if (_grid.View.IsDisposed) return;
      format.FormatFlags = value ? (format.FormatFlags | f) : (format.FormatFlags & ~f);
    }

    /// <summary>
    /// Rotate the graphics object to draw vertical text.
    /// </summary>
    /// <param name="g">The Graphics object to modify.</param>
    /// <param name="r">The rectangle where the text will be drawn.</param>
    /// <param name="td">The text direction.</param>
    /// <param name="str">The string to draw.</param>
    /// <param name="format">The StringFormat object to modify.</param>
    /// <param name="gs">If the Graphics object is rotated these are the saved state.</param>
    private void ApplyRotation(Graphics g, Rectangle r, TextDirEnum td, string str, StringFormat format, out Matrix m, out GraphicsState gs)
    {
      m = null;
      gs = null;
      // Auto means no rotation; m and gs stay null and the caller skips the restore.
      if (td == TextDirEnum.Auto)
        return;

      bool bAsianLang = false;
      foreach (char ch in str)
      {
        // Any character in these CJK, kana and full-width ranges marks the string as Asian text.
        if (ch >= '\u3000' && ch <= '\u303F' ||     // CJK symbol and punctuation
            ch >= '\u3040' && ch <= '\u309F' ||     // Japanese
            ch >= '\u30A0' && ch <= '\u30FF' ||     // Japanese
            ch >= '\uFF00' && ch <= '\uFFEF' ||     // full-width fowm of ASCII characters
            ch >= '\u4E00' && ch <= '\u9FFF')       // CJK unified ideograms
        {
          bAsianLang = true;
          break;
        }
      }

      // Asian text asked to read Up is drawn Down instead, so it stays vertical without the
      // 180-degree turn.
      if (bAsianLang && td == TextDirEnum.Up)
      {
        td = TextDirEnum.Down;
      }

      switch (td)
      {
        case TextDirEnum.Up:
          SetFormatFlag(format, StringFormatFlags.DirectionVertical, true);
          SetFormatFlag(format, StringFormatFlags.DirectionRightToLeft, true);
          gs = g.Save();
          m = new Matrix();
          // Up is drawn as vertical right-to-left text turned 180 degrees about the rectangle's
          // centre; the caller restores gs and disposes m afterwards.
          m.RotateAt(180f, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
          g.Transform = m;
          break;

        case TextDirEnum.Down:
          SetFormatFlag(format, StringFormatFlags.DirectionVertical, true);
          SetFormatFlag(format, StringFormatFlags.DirectionRightToLeft, true);
          break;
      }
    }
    #endregion
  }
}
