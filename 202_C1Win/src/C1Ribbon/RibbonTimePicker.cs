/*
 * A ribbon item that holds a nullable time of day and shows it in a text area with spin buttons.
 * It creates a visual element (XRibbonTimePicker) and a shared state object (SharedTimePicker)
 * built from that element. Most properties and all event subscriptions are stored on the shared
 * object, while Text, TimeFormat and TextBox are read from the element. The time is kept as a
 * DateTime on a fixed minimum date and exposed as its TimeOfDay, with a separate null flag. Load
 * and Save map the properties to attributes of a "timePicker" XML element, and each Raise method
 * checks for disposal before calling the handlers with this item as sender.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;

using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// A RibbonItem containing a text area and a spin button to set time values.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class RibbonTimePicker : RibbonItem
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of <see cref="RibbonTimePicker"/> class.
		/// </summary>
		public RibbonTimePicker()
		{
		}

		/// <summary>
		/// Builds the visual element. It must run before CreateSharedItem, which builds the shared
		/// item from this element through the XRibbonTimePicker cast helper.
		/// </summary>
		internal override void CreateElement()
		{
			_xElement = new XRibbonTimePicker(this);
		}

		internal override void CreateSharedItem()
		{
			// Relies on _xElement already holding the element created by CreateElement.
			_sharedItem = new SharedTimePicker(XRibbonTimePicker);
		}

		internal override void InitializeNew(RibbonItemCollection collection)
		{
			// A newly created item starts with the localized default label, not with the empty
			// string that Load and Save treat as the default.
			this.Label = Strings.MiscStrings.TimePicker;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.TimePicker;
		}

		/// <summary>
		/// The text label shown for this item is the Label property, not the time text in the text
		/// area.
		/// </summary>
		internal override string GetTextLabel()
		{
			return Label;
		}

		#endregion // Constructors

		#region Serialization

		//-----------------------------------------------------------------------
		// Load/Save
		//-----------------------------------------------------------------------
		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			// Common properties are read first. The rest are read as attributes whose fallback
			// values must match the defaults that Save passes to XmlUtil.Write, so an omitted
			// attribute restores the default.
			LoadCommonProperties(node);

			string str;
			// An empty or missing "value" attribute means no time was stored. Otherwise
			// TimeSpan.Parse reads the TimeSpan.ToString() text that Save wrote; for example
			// "13:45:00" gives 13 hours 45 minutes.
			str = C1.Framework.XmlUtil.Read(node, "value", string.Empty);
			if (str.Length > 0)
			{
				Value = TimeSpan.Parse(str);
			}
			else
			{
				// Without a stored value the item is set to the null state, so a loaded picker
				// does not keep a time it had before loading.
				ResetValue();
			}
			Label = C1.Framework.XmlUtil.Read(node, "label", string.Empty);
			// -1 means the label width is calculated automatically.
			LabelWidth = C1.Framework.XmlUtil.Read(node, "labelWidth", -1);
			KeyTip = C1.Framework.XmlUtil.Read(node, "keyTip", string.Empty);
			CueBanner = C1.Framework.XmlUtil.Read(node, "cueBanner", string.Empty);
			GapBeforeTextArea = C1.Framework.XmlUtil.Read(node, "gapBeforeTextArea", 0);
			TextAreaWidth = C1.Framework.XmlUtil.Read(node, "textAreaWidth", 70);
			ReadOnly = C1.Framework.XmlUtil.Read(node, "readOnly", false);

			// TextAlign is stored as the enum member name. A missing attribute means Left, and
			// Enum.Parse throws on a name that is not a HorizontalAlignment member.
			str = C1.Framework.XmlUtil.Read(node, "textAlign", string.Empty);
			if (str.Length > 0)
			{
				TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), str);
			}
			else
			{
				TextAlign = HorizontalAlignment.Left;
			}

			Format = C1.Framework.XmlUtil.Read(node, "format", string.Empty);
			// These go through the setters, which clamp negative numbers to 0.
			SpinButtonPressDelay = C1.Framework.XmlUtil.Read(node, "spinButtonPressDelay", 500);
			SpinButtonPressInterval = C1.Framework.XmlUtil.Read(node, "spinButtonPressInterval", 150);

			// Image properties are read last, after the picker-specific attributes.
			LoadImageProperties(node);
		}

		internal override void Save(XmlWriter writer)
		{
			// Load reads the same attribute names that this method writes, with the same defaults.
			writer.WriteStartElement("timePicker");

			SaveCommonProperties(writer);

			// A null value writes no "value" attribute, and Load resets an item without that
			// attribute to null, so the null state survives a save and load.
			if (ShouldSerializeValue())
			{
				writer.WriteAttributeString("value", Value.ToString());
			}
			C1.Framework.XmlUtil.Write(writer, "label", Label, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "labelWidth", LabelWidth, -1);
			C1.Framework.XmlUtil.Write(writer, "keyTip", KeyTip, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "cueBanner", CueBanner, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "gapBeforeTextArea", GapBeforeTextArea, 0);
			C1.Framework.XmlUtil.Write(writer, "textAreaWidth", TextAreaWidth, 70);
			C1.Framework.XmlUtil.Write(writer, "readOnly", ReadOnly, false);
			// Written only when it differs from Left, which is the fallback that Load uses.
			if (TextAlign != HorizontalAlignment.Left)
			{
				writer.WriteAttributeString("textAlign", TextAlign.ToString());
			}

			C1.Framework.XmlUtil.Write(writer, "format", Format, string.Empty);
			C1.Framework.XmlUtil.Write(writer, "spinButtonPressDelay", SpinButtonPressDelay, 500);
			C1.Framework.XmlUtil.Write(writer, "spinButtonPressInterval", SpinButtonPressInterval, 150);

			SaveImageProperties(writer);

			writer.WriteEndElement();
		}

		#endregion // Serialization

		#region Properties

		//-----------------------------------------------------------------------
		// Appearance
		//-----------------------------------------------------------------------
		#region CanBeAddedToQat

		/// <summary>
		/// Indicates whether the ribbon item can be added to QAT toolbar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override bool CanBeAddedToQat
		{
			// Forwards to the base property unchanged; the override only adds the EditorBrowsable
			// attribute.
			get { return base.CanBeAddedToQat; }
			set { base.CanBeAddedToQat = value; }
		}
		#endregion // CanBeAddedToQat

		#region Label

		/// <summary>
		/// Gets or sets the label used to identify this RibbonTimePicker.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonTimePicker.Label", "Gets or sets the label used to identify this RibbonTimePicker.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Label
		{
			get
			{
				// The label text is stored on the shared item, like most appearance and behavior
				// properties here.
				return SharedTimePicker.Label;
			}
			set
			{
				SharedTimePicker.Label = value;
			}
		}

		#endregion // Label

		#region LabelWidth

		/// <summary>
		/// The width of the text label. Set to -1 to let the label calculate width automatically.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonTimePicker.LabelWidth", "The width of the text label. Set to -1 to let the label calculate width automatically.")]
		[DefaultValue(-1)]
		[Localizable(true)]
		public int LabelWidth
		{
			get
			{
				// -1 lets the label size itself; the same default is used by Load, Save and the
				// DefaultValue attribute.
				return SharedTimePicker.LabelWidth;
			}
			set
			{
				SharedTimePicker.LabelWidth = value;
			}
		}

		#endregion // LabelWidth

		//-----------------------------------------------------------------------
		// Behavior
		//-----------------------------------------------------------------------
		#region KeyTip

		/// <summary>
		/// Gets or sets the KeyTip providing keyboard access to a RibbonTimePicker.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonTimePicker.KeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonTimePicker.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string KeyTip
		{
			get
			{
				return SharedTimePicker.KeyTip;
			}
			set
			{
				SharedTimePicker.KeyTip = value;
			}
		}

		#endregion // KeyTip

		#region GapBeforeTextArea

		/// <summary>
		/// Gets or sets the gap between the label and text area when this RibbonTimePicker appears on a RibbonGroup.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonTimePicker.GapBeforeTextArea", "Gets or sets the gap between the label and text area when this RibbonTimePicker appears on a RibbonGroup.")]
		[DefaultValue(0)]
		[Localizable(true)]
		public int GapBeforeTextArea
		{
			get
			{
				return SharedTimePicker.GapBeforeTextArea;
			}
			set
			{
				SharedTimePicker.GapBeforeTextArea = value;
			}
		}

		#endregion // GapBeforeTextArea

		#region Text

		/// <summary>
		/// Gets or sets the current text in the text area of this RibbonTimePicker.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
		[Localizable(false)]
		public string Text
		{
			get
			{
				// Returns the text currently held by the visual element. This getter does not
				// format it from Value.
				return XRibbonTimePicker.Text;
			}
			set
			{
				// Null is treated as empty text, and empty text clears the value to null below.
				if (value == null)
				{
					value = string.Empty;
				}

				// Assigning the current text again is a no-op, so no ValueChanged is raised.
				if (Text != value)
				{
					DateTime newValue;
					// The text is parsed with the picker's own TimeFormat and
					// NoCurrentDateDefault, and only the time-of-day part is kept. For example,
					// text that parses as 2:30 PM sets Value to 14:30:00. Any date part in the
					// text is dropped.
					if (value.Length > 0 &&
						DateTime.TryParse(value, TimeFormat, DateTimeStyles.NoCurrentDateDefault, out newValue))
					{
						Value = newValue.TimeOfDay;
					}
					else
					{
						// Text that is empty or cannot be parsed sets the null state instead of
						// throwing. The ValueIsNull setter raises ValueChanged only if a value was
						// set before.
						ValueIsNull = true;
					}
				}
			}
		}

		/// <summary>
		/// Copies the text of the given element into the shared state, then raises TextChanged.
		/// TextChanged fires on every call that reaches it, whether or not the text differs.
		/// </summary>
		internal void SetTextInner(XRibbonTimePicker xPicker)
		{
			SharedTimePicker.SetInnerText(xPicker);
			RaiseTextChanged();
		}
		#endregion // Text

		#region TextAreaWidth

		/// <summary>
		/// Gets or sets the width of RibbonTimePicker's text area.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonTimePicker.TextAreaWidth", "Gets or sets the width of RibbonTimePicker's text area.")]
		[DefaultValue(70)]
		[Localizable(true)]
		public int TextAreaWidth
		{
			get
			{
				// Default width is 70, matching the defaults used by Load and Save.
				return SharedTimePicker.TextAreaWidth;
			}
			set
			{
				SharedTimePicker.TextAreaWidth = value;
			}
		}

		#endregion // TextAreaWidth

		#region CueBanner

		/// <summary>
		/// Textual cue, or tip, to prompt the user for information.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonTimePicker.CueBanner", "Textual cue, or tip, to prompt the user for information.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CueBanner
		{
			get
			{
				return SharedTimePicker.CueBanner;
			}
			set
			{
				SharedTimePicker.CueBanner = value;
			}
		}

		#endregion // CueBanner

		#region TextAlign

		/// <summary>
		/// Gets or sets how text is aligned in the RibbonTimePicker.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonTimePicker.TextAlign", "Gets or sets how text is aligned in the RibbonTimePicker.")]
		[DefaultValue(HorizontalAlignment.Left)]
		[Localizable(true)]
		public HorizontalAlignment TextAlign
		{
			get
			{
				return SharedTimePicker.TextAlign;
			}
			set
			{
				SharedTimePicker.TextAlign = value;
			}
		}

		#endregion // TextAlign

		//-----------------------------------------------------------------------
		// Data
		//-----------------------------------------------------------------------
		#region Value

		/// <summary>
		/// The time value assigned to the component.
		/// </summary>
		[C1Category("Data")]
		[C1Description("RibbonTimePicker.Value", "The time value assigned to the component.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Bindable(true)]
		public TimeSpan Value
		{
			get
			{
				// Only the time-of-day part of the stored DateTime is returned.
				return SharedTimePicker.Value.TimeOfDay;
			}
			set
			{
				// The TimeSpan is added to the minimum date from Util.GetMinDate, so the stored
				// DateTime carries the time on a fixed date. A span of a day or more spills into
				// the date part: 25:00 is stored one day later and the getter returns 01:00.
				DateTime value2 = Util.GetMinDate().Add(value);
				// A new time is stored when the picker is null or the stored DateTime differs.
				// Assigning the same time again calls the shared item's ResetValue instead, and
				// raises ChangeCanceled only when that call returns true.
				if (SharedTimePicker.ValueIsNull || SharedTimePicker.Value != value2)
				{
					SetValueInner(false, value2);
				}
				else
				{
					if (SharedTimePicker.ResetValue())
						RaiseChangeCanceled();
				}
			}
		}

		/// <summary>
		/// With isNull set, only the null flag is changed and the stored time is left alone. Unlike
		/// the ValueIsNull setter, ValueChanged is raised on every call, even when nothing changed.
		/// </summary>
		internal void SetValueInner(bool isNull, DateTime value)
		{
			if (isNull)
			{
				SharedTimePicker.ValueIsNull = true;
			}
			else
			{
				SharedTimePicker.Value = value;
			}
			RaiseValueChanged();
		}

		/// <summary>
		/// Value has no DefaultValue attribute, so the designer uses this ShouldSerialize/Reset
		/// pair; Save also uses it to decide whether to write the "value" attribute.
		/// </summary>
		protected bool ShouldSerializeValue()
		{
			return !ValueIsNull;
		}
		/// <summary>
		/// Clears to the null state through the ValueIsNull setter, so ValueChanged fires only if a
		/// value was set. Load calls this when no value attribute is present.
		/// </summary>
		protected void ResetValue()
		{
			ValueIsNull = true;
		}

		#endregion // Value

		#region ValueIsNull

		/// <summary>
		/// Indicates whether the selected time is null.
		/// </summary>
		[C1Category("Data")]
		[C1Description("RibbonTimePicker.ValueIsNull", "Indicates whether the selected time is null.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		public bool ValueIsNull
		{
			get
			{
				return SharedTimePicker.ValueIsNull;
			}
			set
			{
				// Only a real change of the flag is stored and raises ValueChanged; assigning the
				// current state does nothing.
				if (SharedTimePicker.ValueIsNull != value)
				{
					SharedTimePicker.ValueIsNull = value;
					RaiseValueChanged();
				}
			}
		}

		#endregion // ValueIsNull

		/// <summary>
		/// Comes from the visual element and is read-only here. The Text setter parses with it, and
		/// RaisePrepareTimeFormat passes it to handlers.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTimeFormatInfo TimeFormat
		{
			get
			{
				return XRibbonTimePicker.TimeFormat;
			}
		}

		#region Format

		/// <summary>
		/// The custom time format string.
		/// </summary>
		[C1Category("Format")]
		[C1Description("RibbonTimePicker.Format", "The custom time format string.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string Format
		{
			get
			{
				return SharedTimePicker.Format;
			}
			set
			{
				// Null becomes empty. StandardFormat reads empty as the short time format.
				if (value == null)
				{
					value = string.Empty;
				}

				// FormatChanged is raised only when the stored format actually changes.
				if (Format != value)
				{
					SharedTimePicker.Format = value;
					RaiseFormatChanged();
				}
			}
		}

		#endregion // Format

		#region StandardFormat

		/// <summary>
		/// Sets the standard time format.
		/// </summary>
		[C1Category("Format")]
		[C1Description("RibbonTimePicker.StandardFormat", "Sets the standard time format.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonTimeFormat StandardFormat
		{
			get
			{
				// Maps the format string to an enum value: "" or "t" gives ShortTime, "T" gives
				// LongTime, and any other string, for example "HH:mm", gives Custom.
				string format = Format;
				if (format.Length == 0 || format == "t")
				{
					return RibbonTimeFormat.ShortTime;
				}
				else if (format == "T")
				{
					return RibbonTimeFormat.LongTime;
				}
				return RibbonTimeFormat.Custom;
			}
			set
			{
				// For ShortTime an existing "t" is kept, and any other format becomes empty, which
				// means the same thing. Assigning Custom changes nothing; custom patterns are set
				// through Format.
				if (value == RibbonTimeFormat.ShortTime)
				{
					if (Format != "t")
					{
						Format = string.Empty;
					}
				}
				else if (value == RibbonTimeFormat.LongTime)
				{
					Format = "T";
				}
			}
		}

		/// <summary>
		/// Never serialized because it is derived entirely from Format, which is serialized itself.
		/// </summary>
		protected bool ShouldSerializeStandardFormat()
		{
			return false;
		}

		#endregion // StandardFormat

		//-----------------------------------------------------------------------
		// Behavior
		//-----------------------------------------------------------------------
		#region SpinButtonPressDelay

		/// <summary>
		/// The interval before the spin buttons start firing click events, in milliseconds.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonTimePicker.SpinButtonPressDelay", "The interval before the spin buttons start firing click events, in milliseconds.")]
		[DefaultValue(500)]
		public int SpinButtonPressDelay
		{
			get
			{
				return SharedTimePicker.SpinButtonPressDelay;
			}
			set
			{
				// Negative delays are clamped, so -100 is stored as 0.
				if (value < 0)
				{
					value = 0;
				}
				SharedTimePicker.SpinButtonPressDelay = value;
			}
		}

		#endregion // SpinButtonPressDelay

		#region SpinButtonPressInterval

		/// <summary>
		/// The interval between clicks when the spin buttons are kept pressed, in milliseconds.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonTimePicker.SpinButtonPressInterval", "The interval between clicks when the spin buttons are kept pressed, in milliseconds.")]
		[DefaultValue(150)]
		public int SpinButtonPressInterval
		{
			get
			{
				return SharedTimePicker.SpinButtonPressInterval;
			}
			set
			{
				// Same clamp as the delay: negative intervals become 0.
				if (value < 0)
				{
					value = 0;
				}
				SharedTimePicker.SpinButtonPressInterval = value;
			}
		}

		#endregion // SpinButtonPressInterval

		#region ReadOnly

		/// <summary>
		/// Indicates whether the contents of the component can be changed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonTimePicker.ReadOnly", "Indicates whether the contents of the component can be changed.")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return SharedTimePicker.ReadOnly;
			}
			set
			{
				SharedTimePicker.ReadOnly = value;
			}
		}

		#endregion // ReadOnly

		#region ContextMenuStrip

		/// <summary>
		/// Gets or sets the shortcut menu associated with the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextMenuStrip ContextMenuStrip
		{
			get
			{
				// Stored on the shared item rather than on the visual element.
				return SharedTimePicker.ContextMenuStrip;
			}
			set
			{
				SharedTimePicker.ContextMenuStrip = value;
			}
		}

		/// <summary>
		/// The text box used to allow the user to enter/edit the date in various contexts.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public TextBox TextBox
		{
			get
			{
				// Exposes the visual element's text box directly.
				return XRibbonTimePicker.TextBox;
			}
		}

		#endregion // ContextMenuStrip

		// Not used
		#region LargeImage

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image LargeImage
		{
			// The picker shows no large image: the getter always returns null and assignments are
			// ignored. The property is hidden from the property grid and from code completion.
			get
			{
				return null;
			}
			set
			{
			}
		}

		#endregion // LargeImage

		#region LargeImageIndex

		/// <summary>
		/// Fixed at -1, and assignments are ignored.
		/// </summary>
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

		#endregion // LargeImageIndex

		#region LargeImageKey

		/// <summary>
		/// Always empty, and assignments are ignored.
		/// </summary>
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

		#endregion // LargeImageKey

		#region TextImageRelation

		/// <summary>
		/// Always Automatic, and assignments are ignored, since this item has no large image to
		/// place.
		/// </summary>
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

		#endregion // TextImageRelation

		#endregion // Properties

		#region Events

		//-----------------------------------------------------------------------
		// Focus
		//-----------------------------------------------------------------------
		#region GotFocus

		/// <summary>
		/// Occurs when the RibbonTimePicker receives focus.
		/// </summary>
		[C1Category("Focus")]
		[C1Description("RibbonTimePicker.GotFocus", "Occurs when the RibbonTimePicker receives focus.")]
		public event EventHandler GotFocus
		{
			add
			{
				// Handlers are stored on the shared item, so the subscription lives with the
				// shared state. Removal skips the call when the shared item is missing, so
				// unsubscribing does not throw then.
				SharedTimePicker.GotFocus += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.GotFocus -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="GotFocus"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnGotFocus(EventArgs e)
		{
			// The delegate list is fetched from the shared item and called with this picker as
			// sender, so subscribers see the RibbonTimePicker and not the shared object.
			EventHandler handler = SharedTimePicker.GetGotFocusHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		internal void RaiseGotFocus()
		{
			// Nothing is raised once the item is disposed. The item event fires first, then the
			// matching ribbon-level event.
			if (IsDisposed)
				return;
			OnGotFocus(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.GotFocus);
		}

		#endregion

		#region LostFocus

		/// <summary>
		/// Occurs when the RibbonTimePicker loses focus.
		/// </summary>
		[C1Category("Focus")]
		[C1Description("RibbonTimePicker.LostFocus", "Occurs when the RibbonTimePicker loses focus.")]
		public event EventHandler LostFocus
		{
			add
			{
				// Stored on the shared item, like every event of this class.
				SharedTimePicker.LostFocus += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.LostFocus -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="LostFocus"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnLostFocus(EventArgs e)
		{
			// Same pattern as OnGotFocus: the shared item's handlers are called with this picker
			// as sender.
			EventHandler handler = SharedTimePicker.GetLostFocusHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		internal void RaiseLostFocus()
		{
			// After the disposal check, the item event fires before the ribbon-level LostFocus
			// event.
			if (IsDisposed)
				return;
			OnLostFocus(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.LostFocus);
		}

		#endregion

		//-----------------------------------------------------------------------
		// Key
		//-----------------------------------------------------------------------
		#region KeyDown

		/// <summary>
		/// Occurs when a key is first pressed.
		/// </summary>
		[C1Category("Key")]
		[C1Description("RibbonTimePicker.KeyDown", "Occurs when a key is first pressed.")]
		public event KeyEventHandler KeyDown
		{
			add
			{
				SharedTimePicker.KeyDown += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.KeyDown -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="KeyDown"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			// The caller's KeyEventArgs instance is passed on, so changes a handler makes to it,
			// such as setting Handled, are visible to the caller.
			KeyEventHandler handler = SharedTimePicker.GetKeyDownHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		internal void RaiseKeyDown(KeyEventArgs e)
		{
			// Key events raise only the item event, with no ribbon-level event.
			if (IsDisposed)
				return;
			OnKeyDown(e);
		}

		#endregion

		#region KeyPress

		/// <summary>
		/// Occurs when the user presses and releases a key.
		/// </summary>
		[C1Category("Key")]
		[C1Description("RibbonTimePicker.KeyPress", "Occurs when the user presses and releases a key.")]
		public event KeyPressEventHandler KeyPress
		{
			add
			{
				SharedTimePicker.KeyPress += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.KeyPress -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="KeyPress"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			// The caller's KeyPressEventArgs instance is passed on, so a handler's changes to it
			// reach the caller.
			KeyPressEventHandler handler = SharedTimePicker.GetKeyPressHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			// Like KeyDown, no ribbon-level event follows.
			if (IsDisposed)
				return;
			OnKeyPress(e);
		}

		#endregion

		#region KeyUp

		/// <summary>
		/// Occurs when a key is released.
		/// </summary>
		[C1Category("Key")]
		[C1Description("RibbonTimePicker.KeyUp", "Occurs when a key is released.")]
		public event KeyEventHandler KeyUp
		{
			add
			{
				SharedTimePicker.KeyUp += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.KeyUp -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="KeyUp"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			KeyEventHandler handler = SharedTimePicker.GetKeyUpHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Like the other key events, only the item event is raised.
		/// </summary>
		internal void RaiseKeyUp(KeyEventArgs e)
		{
			if (IsDisposed)
				return;
			OnKeyUp(e);
		}

		#endregion

		//-----------------------------------------------------------------------
		// Property Changed
		//-----------------------------------------------------------------------
		#region TextChanged

		/// <summary>
		/// Event raised when the text is changed.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("RibbonTimePicker.TextChanged", "Event raised when the text is changed.")]
		public event EventHandler TextChanged
		{
			add
			{
				SharedTimePicker.TextChanged += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.TextChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="TextChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnTextChanged(EventArgs e)
		{
			// Handlers come from the shared item and receive this picker as sender.
			EventHandler handler = SharedTimePicker.GetTextChangedHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Called by SetTextInner. The item event fires before the ribbon-level TextChanged event.
		/// </summary>
		internal void RaiseTextChanged()
		{
			if (IsDisposed)
				return;
			OnTextChanged(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.TextChanged);
		}

		#endregion

		//-----------------------------------------------------------------------
		// Behavior
		//-----------------------------------------------------------------------
		#region ChangeCommitted

		/// <summary>
		/// Occurs when the user commits changes to the RibbonTimePicker.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonTimePicker.ChangeCommitted", "Occurs when the user commits changes to the RibbonTimePicker.")]
		public event EventHandler ChangeCommitted
		{
			add
			{
				SharedTimePicker.ChangeCommitted += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.ChangeCommitted -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="ChangeCommitted"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnChangeCommitted(EventArgs e)
		{
			// Handlers come from the shared item and receive this picker as sender.
			EventHandler handler = SharedTimePicker.GetChangeCommittedHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// After the disposal check, the item event fires before the ribbon-level ChangeCommitted
		/// event.
		/// </summary>
		internal void RaiseChangeCommitted()
		{
			if (IsDisposed)
				return;
			OnChangeCommitted(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.ChangeCommitted);
		}

		#endregion

		#region ChangeCanceled

		/// <summary>
		/// Occurs when the user cancels changes to the RibbonTimePicker.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonTimePicker.ChangeCanceled", "Occurs when the user cancels changes to the RibbonTimePicker.")]
		public event EventHandler ChangeCanceled
		{
			add
			{
				SharedTimePicker.ChangeCanceled += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.ChangeCanceled -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="ChangeCanceled"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnChangeCanceled(EventArgs e)
		{
			// Handlers come from the shared item and receive this picker as sender.
			EventHandler handler = SharedTimePicker.GetChangeCanceledHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// The Value setter raises this when the same time is assigned again and the shared item's
		/// ResetValue returns true.
		/// </summary>
		internal void RaiseChangeCanceled()
		{
			if (IsDisposed)
				return;
			OnChangeCanceled(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.ChangeCanceled);
		}

		#endregion

		//-----------------------------------------------------------------------
		// Action
		//-----------------------------------------------------------------------
		#region ValueChanged

		/// <summary>
		/// Fires when the Value property changes.
		/// </summary>
		[C1Category("Action")]
		[C1Description("RibbonTimePicker.ValueChanged", "Fires when the Value property changes.")]
		public event EventHandler ValueChanged
		{
			add
			{
				SharedTimePicker.ValueChanged += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.ValueChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="ValueChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			// Handlers come from the shared item and receive this picker as sender.
			EventHandler handler = SharedTimePicker.GetValueChangedHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raised by SetValueInner on every call, and by the ValueIsNull setter only when the flag
		/// changes. The ribbon-level ValueChanged event follows the item event.
		/// </summary>
		internal void RaiseValueChanged()
		{
			if (IsDisposed)
				return;
			OnValueChanged(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.ValueChanged);
		}

		#endregion

		//-----------------------------------------------------------------------
		// Format
		//-----------------------------------------------------------------------
		#region PrepareTimeFormat

		/// <summary>
		/// Fires when the TimeFormat property is recreated.
		/// </summary>
		[C1Category("Format")]
		[C1Description("RibbonTimePicker.PrepareTimeFormat", "Fires when the TimeFormat property is recreated.")]
		public event PrepareDateTimeFormatEventHandler PrepareTimeFormat
		{
			add
			{
				SharedTimePicker.PrepareTimeFormat += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.PrepareTimeFormat -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="PrepareTimeFormat"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPrepareTimeFormat(PrepareDateTimeFormatEventArgs e)
		{
			// Handlers come from the shared item and receive this picker as sender.
			PrepareDateTimeFormatEventHandler handler = SharedTimePicker.GetPrepareTimeFormatHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Wraps the current TimeFormat object in the event args for the handlers. No ribbon-level
		/// event is raised.
		/// </summary>
		internal void RaisePrepareTimeFormat()
		{
			if (IsDisposed)
				return;
			PrepareDateTimeFormatEventArgs e = new PrepareDateTimeFormatEventArgs(TimeFormat);
			OnPrepareTimeFormat(e);
		}

		#endregion

		//-----------------------------------------------------------------------
		// PropertyChanged
		//-----------------------------------------------------------------------
		#region FormatChanged

		/// <summary>
		/// Fires when the Format property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("RibbonTimePicker.FormatChanged", "Fires when the Format property changes.")]
		public event EventHandler FormatChanged
		{
			add
			{
				SharedTimePicker.FormatChanged += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.FormatChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="FormatChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFormatChanged(EventArgs e)
		{
			// Handlers come from the shared item and receive this picker as sender.
			EventHandler handler = SharedTimePicker.GetFormatChangedHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Raised by the Format setter only when the format changes. No ribbon-level event follows.
		/// </summary>
		internal void RaiseFormatChanged()
		{
			if (IsDisposed)
				return;
			OnFormatChanged(EventArgs.Empty);
		}

		#endregion

		//-----------------------------------------------------------------------
		// Behavior
		//-----------------------------------------------------------------------
		#region SpinButtonClick

		/// <summary>
		/// Fires when the up/down buttons are clicked, before their built-in processing.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonTimePicker.SpinButtonClick", "Fires when the up/down buttons are clicked, before their built-in processing.")]
		public event SpinButtonClickEventHandler SpinButtonClick
		{
			add
			{
				SharedTimePicker.SpinButtonClick += value;
			}
			remove
			{
				if (SharedTimePicker != null)
					SharedTimePicker.SpinButtonClick -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="SpinButtonClick"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSpinButtonClick(SpinButtonClickEventArgs e)
		{
			// Handlers come from the shared item and receive this picker as sender.
			SpinButtonClickEventHandler handler = SharedTimePicker.GetSpinButtonClickHandler();
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// The caller's args are passed through unchanged, and no ribbon-level event is raised.
		/// </summary>
		internal void RaiseSpinButtonClick(SpinButtonClickEventArgs e)
		{
			if (IsDisposed)
				return;
			OnSpinButtonClick(e);
		}

		#endregion

		#endregion Events

		#region Methods

		/// <summary>
		/// Simulates pressing the UP arrow button.
		/// </summary>
		public void UpButton()
		{
			// Does nothing unless RibbonUtil.CanClick approves the element. Otherwise it calls the
			// element's increment routine, as a press of the up button would.
			if (RibbonUtil.CanClick(_xElement))
			{
				XRibbonTimePicker.IncFieldEx();
			}
		}

		/// <summary>
		/// Simulates pressing the DOWN arrow button.
		/// </summary>
		public void DownButton()
		{
			// Same check as UpButton, then calls the element's decrement routine.
			if (RibbonUtil.CanClick(_xElement))
			{
				XRibbonTimePicker.DecFieldEx();
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Casts the base element field. The cast throws InvalidCastException if the field holds
		/// another element type.
		/// </summary>
		private XRibbonTimePicker XRibbonTimePicker
		{
			get
			{
				return (XRibbonTimePicker)_xElement;
			}
		}

		/// <summary>
		/// Casts the base shared-item field. Most properties and every event accessor of this class
		/// go through it.
		/// </summary>
		private SharedTimePicker SharedTimePicker
		{
			get
			{
				return (SharedTimePicker)_sharedItem;
			}
		}

		#endregion
	}
}
