using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.Input;
using BELVIVAN.Pivot;
using C1.Util.Licensing;

namespace BELVIVAN.Pivot
{
	/// <summary>
	/// Provides a basic UI for formatting methods.
	/// </summary>
	[TemplatePart(Name = "Root", Type = typeof(Grid))]
	[TemplatePart(Name = "ListFormats", Type = typeof(ListBox))]
	[TemplatePart(Name = "ChkThousand", Type = typeof(CheckBox))]
	[TemplatePart(Name = "NumDec", Type = typeof(C1NumericBox))]
	[TemplatePart(Name = "TxtCustom", Type = typeof(TextBox))]
	[TemplatePart(Name = "LblSample", Type = typeof(TextBlock))]
	[TemplatePart(Name = "PSample", Type = typeof(Panel))]
	[TemplatePart(Name = "PDecimals", Type = typeof(Panel))]
	[TemplatePart(Name = "PCustom", Type = typeof(Panel))]
	[TemplatePart(Name = "PStringRange", Type = typeof(Panel))]
	[TemplatePart(Name = "PDateRange", Type = typeof(Panel))]
	[TemplatePart(Name = "PNumericRange", Type = typeof(Panel))]
	[TemplatePart(Name = "ChkBoxGroupFirstLetter", Type = typeof(CheckBox))]
	[TemplatePart(Name = "ChkBoxIgnoreCase", Type = typeof(CheckBox))]
	[TemplatePart(Name = "CmbBoxFiscalYearFirstMonth", Type = typeof(C1ComboBox))]
	[TemplatePart(Name = "CmbBoxFiscalYearShift", Type = typeof(C1ComboBox))]
	[TemplatePart(Name = "ChkBoxGroupByNumeric", Type = typeof(CheckBox))]
	[TemplatePart(Name = "CmbBoxGroupByStep", Type = typeof(C1ComboBox))]
	public partial class C1FormatEditor : Control, IComponent, IDisposable
	{
		#region ** fields
		
		private Grid _elementRoot;
		private ListBox _elementListFormats;
		private CheckBox _elementChkThousand;
		private C1NumericBox _elementNumDec;
		private TextBox _elementTxtCustom;
		private TextBlock _elementLblSample;
		private Panel _elementPSample;
		private Panel _elementPDecimals;
		private Panel _elementPCustom;
		private Panel _elementPStringRange;
		private Panel _elementPDateRange;
		private Panel _elementPNumericRange;
		private CheckBox _elementChkBoxGroupFirstLetter;
		private CheckBox _elementChkBoxIgnoreCase;
		private C1ComboBox _elementCmbBoxFiscalYearFirstMonth;
		private C1ComboBox _elementCmbBoxFiscalYearShift;
		private CheckBox _elementChkBoxGroupByNumeric;
		private C1ComboBox _elementCmbBoxGroupByStep;

		public static readonly DependencyProperty TypeCodeProperty;
		public static readonly DependencyProperty FormatProperty;
		public static readonly DependencyProperty RangeTypeProperty;
		public static readonly DependencyProperty RangeStepProperty;
		public static readonly DependencyProperty FiscalYearFirstMonthProperty;
		public static readonly DependencyProperty FiscalYearShiftProperty;

		private bool IsUIInitialized
		{
			get;
			set;
		}

		internal ThemeEx Theme
		{
			get;
			set;
		}
		#endregion
		#region ** ctor

