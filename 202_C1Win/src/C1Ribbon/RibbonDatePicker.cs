using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Xml;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// A <see cref="RibbonDatePicker"/> represents a user interface element that contains a value that can be changed. 
	/// It is a <see cref="RibbonDropDownBase"/> that holds a date value.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class RibbonDatePicker : RibbonDropDownBase
	{
		#region ** Constructor

		public RibbonDatePicker()
		{
		}

		#endregion

		#region ** Creations

		internal override void CreateElement()
		{
			_xElement = new XRibbonDatePicker(this);
		}

		internal override void CreateSharedItem()
		{
			// Settings and event handlers live on the shared item, so it is built around the
			// element created in CreateElement.
			_sharedItem = new SharedDatePicker(this.XRibbonDatePicker);
		}

		internal override void CreateCollections()
		{
		}

		#endregion

		#region ** overrides

		internal override void ClearCollections()
		{
		}

		internal override void ClearCollectionsOnDesignSurface(IRibbonClientDesigner cd)
		{
		}

		internal override void CopyItemsFrom(RibbonItem sourceItem)
		{
		}

		internal override void InitializeNew(RibbonItemCollection collection)
		{
			// A new item takes its label from the localized resource string for this item type.
			this.Label = Strings.MiscStrings.DatePicker;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.DatePicker;
		}


		internal override RibbonItemCollectionBase GetItems(ItemListType listType)
		{
			// A date picker holds no child items, so item lists, elements and editor types are all
			// empty or null.
			return null;
		}


		internal override ElementList GetElements(ItemListType listType)
		{
			return RibbonUtil.EmptyElementList;
		}


		internal override Type[] GetEditorNewItemTypes(ItemListType listType)
		{
			return null;
		}

		internal override bool IsValidItem(IRibbonItem item, ItemListType listType)
		{
			// No child item is ever accepted.
			return false;
		}


		internal override string GetTextLabel()
		{
			return this.Label;
		}

		#endregion

		#region ** persistence

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadCommonProperties(node);

			// An absent or empty "value" attribute means the date is null, matching Save, which
			// writes the attribute only when a value is set.
			string str = XmlUtil.Read(node, "value", string.Empty);
			if (str.Length > 0)
			{
				// Parsing with the invariant culture pairs with the invariant-culture ToString in
				// Save, so the XML reads back the same on any machine locale. A malformed
				// attribute throws FormatException here.
				this.Value = DateTime.Parse(str, CultureInfo.InvariantCulture);
			}
			else
			{
				ResetValue();
			}

			this.Label = XmlUtil.Read(node, "label", string.Empty);
			// Each default passed to Read matches the default passed to Write in Save, since
			// attributes equal to their default are left out of the XML.
			this.LabelWidth = XmlUtil.Read(node, "labelWidth", -1);
			this.KeyTip = XmlUtil.Read(node, "keyTip", string.Empty);
			this.CueBanner = XmlUtil.Read(node, "cueBanner", string.Empty);
			this.GapBeforeTextArea = XmlUtil.Read(node, "gapBeforeTextArea", 0);
			// The fallback width is 80, the same value Save omits, although the designer
			// DefaultValue on TextAreaWidth says 70; both places must change together.
			this.TextAreaWidth = XmlUtil.Read(node, "textAreaWidth", 80);
			this.ReadOnly = XmlUtil.Read(node, "readOnly", false);

			str = XmlUtil.Read(node, "textAlign", string.Empty);
			if (str.Length > 0)
			{
				// Enum.Parse is case-sensitive and throws on a name that is not a
				// HorizontalAlignment member.
				this.TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), str);
			}
			else
			{
				// Settings are assigned even when attributes are absent, so loading into an item
				// that was already used still restores every default.
				this.TextAlign = HorizontalAlignment.Left;
			}

			str = XmlUtil.Read(node, "dropDownAlign", string.Empty);
			if (str.Length > 0)
			{
				this.DropDownAlign = (DropDownAlignment)Enum.Parse(typeof(DropDownAlignment), str);
			}
			else
			{
				this.DropDownAlign = DropDownAlignment.Default;
			}

			this.Format = XmlUtil.Read(node, "format", string.Empty);
			this.ShowToday = XmlUtil.Read(node, "showToday", true);

			// Image settings are read last, after the common and date-specific settings.
			LoadImageProperties(node);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("datePicker");
			SaveCommonProperties(writer);

			// A null date writes no "value" attribute; Load treats the missing attribute as null.
			if (this.ShouldSerializeValue())
			{
				writer.WriteAttributeString("value", this.Value.ToString(CultureInfo.InvariantCulture));
			}

			XmlUtil.Write(writer, "label", this.Label, string.Empty);
			XmlUtil.Write(writer, "labelWidth", this.LabelWidth, -1);
			XmlUtil.Write(writer, "keyTip", this.KeyTip, string.Empty);
			XmlUtil.Write(writer, "cueBanner", this.CueBanner, string.Empty);
			XmlUtil.Write(writer, "gapBeforeTextArea", this.GapBeforeTextArea, 0);
			XmlUtil.Write(writer, "textAreaWidth", this.TextAreaWidth, 80);
			XmlUtil.Write(writer, "readOnly", this.ReadOnly, false);

			// Alignments are written by enum name and only when not the default, which Load
			// reverses with Enum.Parse.
			if (this.TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
			{
				writer.WriteAttributeString("textAlign", this.TextAlign.ToString());
			}

			if (this.DropDownAlign != DropDownAlignment.Default)
			{
				writer.WriteAttributeString("dropDownAlign", this.DropDownAlign.ToString());
			}

			XmlUtil.Write(writer, "format", this.Format, string.Empty);
			XmlUtil.Write(writer, "showToday", this.ShowToday, true);
			SaveImageProperties(writer);

			writer.WriteEndElement();
		}

		#endregion

		#region ** Properties

		/// <summary>
		/// Gets or sets a value indicating whether the item can be added to the Quick
		/// Access Toolbar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override bool CanBeAddedToQat
		{
			get
			{
				return base.CanBeAddedToQat;
			}
			set
			{
				base.CanBeAddedToQat = value;
			}
		}

		#region Appearance

		/// <summary>
		/// Gets or sets the label used to identify this <see cref="RibbonDatePicker"/>.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		[C1Category("Appearance")]
		[C1Description("RibbonDatePicker.Label", "Gets or sets the label used to identify this RibbonDatePicker.")]
		public string Label
		{
			get { return SharedDatePicker.Label; }
			set { SharedDatePicker.Label = value; }
		}

		/// <summary>
		/// Gets or sets the width of the text label. Set to -1 to let the label calculate width automatically.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(-1)]
		[C1Category("Appearance")]
		[C1Description("RibbonDatePicker.LabelWidth", "The width of the text label. Set to -1 to let the label calculate width automatically.")]
		public int LabelWidth
		{
			get { return SharedDatePicker.LabelWidth; }
			set { SharedDatePicker.LabelWidth = value; }
		}

		/// <summary>
		/// Gets or sets the KeyTip providing keyboard access to a <see cref="RibbonDatePicker"/>.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		[C1Category("Behavior")]
		[C1Description("RibbonDatePicker.KeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonDatePicker.")]
		public string KeyTip
		{
			get { return this.SharedDatePicker.KeyTip; }
			set { this.SharedDatePicker.KeyTip = value; }
		}

		/// <summary>
		/// Gets or sets the gap between the label and text area when this <see cref="RibbonDatePicker"/> appears on a <see cref="RibbonGroup"/>.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(0)]
		[C1Category("Appearance")]
		[C1Description("RibbonDatePicker.GapBeforeTextArea", "Gets or sets the gap between the label and text area when this RibbonDatePicker appears on a RibbonGroup.")]
		public int GapBeforeTextArea
		{
			get { return SharedDatePicker.GapBeforeTextArea; }
			set { SharedDatePicker.GapBeforeTextArea = value; }
		}

		#region Text properties

		/// <summary>
		/// Gets or sets the text content of the <see cref="RibbonDatePicker"/>.
		/// </summary>
		/// <remarks>
		/// This property is hidden from the Properties window.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
		[Localizable(false)]
		public string Text
		{
			get
			{
				return XRibbonDatePicker.Text;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				// Comparing against the current text first keeps an unchanged assignment from
				// parsing again or resetting a valid value.
				if (this.Text != value)
				{
					// An empty, null or unparsable string clears the value instead of throwing; a
					// parsed string goes through Value, so the time part is dropped and
					// ValueChanged is raised.
					DateTime result;
					// Parsing uses DateFormat, which is built from Format and can be altered by
					// PrepareDateFormat handlers, so accepted input follows the display format
					// rather than the current culture alone. NoCurrentDateDefault leaves missing
					// date parts at their minimum instead of filling in today's date.
					if (value.Length > 0 && DateTime.TryParse(value, DateFormat, DateTimeStyles.NoCurrentDateDefault, out result))
					{
						this.Value = result;
					}
					else
					{
						this.ValueIsNull = true;
					}
				}
			}
		}

		/// <summary>
		/// Called with the element whose text changed; the shared text is updated before
		/// TextChanged is raised so handlers read the new text.
		/// </summary>
		internal void SetTextInner(XRibbonDatePicker xPicker)
		{			
			SharedDatePicker.SetInnerText(xPicker);
			RaiseTextChanged();
		}

		#endregion Text properties

		/// <summary>
		/// Gets or sets the width of <see cref="RibbonDatePicker"/>'s text area.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(70)]
		[C1Category("Appearance")]
		[C1Description("RibbonDatePicker.TextAreaWidth", "Gets or sets the width of RibbonDatePicker's text area.")]
		public int TextAreaWidth
		{
			get { return SharedDatePicker.TextAreaWidth; }
			set { SharedDatePicker.TextAreaWidth = value; }
		}

		/// <summary>
		/// Textual cue, or tip, to prompt the user for information.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		[C1Category("Appearance")]
		[C1Description("RibbonDatePicker.CueBanner", "Textual cue, or tip, to prompt the user for information.")]
		public string CueBanner
		{
			get { return SharedDatePicker.CueBanner; }
			set { SharedDatePicker.CueBanner = value; }
		}

		/// <summary>
		/// Gets or sets how text is aligned in the <see cref="RibbonDatePicker"/>.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(HorizontalAlignment.Left)]
		[C1Category("Appearance")]
		[C1Description("RibbonDatePicker.TextAlign", "Gets or sets how text is aligned in the RibbonDatePicker.")]
		public HorizontalAlignment TextAlign
		{
			get { return this.SharedDatePicker.TextAlign; }
			set { this.SharedDatePicker.TextAlign = value; }
		}

		#region DropDownAlign

		/// <summary>
		/// Gets or sets alignment of the drop-down portion relative to the item.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(DropDownAlignment.Default)]
		[C1Category("Appearance")]
		[C1Description("RibbonDropDownBase.DropDownAlign", "Alignment of the drop-down portion relative to this component.")]
		public DropDownAlignment DropDownAlign
		{
			get { return this.SharedDatePicker.DropDownAlign; }
			set { this.SharedDatePicker.DropDownAlign = value; }
		}

		#endregion DropDownAlign

		#endregion

		#region Data

		/// <summary>
		/// Gets or sets the date value assigned to the component.
		/// </summary>
		[Bindable(true)]
		[C1Category("Data")]
		[C1Description("RibbonDatePicker.Value", "The date value assigned to the component.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public DateTime Value
		{
			get { return this.SharedDatePicker.Value; }
			set
			{
				// Only the date part is kept, so 2024-03-05 14:30 is stored as 2024-03-05 00:00;
				// setting a value on the same day with a different time counts as no change.
				DateTime date = value.Date;

				// A null value always takes a real date, even when the stored date matches, so
				// assigning while ValueIsNull is true clears the null state.
				if (this.SharedDatePicker.ValueIsNull || this.SharedDatePicker.Value != date)
				{
					SetValueInner(false, date);
				}
				else if (this.SharedDatePicker.ResetValue() == true)
				{
					RaiseChangeCanceled();
				}
			}
		}

		/// <summary>
		/// Single point where the stored value is set or cleared; ValueChanged is raised on both
		/// paths, whether or not the stored state actually differs.
		/// </summary>
		internal void SetValueInner(bool isNull, DateTime value)
		{
			if (isNull)
			{
				this.SharedDatePicker.ValueIsNull = true;
			}
			else
			{
				this.SharedDatePicker.Value = value;
			}

			RaiseValueChanged();
		}

		/// <summary>
		/// Indicates whether the property will be serialized.
		/// </summary>
		/// <remarks>
		/// This method is called by design-time serialization. It should not be
		/// used by developer code.
		/// </remarks>
		protected bool ShouldSerializeValue()
		{
			// The date is persisted only when not null, so a null date keeps no stale value in
			// designer code or XML.
			return !this.ValueIsNull;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		protected void ResetValue()
		{
			// Resetting means clearing to null rather than to a particular date; this raises no
			// ValueChanged.
			this.ValueIsNull = true;
		}

		/// <summary>
		/// Indicates whether the selected date is null.
		/// </summary>
		[C1Category("Data")]
		[C1Description("RibbonDatePicker.ValueIsNull", "Indicates whether the selected date is null.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		public bool ValueIsNull
		{
			get { return this.SharedDatePicker.ValueIsNull; }
			set { this.SharedDatePicker.ValueIsNull = value; }
		}

		/// <summary>
		/// Gets the underlying <see cref="DateTimeFormatInfo"/> of the <see cref="RibbonDatePicker.TextBox"/>.
		/// </summary>
		/// <remarks>
		/// The DateFormat is generated using the <see cref="RibbonDatePicker.Format"/>, but can be changed 
		/// using the <see cref="RibbonDatePicker.PrepareDateFormat"/> event.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTimeFormatInfo DateFormat
		{
			get { return XRibbonDatePicker.DateFormat; }
		}

		#endregion

		#region Format

		/// <summary>
		/// Gets or sets the custom date format string. 
		/// </summary>
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		[C1Category("Format")]
		[C1Description("RibbonDatePicker.Format", "The custom date format string.")]
		public string Format
		{
			get { return this.SharedDatePicker.Format; }
			set
			{
				// Null is stored as the empty string, which means the short date format, so Format
				// never returns null.
				if (value == null)
				{
					value = string.Empty;
				}

				// FormatChanged fires only when the string actually changes.
				if (this.Format != value)
				{
					this.SharedDatePicker.Format = value;

					RaiseFormatChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the standard date format. 
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Category("Format")]
		[C1Description("RibbonDatePicker.StandardFormat", "Sets the standard date format.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonDateFormat StandardFormat
		{
			get
			{
				string format = this.Format;

				// An empty format and "d" both map to ShortDate; the setter writes the empty
				// string for ShortDate, so "d" only appears if Format was set to it directly.
				if (format.Length == 0 || format == "d")
				{
					return RibbonDateFormat.ShortDate;
				}

				if (format == "D")
				{
					return RibbonDateFormat.LongDate;
				}

				// Either case of the .NET standard month/day and year/month specifiers is
				// recognized; the setter always writes the lowercase one.
				if (format == "m" || format == "M")
				{
					return RibbonDateFormat.MonthDay;
				}

				if (format == "y" || format == "Y")
				{
					return RibbonDateFormat.YearMonth;
				}

				// Any other string, including composite patterns such as "dd.MM.yyyy", reports
				// Custom.
				return RibbonDateFormat.Custom;
			}
			set
			{
				// Choosing Custom never changes Format; a custom pattern has to be set through
				// Format itself. The early equality check keeps "d" from being rewritten as empty.
				if (value != this.StandardFormat)
				{
					switch (value)
					{
						case RibbonDateFormat.Custom: return;
						case RibbonDateFormat.ShortDate: this.Format = string.Empty; return;
						case RibbonDateFormat.LongDate: this.Format = "D"; return;
						case RibbonDateFormat.MonthDay: this.Format = "m"; return;
						case RibbonDateFormat.YearMonth: this.Format = "y"; return;
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the StandardFormat property will be serialized.
		/// </summary>
		/// <remarks>
		/// This method is called by design-time serialization. It should not be
		/// used by developer code.
		/// </remarks>
		protected bool ShouldSerializeStandardFormat()
		{
			// StandardFormat is derived from Format, so only Format is serialized to avoid writing
			// the same setting twice.
			return false;
		}

		/// <summary>
		/// Indicates whether the today date is displayed at the bottom of the Calendar.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Appearance")]
		[C1Description("RibbonDatePicker.ShowToday", "Indicates whether the today date is displayed at the bottom of the Calendar.")]
		public bool ShowToday
		{
			get { return this.SharedDatePicker.ShowToday; }
			set { this.SharedDatePicker.ShowToday = value; }
		}

		#endregion

		#region Behavior

		/// <summary>
		/// Indicates whether the contents of the <see cref="RibbonDatePicker"/> can be changed.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("RibbonDatePicker.ReadOnly", "Indicates whether the contents of the component can be changed.")]
		public bool ReadOnly
		{
			get { return this.SharedDatePicker.ReadOnly; }
			set { this.SharedDatePicker.ReadOnly = value; }
		}

		/// <summary>
		/// Gets or sets the shortcut menu associated with the <see cref="RibbonDatePicker.TextBox"/>.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextMenuStrip ContextMenuStrip
		{
			get { return this.SharedDatePicker.ContextMenuStrip; }
			set { this.SharedDatePicker.ContextMenuStrip = value; }
		}

		/// <summary>
		/// Gets the <see cref="TextBox"/> used to display the selected text.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public TextBox TextBox
		{
			get { return XRibbonDatePicker.TextBox; }
		}

		#endregion

		#region RibbonItemHolder override

		/// <summary>
		/// This property is not applicable and is hidden from the properties window.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonItemCollection Items
		{
			// Items is always null, and ShouldSerializeItems returns false, so designer
			// serialization never touches it.
			get { return null; }
		}

		/// <summary>
		/// Indicates whether the property will be serialized.
		/// </summary>
		protected override bool ShouldSerializeItems()
		{
			return false;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image LargeImage
		{
			get
			{
				// Large images do not apply to this item; getters return fixed values and setters
				// ignore assignments, so these never reach the designer or XML.
				return null;
			}
			set
			{
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int LargeImageIndex
		{
			get
			{
				return -1;
			}
			set
			{
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string LargeImageKey
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextImageRelation TextImageRelation
		{
			get
			{
				return TextImageRelation.Automatic;
			}
			set
			{
			}
		}

		#endregion

		#endregion

		#region Focus

		/// <summary>
		/// Occurs when the <see cref="RibbonDatePicker"/> receives focus.
		/// </summary>
		[C1Category("Focus")]
		[C1Description("RibbonDatePicker.GotFocus", "Occurs when the RibbonDatePicker receives focus.")]
		public event EventHandler GotFocus
		{
			add 
			{
				this.SharedDatePicker.GotFocus += value;
			}
			remove 
			{
				// Removing a handler tolerates a missing shared item, while adding assumes it
				// exists; every event below follows the same rule.
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.GotFocus -= value;
			}
		}

		/// <summary>
		/// Override this method to perform additional tasks when the <see cref="RibbonDatePicker.GotFocus"/> 
		/// event is raised.
		/// </summary>
		protected virtual void OnGotFocus(EventArgs e)
		{
			// Handlers are stored on the shared item, so they are fetched from it and invoked with
			// this item as the sender rather than the shared item.
			EventHandler eh = SharedDatePicker.GetGotFocusHandler();
			if (eh != null) eh(this, e);
		}

		internal void RaiseGotFocus()
		{
			// No event is raised once the item is disposed. Direct handlers run before the
			// ribbon-wide event; both rely on this order.
			if (!this.IsDisposed)
			{
				OnGotFocus(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.GotFocus);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="RibbonDatePicker"/> loses focus.
		/// </summary>
		[C1Category("Focus")]
		[C1Description("RibbonDatePicker.LostFocus", "Occurs when the RibbonDatePicker loses focus.")]
		public event EventHandler LostFocus
		{
			add 
			{
				this.SharedDatePicker.LostFocus += value;
			}
			remove 
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.LostFocus -= value;
			}
		}

		/// <summary>
		/// Override this method to perform additional tasks when the <see cref="RibbonDatePicker.LostFocus"/> 
		/// event is raised.
		/// </summary>
		protected virtual void OnLostFocus(EventArgs e)
		{
			EventHandler eh = SharedDatePicker.GetLostFocusHandler();
			if (eh != null) eh(this, e);
		}

		internal void RaiseLostFocus()
		{
			if (!this.IsDisposed)
			{
				OnLostFocus(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.LostFocus);
			}
		}

		#endregion

		#region Key events

		/// <summary>
		/// Occurs when a key is first pressed.
		/// </summary>
		[C1Category("Key")]
		[C1Description("RibbonDatePicker.KeyDown", "Occurs when a key is first pressed.")]
		public event KeyEventHandler KeyDown
		{
			add 
			{
				this.SharedDatePicker.KeyDown += value;
			}
			remove 
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.KeyDown -= value;
			}
		}

		/// <summary>
		/// Override this method to perform additional tasks when the <see cref="RibbonDatePicker.KeyDown"/> 
		/// event is raised.
		/// </summary>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			KeyEventHandler eh = SharedDatePicker.GetKeyDownHandler();
			if (eh != null) eh(this, e);
		}

		internal void RaiseKeyDown(KeyEventArgs e)
		{
			// Key events go only to direct handlers; no ribbon event is raised for them.
			if (!this.IsDisposed)
			{
				OnKeyDown(e);
			}
		}

		/// <summary>
		/// Occurs when the user presses and releases a key.
		/// </summary>
		[C1Category("Key")]
		[C1Description("RibbonDatePicker.KeyPress", "Occurs when the user presses and releases a key.")]
		public event KeyPressEventHandler KeyPress
		{
			add 
			{
				this.SharedDatePicker.KeyPress += value;
			}
			remove 
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.KeyPress -= value;
			}
		}

		/// <summary>
		/// Override this method to perform additional tasks when the <see cref="RibbonDatePicker.KeyPress"/> 
		/// event is raised.
		/// </summary>
		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			KeyPressEventHandler eh = SharedDatePicker.GetKeyPressHandler();
			if (eh != null) eh(this, e);
		}

		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			if (!this.IsDisposed)
			{
				OnKeyPress(e);
			}
		}

		/// <summary>
		/// Occurs when a key is released.
		/// </summary>
		[C1Category("Key")]
		[C1Description("RibbonDatePicker.KeyUp", "Occurs when a key is released.")]
		public event KeyEventHandler KeyUp
		{
			add 
			{
				this.SharedDatePicker.KeyUp += value;
			}
			remove 
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.KeyUp -= value;
			}
		}

		/// <summary>
		/// Override this method to perform additional tasks when the <see cref="RibbonDatePicker.KeyUp"/> 
		/// event is raised.
		/// </summary>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			KeyEventHandler eh = SharedDatePicker.GetKeyUpHandler();
			if (eh != null) eh(this, e);
		}

		internal void RaiseKeyUp(KeyEventArgs e)
		{
			if (!this.IsDisposed)
			{
				OnKeyUp(e);
			}
		}

		#endregion

		#region Text changed event

		/// <summary>
		/// Event raised when the text is changed.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("RibbonDatePicker.TextChanged", "Event raised when the text is changed.")]
		public event EventHandler TextChanged
		{
			add
			{
				this.SharedDatePicker.TextChanged += value;
			}
			remove
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.TextChanged -= value;
			}
		}

		/// <summary>
		/// Override this method to perform additional tasks when the <see cref="RibbonDatePicker.TextChanged"/> 
		/// event is raised.
		/// </summary>
		protected virtual void OnTextChanged(EventArgs e)
		{
			EventHandler eh = SharedDatePicker.GetTextChangedHandler();
			if (eh != null) eh(this, e);
		}

		internal void RaiseTextChanged()
		{
			if (!this.IsDisposed)
			{
				OnTextChanged(EventArgs.Empty);

				RaiseRibbonEvent(RibbonEventType.TextChanged);
			}
		}

		#endregion

		#region Change Commited / Canceled

		/// <summary>
		/// Occurs when the user commits changes to the <see cref="RibbonDatePicker"/>.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonDatePicker.ChangeCommitted", "Occurs when the user commits changes to the RibbonDatePicker.")]
		public event EventHandler ChangeCommitted
		{
			add 
			{
				this.SharedDatePicker.ChangeCommitted += value;
			}
			remove 
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.ChangeCommitted -= value;
			}
		}

		/// <summary>
		/// Override this method to perform additional tasks when the <see cref="RibbonDatePicker.ChangeCommitted"/> 
		/// event is raised.
		/// </summary>
		protected virtual void OnChangeCommitted(EventArgs e)
		{
			EventHandler eh = SharedDatePicker.GetChangeCommittedHandler();
			if (eh != null) eh(this, e);
		}

		internal void RaiseChangeCommitted()
		{
			if (!this.IsDisposed)
			{
				OnChangeCommitted(EventArgs.Empty);

				RaiseRibbonEvent(RibbonEventType.ChangeCommitted);
			}
		}

		/// <summary>
		/// Occurs when the user cancels changes to the <see cref="RibbonDatePicker"/>.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonDatePicker.ChangeCanceled", "Occurs when the user cancels changes to the RibbonDatePicker.")]
		public event EventHandler ChangeCanceled
		{
			add 
			{
				this.SharedDatePicker.ChangeCanceled += value;
			}
			remove 
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.ChangeCanceled -= value;
			}
		}

		/// <summary>
		/// Override this method to perform additional tasks when the <see cref="RibbonDatePicker.ChangeCanceled"/> 
		/// event is raised.
		/// </summary>
		protected virtual void OnChangeCanceled(EventArgs e)
		{
			EventHandler eh = SharedDatePicker.GetChangeCanceledHandler();
			if (eh != null) eh(this, e);
		}

		internal void RaiseChangeCanceled()
		{
			if (!this.IsDisposed)
			{
				OnChangeCanceled(EventArgs.Empty);

				RaiseRibbonEvent(RibbonEventType.ChangeCanceled);
			}
		}

		#endregion

		#region Value Changed
		/// <summary>
		/// Fires when the <see cref="Value"/> property changes. 
		/// </summary>
		[C1Category("Action")]
		[C1Description("RibbonDatePicker.ValueChanged", "Fires when the Value property changes.")]
		public event EventHandler ValueChanged
		{
			add 
			{
				this.SharedDatePicker.ValueChanged += value;
			}
			remove 
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.ValueChanged -= value;
			}
		}

		/// <summary>
		/// Triggers the ValueChanged event.
		/// </summary>
		/// <param name="e">Event arguments related to the event.</param>
		protected virtual void OnValueChanged(System.EventArgs e)
		{
			EventHandler eh = SharedDatePicker.GetValueChangedHandler();
			if (eh != null) eh(this, e);
		}

		internal void RaiseValueChanged()
		{
			if (!this.IsDisposed)
			{
				OnValueChanged(EventArgs.Empty);

				RaiseRibbonEvent(RibbonEventType.ValueChanged);
			}
		}

		#endregion Value Changed

		#region Date Format

		/// <summary>
		/// Fires when the <see cref="DateFormat"/> property is recreated.
		/// </summary>
		[C1Category("Format")]
		[C1Description("RibbonDatePicker.PrepareTimeFormat", "Fires when the DateFormat property is recreated.")]
		public event PrepareDateTimeFormatEventHandler PrepareDateFormat
		{
			add
			{
				this.SharedDatePicker.PrepareDateFormat += value;
			}
			remove
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.PrepareDateFormat -= value;
			}
		}

		/// <summary>
		/// Triggers the PrepareDateFormat event.
		/// </summary>
		/// <param name="e">Event arguments related to the event.</param>
		protected virtual void OnPrepareDateFormat(PrepareDateTimeFormatEventArgs e)
		{
			PrepareDateTimeFormatEventHandler eh = this.SharedDatePicker.GetPrepareDateFormatHandler();
			if (eh != null) eh(this, e);
		}


		internal void RaisePrepareDateFormat()
		{
			if (!this.IsDisposed)
			{
				// The args wrap the live DateFormat object, so handler changes to it affect later
				// parsing and display.
				OnPrepareDateFormat(new PrepareDateTimeFormatEventArgs(DateFormat));
			}
		}

		/// <summary>
		/// Fires when the <see cref="Format"/> property changes. 
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("RibbonDatePicker.FormatChanged", "Fires when the Format property changes.")]
		public event EventHandler FormatChanged
		{
			add
			{
				this.SharedDatePicker.FormatChanged += value;
			}
			remove
			{
				if (this.SharedDatePicker != null)
					this.SharedDatePicker.FormatChanged -= value;
			}
		}


		/// <summary>
		/// Triggers the FormatChanged event.
		/// </summary>
		/// <param name="e">Event arguments related to the event.</param>
		protected virtual void OnFormatChanged(EventArgs e)
		{
			EventHandler eh = this.SharedDatePicker.GetFormatChangedHandler();
			if (eh != null) eh(this, e);
		}


		internal void RaiseFormatChanged()
		{
			// FormatChanged is not forwarded as a ribbon event, unlike ValueChanged and
			// TextChanged.
			if (!this.IsDisposed)
			{
				OnFormatChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region ** internals

		internal XRibbonDatePicker XRibbonDatePicker
		{
			get
			{
				// The cast holds because CreateElement always creates an XRibbonDatePicker.
				return (XRibbonDatePicker)_xElement;
			}
		}


		private SharedDatePicker SharedDatePicker
		{
			get
			{
				// The cast holds because CreateSharedItem always creates a SharedDatePicker.
				return (SharedDatePicker)_sharedItem;
			}
		}
		#endregion ** internals
	}
}
