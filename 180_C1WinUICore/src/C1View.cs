/*
 * Abstract base for templated controls. The constructor takes a theme for the control and
 * registers change callbacks on six Control and FrameworkElement properties. Each callback
 * forwards to a parameterless protected virtual that derived classes override. Each template
 * application tears down the previous UI before building the new one through the
 * InitializeUIOverride and FinalizeUIOverride hooks, and Dispose finalizes the UI once and raises
 * Disposed.
 */
using C1.CodeGeneration;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;
using System.ComponentModel;

namespace C1.WinUI.Core
{
    [C1Control(CheckLicense = false, SetDefaultStyleKey = false, NeedsInitializeStatic = true)]
    abstract public class C1View : Control, IDependencyObject, IComponent, IDisposable
    {
        /// <summary>
        /// Runs once per process, before the first instance is created.
        /// </summary>
        static C1View()
        {
            InitializeStatic();
        }
        public C1View()
        {
            Theme = ThemeEx.ForContext(this);
            InitializeModel();
        }
        /// <summary>
        /// A template can be applied more than once. The first call skips FinalizeUI, and later
        /// calls undo the previous InitializeUI first, so every InitializeUIOverride is matched by
        /// a FinalizeUIOverride before it runs again.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            
            base.OnApplyTemplate();
            IsUIInitialized = true;
            InitializeUI();
        }
        /// <summary>
        /// True between a template application and either the next one or Dispose. It tells
        /// OnApplyTemplate and Dispose whether there is UI to finalize.
        /// </summary>
        private bool IsUIInitialized { get; set; }
        /// <summary>
        /// Called at the end of every OnApplyTemplate, after base.OnApplyTemplate.
        /// </summary>
        protected virtual void InitializeUIOverride()
        {
        }
        /// <summary>
        /// Called before a repeated template application and from Dispose, but only if UI was
        /// initialized.
        /// </summary>
        protected virtual void FinalizeUIOverride()
        {
        }
        #region IDisposable and Site
        public bool IsDisposed { get; private set; }
        public event EventHandler Disposed;
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// The IsDisposed guard makes repeated calls do nothing, so FinalizeUIOverride and Disposed
        /// run at most once. A control whose template was never applied skips FinalizeUI.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            Disposed?.Invoke(this, new System.EventArgs());
        }
        #endregion IDispossable and Site

        /// <summary>
        /// Derived classes override these hooks to react to changes in the matching property.
        /// </summary>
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
        /// These private overloads match the signature RegisterPropertyChangedCallback needs, drop
        /// the sender and property arguments, and call the virtual hook.
        /// </summary>
        private void OnBackgroundChanged(DependencyObject sender, DependencyProperty dp)
        {
            OnBackgroundChanged();
        }
        private void OnBorderThicknessChanged(DependencyObject sender, DependencyProperty dp)
        {
            OnBorderThicknessChanged();
        }
        private void OnBorderBrushChanged(DependencyObject sender, DependencyProperty dp)
        {
            OnBorderBrushChanged();
        }
        private void OnPaddingChanged(DependencyObject sender, DependencyProperty dp)
        {
            OnPaddingChanged();
        }
        private void OnCornerRadiusChanged(DependencyObject sender, DependencyProperty dp)
        {
            OnCornerRadiusChanged();
        }
        private void OnFlowDirectionChanged(DependencyObject sender, DependencyProperty dp)
        {
            OnFlowDirectionChanged();
        }
        private static void InitializeStatic()
        {
        }
        /// <summary>
        /// Runs from the constructor, so the callbacks fire for property changes made before any
        /// template is applied.
        /// </summary>
        private void InitializeModel()
        {
            RegisterPropertyChangedCallback(Control.BorderThicknessProperty, OnBorderThicknessChanged);
            RegisterPropertyChangedCallback(Control.BorderBrushProperty, OnBorderBrushChanged);
            RegisterPropertyChangedCallback(Control.BackgroundProperty, OnBackgroundChanged);
            RegisterPropertyChangedCallback(Control.PaddingProperty, OnPaddingChanged);
            RegisterPropertyChangedCallback(Control.CornerRadiusProperty, OnCornerRadiusChanged);
            RegisterPropertyChangedCallback(FrameworkElement.FlowDirectionProperty, OnFlowDirectionChanged);

        }
        internal ThemeEx Theme { get; set; }

        private void InitializeUI()
        {
            InitializeUIOverride();
        }

        private void FinalizeUI()
        {
            FinalizeUIOverride();
        }

    }
}
