/*
 * Edits one OLAP field in a dialog: its filter, number or date format, subtotal function, weight
 * field, caption and three display styles. The field is passed to the constructor, but the
 * controls exist only after OnApplyTemplate finds every named part. OnAfterApplyTemplate then
 * loads resource strings, wires OK and Cancel, and runs Initialize, which copies the field's
 * settings into the controls. OK closes the enclosing C1Window and writes the controls back to the
 * field between the engine's BeginUpdate and EndUpdate. Cancel only closes, and since the filter
 * is edited as a clone, nothing reaches the field before OK.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Olap.Resources;
using C1.Olap;
using System.ComponentModel;

namespace BELVIVAN.Olap
{
	/// <summary>Field editor UI component.</summary> 
	[TemplatePart(Name = RootElementName, Type = typeof(Grid))]
	[TemplatePart(Name = FilterEditorElementName, Type = typeof(C1OlapFilterEditor))]
	[TemplatePart(Name = FormatEditorElementName, Type = typeof(C1FormatEditor))]
	[TemplatePart(Name = CmbWeightElementName, Type = typeof(ComboBox))]
	[TemplatePart(Name = TabElementName, Type = typeof(System.Windows.Controls.TabControl))]
	[TemplatePart(Name = TabFormatElementName, Type = typeof(TabItem))]
	[TemplatePart(Name = TabFilterElementName, Type = typeof(TabItem))]
	[TemplatePart(Name = ListSubtotalElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = BtnOkElementName, Type = typeof(Button))]
	[TemplatePart(Name = BtnCancelElementName, Type = typeof(Button))]
	[TemplatePart(Name = DisplayStyleEditorElementName, Type = typeof(C1FieldStyleEditor))]
	[TemplatePart(Name = HighStyleEditorElementName, Type = typeof(C1ConditionalFieldStyleEditor))]
	[TemplatePart(Name = LowStyleEditorElementName, Type = typeof(C1ConditionalFieldStyleEditor))]
	[TemplatePart(Name = CaptionBoxElementName, Type = typeof(TextBox))]
	public class C1OlapFieldEditor : Control
	{
		/// <summary>
		/// The field being edited. Both Initialize and the OK handler dereference it, so it must be
		/// set through the field constructor before the template is applied.
		/// </summary>
		private C1OlapField _field;
		/// <summary>
		/// Resource strings read in OnAfterApplyTemplate, before Initialize needs them.
		/// </summary>
		private string _txtSubtotals;
		private string _txtNone;

		internal Grid _elementRoot;
		internal const string RootElementName = "Root";
		internal C1OlapFilterEditor _elementFilterEditor;
		internal const string FilterEditorElementName = "FilterEditor";
		internal C1FormatEditor _elementFormatEditor;
		internal const string FormatEditorElementName = "FormatEditor";
		internal ComboBox _elementCmbWeight;
		internal const string CmbWeightElementName = "CmbWeight";
		internal System.Windows.Controls.TabControl _elementTab;
		internal const string TabElementName = "Tab";
		internal TabItem _elementTabFormat;
		internal const string TabFormatElementName = "TabFormat";
		internal TabItem _elementTabFilter;
		internal const string TabFilterElementName = "TabFilter";
		internal ListBox _elementListSubtotal;
		internal const string ListSubtotalElementName = "ListSubtotal";
		internal Button _elementBtnOk;
		internal const string BtnOkElementName = "BtnOk";
		internal Button _elementBtnCancel;
		internal const string BtnCancelElementName = "BtnCancel";
		internal C1FieldStyleEditor _elementDisplayStyleEditor;
		internal const string DisplayStyleEditorElementName = "DisplayStyleEditor";
		internal C1ConditionalFieldStyleEditor _elementHighStyleEditor;
		internal const string HighStyleEditorElementName = "HighStyleEditor";
		internal C1ConditionalFieldStyleEditor _elementLowStyleEditor;
		internal const string LowStyleEditorElementName = "LowStyleEditor";
		internal TextBox _elementCaptionBox;
		internal const string CaptionBoxElementName = "CaptionBox";

		/// <summary>
		/// Makes WPF use the theme style keyed by this type, which supplies the named parts.
		/// </summary>
		static C1OlapFieldEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OlapFieldEditor),
				new FrameworkPropertyMetadata(typeof(C1OlapFieldEditor)));
		}

		/// <summary>
		/// The constructor of Field Editor.
		/// </summary>
		/// <param name="field">Field will be edited.</param>
		public C1OlapFieldEditor(C1OlapField field):this()
		{
			_field = field;

			// The parts are still null at this point, so the guard in Initialize makes this call
			// do nothing. The real load happens after the template is applied.
			Initialize();
		}

		/// <summary>
		/// Runs only when every part was found. The resource strings must be set before Initialize,
		/// which splits _txtSubtotals and adds _txtNone. The combo shows each KeyValuePair's Value,
		/// a caption, and yields its Key, a field name, as SelectedValue, which OK looks up.
		/// </summary>
		void OnAfterApplyTemplate()
		{

			_txtSubtotals = BELVIVAN.Olap.Resources.Resources.SubtotalFuncs;
			_txtNone = BELVIVAN.Olap.Resources.Resources.None;

			_elementBtnOk.Click += _btnOK_Click;
			_elementBtnCancel.Click += _btnCancel_Click;

			_elementCmbWeight.SelectedValuePath = "Key";
			_elementCmbWeight.DisplayMemberPath = "Value";

			Initialize();
		}

		private void Initialize()
		{
			// Skips everything until the template parts exist. This guard is what makes the
			// constructor's early call harmless.
			if (_elementFilterEditor!=null)
			{
				// Edits a clone so Cancel discards filter changes. OK copies the clone back into
				// the field.
				_elementFilterEditor.Filter = _field.Filter.Clone();

				TypeCode code = Util.GetTypeCode(_field.Type);

				// Keeps the format tab only for numeric or DateTime types that are not enums. For
				// any other type, the tab is removed from the tab control.
				if ((Types.IsNumeric(_field.Type) || (code == TypeCode.DateTime)) && _field.Type.BaseType != typeof(Enum))
				{
					_elementFormatEditor.TypeCode = code;
					_elementFormatEditor.Format = _field.Format;
				}
				else
					_elementTab.Items.Remove(_elementTabFormat);

				// Entry i of the split resource is the display name for the Subtotal whose integer
				// value is i, so the resource must list names in enum-value order. Numeric
				// non-enum fields get every Subtotal, and all other fields get Count only. Names
				// are trimmed and used as keys, and assigning through the indexer overwrites a
				// repeated name instead of throwing.
				string[] arr = _txtSubtotals.Split('|');
				if (Types.IsNumeric(_field.Type) && _field.Type.BaseType != typeof(Enum))
				{
					foreach (Subtotal st in Util.GetEnumValues(typeof(Subtotal)))
					{
						string name = arr[(int)st].Trim();
						_subtotals[name] = st;
					}
				}
				else
				{
					Subtotal st = Subtotal.Count;
					string name = arr[(int)st].Trim();
					_subtotals[name] = st;
				}

				if (_field != null)
				{
					var engine = _field.OlapEngine;
					// With a cube connection, the subtotal list is shown but disabled. OK also
					// skips writing the subtotal in that case.
					if (engine != null && engine.isCubeConnected)
					{
						_elementListSubtotal.IsEnabled = false;
					}
				}

				// Rebuilds the list in dictionary order and selects the name whose value equals
				// the field's current Subtotal. If none matches, nothing is selected.
				_elementListSubtotal.Items.Clear();
				foreach (string name in _subtotals.Keys)
				{
					_elementListSubtotal.Items.Add(name);
					if (_subtotals[name] == _field.Subtotal) _elementListSubtotal.SelectedItem = name;
				}

				// Entry 0 is None, with the same text as both key and caption, and it stays
				// selected unless a later entry matches. Every other numeric field is then added,
				// keyed by Name and shown by Caption. When a field is the current WeightField, its
				// just-added index becomes selected. For example, editing Sales with fields Sales,
				// Qty and a text field Region gives the items None and Qty, with Qty selected if
				// Sales is weighted by Qty.
				_elementCmbWeight.Items.Clear();
				_elementCmbWeight.Items.Add(new KeyValuePair<string, string>(_txtNone, _txtNone));
				_elementCmbWeight.SelectedIndex = 0;
				foreach (C1OlapField field in _field.OlapEngine.Fields)
				{
					if (field != _field && Types.IsNumeric(field.Type))
					{
						_elementCmbWeight.Items.Add(new KeyValuePair<string, string>(field.Name, field.Caption));
						if (_field.WeightField == field) _elementCmbWeight.SelectedIndex = _elementCmbWeight.Items.Count - 1;
					}
				}

				// Shows the caption from GetCaption. OK turns it back into null when the text
				// equals Name.
				_elementCaptionBox.Text = _field.GetCaption();

				// Each style editor loads from its matching style object and, on OK, writes back
				// to that same object.
				_elementDisplayStyleEditor.GetValues(_field.Style);
				_elementHighStyleEditor.GetValues(_field.StyleHigh);
				_elementLowStyleEditor.GetValues(_field.StyleLow);
			}
		}

		/// <summary>
		/// Closes the nearest C1Window ancestor of the clicked button first. It then applies all
		/// edits inside one BeginUpdate/EndUpdate block on the field's engine.
		/// </summary>
		void _btnOK_Click(object sender, RoutedEventArgs e)
		{
			Util.FindAncestorOrSelf<C1Window>(sender as System.Windows.FrameworkElement).Close();

			C1OlapEngine engine = _field.OlapEngine;
			engine.BeginUpdate();

			_field.Filter.Copy(_elementFilterEditor.Filter);

			_field.Format = _elementFormatEditor.Format;

			Subtotal subtotal;
			// Writes the subtotal only when the engine is not cube-connected, an item is selected
			// and the name maps back to a Subtotal.
			if ((!engine.isCubeConnected) && (_elementListSubtotal.SelectedItem != null) && (_subtotals.TryGetValue(_elementListSubtotal.SelectedItem.ToString(), out subtotal)))
				_field.Subtotal = subtotal;

			// SelectedValue is a field name or the None text. A lookup that finds no field returns
			// -1, which clears WeightField.
			int fi = engine.Fields.IndexOf(_elementCmbWeight.SelectedValue.ToString());
			_field.WeightField = (fi > -1) ? engine.Fields[fi] : null;

			string caption = _elementCaptionBox.Text;
			// Stores null for an empty caption or one equal to Name. For example, Name "Sales"
			// with text "Sales" gives null, while text "Revenue" is kept.
			_field.Caption = (!string.IsNullOrEmpty(caption)) && (caption != _field.Name) ? caption : null;

			_elementDisplayStyleEditor.ApplyValues(_field.Style);
			_elementHighStyleEditor.ApplyValues(_field.StyleHigh);
			_elementLowStyleEditor.ApplyValues(_field.StyleLow);

			engine.EndUpdate();
		}

		/// <summary>
		/// Only closes the window, so the filter clone and the control values are dropped.
		/// </summary>
		void _btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Util.FindAncestorOrSelf<C1Window>(sender as System.Windows.FrameworkElement).Close();
		}

		/// <summary>
		/// Maps trimmed display names to Subtotal values. Initialize fills it, and OK uses it to
		/// turn the selected name back into a Subtotal.
		/// </summary>
		private Dictionary<string, Subtotal> _subtotals = new Dictionary<string, Subtotal>();

		/// <summary>
		/// The constructor of the C1OlapFieldEditor
		/// </summary>
		public C1OlapFieldEditor() { }

		/// <summary>See baseclass.</summary>
		public override void OnApplyTemplate()
		{
			string errors = string.Empty;

			base.OnApplyTemplate();

			this._elementRoot = this.GetTemplateChild<Grid>(C1OlapFieldEditor.RootElementName, true, ref errors);
			this._elementFilterEditor = this.GetTemplateChild<C1OlapFilterEditor>(C1OlapFieldEditor.FilterEditorElementName, true, ref errors);
			this._elementFormatEditor = this.GetTemplateChild<C1FormatEditor>(C1OlapFieldEditor.FormatEditorElementName, true, ref errors);
			this._elementCmbWeight = this.GetTemplateChild<ComboBox>(C1OlapFieldEditor.CmbWeightElementName, true, ref errors);
			this._elementTab = this.GetTemplateChild<System.Windows.Controls.TabControl>(C1OlapFieldEditor.TabElementName, true, ref errors);
			this._elementTabFormat = this.GetTemplateChild<TabItem>(C1OlapFieldEditor.TabFormatElementName, true, ref errors);
			this._elementTabFilter = this.GetTemplateChild<TabItem>(C1OlapFieldEditor.TabFilterElementName, true, ref errors);
			this._elementListSubtotal = this.GetTemplateChild<ListBox>(C1OlapFieldEditor.ListSubtotalElementName, true, ref errors);
			this._elementBtnOk = this.GetTemplateChild<Button>(C1OlapFieldEditor.BtnOkElementName, true, ref errors);
			this._elementBtnCancel = this.GetTemplateChild<Button>(C1OlapFieldEditor.BtnCancelElementName, true, ref errors);
			this._elementDisplayStyleEditor = this.GetTemplateChild<C1FieldStyleEditor>(C1OlapFieldEditor.DisplayStyleEditorElementName, true, ref errors);
			this._elementHighStyleEditor = this.GetTemplateChild<C1ConditionalFieldStyleEditor>(C1OlapFieldEditor.HighStyleEditorElementName, true, ref errors);
			this._elementLowStyleEditor = this.GetTemplateChild<C1ConditionalFieldStyleEditor>(C1OlapFieldEditor.LowStyleEditorElementName, true, ref errors);
			this._elementCaptionBox = this.GetTemplateChild<TextBox>(C1OlapFieldEditor.CaptionBoxElementName, true, ref errors);
			// When any part failed, nothing is wired. Without a template the method returns
			// silently, design mode stays silent, and otherwise the exception lists the failures.
			if (!string.IsNullOrEmpty(errors))
			{
				if (this.Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapFieldEditor.\nDetails: {0}", errors));
				}
			}
			else
			{
				this.OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Fetches a named part cast with as, so a missing or mistyped part gives null. The raw
		/// part goes to ApplyTemplateHelper together with the error text.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = this.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object child = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
			return child as T;
		}

		private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
		}
	}
}
