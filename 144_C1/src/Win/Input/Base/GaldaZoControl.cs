using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.Input.Base
{
	/// <summary>
	/// An abstract <see cref="GaldaZoControl{TView}" /> base class that contains base class implementation of corresponding controls.
	/// </summary>
    [ToolboxItem(false)]
	public abstract class GaldaZoControl : XViewLight, Themes.Shared.IC1ThemeControl, ISupportInitialize
	{
		/// <summary>
		/// Initializes a new instance of the GaldaZoControl class.
		/// </summary>
		protected GaldaZoControl(Themes.BaseThemeProvider provider)
		{
			ThemeProvider = provider;
			// The provider is bound to this control and belongs to it; Dispose releases the
			// provider too.
			ThemeProvider.Control = this;
			ThemeProvider.PropertyChanged += ThemeProvider_PropertyChanged;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the GaldaZoControl, and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">If true (recommended) any references that the current instance might hold are released.</param>
		protected override void Dispose(bool disposing)
		{
			// multiple call protection
			if (IsDisposed)
			{
				return;
			}

			// The provider is disposed only if it is still alive, and its handler is removed first
			// so that disposing it raises nothing into this control.
			if (disposing && !ThemeProvider.IsDisposed)
			{
				ThemeProvider.PropertyChanged -= ThemeProvider_PropertyChanged;
				ThemeProvider.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets the theme provider instance.
		/// </summary>
		protected internal Themes.BaseThemeProvider ThemeProvider { get; }

		/// <summary>
		/// Returns a value indicating whether styles should be serialized.
		/// </summary>
		protected bool ShouldSerializeStyles()
		{
			return !ThemeProvider.CurrentTheme.IsDefault;
		}

		/// <summary>
		/// Resets styles to its default value.
		/// </summary>
		protected void ResetStyles()
		{
			ThemeProvider.CurrentTheme.Reset();
		}

		private void ThemeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any theme property change reapplies styles, recalculates an auto-sized control's
			// size and repaints.
			ApplyStyle();

			if (AutoSize)
			{
				Size = GetPreferredSize(Size);
			}

			Invalidate();
		}

		/// <summary>
		/// Applies style from current style.
		/// </summary>
		protected virtual void ApplyStyle()
		{
			// The background image lives in the element style, so it has to be applied again
			// whenever the style is rebuilt.
			SetBackgroundImage();
		}

		/// <summary>
		/// A method called when the control's theme has been changed, It is called before ApplyStyle method.
		/// Override this method to modify your custom control based on new theme.
		/// </summary>
		/// <param name="newTheme">The new theme.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ThemeChanged(object newTheme)
		{
			ThemeProvider.ApplyTheme(newTheme);
		}
	
        /// <summary>
        /// Raises the BackgroundImageChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            SetBackgroundImage();
        }

        /// <summary>
        /// OnBackgroundImageLayoutChanged 
        /// </summary>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            base.OnBackgroundImageLayoutChanged(e);
            SetBackgroundImage();
        }

        private void SetBackgroundImage()
        {
            // Can be called before the element exists, for example from the base constructor
            // through a background-image change, so it returns with nothing set.
            if (Element is null)
            {
                return;
            }
            StyleEx.SetBackgroundImage(Element.Style, BackgroundImage, BackgroundImageLayout);
        }

		#region DPI Aware
		/// <summary>
		/// Handles DPI change
		/// </summary>
		/// <param name="deviceDpiOld">Old DPI</param>
		/// <param name="deviceDpiNew">New DPI</param>
		protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
		{
			base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
			// Theme values are scaled per DPI, so the style is reapplied after the base class
			// rescales.
			ApplyStyle();
		}

		/// <summary>
		/// Handle DPIChange
		/// </summary>
		protected override void OnDpiChangedAfterParent(EventArgs e)
		{
			base.OnDpiChangedAfterParent(e);
			if (AutoSize)
			{
				// The new DPI changes text and icon metrics, so an auto-sized control is laid out
				// again.
				PerformLayout();
			}
		}

		void ISupportInitialize.BeginInit()
		{
			BeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			EndInit();
		}

		/// <summary>
		/// Indicates the beginning of the initialization of the form.
		/// </summary>
		protected virtual void BeginInit()
		{
		}

		/// <summary>
		/// Indicates that the initialization of the form is complete.
		/// </summary>
		protected virtual void EndInit()
		{
		}
		#endregion DPI Aware

		#region Hide inherited Members
		internal bool GetShowFocusCues()
		{
			return ShowFocusCues;
		}

		/// <summary>
		/// Gets or sets padding of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new Padding Padding { get; set; }

		/// <summary>
		/// Gets or sets margin of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new Padding Margin { get; set; }

		internal void SetMargin(Padding margin)
		{
			// Writes the real base Margin, which the public Margin property hides.
			base.Margin = margin;
		}
		#endregion
	}
}
