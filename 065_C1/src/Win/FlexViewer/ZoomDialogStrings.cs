using C1.Win.Localization;
using C1.Win.FlexViewer.Localization;

namespace C1.Win.FlexViewer
{
	/// <summary>
	/// Represents strings for zoom options interface.
	/// </summary>
	public class ZoomDialogStrings
	{
		string _dialogCaption;
		string _autoZoomGroupBox;
		string _actualSizeOption;
		string _pageWidthOption;
		string _wholePageOption;
		string _customZoomOption;
		string _zoomLabel;
		string _wideLayoutCheck;
		string _facingPagesCheck;
		string _continuousCheck;
		string _pageColumnsLabel;
		string _pageRowsLabel;
		string _noRotationItem;
		string _rotate90ClockwiseItem;
		string _rotate90CounterClockwiseItem;
		string _rotate180Item;
		string _closeButton;

		/// <summary>
		/// Every field is filled here from Strings.ZoomDialog, so no property starts out null. A
		/// new string property needs its Reset call added to this list, or it stays null until
		/// first set.
		/// </summary>
		internal ZoomDialogStrings()
		{
			ResetDialogCaption();
			ResetAutoZoomGroupBox();
			ResetActualSizeOption();
			ResetPageWidthOption();
			ResetWholePageOption();
			ResetCustomZoomOption();
			ResetZoomLabel();
			ResetWideLayoutCheck();
			ResetFacingPagesCheck();
			ResetContinuousCheck();
			ResetPageColumnsLabel();
			ResetPageRowsLabel();
			ResetNoRotationItem();
			ResetRotate90ClockwiseItem();
			ResetRotate90CounterClockwiseItem();
			ResetRotate180Item();
			ResetCloseButton();
		}

