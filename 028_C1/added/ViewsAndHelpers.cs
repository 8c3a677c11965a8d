using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.ColumnPicker
{
	/// <summary>
	/// The list a column picker shows the grid's columns in.
	/// </summary>
	public interface IColumnPickerView
	{
		/// <summary>Gets the size the picker opens with; empty for the form's own size.</summary>
		Size ViewDefaultSize { get; }
		/// <summary>Fills the view from the grid and applies the theme.</summary>
		void Initialize(object theme = null);
		/// <summary>Releases what the view holds when the picker closes.</summary>
		void ReleaseResources();
		/// <summary>Applies a theme to the view.</summary>
		void ApplyTheme(object theme);
		/// <summary>Restores the view's default styles.</summary>
		void ResetStyles();
	}
}

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// A view that shows a <see cref="C1FlexGrid"/> in another layout.
	/// </summary>
	public interface IFlexGridExternalView
	{
		/// <summary>Gets or sets the grid shown.</summary>
		C1FlexGrid FlexGrid { get; set; }
		/// <summary>Suspends updating the grid.</summary>
		void BeginUpdate();
		/// <summary>Resumes updating the grid.</summary>
		void EndUpdate();
	}

	// Header theme states the themed header renderer draws (see C1FlexGridBase.GetHeaderThemeState).
	internal enum HeaderImageStates
	{
		Normal = 1,
		Hot = 2,
	}

	// Whether the UI Automation improvements of .NET Framework 4.7.1 (level 1) are on: they are
	// unless the application opts back into the legacy accessibility features.
	internal static class AccessibilityImprovements
	{
		internal static bool Level1
		{
			get
			{
				bool legacy;
				return !(AppContext.TryGetSwitch("Switch.UseLegacyAccessibilityFeatures", out legacy) && legacy);
			}
		}
	}

	/// <summary>
	/// Renders the filter editor's menu strip with the grid's highlight color behind the
	/// selected item.
	/// </summary>
	internal class ColumnFilterMenuRenderer : ToolStripProfessionalRenderer
	{
		internal Color MenuItemHighlightColor { get; set; } = SystemColors.Highlight;

		protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
		{
			if (e.Item.Selected && e.Item.Enabled)
			{
				using (SolidBrush brush = new SolidBrush(MenuItemHighlightColor))
					e.Graphics.FillRectangle(brush, new Rectangle(Point.Empty, e.Item.Size));
				return;
			}
			base.OnRenderMenuItemBackground(e);
		}
	}
}