		static C1FormatEditor()
		{
			TypeCodeProperty = DependencyPropertyEx.Register<C1FormatEditor, System.TypeCode>("TypeCode", System.TypeCode.Empty, null, (c, o, n) => { }, false);
			FormatProperty = DependencyPropertyEx.Register<C1FormatEditor, string>("Format", "", null, (c, o, n) => { }, false);
			RangeTypeProperty = DependencyPropertyEx.Register<C1FormatEditor, C1.PivotEngine.RangeType>("RangeType", C1.PivotEngine.RangeType.Normal, null, (c, o, n) => { }, false);
			RangeStepProperty = DependencyPropertyEx.Register<C1FormatEditor, double>("RangeStep", 50d, null, (c, o, n) => { }, false);
			FiscalYearFirstMonthProperty = DependencyPropertyEx.Register<C1FormatEditor, int>("FiscalYearFirstMonth", 4, null, (c, o, n) => { }, false);
			FiscalYearShiftProperty = DependencyPropertyEx.Register<C1FormatEditor, int>("FiscalYearShift", 0, null, (c, o, n) => { }, false);
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1FormatEditor), new FrameworkPropertyMetadata(typeof(C1FormatEditor)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1FormatEditor"/> class.
		/// </summary>
		public C1FormatEditor()
		{
			Theme = ThemeEx.ForContext(this);
			LicenseHelper.Validate(typeof(C1FormatEditor), this);
			InitializeModel();
		}
		#endregion ctor

		#region ** IComponent

		/// <summary>
		/// Gets a value indicating whether the component has been disposed.
		/// </summary>
		public bool IsDisposed
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the <see cref="ISite"/> of the component.
		/// </summary>
		public System.ComponentModel.ISite Site
		{
			get;
			set;
		}

		/// <summary>
		/// Occurs when the component is disposed by a call to the Dispose method.
		/// </summary>
		public event System.EventHandler Disposed;
		#endregion IComponent

		#region ** IDisposable

		/// <summary>
		/// Releases the resources used by the BELVIVAN.Pivot.C1FormatEditor.
		/// </summary>
		public void Dispose()
		{
			if (IsUIInitialized)
			{
				FinalizeUI();
				IsUIInitialized = false;
			}
			Disposed?.Invoke(this, new System.EventArgs());
		}

		#endregion IDisposable

		#region ** event handler

		/// <summary>
		/// Occurs after the template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (IsUIInitialized)
			{
				FinalizeUI();
			}

			base.OnApplyTemplate();
			IsUIInitialized = true;
			_elementRoot = GetTemplateChild("Root") as Grid;
			_elementListFormats = GetTemplateChild("ListFormats") as ListBox;
			_elementChkThousand = GetTemplateChild("ChkThousand") as CheckBox;
			_elementNumDec = GetTemplateChild("NumDec") as C1NumericBox;
			_elementTxtCustom = GetTemplateChild("TxtCustom") as TextBox;
			_elementLblSample = GetTemplateChild("LblSample") as TextBlock;
			_elementPSample = GetTemplateChild("PSample") as Panel;
			_elementPDecimals = GetTemplateChild("PDecimals") as Panel;
			_elementPCustom = GetTemplateChild("PCustom") as Panel;
			_elementPStringRange = GetTemplateChild("PStringRange") as Panel;
			_elementPDateRange = GetTemplateChild("PDateRange") as Panel;
			_elementPNumericRange = GetTemplateChild("PNumericRange") as Panel;
			_elementChkBoxGroupFirstLetter = GetTemplateChild("ChkBoxGroupFirstLetter") as CheckBox;
			_elementChkBoxIgnoreCase = GetTemplateChild("ChkBoxIgnoreCase") as CheckBox;
			_elementCmbBoxFiscalYearFirstMonth = GetTemplateChild("CmbBoxFiscalYearFirstMonth") as C1ComboBox;
			_elementCmbBoxFiscalYearShift = GetTemplateChild("CmbBoxFiscalYearShift") as C1ComboBox;
			_elementChkBoxGroupByNumeric = GetTemplateChild("ChkBoxGroupByNumeric") as CheckBox;
			_elementCmbBoxGroupByStep = GetTemplateChild("CmbBoxGroupByStep") as C1ComboBox;
			InitializeUI();


		}
		#endregion event handler

		#region ** object model

		/// <summary>
		/// Gets the TypeCode for the value being formatted.
		/// </summary>
		public System.TypeCode TypeCode
		{
			get { return (System.TypeCode)GetValue(TypeCodeProperty); }
			set { SetValue(TypeCodeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the format to modify in this UI.
		/// </summary>
		public string Format
		{
			get { return (string)GetValue(FormatProperty); }
			set { SetValue(FormatProperty, value); }
		}

		/// <summary>
		/// Gets the <see cref="C1.PivotEngine.RangeType"/> for the value being formatted.
		/// </summary>
		public C1.PivotEngine.RangeType RangeType
		{
			get { return (C1.PivotEngine.RangeType)GetValue(RangeTypeProperty); }
			set { SetValue(RangeTypeProperty, value); }
		}

		/// <summary>
		/// Gets the range step for the value being formatted.
		/// </summary>
		public double RangeStep
		{
			get { return (double)GetValue(RangeStepProperty); }
			set { SetValue(RangeStepProperty, value); }
		}

		/// <summary>
		/// Gets the month used to define the first month of a fiscal year. January equals 1, February equals 2, and so on. The default is 4.
		/// </summary>
		public int FiscalYearFirstMonth
		{
			get { return (int)GetValue(FiscalYearFirstMonthProperty); }
			set { SetValue(FiscalYearFirstMonthProperty, value); }
		}

		/// <summary>
		/// Gets the year to which the fiscal year is associated.
		/// </summary>
		public int FiscalYearShift
		{
			get { return (int)GetValue(FiscalYearShiftProperty); }
			set { SetValue(FiscalYearShiftProperty, value); }
		}
		#endregion object model
	}
}
