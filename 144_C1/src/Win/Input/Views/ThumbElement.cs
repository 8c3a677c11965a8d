/*
 * Draws one thumb of a range slider, holds its value and reports it to the owning RangeSliderView,
 * to tooltips and to accessibility clients. The owner sets Value through its clamping setters and
 * derives Position from it. While the thumb is pressed, OnMouseMove turns the pointer into a raw
 * Position and hands it to the owner's UpdateThumbValue. Value changes raise ValueChanged, which
 * the owner forwards, and a press that ends after a change raises it once more. The look comes
 * from five per-state styles built in ApplyStyle and chosen by GetActualStyle, plus an optional
 * GraphicsPath outline.
 */
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Accessibility;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Styles;
using C1.Win.Themes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.Input.Views
{
    /// <summary>
    /// Represent the detail of view of the RangeSlider control.
    /// </summary>
    internal class ThumbElement : InputPanel, IThumbElement, IToolTipElement, IAccessibleElement
    {
        #region Constructor

        /// <summary>
        /// IsUpper fixes the thumb's role and the name used for tooltips and accessibility; it
        /// cannot change later.
        /// </summary>
        public ThumbElement(bool upper = false)
        {
            AccessibleObject = new ElementAccessibleObject(this);
            IsUpper = upper;

            if (IsUpper)
                _name = "UpperThumb";
            else
                _name = "LowerThumb";

            HitTestable = true;
        }

        #endregion

        #region Events

        public event EventHandler ValueChanged;
        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Properties

        public bool IsUpper { get; private set; }
        public int Position { get; set; }
        public GraphicsPath Path { get; set; }

        /// <summary>
        /// Raises ValueChanged only on a real change and records the change for OnMouseUp. No
        /// clamping happens here.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                if (value != _value)
                {
                    _value = value;
                    _isValueChanged = true;
                    OnValueChanged();
                }
            }
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Builds Default, Hot, Pressed, HotPressed and Disabled styles, each from the base thumb
        /// settings overlaid with that state's settings and scaled for DPI. The argument must be a
        /// RangeSliderStyles.
        /// </summary>
        public override void ApplyStyle(BaseStyle style)
        {
            base.ApplyStyle(style);

            var inStyle = ((RangeSliderStyles)style).Thumb;

            Style.Name = "Thumb";
            inStyle.ApplyToStyle(Style);
            ScaleToDeviceDPI(Style);

            var defStyle = CreateStyle("Default");

            inStyle.ApplyToStyle(defStyle);
            inStyle.Default.ApplyToStyle(defStyle);
            ScaleToDeviceDPI(defStyle);

            var hotStyle = CreateStyle("Hot");
            inStyle.ApplyToStyle(hotStyle);
            inStyle.Hot.ApplyToStyle(hotStyle);
            ScaleToDeviceDPI(hotStyle);

            var pressedStyle = CreateStyle("Pressed");
            inStyle.ApplyToStyle(pressedStyle);
            inStyle.Pressed.ApplyToStyle(pressedStyle);
            ScaleToDeviceDPI(pressedStyle);

            var hotPressedStyle = CreateStyle("HotPressed");
            inStyle.ApplyToStyle(hotPressedStyle);
            inStyle.HotPressed.ApplyToStyle(hotPressedStyle);
            ScaleToDeviceDPI(hotPressedStyle);

            var disabledStyle = CreateStyle("Disabled");
            inStyle.ApplyToStyle(disabledStyle);
            inStyle.Disabled.ApplyToStyle(disabledStyle);
            ScaleToDeviceDPI(disabledStyle);
        }

        /// <summary>
        /// Disabled wins over pressed, and pressed wins over hot; a pressed thumb under the pointer
        /// uses HotPressed. Any name other than Thumb gives null.
        /// </summary>
        protected override Style GetActualStyle(string name)
        {
            if (name == "Thumb")
            {
                var style = GetStyle("Default");

                if (!IsEnabled)
                {
                    style = GetStyle("Disabled");
                }
                else if (IsPressed)
                {
                    style = GetStyle(IsHot ? "HotPressed" : "Pressed");
                }
                else if (IsHot)
                {
                    style = GetStyle("Hot");
                }
                return style;
            }
            return null;
        }

        /// <summary>
        /// Copies only the background brush and the border of the current state style into the
        /// Thumb dynamic style. Other names fall back to the base class.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (ds.Name == "Thumb")
            {
                var style = GetActualStyle(ds.Name);

                ds.BackBrushProvider = style.BackBrushProvider;
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;

                return true;
            }
            else
                return base.UpdateStyle(ds, targetElement);
        }

        /// <summary>
        /// Only a left-button drag of a pressed thumb moves it. The raw Position is the pointer
        /// offset minus half or one and a half thumb lengths, chosen by direction reversal, by the
        /// upper or lower role and, horizontally, by right-to-left: Width 6 and offset 100 give 97
        /// or 91. The owner then clamps the Position and derives the value.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            var owner = Owner;
            var bounds = owner.ContentBounds;

            if (IsPressed && e.Button == MouseButtons.Left)
            {
                var isReversed = (owner.IsDirectionReversed ^ IsUpper);

                if (owner.Orientation == Orientation.Horizontal)
                {
                    isReversed ^= RightToLeft;

                    Position = e.X - bounds.X;
                    Position -= isReversed ? (int)(1.5 * Width) : (int)(0.5 * Width);
                }
                else
                {
                    Position = e.Y - bounds.Y;
                    Position -= isReversed ? (int)(0.5 * Height) : (int)(1.5 * Height);
                }

                Owner.UpdateThumbValue(this);
                this.SetDirty(true);
            }
        }

        /// <summary>
        /// ActiveThumb on the owner follows the thumb last pressed.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Owner.ActiveThumb = this;
        }

        /// <summary>
        /// If the value changed since the previous release, by drag or otherwise, ValueChanged is
        /// raised once more. The flag is then cleared.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_isValueChanged)
            {
                OnValueChanged();
            }
            _isValueChanged = false;
        }

        /// <summary>
        /// Without a Path, the base rendering is used. Otherwise a clone of the path is
        /// transformed, leaving the shared Path unchanged. The clone is scaled to fill r less half
        /// the larger border thickness, moved to r's origin, then filled and outlined in the
        /// current state style.
        /// </summary>
        public override void RenderContent(Graphics g, Rectangle r)
        {
            if (Path == null)
            {
                base.RenderContent(g, r);
                return;
            }

            using (var path = (GraphicsPath)Path.Clone())
            using (var transform = new Matrix())
            {
                var style = GetActualStyle("Thumb");
                var width = Math.Max(style.Border.Width / 2, style.Border.Height / 2);

                var bounds = path.GetBounds();

                transform.Translate(r.X, r.Y);
                transform.Scale((r.Width - width) / bounds.Width, (r.Height - width) / bounds.Height);

                path.Transform(transform);

                g.FillPath(style.BackBrushProvider.GetBrush(r), path);
                using (var pen = new Pen(style.BorderColor, width))
                {
                    g.DrawPath(pen, path);
                }
            }
        }

        #endregion

        #region Private

        private RangeSliderView _owner;
        private double _value;
        private bool _isValueChanged;
        private string _name;

        /// <summary>
        /// The nearest RangeSliderView ancestor, looked up once and then cached.
        /// </summary>
        private RangeSliderView Owner
        {
            get
            {
                if (_owner == null)
                {
                    _owner = GetParentOfType(typeof(RangeSliderView)) as RangeSliderView;
                }
                return _owner;
            }
        }
        #endregion

        #region IToolTipElement

        /// <summary>
        /// Raises TooltipShowing with the thumb name and the invariant-culture value. A cancelled
        /// event or a missing owner gives an empty tip; otherwise the ToolTip from the arguments is
        /// shown.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                var owner = Owner;

                if (owner != null)
                {
                    var e = new TooltipShowingEventArgs(_name, Value.ToString(CultureInfo.InvariantCulture), Value);
                    owner.RaiseTooltipShowing(e);

                    if (e.Cancel)
                        return string.Empty;

                    return e.ToolTip;
                }
                return string.Empty;
            }
        }
        #endregion

        #region IAccessibleElement Members

        #region Properties

        Element IAccessibleElement.Element
        {
            get { return this; }
        }

        public AccessibleObject AccessibleObject { get; }

        AccessibleRole IAccessibleElement.Role
        {
            get { return AccessibleRole.Indicator; }
        }

        string IAccessibleElement.Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Read with the current culture, unlike the invariant tooltip text. Written text is also
        /// parsed with the current culture; unparsable text is ignored, and a parsed number goes
        /// through the owner's setters, so it is clamped.
        /// </summary>
        string IAccessibleElement.Value
        {
            get => Value.ToString();
            set
            {
                if (double.TryParse(value, out var val))
                {
                    var owner = (RangeSliderView)GetParentOfType(typeof(RangeSliderView));
                    if (IsUpper)
                    {
                        owner.UpperValue = val;
                    }
                    else
                    {
                        owner.LowerValue = val;
                    }
                }
            }
        }

        /// <summary>
        /// Focused follows the owner's focus, so both thumbs report it together.
        /// </summary>
        AccessibleStates IAccessibleElement.State
        {
            get
            {
                var result = AccessibleStates.None;

                if (Focusable)
                {
                    result |= AccessibleStates.Focusable;

                    if (Owner.Focused)
                    {
                        result |= AccessibleStates.Focused;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// A thumb has no accessible children.
        /// </summary>
        System.Collections.Generic.List<IAccessibleElement> IAccessibleElement.Children
        {
            get { return null; }
        }

        string IAccessibleElement.DefaultAction
        {
            get { return string.Empty; }
        }

        #endregion

        #region Methods

        void IAccessibleElement.DoDefaultAction()
        {
        }

        void IAccessibleElement.Focus()
        {
            this.Focus();
        }

        #endregion

        #endregion
    }
}
