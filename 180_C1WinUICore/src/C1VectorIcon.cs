/*
 * Base for icons drawn from a Geometry. Subclasses build the geometry in CreateGeometry.
 * UpdateGeometry caches it, derives the effective view box from it, and then pushes it into the
 * template's Path element. Until the template is applied, the Path is null, so only the geometry
 * and view box are stored. Once OnApplyTemplate finds the Path, it replays the whole chain. Stroke
 * thickness is scaled by the view box size relative to the 40 by 40 default, so strokes keep their
 * look at any coordinate scale.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;

namespace C1.WinUI.Core
{
    [C1Control(SetDefaultStyleKey = false, CheckLicense = false)]
    public abstract class C1VectorIcon : C1Icon, IComponent, IDisposable
    {
        /// <summary>
        /// The last result of CreateGeometry. It is replaced on every UpdateGeometry call and may
        /// be null.
        /// </summary>
        private Geometry _geometry;
        /// <summary>
        /// The "PathIcon" template part. It is null before the template is applied or when the
        /// template lacks that part, and every path update is skipped while it is null.
        /// </summary>
        private Path _path;

        [C1DependencyProperty(OnChangedCallback = "UpdatePath")]
        private double _strokeThickness;

        [C1DependencyProperty(OnChangedCallback = "UpdatePath")]
        private Brush _strokeBrush;

        public C1VectorIcon()
        {
            this.Theme = ThemeEx.ForContext(this);
            this.InitializeModel();
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Gets whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of this component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when this instance is disposed.
        /// </summary>
        public event EventHandler Disposed;

        protected abstract Geometry CreateGeometry();

        protected override void OnApplyTemplate()
        {
            // When the template is applied again, the previous UI is torn down before the new part
            // is fetched.
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
            }

            base.OnApplyTemplate();
            this.IsUIInitialized = true;
            // This runs after the template is applied, so the geometry built earlier is now pushed
            // into the freshly found Path.
            this.InitializeUI();
        }

        /// <summary>
        /// Releases this instance and raises the <see cref="Disposed"/> event.
        /// </summary>
        public void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            // FinalizeUI runs only if a template was ever applied.
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }

            this.IsDisposed = true;
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {
            _path = this.GetTemplateChild("PathIcon") as Path;
            this.UpdateGeometry();
        }

        private void FinalizeUI()
        {
        }

        #region ** Vector Icon

        /// <summary>
        /// An empty ViewBox means "use the geometry's own bounds" (see UpdateActualViewBox and
        /// UpdatePath).
        /// </summary>
        [C1DependencyProperty]
        private Rect _viewBox = RectEx.Empty;

        /// <summary>
        /// Gets or sets the area of the geometry that is shown.
        /// </summary>
        public Rect ViewBox
        {
            get => (Rect)GetValue(ViewBoxProperty);
            set => SetValue(ViewBoxProperty, value);
        }

        /// <summary>
        /// Gets or sets the thickness of the stroke.
        /// </summary>
        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        /// <summary>
        /// Gets or sets the brush of the stroke.
        /// </summary>
        public Brush StrokeBrush
        {
            get => (Brush)GetValue(StrokeBrushProperty);
            set => SetValue(StrokeBrushProperty, value);
        }

        /// <summary>
        /// Identifies the <see cref="ViewBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewBoxProperty = DependencyPropertyEx.Register<C1VectorIcon, Rect>(
            "ViewBox", RectEx.Empty, null, (icon, oldValue, newValue) => icon.OnViewBoxChanged(), false);

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyPropertyEx.Register<C1VectorIcon, double>(
            "StrokeThickness", 0d, null, (icon, oldValue, newValue) => icon.UpdatePath(), false);

        /// <summary>
        /// Identifies the <see cref="StrokeBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeBrushProperty = DependencyPropertyEx.Register<C1VectorIcon, Brush>(
            "StrokeBrush", null, null, (icon, oldValue, newValue) => icon.UpdatePath(), false);

        private void OnViewBoxChanged()
        {
            // The effective view box must be refreshed first, because UpdatePath reads it through
            // ActualStrokeThickness.
            this.UpdateActualViewBox();
            this.UpdatePath();
        }

        #endregion

        #region ** Boundary

        private Rect RenderBox
        {
            get
            {
                var box = this.ActualViewBox;
                // A non-finite view box yields a zero rectangle instead of one that cannot be
                // inflated.
                if (!RectEx.IsFinite(box))
                {
                    return new Rect(0, 0, 0, 0);
                }

                // The box grows by the scaled stroke thickness on every side, so the stroke drawn
                // outside the geometry edge is included.
                RectEx.Inflate(ref box, this.ActualStrokeThickness, this.ActualStrokeThickness);
                return box;
            }
        }

        private Rect ActualViewBox
        {
            get;
            set;
        } = global::Windows.Foundation.Rect.Empty;

        private double ActualStrokeThickness
        {
            get
            {
                // The larger of the two axis ratios is used. For example, a view box of 80 by 20
                // gives max(2, 0.5) = 2, so a StrokeThickness of 1.5 is drawn as 3.
                float actualThicknessFactor = (float)Math.Max(this.ActualViewBox.Width / C1Icon.DEFAULT_WIDTH, this.ActualViewBox.Height / C1Icon.DEFAULT_HEIGHT);
                // A negative StrokeThickness is clamped to 0.
                return Math.Max(0, this.StrokeThickness) * actualThicknessFactor;
            }
        }

        /// <summary>
        /// Subclasses can override this; the polygon icon returns IsClosed.
        /// </summary>
        internal virtual bool IsFilled { get => true; }

        private void UpdateActualViewBox()
        {
            this.ActualViewBox = this.ViewBox;
            if (this.ActualViewBox.IsEmpty)
            {
                // With no explicit ViewBox, the geometry bounds are used. With no geometry, the
                // result is a zero rectangle at the origin.
                this.ActualViewBox = _geometry?.Bounds ?? default;
            }
        }

        private void UpdatePath()
        {
            if (_path != null)
            {
                _path.Data = _geometry;
                // Fill follows Foreground, and when it is null the theme's foreground brush is
                // used instead. The bindings are reset on every update.
                BindingEx.SetBinding(_path, Path.FillProperty, this, nameof(this.Foreground), Microsoft.UI.Xaml.Data.BindingMode.OneWay, DelegateConverter.Create((object color) => color ?? this.Theme.ForegroundBrush), true);
                // Stroke follows StrokeBrush and uses the same fallback to the theme foreground
                // brush.
                BindingEx.SetBinding(_path, Path.StrokeProperty, this, nameof(this.StrokeBrush), Microsoft.UI.Xaml.Data.BindingMode.OneWay, DelegateConverter.Create((object color) => color ?? this.Theme.ForegroundBrush), true);

                _path.StrokeThickness = this.ActualStrokeThickness;
                if (!this.ViewBox.IsEmpty)
                {
                    _path.Stretch = Stretch.None;
                    // The path spans from the origin to the far edge of the view box. The negative
                    // margin then shifts the view box's top-left corner to the icon's origin. For
                    // example, a ViewBox of (10, 5, 20, 20) gives a size of 30 by 25 and a margin
                    // of (-10, -5).
                    _path.Width = this.ViewBox.Width + this.ViewBox.Left;
                    _path.Height = this.ViewBox.Height + this.ViewBox.Top;
                    _path.Margin = new Thickness(-this.ViewBox.Left, -this.ViewBox.Top, 0, 0);
                }
                else
                {
                    // Uniform stretch scales the geometry to fit. Clearing the size and margin
                    // removes values left behind by an earlier non-empty ViewBox.
                    _path.Stretch = Stretch.Uniform;
                    _path.ClearValue(Path.WidthProperty);
                    _path.ClearValue(Path.HeightProperty);
                    _path.ClearValue(Path.MarginProperty);
                }
            }
        }

        protected void UpdateGeometry()
        {
            // The order matters: the view box may come from the new geometry's bounds, and the
            // path update reads both of them.
            _geometry = this.CreateGeometry();
            this.UpdateActualViewBox();
            this.UpdatePath();
        }

        #endregion
    }
}
