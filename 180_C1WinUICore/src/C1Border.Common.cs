/*
 * Handles the lifecycle of C1Border. The constructor captures the theme for this control and sets
 * the default style key. Applying a template tears down any earlier UI before building it again.
 * Dispose undoes the UI setup only if a template was applied, and then raises Disposed.
 */
using System;
using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using C1.Util.Licensing;
using System.Diagnostics.CodeAnalysis;
using Microsoft.UI.Xaml.Input;

namespace C1.WinUI.Core
{
    public partial class C1Border : IDependencyObject, IComponent, IDisposable
    {
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #region ** initializing

        public C1Border()
        {
            Theme = ThemeEx.ForContext(this);

            DefaultStyleKey = typeof(C1Border);

            InitializeModel();
        }

        protected override void OnApplyTemplate()
        {
            // When the template is applied again, the old UI is finalized first, so handlers or
            // references from the previous template are not kept alongside the new ones.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
      
            base.OnApplyTemplate();

            IsUIInitialized = true;
           
            InitializeUI();
        }

        #endregion

        #region ** Dispose

        public bool IsDisposed { get; private set; }

        public ISite Site { get; set; }
        public event EventHandler Disposed;

        /// <summary>
        /// A second call skips FinalizeUI because the flag has been cleared, but it raises Disposed
        /// again.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        #region ** UI

        /// <summary>
        /// Borders are kept out of keyboard tab navigation.
        /// </summary>
        private void InitializeModel()
        {
            IsTabStop = false;
            DefaultStyleKey = typeof(C1Border);
        }

        private void InitializeUI()
        {

        }

        private void FinalizeUI()
        {

        }

        #endregion
    }
}
