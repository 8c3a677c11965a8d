using System.Collections.Concurrent;
using Microsoft.AspNetCore.Components;
using C1.CodeGeneration;
using C1.Common.Core;
using System.ComponentModel;
namespace C1.Blazor.Core
{
	partial class C1PathIcon
	{
		/// <summary>
		/// The path data to display and render.
		/// </summary>
		[C1DependencyProperty(OnChangedCallback ="UpdateGeometry")]
		private string _data = "";

		/// <summary>
		/// Constructs an instance of the <see cref="C1PathIcon"/> class.
		/// </summary>
		public C1PathIcon() : base()
		{
			//LicenseManager validate
			Theme = ThemeEx.ForContext(this);
			// Unlike the base class, this constructor checks the license.
			LicenseManager.Validate();
		}

		/// <summary>
		/// Whether the control is initialized and all its state and properties are set.
		/// </summary>
		private bool IsUIInitialized { get; set; }
		
		/// <summary>
		/// Theme object to lookup for the values needed on runtime.
		/// </summary>
		internal ThemeEx Theme { get; set; }
		
		/// <summary>
		/// Override OnAfterRender (host:UI/js)
		/// </summary>
		protected override void OnAfterRender(bool firstRender)
		{
			base.OnAfterRender(firstRender);
			// Set only on the first render; later renders leave the flag unchanged.
			if (firstRender)
			{
				IsUIInitialized = true;
			}
		}

		/// <summary>
		/// Dispose the object and clean resources, release it from DOM element (host:UI/js)
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Returns early when already disposed so cleanup is never repeated.
			if (IsDisposed)
			{
				return;
			}
			base.Dispose(disposing);
			if (disposing && IsUIInitialized)
			{
				IsUIInitialized = false;
			}
		}

        /// <summary>
		/// Sets the value of <see cref="DependencyProperty"/> (host:*/ui:*)
		/// </summary>
		/// <remarks>
		/// For internal purposes, setting a read-only property value from UI is allowed.
		/// </remarks>
		private void SetValue(DependencyProperty dp, object value)
        {
			// Passes true so read-only values can also be set from here.
			dp.SetValue(this, value, true);
        }

		/// <summary>
		/// Gets value of <see cref="DependencyProperty"/> (host:*/ui:*)
		/// </summary>
		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}

		/// <summary>
		/// Clears value of <see cref="DependencyProperty"/> (host:*/ui:*)
		/// </summary>
		/// <remarks>
		/// For internal purposes, clearing a read-only property value from UI is allowed.
		/// </remarks>
		private void ClearValue(DependencyProperty dp)
		{
			dp.ClearValue(this);
		}

		#region "Properties (:UI:)"
		
		/// <summary>
		/// Gets or sets <see cref="string"/> value to the Blazor parameters (ui:props)
		/// </summary>
		[Parameter]
		
		public string Data
        { 
			// The cast yields null when the stored value is null.
			get { return (string)GetValue(DataProperty); } 
			set { SetValue(DataProperty, value); }
		}
		#endregion
		#region "Properties (Static DependencyProperty definitions)"

		/// <summary>
		/// Gets the <see cref="Data"/> <see cref="DependencyProperty"/> definition (host:*/ui:*)
		/// </summary>
		public static readonly DependencyProperty DataProperty = DependencyPropertyEx.Register<C1PathIcon, string>(nameof(Data), "", null, (c, o, n) => c.UpdateGeometry(), false);
		#endregion
	}
}
