/*
 * Implements the on-screen editor of a ribbon date picker: a combo-like element tree (image,
 * label, outer panel with a text box and a calendar drop-down button) whose look is set either
 * from style sets (ApplyStyleSet, UpdateStyle) or from themes (ApplyTheme, UpdateBackgroundInt),
 * depending on where the item is hosted. UpdateFormat parses the format string into an ordered
 * list of DateField segments that all share one DateInfo working copy. UpdateText joins the
 * segments' text into the TextBox and selects the current field. Keyboard and mouse handlers move
 * between fields and let each field edit the working copy, marking it Changed. Enter, losing focus
 * or a calendar commit copies the working copy into the committed value and notifies
 * RibbonDatePicker; Escape or a calendar cancel reloads the working copy from the committed value.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Keeps two dates: the committed value (_value together with the base ValueIsEmpty flag) and
	/// the editable working copy in _dateInfo. Edits touch only the working copy until
	/// CommitChanges copies it back.
	/// </summary>
	internal class XRibbonDatePicker : XRibbonDropDownBase, ITextBoxHolder
	{
		// fields
		private HitTestableOuterPanel _comboOuterPanel;
		private HitTestableTextPanel _comboTextPanel;
		private ImageElement _imageElement;
		private AeroTextElement _labelElement;
		private SizableTextBoxElement _textBoxElement;
		private Element _arrowElement;
		/// <summary>
		/// View on which the tooltip was last registered for the inner TextBox. It is kept so the
		/// tooltip can be removed from that view when the host changes or the tooltip is cleared.
		/// </summary>
		private XView _toolTipHolder;
		private HorizontalAlignment _textAlign;
		/// <summary>
		/// Unscaled gap in pixels. UpdateGroupSizing scales it and uses it as the outer panel's
		/// left margin, but only while the label is shown.
		/// </summary>
		private int _gapBeforeTextArea;

		// date picker fields
		private DateTime _value;
		/// <summary>
		/// Working copy edited by the fields; every DateField created in UpdateFormat points to
		/// this same instance.
		/// </summary>
		private DateInfo _dateInfo;
		private string _format = String.Empty;
		/// <summary>
		/// Segments in display order, rebuilt by UpdateFormat; UpdateText concatenates them in this
		/// order.
		/// </summary>
		private List<DateField> _fields = new List<DateField>();
		/// <summary>
		/// Index of _field within _fields, or -1 when no field is selected.
		/// </summary>
		private int _fieldIndex = -1;
		/// <summary>
		/// Field that currently owns the text selection and receives keys; null when no field is
		/// selected.
		/// </summary>
		private DateField _field;
		private bool _showToday = true;

		// date picker implementation
		internal XRibbonDatePicker(RibbonDatePicker ribbonDatePicker)
			: base(ribbonDatePicker)
		{
			// Until a value is assigned, the committed value is the minimum date and the working
			// copy starts empty, because the DateInfo constructor passes isEmpty as true.
			_value = Util.GetMinDate();
			_dateInfo = new DateInfo();
		}

		/// <summary>
		/// Builds the child element tree and wires the TextBox events; the style and theme methods
		/// below rely on every element created here.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			_imageElement = new ImageElement();
			_labelElement = new AeroTextElement(null);
			_textBoxElement = new SizableTextBoxElement(this);
			_arrowElement = new Element();
			_comboOuterPanel = new HitTestableOuterPanel(this);
			_comboTextPanel = new HitTestableTextPanel(this);

			// Resulting tree: the item holds the image, the label and the outer panel; the outer
			// panel holds the text panel and the drop-down button; the text panel holds the text
			// box; the button holds the arrow glyph.
			Children.Add(_imageElement);
			Children.Add(_labelElement);
			Children.Add(_comboOuterPanel);
			_comboOuterPanel.Children.Add(_comboTextPanel);
			_comboOuterPanel.Children.Add(DropDownButton);
			_comboTextPanel.Children.Add(_textBoxElement);
			DropDownButton.Children.Add(_arrowElement);
			// Default width of the editable area, scaled for the current DPI.
			_textBoxElement.TextAreaWidth = Util.Scale(80);

			// Hidden until an image is found (UpdateImage) or a non-empty Label is set.
			_imageElement.Visible = false;
			_labelElement.Visible = false;

			// The TextBox is a real control, so all editing runs through its events rather than
			// through element events.
			TextBox textBox = _textBoxElement.TextBox;
			textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
			textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
			textBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
			textBox.GotFocus += new EventHandler(TextBox_GotFocus);
			textBox.LostFocus += new EventHandler(TextBox_LostFocus);
			// Leave and LostFocus share one handler. When the second event arrives, the field has
			// already been left, CommitChanges has already cleared Changed and HasFocus is false,
			// so nothing is committed or raised twice.
			textBox.Leave += new EventHandler(TextBox_LostFocus);
			textBox.TextChanged += new EventHandler(TextBox_TextChanged);
			textBox.MouseDown += new MouseEventHandler(TextBox_MouseDown);
			textBox.MouseUp += new MouseEventHandler(TextBox_MouseUp);
			textBox.ParentChanged += new EventHandler(TextBox_ParentChanged);
		}

		/// <summary>
		/// Disposes the small image only when this item owns it (DisposeSmallImage), then clears
		/// the flag so a later call cannot dispose it again.
		/// </summary>
		internal override void Dispose()
		{
			if (DisposeSmallImage)
			{
				_imageElement.Image.Dispose();
				DisposeSmallImage = false;
			}
			base.Dispose();
		}

		// IAccessible
		internal override bool CanBeAddedToQat { get { return true; } }
		internal override bool SupportsImageProperty() { return true; }
		protected override AccessibleRole AccRole { get { return AccessibleRole.ComboBox; } }

		/// <summary>
		/// Screen readers get the label without its hot-key prefix; the base name is used only when
		/// the label is empty.
		/// </summary>
		protected override string AccName
		{
			get
			{
				if (Label.Length > 0)
					return Util.RemoveHotKeyPrefix(Label);
				return base.AccName;
			}
		}

		/// <summary>
		/// Accessible reads and writes go through RibbonDatePicker.Text. Writes are ignored unless
		/// the item is enabled and is either visible or auto-hidden.
		/// </summary>
		protected override string AccValue
		{
			get { return ((RibbonDatePicker)RibbonItem).Text; }
			set
			{
				if (IsEnabled)
				{
					if (IsVisible || AutoHidden)
						((RibbonDatePicker)RibbonItem).Text = value;
				}
			}
		}

		/// <summary>
		/// The HasPopup flag is removed from the base state.
		/// </summary>
		protected override AccessibleStates AccState { get { return base.AccState & ~AccessibleStates.HasPopup; } }
		/// <summary>
		/// Exposes the text box and the drop-down button as the two accessible children.
		/// </summary>
		protected override ArrayList AccChildren { get { return new ArrayList() { _textBoxElement, DropDownButton }; } }
		protected override string AccDefaultAction { get { return string.Empty; } }
		protected override void DoAccDefaultAction() { }

		// ITextBoxHolder
		bool ITextBoxHolder.Focused { get { return Focused; } }
		RibbonItem ITextBoxHolder.RibbonItem { get { return (RibbonItem)RibbonItem; } }

		// private properties
		internal TextBox TextBox { get { return _textBoxElement.TextBox; } }
		internal bool ReadOnly { get { return _textBoxElement.ReadOnly; } set { _textBoxElement.ReadOnly = value; } }
		internal string Text { get { return _textBoxElement.TextBox.Text; } }

		// public properties
		internal override string ToolTip
		{
			get { return base.ToolTip; }
			set
			{
				if (base.ToolTip != value)
				{
					base.ToolTip = value;

					XView xView = HostControl as XView;
					// When the host view changed, the registration on the previous view is removed
					// first so the old view stops showing the text.
					if (xView != _toolTipHolder && _toolTipHolder != null)
					{
						if (_toolTipHolder.ShowToolTips)
							_toolTipHolder.EffectiveTooltip.SetToolTipInt(TextBox, null);
						_toolTipHolder = null;
					}
					if (xView != null && xView.ShowToolTips)
					{
						xView.EffectiveTooltip.SetToolTipInt(TextBox, value);

						// The holder is kept only for a non-empty tooltip, so clearing the tooltip
						// also forgets the view.
						if(!string.IsNullOrEmpty(value))
							_toolTipHolder = xView;
						else
							_toolTipHolder = null;
					}
				}
			}
		}

		/// <summary>
		/// The label is shown only while its text is non-empty. ReapplyTheme re-runs styling
		/// because label visibility changes padding and layout.
		/// </summary>
		internal string Label
		{
			get
			{
				return _labelElement.Text;
			}
			set
			{
				if (_labelElement.Text != value)
				{
					_labelElement.Text = value;
					_labelElement.Visible = value.Length > 0;
					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Returns -1 when the label sizes itself automatically; otherwise returns its fixed width.
		/// </summary>
		internal int LabelWidth
		{
			get
			{
				return _labelElement.AutoWidth ? -1 : _labelElement.Width;
			}
			set
			{
				if (LabelWidth != value)
				{
					_labelElement.Width = value;
					UpdateControlLayout();
				}
			}
		}

		internal int GapBeforeTextArea
		{
			get
			{
				return _gapBeforeTextArea;
			}
			set
			{
				if (_gapBeforeTextArea != value)
				{
					_gapBeforeTextArea = value;
					UpdateControlLayout();
				}
			}
		}

		/// <summary>
		/// Alignment is applied inside ApplyStyleSet and ApplyTheme, so a change reapplies the
		/// theme rather than touching the text box directly.
		/// </summary>
		internal HorizontalAlignment TextAlign
		{
			get
			{
				return _textAlign;
			}
			set
			{
				if (_textAlign != value)
				{
					_textAlign = value;
					ReapplyTheme();
				}
			}
		}

		internal int TextAreaWidth
		{
			get
			{
				return _textBoxElement.TextAreaWidth;
			}
			set
			{
				if (_textBoxElement.TextAreaWidth != value)
				{
					_textBoxElement.TextAreaWidth = value;
					UpdateControlLayout();
				}
			}
		}

		internal string CueBanner
		{
			get
			{
				return _textBoxElement.CueBanner;
			}
			set
			{
				_textBoxElement.CueBanner = value;
			}
		}

		/// <summary>
		/// Drops the time of day, so a value with a time is stored at midnight of the same day. Any
		/// field being edited is left without committing its keystrokes, the value is marked
		/// non-empty, and the working copy and text are reloaded.
		/// </summary>
		internal DateTime Value
		{
			get { return _value; }
			set
			{
				LeaveField(false);
				ValueIsEmpty = false;
				_value = value.Date;
				UpdateDateInfo();
			}
		}

		/// <summary>
		/// The getter first commits the selected field's typed digits into the working copy, so the
		/// result includes them. An empty working copy yields today's date. The setter changes only
		/// the working copy and marks it Changed; it is ignored when ReadOnly.
		/// </summary>
		internal DateTime EditableValue
		{
			get
			{
				LeaveField(true);
				return _dateInfo.IsEmpty ? DateTime.Now.Date : _dateInfo.GetDate();
			}
			set
			{
				if (!ReadOnly)
				{
					if (_dateInfo.IsEmpty || value != _dateInfo.GetDate())
					{
						_dateInfo.SetDate(value);
						_dateInfo.IsEmpty = false;
						_dateInfo.Changed = true;
						UpdateText();
					}
				}
			}
		}

		/// <summary>
		/// Outside editing (not focused and not dropped down) this reports the committed emptiness.
		/// While editing it reports the working copy, so a cleared but uncommitted text already
		/// reads as null.
		/// </summary>
		internal bool ValueIsNull
		{
			get { return (!HasFocus && !IsDroppedDown) ? ValueIsEmpty : _dateInfo.IsEmpty; }
			set
			{
				LeaveField(false);
				ValueIsEmpty = value;
				UpdateDateInfo();
			}
		}

		/// <summary>
		/// Unlike the Value setter, this keeps the time part and sets emptiness explicitly; pending
		/// field keystrokes are discarded.
		/// </summary>
		internal void UpdateValue(DateTime value, bool isEmpty)
		{
			LeaveField(false);
			ValueIsEmpty = isEmpty;
			_value = value;
			UpdateDateInfo();
		}

		/// <summary>
		/// While the ribbon item is initializing, parsing is deferred and the format is only
		/// stored.
		/// </summary>
		internal string Format
		{
			get
			{
				return _format;
			}
			set
			{
				_format = value;
				if (!RibbonItem.Initializing)
					UpdateFormat();
			}
		}

		internal bool ShowToday
		{
			get
			{
				return _showToday;
			}
			set
			{
				_showToday = value;
			}
		}

		/// <summary>
		/// Per-instance clone of the current culture's format. Text typed or pasted into the box is
		/// also parsed with it.
		/// </summary>
		internal DateTimeFormatInfo DateFormat
		{
			get { return _dateInfo.DTFormat; }
		}

		// item implementation
		internal override string GetItemKeyLabel() { return Label; }
		/// <summary>
		/// Hit testing and layout treat the outer panel (text area plus button) as the item's
		/// content.
		/// </summary>
		internal override Element ContentElement { get { return _comboOuterPanel; } }
		/// <summary>
		/// The calendar is always available, so the drop-down is never reported as empty.
		/// </summary>
		internal override bool DropDownIsEmpty { get { return false; } }
		internal override XRibbonDropDownPane CreateDropDownPane() { return new XRibbonDatePickerPane(this); }
		internal override BasePopupForm CreatePopupForm() { return new DatePickerPopupForm(this); }

		/// <summary>
		/// Does nothing until Initialize has created the text box element. With a custom style the
		/// theme images are not swapped, and the element is only invalidated when asked.
		/// </summary>
		internal override void UpdateBackground(bool invalidate)
		{
			if (_textBoxElement != null)
			{
				if (!CustomStyle)
					UpdateBackgroundInt(invalidate);
				else if (invalidate)
					base.Invalidate();
			}
		}

		/// <summary>
		/// The label is hidden only when the sizing includes SmallToCG and the item supports every
		/// sizing (Any). A hidden label is copied into the tooltip when the tooltip is empty or
		/// already came from the label; LabelInToolTip tracks this so the copy is cleared when the
		/// label comes back, and a tooltip set by the user is left alone.
		/// </summary>
		internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
		{
			bool showLabel = 
				(sizing & GroupSizing.SmallToCG) == 0 ||
				SupportedGroupSizing != C1.Win.C1Ribbon.SupportedGroupSizing.Any;
			_labelElement.Visible = showLabel && Label.Length > 0;
			if (showLabel)
			{
				if (LabelInToolTip)
				{
					ToolTip = string.Empty;
					LabelInToolTip = false;
				}
			}
			else if (LabelInToolTip || ToolTip.Length == 0)
			{
				ToolTip = Util.RemoveHotKeyPrefix(Label);
				LabelInToolTip = true;
			}

			// The margin is written only when its left side differs, and SetDirty then forces a
			// new layout. In the group case this style is a per-item clone (see ApplyStyleSet), so
			// the change does not leak to other items.
			Style style = _comboOuterPanel.Style;
			Thickness leftMargin = showLabel ? new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : Thickness.Empty;
			if (style != null)
			{
				if (style.Margins.Left != leftMargin.Left)
				{
					style.Margins = leftMargin;
					_comboOuterPanel.SetDirty();
				}
			}
			return true;
		}

		/// <summary>
		/// Fills dynamic styles by name from the ribbon color set and returns true for the names
		/// handled here. False means the name is not one of these.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet csb = rs.ColorSet;

			switch (ds.Name)
			{
				case "OuterText":
				case "OuterTextWithHotKey":
					if (IsEnabled)
						ds.ForeColor = csb[StyleColor.StatusBarText];
					else
						ds.ForeColor = csb[StyleColor.StatusBarDisabledText];
					return true;

				case "NormalText":
					if (IsEnabled)
						ds.ForeColor = csb[StyleColor.Text];
					else
						ds.ForeColor = csb[StyleColor.DisabledText];
					return true;
				case "ConfigText":
					if (IsEnabled)
						ds.ForeColor = csb[StyleColor.ToolBarText];
					else
						ds.ForeColor = csb[StyleColor.ToolBarDisabledText];
					return true;
				case "QatText":
					if (IsEnabled)
						ds.ForeColor = csb[StyleColor.FormItemText];
					else
						ds.ForeColor = csb[StyleColor.FormItemDisabledText];
					return true;

				// The box looks hot while the outer panel is hot, while the drop-down is open, or
				// while the item has focus. A focused menu item must also be hot.
				case "ComboPanel":
					ds.Border = Util.ThickScale(1);
					if (!IsEnabled)
					{
						ds.BorderBrush = csb.GetBrush(StyleColor.BoxDisabledBorder);
						ds.BackBrushProvider = csb.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else if (_comboOuterPanel.IsHot || IsDroppedDown || (HasFocus && (!IsMenuItem || IsHot)))
					{
						ds.BorderBrush = csb.GetBrush(StyleColor.BoxHotBorder);
						ds.BackBrushProvider = csb.GetBrushProvider(StyleColor.BoxBackground);
					}
					else
					{
						ds.BorderBrush = csb.GetBrush(StyleColor.BoxBorder);
						ds.BackBrushProvider = csb.GetBrushProvider(StyleColor.BoxBackground);
					}
					return true;

				case "BoxText":
					if (!IsEnabled)
					{
						ds.ForeColor = csb[StyleColor.BoxDisabledText];
						ds.BackBrushProvider = csb.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else
					{
						ds.ForeColor = csb[StyleColor.BoxText];
						ds.BackBrushProvider = csb.GetBrushProvider(StyleColor.BoxBackground);
					}
					return true;

				// When the calendar is neither open nor hot, the style is left untouched, so the
				// button keeps its plain look.
				case "CalendarDropDown":
					if (IsEnabled)
					{
						if (IsDroppedDown)
						{
							ds.Border = Util.ThickScale(1, 0, 0, 0);
							ds.BorderBrush = csb.GetBrush(StyleColor.BoxHotBorder);
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
						}
						else if (DropDownButton.IsHot)
						{
							ds.Border = Util.ThickScale(1, 0, 0, 0);
							ds.BorderBrush = csb.GetBrush(StyleColor.BoxHotBorder);
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
						}
					}
					return true;

				// Arrow color precedence: dropped down, then disabled, then hot or (editable and
				// focused), then normal.
				case "DropDownArrow":
					ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CalendarDropDown,
						IsDroppedDown ? csb[StyleColor.DownControlText] :
						IsEnabled ?
						DropDownButton.IsHot || (Editable && HasFocus) ? csb[StyleColor.HotControlText] :
						csb[StyleColor.ControlText] : csb[StyleColor.DisabledText], false);
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true when the image went from absent to present or the reverse (the XOR),
		/// because only that changes layout. For example, replacing one image with another returns
		/// false. In CustomMode nothing is touched.
		/// </summary>
		internal override bool UpdateSmallImage()
		{
			if (CustomMode)
				return true;

			Image oldImage = _imageElement.Image;
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				oldImage.Dispose();
			}

			_imageElement.Image = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
			return oldImage != null ^ _imageElement.Image != null;
		}

		/// <summary>
		/// Unlike UpdateSmallImage, this also sets the image's visibility. ApplyTheme calls it with
		/// a null style.
		/// </summary>
		private void UpdateImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				_imageElement.Image.Dispose();
			}
			Image img = GetSourceSmallImage(rs, pal);
			_imageElement.Image = img;
			_imageElement.Visible = img != null;
		}

		/// <summary>
		/// Style-set path: each host kind picks its own height constants, label style, image
		/// palette and panel style.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;

			// default settings
			_labelElement.AeroMode = false;

			// Center or right alignment works on a clone, so only this item's text style changes.
			Style textStyle = xss[XComboEditStyles.BoxText];
			if (_textAlign == HorizontalAlignment.Center)
			{
				textStyle = textStyle.Clone();
				textStyle.HorizontalAlignment = Alignment.Center;
			}
			else if (_textAlign == HorizontalAlignment.Right)
			{
				textStyle = textStyle.Clone();
				textStyle.HorizontalAlignment = Alignment.Far;
			}
			_textBoxElement.Style = textStyle;

			_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
			_arrowElement.Size = _arrowElement.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.CalendarDropDown));
 
			_comboTextPanel.Style = xss[XComboEditStyles.ComboTextPanel];
			DropDownButton.Width = -1;
			DropDownButton.Style = xss[XComboEditStyles.CalendarDropDown];

			if (IsHostedInGroup)
			{
				UpdateImage(rs);

				// Group hosts use small-item height for both the item and the outer panel.
				Height = rs.ConstSet[StyleConst.SmallItemHeight];

				_labelElement.Style = xss[XCommonStyles.NormalText];
				_labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);

				Style = xss[XComboEditStyles.ComboEdit];

				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);

				_comboOuterPanel.Height = rs.ConstSet[StyleConst.SmallItemHeight];
				// Cloned only here because the following UpdateGroupSizing call changes the
				// margins of this style.
				_comboOuterPanel.Style = xss[XComboEditStyles.ComboPanel].Clone();
				UpdateGroupSizing(GroupSizing, xss);
			}
			else if (IsHostedInTopBar)
			{
				UpdateImage(rs, StyleImagePalette.FormItem);

				Height = rs.ConstSet[StyleConst.QatItemHeight];

				_labelElement.Style = xss[XQatStyles.QatText];
				_labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);

				Style = xss[XComboEditStyles.ComboEdit];

				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.QsRibbonSmallImageRtl : XCommonStyles.QsRibbonSmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);

				_comboOuterPanel.Height = rs.ConstSet[StyleConst.QatItemHeight];
				_comboOuterPanel.Style = xss[XComboEditStyles.ComboPanel];
			}
			else if (IsHostedInToolConfigBar)
			{
				if (IsHostedInConfigBar)
				{
					UpdateImage(rs, StyleImagePalette.FormItem);
					_labelElement.Style = xss[XCommonStyles.ConfigText];
				}
				else
				{
					UpdateImage(rs);
					_labelElement.Style = xss[XCommonStyles.NormalText];
				}

				Height = rs.ConstSet[StyleConst.SmallItemHeight];

				_labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);

				Style = xss[XComboEditStyles.ComboEdit];

				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);

				_comboOuterPanel.Height = rs.ConstSet[StyleConst.SmallItemHeight];
				_comboOuterPanel.Style = xss[XComboEditStyles.ComboPanel];
			}
			else if (IsHostedInStatusBar)
			{
				UpdateImage(rs, StyleImagePalette.StatusBar);

				Height = rs.ConstSet[StyleConst.StatusBarHeight];

				// In the status bar's alternate (key-tip) mode the label uses the style that shows
				// the hot key.
				C1StatusBar sb = RibbonItem.RibbonControl as C1StatusBar;
				if (sb != null && sb.AltMode)
					_labelElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
				else
					_labelElement.Style = xss[XCommonStyles.OuterText];
				_labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);

				Style = xss[XComboEditStyles.ComboEdit];

				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.QsRibbonSmallImageRtl : XCommonStyles.QsRibbonSmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);

				_comboOuterPanel.Height = rs.ConstSet[StyleConst.StatusBarHeight];
				_comboOuterPanel.Style = xss[XComboEditStyles.ComboPanel];
			}
			else if (IsHostedInQAT)
			{
				UpdateImage(rs, StyleImagePalette.FormItem);

				Height = rs.ConstSet[StyleConst.QatItemHeight];
				Style = xss[XComboEditStyles.ComboEdit];

				_comboOuterPanel.Height = rs.ConstSet[StyleConst.QatItemHeight];
				_comboOuterPanel.Style = xss[XComboEditStyles.ComboPanel];
				
				_imageElement.Visible = false;
				_labelElement.Visible = false;

				if (LabelInToolTip || ToolTip.Length == 0)
				{
					ToolTip = Util.RemoveHotKeyPrefix(Label);
					LabelInToolTip = true;
				}
			}
		}

		/// <summary>
		/// Same rules as the style-set overload. Here the panel style is the clone made in
		/// ApplyTheme, so changing its margins affects this item only.
		/// </summary>
		internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
		{
			bool showLabel =
				(sizing & GroupSizing.SmallToCG) == 0 ||
				SupportedGroupSizing != C1.Win.C1Ribbon.SupportedGroupSizing.Any;
			_labelElement.Visible = showLabel && Label.Length > 0;
			if (showLabel)
			{
				if (LabelInToolTip)
				{
					ToolTip = string.Empty;
					LabelInToolTip = false;
				}
			}
			else if (LabelInToolTip || ToolTip.Length == 0)
			{
				ToolTip = Util.RemoveHotKeyPrefix(Label);
				LabelInToolTip = true;
			}

			Style style = _comboOuterPanel.Style;
			Thickness leftMargin = showLabel ? new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : Thickness.Empty;
			if (style != null)
			{
				if (style.Margins.Left != leftMargin.Left)
				{
					style.Margins = leftMargin;
					_comboOuterPanel.SetDirty();
				}
			}
			return true;
		}

		/// <summary>
		/// Theme path: sets styles for the label, image, panels, drop-down button and arrow, then
		/// picks the outer style by host.
		/// </summary>
		internal override void ApplyTheme(RibbonTheme theme)
		{
			Height = -1;
			_imageElement.Width = -1;
			_imageElement.Height = -1;
			UpdateImage(null);
			_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];

			_labelElement.Height = Util.Scale(20);
			// Cloned because the label style may later receive a forebrush from the theme or font
			// padding.
			_labelElement.Style = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
			_labelElement.AeroMode = false;
			_labelElement.Glowing = false;
			if (HasFontPadding)
				_labelElement.Style.FontPadding = true;

			_comboOuterPanel.Style = theme[ComboTextStyles.ComboBoxOuterPanel].Clone();
			_textBoxElement.Style = CustomizeTextBoxStyle(theme[ComboTextStyles.TextBoxInner]);

			// The button style is cloned, and its padding is copied into the hot, pressed and
			// disabled states so the arrow does not move when the state changes.
			Style dds = theme[ComboTextStyles.DropDownButton].Clone();
			DropDownButton.Style = dds;
			DropDownButton.Width = Util.Scale(30);
			dds.Padding = Util.ThickScale(5, 0, 0, 0);
			dds.Hot.Padding = dds.Padding;
			dds.Pressed.Padding = dds.Padding;
			dds.Disabled.Padding = dds.Padding;

			// Status bar and quick access toolbar use the "OnSB" images and a 20-pixel panel;
			// other hosts use 24, or 22 on outer bars.
			if (IsHostedInStatusBar || IsHostedInQAT)
			{
				_comboOuterPanel.Height = Util.Scale(20);
				_comboTextPanel.Style = theme[ComboTextStyles.ComboBoxInnerPanelQS].Clone();

				dds.BackImage = theme.ComboBoxDropDownOnSB;
				dds.Hot.BackImage = theme.ComboBoxDropDownOnSBHot;
				dds.Pressed.BackImage = theme.ComboBoxDropDownOnSBPressed;
				dds.Disabled.BackImage = theme.ComboBoxDropDownOnSBDisabled;
			}
			else
			{
				_comboOuterPanel.Height = IsHostedInOuterBar ? Util.Scale(22) : Util.Scale(24);
				_comboTextPanel.Style = theme[ComboTextStyles.ComboBoxInnerPanel].Clone();

				dds.BackImage = theme.ComboBoxDropDown;
				dds.Hot.BackImage = theme.ComboBoxDropDownHot;
				dds.Pressed.BackImage = theme.ComboBoxDropDownPressed;
				dds.Disabled.BackImage = theme.ComboBoxDropDownDisabled;
			}

			_arrowElement.Style = theme[ComboTextStyles.DropDownDateArrow];
			// The arrow is sized from its theme image, scaled for DPI.
			_arrowElement.Size = Util.SizeScale(_arrowElement.Style.BackImage.Size);

			if (IsHostedInGroup)
			{
				Style = CustomizeInnerStyle(theme[ComboTextStyles.ComboEditBox]);
				UpdateGroupSizing(GroupSizing, theme);
			}
			else
			{
				dds = null;
				if (IsHostedInStatusBar)
					dds = CustomizeOuterStyle(theme[ComboTextStyles.ComboEditBoxOuter]);
				else if (IsHostedInToolBar)
				{
					if (IsOnNonBorderedToolBar)
						dds = theme[ComboTextStyles.ComboEditBox];
					else
					{
						// Toolbar position picks the style: first and last gives ItemCenter, first
						// only gives ItemRight, last only gives ItemLeft, otherwise Item.
						bool isFirst, isLast;
						CheckItemPlace(out isFirst, out isLast);
						dds = isFirst ? (isLast ? theme[ToolBarStyles.ItemCenter] : theme[ToolBarStyles.ItemRight]) :
							(isLast ? theme[ToolBarStyles.ItemLeft] : theme[ToolBarStyles.Item]);
					}
					dds = CustomizeInnerStyle(dds);
				}
				else if (IsHostedInOuterBar)
				{
					_textBoxElement.AeroMode = true;
					if (IsHostedInQAT)
					{
						_imageElement.Visible = false;
						_labelElement.Visible = false;
						if (LabelInToolTip || ToolTip.Length == 0)
						{
							ToolTip = Util.RemoveHotKeyPrefix(Label);
							LabelInToolTip = true;
						}
					}
					else if (IsOnAeroTopBar)
					{
						_labelElement.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
						_labelElement.AeroMode = true;
						_labelElement.Glowing = true;
					}
					else if (IsOnAeroConfig)
						_labelElement.AeroMode = true;

					dds = CustomizeOuterStyle(theme[ComboTextStyles.ComboEditBoxOuter]);
				}
				// Leaves 3 scaled pixels on the left when an image or label precedes the box, and
				// none otherwise; the disabled state gets the same padding.
				if (dds != null)
				{
					if (_imageElement.Visible || _labelElement.Visible)
						dds.Padding = Util.ThickScale(3, 0, 0, 0);
					else
						dds.Padding = Util.ThickScale(0);
					dds.Disabled.Padding = dds.Padding;
					Style = dds;
				}
			}

			// Alignment is written to the normal, hot and disabled states so it does not change
			// with the state.
			dds = _textBoxElement.Style;
			if (_textAlign == HorizontalAlignment.Center)
				dds.HorizontalAlignment = dds.Hot.HorizontalAlignment = dds.Disabled.HorizontalAlignment = Alignment.Center;
			else if (_textAlign == HorizontalAlignment.Right)
				dds.HorizontalAlignment = dds.Hot.HorizontalAlignment = dds.Disabled.HorizontalAlignment = Alignment.Far;
			else
				dds.HorizontalAlignment = dds.Hot.HorizontalAlignment = dds.Disabled.HorizontalAlignment = Alignment.Near;

			// Picks the hot or normal images for the current state without repainting, since
			// styles were just replaced.
			UpdateBackground(false);
		}

		/// <summary>
		/// Swaps the text area image, text brush and drop-down image between hot and normal theme
		/// variants. A variant counts as applied when the text panel's BackImage already equals the
		/// target, which avoids redundant work. A repaint happens only when something changed and
		/// invalidate is true. All three styles and the RibbonControl must be present.
		/// </summary>
		private void UpdateBackgroundInt(bool invalidate)
		{
			Style cps = _comboTextPanel.Style;
			Style tbs = _textBoxElement.Style;
			Style dbs = DropDownButton.Style;
			IRibbonControl rc = RibbonItem.RibbonControl;

			if (rc != null && cps != null && tbs != null && dbs != null)
			{
				RibbonTheme rt = rc.Theme;

				bool changed = false;
				if (_comboOuterPanel.IsHot || IsDroppedDown || HasFocus)
				{
					if (IsHostedInStatusBar || IsHostedInQAT)
					{
						if (cps.BackImage != rt.ComboBoxTextAreaOnSBHot)
						{
							cps.BackImage = rt.ComboBoxTextAreaOnSBHot;
							tbs.BackBrush = rt.GetBrush(ThemeTextBrush.TextAreaHot);
							dbs.BackImage = rt.ComboBoxDropDownOnSBEditorHot;
							changed = true;
						}
					}
					else if (cps.BackImage != rt.ComboBoxTextAreaHot)
					{
						cps.BackImage = rt.ComboBoxTextAreaHot;
						tbs.BackBrush = rt.GetBrush(ThemeTextBrush.TextAreaHot);
						dbs.BackImage = rt.ComboBoxDropDownEditorHot;
						changed = true;
					}
				}
				else
				{
					if (IsHostedInStatusBar || IsHostedInQAT)
					{
						if (cps.BackImage != rt.ComboBoxTextAreaOnSB)
						{
							cps.BackImage = rt.ComboBoxTextAreaOnSB;
							tbs.BackBrush = rt.GetBrush(ThemeTextBrush.TextArea);
							dbs.BackImage = rt.ComboBoxDropDownOnSB;
							changed = true;
						}
					}
					else if (cps.BackImage != rt.ComboBoxTextArea)
					{
						cps.BackImage = rt.ComboBoxTextArea;
						tbs.BackBrush = rt.GetBrush(ThemeTextBrush.TextArea);
						dbs.BackImage = rt.ComboBoxDropDown;
						changed = true;
					}
				}
				if (changed && invalidate)
					Invalidate();
			}
		}

		/// <summary>
		/// A hidden label reports an empty rectangle.
		/// </summary>
		internal override Rectangle GetLabelRect(XView xView)
		{
			return !_labelElement.Visible ? Rectangle.Empty : xView.GetBounds(_labelElement);
		}

		internal override Rectangle GetTextRect(XView xView)
		{
			return xView.GetBounds(_textBoxElement);
		}

		internal override Element GetDropDownSpot()
		{
			return _arrowElement;
		}

		/// <summary>
		/// A click on the item (outside the text box) focuses the text box and selects all text,
		/// instead of selecting the field under the cursor.
		/// </summary>
		internal override void HandleMouseDown()
		{
			if (IsEnabled)
			{
				if (!TextBox.Focused)
					TextBox.Focus();
				JustFocused = false;
				TextBox.SelectAll();
			}
		}

		// events
		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// OnHotChanged is raised only when the hot state differs from the old MouseWithin
			// flag.
			base.OnStateChanged(oldFlags);
			if ((IsHot != ((oldFlags & ElementFlags.MouseWithin) == ElementFlags.MouseWithin)))
				OnHotChanged();
		}

        /// <summary>
        /// When editable, arrows, Delete, Home and End are claimed as input keys so they reach
        /// TextBox_KeyDown instead of ribbon navigation. Return and Escape are claimed only while
        /// focused with pending changes, so they commit or cancel here.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (!ReadOnly)
			{
				switch (keyData)
				{
					case Keys.Down:
					case Keys.Up:
					case Keys.Left:
					case Keys.Right:
					case Keys.Delete:
					case Keys.Home:
					case Keys.End:
						return true;
				}
			}
			if (HasFocus && _dateInfo.Changed)
			{
				if (keyData == Keys.Return || keyData == Keys.Escape)
					return true;
			}
            return base.IsInputKey(keyData);
        }

		/// <summary>
		/// Commits the selected field's keystrokes into the working copy before the calendar reads
		/// it.
		/// </summary>
		internal override void OnDroppingDown()
		{
			LeaveField(true);
			DatePickerPane.Calendar.UpdateCalendar(true);
			base.OnDroppingDown();
		}

		internal override void OnDroppedDown()
		{
			base.OnDroppedDown();
			// The calendar gets focus after the base has shown the popup.
			DatePickerPane.Calendar.Focus();
			UpdateBackground(true);
		}

		internal override void OnCloseUp()
		{
			base.OnCloseUp();
			// Closing the calendar returns focus to the text box with all text selected.
			_textBoxElement.FocusAndSelectAll();
			UpdateBackground(true);
		}

		internal override void UpdateCultureInfo()
		{
			// TextUpdating is set so that UpdateText, run by UpdateFormat, does not push text to
			// RibbonDatePicker or refresh the drop-down. The previous value is restored, so an
			// outer caller's setting survives.
			bool saveTextUpdating = TextUpdating;
			TextUpdating = true;
			UpdateFormat();
			TextUpdating = saveTextUpdating;
		}

		/// <summary>
		/// Calendar confirmation follows the same steps as pressing Enter in the text box.
		/// </summary>
		internal void CalendarCommitChanges()
		{
			IsDroppedDown = false;
			LeaveField(true);
			ClickElement();

			if (_dateInfo.Changed)
				CommitChanges();

			Deselect(TextBox);
		}

		/// <summary>
		/// Calendar cancellation follows the same steps as pressing Escape.
		/// </summary>
		internal void CalendarCancelChanges()
		{
			IsDroppedDown = false;
			LeaveField(false);

			if (_dateInfo.Changed)
				CancelChanges();

			Deselect(TextBox);
			ClickElement();
		}

		/// <summary>
		/// Commits field keystrokes, then discards any pending changes by reloading from the
		/// committed value. Returns true only when something was discarded.
		/// </summary>
		internal bool ResetValue()
		{
			bool valueChanged = false;
			LeaveField(true);
			if (_dateInfo.Changed)
			{
				UpdateDateInfo();
				valueChanged = true;
			}
			return valueChanged;
		}

		private XRibbonDatePickerPane DatePickerPane { get { return (XRibbonDatePickerPane)DropDownPane; } }
		private DatePickerPopupForm DatePickerPopupForm { get { return (DatePickerPopupForm)PopupForm; } }
		private RibbonDatePicker RibbonDatePicker { get { return (RibbonDatePicker)RibbonItem; } }

		/// <summary>
		/// An empty, editable working copy becomes today's date and is marked Changed. Returns true
		/// in that case so Inc and Dec skip their step: the first Up on an empty box shows today,
		/// not tomorrow.
		/// </summary>
		private bool InitializeDateInfo()
		{
			bool dateInfoInitialized = false;

			if (_dateInfo.IsEmpty && !ReadOnly)
			{
				_dateInfo.SetDate(DateTime.Now);
				_dateInfo.IsEmpty = false;
				_dateInfo.Changed = true;
				dateInfoInitialized = true;
			}
			return dateInfoInitialized;
		}

		/// <summary>
		/// Reloads the working copy from the committed value; SetData also clears Changed.
		/// </summary>
		private void UpdateDateInfo()
		{
			_dateInfo.SetData(_value, ValueIsEmpty);
			UpdateText();
		}

		/// <summary>
		/// Rebuilds the text from the fields and reselects the current field.
		/// </summary>
		private void UpdateText()
		{
			string text;
			// An empty working copy drops the field selection without committing and shows no
			// text.
			if (_dateInfo.IsEmpty)
			{
				LeaveField(false);
				text = String.Empty;
			}
			else
			{
				// Each field appends its text and records its own Start and Length; the Select
				// call below depends on these values.
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < _fields.Count; i++)
					_fields[i].GetText(sb);
				text = sb.ToString();
			}

			// The text is written under InternalTextChange so TextBox_TextChanged ignores it; the
			// previous flag is restored afterwards. RibbonDatePicker and the open calendar are
			// told only when not inside a TextUpdating section.
			if (Text != text)
			{
				bool internalTextChange = InternalTextChange;
				InternalTextChange = true;
				TextBox.Text = text;
				InternalTextChange = internalTextChange;
				if (!TextUpdating)
				{
					RibbonDatePicker.SetTextInner(this);
					UpdateDropDown();
				}
			}

			// Highlights the active field, or places the caret at the start when no field is
			// selected.
			if (_field != null)
				TextBox.Select(_field.Start, _field.Length);
			else
				TextBox.Select(0, 0);
		}

		/// <summary>
		/// Returns true only when a field actually stepped. A press on an empty value only
		/// initializes it to today, and a press with no selected field selects the first one. The
		/// text is always redrawn.
		/// </summary>
		private bool IncField()
		{
			bool incremented = false;

			if (!ReadOnly)
			{
				bool dateInfoInitialized = InitializeDateInfo();
				if (_field == null)
					GoToFirstField();
				if (!dateInfoInitialized && _field != null)
				{
					_field.Inc();
					incremented = true;
				}
				UpdateText();
			}
			return incremented;
		}

		/// <summary>
		/// Mirror of IncField, stepping the field down.
		/// </summary>
		private bool DecField()
		{
			bool decremented = false;

			if (!ReadOnly)
			{
				bool dateInfoInitialized = InitializeDateInfo();
				if (_field == null)
					GoToFirstField();
				if (!dateInfoInitialized && _field != null)
				{
					_field.Dec();
					decremented = true;
				}
				UpdateText();
			}
			return decremented;
		}

		/// <summary>
		/// With commitChanges the field writes its typed value into DateInfo through Update(true).
		/// Without it the flags are just cleared, and the typed value disappears because GetText
		/// reloads from DateInfo once Selected is false.
		/// </summary>
		private void LeaveField(bool commitChanges)
		{
			if (_field != null)
			{
				_field.Leave(commitChanges);
				_field = null;
			}
		}

		// navigation
		private void GoToFirstField()
		{
			// Only day, month and year fields are selectable; constants, separators and weekday
			// names are skipped. If none exists, both _field and _fieldIndex are reset.
			for (int i = 0; i < _fields.Count; i++)
			{
				_field = _fields[i];
				if (_field.IsSelectable)
				{
					_fieldIndex = i;
					_field.Enter();
					return;
				}
			}
			_fieldIndex = -1;
			_field = null;
		}

		private void GoToLastField()
		{
			// Same search from the end.
			for (int i = _fields.Count - 1; i >= 0; i--)
			{
				_field = _fields[i];
				if (_field.IsSelectable)
				{
					_fieldIndex = i;
					_field.Enter();
					return;
				}
			}
			_fieldIndex = -1;
			_field = null;
		}

		/// <summary>
		/// Without a selected field, selects the first one. Otherwise commits the current field and
		/// enters the next selectable one. Past the end, rounding wraps to the first; without
		/// rounding it re-enters the last, so auto-advance from the final field stays there.
		/// Example with fields at indices 0, 2 and 4: Right from 4 goes to 0.
		/// </summary>
		private void GoToNextField(bool rounding)
		{
			if (_field == null)
			{
				GoToFirstField();
				return;
			}

			for (int i = _fieldIndex + 1; i < _fields.Count; i++)
			{
				if (_fields[i].IsSelectable)
				{
					LeaveField(true);
					_field = _fields[i];
					_fieldIndex = i;
					_field.Enter();
					return;
				}
			}
			LeaveField(true);
			if (rounding)
				GoToFirstField();
			else
				GoToLastField();
		}

		/// <summary>
		/// Mirror of GoToNextField: wraps to the last field, or stays on the first without
		/// rounding.
		/// </summary>
		private void GoToPrevField(bool rounding)
		{
			if (_field == null)
			{
				GoToLastField();
				return;
			}

			for (int i = _fieldIndex - 1; i >= 0; i--)
			{
				if (_fields[i].IsSelectable)
				{
					LeaveField(true);
					_field = _fields[i];
					_fieldIndex = i;
					_field.Enter();
					return;
				}
			}
			LeaveField(true);
			if (rounding)
				GoToLastField();
			else
				GoToFirstField();
		}

		/// <summary>
		/// Maps a caret position to a field using each segment's running end n: the first
		/// selectable field whose end is at or past the caret wins. Example with day (2 chars),
		/// separator (1), month (2): caret 3 gives ends 2, 3, 5; the separator is skipped, so the
		/// month is chosen. A caret after every field keeps the current selection.
		/// </summary>
		private void AdjustSelection(int selStart)
		{
			int n = 0;

			for (int i = 0; i < _fields.Count; i++)
			{
				DateField df = _fields[i];
				n += df.Length;
				if (selStart <= n && df.IsSelectable)
				{
					if (df == _field)
						break;
					LeaveField(true);
					_field = df;
					_fieldIndex = i;
					_field.Enter();
					break;
				}
			}
			UpdateText();
		}

		/// <summary>
		/// Keeps an open calendar in step with the working copy.
		/// </summary>
		private void UpdateDropDown()
		{
			if (IsDroppedDown)
			{
				DatePickerPane.Calendar.UpdateCalendar(true);
				PopupForm.ApplyTheme();
			}
		}

		/// <summary>
		/// Copies the working copy into the committed state when emptiness differs or, for
		/// non-empty values, the date differs. valuesAreEqual is set in exactly that case, and only
		/// then is RibbonDatePicker notified. Changed is cleared and the text redrawn either way;
		/// the notification comes after, so handlers see the final text.
		/// </summary>
		private void CommitChanges()
		{
			bool valueWasEmpty = _dateInfo.IsEmpty;
			DateTime newValue = _dateInfo.GetDate();

			// value changed?
			bool valuesAreEqual = false;
			if (ValueIsEmpty != valueWasEmpty || (!valueWasEmpty && _value != newValue))
			{
				ValueIsEmpty = valueWasEmpty;
				_value = newValue;
				valuesAreEqual = true;
			}

			_dateInfo.Changed = false;
			UpdateText();
	
			if (valuesAreEqual)
			{
				RibbonDatePicker.SetValueInner(ValueIsEmpty, _value);
				RibbonDatePicker.RaiseChangeCommitted();
			}
		}

		/// <summary>
		/// Reloading discards every pending edit before the cancel event is raised.
		/// </summary>
		private void CancelChanges()
		{
			UpdateDateInfo();
			RibbonDatePicker.RaiseChangeCanceled();
		}

		/// <summary>
		/// Rebuilds the field list from the format: it refreshes the culture, raises
		/// PrepareDateFormat, expands standard format letters, then scans the pattern left to
		/// right.
		/// </summary>
		private void UpdateFormat()
		{
			_dateInfo.UpdateCulture(CultureInfo.CurrentCulture);
			RibbonDatePicker.RaisePrepareDateFormat();
			string format = _format;
			_dateInfo.DayBeforeMonth = false;
			_dateInfo.YearAtFirst = false;

			// process standard formats
			if (format.Length == 0 || format == "d")
				format = _dateInfo.DTFormat.ShortDatePattern;
			else if (format == "D")
				format = _dateInfo.DTFormat.LongDatePattern;
			else if (format == "m" || format == "M")
				format = _dateInfo.DTFormat.MonthDayPattern;
			else if (format == "y" || format == "Y")
				format = _dateInfo.DTFormat.YearMonthPattern;

			StringBuilder sbFormat = new StringBuilder(format);
			StringBuilder sbConst = new StringBuilder(30);
			_fields.Clear();

			DateField df;
			int length = sbFormat.Length;
			while (length > 0)
			{
				// A leading '%' before a date letter is dropped, so "%d" is scanned as a day
				// field.
				if (sbFormat[0] == '%' && length > 1)
				{
					if (sbFormat[1] == 'd' || sbFormat[1] == 'D' || sbFormat[1] == 'm' || sbFormat[1] == 'M' || sbFormat[1] == 'y' || sbFormat[1] == 'Y')
					{
						sbFormat.Remove(0, 1);
						length--;
					}
				}

				// start counts the characters consumed by this token.
				int start = 1;
				switch (sbFormat[0])
				{
					// day of month
					case 'd':
						// One or two 'd' give a day number (two means leading zero). Three or more
						// give the weekday name; exactly three means abbreviated, and extra 'd's
						// are swallowed into one full name.
						while (start < length && sbFormat[start] == 'd')
							start++;
						if (start < 3)
							df = new DayOfMonthField(start == 2);
						// day of week
						else
							df = new DayOfWeekField(start == 3);
						break;

					// month
					case 'M':
						// At most four 'M' are consumed: 1 numeric, 2 numeric with leading zero, 3
						// abbreviated name, 4 full name. A fifth 'M' starts a new field.
						while (start < length && start < 4 && sbFormat[start] == 'M')
							start++;
						if (start < 3)
							df = new MonthField(true, start > 1, false);
						else
							df = new MonthField(false, false, start == 3);

						// check field order
						for (int i = 0; i < _fields.Count; i++)
						{
							if (_fields[i] is DayOfMonthField)
								_dateInfo.DayBeforeMonth = true;
							if (_fields[i] is YearField)
								_dateInfo.YearAtFirst = true;
						}
						break;

					// year
					case 'y':
						// At most four 'y' are consumed. Three is treated as two, so "yyy" behaves
						// like "yy"; one gives year modulo 100 without a zero, two with a zero,
						// four gives the full year.
						while (start < length && start < 4 && sbFormat[start] == 'y')
							start++;
						if (start == 3)
							start = 2;
						if (start < 4)
							df = new YearField(false, start > 1);
						else
							df = new YearField(true, false);
						break;

					// separator
					case '/':
						// '/' stands for the culture's date separator, not a literal slash.
						df = new DateSeparatorField();
						break;

					// Collects a literal run up to the next 'd', 'M', 'y', '/' or '%' (the first
					// character is always taken). A backslash copies the next character; quotes
					// copy their contents without the quotes. Example: "d 'de' MMMM" yields day,
					// constant " de ", full month.
					default:
						sbConst.Length = 0;
						start = 0;
						while (start < length)
						{
							char c = sbFormat[start];
							if (start > 0 && (c == 'd' || c == 'M' || c == 'y' || c == '/' || c == '%'))
								break;

							start++;

							// standard and custom escapes
							if (c == '\\' && start < length)
							{
								sbConst.Append(sbFormat[start]);
								start++;
							}
							else if (c == '"')
							{
								while (start < length && sbFormat[start] != '"')
									sbConst.Append(sbFormat[start++]);
								if (start < length)
									start++;
							}
							else if (c == '\'')
							{
								while (start < length && sbFormat[start] != '\'')
									sbConst.Append(sbFormat[start++]);
								if (start < length)
									start++;
							}

							// normal char
							else
								sbConst.Append(c);
						}
						df = new ConstantField(sbConst.ToString());
						break;
				}

				// Links the field to the shared working copy and removes the consumed characters
				// from the pattern.
				df.DateInfo = _dateInfo;
				_fields.Add(df);
				sbFormat.Remove(0, start);
				length -= start;
			}

			// The old field objects are gone, so the selection is reset before the text is
			// rebuilt.
			_fieldIndex = -1;
			_field = null;
			UpdateText();
		}

		// text handlers
		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			// Handles only text changes not written by UpdateText, such as a paste or a character
			// the field logic left unhandled.
			if (!InternalTextChange)
			{
				string textStr = TextBox.Text;
				// Empty text clears the committed value when not focused. While focused it only
				// empties the working copy and marks it pending.
				if (textStr.Length == 0)
				{
					if (!HasFocus)
						RibbonDatePicker.ValueIsNull = true;
					else
					{
						LeaveField(false);
						_dateInfo.IsEmpty = true;
						_dateInfo.Changed = true;
						if (!TextUpdating)
						{
							RibbonDatePicker.SetTextInner(this);
							UpdateDropDown();
						}
					}
				}
				else
				{
					DateTime newDate;
					// Parsed with this picker's format. Unfocused, the result is committed
					// straight away; focused, it replaces the working copy and everything is
					// selected. Text that does not parse is overwritten by UpdateText, which
					// rejects the input.
					if (DateTime.TryParse(textStr, DateFormat, DateTimeStyles.NoCurrentDateDefault, out newDate))
					{
						if (!HasFocus)
							RibbonDatePicker.Value = newDate;
						else
						{
							LeaveField(false);
							_dateInfo.SetData(newDate, false);
							_dateInfo.Changed = true;
							if (!TextUpdating)
							{
								RibbonDatePicker.SetTextInner(this);
								UpdateDropDown();
							}
							TextBox.SelectAll();
						}
					}
					else
						UpdateText();
				}
			}
		}

		/// <summary>
		/// User KeyDown handlers run first; a handled key skips all built-in editing.
		/// </summary>
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			RibbonDatePicker.RaiseKeyDown(e);
			if (!e.Handled)
			{
				switch (e.KeyData)
				{
					// commit changes
					case Keys.Enter:
						LeaveField(true);
						ClickElement();

						if (_dateInfo.Changed)
							CommitChanges();

						Deselect(TextBox);
						e.Handled = true;
						break;

					// cancel changes
					case Keys.Escape:
						LeaveField(false);

						if (_dateInfo.Changed)
							CancelChanges();

						Deselect(TextBox);
						ClickElement();
						e.Handled = true;
						break;

					// increment field
					case Keys.Up:
						IncField();
						e.Handled = true;
						break;

					// decrement field
					case Keys.Down:
						DecField();
						e.Handled = true;
						break;

					// shift focus
					case Keys.Left:
						// Left and Right move between fields with wrap-around; read-only boxes
						// keep the text box's normal caret movement.
						if (!ReadOnly)
						{
							GoToPrevField(true);
							UpdateText();
							e.Handled = true;
						}
						break;
					case Keys.Right:
						if (!ReadOnly)
						{
							GoToNextField(true);
							UpdateText();
							e.Handled = true;
						}
						break;
					// Home and End create a date on an empty box, then jump to the first or last
					// editable field.
					case Keys.Home:
						if (!ReadOnly)
						{
							LeaveField(true);
							InitializeDateInfo();
							GoToFirstField();
							UpdateText();
							e.Handled = true;
						}
						break;
					case Keys.End:
						if (!ReadOnly)
						{
							LeaveField(true);
							InitializeDateInfo();
							GoToLastField();
							UpdateText();
							e.Handled = true;
						}
						break;

					// clear field set on delete if all text is selected
					case Keys.Delete:
						// Clears the value only when the whole text is selected. The key is always
						// marked handled so the text box never deletes part of a date.
						if (!ReadOnly && TextBox.SelectionStart == 0)
						{
							int textLength = TextBox.Text.Length;
							if (textLength > 0 && TextBox.SelectionLength == textLength)
							{
								LeaveField(false);
								_dateInfo.IsEmpty = true;
								_dateInfo.Changed = true;
								UpdateText();
							}
						}
						e.Handled = true;
						break;

					// select all
					case Keys.Control | Keys.A:
						LeaveField(true);
						TextBox.SelectAll();
						e.Handled = true;
						break;

						// open dropdown
					case Keys.F4:
					case Keys.Alt | Keys.Space | Keys.Back:
						DropDownButton.PerformClick();
						e.Handled = true;
						break;
				}
			}
		}

		/// <summary>
		/// KeyPress applies typed characters to the selected field; user handlers run first.
		/// </summary>
		private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			RibbonDatePicker.RaiseKeyPress(e);
			if (!e.Handled)
			{
				// Ctrl+A, Enter and Escape characters were already handled in KeyDown and are
				// swallowed here. Ctrl+C returns unhandled so the text box still copies.
				switch (e.KeyChar)
				{
					case '\x0001':
					case '\r':
					case '\x001b':
						e.Handled = true;
						return;
					case '\x0003':
						return;
				}

				if (!ReadOnly)
				{
					// control keys are processed only when a date is present
					if (!_dateInfo.IsEmpty || !Char.IsControl(e.KeyChar))
					{
						InitializeDateInfo();
						if (_field == null)
							GoToFirstField();

						if (_field != null)
						{
							// Handled keeps the selection, and NextField advances without
							// wrap-around. An unhandled backspace is swallowed. An unhandled
							// character that begins the following segment (a separator or
							// constant) jumps to the next editable field, so typing "/" after a
							// one-digit day moves to the month. Any other unhandled character
							// reaches the text box, and TextChanged parses or rejects it.
							DateTimeKeyPressResult result = _field.OnKeyPress(e);
							if (result == DateTimeKeyPressResult.Handled)
							{
								_dateInfo.Changed = true;
								e.Handled = true;
							}
							else if (result == DateTimeKeyPressResult.NextField)
							{
								_dateInfo.Changed = true;
								GoToNextField(false);
								e.Handled = true;
							}
							else if (Char.IsControl(e.KeyChar))
							{
								if (e.KeyChar == '\b')
									e.Handled = true;
								return;
							}
							else if (_fieldIndex + 1 < _fields.Count && _fields[_fieldIndex + 1].StartsWith(e.KeyChar))
							{
								GoToNextField(false);
								e.Handled = true;
							}
						}
						UpdateText();
					}
				}
			}
		}

		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			RibbonDatePicker.RaiseKeyUp(e);
		}

		// focus handlers
		private void TextBox_GotFocus(object sender, EventArgs e)
		{
			// Ignores re-entry, focus changes caused by closing the popup or moving focus inside
			// it, and a text box without a parent.
			if (InGotFocus || ClosingUp || TextBox.Parent == null || (PopupForm != null && PopupForm.InternalFocusMovement))
				return;

			InGotFocus = true;
			HasFocus = true;

			UpdateBackground(true);
			RibbonDatePicker.RaiseGotFocus();

			// Keyboard focus selects all text. Focus gained by a mouse press sets JustFocused, so
			// MouseUp selects all instead of MouseDown picking one field.
			if (InFocusIfAvailable || IsDroppedDown)
				JustFocused = false;
			else if (!Util.IsMouseDownInControl(TextBox))
				TextBox.SelectAll();
			else
				JustFocused = true;

			InGotFocus = false;
		}

		private void TextBox_LostFocus(object sender, EventArgs e)
		{
			if (InGotFocus)
				return;

			// While focus moves into or out of the popup, only the focus state is dropped; pending
			// edits stay uncommitted so the calendar can still use them.
			if (ClosingUp || (PopupForm != null && PopupForm.InternalFocusMovement))
			{
				if (HasFocus)
				{
					HasFocus = false;
					UpdateBackground(false);
					RibbonDatePicker.RaiseLostFocus();
				}
				return;
			}

			// A real focus loss commits the field and any pending change.
			LeaveField(true);

			if (_dateInfo.Changed)
				CommitChanges();

			TextBox.Select(0, 0);

			if (HasFocus)
			{
				HasFocus = false;
				UpdateBackground(true);
				RibbonDatePicker.RaiseLostFocus();
			}
		}

		// mouse handlers to support autoselect field on left button and select all on double click
		private void TextBox_MouseDown(object sender, MouseEventArgs e)
		{
            // A double click (Clicks above 1) commits the field, creates a date on an empty box
            // and selects everything. DoubleClicked keeps that selection through MouseUp.
            DoubleClicked = false;
			if (e.Button == MouseButtons.Left)
			{
				MouseDownOccured = true;
				if (!JustFocused)
				{
					if (e.Clicks > 1)
					{
						LeaveField(true);
						if (InitializeDateInfo())
							UpdateText();
						TextBox.SelectAll();
                        DoubleClicked = true;
						return;
					}

					// A single click selects the field at the current caret position, except on
					// the click that gave focus.
					if (!_dateInfo.IsEmpty)
						AdjustSelection(TextBox.SelectionStart);
				}
			}
		}

		private void TextBox_MouseUp(object sender, MouseEventArgs e)
		{
			// After a focusing click or a double click the whole text is selected. Otherwise
			// UpdateText replaces the caret the text box placed with the active field's range.
			if (MouseDownOccured && e.Button == MouseButtons.Left)
			{
				MouseDownOccured = false;
				if (JustFocused || DoubleClicked)
				{
					TextBox.SelectAll();
					DoubleClicked = false;
				}
				else if (!_dateInfo.IsEmpty)
					UpdateText();
			}
			// Cleared on every mouse up, so only the first click after focusing is treated
			// specially.
			JustFocused = false;
		}

		private void TextBox_ParentChanged(object sender, EventArgs e)
		{
			// When the text box moves to another parent, its tooltip is moved from the old view to
			// the current host view.
			if (ToolTip.Length != 0)
			{
				if (_toolTipHolder != null)
				{
					if (_toolTipHolder.ShowToolTips)
						_toolTipHolder.EffectiveTooltip.SetToolTipInt(TextBox, null);
					_toolTipHolder = null;
				}
				XView xView = HostControl as XView;
				if (xView != null && xView.ShowToolTips)
				{
					xView.EffectiveTooltip.SetToolTipInt(TextBox, ToolTip);
					_toolTipHolder = xView;
				}
			}
		}

		/// <summary>
		/// Working copy of the date split into Year, Month and Day of the culture's calendar.
		/// Fields edit these parts directly, and DateField.Update rebuilds Date from them.
		/// </summary>
		private class DateInfo
		{
			private TextInfo _textInfo;
			private DateTimeFormatInfo _dtFormat;
			internal DateTime Date;
			internal int Year;
			internal int Month;
			internal int Day;
			internal DayOfWeek DayOfWeek;
			internal bool DayBeforeMonth;
			internal bool YearAtFirst;
			internal bool IsEmpty;
			internal bool Changed;

			internal DateInfo()
			{
				// Starts empty at the minimum date, with a cloned culture format.
				UpdateCulture(CultureInfo.CurrentCulture);
				SetData(Util.GetMinDate(), true);
			}

			internal TextInfo TextInfo { get { return _textInfo; } }
			internal DateTimeFormatInfo DTFormat { get { return _dtFormat; } }
			internal Calendar Calendar { get { return _dtFormat.Calendar; } }

			internal void UpdateCulture(CultureInfo culture)
			{
				_textInfo = culture.TextInfo;
				// Cloned so edits to this format stay within this picker.
				_dtFormat = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
			}

			/// <summary>
			/// Replaces the date and its emptiness and clears Changed; SetDate alone leaves both
			/// flags alone.
			/// </summary>
			internal void SetData(DateTime value, bool isEmpty)
			{
				SetDate(value);
				IsEmpty = isEmpty;
				Changed = false;
			}

			internal void SetDate(DateTime date)
			{
				Date = date;
				Calendar calendar = Calendar;
				Year = calendar.GetYear(date);
				Month = calendar.GetMonth(date);
				Day = calendar.GetDayOfMonth(date);
				DayOfWeek = calendar.GetDayOfWeek(date);
			}

			/// <summary>
			/// Builds a date from the parts at midnight. Invalid parts, such as day 31 in a 30-day
			/// month, make the calendar throw; DateField.Update catches that case.
			/// </summary>
			internal DateTime GetDate()
			{
				return IsEmpty ? Util.GetMinDate() : Calendar.ToDateTime(Year, Month, Day, 0, 0, 0, 0, 0);
			}

			/// <summary>
			/// Case-insensitive comparison that uses the culture's upper-case rules.
			/// </summary>
			internal bool CharsEqual(char c1, char c2)
			{
				return c1 == c2 || _textInfo.ToUpper(c1) == _textInfo.ToUpper(c2);
			}
		}

		/// <summary>
		/// Base for one segment of the displayed text. Start and Length are set by GetText on each
		/// UpdateText. The state flags live in one BitVector32, with each mask chained from the
		/// previous one so every flag has its own bit. Only the day, month and year subclasses set
		/// IsSelectable.
		/// </summary>
		private abstract class DateField
		{
			// fields
			private static int flag_IsSelectable = BitVector32.CreateMask();
			private static int flag_Selected = BitVector32.CreateMask(flag_IsSelectable);
			private static int flag_EditMode = BitVector32.CreateMask(flag_Selected);
			private static int flag_ZeroMode = BitVector32.CreateMask(flag_EditMode);
			private static int flag_Abbreviated = BitVector32.CreateMask(flag_ZeroMode);
			private static int flag_LeadingZero = BitVector32.CreateMask(flag_Abbreviated);
			private static int flag_Numeric = BitVector32.CreateMask(flag_LeadingZero);
			private static int flag_TextMode = BitVector32.CreateMask(flag_Numeric);
			private static int flag_FourDigits = BitVector32.CreateMask(flag_TextMode);

			internal DateInfo DateInfo;
			internal int Start;
			internal int Length;
			private BitVector32 _dfFlags;

			// virtual methods
			internal abstract void GetText(StringBuilder sb);

			// properties
			internal bool IsSelectable { get { return _dfFlags[flag_IsSelectable]; } set { _dfFlags[flag_IsSelectable] = value; } }
			internal bool Selected { get { return _dfFlags[flag_Selected]; } set { _dfFlags[flag_Selected] = value; } }
			internal bool EditMode { get { return _dfFlags[flag_EditMode]; } set { _dfFlags[flag_EditMode] = value; } }
			internal bool ZeroMode { get { return _dfFlags[flag_ZeroMode]; } set { _dfFlags[flag_ZeroMode] = value; } }
			internal bool Abbreviated { get { return _dfFlags[flag_Abbreviated]; } set { _dfFlags[flag_Abbreviated] = value; } }
			internal bool LeadingZero { get { return _dfFlags[flag_LeadingZero]; } set { _dfFlags[flag_LeadingZero] = value; } }
			internal bool Numeric { get { return _dfFlags[flag_Numeric]; } set { _dfFlags[flag_Numeric] = value; } }
			internal bool TextMode { get { return _dfFlags[flag_TextMode]; } set { _dfFlags[flag_TextMode] = value; } }
			internal bool FourDigits { get { return _dfFlags[flag_FourDigits]; } set { _dfFlags[flag_FourDigits] = value; } }

			// methods
			internal virtual void Enter()
			{
				// Entering selects the field and resets edit and zero state; subclasses load their
				// edit buffers afterwards.
				Selected = true;
				EditMode = false;
				ZeroMode = false;
			}

			internal virtual void Leave(bool commitChanges)
			{
				// Committing writes the edit buffer into DateInfo before the flags are cleared.
				if (commitChanges)
					Update(true);
				Selected = false;
				EditMode = false;
				ZeroMode = false;
			}

			internal void Cancel()
			{
				Selected = false;
				EditMode = false;
				ZeroMode = false;
			}

			/// <summary>
			/// Rebuilds Date from the parts. If they do not form a valid date, the parts are reset
			/// from the last valid Date. Example: day 31 written into a 30-day month falls back to
			/// the previous date.
			/// </summary>
			internal virtual void Update(bool stopEditMode)
			{
				if (stopEditMode)
					EditMode = false;

				DateTime date;
				try
				{
					date = DateInfo.GetDate();
				}
				catch (ArgumentOutOfRangeException)
				{
					date = DateInfo.Date;
				}
				DateInfo.SetDate(date);
				ZeroMode = false;
			}

			internal virtual void Inc()
			{
			}

			internal virtual void Dec()
			{
			}

			internal virtual DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				return DateTimeKeyPressResult.Unhandled;
			}

			internal virtual bool StartsWith(char c)
			{
				return false;
			}
		}

		/// <summary>
		/// Literal text copied from the pattern.
		/// </summary>
		private class ConstantField : DateField
		{
			private string _fieldText;

			internal ConstantField(string text)
			{
				_fieldText = text;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(_fieldText);
				Length = sb.Length - Start;
			}

			/// <summary>
			/// Matches the first character, or the first non-blank one when the text starts with
			/// spaces; " de " matches 'd'.
			/// </summary>
			internal override bool StartsWith(char c)
			{
				if (String.IsNullOrEmpty(_fieldText))
					return false;
				if (DateInfo.CharsEqual(c, _fieldText[0]))
					return true;
				if (Char.IsWhiteSpace(_fieldText, 0))
				{
					int i = 1;
					int n = _fieldText.Length;
					while (i < n && Char.IsWhiteSpace(_fieldText, i))
						i++;
					if (i < n && DateInfo.CharsEqual(c, _fieldText[i]))
						return true;
				}
				return false;
			}
		}

		private class DateSeparatorField : DateField
		{
			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				// Shows the culture's date separator at display time.
				sb.Append(DateInfo.DTFormat.DateSeparator);
				Length = sb.Length - Start;
			}

			internal override bool StartsWith(char c)
			{
				string sep = DateInfo.DTFormat.DateSeparator;
				return !String.IsNullOrEmpty(sep) && DateInfo.CharsEqual(c, sep[0]);
			}
		}

		/// <summary>
		/// Weekday name; it is not selectable and follows the DayOfWeek computed by SetDate.
		/// </summary>
		private class DayOfWeekField : DateField
		{
			internal DayOfWeekField(bool abbreviated)
			{
				Abbreviated = abbreviated;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				sb.Append(GetDayName());
				Length = sb.Length - Start;
			}

			internal override bool StartsWith(char c)
			{
				string dayName = GetDayName();
				return !String.IsNullOrEmpty(dayName) && DateInfo.CharsEqual(c, dayName[0]);
			}

			private string GetDayName()
			{
				return Abbreviated ? DateInfo.DTFormat.GetAbbreviatedDayName(DateInfo.DayOfWeek) : DateInfo.DTFormat.GetDayName(DateInfo.DayOfWeek);
			}
		}

		/// <summary>
		/// _day is the edit buffer while selected. _maxDay is the largest day this position can
		/// ever take and decides when typing jumps to the next field.
		/// </summary>
		private class DayOfMonthField : DateField
		{
			private int _day;
			private int _maxDay;

			internal DayOfMonthField(bool leadingZero)
			{
				LeadingZero = leadingZero;
				IsSelectable = true;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
					_day = DateInfo.Day;
				// While editing no leading zero is added, so a typed 3 shows as "3" and not "03".
				if (!EditMode && LeadingZero && _day < 10)
					sb.Append('0');
				sb.Append(_day);
				Length = sb.Length - Start;
			}

			/// <summary>
			/// _maxDay is the maximum over the current and next three years, which always includes
			/// a leap year: the current month's length, or every month's when the day comes before
			/// the month. With the year first, only the current year is checked. Examples:
			/// day-first gives 31, month-first in February gives 29.
			/// </summary>
			internal override void Enter()
			{
				base.Enter();
				_day = DateInfo.Day;

				// calculate maximum month day
				Calendar calendar = DateInfo.Calendar;
				_maxDay = 1;
				int initYear = DateInfo.Year;
				for (int year = initYear; year - initYear < 4; year++)
				{
					int maxDay;
					if (!DateInfo.DayBeforeMonth)
					{
						maxDay = calendar.GetDaysInMonth(year, DateInfo.Month, 0);
						if (_maxDay < maxDay)
							_maxDay = maxDay;
					}
					else
					{
						// in australian and english formats day goes before month, so day depends not from current month but from max month of the year
						int monthCount = calendar.GetMonthsInYear(year, 0);
						for (int month = 1; month <= monthCount; month++)
						{
							maxDay = calendar.GetDaysInMonth(year, month, 0);
							if (_maxDay < maxDay)
								_maxDay = maxDay;
						}
					}

					if (DateInfo.YearAtFirst)
						break;
				}
			}

			/// <summary>
			/// Only an edited buffer is written back. It is re-read afterwards because Update may
			/// have restored the previous date.
			/// </summary>
			internal override void Update(bool stopEditMode)
			{
				if (EditMode)
				{
					DateInfo.Day = _day;
					base.Update(stopEditMode);
					_day = DateInfo.Day;
				}
			}

			/// <summary>
			/// Wraps past the current month's length back to 1.
			/// </summary>
			internal override void Inc()
			{
				_day++;
				if (_day > DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month, 0))
					_day = 1;
				EditMode = true;
				DateInfo.Changed = true;
				Update(true);
			}

			/// <summary>
			/// Wraps from 0, or from a value past the month's length, to the last day.
			/// </summary>
			internal override void Dec()
			{
				_day--;
				int maxDay = DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month, 0);
				if (_day == 0 || _day > maxDay)
					_day = maxDay;
				EditMode = true;
				DateInfo.Changed = true;
				Update(true);
			}

			/// <summary>
			/// Digits append to the buffer while they still form a valid day. Otherwise a
			/// day-before-month layout looks for a month of this year that fits, and, unless the
			/// year comes first, up to three later years are tried. Example with the month first in
			/// a 30-day month: _day 3 plus "1" gives 31, which never fits that month, so the digit
			/// restarts the day at 1.
			/// </summary>
			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					// number pressed
					int numb = (int)e.KeyChar - 48;
					int day = _day * 10 + numb;
					Calendar calendar = DateInfo.Calendar;
					int maxDay = calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month, 0);
					bool newValueSet = false;

					if (EditMode)
					{
						// can we add char to current value?
						if (day <= maxDay)
						{
							_day = day;
							newValueSet = true;
						}
						else
						{
							// looking for new year and/or month
							int year = DateInfo.Year;
							if (DateInfo.DayBeforeMonth)
							{
								int monthCount = calendar.GetMonthsInYear(year, 0);
								for (int i = 1; i <= monthCount; i++)
								{
									if (day <= calendar.GetDaysInMonth(year, i, 0))
									{
										DateInfo.Month = i;
										_day = day;
										newValueSet = true;
										break;
									}
								}
							}
							if (!DateInfo.YearAtFirst)
							{
								while (!newValueSet && year - DateInfo.Year < 3)
								{
									year++;
									if (!DateInfo.DayBeforeMonth)
									{
										if (day <= calendar.GetDaysInMonth(year, DateInfo.Month, 0))
										{
											DateInfo.Year = year;
											_day = day;
											newValueSet = true;
										}
									}
									else
									{
										int monthCount = calendar.GetMonthsInYear(year, 0);
										for (int i = 1; i <= monthCount; i++)
										{
											if (day <= calendar.GetDaysInMonth(year, i, 0))
											{
												DateInfo.Month = i;
												DateInfo.Year = year;
												_day = day;
												newValueSet = true;
												break;
											}
										}
									}
								}
							}
						}
					}

					// Otherwise the digit starts a new day. A 0 sets ZeroMode and waits for a
					// second digit.
					if (!newValueSet)
					{
						if (numb > 0 && numb <= maxDay)
							_day = numb;
						else if (numb == 0)
						{
							ZeroMode = true;
							return DateTimeKeyPressResult.Handled;
						}
						else
							return DateTimeKeyPressResult.Unhandled;
					}

					EditMode = true;
					// Advances after a digit that follows a zero, or once another digit could not
					// fit. With _maxDay 31: "4" gives 40 > 31 and advances; "3" stays; "3" then
					// "1" gives 310 > 31 and advances; "0" then "5" gives 5 and advances.
					if (ZeroMode || _day * 10 > _maxDay)
					{
						ZeroMode = false;
						return DateTimeKeyPressResult.NextField;
					}
				}
				else if (e.KeyChar == '\b' && EditMode)
				{
					// delete char
					if (ZeroMode)
					{
						ZeroMode = false;
						EditMode = false;
						return DateTimeKeyPressResult.Handled;
					}
					if (_day > 10)
						_day = _day / 10;
					else
					{
						_day = DateInfo.Day;
						EditMode = false;
					}
				}
				else
					return DateTimeKeyPressResult.Unhandled;
				return DateTimeKeyPressResult.Handled;
			}
		}

		/// <summary>
		/// Month as a number or a name. Names can be typed by prefix; the day and year seen on
		/// entry are restored when a later month allows them.
		/// </summary>
		private class MonthField : DateField
		{
			private string _monthStr;
			private string[] _monthNames;
			private int _month;
			private int _dayOnEnter;
			private int _yearOnEnter;

			internal MonthField(bool numeric, bool leadingZero, bool abbreviated)
			{
				Numeric = numeric;
				LeadingZero = leadingZero;
				Abbreviated = abbreviated;
				IsSelectable = true;
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				if (!Selected)
					_month = DateInfo.Month;
				// A leading zero is added only to numeric months outside edit mode.
				if (!EditMode && Numeric && LeadingZero && _month < 10)
					sb.Append('0');
				if (Numeric)
					sb.Append(_month);
				else
					sb.Append(Abbreviated ? DateInfo.DTFormat.GetAbbreviatedMonthName(_month) : DateInfo.DTFormat.GetMonthName(_month));
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_month = DateInfo.Month;
				_dayOnEnter = DateInfo.Day;
				_yearOnEnter = DateInfo.Year;
				TextMode = false;
				if (!Numeric)
				{
					// prepare date format array for text input
					_monthNames = Abbreviated ? DateInfo.DTFormat.AbbreviatedMonthNames : DateInfo.DTFormat.MonthNames;
					TextInfo textInfo = DateInfo.TextInfo;
					for (int i = 0; i < _monthNames.Length; i++)
						_monthNames[i] = textInfo.ToUpper(_monthNames[i]);
				}
			}

			/// <summary>
			/// Writes the month and the year seen on entry. When the current day is too large for
			/// the month, a day-before-month layout (not year-first) searches up to three later
			/// years where it fits, such as 29 in the second month; otherwise the day is clamped.
			/// When the day fits, the day seen on entry comes back: from day 31, going to a 30-day
			/// month gives 30, and the next 31-day month gives 31 again.
			/// </summary>
			internal override void Update(bool stopEditMode)
			{
				if (EditMode)
				{
					DateInfo.Month = _month;
					DateInfo.Year = _yearOnEnter;
					int daysInMonth = DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, _month, 0);

					if (DateInfo.Day > daysInMonth)
					{
						bool dayAdjusted = false;

						// looking for a following year where the day fits the month
						if (DateInfo.DayBeforeMonth && !DateInfo.YearAtFirst)
						{
							for (int y = DateInfo.Year + 1; y - DateInfo.Year < 4; y++)
							{
								daysInMonth = DateInfo.Calendar.GetDaysInMonth(y, _month, 0);
								if (DateInfo.Day <= daysInMonth)
								{
									DateInfo.Year = y;
									dayAdjusted = true;
									break;
								}
							}
						}
						if (!dayAdjusted)
							DateInfo.Day = daysInMonth;
					}
					else if (_dayOnEnter <= daysInMonth)
						DateInfo.Day = _dayOnEnter;

					base.Update(stopEditMode);
					_month = DateInfo.Month;
					TextMode = false;
				}
			}

			/// <summary>
			/// Steps wrap within the number of months in the current year.
			/// </summary>
			internal override void Inc()
			{
				_month++;
				if (_month > DateInfo.Calendar.GetMonthsInYear(DateInfo.Year, 0))
					_month = 1;
				EditMode = true;
				DateInfo.Changed = true;
				Update(true);
			}

			internal override void Dec()
			{
				_month--;
				if (_month == 0)
					_month = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year, 0);
				EditMode = true;
				DateInfo.Changed = true;
				Update(true);
			}

			/// <summary>
			/// Digits work like the day field. With twelve months, 2 to 9 advance at once, and 1
			/// waits: "1" then "2" gives 12 and advances, while "1" then "5" gives 5 and advances.
			/// </summary>
			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					// number pressed
					TextMode = false;
					int numb = (int)e.KeyChar - 48;
					int month = _month * 10 + numb;
					int monthCount = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year, 0);
					if (EditMode && month <= monthCount)
						_month = month;
					else if (numb >= 1 && numb <= monthCount)
						_month = numb;
					else if (numb == 0)
					{
						ZeroMode = true;
						return DateTimeKeyPressResult.Handled;
					}
					else
						return DateTimeKeyPressResult.Unhandled;

					EditMode = true;
					if (ZeroMode || _month * 10 > monthCount)
					{
						ZeroMode = false;
						return DateTimeKeyPressResult.NextField;
					}
				}
				else if (!Numeric && Char.IsLetter(e.KeyChar))
				{
					// text pressed
					if (!TextMode)
					{
						TextMode = true;
						_monthStr = "";
					}
					// Letters build a prefix. One match selects that month and advances. Several
					// matches keep collecting, for example "J", then "JU", then "JUN" with English
					// names. No match resets the prefix so the next letter starts over.
					_monthStr += DateInfo.TextInfo.ToUpper(e.KeyChar).ToString();

					// search ambiguity
					int monthCount = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year, 0);
					int foundMonth = 0;
					for (int i = 0; i < monthCount; i++)
					{
						if (_monthNames[i].StartsWith(_monthStr))
						{
							if (foundMonth == 0)
								foundMonth = i + 1;
							else
							{
								foundMonth = -1;
								break;
							}
						}
					}
					
					if (foundMonth > 0)
					{
						_month = foundMonth;
						TextMode = false;
						EditMode = true;
						return DateTimeKeyPressResult.NextField;
					}
					else
					{
						// not found
						if (foundMonth == 0)
							TextMode = false;
						return DateTimeKeyPressResult.Handled;
					}
				}
				else if (e.KeyChar == '\b')
				{
					// is text mode
					if (TextMode)
						TextMode = false;
					else if (EditMode)
					{
						// delete char
						if (ZeroMode)
						{
							ZeroMode = false;
							EditMode = false;
							return DateTimeKeyPressResult.Handled;
						}
						if (_month > 10)
							_month = _month / 10;
						else
						{
							_month = DateInfo.Month;
							EditMode = false;
						}
					}
					else
						return DateTimeKeyPressResult.Unhandled;
				}
				else
					return DateTimeKeyPressResult.Unhandled;

				return DateTimeKeyPressResult.Handled;
			}
		}

		/// <summary>
		/// _yearStr is both the display text and the buffer for typed digits.
		/// </summary>
		private class YearField : DateField
		{
			private int _dayOnEnter;
			private int _monthOnEnter;
			private string _yearStr;

			internal YearField(bool fourDigits, bool leadingZero)
			{
				FourDigits = fourDigits;
				LeadingZero = leadingZero;
				IsSelectable = true;
			}

			/// <summary>
			/// Four-digit fields use the full year padded to four digits; other fields use the year
			/// modulo 100, padded to two digits when LeadingZero is set.
			/// </summary>
			private void UpdateString()
			{
				if (FourDigits)
					_yearStr = DateInfo.Year.ToString("d4", CultureInfo.InvariantCulture);
				else if (LeadingZero)
					_yearStr = (DateInfo.Year % 100).ToString("d2", CultureInfo.InvariantCulture);
				else
					_yearStr = (DateInfo.Year % 100).ToString(CultureInfo.InvariantCulture);
			}

			/// <summary>
			/// Parses the typed digits. In a non-four-digit field, or for values under 300,
			/// negative values and three-digit input are rejected, leaving the year unchanged.
			/// Shorter input is expanded by the calendar's ToFourDigitYear, with 2000 if that
			/// throws. Example: "199" typed in a four-digit field is ignored, while "0199" sets
			/// 199.
			/// </summary>
			private void UpdateYear()
			{
				if (EditMode)
				{
					int year = Int32.Parse(_yearStr, CultureInfo.InvariantCulture);
					int len = _yearStr.Length;
					if (!FourDigits || year < 300)
					{
						// constrain value between 0 and 99
						if (year < 0 || (year > 99 && len < 4))
							return;

						if (len < 4)
						{
							// use TwoDigitYearMax if fourDigits is not requested
							try
							{
								year = DateInfo.Calendar.ToFourDigitYear(year);
							}
							catch
							{
								year = 2000;
							}
						}
					}

					if (year > 0)
						DateInfo.Year = year;
				}
			}

			/// <summary>
			/// Clamps month and day to the new year's calendar, restoring the month and day seen on
			/// entry when they fit. Calendar argument errors leave the parts as they are.
			/// </summary>
			private void AdjustMonthDay()
			{
				try
				{
					int monthCount = DateInfo.Calendar.GetMonthsInYear(DateInfo.Year, 0);
					if (DateInfo.Month > monthCount)
						DateInfo.Month = monthCount;
					else if (_monthOnEnter <= monthCount)
						DateInfo.Month = _monthOnEnter;

					int daysInMonth = DateInfo.Calendar.GetDaysInMonth(DateInfo.Year, DateInfo.Month, 0);
					if (DateInfo.Day > daysInMonth)
						DateInfo.Day = daysInMonth;
					else if (_dayOnEnter <= daysInMonth)
						DateInfo.Day = _dayOnEnter;
				}
				catch (ArgumentException)
				{
				}
			}

			internal override void GetText(StringBuilder sb)
			{
				Start = sb.Length;
				// While selected, the typed digits are shown instead of the stored year.
				if (!Selected)
					UpdateString();
				sb.Append(_yearStr);
				Length = sb.Length - Start;
			}

			internal override void Enter()
			{
				base.Enter();
				_dayOnEnter = DateInfo.Day;
				_monthOnEnter = DateInfo.Month;
				UpdateString();
			}

			/// <summary>
			/// Applies the typed year and fixes month and day before rebuilding the date; the
			/// display string is refreshed once editing stops.
			/// </summary>
			internal override void Update(bool stopEditMode)
			{
				if (EditMode)
				{
					UpdateYear();
					AdjustMonthDay();
					base.Update(stopEditMode);
					if (stopEditMode)
						UpdateString();
				}
			}

			/// <summary>
			/// Typed digits are applied first so the step starts from them. The year rises only
			/// below 9998 and falls only above 2, and the date is rebuilt even outside edit mode.
			/// </summary>
			internal override void Inc()
			{
				UpdateYear();
				if (DateInfo.Year < 9998)
				{
					DateInfo.Year++;
					DateInfo.Changed = true;
				}
				AdjustMonthDay();
				base.Update(true);
				UpdateString();
			}

			internal override void Dec()
			{
				UpdateYear();
				if (DateInfo.Year > 2)
				{
					DateInfo.Year--;
					DateInfo.Changed = true;
				}
				AdjustMonthDay();
				base.Update(true);
				UpdateString();
			}

			internal override DateTimeKeyPressResult OnKeyPress(KeyPressEventArgs e)
			{
				// Digits append until the field width is full (4, or 2), and a digit typed when
				// the field is full or not editing starts over. A full field advances; leaving it
				// commits through Update and UpdateYear.
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					// number pressed
					if (EditMode && ((FourDigits && _yearStr.Length < 4) || (!FourDigits && _yearStr.Length < 2)))
						_yearStr += e.KeyChar.ToString();
					else
						_yearStr = e.KeyChar.ToString(CultureInfo.InvariantCulture);
					
					EditMode = true;
					if ((FourDigits && _yearStr.Length == 4) || (!FourDigits && _yearStr.Length == 2))
						return DateTimeKeyPressResult.NextField;
				}
				else if (e.KeyChar == '\b' && EditMode)
				{
					// delete char
					if (_yearStr.Length > 1)
						_yearStr = _yearStr.Substring(0, _yearStr.Length - 1);
					else
					{
						EditMode = false;
						UpdateString();
					}
				}
				else
					return DateTimeKeyPressResult.Unhandled;
				return DateTimeKeyPressResult.Handled;
			}
		}
	}
}
