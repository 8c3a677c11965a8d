/*
 * A group-row header cell built from a template label and toggle button. IsCollapsed is bound
 * two-way to the button's IsChecked, so a click and a code change both end in
 * OnIsCollapsedChanged, which raises IsCollapsedChanged. The button shows the collapsed icon while
 * checked and the expanded icon while unchecked. Icons are built from data templates and rebuilt
 * whenever ExpandDown or either template changes. Text and icon updates made before the template
 * is applied are skipped, and InitializeUI runs both again once the parts exist.
 */
using C1.CodeGeneration;
using C1.WinUI.Core;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;
using System.ComponentModel;

namespace C1.WinUI.Grid
{
	[C1Control(CheckLicense = false)]
	[C1TemplatePart(Name = "GroupLabel", Type = typeof(TextBlock))]
	[C1TemplatePart(Name = "ToggleButton", Type = typeof(C1ToggleButton))]
	[TemplatePart(Name =  "GroupLabel", Type = typeof(TextBlock))]
	[TemplatePart(Name = "ToggleButton", Type = typeof(C1ToggleButton))]
	public class GridGroupRowCell : C1View, IDependencyObject, IComponent, IDisposable
	{
		#region static properties

		/// <summary>
		/// Starts as an empty string, and each change refreshes the label through UpdateGroupText.
		/// </summary>
		public static readonly DependencyProperty GroupTextProperty = DependencyPropertyEx.Register<GridGroupRowCell, string>(nameof(GroupText), "", null, (GridGroupRowCell c, string o, string n) => c.UpdateGroupText());

		/// <summary>
		/// Controls whether the expanded icon is drawn as is or flipped vertically.
		/// </summary>
		public static readonly DependencyProperty ExpandDownProperty = DependencyPropertyEx.Register<GridGroupRowCell, bool>(nameof(ExpandDown), true, null, (GridGroupRowCell c, bool o, bool n) => c.UpdateGroupIcon());

		/// <summary>
		/// Defaults to a downward chevron; the collapsed icon also falls back to this template when
		/// none is given.
		/// </summary>
		public static readonly DependencyProperty GroupExpandedIconTemplateProperty = DependencyPropertyEx.Register<GridGroupRowCell, DataTemplate>(nameof(GroupExpandedIconTemplate), C1IconTemplate.ChevronDown, null, (GridGroupRowCell c, DataTemplate o, DataTemplate n) => c.UpdateGroupIcon());

		public static readonly DependencyProperty GroupCollapsedIconTemplateProperty = DependencyPropertyEx.Register<GridGroupRowCell, DataTemplate>(nameof(GroupCollapsedIconTemplate), null, null, (GridGroupRowCell c, DataTemplate o, DataTemplate n) => c.UpdateGroupIcon());

		/// <summary>
		/// Defaults to true, so a new cell starts out collapsed.
		/// </summary>
		public static readonly DependencyProperty IsCollapsedProperty = DependencyPropertyEx.Register<GridGroupRowCell, bool>(nameof(IsCollapsed), true, null, (GridGroupRowCell c, bool o, bool n) => c.OnIsCollapsedChanged());
		#endregion static properties

		#region events
		public event EventHandler IsCollapsedChanged;
		#endregion events

		#region event callback methods

		/// <summary>
		/// Virtual, so a subclass can change how the event is raised; the private overload without
		/// arguments calls it on every change.
		/// </summary>
		protected internal virtual void OnIsCollapsedChanged(EventArgs e)
		{
			IsCollapsedChanged?.Invoke(this, e);
		}
		#endregion event callback methods
		/// <summary>
		/// Left and right padding of the toggle button; top and bottom are 0.
		/// </summary>
		private const double DEFAULT_BUTTON_PADDING = 8d;
		/// <summary>
		/// Margin on all four sides of the group label.
		/// </summary>
		private const double DEFAULT_TITLE_PADDING = 4d;

