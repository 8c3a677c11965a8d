#if CLIENTSIDE
extern alias WinControls;
#endif

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using System.Drawing;
using System.Drawing.Design;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Scripting;
using WinForms = System.Windows.Forms;
using C1.Util.Win;
using static C1.Util.Win.Win32;
using FormsControl = System.Windows.Forms.Control;
using FormsSizeGripStyle = System.Windows.Forms.SizeGripStyle;
using Cursor = System.Windows.Forms.Cursor;


namespace C1.FenleVel
{
    /// <summary>Represents the base class for all input controls.</summary>
    [C1ClassSerialization(PartialSerializationSupported = true)]
    public abstract class RenderInputBase : RenderObject, IValueProvider
	{
		#region Constants

		internal const int c_flgReadOnly = 16;
		internal const int c_flgPrintable = 32;

		internal new const int c_flgMaxRenderInputBase = 64;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001; // used by inherited types

		private const int c_pidStatusText = c_pidFirst;
		private const int c_pidToolTip = c_pidFirst + 1;
		private const int c_pidCursor = c_pidFirst + 2;
		private const int c_pidInputActions = c_pidFirst + 3;

		#endregion

        #region Fields

		[XmlAttribute("StatusText")]
		private string _statusText;

		[XmlAttribute("ToolTip")]
		private string _toolTip;

		[XmlAttribute("Cursor")]
		private Cursor _cursor;

		private InputActionCollection _inputActions;

        #endregion

        #region Object model

        /// <summary>
        /// Initializes a new instance of the RenderInputBase class.
        /// </summary>
        public RenderInputBase() : this(null)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the RenderInputBase class.
        /// </summary>
        /// <param name="document">The document to which this field belongs.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputBase(C1PrintDocument document) : base(document)
        {
        }

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidStatusText, _statusText);
			writer.WriteStringPropIfNotEmpty(c_pidToolTip, _toolTip);
			writer.WriteListPropIfNotEmpty(c_pidInputActions, _inputActions, ListItemsNoReferencedSerializer.Instance, false);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidStatusText:
					_statusText = reader.ReadString();
					break;

				case c_pidToolTip:
					_toolTip = reader.ReadString();
					break;

				case c_pidInputActions:
					_inputActions = (InputActionCollection)reader.ReadObject(_inputActions, ListItemsNoReferencedSerializer.Instance, typeof(InputActionCollection));
					break;

				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		[System.Reflection.Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected virtual bool ShouldSerializeCursor()
		{
			return _cursor != GetDefaultCursor();
		}

		protected override int GetDefaultFlags()
		{
			return base.GetDefaultFlags() | c_flgPrintable;
		}

		protected virtual Cursor GetDefaultCursor()
		{
			return Cursors.Default;
		}

		protected override void InitRenderObject()
		{
			base.InitRenderObject();
			_cursor = GetDefaultCursor();
		}

		protected override void SetSplitHorzBehavior(SplitBehaviorEnum value)
		{
			if (value == SplitBehaviorEnum.SplitIfLarge || value == SplitBehaviorEnum.SplitIfNeeded || value == SplitBehaviorEnum.SplitNewPage)
			{
				throw new ArgumentException(Localization.Strings.RenderInputBase.Errors.SplittingNotSupported);
			}
		}

		protected override void SetSplitVertBehavior(SplitBehaviorEnum value)
		{
			if (value == SplitBehaviorEnum.SplitIfLarge || value == SplitBehaviorEnum.SplitIfNeeded || value == SplitBehaviorEnum.SplitNewPage)
			{
				throw new ArgumentException(Localization.Strings.RenderInputBase.Errors.SplittingNotSupported);
			}
		}

		/// <summary>Assigns this instance to be a copy of some source object.</summary>
		/// <param name="source">The source object.</param>
		/// <param name="assignDataBinding">Specifies whether data binding should be assigned.</param>
		/// <param name="assignChildren">Specifies whether children should be assigned.</param>
		/// <param name="assignAnchors">Specifies whether anchors should be assigned.</param>
		/// <param name="assignHyperlink">Specifies whether hyperlink should be assigned.</param>
		/// <param name="assignName">Specifies whether name should be assigned.</param>
		/// <param name="assignStyle">Specifies whether style should be assigned.</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderInputBase sourceReal = source as RenderInputBase;
			if (sourceReal != null)
			{
				_statusText = sourceReal._statusText;
				_toolTip = sourceReal._toolTip;
				_cursor = sourceReal._cursor;
				if (sourceReal.HasInputActions)
				{
					foreach (InputAction action in sourceReal._inputActions)
					{
						this.InputActions.Add(action);
					}
				}
				else
				{
					_inputActions = null;
				}
			}
		}

