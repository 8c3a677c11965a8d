// The brushes as the report engine (090) uses them: visual primitives like Line and Border (cloned, compared and
// hashed by value: VisualPrimitive.Clone/Compare/GetHashCodeInt), and a solid brush's colour set while a legacy
// report is read (SetColor, without a change notification). A brush writes and reads itself (IC1Serializable), so
// its props table only hands on to that. A brush is an IC1Observable: the report subscribes to its changes.
using System;
using System.Drawing;
using C1.Win.Document.Serialization;

namespace C1.Win.Document
{
    /// <summary>
    /// An object that reports changes of its settings (the report listens to its brushes through it).
    /// </summary>
    public interface IC1Observable : System.ComponentModel.INotifyPropertyChanged
    {
    }

    public abstract partial class C1Brush : VisualPrimitive, IC1Observable
    {
        private sealed class BrushPropsTable : IC1PropsTable
        {
            public static readonly BrushPropsTable Instance = new BrushPropsTable();

            public void Serialize(C1WriterBase writer, IC1Serializable obj)
            {
                obj.Serialize(writer);
            }

            public void Deserialize(C1ReaderBase reader, IC1Serializable obj)
            {
                obj.Deserialize(reader);
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return BrushPropsTable.Instance;
        }

        /// <summary>A new brush of the same kind, with its defaults.</summary>
        public override VisualPrimitive CreateSame()
        {
            return (VisualPrimitive)Activator.CreateInstance(GetType(), true);
        }

        /// <summary>Takes the settings of a brush of the same kind (the kinds override this for their own settings).</summary>
        public override void AssignFrom(VisualPrimitive source)
        {
        }

        /// <summary>Whether the brush is of the same kind with the same settings.</summary>
        public override bool Compare(VisualPrimitive v)
        {
            return v != null && v.GetType() == GetType();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override int GetHashCodeInt()
        {
            return GetType().GetHashCode();
        }
    }

    public partial class C1SolidBrush
    {
        /// <summary>Sets the colour without raising the change notification.</summary>
        public void SetColor(Color color)
        {
            _color = color;
        }

        public override void AssignFrom(VisualPrimitive source)
        {
            C1SolidBrush b = source as C1SolidBrush;
            if (b != null)
                Color = b._color;
        }

        public override bool Compare(VisualPrimitive v)
        {
            return base.Compare(v) && ((C1SolidBrush)v)._color.ToArgb() == _color.ToArgb();
        }

        public override int GetHashCodeInt()
        {
            return base.GetHashCodeInt() ^ _color.ToArgb();
        }
    }

    public abstract partial class C1GradientBrush
    {
        public override void AssignFrom(VisualPrimitive source)
        {
            C1GradientBrush b = source as C1GradientBrush;
            if (b == null || b == this)
                return;
            _gradientStops.Clear();
            foreach (C1GradientStop stop in b._gradientStops)
                _gradientStops.Add(stop);
            OnPropertyChanged("GradientStops");
        }

        public override bool Compare(VisualPrimitive v)
        {
            if (!base.Compare(v))
                return false;
            C1GradientBrush b = (C1GradientBrush)v;
            if (b._gradientStops.Count != _gradientStops.Count)
                return false;
            for (int i = 0; i < _gradientStops.Count; i++)
                if (b._gradientStops[i].Color.ToArgb() != _gradientStops[i].Color.ToArgb() || b._gradientStops[i].Offset != _gradientStops[i].Offset)
                    return false;
            return true;
        }

        public override int GetHashCodeInt()
        {
            int hash = base.GetHashCodeInt();
            foreach (C1GradientStop stop in _gradientStops)
                hash = hash * 31 ^ stop.Color.ToArgb() ^ stop.Offset.GetHashCode();
            return hash;
        }
    }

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
            if (b._startColor.ToArgb() != _startColor.ToArgb() || b._endColor.ToArgb() != _endColor.ToArgb() || b._gradientStops.Count != _gradientStops.Count)
                return false;
            for (int i = 0; i < _gradientStops.Count; i++)
                if (b._gradientStops[i].Color.ToArgb() != _gradientStops[i].Color.ToArgb() || b._gradientStops[i].Position != _gradientStops[i].Position)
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
            return base.Compare(v) && ((C1RadialBrush)v)._center == _center && ((C1RadialBrush)v)._surroundColor.ToArgb() == _surroundColor.ToArgb();
        }

        public override int GetHashCodeInt()
        {
            return base.GetHashCodeInt() ^ _center.GetHashCode() ^ _surroundColor.ToArgb();
        }
    }
}