		#region properties

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateGroupText))]
		private string _groupText = "";

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateGroupIcon))]
		private bool _expandDown = true;

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateGroupIcon))]
		private DataTemplate _groupExpandedIconTemplate = C1IconTemplate.ChevronDown;

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateGroupIcon))]
		private DataTemplate _groupCollapsedIconTemplate;

		[C1DependencyProperty(OnChangedCallback= nameof(OnIsCollapsedChanged))]
		private bool _isCollapsed = true;
		#endregion properties

		#region elements

		/// <summary>
		/// Template parts, null until OnApplyTemplate finds them.
		/// </summary>
		private TextBlock _elementGroupLabel;
		private C1ToggleButton _elementToggleButton;
		#endregion

		#region model

		private void UpdateGroupText()
		{
			// cannot update group title: TextBlock is not created
			if (_elementGroupLabel == null)
				return;
			// update group title
			LabelEx.SetText(_elementGroupLabel, GroupText);
		}

		/// <summary>
		/// Runs for every IsCollapsed change, whether it came from a property set or from the
		/// button through the binding, so listeners hear about both.
		/// </summary>
		private void OnIsCollapsedChanged()
		{
			if (_elementToggleButton != null)
				_elementToggleButton.IsChecked = IsCollapsed;
			OnIsCollapsedChanged(new EventArgs());
		}

		/// <summary>
		/// Each call creates new icon instances, so changing a template or ExpandDown replaces both
		/// icons instead of changing the existing ones.
		/// </summary>
		private void UpdateGroupIcon()
		{
			// cannot update group icons: template is not applied
			if (!IsUIInitialized)
				return;

			var expandedContent = DataTemplateEx.CreateContent<C1Icon>(GroupExpandedIconTemplate);
			// The collapsed icon comes from its own template when one is set and yields content;
			// otherwise it is a second copy of the expanded template.
			var collapsedContent = (GroupCollapsedIconTemplate != null ? DataTemplateEx.CreateContent<C1Icon>(GroupCollapsedIconTemplate) : null) ?? DataTemplateEx.CreateContent<C1Icon>(GroupExpandedIconTemplate);
			collapsedContent.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
			expandedContent.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
			// A centered origin makes the rotation and flip turn around the icon's middle instead
			// of its top-left corner.
			collapsedContent.RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5);
			collapsedContent.RenderTransform = new RotateTransform();
			expandedContent.RenderTransformOrigin = new Windows.Foundation.Point(0.5, 0.5);
			expandedContent.RenderTransform = new ScaleTransform();
			// A Y scale of -1 mirrors the expanded icon vertically; the default chevron then
			// points up.
			if (!ExpandDown)
				expandedContent.SetRenderScaleY(-1);
			// Rotation applies only to the fallback copy, so a custom collapsed template is shown
			// as designed. With the default chevron, both states share one shape and differ only
			// by this turn.
			if (GroupCollapsedIconTemplate == null)
				collapsedContent.SetRenderRotation(-90); // show arrow pointing to the right
			// Checked means collapsed, because IsChecked mirrors IsCollapsed through the binding
			// set up in InitializeUI.
			_elementToggleButton.CheckedContent = collapsedContent;
			_elementToggleButton.UncheckedContent = expandedContent;
		}

		#endregion

		#region initialize UI
		private bool IsUIInitialized { get; set; }

		internal ThemeEx Theme { get; set; }

		public GridGroupRowCell()
		{
			Theme = ThemeEx.ForContext(this);
			DefaultStyleKey = typeof(GridGroupRowCell);
		}

		/// <summary>
		/// When the template is applied again, the previous setup is finalized before the new parts
		/// are fetched.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			if (IsUIInitialized)
			{
				FinalizeUI();
			}
			base.OnApplyTemplate();
			IsUIInitialized = true;
			_elementGroupLabel = GetTemplateChild("GroupLabel") as TextBlock;
			_elementToggleButton = GetTemplateChild("ToggleButton") as C1ToggleButton;
			InitializeUI();
		}
		#endregion

		#region Dispose

		public bool IsDisposed { get; private set; }

		public ISite Site { get; set; }

		public event EventHandler Disposed;

		/// <summary>
		/// Finalizes the UI only if a template was applied, then raises Disposed.
		/// </summary>
		public void Dispose()
		{
			if (IsUIInitialized)
			{
				FinalizeUI();
				IsUIInitialized = false;
			}
			Disposed?.Invoke(this, new EventArgs());
		}
		#endregion Dispose

		#region initialize UI

		/// <summary>
		/// Styles the label and button, binds the button to IsCollapsed, and then builds the icons
		/// and text that earlier calls had to skip.
		/// </summary>
		private void InitializeUI()
		{
			LabelEx.SetMargin(_elementGroupLabel, ThicknessEx.Create(DEFAULT_TITLE_PADDING));
			LabelEx.SetAlignments(_elementGroupLabel, HorizontalAlignmentEx.Left, VerticalAlignmentEx.Center);
			LabelEx.SetLineBreakMode(_elementGroupLabel, LineBreakModeEx.NoWrap);

			// Transparent background and state brushes, with no border or rounded corners, make
			// only the icon visible in every button state.
			_elementToggleButton.SetBackground(BrushEx.Transparent);
			_elementToggleButton.Padding = ThicknessEx.Create(DEFAULT_BUTTON_PADDING, 0, DEFAULT_BUTTON_PADDING, 0);
			_elementToggleButton.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Stretch);
			_elementToggleButton.BorderThickness = default;
			// Not a tab stop, so keyboard focus skips the button.
			_elementToggleButton.IsTabStop = false;
			_elementToggleButton.CornerRadius = default;
			// Two states only, so IsChecked never becomes null and can map directly onto the bool
			// IsCollapsed.
			_elementToggleButton.IsThreeState = false;

			_elementToggleButton.CheckedBrush = new SolidColorBrush(Colors.Transparent);
			_elementToggleButton.PressedBrush = new SolidColorBrush(Colors.Transparent);
			_elementToggleButton.MouseOverBrush = new SolidColorBrush(Colors.Transparent);

			// The converter passes values through unchanged both ways, and TwoWay mode writes user
			// clicks back to IsCollapsed.
			_elementToggleButton.SetBinding(ToggleButton.IsCheckedProperty, this, nameof(IsCollapsed), BindingMode.TwoWay, DelegateConverter.Create(
				(value, type, parameter, culture) => value,
				(value, type, parameter, culture) => value), true);

			// Runs now because changes made before the template was applied returned early.
			UpdateGroupIcon();
			UpdateGroupText();
		}

		private void FinalizeUI()
		{
		}
		#endregion initialize UI

		#region public properties

		public string GroupText
		{
			get { return (string)GetValue(GroupTextProperty); }
			set { SetValue(GroupTextProperty, value); }
		}

		public bool ExpandDown
		{
			get { return (bool)GetValue(ExpandDownProperty); }
			set { SetValue(ExpandDownProperty, value); }
		}

		public DataTemplate GroupExpandedIconTemplate
		{
			get { return (DataTemplate)GetValue(GroupExpandedIconTemplateProperty); }
			set { SetValue(GroupExpandedIconTemplateProperty, value); }
		}

		public DataTemplate GroupCollapsedIconTemplate
		{
			get { return (DataTemplate)GetValue(GroupCollapsedIconTemplateProperty); }
			set { SetValue(GroupCollapsedIconTemplateProperty, value); }
		}

		public bool IsCollapsed
		{
			get { return (bool)GetValue(IsCollapsedProperty); }
			set { SetValue(IsCollapsedProperty, value); }
		}
		
		#endregion public properties
	}
}
