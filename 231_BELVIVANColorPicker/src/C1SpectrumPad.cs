/*
 * A rectangle where the horizontal position picks saturation and the vertical position a
 * brightness value derived from luminance, for a C1HslColor whose hue is carried over unchanged.
 * Taps, drags and arrow keys go through SetLumSatFromPoint, which places the indicator and sets
 * Color; Update goes the other way, placing the indicator from Color, and runs on Color changes
 * and canvas resizes. The _updatingColor flag stops Update from moving the indicator while the pad
 * sets its own Color. The template must provide PadCanvas and Indicator before InitializeUI runs.
 */
using C1.CodeGeneration;
using BELVIVAN.Core;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BELVIVAN.ColorPicker
{
    [C1Control]
    [C1TemplatePart(Name = "PadCanvas", Type = typeof(Canvas))]
    [C1TemplatePart(Name = "Indicator", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PadCanvas", Type = typeof(Canvas))]
    [TemplatePart(Name = "Indicator", Type = typeof(FrameworkElement))]
    public class C1SpectrumPad : Control, IComponent, IDisposable
    {
        #region events
        public event EventHandler<Core.PropertyChangedEventArgs<BELVIVAN.Core.C1HslColor>> ColorChanged;
        #endregion

        #region fields
        bool _updatingColor;

        Canvas _elementPadCanvas;
        FrameworkElement _elementIndicator;

        [C1DependencyProperty(OnChangedNeedsValues = true)]
        C1HslColor _color = new C1HslColor();
        #endregion

        #region dependent properties
        /// <summary>
        /// Identifies the Color dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyPropertyEx.Register<C1SpectrumPad, C1HslColor>("Color",
                new BELVIVAN.Core.C1HslColor(), null,
                (c, o, n) => c.OnColorChanged(o, n));
        #endregion

        #region methods

        void Update()
        {
            // Returns until the template parts exist, and while SetLumSatFromPoint is assigning
            // Color, since the indicator is already at the chosen point.
            if (_updatingColor || _elementPadCanvas == null || _elementIndicator == null)
            {
                return;
            }

            var color = Color;
            // Example: in a 200×100 canvas, saturation 0.5 and luminance 0.375 give x = 100,
            // brightness 0.375 / 0.75 = 0.5, so y = 100 − 50 = 50; full brightness sits at the
            // top.
            double x = color.Saturation * _elementPadCanvas.ActualWidth;
            float brightness = GetBrightness(color.Saturation, color.Luminance);
            double y = _elementPadCanvas.ActualHeight - (_elementPadCanvas.ActualHeight * brightness);

            Canvas.SetLeft(_elementIndicator, x);
            Canvas.SetTop(_elementIndicator, y);

        }

        void SetLumSatFromPoint(Point newPoint)
        {
            // The point is clamped to the canvas, so a drag outside it pins the indicator to an
            // edge.
            newPoint.X = (newPoint.X < 0) ? 0 : (newPoint.X > this._elementPadCanvas.ActualWidth) ? this._elementPadCanvas.ActualWidth : newPoint.X;
            newPoint.Y = (newPoint.Y < 0) ? 0 : (newPoint.Y > this._elementPadCanvas.ActualHeight) ? this._elementPadCanvas.ActualHeight : newPoint.Y;

            Canvas.SetLeft(_elementIndicator, newPoint.X);
            Canvas.SetTop(_elementIndicator, newPoint.Y);

            var color = Color;
            // The inverse of Update: point (100, 50) in a 200×100 canvas gives saturation 0.5,
            // brightness 0.5 and luminance 0.5 × 0.75 = 0.375.
            float saturation = (float)(newPoint.X / this._elementPadCanvas.ActualWidth);
            float luminance = GetLuminance((float)((this._elementPadCanvas.ActualHeight - newPoint.Y) / this._elementPadCanvas.ActualHeight), saturation);

            _updatingColor = true;
            // Setting Color still raises ColorChanged through OnColorChanged; only the indicator
            // refresh is skipped.
            Color = new C1HslColor(color.Hue, saturation, luminance);
            _updatingColor = false;
        }

        private float GetBrightness(float saturation, float luminance)
        {
            // For saturation in 0..1 the divisor lies between 1 and 0.5; e.g. saturation 1 and
            // luminance 0.5 give brightness 1.
            return luminance / (1 - (saturation * 0.5f));
        }

        private float GetLuminance(float brightness, float saturation)
        {
            // Inverse of GetBrightness for the same saturation.
            return brightness * (1 - (saturation * 0.5f));
        }
        #endregion

        #region constructor
        static C1SpectrumPad()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1SpectrumPad), new FrameworkPropertyMetadata(typeof(C1SpectrumPad)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SpectrumPad"/> class.
        /// </summary>

        public C1SpectrumPad()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1SpectrumPad), this);
        }
        #endregion

        /// <summary>
        /// OnApplyTemplate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IsUIInitialized = true;

            this._elementPadCanvas = GetTemplateChild("PadCanvas") as Canvas;
            this._elementIndicator = GetTemplateChild("Indicator") as FrameworkElement;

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

        private void InitializeUI()
        {
            // A transparent brush, unlike no brush, lets WPF hit-test the empty canvas so it
            // receives taps and drags.
            _elementPadCanvas.Background = new SolidColorBrush(Colors.Transparent);

            _elementPadCanvas.Cursor = Cursors.Hand;

            _elementPadCanvas.SizeChanged += (s, e) =>
            {
                // Clipping to the new size keeps the indicator from drawing outside; Update then
                // repositions it because x and y scale with the actual size.
                _elementPadCanvas.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, e.NewSize.Width, e.NewSize.Height) };

                Update();
            };

            // The drag and tap helpers both feed the pointer position into SetLumSatFromPoint,
            // then take keyboard focus so the arrow keys handled below reach this control.
            var tapHelper = new C1TapHelper(_elementPadCanvas, false, false, true);
            var dragHelper = new C1DragHelper(_elementPadCanvas, C1DragHelperMode.TranslateXY);

            dragHelper.DragDelta += (s, e) =>
            {
                // Drag and tap positions are both taken relative to the canvas.
                SetLumSatFromPoint(e.GetPosition(_elementPadCanvas));

                base.Focus();
            };

            tapHelper.Tapped += (s, e) =>
            {
                SetLumSatFromPoint(e.GetPosition(_elementPadCanvas));

                base.Focus();
            };

            this.KeyDown += (s, e) =>
            {
                // Arrow keys move the indicator by one pixel within the canvas; other keys
                // are left unhandled.
                double left = Canvas.GetLeft(this._elementIndicator);
                double top = Canvas.GetTop(this._elementIndicator);

                // Up lowers top and so raises brightness; each step is clamped to the canvas
                // before SetLumSatFromPoint converts it.
                switch (e.Key)
                {
                    case Key.Right:
                        left = Math.Min(left + 1, _elementPadCanvas.ActualWidth);
                        break;

                    case Key.Left:
                        left = Math.Max(left - 1, 0);
                        break;

                    case Key.Down:
                        top = Math.Min(top + 1, _elementPadCanvas.ActualHeight);
                        break;

                    case Key.Up:
                        top = Math.Max(top - 1, 0);
                        break;

                    default:
                        return;
                }

                SetLumSatFromPoint(new Point(left, top));

                // Marking the key handled keeps arrow presses from reaching handlers further up
                // the tree.
                e.Handled = true;
            };

            // refresh the indicator due to the ActualWidth and ActualHeight not yet create.
            Update();

            // The indicator ignores hit testing so presses on it land on the canvas beneath.
            _elementIndicator.IsHitTestVisible = false;

            Update();
        }

        #endregion

        #region dependent properties

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public BELVIVAN.Core.C1HslColor Color
        {
            get
            {
                return (BELVIVAN.Core.C1HslColor)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }

        void OnColorChanged(BELVIVAN.Core.C1HslColor oldValue, BELVIVAN.Core.C1HslColor newValue)
        {
            // Every Color change, from outside or from the pad itself, is reported with old and
            // new values; the spectrum picker subscribes to this event.
            Update();

            if (ColorChanged != null)
            {
                ColorChanged(this, new BELVIVAN.Core.PropertyChangedEventArgs<C1HslColor>() { OldValue = oldValue, NewValue = newValue });
            }
        }
        #endregion


        #region ** theme
        internal ThemeEx Theme { get; set; }
        #endregion
    }
}
