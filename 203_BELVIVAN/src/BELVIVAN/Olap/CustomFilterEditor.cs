/*
 * Edits the two conditions of a C1OlapFilter and whether they combine with And or Or, inside a
 * templated WPF control. OnApplyTemplate looks up the nine named template parts.
 * OnAfterApplyTemplate runs only when every part is found: it wires the event handlers, keeps the
 * text boxes' normal background and loads the current Filter into the controls. Every edit is
 * written straight into Filter as it happens: combo boxes set the operators, leaving a text box
 * parses its parameter, and the radio buttons set AndConditions. OK and Cancel set DialogResult on
 * the enclosing C1Window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;

using C1.Olap;

namespace BELVIVAN.Olap
{
	/// <summary>
	/// Custom control used to edit filters.
	/// </summary>
	[TemplatePart(Name = RootElementName, Type = typeof(Grid))]
	[TemplatePart(Name = BtnAndElementName, Type = typeof(RadioButton))]
	[TemplatePart(Name = BtnOrElementName, Type = typeof(RadioButton))]
	[TemplatePart(Name = CmbOption1ElementName, Type = typeof(ComboBox))]
	[TemplatePart(Name = CmbOption2ElementName, Type = typeof(ComboBox))]
	[TemplatePart(Name = TxtParam1ElementName, Type = typeof(TextBox))]
	[TemplatePart(Name = TxtParam2ElementName, Type = typeof(TextBox))]
	[TemplatePart(Name = BtnOkElementName, Type = typeof(Button))]
	[TemplatePart(Name = BtnCancelElementName, Type = typeof(Button))]
	public class CustomFilterEditor : Control
	{
		/// <summary>
		/// Pipe-separated operator labels, indexed by each ConditionOperator's integer value. It is
		/// loaded in OnAfterApplyTemplate, before Initialize first splits it.
		/// </summary>
		string _txtConditions;
		/// <summary>
		/// The text boxes' normal background, restored after a successful parse so that the error
		/// brush is cleared.
		/// </summary>
		Brush _tbBack;

		#region Object Model

		/// <summary>
		/// Gets or sets the <see cref="C1.Olap.C1OlapFilter"/> this editor applies to.
		/// </summary>
		public C1OlapFilter Filter
		{
			get { return (C1OlapFilter)GetValue(FilterProperty); }
			set { SetValue(FilterProperty, value); }
		}
		/// <summary>Identifies the <see cref="Filter"/> dependency property.</summary>
		public static readonly DependencyProperty FilterProperty =
			DependencyProperty.Register("Filter", typeof(C1OlapFilter), typeof(CustomFilterEditor),
			new PropertyMetadata(OnFilterPropertyChanged));

		/// <summary>
		/// Static callback for the registered property; it passes the change to the instance, which
		/// reloads every control from the new Filter.
		/// </summary>
		static void OnFilterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			CustomFilterEditor ctl = d as CustomFilterEditor;
			C1OlapFilter oldValue = (C1OlapFilter)e.OldValue;
			ctl.OnFilterChanged(oldValue);
		}

		#endregion

		#region Template Handling
		#region Element Names
		// Let's duplicate the ControlTemplate's PART or visual states,
		// so that control library creators can modify the controlTemplate's PART names
		// without the need to modify this code.

		internal Grid _elementRoot;
		/// <summary>
		/// These names must match the TemplatePart attributes on the class and the x:Name values in
		/// the template.
		/// </summary>
		internal const string RootElementName = "Root";
		internal RadioButton _elementBtnAnd;
		internal const string BtnAndElementName = "BtnAnd";
		internal RadioButton _elementBtnOr;
		internal const string BtnOrElementName = "BtnOr";
		internal ComboBox _elementCmbOption1;
		internal const string CmbOption1ElementName = "CmbOption1";
		internal ComboBox _elementCmbOption2;
		internal const string CmbOption2ElementName = "CmbOption2";
		internal TextBox _elementTxtParam1;
		internal const string TxtParam1ElementName = "TxtParam1";
		internal TextBox _elementTxtParam2;
		internal const string TxtParam2ElementName = "TxtParam2";
		internal Button _elementBtnOk;
		internal const string BtnOkElementName = "BtnOk";
		internal Button _elementBtnCancel;
		internal const string BtnCancelElementName = "BtnCancel";

		#endregion

		#region Constructor
		static CustomFilterEditor()
		{
			// Makes the control pick up the theme style keyed on this type, which is where its
			// template comes from.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomFilterEditor), new FrameworkPropertyMetadata(typeof(CustomFilterEditor)));
		}

		/// <summary>
		/// Constructs the control
		/// </summary>
		public CustomFilterEditor()
		{
		}
 		#endregion

		/// <summary>
		/// Gets the template parts after the control template has been applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Collects problems from each part lookup, passed by reference. All nine parts are
			// requested as required.
			string errors = String.Empty;

			base.OnApplyTemplate();
			_elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
			_elementBtnAnd = GetTemplateChild<RadioButton>(BtnAndElementName, true, ref errors);
			_elementBtnOr = GetTemplateChild<RadioButton>(BtnOrElementName, true, ref errors);
			_elementCmbOption1 = GetTemplateChild<ComboBox>(CmbOption1ElementName, true, ref errors);
			_elementCmbOption2 = GetTemplateChild<ComboBox>(CmbOption2ElementName, true, ref errors);
			_elementTxtParam1 = GetTemplateChild<TextBox>(TxtParam1ElementName, true, ref errors);
			_elementTxtParam2 = GetTemplateChild<TextBox>(TxtParam2ElementName, true, ref errors);
			_elementBtnOk = GetTemplateChild<Button>(BtnOkElementName, true, ref errors);
			_elementBtnCancel = GetTemplateChild<Button>(BtnCancelElementName, true, ref errors);

			if (!string.IsNullOrEmpty(errors))
			{
				// With no template there are no parts to check, so missing parts are not an error
				// yet.
				if (Template == null)
				{
					return;
				}

				// In design mode the method returns quietly instead of throwing. Either way
				// OnAfterApplyTemplate is skipped, so no handlers are wired.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to CustomFilterEditor.\nDetails: {0}", errors));
				}

				return;
			}
			// Reached only when errors is empty, so the handlers below can use every part without
			// null checks.
			OnAfterApplyTemplate();
		}

		#region Template Helper Functions

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			// The as cast yields null when the child is missing or is of another type.
			DependencyObject templateChild = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
			return templateChild as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			// Looks up the resource by key in the root's own resource dictionary.
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
		}
		#endregion
		#endregion


		void OnAfterApplyTemplate()
		{
			_txtConditions = global::BELVIVAN.Olap.Resources.Resources.Conditions;

			// hook up event handlers
			_elementBtnOk.Click += _btnOK_Click;
			_elementBtnCancel.Click += _btnCancel_Click;
			_elementCmbOption1.SelectionChanged += _cmbOp_SelectionChanged;
			_elementCmbOption2.SelectionChanged += _cmbOp_SelectionChanged;
			_elementTxtParam1.LostFocus += _txtParm_LostFocus;
			_elementTxtParam2.LostFocus += _txtParm_LostFocus;
			_elementBtnAnd.Click += _btnAnd_Click;
			// Both radio buttons share one handler that reads only the And button's state, so a
			// click on either gives the right AndConditions value.
			_elementBtnOr.Click += _btnAnd_Click;

			// Captured before any parse error can replace the background.
			_tbBack = _elementTxtParam1.Background;

			Initialize();
		}
		private void Initialize()
		{
			// Filter can be set before the template exists. In that case this does nothing, and
			// OnAfterApplyTemplate calls it again once the parts are present.
			if (_elementBtnAnd != null && this.Filter != null)
			{
				_elementBtnAnd.IsChecked = Filter.AndConditions;
				_elementBtnOr.IsChecked = !Filter.AndConditions;

				InitializeCondition(Filter.Condition1, _elementCmbOption1, _elementTxtParam1);
				InitializeCondition(Filter.Condition2, _elementCmbOption2, _elementTxtParam2);

				_elementCmbOption1.SelectionChanged += _cmbOp_SelectionChanged;
				_elementCmbOption2.SelectionChanged += _cmbOp_SelectionChanged;
				_elementTxtParam1.LostFocus += _txtParm_LostFocus;
				_elementTxtParam2.LostFocus += _txtParm_LostFocus;
			}
		}
		private void InitializeCondition(FilterCondition cond, ComboBox cmb, TextBox tb)
		{
			cmb.Items.Clear();
			// Example: the operator with integer value 2 is labelled conds[2]. The string needs at
			// least one segment per operator, or the indexing throws.
			string[] conds = _txtConditions.Split('|');
			foreach (ConditionOperator op in Util.GetEnumValues(typeof(ConditionOperator)))
			{
				string text = conds[(int)op].Trim();
				cmb.Items.Add(text);
				if (op == cond.Operator)
				{
					// Selects the item just added, so the selected index equals the operator's
					// position in enum order.
					cmb.SelectedIndex = cmb.Items.Count - 1;
				}
			}
			// A null parameter shows as empty. The text is formatted with the current UI culture,
			// the same culture used when parsing on lost focus, so values round-trip.
			tb.Text = cond.Parameter == null ? string.Empty : Convert.ToString(cond.Parameter, CultureInfo.CurrentUICulture);
		}

		void _cmbOp_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Clearing Items in InitializeCondition sets SelectedIndex to -1, and this guard
			// ignores that case.
			if (IsEnabled && _elementBtnAnd != null && this.Filter != null && ((ComboBox)sender).SelectedIndex > -1)
			{
				ComboBox cmb = sender as ComboBox;
				// Turns the index back into the operator; this depends on InitializeCondition
				// adding one item per operator in enum order.
				ConditionOperator op = (ConditionOperator)cmb.SelectedIndex;
				if (cmb == _elementCmbOption1)
				{
					this.Filter.Condition1.Operator = op;
					// The None operator takes no parameter, so the text box is disabled.
					_elementTxtParam1.IsEnabled = op != ConditionOperator.None;
				}
				else if (cmb == _elementCmbOption2)
				{
					this.Filter.Condition2.Operator = op;
					_elementTxtParam2.IsEnabled = op != ConditionOperator.None;
				}
			}
		}

		void _txtParm_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox tb = sender as TextBox;

			try
			{
				// Empty text clears the parameter to null. Other text is converted to the field
				// type's TypeCode; for example, "3.5" on a double field becomes 3.5. Text that
				// cannot be converted throws and is handled below.
				object param = tb.Text.Length > 0
					? Convert.ChangeType(tb.Text, Util.GetTypeCode(this.Filter.Field.Type), CultureInfo.CurrentUICulture)
					: null;

				if (tb == _elementTxtParam1)
				{
					this.Filter.Condition1.Parameter = param;
				}
				else if (tb == _elementTxtParam2)
				{
					this.Filter.Condition2.Parameter = param;
				}

				// done
				ToolTipService.SetToolTip(tb, string.Empty);
				tb.Background = _tbBack;
			}
			catch (Exception x)
			{
				// On failure the message becomes the tooltip, focus returns to the box and the
				// error brush is shown. The condition keeps its previous parameter.
				ToolTipService.SetToolTip(tb, x.Message);
				tb.Focus();
				tb.Background = Util.ErrorBrush;
			}
		}

        void _btnAnd_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and the cast reads its current value.
            this.Filter.AndConditions = (bool)_elementBtnAnd.IsChecked;
        }

		void _btnOK_Click(object sender, RoutedEventArgs e)
		{
            // The dialog result goes to the nearest C1Window ancestor of this control.
            Util.FindAncestorOrSelf<C1Window>(this).DialogResult = MessageBoxResult.OK;
		}

		void _btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Util.FindAncestorOrSelf<C1Window>(this).DialogResult = MessageBoxResult.Cancel;
		}

		//-------------------------------------------------------------------
		#region ** implementation

		void OnFilterChanged(C1.Olap.C1OlapFilter oldValue)
		{
			// oldValue is not used: the editor simply reloads every control from the current
			// Filter.
			Initialize();
		}
		#endregion
	}
}