        /// <summary>Gets or sets the a value indicating whether this input control is read-only.</summary>
        public bool ReadOnly
        {
			get { return GetFlag(RenderInputBase.c_flgReadOnly); }
			set { SetFlag(RenderInputBase.c_flgReadOnly, value); }
        }

        /// <summary>Gets or sets the a value indicating whether the current value is printable.</summary>
        public bool Printable
        {
			get { return GetFlag(RenderInputBase.c_flgPrintable); }
			set { SetFlag(RenderInputBase.c_flgPrintable, value); }
        }

        /// <summary>Gets or sets the text to display in StatusBar or StatusStrip controls.</summary>
        public string StatusText
        {
            get { return _statusText != null ? _statusText : string.Empty; }
			set { _statusText = value; }
        }

        /// <summary>Gets or sets the tooltip text to display.</summary>
        public string ToolTip
        {
            get { return _toolTip != null ? _toolTip : string.Empty; }
			set { _toolTip = value; }
        }

		/// <summary>Gets or sets the cursor that is displayed when the mouse pointer is over the button control.</summary>
		public Cursor Cursor
		{
			get { return _cursor; }
			set { _cursor = value; }
		}

        /// <summary>Gets or sets a collection of input actions.</summary>
		[XmlElement]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
        public InputActionCollection InputActions
        {
            get 
            {
				if (_inputActions == null)
				{
					_inputActions = new InputActionCollection();
				}

				return _inputActions; 
            }
        }

		/// <summary>Determines whether the input control has input actions.</summary>
		public bool HasInputActions
		{
			get { return _inputActions != null && _inputActions.Count > 0; }
		}

		protected void OnValueChanged()
		{
			if (_valueChanged != null)
				_valueChanged(this, EventArgs.Empty);

			if (Document != null)
				Document.OnInputValueChanged(this);
		}

		protected virtual void InitControl(FormsControl control, IScriptContext context)
		{
			control.Font = (Font)Style.GetFont(context);
			control.ForeColor = Utils.FromWpfColor(Style.GetTextColor(context));
			Color color = Utils.FromWpfColor(Style.GetBackColor(context));
			control.BackColor = Utils.IsColorEmpty(color) ? Color.White : color;
			control.Cursor = this.Cursor;
            var sc = control as IScalableControl;
            if (sc != null)
                sc.FormsStyle = Document.FormsStyle;
        }

