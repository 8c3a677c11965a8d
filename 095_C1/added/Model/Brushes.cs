// The brushes of the document model, written from their callers (Style, the serializer, the graphics back ends).
using System.ComponentModel;
using System.Drawing;
using C1.Win.Document.Serialization;

namespace C1.Win.Document
{
    /// <summary>
    /// The base of the brushes that fill backgrounds and shapes.
    /// </summary>
    public abstract partial class C1Brush : IC1Serializable, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            Serialize(writer);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            while (reader.ReadProp())
                ReadProp(reader);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            ReadProp(reader);
        }

        protected abstract void Serialize(C1WriterBase writer);

        protected abstract void ReadProp(C1ReaderBase reader);

        /// <summary>Whether the brush paints the same everywhere, so a fill can be clipped by shrinking its rectangle.</summary>
        public virtual bool IsSimple
        {
            get { return false; }
        }

        /// <summary>Whether filling the bounds with the brush shows anything.</summary>
        public abstract bool IsVisible(C1.Win.Interop.Rect bounds);
    }

    /// <summary>
    /// A brush of one colour.
    /// </summary>
    public partial class C1SolidBrush : C1Brush
    {
        private Color _color;

        public C1SolidBrush()
        {
        }

        public C1SolidBrush(Color color)
        {
            _color = color;
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        public override bool IsSimple
        {
            get { return true; }
        }

        public override bool IsVisible(C1.Win.Interop.Rect bounds)
        {
            return _color.A != 0 && bounds.Width > 0 && bounds.Height > 0;
        }

        protected override void Serialize(C1WriterBase writer)
        {
            writer.WriteColor("Color", _color, Color.Empty);
        }

        protected override void ReadProp(C1ReaderBase reader)
        {
            if (reader.PropName == "Color")
                _color = reader.ReadColor();
        }
    }

    /// <summary>A colour and its position (0 to 1) along a gradient.</summary>
    public struct C1GradientStop
    {
        public C1GradientStop(Color color, double offset)
        {
            Color = color;
            Offset = offset;
        }

        public Color Color;
        public double Offset;
    }

    /// <summary>The base of the gradient brushes (linear, radial): a list of stops.</summary>
    public abstract partial class C1GradientBrush : C1Brush
    {
        private readonly System.Collections.ObjectModel.Collection<C1GradientStop> _gradientStops = new System.Collections.ObjectModel.Collection<C1GradientStop>();

        public System.Collections.ObjectModel.Collection<C1GradientStop> GradientStops
        {
            get { return _gradientStops; }
        }

        /// <summary>The colour of the first stop (transparent without stops).</summary>
        public Color Color1
        {
            get { return _gradientStops.Count > 0 ? _gradientStops[0].Color : Color.Transparent; }
        }

        /// <summary>The colour of the last stop (transparent without stops).</summary>
        public Color Color2
        {
            get { return _gradientStops.Count > 0 ? _gradientStops[_gradientStops.Count - 1].Color : Color.Transparent; }
        }

        /// <summary>Shows something when some stop's colour does.</summary>
        public override bool IsVisible(C1.Win.Interop.Rect bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return false;
            foreach (var stop in _gradientStops)
                if (stop.Color.A != 0)
                    return true;
            return false;
        }
    }
}
