using C1.CodeGeneration;
using BELVIVAN.Core;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.ColorPicker
{
    /// <summary>
    /// A specialized slider control derived from the <see cref="Slider"/> control. 
    /// It is used to adjust the color and is typically employed with predefined <see cref="LinearGradientBrush"/> backgrounds in the form of the control's Background and Foreground. 
    /// With enabled IsMoveToPointEnabled the Slider knows the position the user clicked the mouse.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "TopTrack", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "BottomTrack", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "TopTrack", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "BottomTrack", Type = typeof(FrameworkElement))]
    public class C1ColorSlider : Slider, IComponent, IDisposable
    {
        FrameworkElement _elementTopTrack;
        FrameworkElement _elementBottomTrack;

        #region ** fields
        bool IsUIInitialized { get; set; }
        #endregion

        #region ** Theme
        internal ThemeEx Theme { get; set; }
        #endregion

        /// <summary>
        /// Registers the default style key once per type, so the themed template for C1ColorSlider
        /// is found rather than the plain Slider template.
        /// </summary>
        static C1ColorSlider()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ColorSlider),
                new FrameworkPropertyMetadata(typeof(C1ColorSlider)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ColorSlider"/> class.
        /// </summary>
        public C1ColorSlider()
        {
            // The theme is resolved before license validation and before InitializeModel, matching
            // the "keep code above" rule below.
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1ColorSlider), this);

            // keep code above InitializeModel()
            InitializeModel();
        }

        /// <summary>
        /// Call System.Windows.FrameworkElement.OnApplyTemplate().
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The template parts may be absent, so both track fields can be null after this; any
            // later use must check them.
            base.OnApplyTemplate();

            IsUIInitialized = true;

            _elementTopTrack = GetTemplateChild("TopTrack") as FrameworkElement;
            _elementBottomTrack = GetTemplateChild("BottomTrack") as FrameworkElement;
        }

        #region ** IDisposable pattern

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets an object that represents the site where this instance is running.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// This event is raised when is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            // Dispose only clears the initialized flag and raises Disposed; IsDisposed is never
            // set here, so it stays false.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            if (Disposed != null)
                Disposed(this, new EventArgs());
        }

        #endregion ** IDisposable pattern

        /// <summary>
        /// Move-to-point makes a click on the track jump the thumb straight to that position
        /// instead of stepping by LargeChange.
        /// </summary>
        void InitializeModel()
        {
            IsMoveToPointEnabled = true;
        }
    }
}
