using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Represents a caption to be shown within a <see cref="C1BulletGraph"/> control. Captions are rendered 
    /// within an element's layout rectangle around the graph. The caption can be aligned and rotated
    /// independently from the rest of the graph.
    /// </summary>
    /// 
    public sealed class BulletGraphCaption : INotifyPropertyChanged
    {
        /// <summary>
        /// Each default is fixed at construction and is the reference for its ShouldSerializeX and
        /// ResetX methods.
        /// </summary>
        private string _defaultText;
        private string _text;
        private StringAlignment _defaultAlignment;
        private StringAlignment _alignment;
        private BulletGraphCaptionPosition _defaultPosition;
        private BulletGraphCaptionPosition _position;

        /// <summary>
        /// NaN means the size is assigned implicitly; it is also the reset value.
        /// </summary>
        private double _width = double.NaN;
        private double _height = double.NaN;

        internal BulletGraphCaption(string text, StringAlignment alignment, BulletGraphCaptionPosition position)
        {
            _defaultText = text;
            _defaultAlignment = alignment;
            _defaultPosition = position;
            // Applies the defaults. Any PropertyChanged raised here has no subscribers yet.
            Reset();
        }

        /// <summary>
        /// Occurs when the value of a property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The caption text.
        /// </summary>
        [C1Category("Appearance"), C1Description("BulletGraphCaption.Text", "The caption text.")]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeText()
        {
            // Requires a non-null default text. A null Text against a non-null default counts as
            // changed.
            return !_defaultText.Equals(Text);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetText()
        {
            Text = _defaultText;
        }

        /// <summary>
        /// Specifies the alignment of a text string relative to its layout rectangle.
        /// </summary>
        [C1Category("Appearance"), C1Description("BulletGraphCaption.Alignment", "Specifies the alignment of a text string relative to its layout rectangle.")]
        public StringAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    OnPropertyChanged("Alignment");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeAlignment()
        {
            return !_defaultAlignment.Equals(Alignment);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetAlignment()
        {
            Alignment = _defaultAlignment;
        }

        /// <summary>
        /// Determines the position of the caption relative to the graph.
        /// </summary>
        [C1Category("Appearance"), C1Description("BulletGraphCaption.Position", "Determines the position of the caption relative to the graph.")]
        public BulletGraphCaptionPosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged("Position");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializePosition()
        {
            return !_defaultPosition.Equals(Position);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetPosition()
        {
            Position = _defaultPosition;
        }

        /// <summary>
        /// Specifies the width of the caption. Set to NaN to assign the width implicitly.
        /// </summary>
        [C1Category("Appearance"), C1Description("BulletGraphCaption.Width", "Specifies the width of the caption.")]
        public double Width
        {
            get { return _width; }
            set
            {
                // double.Equals treats NaN as equal to NaN, unlike ==. Assigning NaN when the
                // width is already NaN therefore raises no event.
                if (!_width.Equals(value))
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeWidth()
        {
            // Uses Equals because `_width != double.NaN` would be true even for NaN.
            return !_width.Equals(double.NaN);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetWidth()
        {
            Width = double.NaN;
        }

        /// <summary>
        /// Specifies the height of the caption. Set to NaN to assign the height implicitly.
        /// </summary>
        [C1Category("Appearance"), C1Description("BulletGraphCaption.Height", "Specifies the height of the caption.")]
        public double Height
        {
            get { return _height; }
            set
            {
                // Same NaN-aware comparison as Width.
                if (!_height.Equals(value))
                {
                    _height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHeight()
        {
            return !_height.Equals(double.NaN);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHeight()
        {
            Height = double.NaN;
        }

        // resets all properties
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void Reset()
        {
            // Each reset raises its own PropertyChanged if its value actually changes.
            ResetText();
            ResetAlignment();
            ResetPosition();
            ResetWidth();
            ResetHeight();
        }

        // invoked by designer
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            // The designer serializes the caption if any single property differs from its default.
            return this.ShouldSerializeText() || this.ShouldSerializeAlignment() || this.ShouldSerializePosition() || this.ShouldSerializeWidth() || this.ShouldSerializeHeight();
        }       
    }

    /// <summary>
    /// Represents a caption's position relative to the main bullet graph area.
    /// </summary>
    public enum BulletGraphCaptionPosition
    {
        /// <summary>
        /// Indicates that the caption is rendered on the left of the graph, inside of the element's layout rectangle.
        /// </summary>
        Left,
        /// <summary>
        /// Indicates that the caption is rendered on the right of the graph, inside of the element's layout rectangle.
        /// </summary>
        Right,
        /// <summary>
        /// Indicates that the caption is rendered at the top of the graph, inside of the element's layout rectangle.
        /// </summary>
        Top,
        /// <summary>
        /// Indicates that the caption is rendered at the bottom of the graph, inside of the element's layout rectangle.
        /// </summary>
        Bottom,
    }

    /// <summary>
    /// Represents a performance or ranges to be painted on top of a scale within a <see cref="C1BulletGraph"/> control.
    /// </summary>
    public sealed class BulletGraphRange
    {
        private double _defaultFrom;
        private double _defaultTo;

        internal BulletGraphRange(C1GaugeRange range, double defaultFrom = double.NaN, double defaultTo = double.NaN)
        {
            Range = range;
            _defaultFrom = defaultFrom;
            _defaultTo = defaultTo;
            // Writes the defaults into the wrapped range, overwriting whatever From and To it held
            // when passed in.
            Reset();
        }

        internal C1GaugeRange Range { get; private set; }

        /// <summary>
        /// Specifies the value where the range starts. Set to Double.NaN to bind to graph's minimum.
        /// </summary>
        [C1Description("BulletGraphModel.From", "Specifies the value where the range starts. Set to Double.NaN to bind to graph's minimum.")]
        public double From
        {
            // Nothing is stored here; From and To live only in the wrapped C1GaugeRange.
            get { return Range.From; }
            set { Range.From = value; }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFrom()
        {
            // Equals makes a NaN default compare equal to a NaN value, so an unchanged NaN is not
            // serialized.
            return !_defaultFrom.Equals(From);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFrom()
        {
            From = _defaultFrom;
        }

        /// <summary>
        /// Specifies the value where the range ends. Set to Double.NaN to bind to graph's maximum.
        /// </summary>
        [C1Description("BulletGraphModel.To", "Specifies the value where the range ends. Set to Double.NaN to bind to graph's maximum.")]
        public double To
        {
            get { return Range.To; }
            set { Range.To = value; }
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeTo()
        {
            return !_defaultTo.Equals(To);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetTo()
        {
            To = _defaultTo;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void Reset()
        {
            ResetFrom();
            ResetTo();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            return this.ShouldSerializeFrom() || this.ShouldSerializeTo();
        }
    }

    /// <summary>
    /// Represents a single scale to be shown within a <see cref="C1BulletGraph"/> control.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public sealed class BulletGraphScale
    {
        /// <summary>
        /// Shared default for both intervals. It must stay in step with DefaultValue(10.0),
        /// ShouldSerialize and Reset.
        /// </summary>
        private const double c_interval = 10;

        internal BulletGraphScale()
        {
            Marks = new C1GaugeMarks();
            // Borders are turned off, and Origin is hidden, at construction; Reset does not
            // restore these.
            Marks.Border.LineStyle = C1GaugeBorderStyle.None;
            Labels = new C1GaugeLabels();
            Origin = new C1GaugeSingleMark();
            Origin.Border.LineStyle = C1GaugeBorderStyle.None;
            Origin.Visible = false;
            // Matches DefaultValue("") and the comparison in ShouldSerialize.
            Format = "";
            MarksInterval = c_interval;
            LabelsInterval = c_interval;
        }

        /// <summary>
        /// Indicates whether the control displays scale marks at runtime.
        /// </summary>
        [C1Category("Appearance"), C1Description("BulletGraphScale.ShowMarks", "Indicates whether the control displays scale marks at runtime."), DefaultValue(true)]
        public bool ShowMarks
        {
            get
            {
                // The constructor never sets Marks.Visible, so the DefaultValue(true) relies on
                // C1GaugeMarks' own initial value. The same holds for ShowLabels.
                return Marks.Visible;
            }
            set
            {
                Marks.Visible = value;
            }
        }

        /// <summary>
        /// Indicates whether the control displays scale labels at runtime.
        /// </summary>
        [C1Category("Appearance"), C1Description("BulletGraphScale.ShowLabels", "Indicates whether the control displays scale labels at runtime."), DefaultValue(true)]
        public bool ShowLabels
        {
            get
            {
                return Labels.Visible;
            }
            set
            {
                Labels.Visible = value;
            }
        }

        /// <summary>
        /// Standard or custom numeric format string for the labels. 
        /// </summary>
        /// 
        /// <remarks>
        /// <para>
        /// Please see the <see cref="IFormattable"/> interface documentation for more information on formatting 
        /// numbers to string using format specifiers.
        /// </para>
        /// </remarks>
        [C1Category("Appearance"), C1Description("C1GaugeLabels.Format", "Standard or custom numeric format string for the labels."), DefaultValue(""), Localizable(true)]
        public string Format
        {
            get
            {
                return Labels.Format;
            }
            set
            {
                Labels.Format = value;
            }
        }

        /// <summary>
        /// Value interval to draw each scale mark.
        /// </summary>
        [C1Category("Data"), C1Description("BulletGraphScale.ScaleInterval", "Value interval to draw each scale mark."), DefaultValue(10.0)]
        public double MarksInterval
        {
            get
            {
                return Marks.Interval;
            }
            set
            {
                Marks.Interval = value;
            }
        }

        /// <summary>
        /// Value interval to draw each scale label.
        /// </summary>
        [C1Category("Data"), C1Description("BulletGraphScale.LabelsInterval", "Value interval to draw each scale label."), DefaultValue(10.0)]
        public double LabelsInterval
        {
            get
            {
                return Labels.Interval;
            }
            set
            {
                Labels.Interval = value;
            }
        }

        internal C1GaugeSingleMark Origin { get; private set; }
        /// <summary>
        /// Created once in the constructor; the public properties above only forward to them.
        /// </summary>
        internal C1GaugeMarks Marks { get; private set; }
        internal C1GaugeLabels Labels { get; private set; }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            // Must mirror Reset and the DefaultValue attributes. A NaN interval compares unequal
            // with != and is therefore serialized.
            return !ShowMarks || !ShowLabels || MarksInterval != c_interval || LabelsInterval != c_interval || Format != "";
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void Reset()
        {
            ShowMarks = true;
            ShowLabels = true;
            MarksInterval = c_interval;
            LabelsInterval = c_interval;
            Format = "";
        }
    }
}
