/*
 * Connects the panel to its control template. The static constructor points WPF at the default
 * style for this type, and the instance constructor wires up the engine before any template
 * exists. OnApplyTemplate looks up each named part through GetTemplateChild, and all of those
 * lookups share one errors string that ApplyTemplateHelper can add to. Only when that string stays
 * empty does OnAfterApplyTemplate bind data and handlers. Otherwise the method returns quietly
 * when no template is set, throws at run time, or does nothing further in design mode.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BELVIVAN.Olap
{
	public partial class C1OlapPanel
	{
		// UI element names
		internal const string RootElementName = "Root";
		/// <summary>
		/// These names must match x:Name values in the control template. IsFieldValid also compares
		/// ListBox.Name against the Filter, Rows, Columns and Values names, so renaming a part in
		/// the template changes which drops are allowed.
		/// </summary>
		internal const string CubeFieldsElementName = "CubeFields";
		internal const string FieldsElementName = "Fields";
		internal const string FilterElementName = "Filter";
		internal const string RowsElementName = "Rows";
		internal const string ColumnsElementName = "Columns";
		internal const string ValuesElementName = "Values";
		internal const string CtxMenuElementName = "CtxMenu";
		internal const string CmdMoveUpElementName = "CmdMoveUp";
		internal const string CmdMoveDownElementName = "CmdMoveDown";
		internal const string CmdMoveToBegElementName = "CmdMoveToBeg";
		internal const string CmdMoveToEndElementName = "CmdMoveToEnd";
		internal const string CmdMoveToRowsElementName = "CmdMoveToRows";
		internal const string CmdMoveToColsElementName = "CmdMoveToCols";
		internal const string CmdMoveToValsElementName = "CmdMoveToVals";
		internal const string CmdMoveToFilterElementName = "CmdMoveToFilter";
		internal const string CmdRemoveFieldElementName = "CmdRemoveField";
		internal const string CmdFieldSettingsElementName = "CmdFieldSettings";
		internal const string CmdTopSeparatorElementName = "CmdTopSeparator";

		// UI element fields
		internal Grid _elementRoot;
		/// <summary>
		/// OnApplyTemplate fills all of these fields. The root, cube tree, five lists and context
		/// menu are requested with required=true. The menu items and the separator are requested
		/// with required=false, so a template may leave those out and the fields can then be null.
		/// </summary>
		internal C1TreeView _elementCubeFields;
		internal ListBox _elementFields;
		internal ListBox _elementFilter;
		internal ListBox _elementRows;
		internal ListBox _elementColumns;
		internal ListBox _elementValues;
		internal ContextMenu _elementCtxMenu;
		internal MenuItem _elementCmdMoveUp;
		internal MenuItem _elementCmdMoveDown;
		internal MenuItem _elementCmdMoveToBeg;
		internal MenuItem _elementCmdMoveToEnd;
		internal MenuItem _elementCmdMoveToRows;
		internal MenuItem _elementCmdMoveToCols;
		internal MenuItem _elementCmdMoveToVals;
		internal MenuItem _elementCmdMoveToFilter;
		internal MenuItem _elementCmdRemoveField;
		internal MenuItem _elementCmdFieldSettings;
		internal Separator _elementCmdTopSeparator;

		/// <summary>
		/// Overriding the style key makes WPF use the theme style keyed by C1OlapPanel, which
		/// supplies the template with the parts named above.
		/// </summary>
		static C1OlapPanel()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OlapPanel), new FrameworkPropertyMetadata(typeof(C1OlapPanel)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapPanel"/> class.
		/// </summary>
		public C1OlapPanel()
		{
			// Engine events are subscribed here, before any template is applied. Engine activity
			// that happens before OnApplyTemplate still reaches the panel's own events.
			SetCustomDefaultValues();
		}

		/// <summary>
		/// Gets the template parts and initializes the control.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Each lookup below may append to this string. An empty string after all lookups is
			// the only signal that the template is usable.
			string errors = string.Empty;
			base.OnApplyTemplate();

			_elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
			_elementCubeFields = GetTemplateChild<C1TreeView>(CubeFieldsElementName, true, ref errors);
			_elementFields = GetTemplateChild<ListBox>(FieldsElementName, true, ref errors);
			_elementFilter = GetTemplateChild<ListBox>(FilterElementName, true, ref errors);
			_elementRows = GetTemplateChild<ListBox>(RowsElementName, true, ref errors);
			_elementColumns = GetTemplateChild<ListBox>(ColumnsElementName, true, ref errors);
			_elementValues = GetTemplateChild<ListBox>(ValuesElementName, true, ref errors);
			_elementCtxMenu = GetTemplateChild<ContextMenu>(CtxMenuElementName, true, ref errors);
			// The menu parts are optional (required=false). A template can drop some commands, and
			// only the required parts above gate OnAfterApplyTemplate.
			_elementCmdMoveUp = GetTemplateChild<MenuItem>(CmdMoveUpElementName, false, ref errors);
			_elementCmdMoveDown = GetTemplateChild<MenuItem>(CmdMoveDownElementName, false, ref errors);
			_elementCmdMoveToBeg = GetTemplateChild<MenuItem>(CmdMoveToBegElementName, false, ref errors);
			_elementCmdMoveToEnd = GetTemplateChild<MenuItem>(CmdMoveToEndElementName, false, ref errors);
			_elementCmdMoveToRows = GetTemplateChild<MenuItem>(CmdMoveToRowsElementName, false, ref errors);
			_elementCmdMoveToCols = GetTemplateChild<MenuItem>(CmdMoveToColsElementName, false, ref errors);
			_elementCmdMoveToVals = GetTemplateChild<MenuItem>(CmdMoveToValsElementName, false, ref errors);
			_elementCmdMoveToFilter = GetTemplateChild<MenuItem>(CmdMoveToFilterElementName, false, ref errors);
			_elementCmdRemoveField = GetTemplateChild<MenuItem>(CmdRemoveFieldElementName, false, ref errors);
			_elementCmdFieldSettings = GetTemplateChild<MenuItem>(CmdFieldSettingsElementName, false, ref errors);
			_elementCmdTopSeparator = GetTemplateChild<Separator>(CmdTopSeparatorElementName, false, ref errors);

			if (!string.IsNullOrEmpty(errors))
			{
				// When no template is set, every lookup fails. That case is treated as "nothing to
				// apply" rather than as an error.
				if (Template == null)
				{
					return;
				}
				// In design mode the errors are swallowed, but OnAfterApplyTemplate is still
				// skipped. The designer can render an incomplete template without the panel
				// binding to missing parts.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
						"Template cannot be applied to C1OlapPanel.\nDetails: {0}", errors));
				}
			}
			else
			{
				// This runs only when every lookup reported no problem, so OnAfterApplyTemplate
				// can dereference the required parts directly.
				OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Fetches a named part, lets ApplyTemplateHelper check it against T and the required flag,
		/// and returns it through an "as" cast. A part of the wrong type comes back as null instead
		/// of throwing.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Same check as GetTemplateChild, but the value is read from the Resources dictionary of
		/// the given root element by key, not from the template's named parts.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		/// <summary>
		/// Storyboard-typed shorthand for GetTemplateChildResource&lt;T&gt;.
		/// </summary>
		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
	}
}
