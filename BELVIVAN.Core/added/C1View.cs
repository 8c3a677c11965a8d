// WPF edition of the core's C1View (180's is the WinUI one: WinUI's Control has CornerRadius and
// RegisterPropertyChangedCallback, WPF's has neither, so the view holds CornerRadius itself and calls its
// change hooks from OnPropertyChanged).
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;

namespace BELVIVAN.Core
{
    [C1Control(CheckLicense = false, SetDefaultStyleKey = false, NeedsInitializeStatic = true)]
    public abstract class C1View : Control, IDependencyObject, IComponent, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            nameof(CornerRadius), typeof(CornerRadius), typeof(C1View), new PropertyMetadata(default(CornerRadius)));

        public C1View()
        {
            Theme = ThemeEx.ForContext(this);
        }

        /// <summary>
        /// Gets or sets the radius of the corners of the control's border.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// FinalizeUIOverride runs before each re-template and InitializeUIOverride runs after it.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUIOverride();
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;
            InitializeUIOverride();
        }

        private bool IsUIInitialized { get; set; }

        protected virtual void InitializeUIOverride()
        {
        }

        protected virtual void FinalizeUIOverride()
        {
        }

        public bool IsDisposed { get; private set; }

        public event EventHandler Disposed;

        public ISite Site { get; set; }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            if (IsUIInitialized)
            {
                FinalizeUIOverride();
                IsUIInitialized = false;
            }
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnBackgroundChanged() { }
        protected virtual void OnForegroundChanged() { }
        protected virtual void OnBorderBrushChanged() { }
        protected virtual void OnBorderThicknessChanged() { }
        protected virtual void OnCornerRadiusChanged() { }
        protected virtual void OnPaddingChanged() { }
        protected virtual void OnFontChanged() { }
        protected virtual void OnFlowDirectionChanged() { }
        protected virtual void OnStyleChanged() { }

        /// <summary>
        /// Forwards the changes of the common properties to the parameterless hooks.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            var property = e.Property;
            if (property == BackgroundProperty)
                OnBackgroundChanged();
            else if (property == ForegroundProperty)
                OnForegroundChanged();
            else if (property == BorderBrushProperty)
                OnBorderBrushChanged();
            else if (property == BorderThicknessProperty)
                OnBorderThicknessChanged();
            else if (property == CornerRadiusProperty)
                OnCornerRadiusChanged();
            else if (property == PaddingProperty)
                OnPaddingChanged();
            else if (property == FontFamilyProperty || property == FontSizeProperty || property == FontStyleProperty || property == FontWeightProperty || property == FontStretchProperty)
                OnFontChanged();
            else if (property == FlowDirectionProperty)
                OnFlowDirectionChanged();
            else if (property == StyleProperty)
                OnStyleChanged();
        }

        internal ThemeEx Theme { get; set; }
    }
}
