// The gradient brushes the graphics back ends fill with (C1GdiGraphics, C1DXGraphics, C1HtmlGraphics), in no
// part: written from their callers. Stops are placed at a position from 0 (start) to 1 (end).
using System.Collections.ObjectModel;
using System.Drawing;
using C1.Win.Document.Serialization;
using Point = C1.Win.Interop.Point;

namespace C1.Win.Document
{
    /// <summary>A colour at a position (0 to 1) of a gradient.</summary>
    public class GradientStop
    {
        public GradientStop()
        {
        }

        public GradientStop(Color color, double position)
        {
            Color = color;
            Position = position;
        }

        public Color Color { get; set; }

        public double Position { get; set; }
    }

    /// <summary>The stops of a gradient brush.</summary>
    public class GradientStopCollection : Collection<GradientStop>
    {
    }

    /// <summary>The base of the linear and radial brushes: start and end colours with stops between them.</summary>
    public abstract partial class C1GradientBrushBase : C1Brush
    {
        private readonly GradientStopCollection _gradientStops = new GradientStopCollection();
        private Color _startColor;
        private Color _endColor;

        public Color StartColor
        {
            get { return _startColor; }
            set { _startColor = value; OnPropertyChanged("StartColor"); }
        }

        public Color EndColor
        {
            get { return _endColor; }
            set { _endColor = value; OnPropertyChanged("EndColor"); }
        }

        public GradientStopCollection GradientStops
        {
            get { return _gradientStops; }
        }

        /// <summary>The start colour (as the export filters and the HTML back end name it).</summary>
        public Color Color1
        {
            get { return StartColor; }
            set { StartColor = value; }
        }

        /// <summary>The end colour (as the export filters and the HTML back end name it).</summary>
        public Color Color2
        {
            get { return EndColor; }
            set { EndColor = value; }
        }

        public override bool IsVisible(C1.Win.Interop.Rect bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return false;
            if (_startColor.A != 0 || _endColor.A != 0)
                return true;
            foreach (var stop in _gradientStops)
                if (stop != null && stop.Color.A != 0)
                    return true;
            return false;
        }

        protected override void Serialize(C1WriterBase writer)
        {
            writer.WriteColor("StartColor", _startColor, Color.Empty);
            writer.WriteColor("EndColor", _endColor, Color.Empty);
        }

        protected override void ReadProp(C1ReaderBase reader)
        {
            switch (reader.PropName)
            {
                case "StartColor":
                    _startColor = reader.ReadColor();
                    break;
                case "EndColor":
                    _endColor = reader.ReadColor();
                    break;
            }
        }
    }

    /// <summary>A gradient along the line from StartPoint to EndPoint (relative to the filled bounds, 0 to 1).</summary>
    public partial class C1LinearBrush : C1GradientBrushBase
    {
        private Point _startPoint = new Point(0, 0);
        private Point _endPoint = new Point(1, 0);

        public Point StartPoint
        {
            get { return _startPoint; }
            set { _startPoint = value; OnPropertyChanged("StartPoint"); }
        }

        public Point EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; OnPropertyChanged("EndPoint"); }
        }

        protected override void Serialize(C1WriterBase writer)
        {
            base.Serialize(writer);
            writer.WritePoint("StartPoint", _startPoint);
            writer.WritePoint("EndPoint", _endPoint);
        }

        protected override void ReadProp(C1ReaderBase reader)
        {
            if (reader.PropName == "StartPoint")
                _startPoint = reader.ReadPoint();
            else if (reader.PropName == "EndPoint")
                _endPoint = reader.ReadPoint();
            else
                base.ReadProp(reader);
        }
    }

    /// <summary>A gradient from Center (relative to the filled bounds) outwards; SurroundColor fills what it leaves.</summary>
    public partial class C1RadialBrush : C1GradientBrushBase
    {
        private Point _center = new Point(0.5, 0.5);
        private Color _surroundColor;

        public Point Center
        {
            get { return _center; }
            set { _center = value; OnPropertyChanged("Center"); }
        }

        public Color SurroundColor
        {
            get { return _surroundColor; }
            set { _surroundColor = value; OnPropertyChanged("SurroundColor"); }
        }

        protected override void Serialize(C1WriterBase writer)
        {
            base.Serialize(writer);
            writer.WritePoint("Center", _center);
            writer.WriteColor("SurroundColor", _surroundColor, Color.Empty);
        }

        protected override void ReadProp(C1ReaderBase reader)
        {
            if (reader.PropName == "Center")
                _center = reader.ReadPoint();
            else if (reader.PropName == "SurroundColor")
                _surroundColor = reader.ReadColor();
            else
                base.ReadProp(reader);
        }
    }
}
