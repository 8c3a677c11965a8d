// The designer's grid, written from its callers: its units set the tick the rulers are marked with (an eighth of an
// inch, a quarter of a centimetre, or a custom number of twips) and the spacing of the dots drawn in the sections;
// dragged fields snap to it.
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1ReportDesigner
{
    /// <summary>The grid of a <see cref="C1ReportDesigner"/>.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Grid
    {
        readonly C1ReportDesigner _owner;
        bool _visible = true;
        bool _snapToGrid = true;
        GridUnitsEnum _units = GridUnitsEnum.Auto;
        int _customSpacing = 180;
        Color _colorMajor = Color.Silver;
        Color _colorMinor = Color.Gainsboro;

        internal Grid(C1ReportDesigner owner)
        {
            _owner = owner;
        }

        /// <summary>Gets or sets whether the grid is drawn.</summary>
        [DefaultValue(true)]
        public bool Visible { get { return _visible; } set { _visible = value; _owner.Invalidate(); } }
        /// <summary>Gets or sets whether dragged fields snap to the grid.</summary>
        [DefaultValue(true)]
        public bool SnapToGrid { get { return _snapToGrid; } set { _snapToGrid = value; } }
        /// <summary>Gets or sets the units of the grid and rulers (Auto: metric where the region is).</summary>
        [DefaultValue(GridUnitsEnum.Auto)]
        public GridUnitsEnum Units { get { return _units; } set { _units = value; _owner.Invalidate(); } }
        /// <summary>Gets or sets the twips per tick when <see cref="Units"/> is Custom.</summary>
        [DefaultValue(180)]
        public int CustomSpacing { get { return _customSpacing; } set { _customSpacing = Math.Max(20, value); _owner.Invalidate(); } }
        /// <summary>Gets or sets the colour of the grid at each whole unit.</summary>
        public Color ColorMajor { get { return _colorMajor; } set { _colorMajor = value; _owner.Invalidate(); } }
        /// <summary>Gets or sets the colour of the grid between whole units.</summary>
        public Color ColorMinor { get { return _colorMinor; } set { _colorMinor = value; _owner.Invalidate(); } }

        GridUnitsEnum ActualUnits
        {
            get
            {
                if (_units != GridUnitsEnum.Auto) return _units;
                return System.Globalization.RegionInfo.CurrentRegion.IsMetric ? GridUnitsEnum.Metric : GridUnitsEnum.English;
            }
        }

        // twips of one tick
        double TickTwips
        {
            get
            {
                switch (ActualUnits)
                {
                    case GridUnitsEnum.Metric: return C1ReportDesigner.ONE_CM / 4.0;
                    case GridUnitsEnum.Custom: return _customSpacing;
                    default: return C1ReportDesigner.ONE_INCH / 8.0;
                }
            }
        }

        /// <summary>Pixels (unzoomed) of one tick.</summary>
        internal Point _pixPerTick
        {
            get
            {
                double t = TickTwips;
                return new Point(Math.Max(1, _owner.ToPixelsX(t)), Math.Max(1, _owner.ToPixelsY(t)));
            }
        }

        /// <summary>Ticks per whole unit (inch or centimetre); the rulers number every this many ticks.</summary>
        internal int _minorTicks
        {
            get { return ActualUnits == GridUnitsEnum.English ? 8 : 4; }
        }

        /// <summary>Draws the grid's dots over a section body (client rectangle, zoomed).</summary>
        internal void DrawGrid(Graphics g, Rectangle rc)
        {
            if (!_visible)
                return;
            double tx = _owner.ZoomValue(_owner.ToPixelsX(TickTwips) * 1.0), ty = _owner.ZoomValue(_owner.ToPixelsY(TickTwips) * 1.0);
            if (tx < 3 || ty < 3)
                return;
            int perUnit = _minorTicks;
            using (Brush minor = new SolidBrush(_colorMinor))
            using (Brush major = new SolidBrush(_colorMajor))
            {
                for (int j = 1; rc.Top + j * ty < rc.Bottom; j++)
                {
                    int y = rc.Top + (int)Math.Round(j * ty);
                    if (y < g.ClipBounds.Top || y > g.ClipBounds.Bottom) continue;
                    for (int i = 1; rc.Left + i * tx < rc.Right; i++)
                    {
                        int x = rc.Left + (int)Math.Round(i * tx);
                        g.FillRectangle(i % perUnit == 0 && j % perUnit == 0 ? major : minor, x, y, 1, 1);
                    }
                }
            }
        }
    }
}
