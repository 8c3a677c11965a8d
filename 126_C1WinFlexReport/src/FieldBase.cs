using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;

using C1.Win.C1Document;
using C1.Win.C1Document.Util;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Design;

using Rect = C1.Win.Interop.Rect;
using Thickness = C1.Win.Interop.Thickness;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using C1.Win.C1Document.Serialization;
using C1.Win.Interop;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Base class for all FlexReport fields.
	/// </summary>
	public abstract class FieldBase : VisualReportObject, ICloneable
	{
		#region ** object model

		/// <summary>
		/// Gets or sets a value that specifies whether to show this field when filling a report.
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
		/// Gets the <see cref="C1.Win.FlexReport.ReportHyperlink"/> associated with the current <see cref="FieldBase"/>.
		/// </summary>
        [C1Category("Navigation")]
		[C1Description("FieldBase.Hyperlink", "The hyperlink associated with the current field.")]
		public ReportHyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
			set {}
		}

        /// <summary>
        /// Gets or sets the X coordinate of this field's left edge.
        /// </summary>
        /// <remarks>The value of the <b>Left</b> property is expressed in twips.</remarks>
        [DefaultValue(0d)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Left", "The X coordinate of the field's left edge in twips.")]
#if !WPF
        [TypeConverter(typeof(PageUnitConverter))]
#endif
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
        /// Gets or sets the Y coordinate of this field's top edge.
        /// </summary>
        /// <remarks>The value of the <b>Top</b> property is expressed in twips.</remarks>
        [DefaultValue(0d)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Top", "The Y coordinate of the field's top edge in twips.")]
#if !WPF
        [TypeConverter(typeof(PageUnitConverter))]
#endif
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
        /// Gets or sets the width of this field.
        /// </summary>
        /// <remarks>The value of the <b>Width</b> property is expressed in twips.</remarks>
        [DefaultValue(0d)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Width", "The width of the field in twips.")]
#if !WPF
        [TypeConverter(typeof(PageUnitConverter))]
#endif
        public double Width
		{
			get { return _width; }
			set
			{
				if (_width == value)
					return;
				_width = Math.Max(0, value);
				OnPropertyChanged();
			}
		}
        /// <summary>
        /// Gets or sets the height of this field.
        /// </summary>
        /// <remarks>The value of the <b>Height</b> property is expressed in twips.</remarks>
        [DefaultValue(0d)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Height", "The height of the field in twips.")]
#if !WPF
        [TypeConverter(typeof(PageUnitConverter))]
#endif
        public double Height
		{
			get { return _height; }
			set
			{
				if (_height == value)
					return;
				_height = Math.Max(0, value);
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// Gets the X coordinate of this field's right edge.
        /// </summary>
        [Browsable(false)]
        public double Right
        {
            get { return _left + _width; }
        }
        /// <summary>
        /// Gets the Y coordinate of this field's bottom edge.
        /// </summary>
        [Browsable(false)]
        public double Bottom
        {
            get { return _top + _height; }
        }

        /// <summary>
        /// Gets or sets the spacing between the left edge of the
        /// field and its content.
		/// </summary>
        /// <remarks>The value of the <b>MarginLeft</b> property is expressed in twips.</remarks>
		[DefaultValue(0d)]
        [C1Category("Layout")]
        [C1Description("FieldBase.MarginLeft", "The spacing between the left edge of the field and its content, in twips.")]
#if !WPF
        [TypeConverter(typeof(PageUnitConverter))]
#endif
        public double MarginLeft
		{
			get { return _marginLeft; }
			set
			{
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginLeft == value)
					return;
				_marginLeft = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}
        /// <summary>
        /// Gets or sets the spacing between the top edge of the
        /// field and its content.
		/// </summary>
        /// <remarks>The value of the <b>MarginTop</b> property is expressed in twips.</remarks>
		[DefaultValue(0d)]
        [C1Category("Layout")]
        [C1Description("FieldBase.MarginTop", "The spacing between the top edge of the field and its content, in twips.")]
#if !WPF
        [TypeConverter(typeof(PageUnitConverter))]
#endif
        public double MarginTop
		{
			get { return _marginTop; }
			set
			{
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginTop == value)
					return;
				_marginTop = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}
        /// <summary>
        /// Gets or sets the spacing between the right edge of the
        /// field and its content.
		/// </summary>
        /// <remarks>The value of the <b>MarginRight</b> property is expressed in twips.</remarks>
		[DefaultValue(0d)]
        [C1Category("Layout")]
        [C1Description("FieldBase.MarginRight", "The spacing between the right edge of the field and its content, in twips.")]
#if !WPF
        [TypeConverter(typeof(PageUnitConverter))]
#endif
        public double MarginRight
		{
			get { return _marginRight; }
			set
			{
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginRight == value)
					return;
				_marginRight = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}
        /// <summary>
        /// Gets or sets the spacing between the bottom edge of the
        /// field and its content.
		/// </summary>
        /// <remarks>The value of the <b>MarginBottom</b> property is expressed in twips.</remarks>
		[DefaultValue(0d)]
        [C1Category("Layout")]
        [C1Description("FieldBase.MarginBottom", "The spacing between the bottom edge of the field and its content, in twips.")]
#if !WPF
        [TypeConverter(typeof(PageUnitConverter))]
#endif
        public double MarginBottom
		{
			get { return _marginBottom; }
			set
			{
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginBottom == value)
					return;
				_marginBottom = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies whether to start a new page when rendering this field.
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
        /// Gets or sets a value specifying how the field resizes according to its own content height.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("FieldBase.AutoHeight", "Determines how height of object changes depending on its content.")]
		public AutoSizeBehavior AutoHeight
		{
			get
			{
				return _autoHeight;
			}
			set
			{
				if (_autoHeight == value)
					return;
				_autoHeight = value;
				OnPropertyChanged();
			}
		}
        /// <summary>
        /// Gets or sets the value specifying how the field resizes according its own content width.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("FieldBase.AutoWidth", "Determines how width of object changes depending on its content.")]
		public AutoSizeBehavior AutoWidth
		{
			get
			{
				return _autoWidth;
			}
			set
			{
				if (_autoWidth == value)
					return;
				_autoWidth = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies how this field is drawn if it does not fit in its container.
		/// </summary>
        [C1Category("Behavior")]
        [C1Description("FieldBase.SplitVertBehavior", "Determines how the object is treated when it is too high to fit in the vertical space available on the current page.")]
		public SplitBehavior SplitVertBehavior
		{
			get
			{
				return _splitVertBehavior;
			}
			set
			{
				if (_splitVertBehavior == value)
					return;
				_splitVertBehavior = value;
				OnPropertyChanged();
			}
		}
        /// <summary>
        /// Gets or sets a value that specifies how this field is drawn if it does not fit
        /// horizontally in its container.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("FieldBase.SplitHorzBehavior", "Determines how the object is treated when it is too wide to fit in the horizontal space available on the current page.")]
        public SplitBehavior SplitHorzBehavior
        {
            get
            {
                return _splitHorzBehavior;
            }
            set
            {
                if (_splitHorzBehavior == value)
                    return;
                _splitHorzBehavior = value;
                OnPropertyChanged();
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether a field that does not fit in the vertical space
		/// available on the page should start on the next page rather than be split.
		/// </summary>
		[Obsolete("Use SplitVertBehavior instead.")]
		[Browsable(false)]
		public bool KeepTogether
		{
			get
			{
				return _splitVertBehavior == SplitBehavior.KeepTogether;
			}
			set
			{
                SplitVertBehavior = value ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded;
			}
		}

        /// <summary>
        /// Gets or sets a value defining how field's Y coordinate is changed when the size of its containing
        /// SubSection changes.
        /// </summary>
        [DefaultValue(AnchorEnum.Top)]
        [C1Category("Layout")]
        [C1Description("FieldBase.Anchor", "Determines how the field's vertical position changes relative to its containing SubSection.")]
        public AnchorEnum Anchor
        {
            get
            {
                return _anchor;
            }
            set
            {
                if (_anchor == value)
                    return;
                _anchor = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the ZOrder of this field.
        /// If two fields overlap, the one with a higher ZOrder
        /// is displayed "above" the one with a lower ZOrder.
        /// </summary>
        [DefaultValue(1)]
        [C1Category("Layout")]
        [C1Description("FieldBase.ZOrder", "The ZOrder of the field.")]
		public int ZOrder
		{
            get 
            { 
                return _zOrder; 
            }
			set
			{
				if (_zOrder == value)
					return;
				_zOrder = value;
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// Indicates whether the right-to-left rules should be used during all text-dependent operations, like text rendering,
        /// auto size computation or report generation.
        /// </summary>
        /// <remarks><p>
        /// If this flag is not set, <see cref="C1.Win.FlexReport.C1FlexReport"/>'s <see cref="C1.Win.FlexReport.C1FlexReport.RightToLeft"/> 
        /// option will affect the rendering behavior.
        /// </p>
        /// <p>
        /// If this flag is set, the <see cref="C1.Win.FlexReport.C1FlexReport"/>'s <see cref="C1.Win.FlexReport.C1FlexReport.RightToLeft"/> 
        /// option will have no effect on the text aligning.
        /// </p>
        /// <p>
        /// The equivalent of this property in rtf is the &lt;rtlch&gt; tag.
        /// </p>
        /// </remarks>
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
        /// Gets the effective right-to-left setting of this field, taking the report's setting into account
        /// when <see cref="RightToLeft"/> is not set.
        /// </summary>
        [Browsable(false)]
        public bool ActualRightToLeft
        {
            get
            {
                if (_rightToLeft.HasValue)
                    return _rightToLeft.Value;
                if (_report != null)
                    return _report.ActualRightToLeft;
                return C1FlexReport.DefaultRightToLeft;
            }
        }

        /// <summary>
        /// Gets the left coordinate of the field as rendered, or -1 if the report is not being generated.
        /// </summary>
        [Browsable(false)]
        public double RenderLeft
        {
            get
            {
                C1FlexReport report = ParentReport?.MasterReport;
                if (report == null || (report.BusyState != C1DocumentSourceBusyState.Generating && report.BusyState != C1DocumentSourceBusyState.Exporting))
                    return -1;
                return m_RenderBounds.Left;
            }
        }

        /// <summary>
        /// Gets the top coordinate of the field as rendered, or -1 if the report is not being generated.
        /// </summary>
        [Browsable(false)]
        public double RenderTop
        {
            get
            {
                C1FlexReport report = ParentReport?.MasterReport;
                if (report == null || (report.BusyState != C1DocumentSourceBusyState.Generating && report.BusyState != C1DocumentSourceBusyState.Exporting))
                    return -1;
                return m_RenderBounds.Top;
            }
        }

        /// <summary>
        /// Gets the width of the field as rendered, or -1 if the report is not being generated.
        /// </summary>
        [Browsable(false)]
        public double RenderWidth
        {
            get
            {
                C1FlexReport report = ParentReport?.MasterReport;
                if (report == null || (report.BusyState != C1DocumentSourceBusyState.Generating && report.BusyState != C1DocumentSourceBusyState.Exporting))
                    return -1;
                return m_RenderBounds.Width;
            }
        }

        /// <summary>
        /// Gets the height of the field as rendered, or -1 if the report is not being generated.
        /// </summary>
        [Browsable(false)]
        public double RenderHeight
        {
            get
            {
                C1FlexReport report = ParentReport?.MasterReport;
                if (report == null || (report.BusyState != C1DocumentSourceBusyState.Generating && report.BusyState != C1DocumentSourceBusyState.Exporting))
                    return -1;
                return m_RenderBounds.Height;
            }
        }

#endregion

        #region ** attribute workarounds

        /// <summary>
        /// Determines whether to serialize <see cref="RightToLeft"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft.HasValue;
        }

        /// <summary>
        /// Resets <see cref="RightToLeft"/> property to default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

        private bool ShouldSerializeSplitVertBehavior()
        {
            return _splitVertBehavior != GetDefSplitVertBehavior();
        }
        private void ResetSplitVertBehavior()
        {
            _splitVertBehavior = GetDefSplitVertBehavior();
        }

        private bool ShouldSerializeSplitHorzBehavior()
        {
            return _splitHorzBehavior != GetDefSplitHorzBehavior();
        }
        private void ResetSplitHorzBehavior()
        {
            _splitHorzBehavior = GetDefSplitHorzBehavior();
        }

        private bool ShouldSerializeAutoWidth()
        {
            return _autoWidth != GetDefAutoWidth();
        }
        private void ResetAutoWidth()
        {
            _autoWidth = GetDefAutoWidth();
        }
       
        private bool ShouldSerializeAutoHeight()
        {
            return _autoHeight != GetDefAutoHeight();
        }
        private void ResetAutoHeight()
        {
            _autoHeight = GetDefAutoHeight();
        }
        internal bool ShouldSerializeHyperlink()
        {
            return _hyperlink.ShouldSerialize();
        }
        internal void ResetHyperlink()
        {
            _hyperlink.Reset();
        }
        #endregion
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        internal virtual object GetState()
        {
            return null;
        }
        internal virtual void SetState(object state)
        {
        }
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

		internal bool GetFlag(int mask)
		{
			return Utils.GetFlag(_flags, mask);
		}
		internal void SetFlag(int mask, bool value)
		{
			Utils.SetFlag(ref _flags, mask, value);
		}

		internal Thickness GetOffsets()
		{
			Thickness off = new Thickness(_marginLeft, _marginTop, _marginRight, _marginBottom);
			off.Left += Border.Left.ActualWidth / 2;
			off.Top += Border.Top.ActualWidth / 2;
			off.Right += Border.Right.ActualWidth / 2;
			off.Bottom += Border.Bottom.ActualWidth / 2;
			return off;
		}
		internal double GetClientWidth()
		{
			return _width - _marginLeft - _marginRight - Border.Left.ActualWidth / 2 - Border.Right.ActualWidth / 2;
		}
		internal double GetClientHeight()
		{
			return _height - _marginTop - _marginBottom - Border.Top.ActualWidth / 2 - Border.Bottom.ActualWidth / 2;
		}

        public FieldBase()
        {
            SetFlag(c_flgVisible, true);
            _splitVertBehavior = GetDefSplitVertBehavior();
            _splitHorzBehavior = GetDefSplitHorzBehavior();
            _autoWidth = GetDefAutoWidth();
            _autoHeight = GetDefAutoHeight();
            _hyperlink = new ReportHyperlink();
            _hyperlink.Owner = this;
        }

		private double CalcDimension(double dim, double autoContentDim, double offsetMin, double offsetMax, AutoSizeBehavior autoSize, out bool sizeAutoCalculated)
		{
            // Autoheight and Autowidth
			double autoDim = dim;
			switch (autoSize)
			{
				case AutoSizeBehavior.CanGrow:
					{
						double autoBounds = autoContentDim + offsetMin + offsetMax;
						sizeAutoCalculated = FC.GEQ(autoBounds, dim);
						autoDim = Math.Max(dim, autoBounds);
						break;
					}

				case AutoSizeBehavior.CanShrink:
                    if (FC.LEQ(autoContentDim, 0) && ParentReport.BehaviorOptions.IgnoreMarginsForEmptyFields)
					{
						sizeAutoCalculated = true;
						autoDim = 0;
					}
					else
					{
						double autoBounds = autoContentDim + offsetMin + offsetMax;
						sizeAutoCalculated = FC.LEQ(autoBounds, dim);
						autoDim = Math.Min(dim, autoBounds);
					}
					break;

				case AutoSizeBehavior.GrowAndShrink: // grow and shrink
                    if (FC.LEQ(autoContentDim, 0) && ParentReport.BehaviorOptions.IgnoreMarginsForEmptyFields)
					{
						sizeAutoCalculated = true;
						autoDim = 0;
					}
					else
					{
						sizeAutoCalculated = true;
						autoDim = autoContentDim + offsetMin + offsetMax;
					}
					break;
				default:
					{
						sizeAutoCalculated = false;
						break;
					}
			}
			return autoDim;
		}

		internal void CalculateSize()
		{
			double w, h;
			Thickness off = GetOffsets();
            if (AutoHeight == AutoSizeBehavior.None)
            {
                h = _height - off.Top - off.Bottom;
                if (AutoWidth == AutoSizeBehavior.None)
                {
                    w = _width - off.Left - off.Right;
                }
                else
                {
                    w = GetContentAutoWidth(h);
                }
            }
            else if (AutoWidth == AutoSizeBehavior.None)
            {
                w = _width - off.Left - off.Right;
                h = GetContentAutoHeight(w);
            }
            else
            {
                GetContentAutoSize(out w, out h);
            }

            m_RenderBounds.Width = CalcDimension(_width, w, off.Left, off.Right, AutoWidth, out m_WidthAutoCalculated);
            m_RenderBounds.Height = CalcDimension(_height, h, off.Top, off.Bottom, AutoHeight, out m_HeightAutoCalculated);
        }

        internal virtual void PrecalculateValues()
        {}

        internal virtual void ResetSumOverGroupFields()
        {}

        internal override void AfterRender()
        {
            base.AfterRender();
            _hyperlink.AfterRender();
        }

	    internal virtual void ResetState()
	    {
            OutlineLabel.ResetValue();
            _hyperlink.ResetValue();
            Bookmark.ResetValue();
	    }

        #region ** rendering

        internal void GetBarcodeAutoSize(string text, BarCodeEnum barCode, C1TextFormat tf, BarcodeOptions options, double? width, double? height, out double autoWidth, out double autoHeight)
        {
            BarcodeExRenderer br = new BarcodeExRenderer(ParentReport.MeasureContext, options, tf, UnitTypeEnum.Logical, false, ActualRightToLeft);
            try
            {
                br.GetSize(text, barCode.BarCodeEnumToCodeType(), out autoWidth, out autoHeight);
                autoWidth = width.HasValue ? width.Value : Unit.Convert(autoWidth + 1, UnitTypeEnum.Pixel, UnitTypeEnum.Logical);
                autoHeight = height.HasValue ? height.Value : Unit.Convert(autoHeight + 1, UnitTypeEnum.Pixel, UnitTypeEnum.Logical);
            }
            catch
            {
                autoWidth = width.HasValue ? width.Value : GetClientWidth();
                autoHeight = height.HasValue ? height.Value : GetClientHeight();
            }
        }

        internal static C1TextFormat GetMeasurementTextFormat(C1FlexReport parentReport, FontHolder fontHolder, bool? rightToLeft)
        {
            C1TextFormat tf = new C1TextFormat();
            Font font = fontHolder.Font;
            tf.FontName = font.Name;
            tf.FontSize = font.Size;
            tf.FontWeight = font.Bold ? C1FontWeight.Bold : C1FontWeight.Normal;
            tf.FontStyle = font.Italic ? C1FontStyle.Italic : C1FontStyle.Normal;
            tf.FontStretch = C1FontStretch.Normal;
            tf.Culture = parentReport.ActualCulture;
            tf.RightToLeft = rightToLeft;
            return tf;
        }

        internal C1TextFormat GetMeasurementTextFormat(FontHolder fontHolder)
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

		internal FieldBrickBase BuildBrick(SubSectionBrick subSectionBrick)
		{
			FieldBrickBase fb = InternalBuildBrick(subSectionBrick);
            fb.SetBorder(Border);
            fb.Padding = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
            fb.ForcePageBreak = ForcePageBreak;
            fb.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
            fb.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;
            fb.Outline = Rendering.OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
            fb.Anchor = Anchor;
            fb.TopAnchorOffset = Top;
            SubSection ss = SubSection;
            fb.BottomAnchorOffset = ss.Height - ss.Border.Top.ActualWidth / 2 - ss.Border.Bottom.ActualWidth / 2 - Bottom;
            fb.RenderObject.Bookmark = Bookmark.Value;
            fb.RenderObject.Hyperlink = _hyperlink.Build();
			return fb;
		}

        internal void RefreshBrick(FieldBrickBase brick)
        {
            brick.RenderObject.ZOrder = ZOrder;
            InternalRefreshBrick(brick);
            brick.Field = null;
        }

        internal void OnInternalSerialeAdded()
        {
            OnSerializeAdded();
        }

        protected virtual void OnSerializeAdded()
        {
        }
#endregion

        internal abstract FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick);
        internal abstract void InternalRefreshBrick(FieldBrickBase brick);
        internal abstract double GetContentAutoHeight(double width);
        internal abstract double GetContentAutoWidth(double height);
        internal abstract void GetContentAutoSize(out double width, out double height);

        #region ** data members

        private int _updateCounter = 0;

		#endregion

        #region ** INotifyPropertyChanged

        /// <summary>
        /// Occurs when a value of this object's property is changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler PropertyChanged;

		/// <summary>
		/// Raises <see cref="PropertyChanged"/> event.
		/// </summary>
        public override void OnPropertyChanged()
        {
            if (_updateCounter != 0)
                return;
			base.OnPropertyChanged();
			if (PropertyChanged != null)
				PropertyChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Use BeginUpdate method to lock out OnPropertyChanged notifications.
        /// The notification will be disabled till the call of <see cref="EndUpdate"/> method
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginUpdate()
        {
            ++_updateCounter;
        }

        /// <summary>
        /// Call this method after <see cref="BeginUpdate"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndUpdate(bool changed)
        {
            --_updateCounter;
            if (_updateCounter != 0)
                return;

            if (changed)
            {
                OnPropertyChanged();
            }
        }

        #endregion

        #region ** IC1Cloneable

		/// <summary>
		/// Assigns the specified field settings to the current <see cref="FieldBase"/>.
		/// </summary>
		/// <param name="source">An existing <see cref="FieldBase"/> to be copied.</param>
		public void AssignFrom(FieldBase source)
		{
			AssignFrom(source, false);
		}

		/// <summary>
		/// Assigns the specified field settings to the current <see cref="FieldBase"/>.
		/// </summary>
		/// <param name="source">An existing <see cref="FieldBase"/> to be copied.</param>
		/// <param name="assignName">Determines whether method also copies the "name" value.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			FieldBase src = source as FieldBase;
            if (src != null)
			{
				_section = src._section;
				_subSectionIndex = src._subSectionIndex;
                _flags = src._flags;
                _left = src._left;
                _top = src._top;
                _width = src._width;
                _height = src._height;
				_splitVertBehavior = src._splitVertBehavior;
                _splitHorzBehavior = src._splitHorzBehavior;
                _zOrder = src._zOrder;
                _marginLeft = src._marginLeft;
                _marginTop = src._marginTop;
                _marginRight = src._marginRight;
                _marginBottom = src._marginBottom;
                _forcePageBreak = src._forcePageBreak;
                _autoHeight = src._autoHeight;
                _autoWidth = src._autoWidth;
                _anchor = src._anchor;
                _rightToLeft = src._rightToLeft;
                _hyperlink.AssignFrom(src._hyperlink);
            }
		}

		/// <summary>
		/// Creates a clone of this <see cref="FieldBase"/>.
		/// </summary>
		/// <returns>A clone of this <see cref="FieldBase"/>.</returns>
		public FieldBase Clone()
		{
            FieldBase clone = (FieldBase)CreateSame();
			clone.AssignFrom(this, true);
			return clone;
		}

        /// <summary>
        /// Locates the field in the back/front order on the parent section.
        /// </summary>
        public void SetZOrder(bool front)
        {
            C1FlexReport report = ParentReport;
            if (report == null)
                return;

            int minZ, maxZ;
            maxZ = minZ = _zOrder;
            foreach (FieldBase field in report.FieldList)
            {
                if (field == this)
                    continue;
                minZ = Math.Min(field._zOrder, minZ);
                maxZ = Math.Max(field._zOrder, maxZ);
            }
            _zOrder = (front) ? maxZ + 1 : minZ - 1;
            report.SortFields();
        }
#endregion

        #region ** Properties

        /// <summary>
        /// Gets or sets the boundaries of this field.
        /// </summary>
		[Browsable(false)]
        public Rect Bounds
        {
            get { return new Rect(_left, _top, _width, _height); }
            set 
            {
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
        /// Reference to report containing this field.
        /// </summary>
		override public C1FlexReport ParentReport 
        {
            get { return _report; }
            internal set { _report = value; }
        }

        /// <summary>
        /// Gets or sets the name of the field (must be unique).
        /// </summary>
        public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

        /// <summary>
        /// Indicates the type of section to which this field belongs.
        /// </summary>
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
        /// Index of the SubSection holding this field.
        /// </summary>
        /// <seealso cref="Section.SubSections"/>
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
        /// Gets the <see cref="FlexReport.SubSection"/> containing this field.
        /// </summary>
        /// <remarks>Returns null if the field does not belong to a report or the subsection index is out of range.</remarks>
        [Browsable(false)]
        public SubSection SubSection
        {
            get
            {
                if (ParentReport == null)
                    return null;
                FlexReport.Section section = ParentReport.Sections[Section];
                if (_subSectionIndex < 0 || _subSectionIndex >= section.SubSections.Count)
                    return null;
                return section.SubSections[_subSectionIndex];
            }
        }

		#endregion

        #region ** IC1Serializable

        object ICloneable.Clone()
        {
            return Clone();
        }

        #region ** backwards compatibility - import

        internal override void Import(XmlNodeWrapperBase node)
        {
            _name = FlexReport.Legacy.Utils.ReadString(node, "Name", null);
            _section = FlexReport.Legacy.Utils.ReadEnum<SectionTypeEnum>(node, "Section", SectionTypeEnum.Undefined);
            _left = FlexReport.Legacy.Utils.ReadDouble(node, "Left", 0);
            _top = FlexReport.Legacy.Utils.ReadDouble(node, "Top", 0);
            _width = FlexReport.Legacy.Utils.ReadDouble(node, "Width", 0);
            _height = FlexReport.Legacy.Utils.ReadDouble(node, "Height", 0);
            _zOrder = FlexReport.Legacy.Utils.ReadInt(node, "ZOrder", 1);
            _anchor = FlexReport.Legacy.Utils.ReadEnum<AnchorEnum>(node, "Anchor", AnchorEnum.Top);
            _forcePageBreak = FlexReport.Legacy.Utils.ReadEnum<ForcePageBreakEnum>(node, "ForcePageBreak", ForcePageBreakEnum.None);

            // attributes defined by report object
            ((C1SolidBrush)this.Background).SetColor(FlexReport.Legacy.Utils.ReadColor(node, "BackColor", c_DefBackColor));
            
            BorderStyleEnum borderStyle = FlexReport.Legacy.Utils.ReadEnum<BorderStyleEnum>(node, "BorderStyle", BorderStyleEnum.None);
            Color borderColor = FlexReport.Legacy.Utils.ReadColor(node, "BorderColor", C1Colors.Black);
            double borderWidth = FlexReport.Legacy.Utils.ReadDouble(node, "LineWidth", 0);
            if (borderStyle != BorderStyleEnum.None && C1Colors.IsVisible(borderColor))
            {
                double minthickness = Unit.Convert(1.0, UnitTypeEnum.Pixel, UnitTypeEnum.Logical);
                if (borderWidth < minthickness)
                    borderWidth = minthickness;
            }
            Border.Left.SetProperties(borderStyle, borderWidth, borderColor);
            Border.Top.SetProperties(borderStyle, borderWidth, borderColor);
            Border.Right.SetProperties(borderStyle, borderWidth, borderColor);
            Border.Bottom.SetProperties(borderStyle, borderWidth, borderColor);

            _marginLeft = FlexReport.Legacy.Utils.ReadDouble(node, "MarginLeft", 0);
            _marginTop = FlexReport.Legacy.Utils.ReadDouble(node, "MarginTop", 0);
            _marginRight = FlexReport.Legacy.Utils.ReadDouble(node, "MarginRight", 0);
            _marginBottom = FlexReport.Legacy.Utils.ReadDouble(node, "MarginBottom", 0);

            // another flags
            FlexReport.Legacy.Utils.ReadFlag(ref _flags, c_flgVisible, node, "Visible", true);

            _autoHeight = FlexReport.Legacy.Utils.ReadAutoHeight(node, AutoSizeBehavior.None);
            _tag = FlexReport.Legacy.Utils.ReadTag(node, "Tag", null);
            _splitVertBehavior = FlexReport.Legacy.Utils.ReadBool(node, "KeepTogether", false) ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded;

            string linkTarget = FlexReport.Legacy.Utils.ReadString(node, "LinkTarget", null);
            if (!string.IsNullOrEmpty(linkTarget))
            {
                if (linkTarget.IndexOf("www.", StringComparison.OrdinalIgnoreCase) >= 0)
                    ((ReportLinkTargetUrl)this._hyperlink.LinkTarget).Url.Value = linkTarget;
                else
                    ((ReportLinkTargetUrl)this._hyperlink.LinkTarget).Url.Expression = linkTarget;
            }

            _rightToLeft = FlexReport.Legacy.Utils.ReadNullableBool(node, "RightToLeft", null);
        }

#endregion

        private static readonly PropsTable<FieldBase> s_PropsTable = new PropsTable<FieldBase>();
        internal class PropsTable<T> : VisualReportObject.PropsTable<T> where T : FieldBase
        {
            public PropsTable()
            {
                const string c_Section = "Section";
                const string c_SubSectionIndex = "SubSectionIndex";
                const string c_Visible = "Visible";
                const string c_SplitVertBehavior = "SplitVertBehavior";
                const string c_SplitHorzBehavior = "SplitHorzBehavior";
                const string c_Left = "Left";
                const string c_Top = "Top";
                const string c_Width = "Width";
                const string c_Height = "Height";
                const string c_ZOrder = "ZOrder";
                const string c_MarginLeft = "MarginLeft";
                const string c_MarginTop = "MarginTop";
                const string c_MarginRight = "MarginRight";
                const string c_MarginBottom = "MarginBottom";
                const string c_ForcePageBreak = "ForcePageBreak";
                const string c_AutoHeight = "AutoHeight";
                const string c_AutoWidth = "AutoWidth";
                const string c_Anchor = "Anchor";
                const string c_Hyperlink = "Hyperlink";
                const string c_RightToLeft = "RightToLeft";

                RegisterProp(c_Section,
                    (w, o) => { w.WriteEnum<SectionTypeEnum>(c_Section, o._section); },
                    (r, o) => { o._section = r.ReadEnum<SectionTypeEnum>(); });

                RegisterProp(c_SubSectionIndex,
                    (w, o) => { w.WriteInt(c_SubSectionIndex, o._subSectionIndex, 0); },
                    (r, o) => { o._subSectionIndex = r.ReadInt(); });

                RegisterProp(c_Visible,
                    (w, o) => { w.WriteBool(c_Visible, o.Visible, true); },
                    (r, o) => { r.ReadFlag(ref o._flags, c_flgVisible); });

                RegisterProp(c_SplitVertBehavior,
                    (w, o) => { w.WriteEnum<SplitBehavior>(c_SplitVertBehavior, o._splitVertBehavior, o.GetDefSplitVertBehavior()); },
                    (r, o) => { o._splitVertBehavior = r.ReadEnum<SplitBehavior>(); });

                RegisterProp(c_SplitHorzBehavior,
                    (w, o) => { w.WriteEnum<SplitBehavior>(c_SplitHorzBehavior, o._splitHorzBehavior, o.GetDefSplitHorzBehavior()); },
                    (r, o) => { o._splitHorzBehavior = r.ReadEnum<SplitBehavior>(); });

                RegisterProp(c_Left,
                    (w, o) => { w.WriteDouble(c_Left, o._left); },
                    (r, o) => { o._left = r.ReadDouble(); });

                RegisterProp(c_Top,
                    (w, o) => { w.WriteDouble(c_Top, o._top); },
                    (r, o) => { o._top = r.ReadDouble(); });

                RegisterProp(c_Width,
                    (w, o) => { w.WriteDouble(c_Width, o._width); },
                    (r, o) => { o._width = r.ReadDouble(); });

                RegisterProp(c_Height,
                    (w, o) => { w.WriteDouble(c_Height, o._height); },
                    (r, o) => { o._height = r.ReadDouble(); });

                RegisterProp(c_ZOrder,
                    (w, o) => { w.WriteInt(c_ZOrder, o._zOrder, c_DefZOrder); },
                    (r, o) => { o._zOrder = r.ReadInt(); });

                RegisterProp(c_MarginLeft,
                    (w, o) => { w.WriteDouble(c_MarginLeft, o._marginLeft, c_DefMargin); },
                    (r, o) => { o._marginLeft = r.ReadDouble(); });

                RegisterProp(c_MarginTop,
                    (w, o) => { w.WriteDouble(c_MarginTop, o._marginTop, c_DefMargin); },
                    (r, o) => { o._marginTop = r.ReadDouble(); });

                RegisterProp(c_MarginRight,
                    (w, o) => { w.WriteDouble(c_MarginRight, o._marginRight, c_DefMargin); },
                    (r, o) => { o._marginRight = r.ReadDouble(); });

                RegisterProp(c_MarginBottom,
                    (w, o) => { w.WriteDouble(c_MarginBottom, o._marginBottom, c_DefMargin); },
                    (r, o) => { o._marginBottom = r.ReadDouble(); });

                RegisterProp(c_ForcePageBreak,
                    (w, o) => { w.WriteEnum<ForcePageBreakEnum>(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak); },
                    (r, o) => { o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>(); });

                RegisterProp(c_AutoHeight,
                    (w, o) => { w.WriteEnum<AutoSizeBehavior>(c_AutoHeight, o._autoHeight, o.GetDefAutoHeight()); },
                    (r, o) => { o._autoHeight = r.ReadEnum<AutoSizeBehavior>(); });
                RegisterProp(c_AutoWidth,
                    (w, o) => { w.WriteEnum<AutoSizeBehavior>(c_AutoWidth, o._autoWidth, o.GetDefAutoWidth()); },
                    (r, o) => { o._autoWidth = r.ReadEnum<AutoSizeBehavior>(); });

                RegisterProp(c_Anchor,
                    (w, o) => { w.WriteEnum<AnchorEnum>(c_Anchor, o._anchor, c_DefAnchor); },
                    (r, o) => { o._anchor = r.ReadEnum<AnchorEnum>(); });

                RegisterProp(c_Hyperlink,
                    (w, o) => 
                    {
                        if (o.ShouldSerializeHyperlink())
                            w.WriteObject(c_Hyperlink, o._hyperlink);
                    },
                    (r, o) => { r.ReadObject(o._hyperlink); });

                RegisterProp(c_RightToLeft,
                    (w, o) => 
                    {
                        if (o.ShouldSerializeRightToLeft())
                            w.WriteNullableBool(c_RightToLeft, o._rightToLeft);
                    },
                    (r, o) => { o._rightToLeft = r.ReadNullableBool(); });
            }
        }

        #endregion

        #region Fields

        internal int _zOrder = c_DefZOrder;

        internal const int c_flgVisible = 0x01;
        internal const int c_flgMax = 0x02;

        const int c_DefSubSectionIndex = 0;
        internal const bool c_DefVisible = true;
        internal const int c_DefZOrder = 1;
        internal const double c_DefMargin = 0;
        internal const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
        internal const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.None;
        const AutoSizeBehavior c_DefAutoWidth = AutoSizeBehavior.None;
        internal const AnchorEnum c_DefAnchor = AnchorEnum.Top;
        const SplitBehavior c_DefSplitVertBehavior = SplitBehavior.SplitIfNeeded;
        const SplitBehavior c_DefSplitHorzBehavior = SplitBehavior.Never;

        C1FlexReport _report;

        internal SectionTypeEnum _section;
        internal int _subSectionIndex;
        internal int _flags;
        internal double _left; // left (twips)
        internal double _top; // top (twips)
        internal double _width; // width (twips)
        internal double _height; // height (twips)
        internal double _marginLeft; // (twips)
        internal double _marginTop; // (twips)
        internal double _marginRight; // (twips)
        internal double _marginBottom; // (twips)

        internal ForcePageBreakEnum _forcePageBreak;
        internal AutoSizeBehavior _autoHeight;
        AutoSizeBehavior _autoWidth;
        internal AnchorEnum _anchor;
        internal SplitBehavior _splitVertBehavior;
        SplitBehavior _splitHorzBehavior;

        ReportHyperlink _hyperlink;
        bool? _rightToLeft;

        internal Rect m_RenderBounds;
        internal bool m_WidthAutoCalculated;
        internal bool m_HeightAutoCalculated;
        internal int m_RenderIndex;

        #endregion

        internal class StyleKey : Rendering.StyleKey
        {
            public double MarginLeft;
            public double MarginTop;
            public double MarginRight;
            public double MarginBottom;
            public bool RightToLeft;

            public override bool Equals(object obj)
            {
                StyleKey sk2 = obj as StyleKey;
                if (sk2 == null)
                    return false;
                return base.Equals(obj)
                    && FC.EQ(MarginLeft, sk2.MarginLeft)
                    && FC.EQ(MarginTop, sk2.MarginTop)
                    && FC.EQ(MarginRight, sk2.MarginRight)
                    && FC.EQ(MarginBottom, sk2.MarginBottom)
                    && RightToLeft == sk2.RightToLeft;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode()
                    ^ (int)MarginLeft
                    ^ (int)MarginTop
                    ^ (int)MarginRight 
                    ^ (int)MarginBottom
                    ^ (RightToLeft ? 1 : 0);
            }

            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);
                if (!FC.EQ(MarginLeft, 0)
                    || !FC.EQ(MarginTop, 0)
                    || !FC.EQ(MarginRight, 0)
                    || !FC.EQ(MarginBottom, 0))
                {
                    style.Padding = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
                }
                style.RightToLeft = RightToLeft;
            }
        }
    }
}
