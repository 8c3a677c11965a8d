/*
 * A property grid with its own context menu holding Reset and Description. Each time the menu
 * opens, Reset is enabled only if the selected property can be reset, and Description is checked
 * to match HelpVisible. Reset resets the value through the PropertyDescriptor. When the grid's
 * site offers IComponentChangeService, the reset is wrapped in changing and changed notifications.
 * Then the grid's PropertyValueChanged event is raised and the grid is refreshed.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1Ribbon.Localization;
#endregion

namespace C1.Win.C1Ribbon.Design
{
	internal class PropertyGridWithContextMenu : PropertyGrid
	{
		private ToolStripMenuItem _resetMenuItem;
		private ToolStripMenuItem _descriptionMenuItem;

		public PropertyGridWithContextMenu()
		{
			ContextMenuStrip = CreateMenuStrip();
		}

		private ContextMenuStrip CreateMenuStrip()
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			ToolStripSeparator separator = new ToolStripSeparator();
			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();
			menu.Items.AddRange(new ToolStripItem[]
				{
					_resetMenuItem, separator, _descriptionMenuItem
				});
			_resetMenuItem.Text = DesignStrings.MiscStrings.AmpReset;
			_descriptionMenuItem.Text = DesignStrings.MiscStrings.AmpDescription;

			menu.Opening += new CancelEventHandler(contextMenu_Opening);
			_resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
			_descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);

			return menu;
		}

		/// <summary>
		/// The object tested depends on where the property sits. A top-level property, whose parent
		/// is the root or a category, is tested against the single selected object or against the
		/// whole selection array. A nested property is tested against its parent's value.
		/// </summary>
		private void PrepareMenu()
		{
			bool resettable = false;
			GridItem item = SelectedGridItem;
			if (item != null && item.GridItemType == GridItemType.Property)
			{
				GridItem parent = item.Parent;
				PropertyDescriptor pd = item.PropertyDescriptor;
				if (parent.GridItemType == GridItemType.Root ||
					parent.GridItemType == GridItemType.Category)
				{
					object[] objs = SelectedObjects;
					if (objs.Length == 1)
						resettable = pd.CanResetValue(objs[0]);
					else
						resettable = pd.CanResetValue(objs);
				}
				else if (parent.GridItemType == GridItemType.Property)
					resettable = pd.CanResetValue(parent.Value);
			}
			_resetMenuItem.Enabled = resettable;
			_descriptionMenuItem.Checked = HelpVisible;
		}

		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
			PrepareMenu();
		}

		/// <summary>
		/// Picks its target with the same rule as PrepareMenu, so it resets the same object that
		/// enabled the item.
		/// </summary>
		private void resetMenuItem_Click(object sender, EventArgs e)
		{
			GridItem item = SelectedGridItem;
			if (item != null && item.GridItemType == GridItemType.Property)
			{
				GridItem parent = item.Parent;
				PropertyDescriptor pd = item.PropertyDescriptor;
				object component = null;
				if (parent.GridItemType == GridItemType.Root ||
					parent.GridItemType == GridItemType.Category)
				{
					object[] objs = SelectedObjects;
					if (objs.Length == 1)
						component = objs[0];
					else
						component = objs;
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					component = parent.Value;
				}
				if (component != null)
				{
					IComponentChangeService ccs = null;
					if (Site != null)
						ccs = (IComponentChangeService)Site.GetService(typeof(IComponentChangeService));

					if (ccs != null)
						// notify that value is changing
						ccs.OnComponentChanging(component, pd);
					// reset value
					object oldValue = pd.GetValue(component);
					pd.ResetValue(component);
					if (ccs != null)
						// notify that value was changed
						ccs.OnComponentChanged(component, pd, oldValue, pd.GetValue(component));
					OnPropertyValueChanged(new PropertyValueChangedEventArgs(item, oldValue));
				}
				// Redraws the grid even when there was no target, so the display reflects the
				// current values.
				Refresh();
			}
		}

		private void descriptionMenuItem_Click(object sender, EventArgs e)
		{
			HelpVisible = !HelpVisible;
		}
	}
}
