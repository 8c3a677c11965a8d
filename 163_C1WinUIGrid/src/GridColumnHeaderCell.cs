/*
 * Renders a grid column header with a title, a sort-state icon and an optional row of numbered
 * outline buttons, and raises OutlineTapped with the index of the button tapped. Each attributed
 * field backs a property whose change calls the named Update method. Every Update method returns
 * early until OnApplyTemplate has found the template parts. InitializeUI then builds five layout
 * columns and calls each Update method once, so values set before templating still reach the UI.
 * Title, sort button and outline panel share the Root grid, and padding is recomputed whenever the
 * sort button's visibility or position changes.
 */
using System;
using System.ComponentModel;
using C1.DataCollection;
using C1.Framework;
using C1.WinUI.Core;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Input;
using C1.CodeGeneration;

namespace C1.WinUI.Grid
{
	/// <summary>
	/// Represents the column header cell.
	/// </summary>
	[C1Control(CheckLicense = false)]
	[C1TemplatePart(Name = "Root", Type = typeof(Microsoft.UI.Xaml.Controls.Grid))]
	[C1TemplatePart(Name = "TitleLabel", Type = typeof(TextBlock))]
	[C1TemplatePart(Name = "SortButton", Type = typeof(C1ToggleButton))]
	[C1TemplatePart(Name = "OutlinesPanel", Type = typeof(StackPanel))]
	public partial class GridColumnHeaderCell : C1View
	{
		#region ** fields

