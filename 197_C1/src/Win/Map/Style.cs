/*
 * Implements layered styling for map elements. StyleObject keeps a dictionary of explicitly set
 * attributes and answers lookups from that dictionary, then from its parent chain, then from its
 * base, so unset values are inherited. Style, Border and CornerRadius expose these attributes as
 * typed properties and nest child objects (border, stroke, sides, corners) whose parent and base
 * links mirror those of their container. Each child is attached to its container with SetNotify,
 * so a NotifyChanges anywhere bubbles up to the outermost owner. Reparenting a Style or Border
 * cascades to its children so nested lookups stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.Map.Localization;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// Object with parent override mechanism.
    /// </summary>
    public abstract class StyleObject : NotifyObject
    {
        /// <summary>
        /// _base is fixed at construction and supplies fallback values, while _parent can be
        /// replaced through SetParent. _attrs holds only values set on this object, keyed by
        /// attribute name.
        /// </summary>
        private readonly StyleObject _base;
        private StyleObject _parent;
        private readonly IDictionary<string, object> _attrs = new Dictionary<string, object>();

        /// <summary>
        /// Create new instance.
        /// </summary>
        /// <param name="baseStyle">Base style, can be null</param>
        /// <param name="parentStyle">Parent style, can be null</param>
        protected StyleObject(StyleObject baseStyle, StyleObject parentStyle)
        {
            _base = baseStyle;
            _parent = parentStyle;
        }

        internal StyleObject GetParent()
        {
            return _parent;
        }

        internal virtual void SetParent(StyleObject parent)
        {
            // Replacing the parent can change every inherited value at once, so a notification is
            // raised even though no own attribute changed.
            _parent = parent;
            NotifyChanges();
        }

        internal bool HasAttribute(string name)
        {
            return _attrs.ContainsKey(name);
        }

         internal void SetAttribute(string name, object value)
        {
            // EqualityComparer<object>.Default calls Equals on the boxed values, so a boxed Color
            // or int equal to the stored one counts as a match and nothing is raised. Only this
            // object's own dictionary is checked. Assigning a value equal to an inherited one
            // still stores it and makes the attribute count as set for serialization.
            if (_attrs.ContainsKey(name) && EqualityComparer<object>.Default.Equals(_attrs[name], value))
            {
                return;
            }
            _attrs[name] = value;
            NotifyChanges();
        }

        internal object GetAttribute(string name)
        {
            // The lookup order is own value, then parent, then base. Once a parent exists, its
            // answer is returned as is, even null, and this object's base is consulted only when
            // there is no parent. For example, a Style with parent P where neither sets Font asks
            // P, and P, having no parent, asks its base, the shared default Style, which returns
            // the default font.
            if (_attrs.TryGetValue(name, out var value)) return value;
            if (_parent != null) return _parent.GetAttribute(name);
            if (_base != null) return _base.GetAttribute(name);
            return null;
        }

        internal void RemoveAttribute(string name)
        {
            // Notifies only when a value was actually removed, so removing an unset attribute
            // raises nothing.
            if (_attrs.ContainsKey(name))
            {
                _attrs.Remove(name);
                NotifyChanges();
            }
        }

        /// <summary>
        /// Determine if there are any property should to be serialized.
        /// </summary>
        internal virtual bool ShouldSerialize()
        {
            // Only own values count; inherited values are never reported as needing serialization.
            return _attrs.Count > 0;
        }

        /// <summary>
        /// Remove all properties.
        /// </summary>
        internal virtual void Reset()
        {
            // Clears own values without calling NotifyChanges. Style.Reset gets its notifications
            // from ResetBorder and ResetStroke, which it calls afterwards.
            _attrs.Clear();
        }
    }

    /// <summary>
    /// The style object to manipulate visual properties of an element (e.g. a polygon).
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Style : StyleObject, IMapStyle
    {
        /// <summary>
        /// Shared root holding the default of every Style attribute. Styles built through the
        /// public or parameterless constructor use it as their base.
        /// </summary>
        private static readonly Style _baseStyle;

        private static readonly Color DefBackColor = Color.Empty;
        private static readonly Color DefBackColor2 = Color.Empty;
        private const GradientStyle DefGradientStyle = GradientStyle.None;
        private static readonly Color DefForeColor = Color.Black;
        private const ContentAlignment DefAlignment = ContentAlignment.TopLeft;
        private static readonly Font DefFont = Control.DefaultFont;

        private readonly Border _border;
        private readonly Line _stroke;

        /// <summary>
        /// Static field initializers run before this body, so DefAlignment, DefFont and the other
        /// defaults are already set when they are stored here. The root itself has no base and no
        /// parent, and its border and stroke get null links as well.
        /// </summary>
        static Style()
        {
            _baseStyle = new Style(null, null);
            _baseStyle.SetAttribute("Alignment", DefAlignment); ;
            _baseStyle.SetAttribute("BackColor", DefBackColor);
            _baseStyle.SetAttribute("BackColor2", DefBackColor2);
            _baseStyle.SetAttribute("Font", DefFont);
            _baseStyle.SetAttribute("ForeColor", DefForeColor);
            _baseStyle.SetAttribute("GradientStyle", GradientStyle.None);
        }

        /// <summary>
        /// Takes its defaults from _baseStyle and starts with no parent.
        /// </summary>
        internal Style() : this(_baseStyle, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Style"/> class using specified parent style.
        /// </summary>
        /// <param name="parentStyle">The parent style.</param>
        public Style(Style parentStyle) : this(_baseStyle, parentStyle)
        {
        }

        /// <summary>
        /// Builds the border and stroke from the matching children of the base and parent styles,
        /// so sides and stroke inherit along the same chains as the style itself. Attaching them
        /// with SetNotify routes their changes into this style's NotifyChanges, which forwards
        /// further up.
        /// </summary>
        internal Style(Style baseStyle, Style parentStyle) : base(baseStyle, parentStyle)
        {
            _border = new Border(
                baseStyle == null ? null : baseStyle.Border,
                parentStyle == null ? null : parentStyle.Border);
            _stroke = new Line(
                baseStyle == null ? null : baseStyle.Stroke,
                parentStyle == null ? null : parentStyle.Stroke);
            _border.SetNotify(this);
            _stroke.SetNotify(this);
        }

        /// <summary>
        /// Gets alignment of the content.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.Alignment", "Gets or sets the alignment of the content.")]
        [NotifyParentProperty(true)]
        public ContentAlignment Alignment
        {
            get
            {
                // The cast unboxes whatever the chain resolves. A null result, when no object in
                // the consulted chain holds Alignment, would make the unboxing throw
                // NullReferenceException. The other value-typed getters behave the same way.
                return (ContentAlignment)GetAttribute("Alignment");
            }
            set
            {
                SetAttribute("Alignment", value);
            }
        }

        /// <summary>
        /// Follows the designer convention of ShouldSerialize&lt;Name&gt; and Reset&lt;Name&gt;,
        /// like the pairs below. Only an own value is written, and resetting removes it so the
        /// inherited value shows again.
        /// </summary>
        public bool ShouldSerializeAlignment()
        {
            return HasAttribute("Alignment");
        }
        public void ResetAlignment()
        {
            RemoveAttribute("Alignment");
        }

        /// <summary>
        /// Gets color of the background. May be inherited.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.BackColor", "Gets or sets the background color.")]
        [NotifyParentProperty(true)]
        public Color BackColor
        {
            get
            {
                return (Color)GetAttribute("BackColor");
            }
            set
            {
                SetAttribute("BackColor", value);
            }
        }

        public bool ShouldSerializeBackColor()
        {
            return HasAttribute("BackColor");
        }
        public void ResetBackColor()
        {
            RemoveAttribute("BackColor");
        }

        /// <summary>
        /// Gets second color for gradient background filling. May be inherited.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.BackColor2", "Gets or sets the second gradient background color.")]
        [NotifyParentProperty(true)]
        public Color BackColor2
        {
            get
            {
                return (Color)GetAttribute("BackColor2");
            }
            set
            {
                SetAttribute("BackColor2", value);
            }
        }

        public bool ShouldSerializeBackColor2()
        {
            return HasAttribute("BackColor2");
        }
        public void ResetBackColor2()
        {
            RemoveAttribute("BackColor2");
        }

        /// <summary>
        /// Gets gradient style for background filling. May be inherited.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.GradientStyle", "Gets or sets the type of gradient background filling.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefGradientStyle)]
        public GradientStyle GradientStyle
        {
            get
            {
                return (GradientStyle)GetAttribute("GradientStyle");
            }
            set
            {
                SetAttribute("GradientStyle", value);
            }
        }

        public bool ShouldSerializeGradientStyle()
        {
            return HasAttribute("GradientStyle");
        }
        public void ResetGradientStyle()
        {
            RemoveAttribute("GradientStyle");
        }

        /// <summary>
        /// Gets the font of text rendered by this style. May be inherited.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.Font", "Gets or sets the font object.")]
        [NotifyParentProperty(true)]
        public Font Font
        {
            get
            {
                return (Font)GetAttribute("Font");
            }
            set
            {
                // The only setter here that rejects null. A stored null would be returned by
                // lookups for this style and for styles inheriting from it, instead of a value
                // from further up the chain.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                SetAttribute("Font", value);
            }
        }

        public bool ShouldSerializeFont()
        {
            return HasAttribute("Font");
        }
        public void ResetFont()
        {
            RemoveAttribute("Font");
        }

        /// <summary>
        /// Gets the color of foreground text.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.ForeColor", "Gets or sets the foreground color.")]
        [NotifyParentProperty(true)]
        public Color ForeColor
        {
            get
            {
                return (Color)GetAttribute("ForeColor");
            }
            set
            {
                SetAttribute("ForeColor", value);
            }
        }

        public bool ShouldSerializeForeColor()
        {
            return HasAttribute("ForeColor");
        }
        public void ResetForeColor()
        {
            RemoveAttribute("ForeColor");
        }




        /// <summary>
        /// Gets the frame that surrounds an element.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.Border", "Gets the border object.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border
        {
            // Read-only: the border is created once in the constructor and edited in place, and
            // the designer serializes its contents.
            get
            {
                return _border;
            }
        }

        public bool ShouldSerializeBorder()
        {
            // Delegates to the border, which counts its own attributes and those of its sides and
            // corners.
            return _border.ShouldSerialize();
        }
        public void ResetBorder()
        {
            // Border.Reset does not call NotifyChanges itself, so this style raises the
            // notification after the border is cleared.
            _border.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets the line object for stroke line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Style.Stroke", "Gets the line object for stroke line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Stroke
        {
            get
            {
                return _stroke;
            }
        }

        public bool ShouldSerializeStroke()
        {
            return _stroke.ShouldSerialize();
        }
        public void ResetStroke()
        {
            _stroke.Reset();
            NotifyChanges();
        }


        internal override void SetParent(StyleObject parent)
        {
            // A parent that is not a Style is treated as no parent. The border and stroke are then
            // re-linked to the new parent's border and stroke, or to none, so nested lookups
            // follow the same hierarchy. Each SetParent along the way can raise its own
            // notification.
            var s = parent as Style;
            base.SetParent(s);
            _border.SetParent(s == null ? null : s._border);
            _stroke.SetParent(s == null ? null : s._stroke);
        }

        internal override bool ShouldSerialize()
        {
            // Also true when only the nested border or stroke holds own values.
            return base.ShouldSerialize() || ShouldSerializeBorder() || ShouldSerializeStroke();
        }
        internal override void Reset()
        {
            // Own attributes are cleared first, then the border and stroke; the two child resets
            // are what raise notifications.
            base.Reset();
            ResetBorder();
            ResetStroke();
        }
    }

    /// <summary>
    /// The border object represents the border line surrounding the polygon, circle or legend.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Border : StyleObject
    {
        private static readonly Color DefColor = Color.Black;
        private const DashStyle DefDashStyle = DashStyle.Solid;
        private const float DefWidth = 0;

        /// <summary>
        /// One Line per side plus the corner radii. Each is attached to this border with SetNotify,
        /// and the property setters move that attachment when a part is replaced.
        /// </summary>
        private Line _left;
        private Line _top;
        private Line _right;
        private Line _bottom;
        private CornerRadius _roundRadius;

        /// <summary>
        /// No base border: values come only from own attributes and the parent chain.
        /// </summary>
        internal Border(Border parentBorder) : this(null, parentBorder)
        {
        }

        /// <summary>
        /// Each side and the corner radius take the matching child of the base and parent borders,
        /// or null. CornerRadius substitutes its shared zero defaults when given a null base.
        /// </summary>
        internal Border(Border baseBorder, Border parentBorder) : base(baseBorder, parentBorder)
        {
            _left = new Line(
                baseBorder == null ? null : baseBorder.Left,
                parentBorder == null ? null : parentBorder.Left);
            _top = new Line(
                baseBorder == null ? null : baseBorder.Top,
                parentBorder == null ? null : parentBorder.Top);
            _right = new Line(
                baseBorder == null ? null : baseBorder.Right,
                parentBorder == null ? null : parentBorder.Right);
            _bottom = new Line(
                baseBorder == null ? null : baseBorder.Bottom,
                parentBorder == null ? null : parentBorder.Bottom);
            _roundRadius = new CornerRadius(
                baseBorder == null ? null : baseBorder.RoundRadius,
                parentBorder == null ? null : parentBorder.RoundRadius);

            _left.SetNotify(this);
            _top.SetNotify(this);
            _right.SetNotify(this);
            _bottom.SetNotify(this);
            _roundRadius.SetNotify(this);
        }

        /// <summary>
        /// Gets or sets the dash style of all sides of the border.
        /// </summary>
        [C1Description("Border.Style", "Gets or sets the dash style of all sides of the border.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DashStyle? Style
        {
            get
            {
                // Reports a dash style only when all four sides agree, otherwise null. For
                // example, left, top and right Solid with bottom Dash gives null. Setting null
                // leaves the sides unchanged, while a real value is written to every side.
                return _left.Style == _top.Style && _left.Style == _right.Style && _left.Style == _bottom.Style ?
                    _left.Style : (DashStyle?)null;
            }
            set
            {
                if (value.HasValue)
                {
                    _left.Style =
                        _top.Style =
                            _right.Style =
                                _bottom.Style = value.Value;
                }
            }
        }

        public bool ShouldSerializeStyle()
        {
            // Checks the sides' own LineStyle attributes, so the style counts as set if any one
            // side carries it.
            return _left.HasAttribute("LineStyle") || _top.HasAttribute("LineStyle") ||
                _right.HasAttribute("LineStyle") || _bottom.HasAttribute("LineStyle");
        }
        public void ResetStyle()
        {
            // Removes the value from each side so every side falls back to its inherited style.
            _left.RemoveAttribute("LineStyle");
            _top.RemoveAttribute("LineStyle");
            _right.RemoveAttribute("LineStyle");
            _bottom.RemoveAttribute("LineStyle");
        }

        /// <summary>
        /// Gets or sets the width of all sides of the border.
        /// </summary>
        [C1Description("Border.Width", "Gets or sets the width of all sides of the border.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float? Width
        {
            get
            {
                // Follows the same rule as Style, returning the common width or null. For example,
                // widths 1, 1, 1 and 2 give null.
                return _left.Width == _top.Width && _left.Width == _right.Width && _left.Width == _bottom.Width ?
                    _left.Width : (float?)null;
            }
            set
            {
                if (value.HasValue)
                {
                    _left.Width =
                        _top.Width =
                            _right.Width =
                                _bottom.Width = value.Value;
                }
            }
        }

        public bool ShouldSerializeWidth()
        {
            return _left.HasAttribute("LineWidth") || _top.HasAttribute("LineWidth") ||
                _right.HasAttribute("LineWidth") || _bottom.HasAttribute("LineWidth");
        }
        public void ResetWidth()
        {
            _left.RemoveAttribute("LineWidth");
            _top.RemoveAttribute("LineWidth");
            _right.RemoveAttribute("LineWidth");
            _bottom.RemoveAttribute("LineWidth");
        }

        /// <summary>
        /// Gets or sets the color of all sides of the border.
        /// </summary>
        [C1Description("Border.Color", "Gets or sets the color of all sides of the border.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Color
        {
            get
            {
                // Color.Empty is returned when the sides differ, and assigning Color.Empty is
                // ignored rather than written to the sides.
                return _left.Color == _top.Color && _left.Color == _right.Color && _left.Color == _bottom.Color ?
                    _left.Color : Color.Empty;
            }
            set
            {
                if (!value.IsEmpty)
                {
                    _left.Color =
                        _top.Color =
                            _right.Color =
                                _bottom.Color = value;
                }
            }
        }

        public bool ShouldSerializeColor()
        {
            // True if any side holds its own LineColor.
            return _left.HasAttribute("LineColor") || _top.HasAttribute("LineColor") ||
                _right.HasAttribute("LineColor") || _bottom.HasAttribute("LineColor");
        }
        public void ResetColor()
        {
            _left.RemoveAttribute("LineColor");
            _top.RemoveAttribute("LineColor");
            _right.RemoveAttribute("LineColor");
            _bottom.RemoveAttribute("LineColor");
        }

        /// <summary>
        /// Gets or sets the left border line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.Left", "Gets or sets the left border line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Left
        {
            get
            {
                return _left;
            }
            set
            {
                // Rejects null. The old line is detached before the new one is attached, so the
                // replaced line no longer forwards its changes to this border. The same sequence
                // guards Top, Right, Bottom and RoundRadius.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                _left.SetNotify(null);
                _left = value;
                _left.SetNotify(this);
                NotifyChanges();
            }
        }

        public bool ShouldSerializeLeft()
        {
            return _left.ShouldSerialize();
        }
        public void ResetLeft()
        {
            // Clears the side's values, then raises a notification from this border.
            _left.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the top border line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.Top", "Gets or sets the top border line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Top
        {
            get
            {
                return _top;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                _top.SetNotify(null);
                _top = value;
                _top.SetNotify(this);
                NotifyChanges();
            }
        }

        public bool ShouldSerializeTop()
        {
            return _top.ShouldSerialize();
        }
        public void ResetTop()
        {
            _top.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the right border line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.Right", "Gets or sets the right border line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Right
        {
            get
            {
                return _right;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                _right.SetNotify(null);
                _right = value;
                _right.SetNotify(this);
                NotifyChanges();
            }
        }

        public bool ShouldSerializeRight()
        {
            return _right.ShouldSerialize();
        }
        public void ResetRight()
        {
            _right.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the bottom border line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.Bottom", "Gets or sets the bottom border line.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Line Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                _bottom.SetNotify(null);
                _bottom = value;
                _bottom.SetNotify(this);
                NotifyChanges();
            }
        }

        public bool ShouldSerializeBottom()
        {
            return _bottom.ShouldSerialize();
        }
        public void ResetBottom()
        {
            _bottom.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the round radius of each corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Border.RoundRadius", "Gets or sets the round radius of each corner.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CornerRadius RoundRadius
        {
            get
            {
                return _roundRadius;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                _roundRadius.SetNotify(null);
                _roundRadius = value;
                _roundRadius.SetNotify(this);
                NotifyChanges();
            }
        }

        public bool ShouldSerializeRoundRadius()
        {
            return _roundRadius.ShouldSerialize();
        }
        public void ResetRoundRadius()
        {
            _roundRadius.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// As in Style, a parent that is not a Border becomes null. Each side and the corner radius
        /// are then re-linked to the parent's matching child.
        /// </summary>
        internal override void SetParent(StyleObject parent)
        {
            var s = parent as Border;
            base.SetParent(s);
            _left.SetParent(s == null ? null : s._left);
            _top.SetParent(s == null ? null : s._top);
            _right.SetParent(s == null ? null : s._right);
            _bottom.SetParent(s == null ? null : s._bottom);
            _roundRadius.SetParent(s == null ? null : s._roundRadius);
        }

        internal override bool ShouldSerialize()
        {
            // True if this border or any side or corner holds an own value.
            return base.ShouldSerialize() ||
                _left.ShouldSerialize() ||
                _top.ShouldSerialize() ||
                _right.ShouldSerialize() ||
                _bottom.ShouldSerialize() ||
                _roundRadius.ShouldSerialize();
        }
        internal override void Reset()
        {
            // Clears own values and those of every side and corner, without calling NotifyChanges
            // at this level.
            base.Reset();
            _left.Reset();
            _top.Reset();
            _right.Reset();
            _bottom.Reset();
            _roundRadius.Reset();
        }
    }


    /// <summary>
    /// The corner radius object defines the radii on each corner of a border.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CornerRadius : StyleObject
    {
        /// <summary>
        /// Shared root holding zero for all four corners. Every CornerRadius built with a null base
        /// falls back to it.
        /// </summary>
        private static readonly CornerRadius _baseCornerRadius;

        static CornerRadius()
        {
            // While this runs _baseCornerRadius is still null, so the root gets no base of its
            // own, and its four zero values are stored as its own attributes.
            _baseCornerRadius = new CornerRadius(null, null);

            // Values are stored as boxed int, matching the int unboxing in the corner getters.
            _baseCornerRadius.SetAttribute("TopLeft", 0);
            _baseCornerRadius.SetAttribute("TopRight", 0);
            _baseCornerRadius.SetAttribute("BottomLeft", 0);
            _baseCornerRadius.SetAttribute("BottomRight", 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CornerRadius"/> class.
        /// </summary>
        /// <param name="parentRadius">The parent radius.</param>
        public CornerRadius(CornerRadius parentRadius) : this(null, parentRadius)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CornerRadius"/> class.
        /// </summary>
        /// <param name="baseRadius">The base radius.</param>
        /// <param name="parentRadius">The parent radius.</param>
        public CornerRadius(CornerRadius baseRadius, CornerRadius parentRadius) : base(baseRadius ?? _baseCornerRadius, parentRadius)
        {
        }

        /// <summary>
        /// Gets or sets the radius of all corners.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.All", "Gets or sets the radius of all corners.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int All
        {
            get
            {
                // Returns the shared radius when all four corners match, otherwise -1, which no
                // corner can hold because the setters reject negatives. For example, 4, 4, 4 and 6
                // give -1.
                return TopLeft == TopRight && TopLeft == BottomLeft && TopLeft == BottomRight ?
                    TopLeft : -1;
            }
            set
            {
                // Validation runs before any corner is written, so a negative value leaves all
                // four unchanged. Each assignment goes through a corner setter and notifies only
                // if that corner's own value changes.
                if (value < 0)
                {
                    throw new ArgumentException(Strings.ValidCornerRadius);
                }

                TopLeft =
                    TopRight =
                        BottomLeft =
                            BottomRight = value;
            }
        }

        public bool ShouldSerializeAll()
        {
            // All counts as set if any single corner has its own value, since the designer does
            // not serialize All directly.
            return ShouldSerializeTopLeft() || ShouldSerializeTopRight() || ShouldSerializeBottomLeft() ||
                ShouldSerializeBottomRight();
        }
        public void ResetAll()
        {
            ResetTopLeft();
            ResetTopRight();
            ResetBottomLeft();
            ResetBottomRight();
        }

        /// <summary>
        /// Gets or sets the radius of top left corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.TopLeft", "Gets or sets the radius of top left corner.")]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        public int TopLeft
        {
            get
            {
                // Unboxes the resolved value, which comes from this object, its parent chain or
                // its base. For a radius with no parent and a null base passed to its constructor,
                // the base is the zero root.
                return (int)GetAttribute("TopLeft");
            }
            set
            {
                // Negative radii throw ArgumentException, while zero is accepted. The same check
                // guards every corner.
                if (value < 0)
                {
                    throw new ArgumentException(Strings.ValidCornerRadius);
                }

                SetAttribute("TopLeft", value);
            }
        }

        public bool ShouldSerializeTopLeft()
        {
            return HasAttribute("TopLeft");
        }
        public void ResetTopLeft()
        {
            // Removing the own value makes the corner inherit again, from the parent chain or from
            // the zero default.
            RemoveAttribute("TopLeft");
        }

        /// <summary>
        /// Gets or sets the radius of top right corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.TopRight", "Gets or sets the radius of top right corner.")]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        public int TopRight
        {
            get
            {
                return (int)GetAttribute("TopRight");
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(Strings.ValidCornerRadius);
                }

                SetAttribute("TopRight", value);
            }
        }

        public bool ShouldSerializeTopRight()
        {
            return HasAttribute("TopRight");
        }
        public void ResetTopRight()
        {
            RemoveAttribute("TopRight");
        }

        /// <summary>
        /// Gets or sets the radius of bottom left corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.BottomLeft", "Gets or sets the radius of bottom left corner.")]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        public int BottomLeft
        {
            get
            {
                return (int)GetAttribute("BottomLeft");
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(Strings.ValidCornerRadius);
                }

                SetAttribute("BottomLeft", value);
            }
        }

        public bool ShouldSerializeBottomLeft()
        {
            return HasAttribute("BottomLeft");
        }
        public void ResetBottomLeft()
        {
            RemoveAttribute("BottomLeft");
        }

        /// <summary>
        /// Gets or sets the radius of bottom right corner.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CornerRadius.BottomRight", "Gets or sets the radius of bottom right corner.")]
        [RefreshProperties(RefreshProperties.All)]
        [NotifyParentProperty(true)]
        public int BottomRight
        {
            get
            {
                return (int)GetAttribute("BottomRight");
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(Strings.ValidCornerRadius);
                }

                SetAttribute("BottomRight", value);
            }
        }

        public bool ShouldSerializeBottomRight()
        {
            return HasAttribute("BottomRight");
        }
        public void ResetBottomRight()
        {
            // ResetAll calls this together with the other three corner resets.
            RemoveAttribute("BottomRight");
        }
    }
}
