// The gradient brushes with start/end colours (095's, read by the step with the back ends) as visual primitives for
// the WPF report engine (037), as 095's added/Model/Part090.Brushes.cs makes them for the WinForms report: cloned,
// compared and hashed by value (their colours, stops, points and centre). Built with the back ends only
// (-p:WpfBackEndTrial=false leaves it out with them).
using BELVIVAN.Core;

namespace BELVIVAN.Document
{
    public abstract partial class C1GradientBrushBase
    {
        public override void AssignFrom(VisualPrimitive source)
        {
            C1GradientBrushBase b = source as C1GradientBrushBase;
            if (b == null || b == this)
                return;
            StartColor = b._startColor;
            EndColor = b._endColor;
            _gradientStops.Clear();
            foreach (GradientStop stop in b._gradientStops)
                _gradientStops.Add(new GradientStop(stop.Color, stop.Position));
        }

        public override bool Compare(VisualPrimitive v)
        {
            if (!base.Compare(v))
                return false;
            C1GradientBrushBase b = (C1GradientBrushBase)v;
            if (!ColorEx.AreColorsEqual(b._startColor, _startColor) || !ColorEx.AreColorsEqual(b._endColor, _endColor) || b._gradientStops.Count != _gradientStops.Count)
                return false;
            for (int i = 0; i < _gradientStops.Count; i++)
                if (!ColorEx.AreColorsEqual(b._gradientStops[i].Color, _gradientStops[i].Color) || b._gradientStops[i].Position != _gradientStops[i].Position)
                    return false;
            return true;
        }

        public override int GetHashCodeInt()
        {
            int hash = base.GetHashCodeInt() ^ _startColor.ToArgb() ^ (_endColor.ToArgb() * 31);
            foreach (GradientStop stop in _gradientStops)
                hash = hash * 31 ^ stop.Color.ToArgb() ^ stop.Position.GetHashCode();
            return hash;
        }
    }

    public partial class C1LinearBrush
    {
        public override void AssignFrom(VisualPrimitive source)
        {
            base.AssignFrom(source);
            C1LinearBrush b = source as C1LinearBrush;
            if (b == null || b == this)
                return;
            StartPoint = b._startPoint;
            EndPoint = b._endPoint;
        }

        public override bool Compare(VisualPrimitive v)
        {
            return base.Compare(v) && ((C1LinearBrush)v)._startPoint == _startPoint && ((C1LinearBrush)v)._endPoint == _endPoint;
        }

        public override int GetHashCodeInt()
        {
            return base.GetHashCodeInt() ^ _startPoint.GetHashCode() ^ (_endPoint.GetHashCode() * 31);
        }
    }

    public partial class C1RadialBrush
    {
        public override void AssignFrom(VisualPrimitive source)
        {
            base.AssignFrom(source);
            C1RadialBrush b = source as C1RadialBrush;
            if (b == null || b == this)
                return;
            Center = b._center;
            SurroundColor = b._surroundColor;
        }

        public override bool Compare(VisualPrimitive v)
        {
            return base.Compare(v) && ((C1RadialBrush)v)._center == _center && ColorEx.AreColorsEqual(((C1RadialBrush)v)._surroundColor, _surroundColor);
        }

        public override int GetHashCodeInt()
        {
            return base.GetHashCodeInt() ^ _center.GetHashCode() ^ _surroundColor.ToArgb();
        }
    }
}
