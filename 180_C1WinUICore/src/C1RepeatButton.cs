using C1.CodeGeneration;
using System;
using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Represents a <see cref="ButtonBase"/> that can be styled with brushes for its mouse-over, pressed and focused states.
    /// </summary>
    [C1Control]
    public partial class C1RepeatButton : ButtonBase, IComponent, IDisposable
    {
        [C1DependencyProperty] private Brush _mouseOverBrush;
        [C1DependencyProperty] private Brush _pressedBrush;
        [C1DependencyProperty] private Brush _focusBrush;
        [C1DependencyProperty] private CornerRadius _cornerRadius;
        [C1DependencyProperty] private BorderAlignment _borderAlignment;

        /// <summary>
        /// Gets a value indicating whether the current widget has been initialized.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Gets or sets the theme used by the button.
        /// </summary>
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RepeatButton"/> class.
        /// </summary>
        public C1RepeatButton()
        {
            Theme = ThemeEx.ForContext(this);
            // The platform looks up the default style keyed by this type rather than the one for
            // ButtonBase.
            DefaultStyleKey = typeof(C1RepeatButton);
        }

        /// <summary>
        /// This method is invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        /// <remarks>
        /// Overriding this method allows derived classes to provide code that responds to the universally applicable
        /// "about to display" action. For example, use this method to provide specialized responses to quantitative 
        /// changes in visual-representation population such as when scrollbars appear due to growth in a UI element 
        /// that has support for scrolling.
        /// </remarks>
        protected override void OnApplyTemplate()
        {
            // Licence validation runs only before the first template is applied. Later template
            // applications skip it until Dispose clears the flag.
            if (!IsUIInitialized)
            {
                C1.Util.Licensing.LicenseHelper.Validate(typeof(C1RepeatButton), this);
            }

            base.OnApplyTemplate();
            // This is set after base.OnApplyTemplate, so if the base call throws, the flag stays
            // false and validation runs again on the next attempt.
            IsUIInitialized = true;
        }

        /// <summary>
        /// Gets a value indicating whether the button has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the button is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the button.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            // There is no guard against a repeat call, so each call to Dispose raises Disposed
            // again.
            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }
    }
}
