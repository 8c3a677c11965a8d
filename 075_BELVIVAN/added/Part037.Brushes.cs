// The brushes as the WPF report engine (037) uses them, as 095's added/Model/Part090.Brushes.cs makes them for the
// WinForms report: visual primitives like Line and Border (cloned, compared and hashed by value: VisualPrimitive.Clone/
// Compare/GetHashCodeInt), and a solid brush's colour set while a legacy report is read (SetColor, without a change
// notification). A brush writes and reads itself (IC1Serializable), so its props table only hands on to that.
// Colours compare by their ARGB channels (ColorEx.AreColorsEqual). The gradient brushes with start/end colours
// (C1GradientBrushBase, C1LinearBrush, C1RadialBrush) build with the back ends only: Part037.GradientBrushes.cs.
using System;
using BELVIVAN.Core;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Document
{
    public abstract partial class C1Brush : VisualPrimitive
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
        public void SetColor(System.Windows.Media.Color color)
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
            return base.Compare(v) && ColorEx.AreColorsEqual(((C1SolidBrush)v)._color, _color);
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
            GradientStops.Clear();
            foreach (C1GradientStop stop in b.GradientStops)
                GradientStops.Add(stop);
            OnPropertyChanged("GradientStops");
        }

        public override bool Compare(VisualPrimitive v)
        {
            if (!base.Compare(v))
                return false;
            C1GradientBrush b = (C1GradientBrush)v;
            if (b.GradientStops.Count != GradientStops.Count)
                return false;
            for (int i = 0; i < GradientStops.Count; i++)
                if (!ColorEx.AreColorsEqual(b.GradientStops[i].Color, GradientStops[i].Color) || b.GradientStops[i].Offset != GradientStops[i].Offset)
                    return false;
            return true;
        }

        public override int GetHashCodeInt()
        {
            int hash = base.GetHashCodeInt();
            foreach (C1GradientStop stop in GradientStops)
                hash = hash * 31 ^ stop.Color.ToArgb() ^ stop.Offset.GetHashCode();
            return hash;
        }
    }
}
