/*
 * Holds the export content choices for a report: whether to include the grid, the chart and the
 * raw data, and a ScaleMode for each of the three, all as dependency properties. OnApplyTemplate
 * looks up every named template part. Only when none fails does OnAfterApplyTemplate attach Click
 * handlers to the radio buttons and call Initialize, which checks the button matching each current
 * scale. After that, each click writes the checked button's mode back into GridScale, ChartScale
 * or RawScale. The chart has only single-page and page-width buttons, so it offers no actual-size
 * choice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Globalization;
using BELVIVAN.FlexGrid;

namespace BELVIVAN.Olap
{
	/// <summary>
	/// Represents an editor used to set content options when exporting a report.
	/// </summary>
	[TemplatePart(Name = RootElementName, Type = typeof(Grid))]
	[TemplatePart(Name = IncludeGridElementName, Type = typeof(CheckBox))]
	[TemplatePart(Name = GridActualElementName, Type = typeof(RadioButton))]
	[TemplatePart(Name = GridSingleElementName, Type = typeof(RadioButton))]
	[TemplatePart(Name = GridWidthElementName, Type = typeof(RadioButton))]
	[TemplatePart(Name = IncludeChartElementName, Type = typeof(CheckBox))]
	[TemplatePart(Name = ChartSingleElementName, Type = typeof(RadioButton))]
	[TemplatePart(Name = ChartWidthElementName, Type = typeof(RadioButton))]
	[TemplatePart(Name = IncludeRawElementName, Type = typeof(CheckBox))]
	[TemplatePart(Name = RawActualElementName, Type = typeof(RadioButton))]
	[TemplatePart(Name = RawSingleElementName, Type = typeof(RadioButton))]
	[TemplatePart(Name = RawWidthElementName, Type = typeof(RadioButton))]
	public class C1OlapContentOptions : Control
	{

		/// <summary>
		/// Template parts stay null until OnApplyTemplate assigns them. Each constant is the x:Name
		/// the template must use. For the three check boxes, the constant is also the registered
		/// name of the matching dependency property, so renaming one renames both.
		/// </summary>
		internal Grid _elementRoot;
		internal const string RootElementName = "Root";
		internal CheckBox _elementIncludeGrid;
		internal const string IncludeGridElementName = "IncludeGrid";
		internal RadioButton _elementGridActual;
		internal const string GridActualElementName = "GridActual";
		internal RadioButton _elementGridSingle;
		internal const string GridSingleElementName = "GridSingle";
		internal RadioButton _elementGridWidth;
		internal const string GridWidthElementName = "GridWidth";
		internal CheckBox _elementIncludeChart;
		internal const string IncludeChartElementName = "IncludeChart";
		internal RadioButton _elementChartSingle;
		internal const string ChartSingleElementName = "ChartSingle";
		internal RadioButton _elementChartWidth;
		internal const string ChartWidthElementName = "ChartWidth";
		internal CheckBox _elementIncludeRaw;
		internal const string IncludeRawElementName = "IncludeRaw";
		internal RadioButton _elementRawActual;
		internal const string RawActualElementName = "RawActual";
		internal RadioButton _elementRawSingle;
		internal const string RawSingleElementName = "RawSingle";
		internal RadioButton _elementRawWidth;
		internal const string RawWidthElementName = "RawWidth";

		/// <summary>
		/// Identifies the <see cref="IncludeGrid"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IncludeGridProperty =
			DependencyProperty.Register(IncludeGridElementName, typeof(bool), typeof(C1OlapContentOptions),
			new PropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="IncludeChart"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IncludeChartProperty =
			DependencyProperty.Register(IncludeChartElementName, typeof(bool), typeof(C1OlapContentOptions),
			new PropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="IncludeRaw"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IncludeRawProperty =
			DependencyProperty.Register(IncludeRawElementName, typeof(bool), typeof(C1OlapContentOptions),
			null);

		/// <summary>
		/// Identifies the <see cref="GridScale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GridScaleProperty =
			DependencyProperty.Register("GridScale", typeof(ScaleMode), typeof(C1OlapContentOptions),
			new PropertyMetadata(ScaleMode.PageWidth));

		/// <summary>
		/// Identifies the <see cref="ChartScale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ChartScaleProperty =
			DependencyProperty.Register("ChartScale", typeof(ScaleMode), typeof(C1OlapContentOptions),
			new PropertyMetadata(ScaleMode.SinglePage));

		/// <summary>
		/// Identifies the <see cref="RawScale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RawScaleProperty =
			DependencyProperty.Register("RawScale", typeof(ScaleMode), typeof(C1OlapContentOptions),
			new PropertyMetadata(ScaleMode.PageWidth));

		/// <summary>
		/// Points DefaultStyleKey at this type so the theme style keyed by C1OlapContentOptions is
		/// picked up. Without it, the named parts would not be found.
		/// </summary>
		static C1OlapContentOptions()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OlapContentOptions),
				new FrameworkPropertyMetadata(typeof(C1OlapContentOptions)));
		}

		/// <summary>
		/// Runs only after every part was found, so none of the fields used here is null. All
		/// buttons of a group share one handler, which reads the whole group rather than the
		/// sender. Initialize comes last so the buttons show the current property values. Setting
		/// IsChecked from code does not raise Click, so Initialize does not write back into the
		/// properties.
		/// </summary>
		void OnAfterApplyTemplate()
		{
			_elementChartSingle.Click += _elementChart_Click;
			_elementChartWidth.Click += _elementChart_Click;
			_elementGridActual.Click += _elementGrid_Click;
			_elementGridSingle.Click += _elementGrid_Click;
			_elementGridWidth.Click += _elementGrid_Click;
			_elementRawActual.Click += _elementRaw_Click;
			_elementRawSingle.Click += _elementRaw_Click;
			_elementRawWidth.Click += _elementRaw_Click;

			Initialize();
		}

		/// <summary>
		/// Reads IsChecked.Value, so each button must be two-state, with IsChecked never null. The
		/// three ifs are independent, so if several were checked, the last one in the order Actual,
		/// Single, Width would win. Clicking RawSingle alone leaves RawScale at SinglePage.
		/// </summary>
		private void _elementRaw_Click(object sender, RoutedEventArgs e)
		{
			if (_elementRawActual.IsChecked.Value)
			{
				RawScale = ScaleMode.ActualSize;
			}
			if (_elementRawSingle.IsChecked.Value)
			{
				RawScale = ScaleMode.SinglePage;
			}
			if (_elementRawWidth.IsChecked.Value)
			{
				RawScale = ScaleMode.PageWidth;
			}
		}

		/// <summary>
		/// Works the same way for the grid buttons. With GridActual checked, GridScale becomes
		/// ActualSize instead of its starting value PageWidth.
		/// </summary>
		private void _elementGrid_Click(object sender, RoutedEventArgs e)
		{
			if (_elementGridActual.IsChecked.Value)
			{
				GridScale = ScaleMode.ActualSize;
			}
			if (_elementGridSingle.IsChecked.Value)
			{
				GridScale = ScaleMode.SinglePage;
			}
			if (_elementGridWidth.IsChecked.Value)
			{
				GridScale = ScaleMode.PageWidth;
			}
		}

		/// <summary>
		/// Has only two buttons. If neither is checked, ChartScale keeps its previous value, which
		/// starts as SinglePage.
		/// </summary>
		private void _elementChart_Click(object sender, RoutedEventArgs e)
		{
			if (_elementChartSingle.IsChecked.Value)
			{
				ChartScale = ScaleMode.SinglePage;
			}
			if (_elementChartWidth.IsChecked.Value)
			{
				ChartScale = ScaleMode.PageWidth;
			}
		}

		/// <summary>
		/// Pushes the three scale properties into the radio buttons, one switch per group. It only
		/// ever sets a button to true and never clears the other buttons of a group. A ChartScale
		/// of ActualSize reaches the default branch, and RawScale has no default branch, so any
		/// value matching no button leaves that group unchanged.
		/// </summary>
		private void Initialize()
		{
			switch (RawScale)
			{
				case ScaleMode.ActualSize:
					_elementRawActual.IsChecked = true;
					break;
				case ScaleMode.PageWidth:
					_elementRawWidth.IsChecked = true;
					break;
				case ScaleMode.SinglePage:
					_elementRawSingle.IsChecked = true;
					break;
			}

			switch (GridScale)
			{
				case ScaleMode.ActualSize:
					_elementGridActual.IsChecked = true;
					break;
				case ScaleMode.PageWidth:
					_elementGridWidth.IsChecked = true;
					break;
				case ScaleMode.SinglePage:
					_elementGridSingle.IsChecked = true;
					break;
				default:
					break;
			}

			switch (ChartScale)
			{
				case ScaleMode.PageWidth:
					_elementChartWidth.IsChecked = true;
					break;
				case ScaleMode.SinglePage:
					_elementChartSingle.IsChecked = true;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicates whether or not to include Grid information on export.
		/// </summary>
		public bool IncludeGrid
		{
			// Defaults to true. The wrappers only forward to GetValue and SetValue, and bindings
			// and styles set the dependency property directly, so logic added here would be
			// skipped.
			get { return (bool)GetValue(IncludeGridProperty); }
			set { SetValue(IncludeGridProperty, value); }
		}

		/// <summary>
		/// Gets or sets a boolean value indicates whether or not to include Chart information on export.
		/// </summary>
		public bool IncludeChart
		{
			// Defaults to true, like IncludeGrid.
			get { return (bool)GetValue(IncludeChartProperty); }
			set { SetValue(IncludeChartProperty, value); }
		}

		/// <summary>
		/// Gets or sets a boolean value indicates whether or not to include Raw Data information on export.
		/// </summary>
		public bool IncludeRaw
		{
			// Registered with null metadata, so the default is false, the default of bool. Unlike
			// the grid and the chart, raw data therefore starts excluded.
			get { return (bool)GetValue(IncludeRawProperty); }
			set { SetValue(IncludeRawProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value of type <see cref="ScaleMode"/> indicates the fit option for Grid on export.
		/// </summary>
		public ScaleMode GridScale
		{
			// Defaults to PageWidth, so Initialize checks GridWidth unless something else set this
			// first.
			get { return (ScaleMode)GetValue(GridScaleProperty); }
			set { SetValue(GridScaleProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value of type <see cref="ScaleMode"/> indicates the fit option for Chart on export.
		/// </summary>
		public ScaleMode ChartScale
		{
			// Defaults to SinglePage. ActualSize can be stored here but has no matching button.
			get { return (ScaleMode)GetValue(ChartScaleProperty); }
			set { SetValue(ChartScaleProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value of type <see cref="ScaleMode"/> indicates the fit option for Raw Data on export.
		/// </summary>
		public ScaleMode RawScale
		{
			// Defaults to PageWidth, so RawWidth starts checked.
			get { return (ScaleMode)GetValue(RawScaleProperty); }
			set { SetValue(RawScaleProperty, value); }
		}

		/// <summary>
		/// Constructs a <see cref="C1OlapContentOptions"/>
		/// </summary>
		public C1OlapContentOptions()
		{
		}

		/// <summary>See baseclass.</summary>
		public override void OnApplyTemplate()
		{
			// Filled by reference by each lookup below. A non-empty result means at least one part
			// failed the check.
			string errors = string.Empty;

			base.OnApplyTemplate();

			this._elementRoot = this.GetTemplateChild<System.Windows.Controls.Grid>(C1OlapContentOptions.RootElementName, true, ref errors);
			this._elementIncludeGrid = this.GetTemplateChild<System.Windows.Controls.CheckBox>(C1OlapContentOptions.IncludeGridElementName, true, ref errors);
			this._elementGridActual = this.GetTemplateChild<System.Windows.Controls.RadioButton>(C1OlapContentOptions.GridActualElementName, true, ref errors);
			this._elementGridSingle = this.GetTemplateChild<System.Windows.Controls.RadioButton>(C1OlapContentOptions.GridSingleElementName, true, ref errors);
			this._elementGridWidth = this.GetTemplateChild<System.Windows.Controls.RadioButton>(C1OlapContentOptions.GridWidthElementName, true, ref errors);
			this._elementIncludeChart = this.GetTemplateChild<System.Windows.Controls.CheckBox>(C1OlapContentOptions.IncludeChartElementName, true, ref errors);
			this._elementChartSingle = this.GetTemplateChild<System.Windows.Controls.RadioButton>(C1OlapContentOptions.ChartSingleElementName, true, ref errors);
			this._elementChartWidth = this.GetTemplateChild<System.Windows.Controls.RadioButton>(C1OlapContentOptions.ChartWidthElementName, true, ref errors);
			this._elementIncludeRaw = this.GetTemplateChild<System.Windows.Controls.CheckBox>(C1OlapContentOptions.IncludeRawElementName, true, ref errors);
			this._elementRawActual = this.GetTemplateChild<System.Windows.Controls.RadioButton>(C1OlapContentOptions.RawActualElementName, true, ref errors);
			this._elementRawSingle = this.GetTemplateChild<System.Windows.Controls.RadioButton>(C1OlapContentOptions.RawSingleElementName, true, ref errors);
			this._elementRawWidth = this.GetTemplateChild<System.Windows.Controls.RadioButton>(C1OlapContentOptions.RawWidthElementName, true, ref errors);
			// When any part failed, nothing is wired. Without a template the method returns
			// silently, and in design mode it also stays silent. Otherwise the exception carries
			// the collected details. Handlers are attached only in the else branch.
			if (!string.IsNullOrEmpty(errors))
			{
				if (this.Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapContentOptions.\nDetails: {0}", errors));
				}
			}
			else
			{
				this.OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Fetches a named part and casts it with as, so a wrong type yields null just as a missing
		/// part does. The raw result goes to ApplyTemplateHelper for checking.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors)
			where T : class
		{
			DependencyObject child = this.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Looks the key up in the root element's resource dictionary instead of the template's
		/// named parts. The same check and as-cast apply.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
			where T : class
		{
			object child = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Shorthand for fetching a Storyboard resource.
		/// </summary>
		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
	}
}