		private const double DEFAULT_SORT_PADDING = 4;

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateTitle))]
		private string _title = "";

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateTitle))]
		private Thickness _titlePadding = ThicknessEx.Create(4);

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateElementsPositions))]
		private HorizontalAlignment _titleAlignment = HorizontalAlignmentEx.Left;

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateTitle))]
		private Microsoft.UI.Xaml.Style _titleStyle;

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateSort))]
		private SortDirection? _sortState;

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateSortIcons))]
		private DataTemplate _sortAscendingIconTemplate;

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateSortIcons))]
		private DataTemplate _sortDescendingIconTemplate;

		[C1DependencyProperty(OnChangedCallback = nameof(OnSortIndeterminateIconTemplateChanged))]
		private DataTemplate _sortIndeterminateIconTemplate;

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateSort))]
		private bool _showSort = true;

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateElementsPositions))]
		private GridSortIconPosition _sortIconPosition = GridSortIconPosition.Inline;

		/// <summary>
		/// The default of -1, like 0, makes BuildOutlines create no outline buttons.
		/// </summary>
		[C1DependencyProperty(OnChangedCallback = nameof(UpdateOutlines))]
		private int _maxOutline = -1;

		[C1DependencyProperty]
		private Brush _outlineColor;

		[C1DependencyProperty]
		private Brush _outlineBorderColor;

		[C1DependencyProperty]
		private double _outlineBorderWidth;
		#endregion

		#region ** events

		/// <summary>
		/// Occurs when <see cref="Outline"/> is tapped.
		/// </summary>
		public event EventHandler<GridOutlineEventArgs> OutlineTapped;
		#endregion
		#region ** event invokers
		/// <summary>
		/// Raises the <see cref="OutlineTapped"/> event.
		/// </summary>
		/// <param name="e">Contains event data.</param>
		protected internal void OnOutlineTapped(GridOutlineEventArgs e)
		{
			// Listeners receive this header cell as sender.
			OutlineTapped?.Invoke(this, e);
		}

		#endregion

		/// <summary>
		/// Removes the title padding on the side that faces a visible sort button, so the icon sits
		/// right next to the text. Example: TitlePadding 4 on all sides with Inline or Right gives
		/// (4,4,0,4), with Left gives (0,4,4,4). When the button is hidden, TitlePadding is
		/// returned unchanged.
		/// </summary>
		private Thickness GetTitlePadding(bool isSortButtonVisible)
		{
			Thickness result = TitlePadding;
			switch (SortIconPosition)
			{
				case GridSortIconPosition.Inline:
				case GridSortIconPosition.Right:
					if (isSortButtonVisible)
						result = ThicknessEx.Create(TitlePadding.Left, TitlePadding.Top, 0, TitlePadding.Bottom);
					break;
				case GridSortIconPosition.Left:
					if (isSortButtonVisible)
						result = ThicknessEx.Create(0, TitlePadding.Top, TitlePadding.Right, TitlePadding.Bottom);
					break;
			}
			return result;
		}

		/// <inheritdoc />
		protected override void OnFontChanged()
		{
			UpdateTitle();
		}

		/// <summary>
		/// Returns before the template is applied because _elementTitleLabel is still null then;
		/// InitializeUI calls this again later.
		/// </summary>
		private void UpdateTitle()
		{
			if (!IsUIInitialized)
				return;

			_elementTitleLabel.Text = Title;
			_elementTitleLabel.Style = TitleStyle;
			UpdatePadding();
		}

		private void UpdatePadding()
		{
			// Reads the sort button's current visibility, so it must run after any change to that
			// visibility.
			LabelEx.SetMargin(_elementTitleLabel, GetTitlePadding(_elementSortButton.IsVisible()));
		}

		private void UpdateSort()
		{
			if (!IsUIInitialized)
				return;

			if (ShowSort)
			{
				// Maps Ascending to checked, Descending to unchecked and no sort to indeterminate,
				// matching the Checked, Unchecked and Indeterminate icons set in UpdateSortIcons.
				_elementSortButton.IsChecked = SortState.HasValue ? SortState == SortDirection.Ascending : (bool?)null;
				// With no sort applied and no indeterminate icon there is nothing to show, so the
				// button is hidden.
				if (_elementSortButton.IsChecked == null && SortIndeterminateIconTemplate == null)
				{
					_elementSortButton.SetVisible(false);
				}
				else
				{
					_elementSortButton.SetVisible(true);
				}
			}
			else
			{
				_elementSortButton.SetVisible(false);
			}
			// Visibility may have changed, so the title margin next to the button is recomputed.
			UpdatePadding();
		}
		/// <summary>
		/// Updates position of child elements in grid header cell template.
		/// </summary>
		private void UpdateElementsPositions()
		{
			if (!IsUIInitialized)
				return;

			// Only columns 1 and 3 receive elements here; the Auto and Star widths around them
			// place the content. Example: Left alignment with an Inline icon makes columns 0 to 3
			// Auto and column 4 Star, so title and icon pack to the left. With a Right icon,
			// column 1 takes the Star width and the icon in column 3 is pushed to the right edge.
			// Indexing assumes InitializeUI has created all five column definitions.
			switch (this.TitleAlignment)
			{
				case HorizontalAlignment.Left:
				case HorizontalAlignment.Stretch:
					_elementRoot.ColumnDefinitions[0].Width = GridLength.Auto;
					_elementRoot.ColumnDefinitions[1].Width = this.SortIconPosition != GridSortIconPosition.Right ? GridLength.Auto : GridLengthEx.Star;
					_elementRoot.ColumnDefinitions[2].Width = GridLength.Auto;
					_elementRoot.ColumnDefinitions[3].Width = GridLength.Auto;
					_elementRoot.ColumnDefinitions[4].Width = this.SortIconPosition != GridSortIconPosition.Right ? GridLengthEx.Star : GridLength.Auto;
					break;
				case HorizontalAlignment.Center:
					_elementRoot.ColumnDefinitions[0].Width = GridLengthEx.Star;
					_elementRoot.ColumnDefinitions[1].Width = GridLength.Auto;
					_elementRoot.ColumnDefinitions[2].Width = this.SortIconPosition != GridSortIconPosition.Right ? GridLength.Auto : GridLengthEx.Star;
					_elementRoot.ColumnDefinitions[3].Width = GridLength.Auto;
					_elementRoot.ColumnDefinitions[4].Width = this.SortIconPosition != GridSortIconPosition.Right ? GridLengthEx.Star : GridLength.Auto;
					break;
				// Column 0 takes all spare width, so title and icon pack to the right edge.
				case HorizontalAlignment.Right:
					_elementRoot.ColumnDefinitions[0].Width = GridLengthEx.Star;
					_elementRoot.ColumnDefinitions[1].Width = GridLength.Auto;
					_elementRoot.ColumnDefinitions[2].Width = GridLength.Auto;
					_elementRoot.ColumnDefinitions[3].Width = GridLength.Auto;
					_elementRoot.ColumnDefinitions[4].Width = GridLength.Auto;
					break;
			}

			switch (this.SortIconPosition)
			{
				// The sort button goes before the title; Inline and Right put it after the title
				// and differ only in the column widths set above.
				case GridSortIconPosition.Left:
					Microsoft.UI.Xaml.Controls.Grid.SetColumn(_elementSortButton, 1);
					Microsoft.UI.Xaml.Controls.Grid.SetColumn(this._elementTitleLabel, 3);
					break;
				case GridSortIconPosition.Inline:
					Microsoft.UI.Xaml.Controls.Grid.SetColumn(this._elementTitleLabel, 1);
					Microsoft.UI.Xaml.Controls.Grid.SetColumn(_elementSortButton, 3);
					break;
				case GridSortIconPosition.Right:
					Microsoft.UI.Xaml.Controls.Grid.SetColumn(this._elementTitleLabel, 1);
					Microsoft.UI.Xaml.Controls.Grid.SetColumn(_elementSortButton, 3);
					break;
			}
			UpdatePadding();
		}
		/// <summary>
		/// Updates template of sort icons
		/// </summary>
		private void UpdateSortIcons()
		{
			if (!IsUIInitialized)
				return;

			C1Icon indeterminateIcon = null;

			// If only one template is set it is used for both directions, and the copy is flipped
			// vertically below; with neither set, the chevron defaults are used unflipped.
			var asceding = SortAscendingIconTemplate ?? SortDescendingIconTemplate ?? C1IconTemplate.ChevronUp;
			var descending = SortDescendingIconTemplate ?? SortAscendingIconTemplate ?? C1IconTemplate.ChevronDown;
			C1Icon ascengindIcon = asceding.CreateContent<C1Icon>();
			C1Icon descengindIcon = descending.CreateContent<C1Icon>();
			if (SortIndeterminateIconTemplate is not null)
			{
				indeterminateIcon = SortIndeterminateIconTemplate.CreateContent<C1Icon>();
			}

			ascengindIcon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
			descengindIcon.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
			indeterminateIcon?.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);

			// The centre origin and a ScaleTransform on each icon let SetRenderScaleY(-1) mirror
			// it in place instead of moving it.
			ascengindIcon.RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5);
			ascengindIcon.RenderTransform = new ScaleTransform();
			descengindIcon.RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5);
			descengindIcon.RenderTransform = new ScaleTransform();
			if (indeterminateIcon is not null)
			{
				indeterminateIcon.RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5);
				indeterminateIcon.RenderTransform = new ScaleTransform();
			}
			// Example: only a descending template set, so the ascending icon reuses it upside
			// down.
			if (SortAscendingIconTemplate is null && SortDescendingIconTemplate is not null)
				ascengindIcon.SetRenderScaleY(-1);
			if (SortDescendingIconTemplate is null && SortAscendingIconTemplate is not null)
				descengindIcon.SetRenderScaleY(-1);
			// The ascending icon goes to Checked content because UpdateSort checks the button for
			// Ascending.
			_elementSortButton.CheckedContent = ascengindIcon;
			_elementSortButton.UncheckedContent = descengindIcon;
			_elementSortButton.IndeterminateContent = indeterminateIcon;

		}

		/// <summary>
		/// Both updates are needed because the indeterminate template sets the icon and also
		/// decides whether the button is visible when no sort is applied.
		/// </summary>
		private void OnSortIndeterminateIconTemplateChanged()
		{
			UpdateSortIcons();
			UpdateSort();
		}

		/// <summary>
		/// Updates visibility of <see cref="Outline"/>.
		/// </summary>
		private void UpdateOutlines()
		{
			if (!IsUIInitialized)
				return;

			BuildOutlines(MaxOutline, OutlineColor);
		}
		/// <summary>
		/// Initializes list of <see cref="Outline"/> in <see cref="OutlinesPanel"/>.
		/// </summary>
		/// <param name="maxGroupLevel">Max group level.</param>
		private void BuildOutlines(int maxGroupLevel, Brush brush)
		{
			// The panel is cleared first so repeated rebuilds do not stack buttons.
			_elementOutlinesPanel?.ClearChildren();
			// A value of maxGroupLevel creates maxGroupLevel + 1 buttons labelled from 1. Example:
			// MaxOutline 2 gives buttons "1", "2", "3"; 0 or -1 gives none.
			if (maxGroupLevel > 0)
			{
				for (int i = 0; i <= maxGroupLevel; i++)
				{
					Microsoft.UI.Xaml.Controls.Border outline = new Microsoft.UI.Xaml.Controls.Border();
					// A transparent background lets pointer and tap input hit the whole border,
					// not only the text.
					outline.Background = BrushEx.Transparent;
					outline.BorderThickness = new Thickness(0, 0, OutlineBorderWidth, 0);
					outline.BorderBrush = OutlineBorderColor;

					var tapHelper = new C1TapHelper(outline, false, true, true);
					tapHelper.Tapped += OnOutlineTapped;
					// The label is dimmed to 0.4 opacity at rest and shown fully while the pointer
					// is over its button.
					outline.PointerEntered += (s, e) =>
					{
						(outline.Child as TextBlock).Opacity = 1;
					};
					outline.PointerExited += (s, e) =>
					{
						(outline.Child as TextBlock).Opacity = 0.4;
					};
					TextBlock textBlock = new TextBlock();
					textBlock.Opacity = 0.4;
					textBlock.Text = $"{i + 1}";
					textBlock.VerticalAlignment = VerticalAlignment.Center;
					textBlock.TextAlignment = Microsoft.UI.Xaml.TextAlignment.Center;
					textBlock.Margin = new Thickness(6, 0, 6, 0);
					outline.Child = textBlock;
					_elementOutlinesPanel.AddChild(outline);
				}
			}
		}
		/// <summary>
		/// The sender is one of the borders added to the panel, so its child index is the
		/// zero-based outline level, one less than its label. Marking the event handled stops
		/// further handling of the tap.
		/// </summary>
		private void OnOutlineTapped(object sender, C1TappedEventArgs e)
		{
			GridOutlineEventArgs args = new GridOutlineEventArgs(_elementOutlinesPanel.GetChildIndex(sender as FrameworkElement));
			OnOutlineTapped(args);
			e.Handled = true;
		}

		/// <summary>
		/// Sets the line break mode of the title.
		/// </summary>
		internal void SetLineBreakMode(LineBreakModeEx lineBreakMode)
		{
			TextBlock title = _elementTitleLabel;
			// Called before the template is applied, there is no label yet and the call does
			// nothing.
			if (title is null)
				return;
			title.SetLineBreakMode(lineBreakMode);
		}

		#region IC1View, IC1Themable

		/// <summary>
		/// Set true in OnApplyTemplate before InitializeUI and false again in Dispose; every Update
		/// method checks it.
		/// </summary>
		private bool IsUIInitialized { get; set; }
		internal ThemeEx Theme { get; set; }
		#endregion

		#region ** Constructor
		/// <summary>
		/// Initializes an instance of <see cref="GridColumnHeaderCell"/>.
		/// </summary>
		public GridColumnHeaderCell()
		{


			// initialize view and themable view
			Theme = ThemeEx.ForContext(this);
#pragma warning disable WFC5000 // This call site is reachable on: 'iOS' 13.0, 'Android' 21.0, 'maccatalyst' 13.0, 'macOS/OSX' 10.15, 'tvOS' 13.0. Using platform APIs outside of a platform guard can lead to runtime exceptions.
			// Selects the default style for this type, which supplies the template parts read in
			// OnApplyTemplate.
			DefaultStyleKey = typeof(GridColumnHeaderCell);
#pragma warning restore WFC5000 // This call site is reachable on: 'iOS' 13.0, 'Android' 21.0, 'maccatalyst' 13.0, 'macOS/OSX' 10.15, 'tvOS' 13.0. Using platform APIs outside of a platform guard can lead to runtime exceptions.

			InitializeModel();




		}


		#endregion

		#region ** template

		#region ** template parts

		/// <summary>
		/// Declaration of the root element part;
		/// </summary>
		private Microsoft.UI.Xaml.Controls.Grid _elementRoot;
		/// <summary>
		/// Declaration of the title element part;
		/// </summary>
		private TextBlock _elementTitleLabel;
		/// <summary>
		/// Declaration of the sort element part;
		/// </summary>
		private C1ToggleButton _elementSortButton;
		/// <summary>
		/// Declaration of the outlines panel element part;
		/// </summary>
		private StackPanel _elementOutlinesPanel;




		#endregion

		#region ** life cycle

		/// <summary>
		/// When implemented in a derived class, gets called when a different 
		/// <see cref="ControlTemplate"/> is applied to the <see cref="Control"/>.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			// A template applied again first finalizes the UI built for the previous one.
			if (IsUIInitialized)
				FinalizeUI();

			base.OnApplyTemplate();

			// Set before InitializeUI so the Update methods it calls do not return early.
			IsUIInitialized = true;
			_elementRoot = GetTemplateChild("Root") as Microsoft.UI.Xaml.Controls.Grid;
			_elementTitleLabel = GetTemplateChild("TitleLabel") as TextBlock;
			_elementSortButton = GetTemplateChild("SortButton") as C1ToggleButton;
			_elementOutlinesPanel = GetTemplateChild("OutlinesPanel") as StackPanel;
			InitializeUI();
		}


		#endregion

		#region IDisposable

		/// <summary>
		/// Gets value that determines whether this object is disposed.
		/// </summary>
		public bool IsDisposed { get; private set; }

		/// <inheritdoc />
		public ISite Site { get; set; }

		/// <summary>
		/// Occurs when this object is disposed.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Releases the unmanaged and optionally managed resources
		/// used by the <see cref="GridColumnHeaderCell"/>.
		/// </summary>
		public void Dispose()
		{
			// Clearing the flag turns later property-change callbacks into no-ops.
			if (IsUIInitialized)
			{
				FinalizeUI();
				IsUIInitialized = false;
			}

			//dispose object
			Disposed?.Invoke(this, new EventArgs());
		}
		#endregion

		#endregion



		#region ** object model
		/// <summary>
		/// Initialize model:
		///		initialize defaults
		///		initialize events
		///		deserialize
		/// </summary>
		private void InitializeModel()
		{


			// Gives the cell a transparent background by default.
			Background = BrushEx.Transparent;




		}

		#endregion

		#region ** UI
		/// <summary>
		/// Initialize UI.
		/// </summary>
		private void InitializeUI()
		{
			// init parts
			_elementTitleLabel.SetAlignments(HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
			// Long titles wrap by word and end with an ellipsis.
			_elementTitleLabel.SetLineBreakMode(LineBreakModeEx.WordEllipsis);

			_elementSortButton.SetBackground(BrushEx.Transparent);
			_elementSortButton.Padding = ThicknessEx.Create(4);
			// The sort button only displays the sort state; user input is disabled on it, and it
			// stays hidden until UpdateSort decides.
			_elementSortButton.SetUserInteractionEnabled(false);
			_elementSortButton.SetVisible(false);
			_elementSortButton.CornerRadius = CornerRadiusEx.Create(0);
			_elementSortButton.CheckedBrush = BrushEx.Transparent;
			_elementSortButton.BorderThickness = default(Thickness);
			_elementSortButton.IsTabStop = false;
			_elementSortButton.VerticalAlignment = VerticalAlignment.Center;
			_elementSortButton.VerticalContentAlignment = VerticalAlignment.Center;
			_elementOutlinesPanel.Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal;
			// Replaces any template column definitions with exactly five, which
			// UpdateElementsPositions indexes from 0 to 4.
			_elementRoot.ColumnDefinitions.Clear();
			for (int i = 0; i < 5; i++)
			{
				_elementRoot.ColumnDefinitions.Add(new ColumnDefinition());
			}
			// Pushes every property value onto the new template parts; UpdateElementsPositions
			// runs after UpdateSort so its padding pass sees the button's final visibility.
			UpdateTitle();
			UpdateSortIcons();
			UpdateSort();
			UpdateElementsPositions();
			UpdateOutlines();
		}
		/// <summary>
		/// Releases unmanaged and optionally managed resources.
		/// </summary>
		private void FinalizeUI()
		{
		}

		#endregion
	}

}
