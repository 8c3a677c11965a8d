/*
 * Describes the font used for Gantt text: family, size, style, weight, brush and two decoration
 * flags, with change notifications. The Underline and Strikethrough setters keep a
 * TextDecorationCollection in step with their flags by adding or removing this object's own
 * decoration instances. Clone copies every value through the setters, so the copy fills a
 * collection of its own.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.GanttView
{
    internal class GanttViewFont : INotifyPropertyChanged
    {
        private bool _underline;
        private bool _strikethrough;
        private double _fontSize;
        private Brush _foreground;
        private FontFamily _fontFamily;
        private FontStyle _fontStyle;
        private FontWeight _fontWeight;
        private TextDecorationCollection _textDecorations;

        /// <summary>
        /// Each font object owns its two decoration instances; Contains and Remove in the flag
        /// setters find these same objects in the collection.
        /// </summary>
        private System.Windows.TextDecoration underline = new TextDecoration(TextDecorationLocation.Underline, null, 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended);
        private System.Windows.TextDecoration strikethrough = new TextDecoration(TextDecorationLocation.Strikethrough, null, 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended);

        /// <summary>
        /// Defaults are Segoe UI at 12 with normal style and weight and a black brush. Both flags
        /// start false with an empty decoration collection.
        /// </summary>
        public GanttViewFont()
        {
            _textDecorations = new TextDecorationCollection();
            _fontFamily = new FontFamily("Segoe UI");
            _fontSize = 12;
            _fontStyle = FontStyles.Normal;
            _fontWeight = FontWeights.Normal;
            _foreground = new SolidColorBrush(Colors.Black);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        internal void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Replacing the collection raises no notification and does not update the underline or
        /// strikethrough flags.
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            get { return _textDecorations; }
            set
            {
                _textDecorations = value;
            }
        }

        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize != value)
                {
                    _fontSize = value;
                    RaisePropertyChanged("FontSize");
                }
            }
        }

        public Brush Foreground
        {
            get { return _foreground; }
            set
            {
                // Brushes are compared by reference, so an equal-looking new brush still counts as
                // a change.
                if (_foreground != value)
                {
                    _foreground = value;
                    RaisePropertyChanged("Foreground");
                }
            }
        }

        public FontStyle FontStyle
        {
            get { return _fontStyle; }
            set
            {
                if (_fontStyle != value)
                {
                    _fontStyle = value;
                    RaisePropertyChanged("FontStyle");
                }
            }
        }

        public FontWeight FontWeight
        {
            get { return _fontWeight; }
            set
            {
                if (_fontWeight != value)
                {
                    _fontWeight = value;
                    RaisePropertyChanged("FontWeight");
                }
            }
        }

        public FontFamily FontFamily
        {
            get { return _fontFamily; }
            set
            {
                // Families are compared by Source name, and null is ignored. E.g. assigning a new
                // FontFamily("Segoe UI") over Segoe UI keeps the old instance and raises nothing.
                if (value != null && !_fontFamily.Source.Equals(value.Source))
                {
                    _fontFamily = value;
                    RaisePropertyChanged("FontFamily");
                }
            }
        }

        public bool Underline
        {
            get { return _underline; }
            // Raises a notification even when the value is unchanged. The Contains checks keep at
            // most one underline entry in the collection.
            set
            {
                _underline = value;
                if (_underline && !_textDecorations.Contains(underline))
                {
                    _textDecorations.Add(underline);
                }
                else if (!_underline && _textDecorations.Contains(underline))
                {
                    _textDecorations.Remove(underline);
                }
                RaisePropertyChanged("Underline");
            }
        }

        public bool Strikethrough
        {
            get { return _strikethrough; }
            set
            {
                _strikethrough = value;
                if (_strikethrough && !_textDecorations.Contains(strikethrough))
                {
                    _textDecorations.Add(strikethrough);
                }
                else if (!_strikethrough && _textDecorations.Contains(strikethrough))
                {
                    _textDecorations.Remove(strikethrough);
                }
                RaisePropertyChanged("Strikethrough");
            }
        }

        /// <summary>
        /// E.g. size 12 and Segoe UI give "12pt.Segoe UI". The size is formatted with the current
        /// culture, so 10.5 may appear as "10,5".
        /// </summary>
        public string Name { get { return FontSize.ToString() + "pt." + FontFamily.Source; } }

        /// <summary>
        /// The Underline and Strikethrough setters put the clone's own decoration instances into
        /// the clone's new collection, so later toggles on either font leave the other alone. The
        /// brush and family objects are shared by reference.
        /// </summary>
        public GanttViewFont Clone()
        {
            return new GanttViewFont()
            {
                FontFamily = FontFamily,
                FontSize = FontSize,
                FontStyle = FontStyle,
                FontWeight = FontWeight,
                Underline = Underline,
                Strikethrough = Strikethrough,
                Foreground = Foreground
            };
        }
    }
}
