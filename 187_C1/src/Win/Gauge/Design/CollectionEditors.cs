/*
 * Customizes the design-time collection editor dialog used for gauge collections.
 * BaseCollectionEditor takes the standard form, finds its controls by their names, inserts a
 * duplicate button, gives the property grid a context menu for reset, sorting and help, and adds
 * tooltips. Duplicating goes through the form's own add path: the selected item is parked in
 * _itemToClone, and CreateInstance returns a clone of it instead of a new item. Subclasses choose
 * the item types to create, the list text and the dialog caption. GaugeCollectionEditor builds new
 * gauges through NewGaugeForm, and CapCircleCollectionEditor wraps item updates in change
 * notifications on the owning gauge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using C1.Win.Gauge.Localization;
using PelteVex.Design.C1Gauge;
using SmartAssembly.Attributes;

namespace C1.Win.Gauge.Design
{
	[Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
	internal class BaseCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Loaded once by the static constructor from the first resource whose name ends with
		/// ".DuplicateButtonImage.png"; it stays null if none matches, leaving the button without
		/// an image.
		/// </summary>
		private static readonly Image _duplicateButtonImage = null;

		static BaseCollectionEditor()
		{
			Assembly a = Assembly.GetExecutingAssembly();
			String[] resNames = a.GetManifestResourceNames();
			// loading custom images from resources
			for (int i = 0; i < resNames.Length; i++)
			{
				if (resNames[i].EndsWith(".DuplicateButtonImage.png"))
				{
					_duplicateButtonImage = new Bitmap(a.GetManifestResourceStream(resNames[i]));
					break;
				}
			}
		}

		/// <summary>
		/// Set in CreateCollectionForm; the handlers and AddDuplicateButton read it, so they only
		/// work after the form has been created.
		/// </summary>
		private CollectionForm _cf;
		private ToolStripMenuItem _resetMenuItem = null;
		private ToolStripMenuItem _categorizedMenuItem = null;
		private ToolStripMenuItem _alphabeticMenuItem = null;
		private ToolStripMenuItem _descriptionMenuItem = null;
		private ContextMenuStrip _menuStrip = null;
		private PropertyGrid _pg = null;
		private ListBox _listBox = null;
		private Button _duplicateButton = null;

		/// <summary>
		/// Non-null only while DuplicateButtonClick invokes the form's add method, so both
		/// CreateInstance overrides can tell a duplicate request from a normal Add.
		/// </summary>
		internal ICloneable _itemToClone = null;

		public BaseCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override CollectionForm CreateCollectionForm()
		{
			_cf = base.CreateCollectionForm();
			// The font keeps the form's size and style but takes the dialog font family.
			_cf.Size = new Size(554, 388);
			_cf.Font = new Font(SystemFonts.DialogFont.Name, _cf.Font.Size, _cf.Font.Style);
			// This must run after base.CreateCollectionForm, because it searches the controls that
			// call created.
			AddDuplicateButton();
			UpdateFormCaption(_cf);
			_cf.VisibleChanged += new EventHandler(FormVisibleChanged);
			return _cf;
		}

		private void FormVisibleChanged(Object sender, EventArgs e)
		{
			Form f = sender as Form;
			// The context menu is disposed and released each time the dialog is hidden.
			if (f.Visible == false)
			{
				if (_menuStrip != null)
				{
					_menuStrip.Dispose();
					_menuStrip = null;
				}
			}
		}

		private void AddDuplicateButton()
		{
			_duplicateButton = new Button();
			_duplicateButton.Image = _duplicateButtonImage;
			// It stays disabled until the list selection handler sees a selected item.
			_duplicateButton.Enabled = false;
			_duplicateButton.Size = new Size(24, 23);
			_duplicateButton.Margin = new Padding(3, 6, 0, 0);
			_duplicateButton.Name = "duplicateButton";
			_duplicateButton.TabIndex = 5;
			_duplicateButton.Click += new EventHandler(DuplicateButtonClick);
			// now move buttons in CollectionForm standard layout to take up space for the new button
			TableLayoutPanel mainLayoutPanel = null;
			Button upButton = null;
			Button downButton = null;
			TableLayoutPanel addRemovePanel = null;
			_pg = null;
			_listBox = null;
			// Controls are matched by the names the standard form gives them; if nothing matches,
			// the button is never added, and the grid, list and tooltip steps below are skipped.
			foreach (Control control in _cf.Controls)
			{
				TableLayoutPanel panel = control as TableLayoutPanel;
				if (panel != null && panel.Name == "overArchingTableLayoutPanel")
				{
					foreach (Control child in panel.Controls)
					{
						if (child.Name == "upButton")
							upButton = child as Button;
						else if (child.Name == "downButton")
							downButton = child as Button;
						else if (child.Name == "propertyBrowser")
							_pg = child as PropertyGrid;
						else if (child.Name == "listbox")
							_listBox = child as ListBox;
						else if (child.Name == "addRemoveTableLayoutPanel")
							addRemovePanel = child as TableLayoutPanel;
					}
					mainLayoutPanel = panel;
					// The button goes into column 1, row 3 of the main layout panel.
					mainLayoutPanel.Controls.Add(_duplicateButton, 1, 3);
				}
			}
			ToolTip tooltip = null;
			if (_pg != null)
			{
				_menuStrip = CreateMenuStrip();
				_pg.ContextMenuStrip = _menuStrip;
				_pg.PropertySort = PropertySort.Categorized;
				_pg.HelpVisible = true;
				// The grid's toolbar is hidden; sorting and the help pane are reached through the
				// context menu instead.
				_pg.ToolbarVisible = false;
				// The grid's tooltip is reached through a private field and a non-public property;
				// if any step finds nothing, tooltip stays null and no tooltips are set.
				FieldInfo fi = typeof(PropertyGrid).GetField("toolStrip", BindingFlags.NonPublic | BindingFlags.Instance);
				if (fi != null)
				{
					ToolStrip toolstrip = (ToolStrip)fi.GetValue(_pg);
					if (toolstrip != null)
					{
						PropertyInfo pi = toolstrip.GetType().GetProperty("ToolTip", BindingFlags.NonPublic | BindingFlags.Instance);
						if (pi != null)
						{
							tooltip = (ToolTip)pi.GetValue(toolstrip, null);
						}
					}
				}
			}
			// adjust geometry of DuplicateButton
			if (addRemovePanel != null)
			{
				int margin = addRemovePanel.Margin.Top;
				// Example: a panel top margin of 3 gives padding (3, 6, 0, 0), and the height
				// becomes the panel height minus 6.
				_duplicateButton.Margin = new Padding(margin, margin + margin, 0, 0);
				if (upButton != null)
					_duplicateButton.Size = new Size(upButton.Width, addRemovePanel.Height - margin - margin);
			}
			// some nice tooltips
			if (tooltip != null)
			{
				if (upButton != null)
					tooltip.SetToolTip(upButton, DesignStrings.Misc.MoveItemUp);
				if (downButton != null)
					tooltip.SetToolTip(downButton, DesignStrings.Misc.MoveItemDown);
				tooltip.SetToolTip(_duplicateButton, DesignStrings.Misc.DuplicateItem);
			}
			if (_listBox != null)
			{
				_listBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
			}
		}

		private void ListBox_SelectedIndexChanged(Object sender, EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, so the button is enabled only while an
			// item is selected.
			_duplicateButton.Enabled = _listBox.SelectedIndex >= 0;
		}

		private void DuplicateButtonClick(Object sender, EventArgs e)
		{
			int index = _listBox != null ? _listBox.SelectedIndex : -1;
			if (index >= 0 && !_cf.IsDisposed)
			{
				object obj = _listBox.Items[index];
				// List entries wrap the items; the real item is read through their "Value"
				// property by reflection.
				PropertyInfo pi = obj.GetType().GetProperty("Value");
				if (pi != null)
				{
					object item = pi.GetValue(obj, null);
					MethodInfo mi = _cf.GetType().GetMethod("CreateAndAddInstance", BindingFlags.NonPublic | BindingFlags.Instance);
					// Only ICloneable items can be duplicated; for any other item the click does
					// nothing.
					if (item is ICloneable && mi != null)
					{
						// CreateInstance below returns a clone while this field is set, so it is
						// set just before the call and cleared right after it.
						_itemToClone = (ICloneable)item;
						mi.Invoke(_cf, new object[] { typeof(string) }); // weird as it is, but the parameter is not evaluated in any way
						_itemToClone = null;
					}
				}
			}
		}

		protected override object CreateInstance(Type itemType)
		{
			// While a duplicate is in progress, the parked item is cloned instead of a fresh
			// instance being created.
			if (_itemToClone != null)
				return _itemToClone.Clone();
			return base.CreateInstance(itemType);
		}

		private ContextMenuStrip CreateMenuStrip()
		{
			// Menu order: reset, separator, categorized, alphabetic, separator, description.
			ContextMenuStrip cm = new ContextMenuStrip();
			// menu items
			ToolStripSeparator separator1 = new ToolStripSeparator();
			ToolStripSeparator separator2 = new ToolStripSeparator();
			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();
			_categorizedMenuItem = new ToolStripMenuItem();
			_alphabeticMenuItem = new ToolStripMenuItem();
			//
			cm.Items.AddRange(new ToolStripItem[] { _resetMenuItem, separator1, _categorizedMenuItem, _alphabeticMenuItem,
						separator2, _descriptionMenuItem });
			//
			_resetMenuItem.Text = DesignConst.ResetValueMenuItemText;
			_categorizedMenuItem.Text = DesignConst.CategorizedMenuItemText;
			_alphabeticMenuItem.Text = DesignConst.AlphabeticMenuItemText;
			_descriptionMenuItem.Text = DesignConst.DescriptionMenuItemText;
			//
			cm.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
			_resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
			_categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
			_alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
			_descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);
			//
			return cm;
		}

		private void PrepareMenu()
		{
			bool canReset = false;
			GridItem gi = _pg.SelectedGridItem;
			if (gi != null && gi.GridItemType == GridItemType.Property)
			{
				GridItem parent = gi.Parent;
				PropertyDescriptor pd = gi.PropertyDescriptor;
				// A top-level property is checked against the selected object; a nested
				// sub-property is checked against its parent row's value.
				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					canReset = pd.CanResetValue(_pg.SelectedObject);
				} else if (parent.GridItemType == GridItemType.Property)
				{
					canReset = pd.CanResetValue(parent.Value);
				}
			}
			//
			_resetMenuItem.Enabled = canReset;
			_categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.Categorized;
			_alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
			_descriptionMenuItem.Checked = _pg.HelpVisible;
		}

		private void contextMenu_Opening(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			PrepareMenu();
		}

		private void resetMenuItem_Click(Object sender, EventArgs e)
		{
			GridItem gi = _pg.SelectedGridItem;
			if (gi != null && gi.GridItemType == GridItemType.Property)
			{
				GridItem parent = gi.Parent;
				PropertyDescriptor pd = gi.PropertyDescriptor;
				Object component = _pg.SelectedObject;
				PropertyDescriptor parentPD = null;
				Object currentValue = null;
				// For a top-level property the target is the selected component; for a nested one
				// it is the parent property's value, and the change is reported through the
				// parent's descriptor.
				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					currentValue = component;
				} else if (parent.GridItemType == GridItemType.Property)
				{
					parentPD = parent.PropertyDescriptor;
					currentValue = parent.Value;
				}
				if (currentValue != null)
				{
					// Without a change service nothing is reset, but the grid is still refreshed.
					IComponentChangeService changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					if (changeService != null)
					{
						if (parentPD != null)
						{
							// A nested reset changes a sub-object, so the component is reported as
							// changed through its parent property, with old and new values passed
							// as null.
							changeService.OnComponentChanging(component, parentPD);
							pd.ResetValue(currentValue);
							changeService.OnComponentChanged(component, parentPD, null, null);
						} else
						{
							changeService.OnComponentChanging(currentValue, pd);
							// The values before and after the reset are captured so listeners
							// receive both.
							Object o = pd.GetValue(currentValue);
							pd.ResetValue(currentValue);
							changeService.OnComponentChanged(currentValue, pd, o, pd.GetValue(currentValue));
						}
					}
				}
				_pg.Refresh();
			}
		}

		private void categorizedMenuItem_Click(Object sender, EventArgs e)
		{
			_pg.PropertySort = PropertySort.Categorized;
		}

		private void alphabeticMenuItem_Click(Object sender, EventArgs e)
		{
			_pg.PropertySort = PropertySort.Alphabetical;
		}

		private void descriptionMenuItem_Click(Object sender, EventArgs e)
		{
			_pg.HelpVisible = !_pg.HelpVisible;
		}

		protected override bool CanSelectMultipleInstances()
		{
			// The dialog lets only one item be selected at a time.
			return false;
		}

		protected virtual void UpdateFormCaption(Form cf)
		{
			// The caption is left unchanged when there is no context, instance or property
			// descriptor.
			if (this.Context != null)
			{
				Object gauge = this.Context.Instance;
				PropertyDescriptor pd = this.Context.PropertyDescriptor;
				if (gauge != null && pd != null)
				{
					string str = gauge.GetType().ToString();
					str = str.Substring(str.LastIndexOf('.') + 1);
					// The caption is filled with the simple type name of the edited instance and
					// the property name; for type "A.B.Gauge" and property "Items" these are
					// "Gauge" and "Items".
					cf.Text = String.Format(DesignStrings.Misc.CollectionEditorTitle, str, pd.Name);
				}
			}
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				// get item type name
				string str = value.GetType().ToString();
				str = str.Substring(str.LastIndexOf('.') + 8); // skip "C1Gauge" part as well
				// get item "name" property value
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);
				// Items without a "Name" property, or with an empty name, show only the shortened
				// type name; otherwise a type "X.C1GaugeAbc" named "n1" shows "Abc [n1]".
				PropertyDescriptor pd = properties.Find("Name", false);
				if (pd != null)
				{
					string name = (string)pd.GetValue(value);
					if (!string.IsNullOrEmpty(name))
					{
						str = string.Format("{0} [{1}]", str, name);
					}
				}
				return str;
			} else
			{
				return base.GetDisplayText(value);
			}
		}
	}

	[Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
	internal class ClippingCollectionEditor : BaseCollectionEditor
	{
		public ClippingCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			// Add creates only C1GaugeClipping items; each item's ToString supplies its list text.
			return new Type[] { typeof(C1GaugeClipping) };
		}

		protected override string GetDisplayText(object value)
		{
			if (value == null)
				return base.GetDisplayText(value);
			return value.ToString();
		}

		protected override void UpdateFormCaption(Form cf)
		{
			// A fixed caption replaces the caption built from the type and property names.
			cf.Text = DesignStrings.Misc.ShapeClippings;
		}
	}

	[Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
	internal class GaugeCollectionEditor : BaseCollectionEditor
	{
		public GaugeCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1GaugeBase) };
		}

		protected override object CreateInstance(Type itemType)
		{
			if (_itemToClone != null)
				return _itemToClone.Clone();
			// New gauges come from NewGaugeForm with the designer host, and whatever it returns is
			// added.
			return NewGaugeForm.CreateGauge(GetService(typeof(IDesignerHost)) as IDesignerHost);
		}

		protected override IList GetObjectsFromInstance(object instance)
		{
			ArrayList list = null;
			if (instance != null)
			{
				// The single created instance is wrapped in a list; a null instance yields null
				// rather than an empty list.
				list = new ArrayList();
				list.Add(instance);
			}
			return list;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				// get item "name" property value
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);
				PropertyDescriptor pd = properties.Find("Name", false);
				if (pd != null)
				{
					string name = (string)pd.GetValue(value);
					if (!string.IsNullOrEmpty(name))
					{
						// A non-empty name takes precedence and is shown in brackets, e.g. "[n1]";
						// otherwise the simple type name is shown.
						return string.Format("[{0}]", name);
					}
				}
				// get item type name
				string str = value.GetType().ToString();
				return str.Substring(str.LastIndexOf('.') + 1);
			} else
			{
				return base.GetDisplayText(value);
			}
		}
	}

	[Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
	internal class CommonItemCollectionEditor : BaseCollectionEditor
	{
		public CommonItemCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				// get item type name
				string str = value.GetType().ToString();
				// This drops the dot and the next six characters of the simple type name.
				str = str.Substring(str.LastIndexOf('.') + 7);
				// get item "name" property value
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);
				PropertyDescriptor pd = properties.Find("Name", false);
				if (pd != null)
				{
					string name = (string)pd.GetValue(value);
					if (!string.IsNullOrEmpty(name))
					{
						// With a name the text becomes "[name]: rest", e.g. "[n1]: Abc".
						str = string.Format("[{0}]: {1}", name, str);
					}
				}
				return str;
			} else
			{
				return base.GetDisplayText(value);
			}
		}
	}

	[Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
	internal class CapCircleCollectionEditor : BaseCollectionEditor
	{
		public CapCircleCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1GaugeCapCircle) };
		}

		protected override Object SetItems(Object editValue, Object[] value)
		{
			// When the edited object is a C1GaugeCap, the update is wrapped in changing and
			// changed notifications on the owning gauge's "Cap" property, so the designer records
			// the gauge as modified.
			Object o = null;
			if (this.Context != null)
			{
				C1GaugeCap cap = this.Context.Instance as C1GaugeCap;
				if (cap != null)
				{
					C1GaugeBase gauge = cap.Owner;
					PropertyDescriptor pd = TypeDescriptor.GetProperties(gauge).Find("Cap", false);
					IComponentChangeService changeService = null;
					// The change service is taken only from a site in design mode; otherwise the
					// plain path below is used.
					if (gauge.Site != null && gauge.Site.DesignMode)
						changeService = gauge.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					if (pd != null && changeService != null)
					{
						bool fail = false;
						try
						{
							changeService.OnComponentChanging(gauge, pd);
						} catch (Exception ex)
						{
							// If the changing notification throws, the error is shown through
							// IUIService when available, and o stays null.
							fail = true;
							IUIService ui = gauge.Site.GetService(typeof(IUIService)) as IUIService;
							if (ui != null)
								ui.ShowError(ex);
						}
						if (!fail)
						{
							o = base.SetItems(editValue, value);
							changeService.OnComponentChanged(gauge, pd, null, null);
						}
					}
				}
			}
			// This plain path runs whenever o is still null: no context, not a cap, no "Cap"
			// property, no service, or a failed changing notification. It applies the items
			// without notifications.
			if (o == null)
				o = base.SetItems(editValue, value);
			return o;
		}
	}

	[Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
	internal class ValueColorCollectionEditor : BaseCollectionEditor
	{
		public ValueColorCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			// Add creates only C1GaugeValueColor items, listed by their ToString, under a fixed
			// caption.
			return new Type[] { typeof(C1GaugeValueColor) };
		}

		protected override string GetDisplayText(object value)
		{
			if (value == null)
				return base.GetDisplayText(value);
			return value.ToString();
		}

		protected override void UpdateFormCaption(Form cf)
		{
			cf.Text = DesignStrings.Misc.DecoratorValueColors;
		}
	}

	[Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
	internal class ValueImageCollectionEditor : BaseCollectionEditor
	{
		public ValueImageCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			// Add creates only C1GaugeValueImage items, listed by their ToString, under a fixed
			// caption.
			return new Type[] { typeof(C1GaugeValueImage) };
		}

		protected override string GetDisplayText(object value)
		{
			if (value == null)
				return base.GetDisplayText(value);
			return value.ToString();
		}

		protected override void UpdateFormCaption(Form cf)
		{
			cf.Text = DesignStrings.Misc.DecoratorValueImages;
		}
	}
}
