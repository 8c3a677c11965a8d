using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Framework;
using C1.Util.Win;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Styles;

namespace C1.Win.Input.Base
{
	/// <summary>
	/// An abstract <see cref="C1ButtonBase{TView}" /> base class that contains base class implementation of corresponding controls.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class C1ButtonBase : GaldaZoControl, IButtonBase
	{
		/// <summary>
		/// Window message that tells a control whether keyboard cues (access-key underlines, focus
		/// rectangles) are shown or hidden; its low word carries the action and its high word the
		/// flags.
		/// </summary>
		private const int WM_UPDATEUISTATE = 0x0128;
		private const int UIS_SET = 1;
		private const int UIS_CLEAR = 2;
		private const int UISF_HIDEACCEL = 2;

		private readonly Utils.ImageToIconService _imageService;

		internal abstract IButtonBaseView View { get; }

		private Size _cachedSize = System.Drawing.Size.Empty;

		/// <summary>
		/// Initializes a new instance of the C1ButtonBase class.
		/// </summary>
		/// <param name="provider">Theme provider instance</param>
		protected C1ButtonBase(Themes.BaseThemeProvider provider)
			: base(provider)
		{
            // StandardClick lets the base control raise Click from mouse input; derived button
            // controls turn it off again and raise Click themselves on mouse up.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.StandardClick | ControlStyles.CacheText | ControlStyles.OptimizedDoubleBuffer, true);

            _imageService = new Utils.ImageToIconService();
			_imageService.ControlInvalidated += ImageService_ControlInvalidated;
			_imageService.IconUpdated += ImageService_IconUpdated;

			ImageAlign = ContentAlignment.MiddleCenter;
			TextAlign = ContentAlignment.MiddleCenter;
			UseMnemonic = true;

			// The view is also the root element for layout and painting, so View must already be
			// usable here: the abstract property is read from the constructor, before any derived
			// constructor body has run.
			Element = (C1.Framework.Element)View;
			// Runs after the view is attached, so theme colors and the background image reach the
			// element from the start.
			ApplyStyle();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the C1ButtonBase, and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">If true (recommended) any references that the current instance might hold are released.</param>
		protected override void Dispose(bool disposing)
		{
			// multiple call protection
			if (IsDisposed)
			{
				// Dispose can be called more than once; View and the image service must be
				// disposed only once.
				return;
			}

			if (disposing)
			{
				View.Dispose();
				_imageService.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Applies style from current style.
		/// </summary>
		protected override void ApplyStyle()
		{
			// The view takes the theme first and the base class then applies the background image
			// onto the element style, so the image is not overwritten by theme values.
			View.ApplyStyle(ThemeProvider.CurrentTheme);
			base.ApplyStyle();
		}

		private void ImageService_IconUpdated(object sender, IconChangedEventArgs e)
		{
			// The image service turns Image, ImageIndex, ImageKey or ImageList into one icon and
			// pushes it here, so the view only ever draws an icon.
			View.Icon = e.Icon;
		}

		private void ImageService_ControlInvalidated(object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the button is the default button.
		/// </summary>
		protected bool IsDefault
		{
			get
			{
				return View.IsDefault;
			}
			set
			{
				View.IsDefault = value;
			}
		}

		#region Properties

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				// Setting the color also writes it into the current theme's default style, because
				// the view paints from the theme, not from the control's color. For check-box
				// themes both the text part and the button part take it.
				base.ForeColor = value;

				if (ThemeProvider.CurrentTheme is ButtonBaseStyles style)
				{
					style.Default.ForeColor = value;
				}
				else if (ThemeProvider.CurrentTheme is CheckBoxBaseStyles checkBoxStyles)
				{
					checkBoxStyles.Normal.Text.Default.ForeColor = value;
					checkBoxStyles.Button.Default.ForeColor = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// Works the same way as ForeColor: the color is copied into the theme's default
				// style so the view actually paints it.
				base.BackColor = value;

				if (ThemeProvider.CurrentTheme is ButtonBaseStyles style)
				{
					style.Default.BackColor = value;
				}
				else if (ThemeProvider.CurrentTheme is CheckBoxBaseStyles checkBoxStyles)
				{
					checkBoxStyles.Normal.Text.Default.BackColor = value;
					checkBoxStyles.Button.Default.BackColor = value;
				}
			}
		}

		/// <summary>
		/// Gets the height and width, in pixels, of the bounding rectangle that cell can be fitted into
		/// </summary>
		/// <param name="proposedSize">The Size proposed by the control's container</param>
		public override Size GetPreferredSize(Size proposedSize)
		{
			if (AutoSize)
			{
				// The layout is redone only when the element is dirty or the control size differs
				// from the last computed size. Otherwise the cached element size is returned,
				// which keeps repeated layout calls cheap.
				if (Element.IsDirty || !_cachedSize.Equals(Size))
				{
					// The element is first laid out at MinimumSize with auto-size off, then laid
					// out again with auto width and height. The second pass therefore grows from
					// the minimum instead of from the old, possibly larger size.
					Element.Size = MinimumSize;
					Element.SetDirty(true, false);
					Element.Layout();

					Element.AutoHeight = true;
					Element.AutoWidth = true;
					Element.SetDirty(true, false);
					Element.Layout();

					// The result is remembered so that the next call with an unchanged Size skips
					// the two layout passes.
					_cachedSize = Element.Size;
				}

				return Element.Size;
			}
			// With AutoSize off, the element's content size is ignored and normal Windows Forms
			// sizing applies.
			return base.GetPreferredSize(proposedSize);
		}

		/// <summary>
		/// Gets the default Input Method Editor (IME) mode supported by the control.
		/// </summary>
		protected override ImeMode DefaultImeMode => ImeMode.Disable;

		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override Size DefaultSize => Utils.Consts.Button_DefaultSize;

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows Message to process.</param>
		protected override void WndProc(ref Message m)
		{
			// Only reacts while mnemonics are on; with UseMnemonic false the prefix stays None
			// whatever the system asks.
			if (m.Msg == WM_UPDATEUISTATE && UseMnemonic)
			{
				// keyboard cues are to be shown, show the hotkey prefix
				if (Win32.LOWORDU(m.WParam) == UIS_CLEAR && Win32.HIWORDU(m.WParam) == UISF_HIDEACCEL)
				{
					View.HotkeyPrefix = HotkeyPrefix.Show;
				}

				// keyboard cues are to be hidden, hide the hotkey prefix
				if (Win32.LOWORDU(m.WParam) == UIS_SET)
				{
					View.HotkeyPrefix = HotkeyPrefix.Hide;
				}
			}

			// The message is always passed on so that the base control keeps its own keyboard-cue
			// state.
			base.WndProc(ref m);
		}

		/// <summary>
		/// Indicates how to trim characters that do not fit in the space available.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.Trimming", "A value indicationg how to trim characters that do not fit in the space available.")]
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
		/// Gets or sets the text associated with this control.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.Text", "The text associated with this control.")]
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
				// Equal text is ignored, so TextChanged and a relayout happen only on a real
				// change.
				if (View.Text != value)
				{
					View.Text = value;
					OnTextChanged(EventArgs.Empty);
					if (AutoSize)
					{
						// An auto-sized control has to measure again because the text width
						// changed.
						PerformLayout();
					}
				}
			}
		}

		private bool _useMnemonic;

		/// <summary>
		/// Gets or sets a value indicating whether the first character that is preceded by an ampersand (&amp;) is used as the mnemonic key of the control.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.UseMnemonic", "A value indicating whether the first character that is preceded by an ampersand (&) is used as the mnemonic key of the control.")]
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
					_useMnemonic = value;
					// With mnemonics on, the prefix starts hidden until the system asks to show
					// keyboard cues (see WndProc). With them off, the ampersand is drawn as a
					// plain character.
					View.HotkeyPrefix = value ? HotkeyPrefix.Hide : HotkeyPrefix.None;
				}
			}
		}

		/// <summary>
		/// Gets or sets a C1Icon that is displayed on a button control.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.Icon", "The C1Icon that is displayed on a button control.")]
		[DefaultValue(null)]
		public C1Icon Icon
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
		/// Gets or sets the default size of the C1Icon.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.DefaultIconSize", "The default icon size of control.")]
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
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.TextImageRelation", "The position of text and image relative to each other.")]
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
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.TextAlign", "The alignment of the text on the button control.")]
		[DefaultValue(ContentAlignment.MiddleCenter)]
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
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.ImageAlign", "The alignment of the image on the button control.")]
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
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.Image", "The image that is displayed on a button control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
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
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.Image", "The image list index value of the image displayed on the button control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(ImageIndexConverter))]
		[DefaultValue(-1)]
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
		/// Gets or sets the key accessor for the image in the ImageList assigned to the control.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.ImageKey", "The key accessor for the image in the ImageList property.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(ImageKeyConverter))]
		[DefaultValue("")]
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
		[C1.Win.Input.Localization.C1Category("Appearance")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.ImageList", "The ImageList that contains the Imagedisplayed on a button control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(null)]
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
		#endregion

		#region event

		/// <summary>
		/// Gets or sets a value that indicates whether the control resizes based on its contents.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Layout")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.AutoSize", "A value that indicates whether the control resizes based on its contents.")]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				if (base.AutoSize != value)
				{
					// The view is told first, then the base property is set. Setting the base
					// property raises AutoSizeChanged and layout, which should see the view
					// already switched.
					View.SetAutoSize(value);
					if (value)
					{
						// Trimming is turned off because an auto-sized control grows to fit its
						// text, so nothing is left to cut.
						Trimming = StringTrimming.None;
					}
					base.AutoSize = value;
				}
			}
		}

		/// <summary>
		/// Occurs when the AutoSize property changes.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Property Changed")]
		[C1.Win.Input.Localization.C1Description("C1ButtonBase.AutoSizeChanged", "Occurs when the AutoSize property changes.")]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public new event EventHandler AutoSizeChanged
		{
			add { base.AutoSizeChanged += value; }
			remove { base.AutoSizeChanged -= value; }
		}
		#endregion

		/// <summary>
		/// Raises the KeyDown event.
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Enter clicks at once on key down, with no pressed state shown.
			if (e.KeyCode == Keys.Enter && !e.Handled)
			{
				OnClick(EventArgs.Empty);
				e.Handled = true;
			}

			if (e.KeyCode == Keys.Space && !e.Handled)
			{
				// Space only presses the button on key down; the click follows on key up (see
				// OnKeyUp), as with a standard button.
				View.IsPressed = true;
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Raises the KeyUp event.
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data.</param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			// A click needs the pressed state set by Space key down. A key up with no matching key
			// down, or after Escape, does nothing.
			if(e.KeyCode == Keys.Space && !e.Handled && View.IsPressed)
			{
				OnClick(EventArgs.Empty);
				View.IsPressed = false;
				e.Handled = true;
			}

			if (e.KeyCode == Keys.Escape && !e.Handled)
			{
				// Escape cancels a press started with Space, so the following Space key up will
				// not click.
				View.IsPressed = false;
				e.Handled = true;
			}
			base.OnKeyUp(e);
		}

		/// <summary>
		/// Fire when Mouse up.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// The captured element is preferred, so a release outside the button still clears the
			// pressed state it set on mouse down.
			var item = CapturedElement ?? HitTest(e.Location);

			if (item is IButtonBaseView && item.IsPressed && e.Button == MouseButtons.Left)
			{
				item.IsPressed = false;
			}            
			base.OnMouseUp(e);			
		}

		/// <summary>
		/// Fire Click event.
		/// </summary>
		internal void RaiseClick()
		{
			OnClick(EventArgs.Empty);
		}
		
		/// <summary>
		/// Fire When got the focus.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			if (IsDisposed)
			{
				return;
			}

			// Focus goes to the root element only when no inner element already holds focus, so
			// the focused element is kept when focus returns.
			if (FocusedElement == null)
			{
				Focus(Element);
			}

			base.OnGotFocus(e);
		}

		/// <summary>
		/// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
		/// </summary>
		/// <param name="keyData">One of the System.Windows.Forms.Keys values.</param>
		protected override bool IsInputKey(Keys keyData)
		{
			// Without per-element focus handling, the control keeps all keys except Tab,
			// Shift+Tab, Left and Right. Those still move focus between controls.
			if (!HandleElementFocus)
			{
				switch (keyData)
				{
					case Keys.Tab:
					case Keys.Shift | Keys.Tab:
					case Keys.Right:
					case Keys.Left:
						return false;
				}
				return true;
			}
			return base.IsInputKey(keyData);
		}
	}
}
