/*
 * Keeps three sets of editors in step for a single color: RGBA numeric boxes, HSL numeric boxes
 * and a spectrum picker, with a checkered preview that shows the current color. A change in any
 * editor builds a Color and passes it to UpdatePad, which writes it back into the other editors
 * and the preview. While it does so, the _updating flag mutes the ValueChanged and ColorChanged
 * callbacks those writes cause. SelectedColor feeds the editors whenever it changes, but the
 * editors write back to SelectedColor only when OK is clicked or Enter is pressed, which then
 * raises ColorPicked. OnApplyTemplate must run first, since it looks up the template parts and
 * wires the handlers; before that, UpdatePad does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using C1.CodeGeneration;
using BELVIVAN.Input;
using BELVIVAN.Core;

namespace BELVIVAN.ColorPicker
{
	/// <summary>
	///  Represents a element of <see cref="C1AdvancedColorPicker"/>
	/// </summary>
	[C1Control]
	[C1TemplatePart(Name = "Preview", Type = typeof(C1CheckeredBorder))]
	[C1TemplatePart(Name = "InputRed", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[C1TemplatePart(Name = "InputGreen", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[C1TemplatePart(Name = "InputBlue", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[C1TemplatePart(Name = "InputLuminance", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[C1TemplatePart(Name = "InputHue", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[C1TemplatePart(Name = "InputSaturation", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[C1TemplatePart(Name = "InputAlpha", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[C1TemplatePart(Name = "InputWeb", Type = typeof(C1HexColorBox))]
	[C1TemplatePart(Name = "Spectrum", Type = typeof(C1SpectrumColorPicker))]
	[C1TemplatePart(Name = "OkButton", Type = typeof(System.Windows.Controls.Button))]
	[TemplatePart(Name = "Preview", Type = typeof(C1CheckeredBorder))]
	[TemplatePart(Name = "InputRed", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[TemplatePart(Name = "InputGreen", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[TemplatePart(Name = "InputBlue", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[TemplatePart(Name = "InputLuminance", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[TemplatePart(Name = "InputHue", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[TemplatePart(Name = "InputSaturation", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[TemplatePart(Name = "InputAlpha", Type = typeof(BELVIVAN.Input.C1NumericBox))]
	[TemplatePart(Name = "InputWeb", Type = typeof(C1HexColorBox))]
	[TemplatePart(Name = "Spectrum", Type = typeof(C1SpectrumColorPicker))]
	[TemplatePart(Name = "OkButton", Type = typeof(System.Windows.Controls.Button))]
	public class C1AdvancedColorPickerPart : C1View, System.ComponentModel.IComponent, IDisposable
	{
		// The attributed fields sit beside the dependency properties declared below; the public
		// accessors read and write through GetValue and SetValue, not through these fields.
		[C1DependencyProperty]
		private System.Windows.Media.Color _selectedColor = System.Windows.Media.Colors.Black;
		[C1DependencyProperty]
		private bool _showAlphaChannel = true;
		[C1DependencyProperty]
		private System.Windows.Media.Brush _mouseOverBorderBrush;
		[C1DependencyProperty]
		private System.Windows.Media.Brush _mouseOverBrush;
		[C1DependencyProperty]
		private System.Windows.Media.Brush _pressedBrush;
		[C1DependencyProperty]
		private System.Windows.Media.Brush _focusBrush;
		[C1DependencyProperty]
		private System.Windows.Media.Brush _inputBackground;
		[C1DependencyProperty]
		private System.Windows.Media.Brush _inputForeground;
		[C1DependencyProperty]
		private System.Windows.Media.Brush _actualInputForeground;

		// Re-entrancy guard that is true only while UpdatePad runs; RgbaChanged, HslChanged and
		// nested UpdatePad calls return at once while it is set, so writing into one editor
		// doesn't cascade back through the others.
		private bool _updating;
		// Template parts stay null until OnApplyTemplate; InitializeUI and UpdatePad dereference
		// the preview, all seven numeric boxes, the spectrum and the OK button without null
		// checks, so a template that lacks any of them throws there.
		private C1CheckeredBorder _elementPreview;
		private BELVIVAN.Input.C1NumericBox _elementInputRed;
		private BELVIVAN.Input.C1NumericBox _elementInputGreen;
		private BELVIVAN.Input.C1NumericBox _elementInputBlue;
		private BELVIVAN.Input.C1NumericBox _elementInputLuminance;
		private BELVIVAN.Input.C1NumericBox _elementInputHue;
		private BELVIVAN.Input.C1NumericBox _elementInputSaturation;
		private BELVIVAN.Input.C1NumericBox _elementInputAlpha;
		private C1HexColorBox _elementInputWeb;
		private C1SpectrumColorPicker _elementSpectrum;
		private System.Windows.Controls.Button _elementOkButton;

		#region Dependency Properties

		/// <summary>Gets or sets the selected color.</summary>
		/// <remarks>
		///   <para>If the value type is not <see cref="System.Windows.Media.Color" />, the value must support conversion to that type (for example, if it's the string <c>#FFFFFF</c>, it will be converted to the white color automatically).</para>
		/// </remarks>
		public System.Windows.Media.Color SelectedColor
		{
			get
			{
				return (System.Windows.Media.Color)GetValue(SelectedColorProperty);
			}
			set
			{
				SetValue(SelectedColorProperty, value);
			}
		}

		// Defaults to Black; the change callback pushes the new value into every editor.
		public static readonly DependencyProperty SelectedColorProperty =
			DependencyPropertyEx.Register<C1AdvancedColorPickerPart, System.Windows.Media.Color>("SelectedColor",
				(System.Windows.Media.Colors.Black),
				null,
				delegate(C1AdvancedColorPickerPart c, System.Windows.Media.Color o, System.Windows.Media.Color n)
			{
				c.OnSelectedColorChanged();
			},
			false);

		// All flags are true, so RGB, HSL, spectrum, alpha and preview are all rewritten. A value
		// set before the template is applied is dropped here by UpdatePad's early return, and
		// InitializeUI picks it up later.
		private void OnSelectedColorChanged()
		{
			this.UpdatePad(SelectedColor, true, true, true, true);
		}

		/// <summary>Gets or sets the value indicating whether alpha channel of <see cref="SelectedColorProperty"/> is shown in UI.</summary>
		public bool ShowAlphaChannel
		{
			get
			{
				return (bool)GetValue(ShowAlphaChannelProperty);
			}
			set
			{
				SetValue(ShowAlphaChannelProperty, value);
			}
		}

		// The change callback is empty, and nothing in this class reads ShowAlphaChannel; the
		// alpha box is updated either way.
		public static readonly DependencyProperty ShowAlphaChannelProperty =
			DependencyPropertyEx.Register<C1AdvancedColorPickerPart, bool>("ShowAlphaChannel",
				(true),
				null,
				delegate(C1AdvancedColorPickerPart c, bool o, bool n)
			{
			},
			false);

		/// <summary>Gets or sets the border brush used when mouse is over the editor.</summary>
		public System.Windows.Media.Brush MouseOverBorderBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(MouseOverBorderBrushProperty);
			}
			set
			{
				SetValue(MouseOverBorderBrushProperty, value);
			}
		}

		public static readonly DependencyProperty MouseOverBorderBrushProperty =
			DependencyPropertyEx.Register<C1AdvancedColorPickerPart, System.Windows.Media.Brush>("MouseOverBorderBrush",
				(null),
				null,
				delegate(C1AdvancedColorPickerPart c, System.Windows.Media.Brush o, System.Windows.Media.Brush n)
			{
			},
			false);

		/// <summary>Gets or sets the brush used to draw highlighted rectangle when mouse is over a cell.</summary>
		public System.Windows.Media.Brush MouseOverBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(MouseOverBrushProperty);
			}
			set
			{
				SetValue(MouseOverBrushProperty, value);
			}
		}

		public static readonly DependencyProperty MouseOverBrushProperty =
			DependencyPropertyEx.Register<C1AdvancedColorPickerPart, System.Windows.Media.Brush>("MouseOverBrush",
				(null),
				null,
				delegate(C1AdvancedColorPickerPart c, System.Windows.Media.Brush o, System.Windows.Media.Brush n)
			{
			},
			false);

		/// <summary>Gets or sets the brush used when the element is pressed.</summary>
		public System.Windows.Media.Brush PressedBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(PressedBrushProperty);
			}
			set
			{
				SetValue(PressedBrushProperty, value);
			}
		}

		public static readonly DependencyProperty PressedBrushProperty =
			DependencyPropertyEx.Register<C1AdvancedColorPickerPart, System.Windows.Media.Brush>("PressedBrush",
				(null),
				null,
				delegate(C1AdvancedColorPickerPart c, System.Windows.Media.Brush o, System.Windows.Media.Brush n)
			{
			},
			false);

		/// <summary>Gets or sets the brush used to draw border rectangle when a cell has focus.</summary>
		public System.Windows.Media.Brush FocusBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(FocusBrushProperty);
			}
			set
			{
				SetValue(FocusBrushProperty, value);
			}
		}

		public static readonly DependencyProperty FocusBrushProperty =
			DependencyPropertyEx.Register<C1AdvancedColorPickerPart, System.Windows.Media.Brush>("FocusBrush",
				(null),
				null,
				delegate(C1AdvancedColorPickerPart c, System.Windows.Media.Brush o, System.Windows.Media.Brush n)
			{
			},
			false);

		/// <summary>Gets or sets the background in input elements contained in this color picker.</summary>
		public System.Windows.Media.Brush InputBackground
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(InputBackgroundProperty);
			}
			set
			{
				SetValue(InputBackgroundProperty, value);
			}
		}

		public static readonly DependencyProperty InputBackgroundProperty =
			DependencyPropertyEx.Register<C1AdvancedColorPickerPart, System.Windows.Media.Brush>("InputBackground",
				(null),
				null,
				delegate(C1AdvancedColorPickerPart c, System.Windows.Media.Brush o, System.Windows.Media.Brush n)
			{
			},
			false);

		/// <summary>Gets or sets the foreground in input elements contained in this color picker.</summary>
		public System.Windows.Media.Brush InputForeground
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(InputForegroundProperty);
			}
			set
			{
				SetValue(InputForegroundProperty, value);
			}
		}

		public static readonly DependencyProperty InputForegroundProperty =
			DependencyPropertyEx.Register<C1AdvancedColorPickerPart, System.Windows.Media.Brush>("InputForeground",
				(null),
				null,
				delegate(C1AdvancedColorPickerPart c, System.Windows.Media.Brush o, System.Windows.Media.Brush n)
			{
				c.OnInputForegroundChanged();
			},
			false);

		// InputForeground wins when it is set, and a null value falls back to the control's
		// Foreground; the same expression runs here, in OnForegroundChanged and in InitializeUI,
		// so a change to either source keeps the result current.
		private void OnInputForegroundChanged()
		{
			ActualInputForeground = InputForeground ?? Foreground;
		}

		protected override void OnForegroundChanged()
		{
			base.OnForegroundChanged();
			ActualInputForeground = InputForeground ?? Foreground;
		}

		/// <summary>Gets the foreground in input elements contained in this color picker.</summary>
		public System.Windows.Media.Brush ActualInputForeground
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(ActualInputForegroundProperty);
			}
			set
			{
				SetValue(ActualInputForegroundProperty, value);
			}
		}

		public static readonly DependencyProperty ActualInputForegroundProperty =
			DependencyPropertyEx.Register<C1AdvancedColorPickerPart, System.Windows.Media.Brush>("ActualInputForeground",
				(null),
				null,
				delegate(C1AdvancedColorPickerPart c, System.Windows.Media.Brush o, System.Windows.Media.Brush n)
			{
			},
			false);

		#endregion Dependency Properties

		#region Events

		/// <summary>
		///   Occurs when user picks a color.
		/// </summary>
		public event System.EventHandler ColorPicked;

		#endregion

		// Handles any of the R, G, B or A boxes by composing a color from all four. Convert.ToByte
		// rounds half to even (127.5 becomes 128) and throws outside 0 to 255, which the 0 to 255
		// limits set in InitializeUI are meant to prevent.
		private void RgbaChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			if (this._updating)
				return;

			var color = Color.FromArgb(
				Convert.ToByte(this._elementInputAlpha.Value),
				Convert.ToByte(this._elementInputRed.Value),
				Convert.ToByte(this._elementInputGreen.Value),
				Convert.ToByte(this._elementInputBlue.Value));

			// updateRGB is false, so the box being typed in is not rewritten mid-edit; HSL,
			// spectrum, alpha and preview follow.
			this.UpdatePad(color, false, true, true, true);
		}

		// Hue arrives in degrees and saturation and luminance in percent, and each is scaled to 0
		// to 1 for C1HslColor; for example, hue 180 becomes 0.5 and saturation 40 becomes 0.4.
		private void HslChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			if (this._updating)
				return;

			var color = C1HslColor.ToColor(
				(float)(this._elementInputHue.Value / 360.0),
				(float)(this._elementInputSaturation.Value / 100.0),
				(float)(this._elementInputLuminance.Value / 100.0));

			// HSL boxes are skipped so the edited value keeps the user's number rather than a
			// round-tripped one. updateAlpha is false, so the alpha of the converted color is
			// replaced by the alpha box value.
			this.UpdatePad(color, true, false, true, false);
		}

		// Raised by the spectrum's ColorChanged; every editor except the spectrum is refreshed,
		// and the alpha box takes the spectrum color's alpha.
		private void UpdatePadFromHSLVisual(object sender, System.EventArgs e)
		{
			this.UpdatePad(this._elementSpectrum.Color, true, true, false, true);
		}

		// Same composition as RgbaChanged, but with updateAlpha false the alpha box is left
		// untouched, and there is no _updating check here (UpdatePad still applies it).
		private void UpdatePadFromRGBAInputs()
		{
			var color = Color.FromArgb(
				Convert.ToByte(this._elementInputAlpha.Value),
				Convert.ToByte(this._elementInputRed.Value),
				Convert.ToByte(this._elementInputGreen.Value),
				Convert.ToByte(this._elementInputBlue.Value));

			this.UpdatePad(color, false, true, true, false);
		}

		// Commits the preview color, not the raw box values, so the committed color is whatever
		// UpdatePad last rendered. Setting SelectedColor re-syncs every editor before ColorPicked
		// is raised.
		private void _elementOkButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.SelectedColor = this.GetCurrentAdvancedColor();
			this.RaiseColorPicked();
		}

		// Registered with handledEventsToo, so Enter is caught even when a child box has already
		// handled it; marking it handled stops it going further up.
		private void HandleKeyboard(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				this.SelectedColor = this.GetCurrentAdvancedColor();
				e.Handled = true;
				this.RaiseColorPicked();
			}
		}

		private void RaiseColorPicked()
		{
			ColorPicked?.Invoke(this, new EventArgs());
		}

		// Relies on UpdatePad having set Background to a SolidColorBrush, which first happens in
		// InitializeUI during OnApplyTemplate.
		private Color GetCurrentAdvancedColor()
		{
			return ((SolidColorBrush)this._elementPreview.Background).Color;
		}

		// The flags pick which editors to rewrite, so the editor that produced the color is left
		// alone; the preview is always rewritten. Nothing happens before the template is applied
		// or while another update is in progress.
		private void UpdatePad(System.Windows.Media.Color color, bool updateRGB, bool updateHSLFields, bool updatePad, bool updateAlpha)
		{
			if (!this.IsUIInitialized)
				return;

			if (this._updating)
				return;

			this._updating = true;
			// Keeps the alpha already in the alpha box; the cast truncates the double, so 200.7
			// becomes 200.
			if (!updateAlpha)
				color.A = (byte)this._elementInputAlpha.Value;

			if (updateRGB)
			{
				this._elementInputRed.Value = Convert.ToDouble(color.R);
				this._elementInputGreen.Value = Convert.ToDouble(color.G);
				this._elementInputBlue.Value = Convert.ToDouble(color.B);
			}

			if (updateHSLFields)
			{
				// C1HslColor components are scaled back to the box ranges, the inverse of
				// HslChanged; for example, a hue of 0.25 shows as 90.
				var hsl = new C1HslColor(color);
				this._elementInputHue.Value = hsl.Hue * 360.0f;
				this._elementInputSaturation.Value = hsl.Saturation * 100.0f;
				this._elementInputLuminance.Value = hsl.Luminance * 100.0f;
			}

			// Setting the spectrum raises its ColorChanged, which calls UpdatePadFromHSLVisual,
			// but the guard is still set so that call returns at once.
			if (updatePad)
				this._elementSpectrum.Color = color;

			if (updateAlpha)
				this._elementInputAlpha.Value = color.A;

			// The preview is written last with a fresh SolidColorBrush, which
			// GetCurrentAdvancedColor reads back, and only then is the guard released.
			this._elementPreview.Background = (Brush)new SolidColorBrush(color);
			this._updating = false;
		}

		// Points the default style key at this type so the themed style defined for the part is
		// applied.
		static C1AdvancedColorPickerPart()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1AdvancedColorPickerPart), new FrameworkPropertyMetadata(typeof(C1AdvancedColorPickerPart)));
		}

		/// <summary>
		///	 Initializes a new instance of the <see cref="C1AdvancedColorPickerPart"/> class.
		/// </summary>
		public C1AdvancedColorPickerPart()
		{
			// The theme is resolved from this element at construction and kept in the internal
			// Theme property.
			Theme = ThemeEx.ForContext(this);
			C1.Util.Licensing.LicenseHelper.Validate(typeof(C1AdvancedColorPickerPart), this);
		}

		// True from OnApplyTemplate until Dispose; UpdatePad does nothing while it is false.
		private bool IsUIInitialized { get; set; }

		public override void OnApplyTemplate()
		{
			var _ = IsUIInitialized;
			base.OnApplyTemplate();
			// Set before the parts are fetched so that InitializeUI's first UpdatePad call is not
			// skipped.
			IsUIInitialized = true;
			this._elementPreview = this.GetTemplateChild("Preview") as C1CheckeredBorder;
			this._elementInputRed = this.GetTemplateChild("InputRed") as BELVIVAN.Input.C1NumericBox;
			this._elementInputGreen = this.GetTemplateChild("InputGreen") as BELVIVAN.Input.C1NumericBox;
			this._elementInputBlue = this.GetTemplateChild("InputBlue") as BELVIVAN.Input.C1NumericBox;
			this._elementInputLuminance = this.GetTemplateChild("InputLuminance") as BELVIVAN.Input.C1NumericBox;
			this._elementInputHue = this.GetTemplateChild("InputHue") as BELVIVAN.Input.C1NumericBox;
			this._elementInputSaturation = this.GetTemplateChild("InputSaturation") as BELVIVAN.Input.C1NumericBox;
			this._elementInputAlpha = this.GetTemplateChild("InputAlpha") as BELVIVAN.Input.C1NumericBox;
			this._elementInputWeb = this.GetTemplateChild("InputWeb") as C1HexColorBox;
			this._elementSpectrum = this.GetTemplateChild("Spectrum") as C1SpectrumColorPicker;
			this._elementOkButton = this.GetTemplateChild("OkButton") as System.Windows.Controls.Button;
			// Wires the parts only after every lookup, because InitializeUI uses several of them
			// together.
			this.InitializeUI();
		}

		public bool IsDisposed { get; private set; }

		public System.ComponentModel.ISite Site { get; set; }

		public event EventHandler Disposed;

		// Clearing the flag turns UpdatePad into a no-op, so later SelectedColor changes and
		// editor events no longer touch the parts; then Disposed is raised.
		public void Dispose()
		{
			if (this.IsUIInitialized)
				this.IsUIInitialized = false;
			Disposed?.Invoke(this, new EventArgs());
		}

		// Seeds the editors from SelectedColor before any handler is attached, so this first fill
		// triggers no callbacks back into the pad.
		private void InitializeUI()
		{
			ActualInputForeground = InputForeground ?? Foreground;
			this.UpdatePad(SelectedColor, true, true, true, true);

			// The third argument asks for Enter presses that a child has already handled, which is
			// why HandleKeyboard still sees them.
			this.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(this.HandleKeyboard), true);
			this._elementSpectrum.ColorChanged += new EventHandler<PropertyChangedEventArgs<Color>>(this.UpdatePadFromHSLVisual);
			this._elementOkButton.Click += new System.Windows.RoutedEventHandler(this._elementOkButton_Click);
			this._elementInputSaturation.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(this.HslChanged);
			// The limits follow the scales HslChanged divides by: 0 to 100 for saturation and
			// luminance, and 0 to 360 for hue.
			this._elementInputSaturation.Minimum = 0.0;
			this._elementInputSaturation.Maximum = 100.0;
			this._elementInputSaturation.RangeValidationMode = RangeValidationMode.Always;
			this._elementInputHue.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(this.HslChanged);
			this._elementInputHue.Minimum = 0.0;
			this._elementInputHue.Maximum = 360.0;
			this._elementInputHue.RangeValidationMode = RangeValidationMode.Always;
			this._elementInputLuminance.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(this.HslChanged);
			this._elementInputLuminance.Minimum = 0.0;
			this._elementInputLuminance.Maximum = 100.0;
			this._elementInputLuminance.RangeValidationMode = RangeValidationMode.Always;
			this._elementInputAlpha.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(this.RgbaChanged);
			// Alpha and the RGB channels are limited to 0 to 255, the range Convert.ToByte accepts
			// in RgbaChanged.
			this._elementInputAlpha.Minimum = 0.0;
			this._elementInputAlpha.Maximum = byte.MaxValue;
			this._elementInputAlpha.RangeValidationMode = RangeValidationMode.Always;
			this._elementInputBlue.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(this.RgbaChanged);
			this._elementInputBlue.Minimum = 0.0;
			this._elementInputBlue.Maximum = byte.MaxValue;
			this._elementInputBlue.RangeValidationMode = RangeValidationMode.Always;
			this._elementInputGreen.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(this.RgbaChanged);
			this._elementInputGreen.Minimum = 0.0;
			this._elementInputGreen.Maximum = byte.MaxValue;
			this._elementInputGreen.RangeValidationMode = RangeValidationMode.Always;
			this._elementInputRed.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(this.RgbaChanged);
			this._elementInputRed.Minimum = 0.0;
			this._elementInputRed.Maximum = byte.MaxValue;
			this._elementInputRed.RangeValidationMode = RangeValidationMode.Always;
		}

		// Holds the theme resolved in the constructor, for use elsewhere in the assembly.
		internal ThemeEx Theme { get; set; }
	}
}
