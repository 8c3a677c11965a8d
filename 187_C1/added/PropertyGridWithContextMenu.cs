// Written for the build: the gauge item editor's property grid, which no gauge part holds; a
// PropertyGrid whose context menu resets the selected property or shows/hides the description.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.Gauge.Localization;

namespace PelteVex.Design.C1Gauge
{
	internal class PropertyGridWithContextMenu : PropertyGrid
	{
		private ToolStripMenuItem _resetMenuItem;

		public PropertyGridWithContextMenu()
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			_resetMenuItem = new ToolStripMenuItem(DesignStrings.Misc.Reset);
			ToolStripMenuItem description = new ToolStripMenuItem(DesignStrings.Misc.Description);
			menu.Items.AddRange(new ToolStripItem[] { _resetMenuItem, new ToolStripSeparator(), description });
			menu.Opening += delegate { _resetMenuItem.Enabled = GetResetTarget() != null; };
			_resetMenuItem.Click += delegate { ResetSelected(); };
			description.Click += delegate { HelpVisible = !HelpVisible; };
			ContextMenuStrip = menu;
		}

		// The object holding the selected property: the selected object for top-level rows, the
		// parent property's value for nested ones; null when the row can't be reset.
		private object GetResetTarget()
		{
			GridItem item = SelectedGridItem;
			if (item == null || item.GridItemType != GridItemType.Property)
				return null;
			GridItem parent = item.Parent;
			object component = parent.GridItemType == GridItemType.Property ? parent.Value : SelectedObject;
			return component != null && item.PropertyDescriptor.CanResetValue(component) ? component : null;
		}

		private void ResetSelected()
		{
			object component = GetResetTarget();
			if (component == null)
				return;
			GridItem item = SelectedGridItem;
			PropertyDescriptor pd = item.PropertyDescriptor;
			IComponentChangeService ccs = Site == null ? null : (IComponentChangeService)Site.GetService(typeof(IComponentChangeService));
			object oldValue = pd.GetValue(component);
			if (ccs != null)
				ccs.OnComponentChanging(component, pd);
			pd.ResetValue(component);
			if (ccs != null)
				ccs.OnComponentChanged(component, pd, oldValue, pd.GetValue(component));
			OnPropertyValueChanged(new PropertyValueChangedEventArgs(item, oldValue));
			Refresh();
		}
	}
}
