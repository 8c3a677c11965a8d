using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Xml.Serialization;
using System.Reflection;
using C1.Win.Document;
using C1.Win.Interop;
using C1.Win.FlexReport.Serialization;
using C1.Win.FlexReport.Design;
using C1.Win.FlexReport.Rendering;
using FC = C1.Win.FlexReport.Rendering.FC;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Base class for fields.
    /// </summary>
    /// <remarks>
    /// <para>Within <see cref="Section"/>s, <see cref="FieldBase"/> objects may appear in several
    /// flavors, including <see cref="Field"/>, <see cref="TextBox"/>, and <see cref="Shape"/>.
    /// The vast majority of features are common to all flavors and are
    /// implemented in the <see cref="FieldBase"/> class.</para>
    /// <para>Everything inside a <see cref="Section"/> is defined in terms of fields:
    /// labels, calculated fields, page numbers, dates, and pictures.
    /// The <see cref="FieldBase.Tag"/> property is particularly useful because it can
    /// contain any object, including arrays and collections.</para>
    /// <para>Fields can be positioned inside a <see cref="SubSection"/> using the
    /// <see cref="FieldBase.Left"/> and
    /// <see cref="FieldBase.Top"/> properties, which define the position of
    /// the top-left corner of the field relative to the top-left corner of
    /// its containing SubSection. There are several other layout-related
    /// properties: <see cref="FieldBase.Width"/>, <see cref="FieldBase.Height"/>,
    /// <see cref="FieldBase.SplitVertBehavior"/>, <see cref="FieldBase.SplitHorzBehavior"/>,
    /// <see cref="FieldBase.Anchor"/>, and many others. All these
    /// properties are exposed as standard <see cref="ReportObject"/> properties and can
    /// be edited in the Visual Studio property grid.</para>
    /// <para>Fields may have <see cref="VisualReportObject.Border"/>s and <see cref="VisualReportObject.Background"/>s.
    /// <see cref="FieldBase"/> objects expose a <see cref="FieldBase.Hyperlink"/> property that you can use to
    /// link to a <see cref="ReportContent"/> <see cref="Bookmark"/> or to
    /// any other valid URL. You can also assign effects to a <see cref="VisualReportObject"/> 
    /// through its <see cref="VisualReportObject.Filter"/> property, which is of type <see cref="PictureFilter"/>. 
    /// In order to apply effects to text strings, it is recommended that you set the 
    /// <see cref="VisualReportObject.Filter"/> property to a <see cref="PictureFilter"/> 
    /// instance which wraps the text string you need to process</para>
    /// <para>If dynamic content generation is enabled for the report, the
    /// <see cref="FieldBase"/> exposes a <see cref="FieldBase.PropertyChanged"/> 
    /// event that you can use to manually update the report's content every time a field's 
    /// property changes.</para>
    /// <para>If dynamic content generation is disabled, all the operations are
    /// performed from scratch every time the <see cref="C1FlexReport.UpdateContent"/> method or
    /// <see cref="C1FlexReport.Render()"/> method is called.
    /// <note>(For more information about dynamic vs. static content generation,
    /// see the Contents topic of the FlexReport help file.)</note></para>
    /// </remarks>
    public abstract class FieldBase : VisualReportObject, ICloneable
    {
        #region defaults

        internal const int c_flgVisible = 0x1;
        internal const int c_flgMax = 0x2;

        private const int c_DefSubSectionIndex = 0;
        internal const bool c_DefVisible = true;
        internal const int c_DefZOrder = 1;
        internal const double c_DefMargin = 0;
        internal const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
        internal const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.None;
        private const AutoSizeBehavior c_DefAutoWidth = AutoSizeBehavior.None;
        internal const AnchorEnum c_DefAnchor = AnchorEnum.Top;
        private const SplitBehavior c_DefSplitVertBehavior = SplitBehavior.SplitIfNeeded;
        private const SplitBehavior c_DefSplitHorzBehavior = SplitBehavior.Never;
        #endregion

        #region fields

        static readonly PropsTable<FieldBase> s_PropsTable = new PropsTable<FieldBase>();
        private C1FlexReport _report;
        internal SectionTypeEnum _section;
        internal int _subSectionIndex;
        internal int _flags;

        internal double _left, _top, _width, _height;
        internal int _zOrder = 1;
        internal double _marginLeft, _marginTop, _marginRight, _marginBottom;
        internal ForcePageBreakEnum _forcePageBreak;
        internal AutoSizeBehavior _autoHeight;
        private AutoSizeBehavior _autoWidth;
        internal AnchorEnum _anchor;
        internal SplitBehavior _splitVertBehavior;
        private SplitBehavior _splitHorzBehavior;

        // hyperlink
        private ReportHyperlink _hyperlink;

        // render time properties
        internal C1.Win.Interop.Rect m_RenderBounds;
        internal bool m_WidthAutoCalculated;
        internal bool m_HeightAutoCalculated;
        internal int m_RenderIndex;
        private bool? _rightToLeft;
        private int _updateCounter;
        #endregion

        /// <summary>
        /// Occurs after one of the property values is changed.
        /// Field PropertyChanged event should be handled for updating report manually in unbound mode.
        /// </summary>
        /// <remarks>
        /// The PropertyChanged event is available only for editable reports.
        /// To try to update a report containing field which properties were changed
        /// you need to call the <see cref="C1.Win.FlexReport.C1FlexReport.UpdateContent()"/> method.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EventHandler PropertyChanged;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldBase"/> class.
        /// </summary>
        public FieldBase()
        {
            // Fields start visible. The split and auto-size defaults come from the virtual getters
            // so that subclasses can change them. These virtual calls run before the subclass
            // constructor body.
            SetFlag(c_flgVisible, c_DefVisible);
            _splitVertBehavior = GetDefSplitVertBehavior();
            _splitHorzBehavior = GetDefSplitHorzBehavior();
            _autoWidth = GetDefAutoWidth();
            _autoHeight = GetDefAutoHeight();

            // The hyperlink is created once and never replaced, since the Hyperlink setter ignores
            // assignments. Its Owner ties it to this field.
            _hyperlink = new ReportHyperlink();                        
            _hyperlink.Owner = this;
        }
        #endregion

        #region shouldSerialize & reset

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeRightToLeft()
        {
            // Only an explicit value is persisted, because null means inherit from the report.
            return _rightToLeft != null;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeSplitVertBehavior()
        {
            // Compared against the virtual default, so subclasses with another default serialize
            // correctly.
            return _splitVertBehavior != GetDefSplitVertBehavior();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetSplitVertBehavior()
        {
            _splitVertBehavior = GetDefSplitVertBehavior();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeSplitHorzBehavior()
        {
            return _splitHorzBehavior != GetDefSplitHorzBehavior();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetSplitHorzBehavior()
        {
            _splitHorzBehavior = GetDefSplitHorzBehavior();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeAutoWidth()
        {
            return _autoWidth != GetDefAutoWidth();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetAutoWidth()
        {
            _autoWidth = GetDefAutoWidth();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeAutoHeight()
        {
            return _autoHeight != GetDefAutoHeight();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetAutoHeight()
        {
            _autoHeight = GetDefAutoHeight();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHyperlink()
        {
            return _hyperlink.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHyperlink()
        {
            _hyperlink.Reset();
        }
        #endregion

        #region Serialization

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Returns null by default. Subclasses that keep per-render state override this and
        /// SetState.
        /// </summary>
        internal virtual object GetState()
        {
            return null;
        }

        internal virtual void SetState(object state)
        {
        }
        #endregion

        #region default

        internal virtual AutoSizeBehavior GetDefAutoWidth()
        {
            return AutoSizeBehavior.None;
        }

        internal virtual AutoSizeBehavior GetDefAutoHeight()
        {
            return AutoSizeBehavior.None;
        }

        internal virtual SplitBehavior GetDefSplitVertBehavior()
        {
            return SplitBehavior.SplitIfNeeded;
        }

        internal virtual SplitBehavior GetDefSplitHorzBehavior()
        {
            return SplitBehavior.Never;
        }

        #endregion

        #region flags

        internal bool GetFlag(int mask)
        {
            return Utils.GetFlag(_flags, mask);
        }

        internal void SetFlag(int mask, bool value)
        {
            Utils.SetFlag(ref _flags, mask, value);
        }
        #endregion

        #region internal helpers

        /// <summary>
        /// Offsets from the outer edge to the content: each margin plus half of that side's border
        /// width. Borders are centred on the field edge, so only the inner half eats into the
        /// content. For example, MarginLeft 60 with a left border of 20 gives a left offset of 70.
        /// </summary>
        internal Thickness GetOffsets()
        {
            Thickness m = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
            // Calculate half widths of borders
            m.Left += Border.Left.ActualWidth / 2;
            m.Top += Border.Top.ActualWidth / 2;
            m.Right += Border.Right.ActualWidth / 2;
            m.Bottom += Border.Bottom.ActualWidth / 2;
            return m;
        }

        internal double GetClientWidth()
        {
            // This is the same inset as GetOffsets, applied to the designed width. The result can
            // be negative when the margins and borders are wider than the field.
            return _width - MarginLeft - MarginRight - Border.Left.ActualWidth / 2 - Border.Right.ActualWidth / 2;
        }

        internal double GetClientHeight()
        {
            return _height - MarginTop - MarginBottom - Border.Top.ActualWidth / 2 - Border.Bottom.ActualWidth / 2;
        }

        /// <summary>
        /// Computes one rendered dimension from the designed size (dim) and the measured content
        /// size (autoContentDim). Offsets are added back so the result is an outer size. For
        /// example, dim 1440, content 1000 and offsets 100 + 100 give autoDim 1200. CanGrow then
        /// returns 1440, CanShrink 1200, GrowAndShrink 1200, and None 1440.
        /// </summary>
        private double CalcDimension(double dim, double autoContentDim, double offsetMin,
            double offsetMax, AutoSizeBehavior autoSize, out bool sizeAutoCalculated)
        {
            double autoDim = autoContentDim + offsetMin + offsetMax;

            switch (autoSize)
            {
                case AutoSizeBehavior.CanGrow:
                    // The flag is set when the content needs at least the designed size, even if
                    // the size does not change. FC comparisons are tolerant, so values that differ
                    // only by rounding count as equal.
                    sizeAutoCalculated = FC.GEQ(autoDim, dim);
                    return Math.Max(dim, autoDim);
                case AutoSizeBehavior.CanShrink:
                    // With the report's IgnoreMarginsForEmptyFields option, an empty field
                    // collapses to zero. Its margins and border halves are dropped too, so it
                    // takes no space at all.
                    if (FC.LEQ(autoContentDim, 0) && _report.BehaviorOptions.IgnoreMarginsForEmptyFields)
                    {
                        sizeAutoCalculated = true;
                        return 0;
                    }
                    else
                    {
                        // Shrinking is reported only when the content fits inside the designed
                        // size. When it does not, the designed size is kept and the flag is false.
                        sizeAutoCalculated = FC.LEQ(autoDim, dim);
                        return Math.Min(dim, autoDim);                        
                    }                    
                case AutoSizeBehavior.GrowAndShrink:
                    if (FC.LEQ(autoContentDim, 0) && _report.BehaviorOptions.IgnoreMarginsForEmptyFields)
                    {
                        sizeAutoCalculated = true;
                        return 0;
                    }
                    else
                    {
                        // GrowAndShrink always takes the content size, so the rendered size is
                        // always treated as auto-calculated.
                        sizeAutoCalculated = true;
                        return autoDim;
                    }                    
                default:
                    sizeAutoCalculated = false;
                    return dim;
            }
        }

        /// <summary>
        /// Fills m_RenderBounds.Width and Height from the auto-size settings. The axis that is not
        /// auto-sized is measured first, and its client size constrains the measurement of the
        /// other axis. For example, with fixed width and AutoHeight, the height is measured for a
        /// client width of _width minus the offsets. Left and Top of m_RenderBounds are not touched
        /// here.
        /// </summary>
        internal void CalculateSize()
        {
            double autoWidth, autoHeight;
            Thickness offsets = GetOffsets();

            // With no auto height, the client height is fixed, and an auto width is measured
            // against it.
            if (_autoHeight == AutoSizeBehavior.None)
            {
                autoHeight = _height - offsets.Top - offsets.Bottom;

                if (_autoWidth == AutoSizeBehavior.None)
                    autoWidth = _width - offsets.Left - offsets.Right;
                else
                    autoWidth = GetContentAutoWidth(autoHeight);
            }
            else if (_autoWidth == AutoSizeBehavior.None)
            {
                autoWidth = _width - offsets.Left - offsets.Right;
                autoHeight = GetContentAutoHeight(autoWidth);
            }
            else
                GetContentAutoSize(out autoWidth, out autoHeight);


            // These sizes and flags are what the RenderWidth and RenderHeight getters later
            // report.
            m_RenderBounds.Width = CalcDimension(_width, autoWidth, offsets.Left, offsets.Right, _autoWidth, out m_WidthAutoCalculated);
            m_RenderBounds.Height = CalcDimension(_height, autoHeight, offsets.Top, offsets.Bottom, _autoHeight, out m_HeightAutoCalculated);
        }

        internal virtual void PrecalculateValues()
        {
        }

        internal virtual void ResetSumOverGroupFields()
        {
        }

        /// <summary>
        /// The base class runs first, and then the hyperlink clears links that were resolved for
        /// the previous rendered instance.
        /// </summary>
        internal override void AfterRender()
        {
            // reset links of the previous instance
            base.AfterRender();
            _hyperlink.AfterRender();
        }

        /// <summary>
        /// Clears values evaluated for the previous instance so they do not carry over to the next
        /// one.
        /// </summary>
        internal virtual void ResetState()
        {
            // reset outline info, links and bookmarks
            OutlineLabel.ResetValue();
            _hyperlink.ResetValue();
            Bookmark.ResetValue();
        }

        /// <summary>
        /// Measures a barcode for auto-sizing. The renderer works in twips, but the measured size
        /// is treated as pixels plus one. For example, 100 px becomes the twip equivalent of 101
        /// px. A caller-supplied width or height overrides the measured value on that axis.
        /// </summary>
        internal void GetBarcodeAutoSize(string text, BarCodeEnum barCode, Document.Util.C1TextFormat tf, C1.Win.Document.BarcodeOptions options,
            double? width, double? height, out double autoWidth, out double autoHeight)
        {
            C1.Win.Document.BarcodeExRenderer br = new Document.BarcodeExRenderer(ParentReport.MeasureContext, options,
                tf, Win.Document.UnitTypeEnum.Twip, false, ActualRightToLeft);
            try
            {
                br.GetSize(text, barCode.BarCodeEnumToCodeType(), out autoWidth, out autoHeight);
                autoWidth = width ?? Win.Document.Unit.Convert(autoWidth + 1, Win.Document.UnitTypeEnum.Pixel, Win.Document.UnitTypeEnum.Twip);
                autoHeight = height ?? Win.Document.Unit.Convert(autoHeight + 1, Win.Document.UnitTypeEnum.Pixel, Win.Document.UnitTypeEnum.Twip);
            }
            catch 
            {
                autoWidth = width ?? GetClientWidth();
                autoHeight = height ?? GetClientHeight();
            }
        }

        /// <summary>
        /// Static so it can be used without a field instance. Only name, size, bold and italic are
        /// taken from the font. Underline and strikeout are ignored because they do not change the
        /// measured extent. Culture comes from the report, so parentReport must not be null.
        /// </summary>
        internal static C1.Win.Document.Util.C1TextFormat GetMeasurementTextFormat(C1FlexReport parentReport, FontHolder fontHolder, bool? rightToLeft)
        {
            Document.Util.C1TextFormat tf = new Document.Util.C1TextFormat();
            System.Drawing.Font font = fontHolder.Font;
            tf.FontName = font.Name;
            tf.FontSize = font.Size;

            tf.FontWeight = font.Bold ? Document.C1FontWeight.Bold : Document.C1FontWeight.Normal;

            tf.FontStyle = font.Italic ? Document.C1FontStyle.Italic : Document.C1FontStyle.Normal;
            tf.FontStretch = Document.C1FontStretch.Normal;
            tf.Culture = parentReport.ActualCulture;
            tf.RightToLeft = rightToLeft;
            return tf;
        }

        internal C1.Win.Document.Util.C1TextFormat GetMeasurementTextFormat(FontHolder fontHolder)
        {
            return GetMeasurementTextFormat(ParentReport, fontHolder, ActualRightToLeft);
        }

        internal virtual void BuildStyleKey(StyleKey sk)
        {
            sk.Background = Background;
            sk.Border = Border;
            sk.MarginLeft = MarginLeft;
            sk.MarginTop = MarginTop;
            sk.MarginRight = MarginRight;
            sk.MarginBottom = MarginBottom;

            sk.RightToLeft = ActualRightToLeft;
        }

        internal class StyleKey : C1.Win.FlexReport.Rendering.StyleKey
        {
            public double MarginLeft;
            public double MarginTop;
            public double MarginRight;
            public double MarginBottom;
            public bool RightToLeft;

	        public override bool Equals(object obj)
	        {
                StyleKey other = obj as StyleKey;
                if (other == null)
                    return false;
		        return(
                    base.Equals(obj) &&
                    FC.EQ(MarginLeft, other.MarginLeft) && FC.EQ(MarginTop, other.MarginTop) &&
                    FC.EQ(MarginRight, other.MarginRight) && FC.EQ(MarginBottom, other.MarginBottom) &&
                    RightToLeft == other.RightToLeft);
	        }

	        public override int GetHashCode()
	        {
                // Margins are truncated to int for hashing, while Equals compares with tolerance.
                // Keys equal under FC.EQ but straddling an integer boundary can therefore land in
                // different buckets.
                return base.GetHashCode() ^ (int)MarginLeft ^ (int)MarginTop ^ (int)MarginRight ^ (int)MarginBottom ^ (RightToLeft ? 1 : 0);
	        }
            public override void BuildStyle(C1.Win.Document.Style style)
            {
                base.BuildStyle(style);
                // Padding is set only when some margin is non-zero, so zero-margin styles leave
                // the base padding as it was.
                if (!FC.EQ(MarginLeft, 0) || !FC.EQ(MarginTop, 0) || !FC.EQ(MarginRight, 0) || !FC.EQ(MarginBottom, 0))
                    style.Padding = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
                style.RightToLeft = RightToLeft;
            }

        }

        /// <summary>
        /// Builds the render brick from the layout settings. The bottom anchor offset is the
        /// distance from the field's bottom edge to the subsection's inner bottom, which excludes
        /// half of the subsection's top and bottom borders. For example, a subsection Height of
        /// 2000 with 20-twip borders and a field Bottom of 1500 gives 2000 - 10 - 10 - 1500 = 480.
        /// SubSection must resolve to a non-null value here, or this throws.
        /// </summary>
        internal FieldBrickBase BuildBrick(SubSectionBrick subSectionBrick)
        {
            // The subclass creates the concrete brick first, so the common settings below override
            // anything it set for border, padding and anchoring.
            FieldBrickBase brick = InternalBuildBrick(subSectionBrick);

            brick.SetBorder(Border);

            brick.Padding = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
            brick.ForcePageBreak = ForcePageBreak;
            brick.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
            brick.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;

            brick.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
            brick.Anchor = Anchor;
            brick.TopAnchorOffset = Top;
            SubSection ss = SubSection;
            brick.BottomAnchorOffset = ss.Height - ss.Border.Top.ActualWidth / 2 - ss.Border.Bottom.ActualWidth / 2 - Bottom;

            brick.RenderObject.Bookmark = Bookmark.Value;
            brick.RenderObject.Hyperlink = _hyperlink.Build();

            return brick;
        }

        /// <summary>
        /// ZOrder is copied before the subclass refresh, so InternalRefreshBrick sees the current
        /// value.
        /// </summary>
        internal void RefreshBrick(FieldBrickBase brick)
        {
            brick.RenderObject.ZOrder = ZOrder;

            InternalRefreshBrick(brick);

            // do not leak brick to report object model
            brick.Field = null;
        }

        internal abstract FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick);
        internal abstract void InternalRefreshBrick(FieldBrickBase brick);
        internal abstract double GetContentAutoHeight(double width);
        internal abstract double GetContentAutoWidth(double height);
        internal abstract void GetContentAutoSize(out double width, out double height);

        internal void OnInternalSerialeAdded()
        {
            OnSerializeAdded();
        }

        protected virtual void OnSerializeAdded()
        {
        }
        #endregion

        /// <summary>
        /// Invalidates the report content and cause a field's property changed event.
        /// </summary>
        /// <remarks>
        /// You don't need to call this method to update a report in editable mode.
        /// Normally this method is called automatically during layout view updating.
        /// </remarks>
        public override void OnPropertyChanged()
        {
            // Nested BeginUpdate calls suppress both the base notification and the event until the
            // counter returns to zero.
            if (_updateCounter != 0) return;
            base.OnPropertyChanged();

            if (PropertyChanged != null)
                PropertyChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Temporarily disables generating of the <see cref="FieldBase.PropertyChanged"/> event
        /// during properties changes.
        /// </summary>
        /// <remarks>
        /// You can disable sending field change events during properties changing
        /// and enable sending them after update.
        /// </remarks>
        /// <example>
        /// // disable sending events
        /// field.BeginUpdate();
        /// 
        /// // change field properties...
        /// field.Top = Unit.CmToTwip(1);
        /// field.Left = Unit.CmToTwip(2);
        /// 
        /// // enable sending events, but don't raise it now
        /// field.EndUpdate(false);
        /// field.OnPropertyChanged(); // raises PropertyChanged event, if needed
        /// </example>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginUpdate()
        {
            _updateCounter++;
        }

        /// <summary>
        /// Determines whether the current changes should raise
        /// the <see cref="FieldBase.PropertyChanged"/> event.
        /// </summary>
        /// <param name="changed">Determines whether the object was changed.</param>
        /// <remarks>
        /// Usually the <see cref="FieldBase.BeginUpdate"/> and
        /// <see cref="FieldBase.EndUpdate"/> methods are used together
        /// in pairs when you need to change a few properties of the field
        /// without sending the <see cref="FieldBase.PropertyChanged"/>
        /// event after each individual change (such as on a <see cref="Field.Top"/>
        /// or <see cref="Field.Left"/> change).
        /// </remarks>
        /// <example>
        /// // disable sending events
        /// field.BeginUpdate();
        /// 
        /// // change field properties...
        /// field.Top = Unit.CmToTwip(1);
        /// field.Left = Unit.CmToTwip(2);
        /// 
        /// // enable sending events, but don't raise it now
        /// field.EndUpdate(false);
        /// field.OnPropertyChanged(); // raises PropertyChanged event, if needed
        /// </example>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndUpdate(bool changed)
        {
            // The counter is not guarded, so an unpaired EndUpdate drives it below zero. Every
            // later OnPropertyChanged is then suppressed.
            _updateCounter--;
            if (_updateCounter != 0) return;

            // Only the outermost EndUpdate may raise the event, and only if the caller reports a
            // change.
            if (changed)
                OnPropertyChanged();
        }

        /// <summary>
        /// Copies the values of properties of the source field to the corresponding properties of this instance.
        /// </summary>
        /// <param name="source">Source field.</param>
        public void AssignFrom(FieldBase source)
        {
            AssignFrom(source, false);
        }

        /// <summary>
        /// Copies the values of properties of the source report object to the corresponding properties of this instance.
        /// </summary>
        /// <param name="assignName">True if it is nessesary to clone name too.</param>
        /// <param name="source">Source report object.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // The base class copies the common visual properties first. The field-specific state
            // is copied only when the source is a FieldBase, so other ReportObjects are accepted
            // without error.
            base.AssignFrom(source, assignName);
            FieldBase sourceField = source as FieldBase;
            if (sourceField != null)
            {
                _section = sourceField._section;
                _subSectionIndex = sourceField._subSectionIndex;
                // Copying the whole flag word also copies visibility and any other flag bits.
                _flags = sourceField._flags;

                _left = sourceField._left;
                _top = sourceField._top;
                _width = sourceField._width;
                _height = sourceField._height;

                _splitVertBehavior = sourceField._splitVertBehavior;
                _splitHorzBehavior = sourceField._splitHorzBehavior;

                _zOrder = sourceField._zOrder;

                _marginLeft = sourceField._marginLeft;
                _marginTop = sourceField._marginTop;
                _marginRight = sourceField._marginRight;
                _marginBottom = sourceField._marginBottom;
                _forcePageBreak = sourceField._forcePageBreak;

                _autoHeight = sourceField._autoHeight;
                _autoWidth = sourceField._autoWidth;

                _anchor = sourceField._anchor;
                _rightToLeft = sourceField._rightToLeft;

                // The hyperlink is copied into this field's own instance, so the Owner set in the
                // constructor stays this field.
                _hyperlink.AssignFrom(sourceField._hyperlink);
            }
        }

        /// <summary>
        /// Creates an exact copy of this field.
        /// </summary>
        /// <returns>Clone of the field.</returns>
        public FieldBase Clone()
        {
            // CreateSame supplies the concrete subclass, so a clone keeps the runtime type. The
            // name is copied as well, which means the clone and the original share the same Name.
            FieldBase res = (FieldBase)CreateSame();
            res.AssignFrom(this, true);
            return res;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Moves a field to the front or the back defining its overlap order.
        /// </summary>
        /// <remarks>
        /// The ZOrder property controls the order in which fields are processed within
        /// a <see cref="SubSection"/>, which is relevant when there are overlapping fields. 
        /// SetZOrder methods conveniently moves a field to the front (top, closest to the user) 
        /// or to the back (bottom) of the container field (i.e. ZOrder = Max + 1 or Min - 1) 
        /// and sorts the rest fields. You do not have to remember to update the ZOrder values 
        /// for other fields in the group. </remarks>
        /// <param name="front">If it's true then the field is moved to the front.</param>
        public void SetZOrder(bool front)
        {
            // Fields not attached to a report are left unchanged.
            C1FlexReport rep = ParentReport;
            if (rep == null)
                return;

            // The scan starts from this field's own value, so with no other fields the order moves
            // by one step. For example, a lone field with ZOrder 1 moves to 2 for front and 0 for
            // back. All report fields are scanned, not only those in the same subsection.
            int min = _zOrder, max = _zOrder;
            foreach (FieldBase field in rep.FieldList)
            {
                if (field != this)
                {
                    min = Math.Min(field._zOrder, min);
                    max = Math.Max(field._zOrder, max);
                }
            }

            // No PropertyChanged is raised here. The report only re-sorts its field list.
            _zOrder = front ? max + 1 : min - 1;

            rep.SortFields();
        }

        #region public properties

        /// <summary>
        /// Gets or sets the boundaries of the field.
        /// </summary>
        /// <remarks>
        /// This property is a wrapper for the <see cref="FieldBase.Left"/>, <see cref="FieldBase.Top"/>, <see cref="FieldBase.Width"/> 
        /// and <see cref="FieldBase.Height"/> properties, which you can also use directly.
        /// </remarks>
        [Browsable(false)]
        public C1.Win.Interop.Rect Bounds
        {
            get { return new Interop.Rect(_left, _top, _width, _height); }
            set
            {
                // Comparison is tolerant, so near-identical bounds raise no change. Unlike the
                // Width and Height setters, negative sizes are stored as given.
                if (FC.EQ(_left, value.X) && FC.EQ(_top, value.Y) && FC.EQ(_width, value.Width) && FC.EQ(_height, value.Height))
                    return;

                _left = value.Left;
                _top = value.Top;
                _width = value.Width;
                _height = value.Height;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the report object with which current field is associated.
        /// </summary>
        public override C1FlexReport ParentReport
        {
            get { return _report; }
            internal set { _report = value; }
        }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="SectionTypeEnum"/> value specifying in which section of 
        /// the report the field appears. 
        /// </summary>
        /// <remarks>
        /// <see cref="SectionTypeEnum"/> is a flags enumeration and <see cref="FieldBase.Section"/> property
        /// specifies if the field can appear in several sections at the same time,
        /// using the logical 'Or' operator.
        /// </remarks>
        [Browsable(false)]
        public SectionTypeEnum Section
        {
            get { return _section; }
            set
            {
                if (_section == value)
                    return;

                _section = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets an index of the subsection where field is located.
        /// </summary>
        [Browsable(false)]
        public int SubSectionIndex
        {
            get { return _subSectionIndex; }
            set
            {
                if (_subSectionIndex == value)
                    return;
                _subSectionIndex = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the subsection where field is located.
        /// </summary>
        [Browsable(false)]
        public SubSection SubSection
        {
            get
            {
                // Returns null when the field is detached or its index is out of range for the
                // section.
                if (ParentReport == null)
                    return null;

                // Section is used directly as the key into Sections.
                Section section = ParentReport.Sections[Section];

                if (_subSectionIndex < 0 || _subSectionIndex >= section.SubSections.Count)
                    return null;

                return section.SubSections[_subSectionIndex];
            }
        }

        /// <summary>
        /// Gets or sets a value specifying whether the field is visible.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("FieldBase.Visible", "Determines whether the field is visible or hidden.")]
        public bool Visible
        {
            get { return GetFlag(c_flgVisible); }
            set
            {
                if (Visible == value)
                    return;

                SetFlag(c_flgVisible, value);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a hyperlink associated with the current field.
        /// </summary>
        [C1Category("Navigation")]
        [C1Description("FieldBase.Hyperlink", "The hyperlink associated with the current field.")]
        public ReportHyperlink Hyperlink
        {
            get
            {
                return _hyperlink;
            }
            set
            {

            }
        }

        /// <summary>
        /// Gets or sets the X coordinate of the field's left edge in twips.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Left", "The X coordinate of the field's left edge in twips.")]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Left
        {
            get { return _left; }
            set
            {
                if (Left == value) 
                    return;

                _left = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the Y coordinate of the field's top edge in twips.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Top", "The Y coordinate of the field's top edge in twips.")]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Top
        {
            get { return _top; }
            set
            {
                if (_top == value) 
                    return;

                _top = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the width of the field in twips.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Width", "The width of the field in twips.")]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Width
        {
            get {return _width;}
            set
            {
                if (_width == value) 
                    return;

                // Negative values are clamped to zero. The earlier equality check compares the
                // unclamped value, so repeatedly setting a negative width still raises
                // PropertyChanged each time.
                _width = Math.Max(0.0, value);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the height of the field in twips.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Height", "The height of the field in twips.")]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Height
        {
            get { return _height;}
            set
            {
                if (_height == value) 
                    return;

                _height = Math.Max(0.0, value);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the right edge position of the field in twips.
        /// </summary>
        [Browsable(false)]
        public double Right
        {
            get { return _left + _width; }
        }

        /// <summary>
        /// Gets the bottom edge position of the field in twips.
        /// </summary>
        [Browsable(false)]
        public double Bottom
        {
            get { return _top + _height; }
        }

        /// <summary>
        /// Gets or sets the space between the left edge of the field and its content.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("FieldBase.MarginLeft", "The spacing between the left edge of the field and its content, in twips.")]
        [TypeConverter(typeof(PageUnitConverter))]
        public double MarginLeft
        {
            get { return _marginLeft; }
            set
            {
                // Negative margins are rejected before the equality check, so they always throw,
                // even when the stored value is unchanged.
                if (value < 0.0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);

                if (_marginLeft == value) 
                    return;

                _marginLeft = value;
                // Margins are part of StyleKey, so the cached style must be dropped for the new
                // padding to apply.
                ResetStyle();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the space between the top edge of the field and its content.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("FieldBase.MarginTop", "The spacing between the top edge of the field and its content, in twips.")]
        [TypeConverter(typeof(PageUnitConverter))]
        public double MarginTop
        {
            get { return _marginTop; }
            set
            {
                if (value < 0.0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);

                if (_marginTop == value) 
                    return;

                _marginTop = value;
                ResetStyle();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the space between the right edge of the field and its content.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("FieldBase.MarginRight", "The spacing between the right edge of the field and its content, in twips.")]
        [TypeConverter(typeof(PageUnitConverter))]
        public double MarginRight
        {
            get { return _marginRight; }
            set
            {
                if (value < 0.0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);

                if (_marginRight == value) 
                    return;

                _marginRight = value;
                ResetStyle();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the space between the bottom edge of the field and its content.
        /// </summary>
        [DefaultValue(0.0)]
        [C1Category("Layout")]
        [C1Description("FieldBase.MarginBottom", "The spacing between the bottom edge of the field and its content, in twips.")]
        [TypeConverter(typeof(PageUnitConverter))]
        public double MarginBottom
        {
            get { return _marginBottom; }
            set
            {
                if (value < 0.0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginBottom == value) 
                    return;

                _marginBottom = value;
                ResetStyle();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether to insert page breaks before or after the field.
        /// </summary>
        [DefaultValue(ForcePageBreakEnum.None)]
        [C1Category("Behavior")]
        [C1Description("FieldBase.ForcePageBreak", "Determines whether to insert page breaks before or after the field.")]
        public ForcePageBreakEnum ForcePageBreak
        {
            get { return _forcePageBreak; }
            set
            {
                if (_forcePageBreak == value) 
                    return;

                _forcePageBreak = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value specifying whether the field's height will expand 
        /// automatically into the SubSection so that its content does not appear clipped.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("FieldBase.AutoHeight", "Determines how height of object changes depending on its content.")]
        public AutoSizeBehavior AutoHeight
        {
            get { return _autoHeight; }
            set
            {
                if (_autoHeight == value) 
                    return;
                _autoHeight = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value specifying whether the field's width can expand 
        /// automatically so that its content does not appear clipped.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("FieldBase.AutoWidth", "Determines how width of object changes depending on its content.")]
        public AutoSizeBehavior AutoWidth
        {
            get { return _autoWidth; }
            set
            {
                if (_autoWidth == value) 
                    return;
                _autoWidth = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value specifying how the object is treated 
        /// when it is too high to fit in the vertical space available on 
        /// the current page.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("FieldBase.SplitVertBehavior", 
             "Determines how the object is treated when it is too high to fit in the vertical space"
           + " available on the current page.")]
        public SplitBehavior SplitVertBehavior
        {
            get { return _splitVertBehavior; }
            set
            {
                if (_splitVertBehavior == value)
                    return;

                _splitVertBehavior = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value specifying how the object is treated 
        /// when it is too wide to fit in the horizontal space available on 
        /// the current page.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("FieldBase.SplitHorzBehavior", 
             "Determines how the object is treated when it is too wide to fit in the horizontal space"
           + " available on the current page.")]
        public SplitBehavior SplitHorzBehavior
        {
            get { return _splitHorzBehavior; }
            set
            {
                if (_splitHorzBehavior == value)
                    return;

                _splitHorzBehavior = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the field must be printed on the same page.
        /// </summary>
        [Obsolete("Use SplitVertBehavior instead.")]
        [Browsable(false)]
        public bool KeepTogether
        {
            get { return _splitVertBehavior == SplitBehavior.KeepTogether; }
            // Setting false always maps to SplitIfNeeded, even if the previous value was Never.
            set { SplitVertBehavior = value ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded; }
        }

        /// <summary>
        /// Gets or sets a value determining how the field's vertical position changes 
        /// relative to its containing SubSection.
        /// </summary>
        /// <remarks>
        /// Setting the Anchor property to Bottom is useful when you want for example, 
        /// a field to be positioned at a specific distance from the ‘bottom’ of the SubSection 
        /// as it could be empty or could contain up to several lines of text. 
        /// Anchoring this field (which can be a text box or labels) to the bottom allows for 
        /// some growth on both upward and downward directions. 
        /// </remarks>
        [DefaultValue(AnchorEnum.Top)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Anchor", "Determines how the field's vertical position changes relative to its containing SubSection.")]
        public AnchorEnum Anchor
        {
            get { return _anchor; }
            set
            {
                if (_anchor == value) 
                    return;

                _anchor = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets an ordinal positional index of the field.
        /// </summary>
        [DefaultValue(1)]
        [C1Category("Layout")]
        [C1Description("FieldBase.ZOrder", "The ZOrder of the field.")]
        public int ZOrder
        {
            get { return _zOrder; }
            set
            {
                if (_zOrder == value) 
                    return;

                _zOrder = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use Right-To-Left or Left-To-Right text flow in the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("FieldBase.RightToLeft", "Indicates whether right-to-left rules should be used when rendering text.")]
        public bool? RightToLeft
        {
            get { return _rightToLeft; }
            set
            {
                if (_rightToLeft == value) 
                    return;

                _rightToLeft = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use Right-To-Left or Left-To-Right text flow in the control (actual).
        /// </summary>
        [Browsable(false)]
        public bool ActualRightToLeft
        {
            get 
            {
                // An explicit value on the field wins over the report setting, and the report
                // setting wins over the library default.
                if (_rightToLeft != null)
                    return _rightToLeft.Value;
                if (_report != null)
                    return _report.ActualRightToLeft;
                return C1FlexReport.DefaultRightToLeft;
            }
        }

        /// <summary>
        /// Gets the x coordinate on the rendered page.
        /// </summary>
        [Browsable(false)]
        public double RenderLeft
        {
            get
            {
                C1FlexReport rep = ParentReport == null ? null : ParentReport.MasterReport;
                // Render positions exist only while the master report is rendering or after it has
                // completed. At any other time -1 is returned as the marker.
                if (rep == null || rep.BusyState != C1.Win.Document.C1DocumentSourceBusyState.Rendering
                    && rep.BusyState != Win.Document.C1DocumentSourceBusyState.Completed)
                {
                    return -1;
                }
                return m_RenderBounds.Left;
            }
        }

        /// <summary>
        /// Gets the y coordinate on the rendered page.
        /// </summary>
        [Browsable(false)]
        public double RenderTop
        {
            get
            {
                C1FlexReport rep = ParentReport == null ? null : ParentReport.MasterReport;
                if (rep == null || rep.BusyState != C1.Win.Document.C1DocumentSourceBusyState.Rendering
                    && rep.BusyState != Win.Document.C1DocumentSourceBusyState.Completed)
                {
                    return -1;
                }
                return m_RenderBounds.Top;
            }
        }

        /// <summary>
        /// Gets the width on the rendered page.
        /// </summary>
        [Browsable(false)]
        public double RenderWidth
        {
            get
            {
                C1FlexReport rep = ParentReport == null ? null : ParentReport.MasterReport;
                if (rep == null || rep.BusyState != C1.Win.Document.C1DocumentSourceBusyState.Rendering
                    && rep.BusyState != Win.Document.C1DocumentSourceBusyState.Completed)
                {
                    return -1;
                }
                return m_RenderBounds.Width;
            }
        }

        /// <summary>
        /// Gets the height on the rendered page.
        /// </summary>
        [Browsable(false)]
        public double RenderHeight
        {
            get
            {
                C1FlexReport rep = ParentReport == null ? null : ParentReport.MasterReport;
                if (rep == null || rep.BusyState != C1.Win.Document.C1DocumentSourceBusyState.Rendering
                    && rep.BusyState != Win.Document.C1DocumentSourceBusyState.Completed)
                {
                    return -1;
                }
                return m_RenderBounds.Height;
            }
        }
        #endregion

        #region internal import

        /// <summary>
        /// Reads a legacy definition. Attributes that are missing fall back to the listed defaults,
        /// and AutoWidth and SplitHorzBehavior keep their constructor values. Fields are assigned
        /// directly, so no PropertyChanged is raised.
        /// </summary>
        internal override void Import(XmlNodeWrapperBase node)
        {
            _name = Legacy.Utils.ReadString(node, "Name", null);
            _section = Legacy.Utils.ReadEnum(node, "Section", SectionTypeEnum.Undefined);
            
            _left = Legacy.Utils.ReadDouble(node, "Left", 0.0);
            _top = Legacy.Utils.ReadDouble(node, "Top", 0.0);
            _width = Legacy.Utils.ReadDouble(node, "Width", 0.0);
            _height = Legacy.Utils.ReadDouble(node, "Height", 0.0);

            _zOrder = Legacy.Utils.ReadInt(node, "ZOrder", c_DefZOrder);
            
            _anchor = Legacy.Utils.ReadEnum(node, "Anchor", AnchorEnum.Top);
            
            _forcePageBreak = Legacy.Utils.ReadEnum(node, "ForcePageBreak", ForcePageBreakEnum.None);
            ((C1SolidBrush)Background).SetColor(Legacy.Utils.ReadColor(node, "BackColor", c_DefBackColor));

            BorderStyleEnum borderStyle = Legacy.Utils.ReadEnum(node, "BorderStyle", BorderStyleEnum.None);
            Color borderColor = Legacy.Utils.ReadColor(node, "BorderColor", C1Colors.Black);
            double lineWidth = Legacy.Utils.ReadDouble(node, "LineWidth", 0.0);
            // A visible legacy border is widened to at least one pixel in twips, so that a zero
            // LineWidth still draws.
            if (borderStyle != BorderStyleEnum.None && C1Colors.IsVisible(borderColor))
            {
                double pixelWidth = Unit.Convert(1, Win.Document.UnitTypeEnum.Pixel, Win.Document.UnitTypeEnum.Twip);
                if (lineWidth < pixelWidth)
                    lineWidth = pixelWidth;
            }

            // A legacy definition has one border style for the whole field, so it is applied to
            // all four sides.
            Border.Left.SetProperties(borderStyle, lineWidth, borderColor);
            Border.Top.SetProperties(borderStyle, lineWidth, borderColor);
            Border.Right.SetProperties(borderStyle, lineWidth, borderColor);
            Border.Bottom.SetProperties(borderStyle, lineWidth, borderColor);

            _marginLeft = Legacy.Utils.ReadDouble(node, "MarginLeft", 0.0);
            _marginTop = Legacy.Utils.ReadDouble(node, "MarginTop", 0.0);
            _marginRight = Legacy.Utils.ReadDouble(node, "MarginRight", 0.0);
            _marginBottom = Legacy.Utils.ReadDouble(node, "MarginBottom", 0.0);

            Legacy.Utils.ReadFlag(ref _flags, c_flgVisible, node, "Visible", c_DefVisible);
            _autoHeight = Legacy.Utils.ReadAutoHeight(node, c_DefAutoHeight);

            _tag = Legacy.Utils.ReadTag(node, "Tag", null);

            // The legacy format has only KeepTogether, so any other split mode cannot round-trip.
            _splitVertBehavior = Legacy.Utils.ReadBool(node, "KeepTogether", false)
                               ? SplitBehavior.KeepTogether
                               : SplitBehavior.SplitIfNeeded; 

            string linkTarget = Legacy.Utils.ReadString(node, "LinkTarget", null);
            if (!string.IsNullOrEmpty(linkTarget))
            {
                if (linkTarget.IndexOf("www.", StringComparison.OrdinalIgnoreCase) >= 0)
                    ((ReportLinkTargetUrl)_hyperlink.LinkTarget).Url.Value = linkTarget;
                else
                    ((ReportLinkTargetUrl)_hyperlink.LinkTarget).Url.Expression = linkTarget;
            }

            // A missing attribute yields null, which means the text direction is inherited.
            _rightToLeft = Legacy.Utils.ReadNullableBool(node, "RightToLeft", null);
        }
        #endregion

        #region PropsTable
        /// <summary>
        /// Maps each persisted property to its writer and reader. Writers given a default omit
        /// values equal to it. Left, Top, Width, Height and Section are always written.
        /// </summary>
        internal class PropsTable<T> : VisualReportObject.PropsTable<T>
            where T: FieldBase
        {
            private const string c_Section = "Section";
            private const string c_SubSectionIndex = "SubSectionIndex";
            private const string c_Visible = "Visible";

            private const string c_SplitVertBehavior = "SplitVertBehavior";
            private const string c_SplitHorzBehavior = "SplitHorzBehavior";

            private const string c_Left = "Left";
            private const string c_Top = "Top";
            private const string c_Width = "Width";
            private const string c_Height = "Height";
            private const string c_ZOrder = "ZOrder";
            private const string c_MarginLeft = "MarginLeft";
            private const string c_MarginTop = "MarginTop";
            private const string c_MarginRight = "MarginRight";
            private const string c_MarginBottom = "MarginBottom";
            private const string c_ForcePageBreak = "ForcePageBreak";

            private const string c_AutoHeight = "AutoHeight";
            private const string c_AutoWidth = "AutoWidth";
            private const string c_Anchor = "Anchor";
            
            private const string c_Hyperlink = "Hyperlink";
            private const string c_RightToLeft = "RightToLeft";

            public PropsTable()
            {
                RegisterProp(c_Section,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteEnum(c_Section, o._section);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._section = r.ReadEnum<SectionTypeEnum>();
                    });

                RegisterProp(c_SubSectionIndex,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteInt(c_SubSectionIndex, o._subSectionIndex, c_DefSubSectionIndex);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._subSectionIndex = r.ReadInt();
                    });

                RegisterProp(c_Visible,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteBool(c_Visible, o.Visible, c_DefVisible);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        // Only the visible bit is updated, and the other flag bits keep their
                        // values.
                        r.ReadFlag(ref o._flags, FieldBase.c_flgVisible);
                    });

                RegisterProp(c_SplitVertBehavior,
                    delegate(C1WriterBase w, T o)
                    {
                        // The default comes from the virtual getter, so subclasses with another
                        // default still omit it correctly. The reader must use the same default
                        // when the value is absent.
                        w.WriteEnum(c_SplitVertBehavior, o._splitVertBehavior, o.GetDefSplitVertBehavior());
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._splitVertBehavior = r.ReadEnum<SplitBehavior>();
                    });

                RegisterProp(c_SplitHorzBehavior,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteEnum(c_SplitHorzBehavior, o._splitHorzBehavior, o.GetDefSplitHorzBehavior());
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._splitHorzBehavior = r.ReadEnum<SplitBehavior>();
                    });

                RegisterProp(c_Left,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteDouble(c_Left, o._left);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._left = r.ReadDouble();
                    });

                RegisterProp(c_Top,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteDouble(c_Top, o._top);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._top = r.ReadDouble();
                    });

                RegisterProp(c_Width,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteDouble(c_Width, o._width);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._width = r.ReadDouble();
                    });

                RegisterProp(c_Height,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteDouble(c_Height, o._height);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._height = r.ReadDouble();
                    });

                RegisterProp(c_ZOrder,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteInt(c_ZOrder, o._zOrder, FieldBase.c_DefZOrder);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._zOrder = r.ReadInt();
                    });

                RegisterProp(c_MarginLeft,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteDouble(c_MarginLeft, o._marginLeft, FieldBase.c_DefMargin);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._marginLeft = r.ReadDouble();
                    });

                RegisterProp(c_MarginTop,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteDouble(c_MarginTop, o._marginTop, FieldBase.c_DefMargin);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._marginTop = r.ReadDouble();
                    });

                RegisterProp(c_MarginRight,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteDouble(c_MarginRight, o._marginRight, FieldBase.c_DefMargin);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._marginRight = r.ReadDouble();
                    });

                RegisterProp(c_MarginBottom,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteDouble(c_MarginBottom, o._marginBottom, FieldBase.c_DefMargin);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._marginBottom = r.ReadDouble();
                    });
                
                RegisterProp(c_ForcePageBreak,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteEnum(c_ForcePageBreak, o._forcePageBreak, FieldBase.c_DefForcePageBreak);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>();
                    });

                RegisterProp(c_AutoHeight,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteEnum(c_AutoHeight, o._autoHeight, o.GetDefAutoHeight());
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._autoHeight = r.ReadEnum<AutoSizeBehavior>();
                    });

                RegisterProp(c_AutoWidth,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteEnum(c_AutoWidth, o._autoWidth, o.GetDefAutoWidth());
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._autoWidth = r.ReadEnum<AutoSizeBehavior>();
                    });

                RegisterProp(c_Anchor,
                    delegate(C1WriterBase w, T o)
                    {
                        w.WriteEnum(c_Anchor, o._anchor, FieldBase.c_DefAnchor);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._anchor = r.ReadEnum<AnchorEnum>();
                    });

                RegisterProp(c_Hyperlink,
                    delegate (C1WriterBase w, T o)
                    {
                        // The hyperlink is written only when it differs from its reset state. When
                        // reading, the data goes into the existing instance so its Owner is kept.
                        if(o.ShouldSerializeHyperlink())
                            w.WriteObject(c_Hyperlink, o._hyperlink);
                    },
                    delegate (C1ReaderBase r, T o)
                    {
                        r.ReadObject(o._hyperlink, null);
                    });


                RegisterProp(c_RightToLeft,
                    delegate(C1WriterBase w, T o)
                    {
                        // A null RightToLeft is never written, so it reads back as null, which
                        // means inherit.
                        if (o.ShouldSerializeRightToLeft())
                            w.WriteNullableBool(c_RightToLeft, o._rightToLeft);
                    },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._rightToLeft = r.ReadNullableBool();
                    });

            }
        }
        #endregion
    }
}
