// The brushes of the document model, written from their callers (Style, the serializer, the graphics back ends).
using System.ComponentModel;
using System.Drawing;
using C1.Win.Document.Serialization;

namespace C1.Win.Document
{
    /// <summary>
    /// The base of the brushes that fill backgrounds and shapes.
    /// </summary>
    public abstract class C1Brush : IC1Serializable, INotifyPropertyChanged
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
            while (reader.ReadNextProp())
                ReadProp(reader);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            ReadProp(reader);
        }

        protected abstract void Serialize(C1WriterBase writer);

        protected abstract void ReadProp(C1ReaderBase reader);
    }

    /// <summary>
    /// A brush of one colour.
    /// </summary>
    public class C1SolidBrush : C1Brush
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

}