		internal virtual C1PdfAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return C1PdfAcrofieldType.Text;
		}

		internal virtual C1PdfAcrofieldFlags AcrofieldInfoGetFlags(RenderFragment rf)
		{
			return ReadOnly ? C1PdfAcrofieldFlags.ReadOnly : C1PdfAcrofieldFlags.None;
		}

		internal virtual ContentAlignment AcrofieldInfoGetValueAlingment(RenderFragment rf)
		{
			return ContentAlignment.TopLeft;
		}

		internal virtual int AcrofieldInfoGetGroupIndex(RenderFragment rf)
		{
			return -1;
		}

		internal virtual bool AcrofieldInfoGetBorderVisible(RenderFragment rf)
		{
			return true;
		}

		internal virtual string AcrofieldInfoGetValue(RenderFragment rf)
		{
			return string.Empty;
		}

		internal virtual string AcrofieldInfoGetOtherInfo(RenderFragment rf)
		{
			return string.Empty;
		}

		internal override RenderFragment InternalBuildFragment()
		{
			RenderFragment fragment = new RenderInputFragment(this);
			BuildMainFragmentProcessChildren(fragment);
			return fragment;
		}

		/// <summary>
		/// Determines whether a <see cref="FormsControl"/> created by the <see cref="CreateControl"/> method should be init with <see cref="FormsControl.CreateControl"/>
		/// before adding it to logical (not physical) parent.<br/>
		/// Derived classes can override this method to control this behaviour.<br />
		/// </summary>
		public virtual bool IsControlNeededParentForWmPrint()
		{
			return true;
		}
		/// <summary>
		/// Determines whether a <see cref="FormsControl"/> created by the <see cref="CreateControl"/> method should be 
		/// activated to set selection to zero.<br />
		/// Derived classes can override this method to control this behaviour without having actual non-null 
		/// <see cref="FormsControl"/><br />
		/// </summary>
		public virtual bool IsResetSelectionNeeded()
		{
			return false;
		}

		public FormsControl CreateControl(IScriptContext context)
		{
			FormsControl control = (FormsControl)Activator.CreateInstance(GetControlType());
			InitControl(control, context);
			return control;
		}

		#region IValueProvider Members
        
		object IValueProvider.Value
		{
			get
			{
				return this.GetValue();
			}
			set
			{
				this.SetValue(value);
			}
		}

		event EventHandler IValueProvider.ValueChanged
		{
			add
			{
				_valueChanged += value;
			}
			remove
			{
				_valueChanged -= value;
			}
		}

		#endregion

		protected abstract Object GetValue();
        protected abstract void SetValue(Object value);

		protected abstract Type GetControlType();

        #endregion

        #region In-process use only

		private EventHandler _valueChanged;

		public abstract void GetAutoSize(IScriptContext context, ref int width, ref int height);

        #endregion
    }

	//---------------------------------------------------------------------------

	/// <summary>Represents an input button control.</summary>
	public class RenderInputButton : RenderInputButtonBase
	{
		#region Constants

		internal const int c_flgAcceptButton = c_flgMaxRenderInputBase;

		internal new const int c_flgMaxRenderInputButton = c_flgMaxRenderInputBase << 1;

		#endregion

        #region Object Model

        /// <summary>
        /// Initializes a new instance of the RenderInputButton class.
        /// </summary>
        public RenderInputButton() : this((C1PrintDocument)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RenderInputButton class.
        /// </summary>
        /// <param name="text">The text.</param>
        public RenderInputButton(string text) : this((C1PrintDocument)null, text)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RenderInputButton class.
        /// </summary>
        /// <param name="document">The document to which this field belongs.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputButton(C1PrintDocument document) : base(document)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RenderInputButton class.
        /// </summary>
        /// <param name="document">The document to which this field belongs.</param>
        /// <param name="text">The text.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputButton(C1PrintDocument document, string text) : this(document)
        {
            Text = text;
        }

		/// <summary>
		/// Creates an empty render object of the same type for restoring from a state.
		/// </summary>
		/// <returns>Render object.</returns>
		protected override RenderObject CreateSame()
		{
			return new RenderInputButton(Document);
		}

		/// <summary>
		/// Assigns this instance to be a copy of some source object.
		/// </summary>
		/// <param name="source">Source object.</param>
		/// <param name="assignDataBinding">Specifies whether data binding should be assigned.</param>
		/// <param name="assignChildren">Specifies whether children should be assigned.</param>
		/// <param name="assignAnchors">Specifies whether anchors should be assigned.</param>
		/// <param name="assignHyperlink">Specifies whether hyperlink should be assigned.</param>
		/// <param name="assignName">Specifies whether name should be assigned.</param>
		/// <param name="assignStyle">Specifies whether style should be assigned.</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is the accept button.
		/// </summary>
		public bool AcceptButton
		{
			get { return GetFlag(RenderInputButton.c_flgAcceptButton); }
			set { SetFlag(RenderInputButton.c_flgAcceptButton, value); }
		}

		protected override Object GetValue()
		{
			return null;
		}

		protected override void SetValue(Object value)
		{
		}

		protected override Type GetControlType()
		{
			return typeof(ScalableButton);
		}

        protected override void InitControl(FormsControl control, IScriptContext context)
        {
            base.InitControl(control, context);
            var backColor = Utils.FromWpfColor(Style.BackColor);
            control.BackColor = Utils.IsColorEmpty(backColor) ? Control.DefaultBackColor : backColor;
        }

        internal override C1PdfAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return C1PdfAcrofieldType.PushButton;
		}

		internal override C1PdfAcrofieldFlags AcrofieldInfoGetFlags(RenderFragment rf)
		{
			return base.AcrofieldInfoGetFlags(rf);
		}

		internal override string AcrofieldInfoGetOtherInfo(RenderFragment rf)
		{
			return base.AcrofieldInfoGetOtherInfo(rf);
		}

        public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
        {
            using (Style.FontRef font = Style.GetFont(context))
            {
                Size size = ScalableButton.GetAutoSize(Text, (Font)font);
                width = size.Width; height = size.Height;
            }
        }

		#endregion
	}

	/// <summary>Represents the base class for <see cref="RenderInputButton"/>.</summary>
	public abstract class RenderInputButtonBase : RenderInputBase
	{
		#region Constants

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = RenderInputBase.c_pidFirst + 1000; // used by inherited types

		private const int c_pidText = c_pidFirst;
		private const int c_pidTextAlign = c_pidFirst + 1;

		#endregion

        #region Fields

		[XmlAttribute("Text")]
		private string _text;

		[XmlAttribute("TextAlign")]
		private ContentAlignment _textAlign;

        #endregion

        #region Object Model

        /// <summary>
        /// Initializes a new instance of the RenderInputButtonBase class.
        /// </summary>
        public RenderInputButtonBase() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RenderInputButtonBase class.
        /// </summary>
        /// <param name="document">The document to which this field belongs.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputButtonBase(C1PrintDocument document) : base(document)
        {
        }

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidText, _text);
			writer.WriteEnumProp(c_pidTextAlign, (long)_textAlign, (long)GetDefaultTextAlign());
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidText:
					_text = reader.ReadString();
					break;
				case c_pidTextAlign:
					_textAlign = (ContentAlignment)reader.ReadEnum();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeTextAlign()
		{
			return _textAlign != GetDefaultTextAlign();
		}

		protected override Cursor GetDefaultCursor()
		{
			return Cursors.Hand;
		}

		protected override void InitRenderObject()
		{
			base.InitRenderObject();
			_textAlign = GetDefaultTextAlign();
		}

		protected virtual ContentAlignment GetDefaultTextAlign()
		{
			return ContentAlignment.MiddleCenter;
		}

		/// <summary>Assigns this instance to be a copy of some source object.</summary>
		/// <param name="source">The source object.</param>
		/// <param name="assignDataBinding">Specifies whether data binding should be assigned.</param>
		/// <param name="assignChildren">Specifies whether children should be assigned.</param>
		/// <param name="assignAnchors">Specifies whether anchors should be assigned.</param>
		/// <param name="assignHyperlink">Specifies whether hyperlink should be assigned.</param>
		/// <param name="assignName">Specifies whether name should be assigned.</param>
		/// <param name="assignStyle">Specifies whether style should be assigned.</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderInputButtonBase sourceReal = source as RenderInputButtonBase;
			if (sourceReal != null)
			{
				_text = sourceReal._text;
				_textAlign = sourceReal._textAlign;
			}
		}

        /// <summary>Gets or sets the text.</summary>
        public string Text
        {
            get { return _text != null ? _text : string.Empty; }
			set { _text = value; }
        }

		/// <summary>Gets or sets the text alignment.</summary>
		public System.Drawing.ContentAlignment TextAlign
		{
			get { return _textAlign; }
			set { _textAlign = value; }
		}

		//---------------------------------------------------------------------------

        protected override void InitControl(FormsControl control, IScriptContext context)
        {
            base.InitControl(control, context);
			control.Text = Text;
            var buttonControl = control as System.Windows.Forms.ButtonBase;
            if (buttonControl != null)
            {
				buttonControl.Cursor = this.Cursor;
                buttonControl.TextAlign = _textAlign;
            }
        }

		internal override ContentAlignment AcrofieldInfoGetValueAlingment(RenderFragment rf)
		{
			return _textAlign;
		}

		internal override string AcrofieldInfoGetValue(RenderFragment rf)
		{
			return _text;
		}

		internal override string AcrofieldInfoGetOtherInfo(RenderFragment rf)
		{
			return _text;
		}

		#endregion
	}
}
