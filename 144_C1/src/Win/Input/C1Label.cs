using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Input.Localization;
using C1.Win.Input.Utils;
using C1.Win.Input.Validation;
using System.Drawing.Text;
using C1.Win.Input.Base;
using C1.Win.Input.Views;
using C1.Win.Input.Styles;
using C1.Win.Input.Formating;
using C1.Win.Input.Theming;
using System.Globalization;

namespace C1.Win.Input
{
	[C1Description("C1Label", "Represents a Windows label control.")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1Label), "C1Label.png")]
	[Designer("C1.Win.Input.Design.C1LabelDesigner, C1.Win.Input.6.Design, Version=6.0.20223.584")]
	public class C1Label : GaldaZoControl, ILabel, IFormatInfoHolder
	{
		#region Fields

		private bool _useMnemonic;
		private readonly ImageToIconService _imageService;

		internal ILabelView View { get; } = new LabelView();

		private object _dataSource;
		private string _dataMember = string.Empty;
		private Type _dataType = typeof(string);
		private object _value = DBNull.Value;
		private CultureInfo _cultureInfo;
		private FormatType _formatType;
		private ErrorProviderWrapper _errorProvider = new ErrorProviderWrapper();
		private string _customFormat = string.Empty;
		private string _nullText = string.Empty;
		private bool _trimStart;
		private bool _trimEnd = true;
		private Size _cachedSize = Size.Empty;
		#endregion

		#region Initialize
		public C1Label()
			: base(new C1.Win.Input.Theming.LabelThemeProvider())
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Label), this);
			// The view doubles as the layout element used by GetPreferredSize, so it must be
			// assigned before sizing code runs.
			Element = (C1.Framework.Element)View;
			// Auto-size mode is grow-and-shrink, so an auto-sized label also gets smaller when its
			// content shrinks.
			base.SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
			_imageService = new C1.Win.Input.Utils.ImageToIconService();
			_imageService.ControlInvalidated += ImageService_ControlInvalidated;
			_imageService.IconUpdated += ImageService_IconUpdated;
			TextAlign = ContentAlignment.TopLeft;
			ImageAlign = ContentAlignment.MiddleCenter;
			UseMnemonic = true;
			TabStop = false;
			// FormatInfo calls back into this control through IFormatInfoHolder, so it is created
			// after the fields it reads have their defaults.
			FormatInfo = new FormatInfo(this, FormatTarget.ForDisplay);
			// Bindings added directly through DataBindings, not only through DataSource and
			// DataMember, are picked up here to keep both properties in sync.
			DataBindings.CollectionChanged += DataBindingChanged;
		}

		protected override void Dispose(bool disposing)
		{
			// Guards against running the cleanup twice.
			if (IsDisposed) return;
			if (disposing)
			{
				View.Dispose();
				_imageService.Dispose();
			}
			base.Dispose(disposing);
		}

		[C1Category("Appearance")]
		[C1Description("C1Label.Styles", "The C1Label styles.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LabelStyles Styles
		{
			// Returns null when the current theme is not a LabelStyles.
			get { return ThemeProvider.CurrentTheme as LabelStyles; }
			set
			{
				if (ThemeProvider.CurrentTheme != value)
				{
					// The incoming styles are copied into the existing theme object instead of
					// replacing it, so the provider keeps its own instance and later edits to the
					// argument do not affect the control.
					ThemeProvider.CurrentTheme.Copy(value);
				}
			}
		}

		protected override void ApplyStyle()
		{
			View.ApplyStyle(this.ThemeProvider.CurrentTheme);
		}

		private void ImageService_IconUpdated(object sender, IconChangedEventArgs e)
		{
			View.Icon = e.Icon;
		}

		private void ImageService_ControlInvalidated(object sender, EventArgs e)
		{
			base.Invalidate();
		}

		/// <summary>
		/// Hides the TabStop property from the designer and the property grid.
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool TabStop
		{
			get { return base.TabStop; }
			set { base.TabStop = value; }
		}

		/// <summary>
		/// Hides the TabStopChanged event from the designer and the property grid.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabStopChanged
		{
			add { base.TabStopChanged += value; }
			remove { base.TabStopChanged -= value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set
			{
				base.ForeColor = value;
				// The color is mirrored into the default style so that reapplying the theme does
				// not overwrite a color set in code.
				LabelStyles cs = this.ThemeProvider.CurrentTheme as LabelStyles;
				if (cs != null)
				{
					cs.Default.ForeColor = value;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
				LabelStyles cs = this.ThemeProvider.CurrentTheme as LabelStyles;
				if (cs != null)
				{
					cs.Default.BackColor = value;
				}
			}
		}

		/// <summary>
		/// Calculates the preferred height of the control, assuming the image and font you specified. 
		/// </summary>
		/// <param name="proposedSize">The proposed size.</param>
		public override Size GetPreferredSize(Size proposedSize)
		{
			if (this.AutoSize)
			{
				// The layout is redone only when the element is dirty or the control's size
				// differs from the size cached by the last run, which keeps repeated
				// preferred-size queries from relaying out every time.
				if (Element.IsDirty || !_cachedSize.Equals(Size))
				{
					// Laying out once at MinimumSize with auto sizing off, then again with
					// AutoHeight and AutoWidth on, makes the element grow from the minimum, so the
					// result is never smaller than MinimumSize and can shrink back when content
					// shrinks.
					Element.Size = this.MinimumSize;
					Element.SetDirty(true, false);
					Element.Layout();
					Element.AutoHeight = true;
					Element.AutoWidth = true;
					Element.SetDirty(true, false);
					Element.Layout();
					_cachedSize = Element.Size;
				}
				return Element.Size;
			}
			else
			{
				return base.GetPreferredSize(proposedSize);
			}
		}

		protected override Size DefaultSize
		{
			get
			{
				// Width stays at the fixed default; only the height follows the content when
				// AutoSize is on.
				return new Size(
					Consts.Label_DefaultSize.Width,
					this.AutoSize ? GetPreferredSize(Consts.Label_DefaultSize).Height : Consts.Label_DefaultSize.Height);
			}
		}

		/// <summary>
		/// Creates the accessibility object for the Label control.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new Accessibility.LabelAccessibleObject(this);
		}

		#endregion

		#region Localizable properties

		/// <summary>
		/// A value indicating how to trim characters that do not fit in the space available.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Label.Trimming", "A value indicating how to trim characters that do not fit in the space available.")]
		[DefaultValue(StringTrimming.None)]
		public StringTrimming Trimming
		{
			get
			{
				return View.Trimming;
			}
			set
			{
				View.Trimming = value;
			}
		}

		/// <summary>
		/// The text associated with this control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.Text", "The text associated with this control.")]
		[DefaultValue("")]
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design.Core", typeof(UITypeEditor))]
		[SettingsBindable(true)]
		public override string Text
		{
			get
			{
				return View.Text;
			}
			set
			{
				// TextChanged is raised only on a real change; setting the same text again is a
				// no-op.
				if (View.Text != value)
				{
					View.Text = value;
					OnTextChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// A value indicating whether the first character that is preceded by an ampersand (&amp;) is used as the mnemonic key of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.UseMnemonic", "A value indicating whether the first character that is preceded by an ampersand (&) is used as the mnemonic key of the control.")]
		[DefaultValue(true)]
		public bool UseMnemonic
		{
			get
			{
				return _useMnemonic;
			}
			set
			{
				if (_useMnemonic != value)
				{
					this._useMnemonic = value;
					// With mnemonics on, the ampersand prefix is hidden and the next character is
					// used as the access key; with them off, the ampersand is drawn as ordinary
					// text.
					View.HotkeyPrefix = value ? System.Drawing.Text.HotkeyPrefix.Hide : System.Drawing.Text.HotkeyPrefix.None;
				}
			}
		}

		/// <summary>
		/// Gets or sets the C1Icon that is displayed on a label control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Label.Icon", "The C1Icon that is displayed on a label control.")]
		[DefaultValue(null)]
		public C1.Framework.C1Icon Icon
		{
			get
			{
				return _imageService.Icon;
			}
			set
			{
				_imageService.Icon = value;
			}
		}

		/// <summary>
		/// Gets or sets the default icon size of control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.DefaultIconSize", "The default icon size of control.")]
		[DefaultValue(typeof(Size), "16, 16")]
		public Size DefaultIconSize
		{
			get
			{
				return _imageService.DefaultSize;
			}
			set 
			{
				_imageService.DefaultSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of text and image relative to each other.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.TextImageRelation", "The position of text and image relative to each other.")]
		[DefaultValue(TextImageRelation.Overlay)]
		public TextImageRelation TextImageRelation
		{
			get
			{
				return View.TextImageRelation;
			}
			set
			{
				View.TextImageRelation = value;
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the text on the button control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.TextAlign", "The alignment of the text on the button control.")]
		[DefaultValue(ContentAlignment.TopLeft)]
		public virtual ContentAlignment TextAlign
		{
			get
			{
				return View.TextAlign;
			}
			set
			{
				View.TextAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the image on the button control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.ImageAlign", "The alignment of the image on the button control.")]
		[DefaultValue(ContentAlignment.MiddleCenter)]
		public ContentAlignment ImageAlign
		{
			get
			{
				return View.ImageAlign;
			}
			set
			{
				View.ImageAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed on a button control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.Image", "The image that is displayed on a button control.")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Image
		{
			get
			{
				return _imageService.Image;
			}
			set
			{
				_imageService.Image = value;
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image displayed on the button control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.Image", "The image list index value of the image displayed on the button control.")]
		[DefaultValue(-1)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(ImageIndexConverter))]
		public int ImageIndex
		{
			get
			{
				return _imageService.ImageIndex;
			}
			set
			{
				_imageService.ImageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the key accessor for the image in the ImageList property.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.ImageKey", "The key accessor for the image in the ImageList property.")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(ImageKeyConverter))]
		public string ImageKey
		{
			get
			{
				return _imageService.ImageKey;
			}
			set
			{
				_imageService.ImageKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the ImageList that contains the Imagedisplayed on a button control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ButtonBase.ImageList", "The ImageList that contains the Imagedisplayed on a button control.")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ImageList ImageList
		{
			get
			{
				return _imageService.ImageList;
			}
			set
			{
				_imageService.ImageList = value;
			}
		}

		/// <summary>
		/// A value that indicates whether the control resizes based on its contents.
		/// </summary>
		/// <remarks>
		/// The AutoSize property controls whether the extent of the C1Label is determined by the text.
		/// When AutoSize is set to true, the extent of the C1Label is always the size required to display the text. 
		/// This value overrides any size setting you make using the Size property.
		/// </remarks>
		[C1Category("Layout")]
		[C1Description("C1ButtonBase.AutoSize", "A value that indicates whether the control resizes based on its contents.")]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
				if (value)
				{
					// Auto sizing and trimming conflict, since an auto-sized label always has room
					// for its text, so turning AutoSize on clears Trimming. Turning it off does
					// not restore the previous trimming.
					this.Trimming = StringTrimming.None;
				}
			}
		}

		/// <summary>
		/// Gets or sets the ErrorProvider object used to indicate error state of the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1Label.ErrorProvider", "The ErrorProvider object used to indicate error state of the control.")]
		[DefaultValue(null)]
		public ErrorProvider ErrorProvider
		{
			get
			{
				return _errorProvider.GetErrorProvider(this);
			}
			set 
			{
				_errorProvider.SetErrorProvider(value);
			}
		}

		/// <summary>
		/// The height of the control (in pixels), assuming a single line of text is displayed.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1Label.PreferredHeight", "The height of the control (in pixels), assuming a single line of text is displayed.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int PreferredHeight
		{
			get
			{
				return base.PreferredSize.Height;
			}
		}

		/// <summary>
		/// The width of the control (in pixels), assuming a single line of text is displayed.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1Label.PreferredWidth", "The width of the control (in pixels), assuming a single line of text is displayed.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int PreferredWidth
		{
			get
			{
				return base.PreferredSize.Width;
			}
		}

		/// <summary>
		/// Occurs when the value of the AutoSize property changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1Label.TextAlignChanged", "Occurs when the value of the AutoSize property changes.")]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public new event EventHandler AutoSizeChanged
		{
			add
			{
				base.AutoSizeChanged += value;
			}
			remove
			{
				base.AutoSizeChanged -= value;
			}
		}

		/// <summary>
		/// Raises the AutoSizeChanged event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected override void OnAutoSizeChanged(EventArgs e)
		{
			// The view is told first, so the preferred size computed next already reflects the
			// auto-size mode.
			View.SetAutoSize(AutoSize);
			if (AutoSize)
			{
				Size = GetPreferredSize(DefaultSize);
			}
			base.OnAutoSizeChanged(e);
		}

		#endregion

		#region Non-localizable properties

		#region Format

		/// <summary>
		/// Occurs when the value of the TextAlign property changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1Label.TextAlignChanged", "Occurs when the value of the TextAlign property changes.")]
		public event EventHandler TextAlignChanged;

		/// <summary>
		/// Raises the TextAlignChanged event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnTextAlignChanged(EventArgs e)
		{
			if (TextAlignChanged != null)
			{
				TextAlignChanged(this, e);
			}
		}

		/// <summary>
		/// The format used to display the Value property.
		/// </summary>
		/// <seealso cref="FormatType"/>
		/// <seealso cref="CustomFormat"/>
		[C1Category("Format")]
		[C1Description("C1Label.FormatInfo", "The format used to display the Value property.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FormatInfo FormatInfo { get; }

		protected bool ShouldSerializeFormatInfo()
		{
			return ObjectEx.IsSerialized(FormatInfo);
		}

		protected void ResetFormatInfo()
		{
			FormatInfo.Reset();
		}

		private void UpdateText()
		{
			Text = FormatInfo.Format(_value);
		}

		/// <summary>
		/// The CultureInfo used to format the Value property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CultureInfo CultureInfo
		{
			get
			{
				if (_cultureInfo == null)
				{
					// When no culture is set, the current thread culture is read each time, so the
					// formatting follows later culture changes.
					return CultureInfo.CurrentCulture;
				}
				return _cultureInfo;
			}
			set
			{
				if (_cultureInfo != value)
				{
					// Null is rejected, so once a culture is set it cannot be cleared back to
					// following the current culture.
					_cultureInfo = value ?? throw new ArgumentNullException("CultureInfo");
					UpdateText();
				}
			}
		}

		/// <summary>
		/// An enumeration value determining the formatting method, including standard .NET format specifies, custom and programmatic formatting.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1Label.FormatType", "The enumeration value determining the formatting method, including standard .NET format specifies, custom and programmatic formatting.")]
		[DefaultValue(FormatType.DefaultFormat)]
		[TypeConverter(typeof(FormatTypeConverter))]
		public FormatType FormatType
		{
			get
			{
				return _formatType;
			}
			set
			{
				_formatType = value;
				UpdateText();
			}
		}

		/// <summary>
		/// Custom format specifier used if FormatType property is FormatType.CustomFormat.
		/// </summary>
		/// <seealso cref="CustomFormat"/>
		/// <seealso cref="Value"/>
		/// <seealso cref="FormatType"/>
		/// <seealso cref="EmptyAsNull"/>
		/// <seealso cref="NullText"/>
		/// <seealso cref="CultureInfo"/>
		/// <seealso cref="TrimStart"/>
		/// <seealso cref="TrimEnd"/>
		[C1Category("Format")]
		[C1Description("C1Label.CustomFormat", "Custom format specifier used if FormatType property is FormatType.CustomFormat.")]
		[DefaultValue("")]
		public string CustomFormat 
		{ 
			get { return _customFormat; }
			set 
			{
				// Null is stored as an empty string so the formatter never receives null.
				_customFormat = value ?? string.Empty;
				UpdateText();
			}
		}

		/// <summary>
		/// The string representing a DbNull value.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1Label.NullText", "The string representing a DbNull value.")]
		[DefaultValue("")]
		public string NullText
		{
			get { return _nullText; }
			set
			{
				_nullText = value ?? string.Empty;
				UpdateText();
			}
		}

		/// <summary>
		/// Indicates whether empty strings are interpreted as null values (System.DbNull).
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1Label.EmptyAsNull", "Indicates whether empty strings are interpreted as null values (System.DbNull).")]
		[DefaultValue(false)]
		public bool EmptyAsNull { get; set; }

		/// <summary>
		/// Indicates whether leading spaces are removed.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1Label.TrimStart", "Indicates whether leading spaces are removed.")]
		[DefaultValue(false)]
		public bool TrimStart
		{
			get { return _trimStart; }
			set
			{
				_trimStart = value;
				UpdateText();
			}
		}

		/// <summary>
		/// Indicates whether trailing spaces are removed.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1Label.TrimEnd", "Indicates whether trailing spaces are removed.")]
		[DefaultValue(true)]
		public bool TrimEnd
		{
			get { return _trimEnd; }
			set
			{
				_trimEnd = value;
				UpdateText();
			}
		}

		/// <summary>
		/// Returns ErrorProvider.
		/// </summary>
		ErrorProvider IFormatInfoHolder.GetErrorProvider()
		{
			return ErrorProvider;
		}

		/// <summary>
		/// Updates control display.
		/// </summary>
		void IFormatInfoHolder.Update()
		{
			UpdateText();
		}
		#endregion

		#region Data

		/// <summary>
		/// The data source object to which the control is bound.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1Label.DataSource", "The data source object to which the control is bound.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(DataSourceConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[MergableProperty(false)]
		public object DataSource
		{
			get { return _dataSource; }
			set
			{
				if (!object.Equals(value, _dataSource))
				{
					try
					{
						// Any existing Value binding is replaced. A binding is created only when
						// both a source and a member are present; otherwise only the source is
						// stored.
						SetDataBinding(value, _dataMember);

						if (value == null)
							_dataMember = "";
					}
					catch (Exception)
					{
						// If the binding cannot be created, the source is still kept and the
						// member is cleared, so the property reflects the assignment without an
						// active binding.
						_dataSource = value;
						_dataMember = "";
					}
				}
			}
		}

		/// <summary>
		/// The field of the data source object to which the control is bound.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1Label.DataMember", "The field of the data source object to which the control is bound.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design.Core", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[MergableProperty(false)]
		public string DataMember
		{
			get { return _dataMember; }
			set
			{
				// Without a source, the member is only stored and is bound later when DataSource
				// is set.
				if (_dataSource == null)
				{
					_dataMember = value;
					return;
				}
				string oldMember = _dataMember;
				try
				{
					SetDataBinding(_dataSource, value);
				}
				catch (Exception)
				{
					// A member that fails to bind falls back to the previous member; if that also
					// fails, the exception propagates.
					SetDataBinding(_dataSource, oldMember);
				}
			}
		}

		/// <summary>
		/// The type of the Value property.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1Label.DataType", "The type of the Value property.")]
		[TypeConverter(typeof(DataTypeConverter))]
		[DefaultValue(typeof(string))]
		public Type DataType
		{
			get
			{
				return _dataType;
			}
			set
			{
				if (value != _dataType)
				{
					// The current value is converted to the new type before the type is stored, so
					// if ChangeType throws, both the value and the old DataType are left
					// unchanged. Converting to object is skipped because any value already fits
					// it.
					if (!Utils.Util.IsObjectDbNull(_value) && !value.Equals(typeof(object)))
					{
						_value = ObjectEx.ChangeType(_value, value, CultureInfo);
					}

					_dataType = value;

					// DataTypeChanged is raised before the text is reformatted, so handlers see
					// the new type with the old display text.
					OnDataTypeChanged(EventArgs.Empty);
					UpdateText();
				}
			}
		}

		[Browsable(false)]
		public bool ValueIsDbNull
		{
			get { return Utils.Util.IsObjectDbNull(_value); }
		}

		/// <summary>
		/// The current DataType representation of the visual information contained in the control.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1Label.Value", "The current DataType representation of the visual information contained in the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Bindable(true)]
		[TypeConverter(typeof(MultitypeValueConverter))]
		public object Value
		{
			get { return _value; }
			set
			{
				// Value is compared before conversion: an incoming value equal to the stored one
				// (or null when the stored one is null) skips conversion and ValueChanged, but
				// UpdateText below still runs, so the display is refreshed on every set.
				if (value == null && _value != null
					|| !value.Equals(_value))
				{
					// Null and DBNull both end up stored as DBNull.Value, so the field never holds
					// a plain null after a set; NullText is what the formatter is given to show
					// for it.
					if (!Utils.Util.IsObjectDbNull(value))
					{
						// A value already of DataType, or any value when DataType is object, is
						// stored as is; anything else is converted with the control's CultureInfo
						// and a failed conversion throws out of the setter before ValueChanged is
						// raised.
						if (value.GetType().Equals(_dataType) || _dataType.Equals(typeof(object)))
						{
							_value = value;
						}
						else
						{
							_value = ObjectEx.ChangeType(value, _dataType, CultureInfo);
						}
					}
					else
					{
						_value = DBNull.Value;
					}

					OnValueChanged(EventArgs.Empty);
				}
				UpdateText();
			}
		}

		/// <summary>
		/// Only a non-null value is written by the designer serializer.
		/// </summary>
		protected bool ShouldSerializeValue()
		{
			return !Utils.Util.IsObjectDbNull(_value);
		}

		protected void ResetValue()
		{
			Value = DBNull.Value;
		}

		private void SetDataBinding(object dataSource, string dataMember)
		{
			var b = DataBindings["Value"];
			if (b != null)
			{
				DataBindings.Remove(b);
			}

			// A DBNull source is treated like null and creates no binding.
			if (!Utils.Util.IsObjectDbNull(dataSource) && !string.IsNullOrEmpty(dataMember))
			{
				DataBindings.Add(new Binding("Value", dataSource, dataMember));
			}
			else
			{
				_dataSource = dataSource;
			}
		}

		private PropertyDescriptor _memberDescriptor;
		/// <summary>
		/// The descriptor is resolved once and cached until the Value binding changes.
		/// </summary>
		private PropertyDescriptor MemberDescriptor
		{
			get
			{
				if (_memberDescriptor == null)
				{
					var b = DataBindings["Value"];
					var cm = b.BindingManagerBase as CurrencyManager;
					if (b != null && cm != null)
					{
						var pdc = cm.GetItemProperties();
						_memberDescriptor = pdc[b.BindingMemberInfo.BindingField];
					}
				}
				return _memberDescriptor;
			}
		}

		private void DataBindingChanged(object sender, CollectionChangeEventArgs e)
		{
			Binding b = DataBindings["Value"];
			if (b != null)
			{
				// Only changes to the Value binding are handled; changes to other bindings leave
				// the data properties alone.
				if (e.Element != null && !e.Element.Equals(b))
				{
					return;
				}

				_dataSource = b.DataSource;
				_dataMember = b.BindingMemberInfo.BindingMember;
				_memberDescriptor = null;

				// In the designer, DataType follows the bound field's property type. If converting
				// the current value to that type fails, the value is cleared first so the type
				// change cannot fail again on conversion.
				if (DesignMode && b.BindingManagerBase != null && this.MemberDescriptor != null)
				{
					try
					{
						DataType = this.MemberDescriptor.PropertyType;
					}
					catch (Exception)
					{
						Value = DBNull.Value;
						DataType = this.MemberDescriptor.PropertyType;
					}
				}
			}
			else
			{
				// With no Value binding left, only the member is cleared; the last data source is
				// kept.
				_dataMember = "";
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the value of the DataType property changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1Label.DataTypeChanged", "Occurs when the value of the DataType property changes.")]
		public event EventHandler DataTypeChanged;

		/// <summary>
		/// Raises the DataTypeChanged event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnDataTypeChanged(EventArgs e)
		{
			if (DataTypeChanged != null)
			{
				DataTypeChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when the value of the Value property changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1Label.ValueChanged", "Occurs when the value of the Value property changes.")]
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raises the ValueChanged event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}

		#endregion

		#region IFormatInfoHolder Members

		MaskInfo IFormatInfoHolder.MaskInfo
		{
			get { return null; }
		}

		/// <summary>
		/// A label has no input to validate, so it never reports an error state to the formatter.
		/// </summary>
		bool IFormatInfoHolder.IsErrorState()
		{
			return false;
		}

		Control IFormatInfoHolder.GetControl()
		{
			return this;
		}

		#endregion

		#endregion

	}
}
