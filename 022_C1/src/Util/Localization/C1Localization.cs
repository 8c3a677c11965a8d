using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using C1.Util.Licensing;
using SmartAssembly.Attributes;
using System.Collections.Generic;


namespace C1.Util.Localization
{
	/// <summary>
	/// Custom set of attributes to allow translatable strings inside the attributes, for properties.
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.All)]
	internal sealed class C1DescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// Translation key, cleared once the lookup has run so later reads of Description skip the
		/// table.
		/// </summary>
		private string _key;

		/// <summary>
		/// Constructs the attreibute with the given name.
		/// </summary>
		/// <param name="key">The key used to look up the translated string.</param>
		public C1DescriptionAttribute(string key) :
			this(key, key)
		{
			// DescriptionValue starts as the key, so an untranslated description shows the key
			// itself.
			DescriptionValue = key;
		}

		/// <summary>
		/// Constructs the attreibute with the given name.
		/// </summary>
		/// <param name="key">The key used to look up the translated string.</param>
		/// <param name="description">Default string</param>
		public C1DescriptionAttribute(string key, string description) :
			base(description)
		{
			_key = key;
		}

		/// <summary>
		/// Gets the description stored in this attribute.
		/// </summary>
		/// <returns>The description stored in this attribute.</returns>
		public override string Description
		{
			get
			{

				// The lookup runs at most once per attribute instance. If no translation is found,
				// the base description (the key or the given default) stays.
				if (_key != null)
				{
					string value = C1Localizer.GetStringDescription(_key);

					if (value != null)
					{
						DescriptionValue = value;
					}
					_key = null;
				}

				return base.Description;
			}
		}
	}

	/// <summary>
	/// Custom set of attributes to allow translatable strings inside the attributes, for
	/// categories.
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.All)]
	internal sealed class C1CategoryAttribute : CategoryAttribute
	{

		/// <summary>
		/// Constructs the attribute with the given category name.
		/// </summary>
		/// <param name="name">The name of the category.</param>
		public C1CategoryAttribute(string name) : base(name)
		{
		}

		/// <summary>
		/// Gets the localized version of the string.
		/// </summary>
		/// <param name="value">The string to look up.</param>
		/// <returns>The translated string, or the key if no translation is found.</returns>
		protected override string GetLocalizedString(string value)
		{
			// A null translation means the table has no entry, and the category name is shown as
			// given.
			String translation = C1Localizer.GetStringCategory(value);
			if (translation == null)
				return value;
			return translation;

		}
	}


	/// <summary>
	/// Allows looking up localized strings for dialog and UI strings not stored in properties.
	/// </summary>
	internal class C1Localizer
	{
		/// <summary>
		/// All four tables are filled together by InitTables, so testing any one of them for null
		/// tells whether lookups are ready.
		/// </summary>
		private static Hashtable _htDesc;
		private static Hashtable _htCat;
		private static Hashtable _htGetStr;
		private static Hashtable _htForms;

		private static void InitTables()
		{
			// Tables follow the UI culture, not the formatting culture.
			CultureInfo _culture = CultureInfo.CurrentUICulture;

			_htDesc = new Hashtable();
			_htCat = new Hashtable();
			_htGetStr = new Hashtable();
			_htForms = new Hashtable();

			StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, _culture.Name);
		}

		internal static string GetStringDescription(string key)
		{

			if (_htDesc == null)
				InitTables();

			return (string)_htDesc[key];
		}

		internal static string GetStringCategory(string key)
		{

			if (_htCat == null)
				InitTables();

			return (string)_htCat[key];
		}


		/// <summary>
		/// Gets the translation of the given string.
		/// </summary>
		internal static string GetString(string key)
		{

			// Unlike the description and category lookups, a missing entry here yields the key
			// rather than null.
			if (_htGetStr == null)
				InitTables();

			string result;

			result = (string)_htGetStr[key];

			if (result == null)
				return key;

			return result;
		}


		/// <summary>
		/// Localizes the form using the embedded resources.
		/// </summary>
		/// <param name="frm">The form to localize.</param>
		/// <param name="components">component collection for tooltips.</param>
		internal static void LocalizeForm(Control frm, IContainer components)
		{

			if (_htForms == null)
				InitTables();

			// Forms with no entry in the table are left untouched.
			if ((_htForms != null) && (_htForms.Contains(frm.Name)))
			{
				Hashtable ht = (Hashtable)_htForms[frm.Name];
				LocalizeControl(frm, components, ht);
			}

		}

		/// <summary>
		/// Localizes an inherited form using the embedded resources and miscellaneous objects.
		/// </summary>
		/// <param name="frm">The form to localize.</param>
		/// <param name="components">Component collection for tooltips and context menues</param>
		/// <param name="miscObjects">Miscellaneous objects belonging to 'this' that need localizing.</param>
		internal static void LocalizeInheritedForm(Control frm, IContainer components, object[] miscObjects)
		{

			if (_htForms == null)
				InitTables();


			if (_htForms != null)
			{

				Type type = frm.GetType();
				String name = frm.Name;

				// Walks from the form's own type up through each Control base type, applying every
				// table found. The most derived entry runs first, and base entries may then
				// overwrite texts they also match.
				while (true)
				{
					if (_htForms.Contains(name))
					{
						Hashtable ht = (Hashtable)_htForms[name];
						LocalizeControl(frm, components, ht);
						if (miscObjects != null)
						{
							foreach (Object obj in miscObjects)
								LocalizeMiscObject(obj, ht);
						}
					}

					type = type.BaseType;

					if (typeof(Control).IsAssignableFrom(type))
						name = type.FullName.Replace(type.Namespace + ".", string.Empty);
					else
						break;
				}

			}

		}

		internal static void LocalizeInheritedForm(Control frm, IContainer components)
		{
			LocalizeInheritedForm(frm, components, null);
		}


		/// <summary>
		/// Localizes the specified control.  Does not localize the control name.
		/// </summary>
		/// <param name="ctl">The control to localize.</param>
		/// <param name="components">component collection for tooltips</param>
		internal static void LocalizeControl(Control ctl, IContainer components, Hashtable ht)
		{
			string value = Lookup(ctl.Text, ht);
			if (value != null)
				ctl.Text = value;

			//context menu
			if (ctl.ContextMenuStrip != null)
			{
				LocalizeContextMenuStipItems(ctl.ContextMenuStrip.Items, ht);
			}

			// ensure user controls have proper components collection for tooltip localization:
			if ((ctl as UserControl != null) && (components == null))
			{
				// A UserControl's tooltips are not reachable through a components collection, so
				// its private ToolTip fields are gathered into a new Container and reused for all
				// child controls below.
				FieldInfo[] fields = ctl.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
				foreach (FieldInfo fi in fields)
				{
					if (fi.FieldType == typeof(ToolTip))
					{
						ToolTip tt = fi.GetValue(ctl) as ToolTip;
						if (components == null)
							components = new Container();
						components.Add(tt);
					}
				}
			}

			//tooltips
			if (components != null)
			{
				foreach (object obj in components.Components)
				{
					ToolTip tt = obj as ToolTip;
					if (tt != null)
					{
						value = tt.GetToolTip(ctl);
						value = Lookup(value, ht);
						if (value != null)
							tt.SetToolTip(ctl, value);
					}
				}
			}

			//link label
			if (ctl as LinkLabel != null)
			{
				value = ctl.Text;
				LinkLabel lblLink = null;
				if (ctl as LinkLabel != null)
				{
					lblLink = (LinkLabel)ctl;
				}

				// Brackets in the text mark the link. For "Go <here> now", start is 3 and end is
				// 8; the text becomes "Go here now" and LinkArea(3, 4) covers "here".
				int start = value.IndexOf('<');
				int end = value.IndexOf('>');
				if (start > -1 && end > -1 && end > start)
				{
					value = value.Replace("<", "");
					value = value.Replace(">", "");
					lblLink.Text = value;
					lblLink.LinkArea = new LinkArea(start, end - start - 1);
				}
				else
				{
					// Without a bracket pair the whole text is the link.
					lblLink.LinkArea = new LinkArea(0, value.Length);
				}
			}

			//toolstrip
			if (ctl as ToolStrip != null)
			{
				foreach (ToolStripItem item in ((ToolStrip)ctl).Items)
				{
					value = Lookup(item.Text, ht);
					if (value != null)
						item.Text = value;
					value = Lookup(item.ToolTipText, ht);
					if (value != null)
						item.ToolTipText = value;

					ToolStripItemCollection items = (item as ToolStripDropDownItem)?.DropDownItems;
					if (items != null)
						LocalizeContextMenuStipItems(items, ht);
				}
			}

			if (ctl as ToolStrip != null)
			{
				LocalizeToolStripItems(((ToolStrip)ctl).Items, ht);
			}

			if (ctl as StatusStrip != null)
			{
				LocalizeToolStripItems(((StatusStrip)ctl).Items, ht);
			}

			//Tab
			if (ctl as TabPage != null)
			{
				TabPage tb = ctl as TabPage;

				value = Lookup(tb.ToolTipText, ht);
				if (value != null)
					tb.ToolTipText = value;
			}

			// context menu - for 'Form' classes
			Form frm = ctl as Form;
			if (frm != null)
			{
				if (frm.MainMenuStrip != null)
				{
					LocalizeContextMenuStipItems(frm.MainMenuStrip.Items, ht);
				}
			}

			// DataGridView
			var grid = ctl as DataGridView;
			if (grid != null)
			{
				LocalizeDataGridViewTableStyles(grid, ht);
			}

			// Children are localized with the same table and components, so tooltips on nested
			// controls are found too.
			foreach (Control c in ctl.Controls)
			{
				LocalizeControl(c, components, ht);
			}
		}


		/// <summary>
		/// Recurses into drop-down items of any depth. Only Text is translated here, not
		/// ToolTipText.
		/// </summary>
		internal static void LocalizeContextMenuStipItems(ToolStripItemCollection items, Hashtable ht)
		{
			foreach (ToolStripItem item in items)
			{
				var value = Lookup(item.Text, ht);
				if (value != null)
					item.Text = value;

				ToolStripItemCollection subitems = (item as ToolStripDropDownItem)?.DropDownItems;
				if (subitems != null)
					LocalizeContextMenuStipItems(subitems, ht);
			}
		}


		/// <summary>
		/// Order matters: ContextMenuStrip and ColumnHeaderCollection are tested before the general
		/// IList case. Unknown types are ignored.
		/// </summary>
		private static void LocalizeMiscObject(Object obj, Hashtable ht)
		{
			if (obj is ContextMenuStrip)
			{
				LocalizeContextMenuStipItems(((ContextMenuStrip)obj).Items, ht);
			}
			else if (obj is ListView.ColumnHeaderCollection)
			{
				LocalizeListViewColumnHeaders((ListView.ColumnHeaderCollection)obj, ht);
			}
			else if (obj is FileDialog)
			{
				LocalizeFileDialog((FileDialog)obj, ht);
			}
			else if (obj is IList)
			{
				LocalizeStringIList((IList)obj, ht);
			}

		}


		private static void LocalizeListViewColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht)
		{

			if (headers != null)
			{
				foreach (ColumnHeader h in headers)
				{
					string value = Lookup(h.Text, ht);
					if (value != null)
						h.Text = value;
				}

			}

		}

		private static void LocalizeFileDialog(FileDialog dialog, Hashtable ht)
		{
			if (dialog != null)
			{
				string value = Lookup(dialog.Title, ht);
				if (value != null)
					dialog.Title = value;

				// The whole filter string is the lookup key, so a translation must cover all
				// filter pairs at once.
				value = Lookup(dialog.Filter, ht);
				if (value != null)
					dialog.Filter = value;
			}
		}


		private static void LocalizeDataGridViewTableStyles(DataGridView view, Hashtable ht)
		{
			if (view?.Columns != null)
			{
				// Localize the names of the column headers:
				foreach (DataGridViewColumn col in view.Columns)
				{
					// If a match is found, then the localized value is used to rename the column.
					string value = Lookup(col.HeaderText, ht);
					if (value != null)
						col.HeaderText = value;
				}
			}
		}


		private static void LocalizeToolStripItems(ToolStripItemCollection tsic, Hashtable ht)
		{
			if (tsic != null)
			{
				foreach (ToolStripItem tsi in tsic)
				{
					string value = Lookup(tsi.Text, ht);
					if (value != null)
						tsi.Text = value;
					value = Lookup(tsi.ToolTipText, ht);
					if (value != null)
						tsi.ToolTipText = value;

					if (tsi is ToolStripDropDownItem)
					{
						LocalizeToolStripItems(((ToolStripDropDownItem)tsi).DropDownItems, ht);
					}
					else if (tsi is ToolStripComboBox)
					{
						LocalizeStringIList(((ToolStripComboBox)tsi).Items, ht);
					}
				}
			}
		}


		/// <summary>
		/// Null or empty keys never hit the table and give null, meaning "leave as is". The table
		/// must not be null.
		/// </summary>
		internal static string Lookup(string key, Hashtable ht)
		{

			if (!string.IsNullOrEmpty(key))
				return (string)ht[key];

			return null;
		}


		private static void LocalizeStringIList(IList list, Hashtable ht)
		{
			// Read-only lists cannot be changed in place and are skipped. Non-string items stay as
			// they are.
			if (list != null && !list.IsReadOnly)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// Extract the string.
					// If it is not a string, it can't be found in the given table (ht).
					string str = list[i] as string;
					if (str != null)
					{
						string value = Lookup(str, ht);
						if (value != null)
							list[i] = value;
					}
				}
			}
		}
	}

	/// <summary>
	/// StringTables base class.  By having an external class to look up strings instead
	/// of using the class itself, we can potentially lazy-load strings (.NET 2.0), or at least
	/// limit the memory used for storing strings during application startup using this
	/// technique.
	/// </summary>
	internal class StringTables
	{
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms)
		{
			// This overload uses the formatting culture, while C1Localizer passes the UI culture.
			InitTables(htDesc, htCat, htGetStr, htForms, CultureInfo.CurrentCulture.Name);
		}

		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
		{
		}
	}
}
