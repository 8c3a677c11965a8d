using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace C1.Blazor.Grid
{
	/// <summary>
	/// Represents a toggle button cell at a <see cref="GridRow"/>'s header to control the row details expansion.
	/// </summary>
	[C1.CodeGeneration.C1Control(CheckLicense = false)]
	public class DetailProviderRowHeaderCell : C1.Blazor.Core.C1View, IDependencyObject
	{
		[C1.CodeGeneration.C1DependencyProperty]
		private bool _isExpanded = true;
		[C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = nameof(UpdateIcons))]
		private Microsoft.AspNetCore.Components.RenderFragment<C1Style> _expandedIconTemplate;
		[C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = nameof(UpdateIcons))]
		private Microsoft.AspNetCore.Components.RenderFragment<C1Style> _collapsedIconTemplate;

		/// <summary>
		/// Occurs after the <see cref="IsExpanded"/> property value has changed.
		/// </summary>
		[Parameter]
		public EventCallback<bool> ExpandedChanged { get; set; }

		/// <summary>
		/// Index of the row whose detail area this header cell controls; set internally by the
		/// grid.
		/// </summary>
		internal int RowIndex { get; set; }

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="DetailProviderRowHeaderCell"/> class.
		/// </summary>
		public DetailProviderRowHeaderCell()
		{
			Theme = C1.Blazor.Core.ThemeEx.ForContext(this);
			InitializeModel();
		}
		#endregion


		/// <summary>
		/// Called when the initialization of the Blazor template is in which this component is hosted was done.
		/// </summary>
		/// <param name="firstRender">For internal use only. Returns <c>true</c> if the initialization is done.</param>
		protected override void OnAfterRender(bool firstRender)
		{
			base.OnAfterRender(firstRender);
			if (firstRender)
			{
				// Marks the cell as having completed its first render; Dispose clears the flag
				// again.
				IsUIInitialized = true;
			}
		}

		/// <summary>
		/// Releases managed resources.
		/// </summary>
		/// <param name="disposing">For internal use only. Returns <c>true</c> if this method was called during a call to Dispose generated automatically.</param>
		protected override void Dispose(bool disposing)
		{
			// Repeated Dispose calls return early so base disposal runs only once.
			if (IsDisposed)
			{
				return;
			}
			base.Dispose(disposing);
			if (disposing)
			{
				if (IsUIInitialized)
				{
					IsUIInitialized = false;
				}
			}
		}

		void InitializeModel()
		{
		}

		#region DependencyProperty holders

		/// <summary>
		/// Identifies the <see cref="IsExpanded"/> DependencyProperty.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty =
					DependencyPropertyEx.Register<DetailProviderRowHeaderCell, bool>(nameof(IsExpanded), true, null,
						(c, o, n) =>
						{
							c.OnIsExpandedChanged();
						}, false);

		public static readonly DependencyProperty ExpandedIconTemplateProperty =
					DependencyPropertyEx.Register<DetailProviderRowHeaderCell, Microsoft.AspNetCore.Components.RenderFragment<C1Style>>(nameof(ExpandedIconTemplate), null, null,
						(c, o, n) =>
						{
							c.UpdateIcons();
						}, false);

		public static readonly DependencyProperty CollapsedIconTemplateProperty =
					DependencyPropertyEx.Register<DetailProviderRowHeaderCell, Microsoft.AspNetCore.Components.RenderFragment<C1Style>>(nameof(CollapsedIconTemplate), null, null,
						(c, o, n) =>
						{
							c.UpdateIcons();
						}, false);

		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether the subrows are expanded.
		/// </summary>
		/// <value><c>true</c> to expand the subrows; <c>false</c> to collapse the subrows.</value>
		[Parameter]
		public bool IsExpanded
		{
			get
			{
				return (bool)GetValue(IsExpandedProperty);
			}
			set
			{
				SetValue(IsExpandedProperty, value);
			}
		}

		private void OnIsExpandedChanged()
		{
		}

		/// <summary>
		/// Gets or sets the template that shows the icon when the row is expanded.
		/// </summary>
		[Microsoft.AspNetCore.Components.Parameter]
		public Microsoft.AspNetCore.Components.RenderFragment<C1.Blazor.Core.C1Style> ExpandedIconTemplate
		{
			get
			{
				return (Microsoft.AspNetCore.Components.RenderFragment<C1.Blazor.Core.C1Style>)GetValue(ExpandedIconTemplateProperty);
			}
			set
			{
				SetValue(ExpandedIconTemplateProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the template that shows the icon when the row is collapsed.
		/// </summary>
		[Microsoft.AspNetCore.Components.Parameter]
		public Microsoft.AspNetCore.Components.RenderFragment<C1.Blazor.Core.C1Style> CollapsedIconTemplate
		{
			get
			{
				return (Microsoft.AspNetCore.Components.RenderFragment<C1.Blazor.Core.C1Style>)GetValue(CollapsedIconTemplateProperty);
			}
			set
			{
				SetValue(CollapsedIconTemplateProperty, value);
			}
		}

		#region Property helpers

		private void SetValue(DependencyProperty dp, object value)
		{
			dp.SetValue(this, value, true);
		}

		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}

		private void ClearValue(DependencyProperty dp)
		{
			dp.ClearValue(this);
		}
		#endregion

		void UpdateIcons()
		{
			// Template changes only require a re-render, because BuildRenderTree chooses the icons
			// every time.
			Invalidate();
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// When only one template is supplied it is used for both states; the chevrons apply
			// only when neither is set.
			var expandedIcon = ExpandedIconTemplate ?? CollapsedIconTemplate ?? C1IconTemplate.ChevronUp;
			var collapsedIcon = CollapsedIconTemplate ?? ExpandedIconTemplate ?? C1IconTemplate.ChevronDown;

			builder.OpenComponent<C1ToggleButton>(0);
			// Both icons are built on every render with the grid's default icon size, so the
			// toggle button only swaps between prebuilt contents.
			builder.AddAttribute(1, "CheckedContent", expandedIcon(new C1Style() { Width = C1GridControl.DefaultIconSize, Height = C1GridControl.DefaultIconSize }));
			builder.AddAttribute(2, "UncheckedContent", collapsedIcon(new C1Style() { Width = C1GridControl.DefaultIconSize, Height = C1GridControl.DefaultIconSize }));
			// The button's state comes from IsExpanded; the parent must update IsExpanded through
			// ExpandedChanged, since this cell does not change it itself.
			builder.AddAttribute(3, "IsChecked", this.IsExpanded);
			// A null checked state from the toggle button is reported to the parent as collapsed
			// (false).
			builder.AddAttribute(4, "IsCheckedChanged", EventCallback.Factory.Create<bool?>(this, async v => await ExpandedChanged.InvokeAsync(v ?? false)));
			builder.CloseComponent();
		}

		bool IsUIInitialized
		{
			get;
			set;
		}

		internal C1.Blazor.Core.ThemeEx Theme { get; set; }
	}
}