		/// <summary>
		/// Gets or sets the text displayed in Zoom dialog caption.
		/// </summary>
		[C1Description("ZoomDialogStrings.DialogCaption", "Gets or sets the text displayed in Zoom dialog caption.")]
		public string DialogCaption
		{
			get { return _dialogCaption; }
			// A null value is stored as an empty string, so the getter never returns null. Setting
			// null clears the text; it does not restore the default. Use ResetDialogCaption for
			// that.
			set { _dialogCaption = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeDialogCaption()
		{
			// The designer writes the value only when this returns true, that is, when the text
			// differs from the current default. The comparison is ordinal and case-sensitive, so
			// "zoom" versus "Zoom" counts as changed. The default is read again on every call, so
			// a value saved under one UI culture can compare as changed under another.
			return DialogCaption != Strings.ZoomDialog.DialogCaption;
		}
		/// <exclude/>
		protected internal void ResetDialogCaption()
		{
			// Goes through the setter, so a null default would be stored as an empty string. That
			// empty string then compares unequal to the null default, and ShouldSerialize would
			// report true right after a reset.
			DialogCaption = Strings.ZoomDialog.DialogCaption;
		}

		/// <summary>
		/// Gets or sets the caption text for the "Auto Zoom" group box.
		/// </summary>
		[C1Description("ZoomDialogStrings.AutoZoomGroupBox", "Gets or sets the caption text for the \"Auto Zoom\" group box.")]
		public string AutoZoomGroupBox
		{
			get { return _autoZoomGroupBox; }
			// Same rule as every setter in this class: null becomes an empty string.
			set { _autoZoomGroupBox = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeAutoZoomGroupBox()
		{
			// Each ShouldSerialize and Reset pair must name the same Strings.ZoomDialog member. A
			// mismatch makes the reset value look changed, and the designer would then save it.
			return AutoZoomGroupBox != Strings.ZoomDialog.AutoZoomGroupBox;
		}
		/// <exclude/>
		protected internal void ResetAutoZoomGroupBox()
		{
			AutoZoomGroupBox = Strings.ZoomDialog.AutoZoomGroupBox;
		}

		/// <summary>
		/// Gets or sets the text displayed for the "100%" option.
		/// </summary>
		[C1Description("ZoomDialogStrings.ActualSizeOption", "Gets or sets the text displayed for the \"100%\" option.")]
		public string ActualSizeOption
		{
			get { return _actualSizeOption; }
			// The displayed text need not be "100%"; only the option it labels is fixed.
			set { _actualSizeOption = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeActualSizeOption()
		{
			return ActualSizeOption != Strings.ZoomDialog.ActualSizeOption;
		}
		/// <exclude/>
		protected internal void ResetActualSizeOption()
		{
			ActualSizeOption = Strings.ZoomDialog.ActualSizeOption;
		}

		/// <summary>
		/// Gets or sets the text displayed for the "Page Width" option.
		/// </summary>
		[C1Description("ZoomDialogStrings.PageWidthOption", "Gets or sets the text displayed for the \"Page Width\" option.")]
		public string PageWidthOption
		{
			get { return _pageWidthOption; }
			set { _pageWidthOption = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializePageWidthOption()
		{
			return PageWidthOption != Strings.ZoomDialog.PageWidthOption;
		}
		/// <exclude/>
		protected internal void ResetPageWidthOption()
		{
			PageWidthOption = Strings.ZoomDialog.PageWidthOption;
		}

		/// <summary>
		/// Gets or sets the text displayed for the "Whole Page" option.
		/// </summary>
		[C1Description("ZoomDialogStrings.WholePageOption", "Gets or sets the text displayed for the \"Whole Page\" option.")]
		public string WholePageOption
		{
			get { return _wholePageOption; }
			set { _wholePageOption = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeWholePageOption()
		{
			return WholePageOption != Strings.ZoomDialog.WholePageOption;
		}
		/// <exclude/>
		protected internal void ResetWholePageOption()
		{
			WholePageOption = Strings.ZoomDialog.WholePageOption;
		}

		/// <summary>
		/// Gets or sets the text displayed for the "Custom" option.
		/// </summary>
		[C1Description("ZoomDialogStrings.CustomZoomOption", "Gets or sets the text displayed for the \"Custom\" option.")]
		public string CustomZoomOption
		{
			get { return _customZoomOption; }
			set { _customZoomOption = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeCustomZoomOption()
		{
			return CustomZoomOption != Strings.ZoomDialog.CustomZoomOption;
		}
		/// <exclude/>
		protected internal void ResetCustomZoomOption()
		{
			CustomZoomOption = Strings.ZoomDialog.CustomZoomOption;
		}

		/// <summary>
		/// Gets or sets the text displayed for the "Zoom %" label.
		/// </summary>
		[C1Description("ZoomDialogStrings.ZoomLabel", "Gets or sets the text displayed for the \"Zoom %\" label.")]
		public string ZoomLabel
		{
			get { return _zoomLabel; }
			// An empty string is kept as is and shows a blank label; it is saved because it
			// differs from the default.
			set { _zoomLabel = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeZoomLabel()
		{
			return ZoomLabel != Strings.ZoomDialog.ZoomLabel;
		}
		/// <exclude/>
		protected internal void ResetZoomLabel()
		{
			ZoomLabel = Strings.ZoomDialog.ZoomLabel;
		}

		/// <summary>
		/// Gets or sets the text displayed on the "Wide Layout" check box.
		/// </summary>
		[C1Description("ZoomDialogStrings.WideLayoutCheck", "Gets or sets the text displayed on the \"Wide Layout\" check box.")]
		public string WideLayoutCheck
		{
			get { return _wideLayoutCheck; }
			set { _wideLayoutCheck = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeWideLayoutCheck()
		{
			return WideLayoutCheck != Strings.ZoomDialog.WideLayoutCheck;
		}
		/// <exclude/>
		protected internal void ResetWideLayoutCheck()
		{
			WideLayoutCheck = Strings.ZoomDialog.WideLayoutCheck;
		}

		/// <summary>
		/// Gets or sets the text displayed on the "Facing Pages" check box.
		/// </summary>
		[C1Description("ZoomDialogStrings.FacingPagesCheck", "Gets or sets the text displayed on the \"Facing Pages\" check box.")]
		public string FacingPagesCheck
		{
			get { return _facingPagesCheck; }
			set { _facingPagesCheck = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeFacingPagesCheck()
		{
			return FacingPagesCheck != Strings.ZoomDialog.FacingPagesCheck;
		}
		/// <exclude/>
		protected internal void ResetFacingPagesCheck()
		{
			FacingPagesCheck = Strings.ZoomDialog.FacingPagesCheck;
		}

		/// <summary>
		/// Gets or sets the text displayed on the "Continuous" check box.
		/// </summary>
		[C1Description("ZoomDialogStrings.ContinuousCheck", "Gets or sets the text displayed on the \"Continuous\" check box.")]
		public string ContinuousCheck
		{
			get { return _continuousCheck; }
			set { _continuousCheck = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeContinuousCheck()
		{
			return ContinuousCheck != Strings.ZoomDialog.ContinuousCheck;
		}
		/// <exclude/>
		protected internal void ResetContinuousCheck()
		{
			ContinuousCheck = Strings.ZoomDialog.ContinuousCheck;
		}

		/// <summary>
		///  Gets or sets the "Page Columns" label text.
		/// </summary>
		[C1Description("ZoomDialogStrings.PageColumnsLabel", "Gets or sets the \"Page Columns\" label text.")]
		public string PageColumnsLabel
		{
			get { return _pageColumnsLabel; }
			// The columns and rows labels are separate strings and can be reset on their own.
			set { _pageColumnsLabel = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializePageColumnsLabel()
		{
			return PageColumnsLabel != Strings.ZoomDialog.PageColumnsLabel;
		}
		/// <exclude/>
		protected internal void ResetPageColumnsLabel()
		{
			PageColumnsLabel = Strings.ZoomDialog.PageColumnsLabel;
		}

		/// <summary>
		///  Gets or sets the "Page Rows" label text.
		/// </summary>
		[C1Description("ZoomDialogStrings.PageRowsLabel", "Gets or sets the \"Page Rows\" label text.")]
		public string PageRowsLabel
		{
			get { return _pageRowsLabel; }
			set { _pageRowsLabel = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializePageRowsLabel()
		{
			return PageRowsLabel != Strings.ZoomDialog.PageRowsLabel;
		}
		/// <exclude/>
		protected internal void ResetPageRowsLabel()
		{
			PageRowsLabel = Strings.ZoomDialog.PageRowsLabel;
		}

		/// <summary>
		/// Gets or sets the text of 'No Rotation' combobox item.
		/// </summary>
		[C1Description("ZoomDialogStrings.NoRotationItem", "Gets or sets the text of 'No Rotation' combobox item.")]
		public string NoRotationItem
		{
			get { return _noRotationItem; }
			set { _noRotationItem = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeNoRotationItem()
		{
			return NoRotationItem != Strings.ZoomDialog.NoRotationItem;
		}
		/// <exclude/>
		protected internal void ResetNoRotationItem()
		{
			NoRotationItem = Strings.ZoomDialog.NoRotationItem;
		}

		/// <summary>
		/// Gets or sets the text of 'Rotate 90° Clockwise' combobox item.
		/// </summary>
		[C1Description("ZoomDialogStrings.Rotate90ClockwiseItem", "Gets or sets the text of 'Rotate 90° Clockwise' combobox item.")]
		public string Rotate90ClockwiseItem
		{
			get { return _rotate90ClockwiseItem; }
			// Each rotation combobox item has its own string. Any code that builds the list
			// depends on the order it adds them, not on these names.
			set { _rotate90ClockwiseItem = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeRotate90ClockwiseItem()
		{
			// Compared against the current default on each call, like the other entries in this
			// class.
			return Rotate90ClockwiseItem != Strings.ZoomDialog.Rotate90ClockwiseItem;
		}
		/// <exclude/>
		protected internal void ResetRotate90ClockwiseItem()
		{
			Rotate90ClockwiseItem = Strings.ZoomDialog.Rotate90ClockwiseItem;
		}

		/// <summary>
		/// Gets or sets the text of 'Rotate 90° Counter-Clockwise' combobox item.
		/// </summary>
		[C1Description("ZoomDialogStrings.Rotate90CounterClockwiseItem", "Gets or sets the text of 'Rotate 90° Counter-Clockwise' combobox item.")]
		public string Rotate90CounterClockwiseItem
		{
			get { return _rotate90CounterClockwiseItem; }
			set { _rotate90CounterClockwiseItem = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeRotate90CounterClockwiseItem()
		{
			return Rotate90CounterClockwiseItem != Strings.ZoomDialog.Rotate90CounterClockwiseItem;
		}
		/// <exclude/>
		protected internal void ResetRotate90CounterClockwiseItem()
		{
			Rotate90CounterClockwiseItem = Strings.ZoomDialog.Rotate90CounterClockwiseItem;
		}

		/// <summary>
		/// Gets or sets the text of 'Rotate 180°' combobox item.
		/// </summary>
		[C1Description("ZoomDialogStrings.Rotate180Item", "Gets or sets the text of 'Rotate 180°' combobox item.")]
		public string Rotate180Item
		{
			get { return _rotate180Item; }
			set { _rotate180Item = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeRotate180Item()
		{
			return Rotate180Item != Strings.ZoomDialog.Rotate180Item;
		}
		/// <exclude/>
		protected internal void ResetRotate180Item()
		{
			Rotate180Item = Strings.ZoomDialog.Rotate180Item;
		}

		/// <summary>
		/// Gets or sets the text displayed on the Close button.
		/// </summary>
		[C1Description("ZoomDialogStrings.CloseButton", "Gets or sets the text displayed on the Close button.")]
		public string CloseButton
		{
			get { return _closeButton; }
			// Null or empty text here leaves the Close button with no caption; nothing in this
			// class checks for that.
			set { _closeButton = value == null ? string.Empty : value; }
		}
		/// <exclude/>
		protected internal bool ShouldSerializeCloseButton()
		{
			return CloseButton != Strings.ZoomDialog.CloseButton;
		}
		/// <exclude/>
		protected internal void ResetCloseButton()
		{
			// Called from the constructor, so this runs before any caller can set a value.
			CloseButton = Strings.ZoomDialog.CloseButton;
		}
	}
}
