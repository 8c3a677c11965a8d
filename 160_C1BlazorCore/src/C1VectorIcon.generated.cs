using System.Collections.Concurrent;
using Microsoft.AspNetCore.Components;
using C1.CodeGeneration;
using C1.Common.Core;
namespace C1.Blazor.Core
{
	partial class C1VectorIcon
	{
        /// <summary>
        /// The viewbox used to calculate the perspective and distortion of the vector.
        /// </summary>
        [C1DependencyProperty]
        private C1Rect _viewBox = RectEx.Empty;

		/// <summary>
		/// Constructs an instance of the <see cref="C1VectorIcon"/> class.
		/// </summary>
		public C1VectorIcon() : base()
		{
			// The theme is resolved per instance from this control's context.
			Theme = ThemeEx.ForContext(this);
			InitializeModel();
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
			// Marks the control initialized only once, after its first render has reached the DOM.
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
			// Makes Dispose idempotent, so base disposal runs at most once.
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
		/// Control sets default values to all properties with the DependencyPropertyAttribute (host:model)
		/// </summary>
		private void InitializeModel()
		{
		}

        /// <summary>
		/// Sets the value of <see cref="DependencyProperty"/> (host:*/ui:*)
		/// </summary>
		/// <remarks>
		/// For internal purposes, setting a read-only property value from UI is allowed.
		/// </remarks>
		private void SetValue(DependencyProperty dp, object value)
        {
			// The third argument allows setting a value even when the property is read-only.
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
		/// Gets or sets <see cref="C1Rect"/> value to the Blazor parameters (ui:props)
		/// </summary>
		[Parameter]

		public C1Rect ViewBox
        { 
			get { return (C1Rect)GetValue(ViewBoxProperty); }
			set { SetValue(ViewBoxProperty, value); }
		}
		#endregion
		#region "Properties (DependencyProperty methods)"
		/// <summary>
		/// A new ViewBox replaces the actual box immediately, without waiting for the next render.
		/// </summary>
		private void OnViewBoxChanged() { UpdateActualViewBox(); UpdatePath();  }

		#endregion
		#region "Properties (Static DependencyProperty definitions)"

		/// <summary>
		/// Gets the <see cref="ViewBox"/> <see cref="DependencyProperty"/> definition (host:*/ui:*)
		/// </summary>
		public static readonly DependencyProperty ViewBoxProperty = DependencyPropertyEx.Register<C1VectorIcon, C1Rect>(nameof(ViewBox), RectEx.Empty, null, (c, o, n) => c.OnViewBoxChanged(), false);
		#endregion
	}
}
