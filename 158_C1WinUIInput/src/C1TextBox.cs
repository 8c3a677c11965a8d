using System;
using System.ComponentModel;
using C1.Util.Licensing;
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.UI;
using Microsoft.UI.Xaml.Automation.Peers;

namespace C1.WinUI.Input
{
    /// <summary>
    /// Wraps <see cref="TextBox"/> Control and provides additional features like Placeholder.
    /// </summary>
    [C1.CodeGeneration.C1Control(SetDefaultStyleKey = false)]
    public partial class C1TextBox : TextBox, IDependencyObject, IComponent, IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets or sets the placeholder text content.
        /// </summary>
        public string Placeholder
        {
            // Placeholder is an alias for TextBox.PlaceholderText, so setting either one changes
            // both.
            get { return PlaceholderText; }
            set { PlaceholderText = value; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="Placeholder"/> value is shown if <see cref="TextBox.Text"/>is empty. 
        /// </summary>
        public virtual bool IsPlaceholderVisible => string.IsNullOrEmpty(Text);
        #endregion //Properties
        #region Ctor
        
        /// <summary>
        /// Initialize a new instance of <see cref="C1TextBox"/>.
        /// </summary>
        public C1TextBox()
        {
            // The theme is resolved for this instance before the model is initialized.
            this.Theme = ThemeEx.ForContext(this);

            this.InitializeModel();
        }
        #endregion //Ctor

        #region InitializeUI
        
        /// <summary>
        /// Called when template is set.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // IsUIInitialized is set after the first template application, so re-templating does
            // not validate the license again.
            if (!this.IsUIInitialized)
                LicenseHelper.Validate(typeof(C1TextBox), this);

            base.OnApplyTemplate();
            this.IsUIInitialized = true;
        }
        #endregion

        #region Implementation of IComponent

        // Everything related to IComponent.

        /// <summary>
        /// Gets a value indicating whether the component is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public ISite Site { get; set; }

        /// <summary>
        /// Adds an event handler to listen to the <see cref="IDisposable.Disposed" /> event on the component.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The initialized flag is cleared here, so the next template application validates the
            // license again.
            if (this.IsUIInitialized)
                this.IsUIInitialized = false;

            this.Disposed?.Invoke(this, new EventArgs());
        }

        #endregion //Implementation of IComponent
    }
}
