using System.Collections.Concurrent;
using Microsoft.AspNetCore.Components;
using C1.CodeGeneration;
using C1.Common.Core;
using System.ComponentModel;
namespace C1.Blazor.Core
{
	partial class C1PolygonIcon
	{
		/// <summary>
		/// The points to draw the polyline.
		/// </summary>
		[TypeConverter(typeof(PointArrayTypeConverter))]
        [C1DependencyProperty(OnChangedCallback ="UpdateGeometry")]
		private C1Point[] _points;

		/// <summary>
		/// Wether the polygon will be closed (will contain more lines to join first and last points).
		/// </summary>
		[C1DependencyProperty(OnChangedCallback ="UpdateGeometry")]
		private bool _isClosed = true;

		/// <summary>
		/// Constructs an instance of the <see cref="C1PolygonIcon"/> class.
		/// </summary>
		public C1PolygonIcon() : base()
		{
			//LicenseManager validate
			Theme = ThemeEx.ForContext(this);
			// Validates the license on every construction.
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
			// The flag is raised on the first render only.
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
			// A second Dispose call does nothing.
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
			// Writing through here can set read-only properties.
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
		/// Gets or sets <see cref="C1Point[]"/> value to the Blazor parameters (ui:props)
		/// </summary>
		[Parameter]
        [TypeConverter(typeof(PointArrayTypeConverter))]
		public C1Point[] Points
        { 
			// Returns null by default, since the registered default is null.
			get { return (C1Point[])GetValue(PointsProperty); } 
			set { SetValue(PointsProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets <see cref="bool"/> value to the Blazor parameters (ui:props)
		/// </summary>
		[Parameter]
		
		public bool IsClosed
        { 
			// Unboxes the stored value, whose registered default is true.
			get { return (bool)GetValue(IsClosedProperty); } 
			set { SetValue(IsClosedProperty, value); }
		}
		#endregion
		#region "Properties (Static DependencyProperty definitions)"

		/// <summary>
		/// Gets the <see cref="Points"/> <see cref="DependencyProperty"/> definition (host:*/ui:*)
		/// </summary>
		public static readonly DependencyProperty PointsProperty = DependencyPropertyEx.Register<C1PolygonIcon, C1Point[]>(nameof(Points), null, null, (c, o, n) => c.UpdateGeometry(), false);
		/// <summary>
		/// Gets the <see cref="IsClosed"/> <see cref="DependencyProperty"/> definition (host:*/ui:*)
		/// </summary>
		public static readonly DependencyProperty IsClosedProperty = DependencyPropertyEx.Register<C1PolygonIcon, bool>(nameof(IsClosed), true, null, (c, o, n) => c.UpdateGeometry(), false);
		#endregion
	}
}
