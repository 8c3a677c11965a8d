/*
 * Supplies construction, disposal and the property wrappers of the color button. The constructor
 * resolves the theme, validates the license and wires a left-mouse-down handler that raises Click.
 * The IsSelected and IsMouseOver wrappers go through their dependency properties so each change
 * reaches the callbacks that update z-order and visual state.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Xaml;
using BELVIVAN;
using BELVIVAN.Core;
using System.Windows.Controls;
using IEditableObject = System.ComponentModel.IEditableObject;
using System.Runtime.Versioning;
using System.Windows.Automation.Peers;
using BELVIVAN.Input;
using BELVIVAN.TabControl;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using C1.Util.Licensing;
using C1.CodeGeneration;

namespace BELVIVAN.ColorPicker
{
	public partial class C1ColorButton
	{
        [C1DependencyProperty]
        private bool _isSelected;

		[C1DependencyProperty]
		private bool _isMouseOver;

        /// <summary>
        /// This default matches the Transparent default registered for ColorProperty.
        /// </summary>
        [C1DependencyProperty]
		private Color _color = Colors.Transparent;

		/// <summary>
		/// An interface to the Theme defining the visual elements properties.
		/// </summary>
		internal ThemeEx Theme { get; set; }

		private bool IsUIInitialized { get; set; }

		#region Initialization

		public C1ColorButton()
		{
			this.Theme = ThemeEx.ForContext(this);

			LicenseHelper.Validate(typeof(C1ColorButton), this);
			
			InitializeModel();
		}

		public override void OnApplyTemplate()
		{	
			bool _ = this.IsUIInitialized;
		
			base.OnApplyTemplate();
	
            this.IsUIInitialized = true;
		}
		#endregion Initialization

		#region IDisposable

		public bool IsDisposed { get; private set; }
		public event EventHandler Disposed;

		public System.ComponentModel.ISite Site { get; set; }

		/// <summary>
		/// Only clears the initialized flag and notifies Disposed subscribers; it can run more than
		/// once and raises Disposed each time.
		/// </summary>
		public void Dispose()
		{
			if (this.IsUIInitialized)
			{
				this.IsUIInitialized = false;
			}

			if (Disposed != null) { Disposed(this, new EventArgs()); }
		}

		#endregion IDisposable

		private void InitializeModel()
		{
			this.IsEnabled = true;

			// Click fires on the press, not on release, and goes straight to the plain event's
			// handlers with this button as sender. The RoutedEventArgs carries no routed event, so
			// it does not bubble.
			this.MouseLeftButtonDown += (s, a) => 
			{ 
				if (this.Click != null) 
				{ 
					Click(this, new RoutedEventArgs()); 
				} 
			};
		}

		#region IsSelected property.

		/// <summary>
		/// Gets or sets a value indicating whether the button is selected.
		/// </summary>
		/// <seealso cref="IsMouseOver"/>
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		private void OnIsSelectedChanged()
		{
			// Z-order is updated together with the visual state so both reflect the current pair
			// of flags.
			UpdateZIndex();
			ChangeVisualStateCommon(true);
		}
		#endregion IsSelected property.

		#region IsMouseOver property.

		/// <summary>
		/// Gets or sets a value indicating whether the button IsMouseOver.
		/// </summary>
		/// <seealso cref="IsSelected"/>
		public bool IsMouseOver
		{
			get { return (bool)GetValue(IsMouseOverProperty); }
			set { SetValue(IsMouseOverProperty, value); }
		}

		private void OnIsMouseOverChanged()
		{
			UpdateZIndex();
			ChangeVisualStateCommon(true);
		}
		#endregion IsMouseOver property.

		#region Color property.

		/// <summary>
		/// Gets or sets the color of the button.
		/// </summary>
		public Color Color
		{
			get { return (Color)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}
		#endregion Color property.

	}
}
