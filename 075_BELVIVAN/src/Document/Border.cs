namespace BELVIVAN.Document
{
    using System.ComponentModel;
    using BELVIVAN.Core;
    using BELVIVAN.Document.Serialization;
    using System;
    using System.Windows.Media;
    using System.Reflection;
    using SmartAssembly.Attributes;


    /// <summary>
    /// Represents a visual primitive that draws line borders around a rectangular area.
    /// </summary>
    public class Border : VisualPrimitive, IBorder
    {
        private Line _left;
        private Line _top;
        private Line _right;
        private Line _bottom;
        private CornerRadius _cornerRadius;
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="BELVIVAN.Document.Border"/> class.
        /// </summary>
        public Border()
        {
            _left = new Line();
            // Each side line's changes are forwarded so that the Border raises its own change
            // notification.
            _left.PropertyChanged += LinePropertyChanged;
            _top = new Line();
            _top.PropertyChanged += LinePropertyChanged;
            _right = new Line();
            _right.PropertyChanged += LinePropertyChanged;
            _bottom = new Line();
            _bottom.PropertyChanged += LinePropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BELVIVAN.Document.Border"/> class with <paramref name="width"/>, <paramref name="color"/>, and <paramref name="style"/> of each border.
        /// </summary>
        /// <param name="width">Specifies the width of border lines.</param>
        /// <param name="color">Specifies the color of border lines</param>
        /// <param name="style">Specifies the dash style of border lines.</param>
        public Border(double width, Color color, DashStyle style)
            : this()
        {
            Width = width;
            Color = color;
            Style = style;
        }

        #endregion

        #region serialization
#pragma warning disable S1172 // Unused method parameters should be removed

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeCornerRadius()
        {
            // Design-time serialization hook found by name, which is why renaming is excluded. It
            // is also why the method appears unused.
            return !_cornerRadius.Equals(CornerRadius.Default);
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetCornerRadius()
        {
            _cornerRadius = CornerRadius.Default;
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeLeft()
        {
            return _left.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetLeft()
        {
            _left.Reset();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeTop()
        {
            return _top.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetTop()
        {
            _top.Reset();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeRight()
        {
            return _right.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetRight()
        {
            _right.Reset();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeBottom()
        {
            return _bottom.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetBottom()
        {
            _bottom.Reset();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeStyle()
        {
            // Reads the combined Style, which is null when the sides differ. A null compares
            // unequal to None, so mixed styles are serialized.
            return Style != DashStyle.None;
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetStyle()
        {
            Style = DashStyle.None;
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeWidth()
        {
            // A null Width (sides differ) is unequal to 0, so mixed widths are serialized.
            return Width != 0;
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetWidth()
        {
            Width = 0;
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeColor()
        {
            // Color gives Transparent when the sides differ, so mixed colors compare against
            // Line.c_DefColor as Transparent.
            return !ColorEx.AreColorsEqual(Color, Line.c_DefColor);
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetColor()
        {
            Color = Line.c_DefColor;
        }
#pragma warning restore S1172 // Unused method parameters should be removed
        /// <summary>
        /// Indicates whether the border properties of the <see cref="BELVIVAN.Document.Border"/> object should be serialized.
        /// </summary>
        /// <returns>True if any of the border properties are not default, false otherwise.</returns>
        public bool ShouldSerialize()
        {
            // Serialized when any side or the corner radius differs from the default.
            return _left.ShouldSerialize() || _top.ShouldSerialize() || _right.ShouldSerialize() || _bottom.ShouldSerialize() || !_cornerRadius.Equals(CornerRadius.Default);
        }

        /// <summary>
        /// Resets border properties to defaults.
        /// </summary>
        public void Reset()
        {
            _left.Reset();
            _top.Reset();
            _right.Reset();
            _bottom.Reset();
            _cornerRadius = CornerRadius.Default;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion

        private void LinePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is null, signalling that the border changed as a whole rather than
            // one named property.
            OnPropertyChanged(null);
        }

        [DoNotObfuscate]
        internal void AssignFrom(IBorder source)
        {
            // Copies values into the existing lines, so the event subscriptions stay on the
            // Border's own Line objects.
            _left.AssignFrom(source.Left);
            _top.AssignFrom(source.Top);
            _right.AssignFrom(source.Right);
            _bottom.AssignFrom(source.Bottom);
            _cornerRadius = source.CornerRadius;
        }

        #region VisualPrimitive

        /// <summary>
        /// Returns a 32-bit signed integer hash code for the current instance of the <see cref="BELVIVAN.Document.Border"/> class.
        /// </summary>
        public override int GetHashCodeInt()
        {
            // An XOR of the parts is order-insensitive. For example, swapping identical left and
            // right lines leaves the hash unchanged.
            return _left.GetHashCodeInt() ^ _top.GetHashCodeInt() ^ _right.GetHashCodeInt() ^ _bottom.GetHashCodeInt() ^ _cornerRadius.GetHashCode();
        }

        /// <summary>
        /// Creates object the same as current one.
        /// </summary>
        /// <returns>New <see cref="BELVIVAN.Document.VisualPrimitive"/> object same as current one.</returns>
        public override VisualPrimitive CreateSame()
        {
            return new Border();
        }

        /// <summary>
        /// Returns string representation of current object.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return "(" + GetType().Name + ")";
        }

        /// <summary>
        /// Copies properties from <paramref name="source"/> object to current one.
        /// </summary>
        /// <param name="source">Object to copy values from.</param>
        public override void AssignFrom(VisualPrimitive source)
        {
            Border s = source as Border;
            if (s == null)
                return;

            // Copies into this border's own line instances rather than sharing the source's lines,
            // so the source stays independent.
            _left.AssignFrom(s._left);
            _top.AssignFrom(s._top);
            _right.AssignFrom(s._right);
            _bottom.AssignFrom(s._bottom);
            _cornerRadius = s._cornerRadius;
        }

        /// <summary>
        /// Compares <paramref name="v"/> object and current one.
        /// </summary>
        /// <param name="v">Object to compare with.</param>
        /// <returns><code>true</code> if current object is equal to <paramref name="v"/> object; otherwise <code>false</code>.</returns>
        public override bool Compare(VisualPrimitive v)
        {
            Border c = v as Border;
            return c != null && Compare(_left, c._left) && Compare(_top, c._top) && Compare(_right, c._right) && Compare(_bottom, c._bottom) && _cornerRadius.Equals(c._cornerRadius);
        }
        #endregion

        #region IBorder

        /// <summary>
        /// Radiuses of rounded corners.
        /// </summary>
        public BELVIVAN.Document.CornerRadius CornerRadius
        {
            get
            {
                return _cornerRadius;
            }
            set
            {
                if (_cornerRadius.Equals(value))
                    return;
                _cornerRadius = value;
                OnPropertyChanged(nameof(BELVIVAN.Document.Border.CornerRadius));
            }
        }

        /// <summary>
        /// Gets or sets <see cref="BELVIVAN.Document.Line"/> used to draw left border line.
        /// </summary>
        public Line Left
        {
            get
            {
                return _left;
            }
            set
            {
                // A side line can never be null. Other members dereference the lines without
                // checking.
                if (value == null)
                    throw new ArgumentException();
                if (_left == value)
                    return;
                // Unsubscribe from the old line before the swap. Otherwise a detached line would
                // still raise changes on this border.
                _left.PropertyChanged -= LinePropertyChanged;
                _left = value;
                _left.PropertyChanged += LinePropertyChanged;
                OnPropertyChanged(nameof(BELVIVAN.Document.Border.Left));
            }
        }

        /// <summary>
        /// Gets or sets <see cref="BELVIVAN.Document.Line"/> used to draw top border line.
        /// </summary>
        public Line Top
        {
            get
            {
                return _top;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException();
                if (_top == value)
                    return;
                _top.PropertyChanged -= LinePropertyChanged;
                _top = value;
                _top.PropertyChanged += LinePropertyChanged;
                OnPropertyChanged(nameof(BELVIVAN.Document.Border.Top));
            }
        }

        /// <summary>
        /// Gets or sets <see cref="BELVIVAN.Document.Line"/> used to draw right border line.
        /// </summary>
        public Line Right
        {
            get
            {
                return _right;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException();
                if (_right == value)
                    return;
                _right.PropertyChanged -= LinePropertyChanged;
                _right = value;
                _right.PropertyChanged += LinePropertyChanged;
                OnPropertyChanged(nameof(BELVIVAN.Document.Border.Right));
            }
        }

        /// <summary>
        /// Gets or sets <see cref="BELVIVAN.Document.Line"/> used to draw bottom border line.
        /// </summary>
        public Line Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException();
                if (_bottom == value)
                    return;
                _bottom.PropertyChanged -= LinePropertyChanged;
                _bottom = value;
                _bottom.PropertyChanged += LinePropertyChanged;
                OnPropertyChanged(nameof(BELVIVAN.Document.Border.Bottom));
            }
        }

        /// <summary>
        /// Gets or sets dash style for all border lines.
        /// </summary>
        public DashStyle? Style
        {
            get
            {
                return _left.Style == _top.Style && _left.Style == _right.Style && _left.Style == _bottom.Style ? _left.Style : (DashStyle?)null;
            }
            set
            {
                if (value != null)
                {
                    // The chained assignment sets every side to the same style. Null is ignored.
                    _bottom.Style = _right.Style = _top.Style = _left.Style = value.Value;
                }
            }
        }

        /// <summary>
        /// Gets or sets width for all border lines.
        /// </summary>
        public double? Width
        {
            get
            {
                return _left.Width == _top.Width && _left.Width == _right.Width && _left.Width == _bottom.Width ? (double?)_left.Width : null;
            }
            set
            {
                if (value != null)
                {
                    _bottom.Width = _right.Width = _top.Width = _left.Width = value.Value;
                }
            }
        }

        /// <summary>
        /// Gets or sets color for all border lines.
        /// </summary>
        public Color Color
        {
            get
            {
                // Transparent is returned both for mixed colors and for a real transparent color,
                // so callers cannot tell the two apart.
                return ColorEx.AreColorsEqual(_left.Color, _top.Color) && ColorEx.AreColorsEqual(_left.Color, _right.Color) && ColorEx.AreColorsEqual(_left.Color, _bottom.Color) ? _left.Color : ColorEx.Transparent;
            }
            set
            {
                // Unlike Style and Width, this setter has no null or unchanged-value guard.
                _bottom.Color = _right.Color = _top.Color = _left.Color = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="BELVIVAN.Document.ILine"/> used to draw left border line.
        /// </summary>
        ILine IBorder.Left
        {
            get { return _left; }
            set
            {
                // A Line instance is adopted directly, with event rewiring. Any other ILine is
                // copied into the current line.
                Line v = value as Line;
                if (v != null)
                {
                    Left = v;
                }
                else
                {
                    _left.AssignFrom(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="BELVIVAN.Document.ILine"/> used to draw top border line.
        /// </summary>
        ILine IBorder.Top
        {
            get { return _top; }
            set
            {
                Line v = value as Line;
                if (v != null)
                {
                    Top = v;
                }
                else
                {
                    _top.AssignFrom(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="BELVIVAN.Document.ILine"/> used to draw right border line.
        /// </summary>
        ILine IBorder.Right
        {
            get { return _right; }
            set
            {
                Line v = value as Line;
                if (v != null)
                {
                    Right = v;
                }
                else
                {
                    _right.AssignFrom(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="BELVIVAN.Document.ILine"/> used to draw bottom border line.
        /// </summary>
        ILine IBorder.Bottom
        {
            get { return _bottom; }
            set
            {
                Line v = value as Line;
                if (v != null)
                {
                    Bottom = v;
                }
                else
                {
                    _bottom.AssignFrom(value);
                }
            }
        }
        #endregion

        #region Props table
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : PropsTable<Border>
        {
            private const string c_Left = "Left";
            private const string c_Top = "Top";
            private const string c_Right = "Right";
            private const string c_Bottom = "Bottom";
            private const string c_CornerRadius = "CornerRadius";

            public PropsTable()
            {
                RegisterProp(c_Left,
                    (w, o) =>
                    {
                        // Sides still at their defaults are skipped on write. On read, ReadObject
                        // fills the existing line, so a missing key leaves the current values.
                        if (o._left.ShouldSerialize())
                        {
                            w.WriteObject(c_Left, o._left);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._left);
                    });
                RegisterProp(c_Top,
                    (w, o) =>
                    {
                        if (o._top.ShouldSerialize())
                        {
                            w.WriteObject(c_Top, o._top);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._top);
                    });
                RegisterProp(c_Right,
                    (w, o) =>
                    {
                        if (o._right.ShouldSerialize())
                        {
                            w.WriteObject(c_Right, o._right);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._right);
                    });
                RegisterProp(c_Bottom,
                    (w, o) =>
                    {
                        if (o._bottom.ShouldSerialize())
                        {
                            w.WriteObject(c_Bottom, o._bottom);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._bottom);
                    });
                RegisterProp(c_CornerRadius,
                    (w, o) =>
                    {
                        w.WriteCornerRadius(c_CornerRadius, o._cornerRadius, CornerRadius.Default);
                    },
                    (r, o) =>
                    {
                        // The read replaces the radius field directly, without raising a
                        // CornerRadius change.
                        o._cornerRadius = r.ReadCornerRadius();
                    });
            }
        }
        #endregion
    }
}
