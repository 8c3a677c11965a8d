/*
 * Holds a copy of a progress line's settings: status date, visibility, line style and color,
 * antialiasing, and point shape and color. The ProgressLine constructor reads each value once. The
 * empty constructor leaves every field at its default, such as a null status date, false flags and
 * default colors.
 */
using System;
using System.Windows.Media;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class ProgressLineState
    {
        private DateTime? _statusDate;
        public DateTime? StatusDate
        {
            get { return _statusDate; }
            set { _statusDate = value; }
        }

        private bool _visible;
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        private ProgressLineStyle _lineStyle;
        public ProgressLineStyle LineStyle
        {
            get { return _lineStyle; }
            set { _lineStyle = value; }
        }

        private Color _lineColor;
        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; }
        }

        private bool _useAntialiasing;
        public bool UseAntialiasing
        {
            get { return _useAntialiasing; }
            set { _useAntialiasing = value; }
        }
        
        /// <summary>
        /// The point shape is stored as a plain int and copied from ProgressLine.PointShape as is,
        /// with no range check.
        /// </summary>
        private int _pointShape;
        public int PointShape
        {
            get { return _pointShape; }
            set { _pointShape = value; }
        }
       
        private Color _pointColor;
        public Color PointColor
        {
            get { return _pointColor; }
            set { _pointColor = value; }
        }

        public ProgressLineState()
        {
        }

        public ProgressLineState(ProgressLine pl)
        {
            // Each value is read once, and the state does not follow later changes made to pl.
            _statusDate = pl.StatusDate;
            _visible = pl.Visible;
            _lineStyle = pl.LineStyle;
            _lineColor = pl.LineColor;
            _useAntialiasing = pl.UseAntialiasing;
            _pointShape = pl.PointShape;
            _pointColor = pl.PointColor;
        }
    }
}
