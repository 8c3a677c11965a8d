/*
 * Border holds four separate Line edges plus a corner radius. It exposes Style, Width and Color as
 * aggregate values: reading one returns a value only when all four edges agree, and writing one
 * sets all four edges at once. The border owns its edge lines and subscribes to each of them, so a
 * change to any edge is forwarded as a change notification of the border itself. Persistence goes
 * through a static props table whose delegates write the edges and read data back into the
 * existing edge objects, while the ShouldSerialize/Reset method pairs follow the designer naming
 * convention. AssignFrom, Compare and GetHashCodeInt all walk the same five members: the four
 * edges and the corner radius.
 */
using C1.Win.Document.Serialization;
using C1.Win.Interop;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.Document
{
    /// <summary>
    /// Specifies border that is drawn around the element.
    /// </summary>
    [TypeConverter(typeof(BorderConverter))]
    public class Border : VisualPrimitive, IBorder
    {
        /// <summary>
        /// No edge field is ever null: the constructor creates all four and the public edge setters
        /// reject null, so members dereference them without checks.
        /// </summary>
        private Line _left;
        private Line _top;
        private Line _right;
        private Line _bottom;

        /// <summary>
        /// The corner radius is the only state not held by the edges; serialization and reset
        /// compare it against CornerRadius.Default.
        /// </summary>
        private CornerRadius _cornerRadius;

        #region ** serialization

        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeCornerRadius()
        {
            // The radius is persisted only when it differs from CornerRadius.Default.
            return !_cornerRadius.Equals(CornerRadius.Default);
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetCornerRadius()
        {
            _cornerRadius = CornerRadius.Default;
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeLeft()
        {
            // The per-edge pairs delegate to the Line itself, so the Line decides what counts as a
            // default edge.
            return _left.ShouldSerialize();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetLeft()
        {
            // Resets the edge object in place rather than replacing it, so its change subscription
            // stays wired.
            _left.Reset();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeTop()
        {
            return _top.ShouldSerialize();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetTop()
        {
            _top.Reset();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeRight()
        {
            return _right.ShouldSerialize();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetRight()
        {
            _right.Reset();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeBottom()
        {
            return _bottom.ShouldSerialize();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetBottom()
        {
            _bottom.Reset();
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeStyle()
        {
            // Style is null when the edges differ, and null is not equal to DashStyle.None, so a
            // border with mixed edge styles is reported as needing serialization.
            return Style != DashStyle.None;
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetStyle()
        {
            // Assigning None through the aggregate setter writes it to all four edges.
            Style = DashStyle.None;
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeWidth()
        {
            // Width is null when the edges differ, so mixed widths also count as non-default; for
            // example, edges of 1, 1, 1 and 2 give null, which is not 0.0.
            return Width != 0.0;
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetWidth()
        {
            Width = 0;
        }

        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeColor()
        {
            // Colors are compared with C1Colors.AreColorsEqual, the same test the Color getter
            // uses to decide whether the edges agree.
            return !C1Colors.AreColorsEqual(Color, Line.c_DefColor);
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetColor()
        {
            Color = Line.c_DefColor;
        }

        /// <summary>
        /// Returns true if any member of this object shold be serialized.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerialize()
        {
            // Style, Width and Color are left out because they derive from the edges, so checking
            // the edges already covers them.
            return _left.ShouldSerialize() ||
                _top.ShouldSerialize() ||
                _right.ShouldSerialize() ||
                _bottom.ShouldSerialize() ||
                !_cornerRadius.Equals(CornerRadius.Default);
        }

        /// <summary>
        /// Resets the value of this object to its default value.
        /// </summary>
        public void Reset()
        {
            // Each edge is reset in place, keeping the same Line instances and their
            // subscriptions. The corner radius is set through its field, so no CornerRadius
            // notification is raised.
            _left.Reset();
            _top.Reset();
            _right.Reset();
            _bottom.Reset();
            _cornerRadius = CornerRadius.Default;
        }

        /// <summary>
        /// One table is shared by every Border; its delegates receive the target object as a
        /// parameter, so the table holds no per-instance state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        private class PropsTable : PropsTable<Border>
        {
            private const string c_Left = "Left";
            private const string c_Top = "Top";
            private const string c_Right = "Right";
            private const string c_Bottom = "Bottom";

            private const string c_CornerRadius = "CornerRadius";

            public PropsTable()
            {
                // An edge is written only when it reports non-default content. On read, the data
                // is loaded into the existing Line object, so the reference and its subscription
                // survive deserialization.
                RegisterProp(c_Left,
                    (w, o) => { if (o._left.ShouldSerialize()) w.WriteObject(c_Left, o._left); },
                    (r, o) => { r.ReadObject(o._left); });

                RegisterProp(c_Top,
                    (w, o) => { if (o._top.ShouldSerialize()) w.WriteObject(c_Top, o._top); },
                    (r, o) => { r.ReadObject(o._top); });

                RegisterProp(c_Right,
                    (w, o) => { if (o._right.ShouldSerialize()) w.WriteObject(c_Right, o._right); },
                    (r, o) => { r.ReadObject(o._right); });

                RegisterProp(c_Bottom,
                    (w, o) => { if (o._bottom.ShouldSerialize()) w.WriteObject(c_Bottom, o._bottom); },
                    (r, o) => { r.ReadObject(o._bottom); });

                // The radius is written together with CornerRadius.Default and read back by direct
                // assignment to the field, which bypasses the property setter and its
                // notification.
                RegisterProp(c_CornerRadius,
                    (w, o) => w.WriteCornerRadius(c_CornerRadius, o._cornerRadius, CornerRadius.Default),
                    (r, o) => o._cornerRadius = r.ReadCornerRadius());
            }
        }
        #endregion

        //--------------------------------------------------------------
        // ** ctor
        /// <summary>
        /// Initializes new instance of the <see cref="Border"/> object.
        /// </summary>
        public Border()
        {
            // The lines must exist before any other member runs, because every member dereferences
            // them. Each edge is subscribed so that its changes surface as border changes.
            _left = new Line();
            _left.PropertyChanged += new PropertyChangedEventHandler(LinePropertyChanged);
            _top = new Line();
            _top.PropertyChanged += new PropertyChangedEventHandler(LinePropertyChanged);
            _right = new Line();
            _right.PropertyChanged += new PropertyChangedEventHandler(LinePropertyChanged);
            _bottom = new Line();
            _bottom.PropertyChanged += new PropertyChangedEventHandler(LinePropertyChanged);
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Border"/> object.
        /// </summary>
        public Border(double width, Color color, DashStyle style)
            : this()
        {
            // This runs after this() has created the edges, and each aggregate setter fans its
            // value out to all four; for example, a width of 1 yields four edges of width 1.
            Width = width;
            Color = color;
            Style = style;
        }

        private void LinePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // It passes null instead of a property name because a single edge change can alter
            // several derived values at once, such as Style, Width and Color.
            OnPropertyChanged(null);
        }

        internal void AssignFrom(IBorder source)
        {
            // It calls AssignFrom on the existing edges instead of storing the source's Line
            // references, so the fields keep their own instances and subscriptions; the radius is
            // set without notification.
            _left.AssignFrom(source.Left);
            _top.AssignFrom(source.Top);
            _right.AssignFrom(source.Right);
            _bottom.AssignFrom(source.Bottom);
            _cornerRadius = source.CornerRadius;
        }

        //--------------------------------------------------------------------
        // ** object model
        /// <summary>
        /// Specifies the corners' radius of the rounded border.
        /// </summary>
        [C1Description("Border.CornerRadius", "Defines the corners' radii of the rounded border.")]
        public CornerRadius CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                // An equal value returns early, so a no-op assignment raises no notification.
                if (_cornerRadius.Equals(value))
                    return;

                _cornerRadius = value;
                OnPropertyChanged("CornerRadius");
            }
        }

        /// <summary>
        /// Gets or sets left edge of the border.
        /// </summary>
        [C1Description("Border.Left", "Defines left edge of the border.")]
        public Line Left
        {
            get { return _left; }
            set
            {
                // Null is rejected because every other member assumes that all four edges exist.
                if (value == null)
                    throw new ArgumentException();

                // Assigning the same instance returns early, which also avoids unsubscribing and
                // resubscribing the same handler.
                if (_left == value)
                    return;

                // The old line must be unsubscribed first; otherwise, edits to a line no longer
                // attached would still raise notifications on this border.
                _left.PropertyChanged -= new PropertyChangedEventHandler(LinePropertyChanged);
                _left = value;
                _left.PropertyChanged += new PropertyChangedEventHandler(LinePropertyChanged);
                OnPropertyChanged("Left");
            }
        }

        /// <summary>
        /// Gets or sets top edge of the border.
        /// </summary>
        [C1Description("Border.Top", "Defines top edge of the border.")]
        public Line Top
        {
            get { return _top; }
            set
            {
                if (value == null)
                    throw new ArgumentException();

                if (_top == value)
                    return;

                // This uses the same rewiring as Left: unsubscribe the old edge, subscribe the new
                // one, then notify.
                _top.PropertyChanged -= new PropertyChangedEventHandler(LinePropertyChanged);
                _top = value;
                _top.PropertyChanged += new PropertyChangedEventHandler(LinePropertyChanged);
                OnPropertyChanged("Top");
            }
        }

        /// <summary>
        /// Gets or sets right edge of the border.
        /// </summary>
        [C1Description("Border.Right", "Defines right edge of the border.")]
        public Line Right
        {
            get { return _right; }
            set
            {
                if (value == null)
                    throw new ArgumentException();

                if (_right == value)
                    return;

                _right.PropertyChanged -= new PropertyChangedEventHandler(LinePropertyChanged);
                _right = value;
                _right.PropertyChanged += new PropertyChangedEventHandler(LinePropertyChanged);
                OnPropertyChanged("Right");
            }
        }

        /// <summary>
        /// Gets or sets bottom edge of the border.
        /// </summary>
        [C1Description("Border.Bottom", "Defines bottom edge of the border.")]
        public Line Bottom
        {
            get { return _bottom; }
            set
            {
                if (value == null)
                    throw new ArgumentException();

                if (_bottom == value)
                    return;

                _bottom.PropertyChanged -= new PropertyChangedEventHandler(LinePropertyChanged);
                _bottom = value;
                _bottom.PropertyChanged += new PropertyChangedEventHandler(LinePropertyChanged);
                OnPropertyChanged("Bottom");
            }
        }

        /// <summary>
        /// Specifies the style of all sides of the border.
        /// </summary>
        /// <remarks>
        /// If not all edges have the same style, <b>null</b> is returned.
        /// </remarks>
        [C1Description("Border.Style", "Specifies the style of all sides of the border.")]
        public DashStyle? Style
        {
            get
            {
                // All four edge styles must be equal; if any one edge differs, even only the
                // bottom, the result is null.
                if (_left.Style == _top.Style &&
                    _left.Style == _right.Style &&
                    _left.Style == _bottom.Style)
                {
                    return _left.Style;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // A null value is ignored, so writing back a null read from a mixed border leaves
                // every edge unchanged.
                if (value != null)
                {
                    // The innermost assignment, to the bottom edge, runs first and its value
                    // passes leftward. Each edge setter may raise its own change, so one
                    // assignment can produce several border notifications.
                    _left.Style = _top.Style = _right.Style = _bottom.Style = value.Value;
                }
            }
        }

        /// <summary>
        /// Specifies the width of all sides of the border.
        /// </summary>
        /// <remarks>
        /// If not all edges have the same width, <b>null</b> is returned.
        /// </remarks>
        [C1Description("Border.Width", "Specifies the width of all sides of the border.")]
        public double? Width
        {
            get
            {
                // Widths are compared with exact double equality, so 1.0 and 0.9999999 count as
                // different and give null.
                if (_left.Width == _top.Width &&
                    _left.Width == _right.Width &&
                    _left.Width == _bottom.Width)
                {
                    return _left.Width;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // As with Style, a null value leaves the edges untouched.
                if (value != null)
                {
                    _left.Width = _top.Width = _right.Width = _bottom.Width = value.Value;
                }
            }
        }

        /// <summary>
        /// Specifies the color of all sides of the border.
        /// </summary>
        /// <remarks>
        /// If not all edges have the same color, <b>Color.Empty</b> is returned.
        /// </remarks>
        [C1Description("Border.Color", "Specifies the color of all sides of the border.")]
        public Color Color
        {
            get
            {
                // The left color is returned only when AreColorsEqual holds between it and each
                // other edge; otherwise, Color.Empty signals a mixed border.
                if (C1Colors.AreColorsEqual(_left.Color, _top.Color) &&
                    C1Colors.AreColorsEqual(_left.Color, _right.Color) &&
                    C1Colors.AreColorsEqual(_left.Color, _bottom.Color))
                {
                    return _left.Color;
                }
                else
                {
                    return Color.Empty;
                }
            }
            set
            {
                // Color.Empty is ignored, so writing back the result of a mixed-color read changes
                // nothing.
                if (!value.IsEmpty)
                {
                    _left.Color = _top.Color = _right.Color = _bottom.Color = value;
                }
            }
        }

        ILine IBorder.Left
        {
            get { return _left; }
            set
            {
                // A Line instance is adopted by reference through the public setter, which rewires
                // the subscription and notifies. Any other ILine implementation is copied into the
                // existing edge.
                if (value is Line)
                    Left = (Line)value;
                else
                    _left.AssignFrom(value);
            }
        }
        ILine IBorder.Top
        {
            get { return _top; }
            set
            {
                if (value is Line)
                    Top = (Line)value;
                else
                    _top.AssignFrom(value);
            }
        }
        ILine IBorder.Right
        {
            get { return _right; }
            set
            {
                if (value is Line)
                    Right = (Line)value;
                else
                    _right.AssignFrom(value);
            }
        }
        ILine IBorder.Bottom
        {
            get { return _bottom; }
            set
            {
                if (value is Line)
                    Bottom = (Line)value;
                else
                    _bottom.AssignFrom(value);
            }
        }

        //--------------------------------------------------------------
        // ** implementation

        //--------------------------------------------------------------------
        // ** IReadablePrimitive

        /// <summary>
        /// Generates a hash code for the object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCodeInt()
        {
            // XOR makes the combination order-independent, so a border whose left and top edges
            // are swapped hashes the same; Compare still tells them apart member by member.
            return _left.GetHashCodeInt() ^
                _top.GetHashCodeInt() ^
                _right.GetHashCodeInt() ^
                _bottom.GetHashCodeInt() ^
                _cornerRadius.GetHashCode();
        }

        /// <summary>
        /// Creates a new object, which is the same type as this object.
        /// </summary>
        /// <returns></returns>
        public override VisualPrimitive CreateSame()
        {
            // This returns a default border rather than a copy; pair it with AssignFrom to
            // duplicate an existing one.
            return new Border();
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only the runtime type name is shown, such as "(Border)", so a subclass shows its own
            // name.
            return "(" + GetType().Name + ")";
        }

        //--------------------------------------------------------------------
        // ** IWritablePrimitive

        /// <summary>
        /// Copies all properties from given primitive to this object.
        /// </summary>
        /// <param name="source"></param>
        public override void AssignFrom(VisualPrimitive source)
        {
            // A source that is not a Border is ignored, leaving this object unchanged.
            Border s = source as Border;
            if (s == null)
                return;

            // Edge values go into the existing Line objects so their subscriptions stay in place,
            // while the corner radius is taken as a value.
            _left.AssignFrom(s._left);
            _top.AssignFrom(s._top);
            _right.AssignFrom(s._right);
            _bottom.AssignFrom(s._bottom);
            _cornerRadius = s._cornerRadius;
        }

        /// <summary>
        /// Returns true if all properties of this object has the same values as corresponding
        /// properties of given object.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public override bool Compare(VisualPrimitive v)
        {
            Border s = v as Border;
            // A null or non-Border argument yields false, and each edge is checked with the base
            // Compare helper.
            return s != null && 
                Compare(_left, s._left) &&
                Compare(_top, s._top) &&
                Compare(_right, s._right) &&
                Compare(_bottom, s._bottom) &&
                _cornerRadius.Equals(s._cornerRadius);
        }
    }
}
