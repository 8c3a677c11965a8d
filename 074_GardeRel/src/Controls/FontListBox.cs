/*
 * Owner-drawn list box of installed fonts in which each row shows a type icon and the font's name
 * rendered in that font, with optional header bands above some rows. FillItems builds the rows in
 * two passes: first the fonts named by FontGroups, each group headed by its caption, then the
 * installed fonts filtered by the FontTypes flags. OnMeasureItem and OnDrawItem each create a GDI
 * font for the row through CreateItemFont at the current DPI and select it into the device
 * context. Both restore and delete that font before releasing the context. Setting FontTypes
 * refills the list, and SelectedFontName selects a row by name and scrolls it into view through
 * MakeItemVisible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Util.Win;

using GardeRel.Classes;
using GardeRel.Utils;

namespace GardeRel.Controls
{
    public class FontListBox : ListBox
    {
        /// <summary>
        /// Pixel gaps around the icon column, above and below the font text, and inside caption
        /// bands.
        /// </summary>
        private const int c_IconLeftOffset = 2;
        private const int c_IconRightOffset = 2;
        private const int c_FontTopOffset = 5;
        private const int c_FontBottomOffset = 5;
        private const int c_CaptionOffset = 2;
        /// <summary>
        /// Preview size in points, turned into pixels as size * dpi / 72: at 96 DPI that is
        /// round(18.67) = 19, so lfHeight = -19, where the negative sign asks GDI to match
        /// character height rather than cell height.
        /// </summary>
        private const int c_FontSize = 14;
        /// <summary>
        /// Sample drawn in a symbol font's own face after its name, which is itself drawn in the
        /// control's font.
        /// </summary>
        private const string c_SymbolFontPreviewText = "012ABC";

        /// <summary>
        /// Size of the icon column shared by every row, so text starts at the same X even on rows
        /// without an icon.
        /// </summary>
        private static int s_IconWidth;
        private static int s_IconHeight;

        /// <summary>
        /// One row: the font to preview plus an optional caption, set only on the first row of a
        /// group or on the all-fonts header row, drawn as a band above the font.
        /// </summary>
        class Item
        {
            public string Caption;
            public FontInfo Info;
        }

        /// <summary>
        /// Takes the column size from DesignerData.TrueTypeImage, falling back to 16 by 16 when
        /// there is no image, so measuring and drawing never read a null image's size.
        /// </summary>
        static FontListBox()
        {
            if (DesignerData.TrueTypeImage == null)
            {
                s_IconHeight = 16;
                s_IconWidth = 16;
            }
            else
            {
                s_IconHeight = DesignerData.TrueTypeImage.Height;
                s_IconWidth = DesignerData.TrueTypeImage.Width;
            }
        }

        private FontTypes _fontTypes = FontTypes.All;
        /// <summary>
        /// Groups listed ahead of the remaining fonts; edits to it take effect only after FillItems
        /// runs again.
        /// </summary>
        private FontGroupCollection _fontGroups = new FontGroupCollection();

        public FontListBox() : base()
        {
            // Variable owner draw makes the list box call OnMeasureItem for each row, which rows
            // with caption bands need; turning IntegralHeight off keeps the control from shrinking
            // to a whole number of rows.
            DrawMode = DrawMode.OwnerDrawVariable;
            IntegralHeight = false;
            // The list is filled here only when no Site is assigned.
            if (Site == null)
                FillItems();
        }

        /// <summary>
        /// Builds a GDI font for the row's face at c_FontSize; the caller owns the returned handle
        /// and must delete it with DeleteObject after deselecting it.
        /// </summary>
        private IntPtr CreateItemFont(FontListBox.Item item, float dpi)
        {
            C1.Util.Win.Win32.LOGFONT logFont = new C1.Util.Win.Win32.LOGFONT();
            logFont.lfFaceName = item.Info.Name;
            logFont.lfCharSet = 1;
            logFont.lfHeight = -(int)Math.Round((float)c_FontSize * dpi / 72);
            logFont.lfEscapement = 0;
            logFont.lfWidth = 0;
            logFont.lfOutPrecision = 0;
            logFont.lfClipPrecision = 0;
            logFont.lfPitchAndFamily = 0;
            // In LOGFONT terms 400 is normal weight and 700 is bold; the style changes only when
            // the font lacks Regular, checking Bold, then Italic, then Bold with Italic, in the
            // same order as GetItemFontStyle.
            logFont.lfWeight = 400;
            if (item.Info.Styles.IndexOf(System.Drawing.FontStyle.Regular) == -1)
            {
                if (item.Info.Styles.IndexOf(System.Drawing.FontStyle.Bold) != -1)
                    logFont.lfWeight = 700;
                else if (item.Info.Styles.IndexOf(System.Drawing.FontStyle.Italic) != -1)
                    logFont.lfItalic = 1;
                else if (item.Info.Styles.IndexOf(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic) != -1)
                {
                    logFont.lfWeight = 700;
                    logFont.lfItalic = 1;
                }
            }
            return Win32.CreateFontIndirect(logFont);
        }

        /// <summary>
        /// Picks the first style the font offers in the order Regular, Bold, Italic, Bold with
        /// Italic, and returns Regular when none is listed.
        /// </summary>
        private FontStyle GetItemFontStyle(FontListBox.Item item)
        {
            if (item.Info.Styles.IndexOf(FontStyle.Regular) != -1)
                return FontStyle.Regular;
            if (item.Info.Styles.IndexOf(FontStyle.Bold) != -1)
                return FontStyle.Bold;
            if (item.Info.Styles.IndexOf(FontStyle.Italic) != -1)
                return FontStyle.Italic;
            if (item.Info.Styles.IndexOf(FontStyle.Bold | FontStyle.Italic) != -1)
                return FontStyle.Bold | FontStyle.Italic;
            return FontStyle.Regular;
        }

        /// <summary>
        /// Changes TopIndex only as far as needed to show the row at index, allowing for rows of
        /// different heights.
        /// </summary>
        private void MakeItemVisible(int index)
        {
            if (index == TopIndex)
                return;
            if (index < TopIndex)
            {
                TopIndex = index;
                return;
            }
            // Sums the heights of the rows from TopIndex down to the target; if the target is
            // reached without passing the client height, its top is already visible and nothing
            // scrolls.
            int clientHeight = ClientSize.Height;
            // visible height from top
            int height = 0;
            int i = TopIndex;
            while (i < Items.Count && i < index && height < clientHeight)
            {
                height += GetItemHeight(i);
                i++;
            }
            if (i == index && height <= clientHeight)
                return;
            // Otherwise the view is filled upward from the target: a target taller than the view
            // goes to the top, and else the rows above are added until the sum reaches the client
            // height.
            i = index;
            height = GetItemHeight(i);
            if (height >= clientHeight)
            {
                TopIndex = index;
                return;
            }
            i--;
            while (i >= 0 && height < clientHeight)
            {
                height += GetItemHeight(i);
                i--;
            }
            // Example with a 100-pixel view, 30-pixel rows and index 10: the sums run 30, 60, 90,
            // 120 as i falls to 6, so TopIndex becomes 8 and rows 8 to 10 take 90 pixels; i + 1 is
            // used when the rows fit or the walk ran past row 0.
            TopIndex = height <= clientHeight ? i + 1 : i + 2;
        }

        /// <summary>
        /// Both passes of FillItems list only fonts that offer a Regular style.
        /// </summary>
        private bool CheckStyle(FontInfo fi)
        {
            return fi.Styles.Contains(FontStyle.Regular);
        }

        protected override void OnMeasureItem(System.Windows.Forms.MeasureItemEventArgs e)
        {
            FontListBox.Item item = (FontListBox.Item)Items[e.Index];
            // Row height is the caption band, if any, at four pixels plus the control font height,
            // then 5 + the larger of the icon height and the font height minus internal leading +
            // 5; a 16-pixel icon and a 22-pixel font with 3 of leading give 29.
            e.ItemHeight = 0;
            if (!string.IsNullOrEmpty(item.Caption))
                e.ItemHeight += 2 * c_CaptionOffset + Font.Height;

            var hFont = CreateItemFont(item, e.Graphics.DpiY);

            var hDC = e.Graphics.GetHdc();
            var hOldFont = C1.Util.Win.Win32.SelectObject(hDC, hFont);

            Win32.TEXTMETRIC tm = new Win32.TEXTMETRIC();
            Win32.GetTextMetrics(hDC, ref tm);

            e.ItemHeight += c_FontTopOffset + Math.Max(s_IconHeight, tm.tmHeight - tm.tmInternalLeading) + c_FontBottomOffset;

            // The old font is reselected before DeleteObject so the handle is not deleted while
            // selected, and ReleaseHdc must come before the Graphics is used again.
            Win32.SelectObject(hDC, hOldFont);
            Win32.DeleteObject(hFont);
            e.Graphics.ReleaseHdc();

            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            // Guards against indexes outside the list, such as -1 on an empty list, which would
            // break the cast below.
            if (e.Index < 0 || e.Index >= Items.Count) { base.OnDrawItem(e); return; }
            FontListBox.Item item = (FontListBox.Item)Items[e.Index];

            Rectangle rc = Rectangle.Empty;
            Rectangle rcCaption = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 0);

            // draw caption
            if (!string.IsNullOrEmpty(item.Caption))
            {
                rcCaption.Height = 2 * c_CaptionOffset + Font.Height;
                // The caption band is painted in control colors with bold text and then removed
                // from the clip, so DrawBackground below, which fills the whole bounds, leaves the
                // band untouched.
                e.Graphics.FillRectangle(SystemBrushes.Control, rcCaption);
                rc = Rectangle.Inflate(rcCaption, -c_CaptionOffset, -c_CaptionOffset);
                using (Font f = new Font(Font, FontStyle.Bold))
                    TextRenderer.DrawText(e.Graphics, item.Caption, f, rc, SystemColors.ControlText,
                        TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                e.Graphics.ExcludeClip(rcCaption);
            }

            // draw item
            Rectangle rcItem = new Rectangle();
            // The font row is what remains below the caption band, which has zero height when
            // there is no caption.
            rcItem.X = e.Bounds.X;
            rcItem.Y = rcCaption.Bottom;
            rcItem.Width = e.Bounds.Width;
            rcItem.Height = e.Bounds.Height - rcCaption.Height;

            // erase background
            e.DrawBackground();
            // draw type icon
            Image icon = null;
            // Only TrueType and OpenType fonts get an icon, centred horizontally in the
            // s_IconWidth column and vertically in the font row.
            if (item.Info.Type == FontType.TrueType || item.Info.Type == FontType.OpenType)
                icon = DesignerData.TrueTypeImage;
            if (icon != null)
            {
                rc.X = rcItem.X + c_IconLeftOffset + (s_IconWidth - icon.Width) / 2;
                rc.Y = rcItem.Y + (rcItem.Height - icon.Height) / 2;
                rc.Width = icon.Width;
                rc.Height = icon.Height;
                e.Graphics.DrawImage(icon, rc);
            }
            float dpi = e.Graphics.DpiY;
            var hFont = CreateItemFont(item, dpi);

            // GDI+ drawing such as the caption and the icon happens before GetHdc, since the
            // Graphics cannot be used while its device context is held.
            var hDC = e.Graphics.GetHdc();
            if ((e.State & DrawItemState.Selected) != 0)
                Win32.SetTextColor(hDC, ColorTranslator.ToWin32(SystemColors.HighlightText));
            else
                Win32.SetTextColor(hDC, ColorTranslator.ToWin32(ForeColor));
            // Transparent background mode keeps GDI text from painting a box over the selection
            // highlight.
            Win32.SetBkMode(hDC, Win32.TRANSPARENT);
            var hOldFont = Win32.SelectObject(hDC, hFont);

            // A font whose only charset is 2, the Win32 symbol charset, gets its name drawn in the
            // control's face at the same size, followed by c_SymbolFontPreviewText in its own
            // face.
            if (item.Info.Charsets.Count == 1 && item.Info.Charsets[0] == 2)
            {
                IntPtr hFontName = Win32.CreateFontIndirect(new Win32.LOGFONT
                {
                    lfFaceName = Font.Name,
                    lfCharSet = 1,
                    lfHeight = -(int)Math.Round((float)c_FontSize * dpi / 72),
                    lfEscapement = 0,
                    lfWidth = 0,
                    lfOutPrecision = 0,
                    lfClipPrecision = 0,
                    lfPitchAndFamily = 0,
                    lfWeight = 400
                });
                IntPtr hOldFontName = Win32.SelectObject(hDC, hFontName);

                Size sz = new Size();
                // The measured width of the name sets where the name ends, clamped to the row's
                // right edge, so the sample starts right after it.
                Win32.GetTextExtentPoint32(hDC, item.Info.Name, item.Info.Name.Length, ref sz);

                Win32.RECT rcText = new Win32.RECT();
                
                rcText.left = rcItem.X + c_IconLeftOffset + s_IconWidth + c_IconRightOffset;
                rcText.top = rcItem.Y;
                rcText.right = Math.Min(rcText.left + sz.Width, rcItem.Right - c_IconRightOffset);
                rcText.bottom = rcItem.Bottom;

                Win32.DrawText(hDC, item.Info.Name, item.Info.Name.Length, ref rcText,
                    Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_END_ELLIPSIS);

                // Restoring hOldFontName reselects the row's font, so the sample below is drawn in
                // the symbol face.
                Win32.SelectObject(hDC, hOldFontName);
                Win32.DeleteObject(hFontName);

                rcText.left = rcText.right;
                rcText.right = rcItem.Right - c_IconRightOffset;

                Win32.DrawText(hDC, c_SymbolFontPreviewText, c_SymbolFontPreviewText.Length, ref rcText,
                    Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_LEFT);
            }
            else
            {
                Win32.RECT rcText = new Win32.RECT();
                // Text starts after the icon column, at X + 2 + s_IconWidth + 2, which is X + 20
                // with a 16-pixel column.
                rcText.left = rcItem.X + c_IconLeftOffset + s_IconWidth + c_IconRightOffset;
                rcText.top = rcItem.Y;
                rcText.right = rcItem.Right - c_IconRightOffset;
                rcText.bottom = rcItem.Bottom;
                Win32.DrawText(hDC, item.Info.Name, item.Info.Name.Length, ref rcText,
                    Win32.DT_VCENTER | Win32.DT_SINGLELINE | Win32.DT_END_ELLIPSIS);
            }
            Win32.SelectObject(hDC, hOldFont);
            Win32.DeleteObject(hFont);

            e.Graphics.ReleaseHdc();

            // The focus rectangle surrounds only the font row, not the caption, and is drawn after
            // ReleaseHdc.
            if ((e.State & DrawItemState.Focus) != 0)
                ControlPaint.DrawFocusRectangle(e.Graphics, rcItem);

            base.OnDrawItem(e);
        }

        public void FillItems()
        {
            // BeginUpdate and EndUpdate suppress repainting while the rows are rebuilt.
            BeginUpdate();
            Items.Clear();
            // first fonts form groups
            for (int i = 0; i < FontGroups.Count; i++)
            {
                FontGroup g = FontGroups[i];
                // Group fonts are looked up by name among the installed fonts and are not filtered
                // by FontTypes; missing names and fonts without Regular are skipped, and the
                // caption goes on the first surviving font, so a group with none adds no header.
                if (g.Fonts == null)
                    continue;
                bool needCaption = false;
                foreach (string fontName in g.Fonts)
                {
                    FontInfo fi = FontInfoCollection.InstalledFonts.FindByName(fontName);
                    if (fi == null || !CheckStyle(fi))
                        continue;
                    FontListBox.Item item = new FontListBox.Item();
                    item.Info = fi;
                    if (!needCaption)
                    {
                        item.Caption = g.Caption;
                        needCaption = true;
                    }
                    Items.Add(item);
                }
            }

            // all other fonts
            for (int i = 0; i < FontInfoCollection.InstalledFonts.Count; i++)
            {
                // Each cleared FontTypes flag removes the matching fonts, for example clearing
                // FixedSize drops fixed-pitch fonts; fonts already listed from groups are not
                // excluded here and may appear again.
                FontInfo fi = FontInfoCollection.InstalledFonts[i];
                if (!CheckStyle(fi))
                    continue;
                if ((FontTypes & FontTypes.FixedSize) == 0 && fi.FixedSize)
                    continue;
                if ((FontTypes & FontTypes.VariableSize) == 0 && !fi.FixedSize)
                    continue;
                if ((FontTypes & FontTypes.Raster) == 0 && fi.Type == FontType.Raster)
                    continue;
                if ((FontTypes & FontTypes.TrueType) == 0 && fi.Type == FontType.TrueType)
                    continue;
                if ((FontTypes & FontTypes.OpenType) == 0 && fi.Type == FontType.OpenType)
                    continue;
                FontListBox.Item item = new FontListBox.Item();
                item.Info = fi;
                // The all-fonts header goes only on the row for installed font 0, and only when
                // group rows came before it.
                if (i == 0 && Items.Count > 0)
                    item.Caption = Strings.FontListBox.AllFonts;
                Items.Add(item);
            }
            EndUpdate();
        }

        /// <summary>
        /// Get-only; callers change the groups in place and then call FillItems.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FontGroupCollection FontGroups
        {
            get
            {
                return _fontGroups;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FontTypes FontTypes
        {
            get
            {
                return _fontTypes;
            }
            set
            {
                // The list is refilled only on an actual change, because FillItems clears the
                // selection along with the rows.
                if (_fontTypes == value)
                    return;
                _fontTypes = value;
                FillItems();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedFontName
        {
            get
            {
                // Returns null when nothing is selected.
                int i = SelectedIndex;
                if (i >= 0 && i < Items.Count)
                    return ((FontListBox.Item)Items[i]).Info.Name;
                return null;
            }
            set
            {
                // Null or empty clears the selection; otherwise the first row whose name matches
                // under case-sensitive string.Compare is selected and scrolled into view, and an
                // unknown name leaves the selection as it was.
                if (string.IsNullOrEmpty(value))
                {
                    SelectedIndex = -1;
                    return;
                }
                for (int i = 0; i < Items.Count; i++)
                    if (string.Compare(((FontListBox.Item)Items[i]).Info.Name, value) == 0)
                    {
                        SelectedIndex = i;
                        MakeItemVisible(i);
                        return;
                    }
            }
        }

        /// <summary>
        /// Every entry must be a FontListBox.Item, because measuring, drawing and SelectedFontName
        /// cast each entry to that type.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        new public ObjectCollection Items
        {
            get
            {
                return base.Items;
            }
        }
    }
}
