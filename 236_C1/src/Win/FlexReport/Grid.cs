/*
 * Holds the designer's grid settings and uses them to snap rectangles and to draw the grid lines
 * of each band. The Units setter chooses a major spacing in device-independent pixels (96 per
 * inch) and how many minor cells fit in one major cell, and CustomSpacing supplies the spacing for
 * the Custom case. Setting Visible, Units or CustomSpacing invalidates the owning designer so it
 * repaints, while Snap only stores a flag. SnapToGrid and DrawBandGrid both work from the minor
 * step, which is the major spacing divided by the minor count.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using C1.Win.FlexReport.FlexDesigner;
using C1.Util.DX;
using C1.Util.DX.Direct2D;

namespace C1.Win.FlexReport
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Grid
    {
        internal const bool def_Visible = true;
        internal const bool def_Snap = false;
        internal const GridUnits def_Units = GridUnits.Auto; // => Metric or English
        /// <summary>
        /// 1440 twips is one inch.
        /// </summary>
        internal const int def_CustomSpacing = 1440;

        private C1FlexReportDesigner _owner;
        /// <summary>
        /// Distance between major lines in DIPs. Only the Units and CustomSpacing setters write it.
        /// </summary>
        private float _major;
        /// <summary>
        /// Number of minor cells in one major cell. It is also the modulus that decides which drawn
        /// line gets the major color.
        /// </summary>
        private int _minorPerMajor;

        private bool _visible = true;
        private bool _snap;
        private GridUnits _units;
        private int _customSpacing = 1440;

        internal Grid(C1FlexReportDesigner owner)
        {
            _owner = owner;
            // This goes through the setter rather than the field so _major and _minorPerMajor get
            // computed. Without it both stay zero, and the minor step would divide by a zero
            // count.
            Units = def_Units;
        }

        [DefaultValue(def_Visible)]
        [Description("Indicates whether the grid is visible.")]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                _owner.Invalidate();
            }
        }

        [DefaultValue(def_Snap)]
        [Description("Indicates whether mouse editing actions should snap to grid measurements.")]
        public bool Snap
        {
            get { return _snap; }
            // Unlike the other setters this does not invalidate the owner, because nothing drawn
            // depends on it.
            set { _snap = value; }
        }

        [DefaultValue(def_Units)]
        [Description("The grid units.")]
        public GridUnits Units
        {
            get { return _units; }
            set
            {
                _units = value;
                GridUnits units = value;
                // Auto is resolved against the current region only when the property is set.
                // _units keeps the value Auto.
                if (units == GridUnits.Auto)
                    units = RegionInfo.CurrentRegion.IsMetric ? GridUnits.Metric : GridUnits.English;

                switch (units)
                {
                    case GridUnits.Metric:
                        // About 37.8 DIPs per centimeter, so the minor step is about 18.9.
                        _major = 96f / 2.54f; // 1 cm
                        _minorPerMajor = 2; // 0.5 cm (minor grid)
                        break;

                    case GridUnits.English:
                        // The minor step is 96 / 8 = 12 DIPs.
                        _major = 96f; // 1 inch
                        _minorPerMajor = 8; // 0.125 inch (minor grid)
                        break;

                    case GridUnits.Custom:
                        _major = FlexDesigner.DesignerUtil.TwipsToDips(_customSpacing);
                        _minorPerMajor = 1;
                        break;
                }

                UpdateOwner();
            }
        }

        [DefaultValue(def_CustomSpacing)]
        [Description("Specifies the number of twips per tick mark when the Units property is " +
            "set to Custom (only major grid lines are drawn in this case).")]
        public int CustomSpacing
        {
            get { return _customSpacing; }
            set
            {
                // Clamped to the range 200..14400 twips, so 100 becomes 200 and 20000 becomes
                // 14400.
                _customSpacing = Math.Max(200, Math.Min(14400, value));
                // The spacing is recomputed only while Custom is selected. Otherwise the value is
                // kept for a later switch to Custom.
                if (_units == GridUnits.Custom)
                {
                    _major = FlexDesigner.DesignerUtil.TwipsToDips(_customSpacing);
                    _minorPerMajor = 1;
                }

                UpdateOwner();
            }
        }

        private void UpdateOwner()
        {
            _owner.Invalidate();
        }

        /// <summary>
        /// Rounds each edge to the nearest minor line in section coordinates, then rebuilds width
        /// and height from the rounded edges, so the size can change. With minor 12, Left 17 gives
        /// round(1.42) = 1, which is 12, and Right 50 gives 4, which is 48, so the width becomes
        /// 36.
        /// </summary>
        internal RectF SnapToGrid(RectF testRect, int bandIdx)
        {
            float offset = _owner.Bands[bandIdx].GetOffsetInSection(_owner);
            // Adds the band's offset inside its section before rounding and subtracts it again for
            // the result, so the grid lines up across the bands of one section.
            testRect.Y += offset;
            float minor = _major / (float)_minorPerMajor;
            int left = (int)Math.Round(testRect.Left / minor);
            int right = (int)Math.Round(testRect.Right / minor);
            int top = (int)Math.Round(testRect.Top / minor);
            int bottom = (int)Math.Round(testRect.Bottom / minor);
            return new RectF(left * minor,
                             top * minor - offset,
                             (right - left) * minor,
                             (bottom - top) * minor);
        }

        /// <summary>
        /// Draws the minor and major lines of one band. It returns early for a hidden or collapsed
        /// band, or for one shorter than a single minor step.
        /// </summary>
        internal void DrawBandGrid(int bandIdx, DeviceContext dc, IRenderResourcesProvider irrp)
        {
            if (!_owner.IsBandVisible(bandIdx))
                return;

            Band band = _owner.Bands[bandIdx];
            if (band.Collapsed)
                return;

            float top = (float)_owner.GetBandStartVertRulerMeasurement(bandIdx);
            float height = band.BodyHeight;
            float minor = _major / (float)_minorPerMajor;
            if (height < minor)
                return;

            // draw grid
            float strokeWidth = 0.5f / irrp.ZoomFactor;
            // The brush starts in the minor color. Each loop switches to the major color for a
            // major line only, then switches straight back.
            irrp.SolidBrush.SetColor(Theme.GridMinorColor);
            float maxX = band.SubSection.Owner.Width;
            float x0 = _owner.TopLeftOffset.X;
            // Lines are limited to the smaller of the section width and the visible content width
            // past the scroll offset x0, converted to unzoomed units.
            maxX = Math.Min((float)maxX, (_owner.ContentWidth - x0) / irrp.ZoomFactor);

            // draw vertical lines
            int minX = (int)Math.Floor(-x0 / irrp.ZoomFactor / minor) + 1;
            // Vertical line indices run from minX, the first index to the right of the
            // scrolled-away part, up to but not including ceil(maxX / minor). With x0 = 0, minX is
            // 1, so no line is drawn at the band's left edge.
            int numLines = (int)Math.Ceiling(maxX / minor);
            Point2F p0 = new Point2F(0, 0);
            Point2F p1 = new Point2F(0, height);
            for (int i = minX; i < numLines; ++i)
            {
                p0.X = p1.X = minor * i;
                // With English units every eighth index is major (i = 8 at 96 DIPs, i = 16 at
                // 192). With Custom units every line is major.
                bool major = (i % _minorPerMajor) == 0;
                if (major)
                    irrp.SolidBrush.SetColor(Theme.GridMajorColor);
                dc.DrawLine(p0, p1, irrp.SolidBrush, strokeWidth, irrp.D2DStrokeStyle);
                if (major)
                    irrp.SolidBrush.SetColor(Theme.GridMinorColor);
            }

            // draw horizontal lines
            p0 = new Point2F(-x0 / irrp.ZoomFactor, top);
            p1 = new Point2F(maxX, top);
            // Horizontal lines use i = 1 up to ceil(height / minor) - 1, so none falls on the
            // band's top edge or at or beyond its bottom. For example, height 100 and minor 12
            // give ceil(8.33) = 9, which draws lines i = 1..8 at 12..96.
            numLines = (int)Math.Ceiling(height / minor);
            for (int i = 1; i < numLines; ++i)
            {
                p0.Y = p1.Y = minor * i;
                bool major = (i % _minorPerMajor) == 0;
                if (major)
                    irrp.SolidBrush.SetColor(Theme.GridMajorColor);
                dc.DrawLine(p0, p1, irrp.SolidBrush, strokeWidth, irrp.D2DStrokeStyle);
                if (major)
                    irrp.SolidBrush.SetColor(Theme.GridMinorColor);
            }
        }
    }
}
