using C1.Framework;
using C1.Win.C1Ribbon.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents the RibbonProgressBar class, which provides a means to display the progress of a long operation.
	/// </summary>
    [ToolboxItem(false)]
	public class RibbonProgressBar : RibbonItem
	{
        #region Constructor

		/// <summary>
		/// Creates a new instance of the RibbonProgressBar class.
		/// </summary>
		public RibbonProgressBar() { }

        #endregion Constructor

        #region Methods

        #region Overridden

        internal override void CreateElement()
        {
            _xElement = new XRibbonProgressBar(this);
        }

        internal override void CreateSharedItem()
        {
            _sharedItem = new SharedProgressBar(XRibbonProgressBar);
        }

        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.ProgressBar;
        }

        internal override bool SetRibbonControl(IRibbonControl ribbonControl)
        {
            bool result = base.SetRibbonControl(ribbonControl);
            // A status bar caps the height at 21, so a taller height set while the item sat
            // elsewhere is cut down as soon as it moves into one.
            if (ribbonControl is C1StatusBar)
            {
                if (Height > 21)
                {
                    Height = 21;
                }
            }
            return result;
        }

        internal override void Load(XmlNode node, IRibbonControl rc)
        {
            LoadCommonProperties(node);
            // Minimum and Maximum are read before Value, so the range is in place before Value is
            // checked against it. Each default here matches the default that Save skips writing.
            Minimum = XmlUtil.Read(node, "minimum", 0);
            Maximum = XmlUtil.Read(node, "maximum", 100);
            Value = XmlUtil.Read(node, "value", 0);
            Step = XmlUtil.Read(node, "step", 10);
            // Height is read after the owning control is set, so the 21 cap for a status bar or
            // the 24 cap elsewhere applies to the loaded value.
            Height = XmlUtil.Read(node, "height", 14);
            Width = XmlUtil.Read(node, "width", 100);
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("progressBar");
            SaveCommonProperties(writer);
            // Each value is written only when it differs from the default given here, and Load
            // falls back to that same default, so a save followed by a load keeps every property.
            XmlUtil.Write(writer, "minimum", Minimum, 0);
            XmlUtil.Write(writer, "maximum", Maximum, 100);
            XmlUtil.Write(writer, "value", Value, 0);
            XmlUtil.Write(writer, "step", Step, 10);
            XmlUtil.Write(writer, "height", Height, 14);
            XmlUtil.Write(writer, "width", Width, 100);
            writer.WriteEndElement();
        }
        #endregion Overridden

        #region ProgressBar

        #region Properties

        /// <summary>
        /// Gets or sets the minimum value of the progress bar range.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(0)]
        [C1Description("RibbonProgressBar.Minimum", "Gets or sets the minimum value of the progress bar range.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Minimum
        {
            get
            {
                return SharedProgressBar.Minimum;
            }
            set
            {
                // Raising the minimum above the maximum pulls the maximum up first, so the range
                // never inverts. For example, with the range 0..100, setting Minimum to 150 makes
                // it 150..150, and a Value of 40 is pulled up to 150.
                if (Minimum != value)
                {
                    if (Maximum < value)
                        Maximum = value;
                    SharedProgressBar.Minimum = value;
                    // Value is pulled up only after the new minimum is stored, because the Value
                    // setter checks against Minimum and would otherwise reject the new value.
                    if (Value < value)
                        Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum value of the progress bar range.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(100)]
        [C1Description("RibbonProgressBar.Maximum", "Gets or sets the maximum value of the progress bar range.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Maximum
        {
            get
            {
                return SharedProgressBar.Maximum;
            }
            set
            {
                if (Maximum != value)
                {
                    // Lowering the maximum below the minimum pulls the minimum down first. For
                    // example, with the range 20..100, setting Maximum to 10 gives 10..10, and
                    // Value is then pulled down to 10.
                    if (Minimum > value)
                        Minimum = value;
                    SharedProgressBar.Maximum = value;
                    if (Value > value)
                        Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the current value of the progress bar range.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(0)]
        [C1Description("RibbonProgressBar.Value", "Gets or sets the current value of the progress bar range.")]
        public int Value
        {
            get
            {
                return SharedProgressBar.Value;
            }
            set
            {
                // Assigning the current value does nothing and raises no ValueChanged. Values
                // outside Minimum..Maximum go to the Util constraint helpers before anything is
                // stored.
                if (Value != value)
                {
                    if (value < Minimum)
                        Util.ConstraintGE("RibbonProgressBar.Value", value, Minimum);
                    if (value > Maximum)
                        Util.ConstraintLE("RibbonProgressBar.Value", value, Maximum);
                    SharedProgressBar.Value = value;
                    RaiseValueChanged();
                }
            }
        }

        /// <summary>
        /// The amount to increment current value of the progress bar by when the PerformStep() method is called.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(10)]
        [C1Description("RibbonProgressBar.Step", "The amount to increment current value of the progress bar by when the PerformStep() method is called.")]
        public int Step
        {
            get
            {
                return SharedProgressBar.Step;
            }
            set
            {
                // Step is stored without any check, so it may be zero or negative. Increment
                // clamps the result either way.
                SharedProgressBar.Step = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the progress bar.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(14)]
        [Localizable(true)]
        [C1Description("RibbonProgressBar.Height", "Gets or sets the height of the progress bar.")]
        public new int Height
        {
            get
            {
                return SharedProgressBar.Height;
            }
            set
            {
                if (Height != value)
                {
                    // The height must be at least 5. The upper limit depends on the parent: 21
                    // inside a C1StatusBar and 24 everywhere else.
                    if (value < 5)
                        Util.ConstraintGE("RibbonProgressBar.Height", value, 5);
                    if (Parent is C1StatusBar)
                    {
                        if (value > 21)
                            Util.ConstraintLE("RibbonProgressBar.Height", value, 21);
                    }
                    else
                    {
                        if (value > 24)
                            Util.ConstraintLE("RibbonProgressBar.Height", value, 24);
                    }
                    SharedProgressBar.Height = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the progress bar.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(100)]
        [Localizable(true)]
        [C1Description("RibbonProgressBar.Width", "Gets or sets the width of the progress bar.")]
        public new int Width
        {
            get
            {
                return SharedProgressBar.Width;
            }
            set
            {
                if (Width != value)
                {
                    // Zero and negative widths go to Util.ConstraintPositive.
                    if (value <= 0)
                        Util.ConstraintPositive("RibbonProgressBar.Width");
                    SharedProgressBar.Width = value;
                }
            }
        }

        #region unused properties
        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new System.Drawing.Font Font
        {
            // This property and the other hidden ones below always return a fixed value and ignore
            // whatever is assigned, so nothing set through them is kept.
            get { return null; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new FontPadding FontPadding
        {
            get { return FontPadding.Inherit; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color ForeColorDisabled
        {
            get { return Color.Transparent; }
            set
            {
            }
        }


        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Color ForeColorInner
        {
            get { return Color.Transparent; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color ForeColorMenuItem
        {
            get { return Color.Transparent; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color ForeColorOuter
        {
            get { return Color.Transparent; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color ForeColorTextBox
        {
            get { return Color.Transparent; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool FlipImageRtl
        {
            get { return false; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AllowImageScaling
        {
            get { return false; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image SmallImage
        {
            get { return null; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int SmallImageIndex
        {
            get { return -1; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string SmallImageKey
        {
            get { return string.Empty; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image LargeImage
        {
            get { return null; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int LargeImageIndex
        {
            get { return -1; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string LargeImageKey
        {
            get { return string.Empty; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TextImageRelation TextImageRelation
        {
            get { return TextImageRelation.Automatic; }
            set
            {
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override SupportedGroupSizing SupportedGroupSizing
        {
            get { return SupportedGroupSizing.Any; }
            set
            {
            }
        }

        #endregion unused properties
        #endregion Properties 

        #region Events

        /// <summary>
        /// Fires when the Value property changes.
        /// </summary>
        [C1Category("Action")]
        [C1Description("RibbonProgressBar.ValueChanged", "Fires when the Value property changes.")]
        public event EventHandler ValueChanged
        {
            add
            {
                // Handlers are stored on the shared progress bar rather than on this item.
                SharedProgressBar.ValueChanged += value;
            }
            remove
            {
                // Removal checks for a null shared item but adding does not, so removing a handler
                // is possible even when no shared item exists.
                if (SharedProgressBar != null)
                {
                    SharedProgressBar.ValueChanged -= value;
                }
            }
        }

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // The handler list is read from the shared item, and this item is passed as the
            // sender.
            EventHandler handler = SharedProgressBar.GetValueChangedHandler();
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseValueChanged()
        {
            // Once the item is disposed, no ValueChanged event and no ribbon event are raised.
            if (!IsDisposed)
            {
                OnValueChanged(EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.ValueChanged);
            }
        }
        #endregion Events 

        #region Level 2 Methods

        /// <summary>
        /// Increments the current value of the progress bar by the current Step amount.
        /// </summary>
        public void PerformStep()
        {
            Increment(Step);
        }

        /// <summary>
        /// Increments current value of the progress bar by a specified amount.
        /// </summary>
        /// <param name="value">Increment value. This value can be positive or negative.</param>
        public void Increment(int value)
        {
            // The sum is clamped to Minimum..Maximum, so stepping past either end stops at that
            // end instead of failing. For example, with Value 95, a step of 10 and Maximum 100,
            // the result is 100. The sum itself is not guarded against int overflow.
            int newVal = Value + value;
            if (newVal < Minimum)
                newVal = Minimum;
            if (newVal > Maximum)
                newVal = Maximum;
            Value = newVal;
        }
        #endregion Level 2 Methods 
        #endregion ProgressBar

        #region Internal (2) 

        internal XRibbonProgressBar XRibbonProgressBar
        {
            get
            {
                // These two casts assume that CreateElement and CreateSharedItem built the
                // progress-bar types.
                return (XRibbonProgressBar)_xElement;
            }
        }

        internal SharedProgressBar SharedProgressBar
        {
            get
            {
                return (SharedProgressBar)_sharedItem;
            }
        }
        #endregion Internal
        #endregion Methods 
    }
}
