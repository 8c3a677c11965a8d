/*
 * Draws one band's top caption onto a Direct2D device context in one of three styles chosen by
 * Visibility, placing everything from the origin. Visible fills a strip of ContentWidth by Height,
 * draws a section expand/collapse icon for section headers and a band expand/collapse icon for
 * every band, then the two caption texts side by side, then top and bottom border lines. Hairline
 * draws only a top line, plus a thicker line up to the scaled owner width when the band is
 * collapsed. Hidden draws one thin line from the scaled owner width to ContentWidth. Every branch
 * reuses the designer's shared solid brush and sets its color before each use.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Util.DX.Direct2D;
using C1.Win.FlexReport.FlexDesigner;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.Imaging;

namespace C1.Win.FlexReport.FlexDesigner
{
    class TopCaption
    {
        /// <summary>
        /// Both texts start empty rather than null; Draw skips any text that is null or empty.
        /// </summary>
        string _text1 = string.Empty;
        string _text2 = string.Empty;

        private TopCaptionVisibility _visibility;

        public string Text1
        {
            get
            {
                return _text1;
            }
            set
            {
                _text1 = value;
            }
        }

        public string Text2
        {
            get
            {
                return _text2;
            }
            set
            {
                _text2 = value;
            }
        }

        public TopCaptionVisibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                _visibility = value;
            }
        }

        /// <summary>
        /// Used only by the Visible style, as the strip height and for centering the icons
        /// vertically; Hairline and Hidden ignore it.
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// selected only changes the Visible background color; band supplies the section-header
        /// flag, the collapsed state and the owner width used by the line styles.
        /// </summary>
        public void Draw(DeviceContext dc, C1FlexReportDesigner designer, Band band, bool selected)
        {
            // The brush is shared with the designer, so each branch recolors it before drawing and
            // leaves it with the last color it set.
            var brush = designer.SolidBrush;
            switch (Visibility)
            {
                case TopCaptionVisibility.Visible:
                    var rect = new RectF(designer.ContentWidth, Height);
                    if (selected)
                    {
                        brush.SetColor(Theme.SelectedSectionCaptionBackColor);
                    }
                    else
                    {
                        brush.SetColor(Theme.BandCaptionBackground);
                    }
                    dc.FillRectangle(rect, brush);

                    // Opacity is forced to 1 so the icons, text and lines that follow are opaque
                    // even if an earlier user of the shared brush changed it.
                    brush.SetOpacity(1);

                    ImageStore.Icon icon;

                    RectF iconRect;

                    if (band.IsSectionHeader)
                    {
                        // The section icon offers collapse only while every band in the section is
                        // expanded; one collapsed band switches it to expand. All is true for an
                        // empty sequence, so an empty section shows collapse.
                        if (band.GetBandsInSection(designer).All(b_ => !b_.Collapsed))
                            icon = designer.ImageStore.GetIcon(ImageStore.Icons.CollapseSection);
                        else
                            icon = designer.ImageStore.GetIcon(ImageStore.Icons.ExpandSection);

                        // Centers the icon in a 20-unit slot at the left edge; for example, a 16
                        // by 16 icon with Height 24 lands at (2, 4).
                        iconRect = new RectF(((20 - icon.Width) / 2), (Height - icon.Height) / 2, icon.Width, icon.Height);

                        dc.DrawBitmap(icon.Bitmap, iconRect, 1, BitmapInterpolationMode.Linear);
                    }

                    // The band icon is drawn for every band, so bands that are not section headers
                    // leave the first 20-unit slot empty.
                    icon = designer.ImageStore.GetIcon(band.Collapsed ? ImageStore.Icons.Expand : ImageStore.Icons.Collapse);

                    // The second slot is 16 units wide and starts at x 20; a 12-wide icon is
                    // placed at 20 + 2 = 22.
                    iconRect = new RectF(20 + (16 - icon.Width) / 2, (Height - icon.Height) / 2, icon.Width, icon.Height);

                    dc.DrawBitmap(icon.Bitmap, iconRect, 1, BitmapInterpolationMode.Linear);

                    // Text starts 42 units from the left edge, past both icon slots.
                    var offRect = rect;
                    offRect.Offset(42, 0);
                    offRect.Width = float.PositiveInfinity;
                    // Stays 0 when Text1 is empty, so Text2 is then placed by the minimum offset
                    // alone.
                    var t1Width = 0f;

                    if (!string.IsNullOrEmpty(_text1))
                    {
                        using (var format = TextFormat.Create(designer.DWFactory, Theme.BandCaption1_FontFamily, Theme.BandCaption1_FontWeight, Theme.BandCaption1_FontStyle, Theme.BandCaption1_FontStretch, Theme.BandCaption1_FontSize))
                        using (var layout = TextLayout1.Create(designer.DWFactory, _text1, format, float.PositiveInfinity, float.PositiveInfinity))
                        {
                            // Height is capped at 18 and the paragraph centered, so the text sits
                            // vertically centered in an 18-unit box starting at the top of
                            // offRect.
                            layout.SetMaxHeight(18);
                            layout.SetTextAlignment(TextAlignment.Leading);
                            layout.SetParagraphAlignment(ParagraphAlignment.Center);
                            TextMetrics t1Metrics;
                            // The metrics are read only to learn how wide Text1 is, so that Text2
                            // can be placed after it.
                            layout.GetMetrics(out t1Metrics);
                            brush.SetColor(Theme.BandCaptionText);
                            dc.DrawTextLayout(offRect.Location, layout, brush);
                            t1Width = t1Metrics.Width;
                        }
                    }

                    if (!string.IsNullOrEmpty(_text2))
                    {
                        using (var format = TextFormat.Create(designer.DWFactory, Theme.BandCaption2_FontFamily, Theme.BandCaption2_FontWeight, Theme.BandCaption2_FontStyle, Theme.BandCaption2_FontStretch, Theme.BandCaption2_FontSize))
                        using (var layout = TextLayout1.Create(designer.DWFactory, _text2, format, float.PositiveInfinity, float.PositiveInfinity))
                        {
                            layout.SetMaxHeight(18);
                            layout.SetTextAlignment(TextAlignment.Leading);
                            layout.SetParagraphAlignment(ParagraphAlignment.Center);
                            // Text2 moves right by the larger of Text1's width plus
                            // BandCaption2_padX and BandCaption2_offX; with a width of 80, padX 10
                            // and offX 60, it moves by max(90, 60) = 90.
                            offRect.X += Math.Max(t1Width + Theme.BandCaption2_padX, Theme.BandCaption2_offX);
                            brush.SetColor(Theme.BandCaptionText);
                            dc.DrawTextLayout(offRect.Location, layout, brush);
                        }
                    }

                    // Section headers get a 2-unit top line in BandCaptionTopBorder, while other
                    // bands get 1-unit top and bottom lines in BandCaptionBorder.
                    if (band.IsSectionHeader)
                    {
                        brush.SetColor(Theme.BandCaptionTopBorder);
                        dc.DrawLine(new Point2F(rect.Left, rect.Top), new Point2F(rect.Right, rect.Top), brush, 2);
                        brush.SetColor(Theme.BandCaptionBorder);
                        dc.DrawLine(new Point2F(rect.Left, rect.Bottom), new Point2F(rect.Right, rect.Bottom), brush, 1);
                    }
                    else
                    {
                        brush.SetColor(Theme.BandCaptionBorder);
                        dc.DrawLine(new Point2F(rect.Left, rect.Top), new Point2F(rect.Right, rect.Top), brush, 1);
                        brush.SetColor(Theme.BandCaptionBorder);
                        dc.DrawLine(new Point2F(rect.Left, rect.Bottom), new Point2F(rect.Right, rect.Bottom), brush, 1);
                    }
                    break;

                case TopCaptionVisibility.Hairline:
                    // The top line spans 0 to ContentWidth; it is 2 units wide in
                    // BandCaptionTopBorder for section headers and 1 unit in the hairline color
                    // otherwise.
                    if (band.IsSectionHeader)
                    {
                        brush.SetColor(Theme.BandCaptionTopBorder);
                        dc.DrawLine(new Point2F(0, 0), new Point2F(designer.ContentWidth, 0), brush, 2);
                    }
                    else
                    {
                        brush.SetColor(Theme.BandCaptionHairlineColor);
                        dc.DrawLine(new Point2F(0, 0), new Point2F(designer.ContentWidth, 0), brush, 1);
                    }

                    // The collapsed marker runs from x 0 to the owner width scaled by zoom plus
                    // the horizontal TopLeftOffset; a width of 500, zoom 2 and offset 30 give x
                    // 1030.
                    if (band.Collapsed)
                    {
                        brush.SetColor(Theme.BandCollapsedHairlineColor);
                        var p2 = new Point2F(band.SubSection.Owner.Width * designer.ZoomFactor + designer.TopLeftOffset.X, 0);
                        dc.DrawLine(new Point2F(0, 0), p2, brush, 2);
                    }
                    break;

                case TopCaptionVisibility.Hidden:
                    brush.SetColor(Theme.BandCaptionHairlineColor);
                    // Same x as the collapsed marker above; only the part from there to
                    // ContentWidth gets a line.
                    var p = new Point2F(band.SubSection.Owner.Width * designer.ZoomFactor + designer.TopLeftOffset.X, 0);
                    dc.DrawLine(p, new Point2F(designer.ContentWidth, 0), brush, 1);
                    break;
            }
        }
    }
}
