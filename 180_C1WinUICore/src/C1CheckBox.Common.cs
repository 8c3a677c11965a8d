/*
 * Implements a check box whose lifecycle follows C1Button. The constructor captures the theme and
 * seeds Foreground from the theme's accent background. The license is validated on the first
 * template application, later applications finalize the previous UI first, and Dispose finalizes
 * only if a template was applied. The style key is not set here.
 */
using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml.Controls;
using System;
using System.ComponentModel;

namespace C1.WinUI.Core
{
    [C1Control(SetDefaultStyleKey = false)]
    public partial class C1CheckBox : CheckBox, IDependencyObject, IComponent, IDisposable
    {
        [C1DependencyProperty]
        private Microsoft.UI.Xaml.Media.Brush _foreground;

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #region ** initializing

        /// <summary>
        /// Theme must be assigned before InitializeModel, which reads it.
        /// </summary>
        public C1CheckBox()
        {
            Theme = ThemeEx.ForContext(this);
            InitializeModel();
        }

        /// <summary>
        /// Validation happens only the first time, because the flag stays true until Dispose resets
        /// it.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            else
            {
                LicenseHelper.Validate(typeof(C1CheckBox), this);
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
        /// This assignment goes through C1CheckBox.Foreground, so its change callback is what
        /// copies the brush into the check box's resources.
        /// </summary>
        private void InitializeModel()
        {
            this.Foreground = this.Theme.AccentBackground;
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
