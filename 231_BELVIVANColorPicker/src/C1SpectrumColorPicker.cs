/*
 * Combines a spectrum pad, a hue slider and an alpha slider into one Color value. The template
 * parts and the Color property meet in the fields _hslColor and _alpha: a change in a part updates
 * these fields, UpdateColor turns them into Color under the _updatingColor flag, and Update writes
 * them back to every part. Setting Color from outside goes the other way, through OnColorChanged.
 * The parts are only wired once OnApplyTemplate has run InitializeUI.
 */
using C1.CodeGeneration;
using BELVIVAN.Core;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BELVIVAN.ColorPicker
{
    /// <summary>
    /// Class C1SpectrumColorPicker.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "Pad", Type = typeof(C1SpectrumPad))]
    [C1TemplatePart(Name = "Hue", Type = typeof(Slider))]
    [C1TemplatePart(Name = "Alpha", Type = typeof(Slider))]
    [TemplatePart(Name = "Pad", Type = typeof(C1SpectrumPad))]
    [TemplatePart(Name = "Hue", Type = typeof(Slider))]
    [TemplatePart(Name = "Alpha", Type = typeof(Slider))]
    public class C1SpectrumColorPicker : Control, IComponent, IDisposable
    {
        #region theme
        internal ThemeEx Theme { get; set; }
        #endregion

        #region events
        public event EventHandler<Core.PropertyChangedEventArgs<Color>> ColorChanged;
        #endregion

        #region fields

        /// <summary>
        /// Pad and slider edits are applied to these HSL and alpha values, and Color is rebuilt
        /// from them rather than the reverse.
        /// </summary>
        C1HslColor _hslColor;
        byte _alpha = 255;
        /// <summary>
        /// True only while UpdateColor assigns Color, so OnColorChanged does not reload _hslColor
        /// and _alpha from the value just produced, and Update does nothing in that window.
        /// </summary>
        bool _updatingColor;

        C1SpectrumPad _elementPad;
        Slider _elementHue;
        Slider _elementAlpha;

        [C1DependencyProperty(OnChangedNeedsValues = true)]
        Color _color = Colors.Transparent;
        
        [C1DependencyProperty]
        bool _showAlphaChannel = true;

        #endregion

        #region dependent properties

        /// <summary>
        /// Identifies the Color dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyPropertyEx.Register<C1SpectrumColorPicker, Color>("Color",
                Colors.Transparent, null,
                (c, o, n) => c.OnColorChanged(o, n));

        /// <summary>
        /// Identifies the ShowAlphaChannel dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAlphaChannelProperty =
            DependencyPropertyEx.Register<C1SpectrumColorPicker, bool>("ShowAlphaChannel",
                true, null, (c, o, n) => { });

        #endregion

        #region methods

        void Update()
        {
            if (_updatingColor)
            {
                return;
            }

            // A NaN hue leaves the hue slider where it is.
            if (_elementHue != null && !float.IsNaN(_hslColor.Hue))
            {
                _elementHue.Value = _hslColor.Hue;
            }

            if (this._elementPad != null)
            {
                // Comparing first avoids assigning an equal value back to the pad, whose
                // ColorChanged handler calls back into this picker.
                if (!_elementPad.Color.Equals(_hslColor))
                {
                    _elementPad.Color = _hslColor;
                }
            }

            if (_elementAlpha != null)
            {
                // Alpha maps to the slider's 0..1 range, e.g. 128 gives 128/255, about 0.502.
                _elementAlpha.Value = _alpha / 255d;

                // When the background is a gradient, its first stop takes the current colour at
                // full opacity.
                if (_elementAlpha.Background is GradientBrush)
                {
                    (_elementAlpha.Background as GradientBrush).GradientStops[0].Color = Color.FromArgb(255, Color.R, Color.G, Color.B);
                }
            }
        }

        void UpdateColor()
        {
            _updatingColor = true;
            // This raises OnColorChanged and so ColorChanged, but with the flag set the HSL state
            // is not reloaded.
            Color = _hslColor.ToColor(_alpha);
            _updatingColor = false;

        }
        #endregion

        #region constructor
        static C1SpectrumColorPicker()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1SpectrumColorPicker), new FrameworkPropertyMetadata(typeof(C1SpectrumColorPicker)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SpectrumColorPicker"/> class.
        /// </summary>

        public C1SpectrumColorPicker()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1SpectrumColorPicker), this);
        }
        #endregion

        /// <summary>
        /// OnApplyTemplate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IsUIInitialized = true;


            _elementPad = GetTemplateChild("Pad") as C1SpectrumPad;

            _elementHue = GetTemplateChild("Hue") as Slider;

            _elementAlpha = GetTemplateChild("Alpha") as Slider;

            InitializeUI();
        }

        #region initialize UI

        bool IsUIInitialized { get; set; }

        #region ** IDisposable pattern
        public bool IsDisposed { get; private set; }

        public ISite Site { get; set; }

        public event EventHandler Disposed;

        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            if (Disposed != null)
                Disposed(this, new EventArgs());
        }
        #endregion

        /// <summary>
        /// Handlers are attached without null checks, so the template must supply Pad, Hue and
        /// Alpha. Each handler writes its part of the state, rebuilds Color, then pushes the state
        /// back to the other parts.
        /// </summary>
        private void InitializeUI()
        {
            _elementPad.ColorChanged += (s, e) =>
            {
                _hslColor = _elementPad.Color;
                UpdateColor();
                Update();
            };

            // refresh the Pad due to this._elementPad.Color is not set right because it's not yet created.
            Update();

            _elementHue.ValueChanged += (s, e) =>
            {
                // Only the hue changes; saturation and luminance stay as the pad set them.
                _hslColor.Hue = (float)_elementHue.Value;
                UpdateColor();
                Update();
            };

            Update();

            _elementAlpha.ValueChanged += (s, e) =>
            {
                // Converts the 0..1 slider value to a byte, e.g. 0.5 × 255 = 127.5, which
                // Math.Round's default to-even rounding makes 128.
                _alpha = (byte)Math.Round(e.NewValue * 255, 0);
                UpdateColor();
                Update();
            };

            Update();
        }

        #endregion

        #region dependent properties

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public Color Color
        {
            get
            {
                return (Color)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }

        void OnColorChanged(Color oldValue, Color newValue)
        {
            if (!_updatingColor)
            {
                // An outside Color assignment reloads HSL and alpha from it and refreshes the
                // parts; ColorChanged is raised in both cases, with old and new values.
                _hslColor = new BELVIVAN.Core.C1HslColor(Color);
                _alpha = Color.A;
                Update();
            }

            if (ColorChanged != null)
            {
                ColorChanged(this, new BELVIVAN.Core.PropertyChangedEventArgs<Color>() { OldValue = oldValue, NewValue = newValue });
            }
        }

        #endregion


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

    }
}
