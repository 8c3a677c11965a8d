using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Drawing.Design;

using C1.Win.C1Ribbon.Localization;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a TextBox shown in the <see cref="C1Ribbon"/>.
	/// </summary>
	[DefaultEvent("ChangeCommitted")]
	public class RibbonTextBox : RibbonItem
	{
		#region public constructor

		/// <summary>
		/// Creates an instance of the <see cref="RibbonTextBox"/> object.
		/// </summary>
		public RibbonTextBox()
		{
		}
		#endregion

		#region Event Handling

		/// <summary>
		/// Occurs when text box receives focus.
		/// </summary>
		[C1Description("RibbonTextBox.GotFocus", "Occurs when the text box receives focus.")]
		[C1Category("Focus")]
		public event EventHandler GotFocus
		{
			// Subscriptions are stored on the shared item rather than on this object, so
			// SharedTextBox must already exist when a handler is added; the add accessor does not
			// check for null.
			add
			{
				SharedTextBox.GotFocus += value;
			}
			remove
			{
				// Removal tolerates a missing shared item, so unsubscribing after it is gone does
				// not throw.
				if (SharedTextBox != null)
					SharedTextBox.GotFocus -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="GotFocus"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnGotFocus(EventArgs e)
		{
			// Handlers are fetched from the shared item but invoked with this RibbonTextBox as
			// sender, so subscribers see the ribbon item, not the inner control.
			EventHandler eh = SharedTextBox.GetGotFocusHandler();
			if (eh == null) return;
			eh(this, e);
		}

		/// <summary>
		/// Raises the <see cref="GotFocus"/> event.
		/// </summary>
		internal void RaiseGotFocus()
		{
			// Events are dropped once the item is disposed; the public handlers run before the
			// ribbon-level event, and that order is kept in every Raise method.
			if (IsDisposed) return;
			OnGotFocus(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.GotFocus);
		}

		/// <summary>
		/// Occurs when text box loses focus.
		/// </summary>
		[C1Description("RibbonTextBox.LostFocus", "Occurs when the text box loses focus.")]
		[C1Category("Focus")]
		public event EventHandler LostFocus
		{
			add
			{
				SharedTextBox.LostFocus += value;
			}
			remove
			{
				if (SharedTextBox != null)
					SharedTextBox.LostFocus -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="LostFocus"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnLostFocus(EventArgs e)
		{
			EventHandler eh = SharedTextBox.GetLostFocusHandler();
			if (eh == null) return;
			eh(this, e);
		}

		/// <summary>
		/// Raises the <see cref="LostFocus"/> event.
		/// </summary>
		internal void RaiseLostFocus()
		{
			if (IsDisposed) return;
			OnLostFocus(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.LostFocus);
		}

		/// <summary>
		/// Occurs when a key is first pressed.
		/// </summary>
		[C1Description("RibbonTextBox.KeyDown", "Occurs when a key is first pressed.")]
		[C1Category("Key")]
		public event KeyEventHandler KeyDown
		{
			add
			{
				SharedTextBox.KeyDown += value;
			}
			remove
			{
				if (SharedTextBox != null)
					SharedTextBox.KeyDown -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="KeyDown"/> event.
		/// </summary>
		/// <param name="e"><see cref="KeyEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			KeyEventHandler eh = SharedTextBox.GetKeyDownHandler();
			if (eh == null) return;
			eh(this, e);
		}

		/// <summary>
		/// Raises the <see cref="KeyDown"/> event.
		/// </summary>
		/// <param name="e"><see cref="KeyEventArgs"/> that contains the event data.</param>
		internal void RaiseKeyDown(KeyEventArgs e)
		{
			// Key events go only to subscribed handlers; unlike focus, text and commit events, no
			// ribbon-level event is raised for them.
			if (IsDisposed) return;
			OnKeyDown(e);
		}

		/// <summary>
		/// Occurs when a key is pressed and then released.
		/// </summary>
		[C1Description("RibbonTextBox.KeyPress", "Occurs when the user presses and releases a key.")]
		[C1Category("Key")]
		public event KeyPressEventHandler KeyPress
		{
			add
			{
				SharedTextBox.KeyPress += value;
			}
			remove
			{
				if (SharedTextBox != null)
					SharedTextBox.KeyPress -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="KeyPress"/> event.
		/// </summary>
		/// <param name="e"><see cref="KeyPressEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			KeyPressEventHandler eh = SharedTextBox.GetKeyPressHandler();
			if (eh == null) return;
			eh(this, e);
		}

		/// <summary>
		/// Raises the <see cref="KeyPress"/> event.
		/// </summary>
		/// <param name="e"><see cref="KeyPressEventArgs"/> that contains the event data.</param>
		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			if (IsDisposed) return;
			OnKeyPress(e);
		}

		/// <summary>
		/// Occurs when a key is released.
		/// </summary>
		[C1Description("RibbonTextBox.KeyUp", "Occurs when a key is released.")]
		[C1Category("Key")]
		public event KeyEventHandler KeyUp
		{
			add
			{
				SharedTextBox.KeyUp += value;
			}
			remove
			{
				if (SharedTextBox != null)
					SharedTextBox.KeyUp -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="KeyUp"/> event.
		/// </summary>
		/// <param name="e"><see cref="KeyEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			KeyEventHandler eh = SharedTextBox.GetKeyUpHandler();
			if (eh == null) return;
			eh(this, e);
		}

		/// <summary>
		/// Raises the <see cref="KeyUp"/> event.
		/// </summary>
		/// <param name="e"><see cref="KeyEventArgs"/> that contains the event data.</param>
		internal void RaiseKeyUp(KeyEventArgs e)
		{
			if (IsDisposed) return;
			OnKeyUp(e);
		}

		/// <summary>
		/// Event raised when Text is changed.
		/// </summary>
		[C1Description("RibbonTextBox.TextChanged", "Event raised when the text is changed.")]
		[C1Category("PropertyChanged", "Property Changed")]
		public event EventHandler TextChanged
		{
			add
			{
				SharedTextBox.TextChanged += value;
			}
			remove
			{
				if (SharedTextBox != null)
					SharedTextBox.TextChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="TextChanged"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnTextChanged(EventArgs e)
		{
			EventHandler eh = SharedTextBox.GetTextChangedHandler();
			if (eh == null) return;
			eh(this, e);
		}

		/// <summary>
		/// Raises the <see cref="TextChanged"/> event.
		/// </summary>
		internal void RaiseTextChanged()
		{
			if (IsDisposed) return;
			OnTextChanged(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.TextChanged);
		}

		/// <summary>
		/// Occurs when the user commits changes to text box.
		/// </summary>
		[C1Description("RibbonTextBox.ChangeCommitted", "Occurs when the user commits changes to the text box.")]
		[C1Category("Behavior")]
		public event EventHandler ChangeCommitted
		{
			add
			{
				SharedTextBox.ChangeCommitted += value;
			}
			remove
			{
				if (SharedTextBox != null)
					SharedTextBox.ChangeCommitted -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="ChangeCommitted"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnChangeCommitted(EventArgs e)
		{
			EventHandler eh = SharedTextBox.GetChangeCommittedHandler();
			if (eh == null) return;
			eh(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ChangeCommitted"/> event.
		/// </summary>
		internal void RaiseChangeCommitted()
		{
			// ChangeCommitted is the DefaultEvent, so it is the event a designer wires up on
			// double-click.
			if (IsDisposed) return;
			OnChangeCommitted(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.ChangeCommitted);
		}

		/// <summary>
		/// Occurs when the user cancels changes to text box.
		/// </summary>
		[C1Description("RibbonTextBox.ChangeCanceled", "Occurs when the user cancels changes to the text box.")]
		[C1Category("Behavior")]
		public event EventHandler ChangeCanceled
		{
			add
			{
				SharedTextBox.ChangeCanceled += value;
			}
			remove
			{
				if (SharedTextBox != null)
					SharedTextBox.ChangeCanceled -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="ChangeCanceled"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnChangeCanceled(EventArgs e)
		{
			EventHandler eh = SharedTextBox.GetChangeCanceledHandler();
			if (eh == null) return;
			eh(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ChangeCanceled"/> event.
		/// </summary>
		internal void RaiseChangeCanceled()
		{
			if (IsDisposed) return;
			OnChangeCanceled(EventArgs.Empty);
			RaiseRibbonEvent(RibbonEventType.ChangeCanceled);
		}

		#endregion

		#region Element and SharedItem

		/// <summary>
		/// The element must be created before CreateSharedItem, which passes XRibbonTextBox (a cast
		/// of _xElement) into the shared item.
		/// </summary>
		internal override void CreateElement()
		{
			_xElement = new XRibbonTextBox(this);
		}

		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedTextBox(XRibbonTextBox);
		}
		#endregion

		#region internal methods

		/// <summary>
		/// A new item gets the localized default label instead of the empty default that Load and
		/// Save assume.
		/// </summary>
		internal override void InitializeNew(RibbonItemCollection collection)
		{
			Label = Strings.MiscStrings.TextBox;
		}

        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.TextBox;
        }

		internal override string GetTextLabel()
		{
			return Label;
		}

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			LoadCommonProperties(node);

			// Each default passed to XmlUtil.Read matches the one Save passes to XmlUtil.Write and
			// the DefaultValue attribute, so omitted attributes load back to the same value.
			Label = XmlUtil.Read(node, "label", string.Empty);
			LabelWidth = XmlUtil.Read(node, "labelWidth", -1);
			KeyTip = XmlUtil.Read(node, "keyTip", string.Empty);
			GapBeforeTextArea = XmlUtil.Read(node, "gapBeforeTextArea", 0);
			TextAreaWidth = XmlUtil.Read(node, "textAreaWidth", 80);
			MaxLength = XmlUtil.Read(node, "maxLength", 250);
			string pc = XmlUtil.Read(node, "passwordChar", string.Empty);
			// An empty or missing attribute maps to (char)0, which Save writes as an empty string,
			// so the two round-trip; only the first character of a longer value is kept.
			PasswordChar = (pc.Length > 0) ? pc[0] : (char)0;
			UseSystemPasswordChar = XmlUtil.Read(node, "useSystemPasswordChar", false);
			CueBanner = XmlUtil.Read(node, "cueBanner", string.Empty);
			// Text is assigned through the property setter, so loading a non-empty text raises
			// TextChanged.
			Text = XmlUtil.Read(node, "text", string.Empty);
			ReadOnly = XmlUtil.Read(node, "readOnly", false);
			string h = XmlUtil.Read(node, "textAlign", string.Empty);
			// Enum.Parse is case-sensitive here and throws on a name that is not a
			// HorizontalAlignment member; an empty or missing attribute falls back to Left,
			// matching the default Save omits.
			TextAlign = (h.Length > 0) ? (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), h) : HorizontalAlignment.Left;

			LoadImageProperties(node);
		}

		internal override void Save(XmlWriter writer)
		{
			// The element name must match the one the loader dispatches on to create a
			// RibbonTextBox.
			writer.WriteStartElement("textBox");
			SaveCommonProperties(writer);

			XmlUtil.Write(writer, "label", Label, string.Empty);
			XmlUtil.Write(writer, "labelWidth", LabelWidth, -1);
			XmlUtil.Write(writer, "keyTip", KeyTip, string.Empty);
			XmlUtil.Write(writer, "gapBeforeTextArea", GapBeforeTextArea, 0);
			XmlUtil.Write(writer, "textAreaWidth", TextAreaWidth, 80);
			XmlUtil.Write(writer, "maxLength", MaxLength, 250);
			// (char)0 means no masking and is stored as an empty string so the attribute is
			// omitted at its default.
			string pc = (PasswordChar != (char)0) ? new string(PasswordChar, 1) : string.Empty;
			XmlUtil.Write(writer, "passwordChar", pc, string.Empty);
			XmlUtil.Write(writer, "useSystemPasswordChar", UseSystemPasswordChar, false);
			XmlUtil.Write(writer, "cueBanner", CueBanner, string.Empty);
			XmlUtil.Write(writer, "text", Text, string.Empty);
			XmlUtil.Write(writer, "readOnly", ReadOnly, false);
			// Left is not written, mirroring the Left fallback in Load; the other attributes rely
			// on XmlUtil.Write with the same defaults that Load passes to XmlUtil.Read.
			if (TextAlign != HorizontalAlignment.Left)
				writer.WriteAttributeString("textAlign", TextAlign.ToString());

			SaveImageProperties(writer);

			writer.WriteEndElement();
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets or sets the label used to identify this <see cref="RibbonTextBox"/>.
		/// </summary>
		[Localizable(true), DefaultValue("")]
		[C1Description("RibbonTextBox.Label", "Gets or sets the label used to identify this RibbonTextBox.")]
		[C1Category("Appearance")]
		public string Label
		{
			get { return SharedTextBox.Label; }
			set { SharedTextBox.Label = value; }
		}

		/// <summary>
		/// Gets or sets the KeyTip providing keyboard access to a <see cref="RibbonTextBox"/>.
		/// </summary>
		[Localizable(true), DefaultValue("")]
		[C1Description("RibbonTextBox.KeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonTextBox.")]
		[C1Category("Behavior")]
		public string KeyTip
		{
			get { return SharedTextBox.KeyTip; }
			set { SharedTextBox.KeyTip = value; }
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[Localizable(true), DefaultValue("")]
		[C1Description("RibbonTextBox.Text", "Gets or sets the text in this RibbonTextBox.")]
		[C1Category("Appearance")]
		public string Text
		{
			get { return SharedTextBox.Text; }
			set
			{
				// Null is stored as an empty string, so Text never hands back null from this
				// setter and a null assignment over empty text raises nothing.
				if (value == null)
					value = string.Empty;
				// TextChanged is raised only when the value differs, so assigning the same text,
				// including during Load, fires no event.
				if (SharedTextBox.Text != value)
				{
					SharedTextBox.Text = value;
					// This raises both the handlers subscribed through TextChanged and the
					// ribbon-level TextChanged notification.
					RaiseTextChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets how text is aligned in the <see cref="RibbonTextBox"/>.
		/// </summary>
		[Localizable(true), DefaultValue(HorizontalAlignment.Left)]
		[C1Description("RibbonTextBox.TextAlign", "Gets or sets how text is aligned in the RibbonTextBox.")]
		[C1Category("Appearance")]
		public HorizontalAlignment TextAlign
		{
			get { return SharedTextBox.TextAlign; }
			set { SharedTextBox.TextAlign = value; }
		}

		/// <summary>
		/// Gets reference to the TextBox object which allows access to methods
		/// of TextBoxBase class, such as <see cref="M:System.Windows.Forms.TextBoxBase.Undo"/> and <see cref="M:System.Windows.Forms.TextBoxBase.ClearUndo"/>.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TextBox TextBox
		{
			// This returns the inner Windows Forms TextBox from the element, not from the shared
			// item that the other properties use.
			get { return XRibbonTextBox.TextBox; }
		}

		/// <summary>
		/// The width of the text label. Set it to -1 to let label calculate width automatically.
		/// </summary>
		[Localizable(true), DefaultValue(-1)]
		[C1Category("Appearance")]
		[C1Description("RibbonTextBox.LabelWidth", "The width of the text label. Set to -1 to let the label calculate width automatically.")]
		public int LabelWidth
		{
			get { return SharedTextBox.LabelWidth; }
			// -1 means the label width is computed automatically.
			set { SharedTextBox.LabelWidth = value; }
		}

		/// <summary>
		/// Gets or sets the amount of spacing between label and <see cref="T:System.Windows.Forms.TextBox"/> 
		/// when RibbonTextBox is shown on <see cref="RibbonGroup"/>.
		/// </summary>
		[Localizable(true), DefaultValue(0)]
		[C1Description("RibbonTextBox.GapBeforeTextArea", "Gets or sets the gap between the label and text area when this RibbonTextBox appears on a RibbonGroup.")]
		[C1Category("Appearance")]
		public int GapBeforeTextArea
		{
			get { return SharedTextBox.GapBeforeTextArea; }
			set { SharedTextBox.GapBeforeTextArea = value; }
		}

		/// <summary>
		/// Gets or sets the width of text box area.
		/// </summary>
		[Localizable(true), DefaultValue(80)]
		[C1Description("RibbonTextBox.TextAreaWidth", "Gets or sets the width of the text area.")]
		[C1Category("Appearance")]
		public int TextAreaWidth
		{
			get { return SharedTextBox.TextAreaWidth; }
			set { SharedTextBox.TextAreaWidth = value; }
		}

		/// <summary>
		/// Gets or sets a textual cue, also called a tip, to prompt the user for information.
		/// </summary>
		[Localizable(true), DefaultValue("")]
		[C1Description("RibbonTextBox.CueBanner", "Textual cue, or tip, to prompt the user for information.")]
		[C1Category("Appearance")]
		public string CueBanner
		{
			get { return SharedTextBox.CueBanner; }
			set { SharedTextBox.CueBanner = value; }
		}

		/// <summary>
		/// Gets or sets the maximum number of characters the user can type or paste into the text box control.
		/// </summary>
		[Localizable(true), DefaultValue(250)]
		[C1Description("RibbonTextBox.MaxLength", "Gets or sets the maximum length of the string in the Text property in this RibbonTextBox.")]
		[C1Category("Behavior")]
		public int MaxLength
		{
			get { return SharedTextBox.MaxLength; }
			set { SharedTextBox.MaxLength = value; }
		}

		/// <summary>
		/// Gets or sets the character used to mask characters of a password in a RibbonTextBox control.
		/// </summary>
		[DefaultValue('\0'), Localizable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Category("Behavior")]
		[C1Description("RibbonTextBox.PasswordChar", "Gets or sets the character used to mask characters of a password in the RibbonTextBox.")]
		public char PasswordChar
		{
			get { return SharedTextBox.PasswordChar; }
			set { SharedTextBox.PasswordChar = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether text in the <see cref="RibbonTextBox"/>
		/// control should appear as the default password character.
		/// </summary>
		[DefaultValue(false), RefreshProperties(RefreshProperties.Repaint)]
		[C1Category("Behavior")]
		[C1Description("RibbonTextBox.UseSystemPasswordChar", "Gets or sets a value indicating whether the text in the RibbonTextBox should appear as the default password character.")]
		public bool UseSystemPasswordChar
		{
			get { return SharedTextBox.UseSystemPasswordChar; }
			set { SharedTextBox.UseSystemPasswordChar = value; }
		}

		/// <summary>
		/// Indicates whether the contents of a <see cref="RibbonTextBox"/> can be changed.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("RibbonTextBox.ReadOnly", "Indicates whether the contents of the component can be changed.")]
		[C1Category("Behavior")]
		public bool ReadOnly
		{
			get { return SharedTextBox.ReadOnly; }
			set { SharedTextBox.ReadOnly = value; }
		}

		/// <summary>
		/// Allows adding a standard context menu strip to the <see cref="TextBox"/>.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextMenuStrip ContextMenuStrip
		{
			get { return SharedTextBox.ContextMenuStrip; }
			set { SharedTextBox.ContextMenuStrip = value; }
		}

		/// <summary>
		/// LargeImage is not supported in this class.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image LargeImage
		{
			// Large images are ignored: setters discard the value and getters return fixed empty
			// values, so saving writes no large image.
			get { return null; }
			set { }
		}

		/// <summary>
		/// LargeImageIndex is not supported in this class.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int LargeImageIndex
		{
			get { return -1; }
			set { }
		}

		/// <summary>
		/// LargeImageKey is not supported in this class.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string LargeImageKey
		{
			get { return string.Empty; }
			set { }
		}

		/// <summary>
		/// TextImageRelation is not supported in this class.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextImageRelation TextImageRelation
		{
			get { return TextImageRelation.Automatic; }
			set { }
		}
		#endregion

		#region private area
		/// <summary>
		/// The casts assume CreateElement and CreateSharedItem produced these types; a subclass
		/// that overrides them must keep the same types.
		/// </summary>
		private XRibbonTextBox XRibbonTextBox { get { return (XRibbonTextBox)_xElement; } }
		internal SharedTextBox SharedTextBox { get { return (SharedTextBox)_sharedItem; } }
		#endregion
	}

	/// <summary>
	/// Represents an EditBox shown in the <see cref="C1Ribbon"/>.
	/// </summary>
	public class RibbonEditBox : RibbonTextBox
	{
		/// <summary>
		/// Creates an instance of the <see cref="RibbonEditBox"/> object.
		/// </summary>
		public RibbonEditBox()
			: base()
		{
		}
	}
}
