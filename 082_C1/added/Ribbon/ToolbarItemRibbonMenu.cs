using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.Chart.Toolbar;
using C1.Win.Chart.Toolbar.Common;
using C1.Win.Ribbon;

namespace C1.Win.Chart.Ribbon
{
    /// <summary>
    /// Ribbon menu showing the drop-down of a chart toolbar menu item: the toolbar item (in a toolbar
    /// that is not shown) is given the menu's chart and builds its entries by its own rules; each entry
    /// becomes a ribbon button that performs the toolbar entry's click.
    /// </summary>
    internal class ToolbarItemRibbonMenu : ChartRibbonMenu, IChartChanged
    {
        readonly FlexChartToolbar _toolbar = new FlexChartToolbar(false);
        readonly ChartMenuItemBase _toolbarItem;
        readonly List<KeyValuePair<ToolStripMenuItem, RibbonButton>> _entries = new List<KeyValuePair<ToolStripMenuItem, RibbonButton>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemRibbonMenu"/> class.
        /// </summary>
        /// <param name="toolbarItem">The toolbar menu item whose entries the menu shows.</param>
        internal ToolbarItemRibbonMenu(ChartMenuItemBase toolbarItem) : base(toolbarItem.Text)
        {
            _toolbarItem = toolbarItem;
            _toolbar.Items.Add(toolbarItem);
        }

        void IChartChanged.OnChartChanged()
        {
            _toolbar.Chart = GetChart();
            ((IChartChanged)_toolbarItem).OnChartChanged();

            if (!SameEntries())
            {
                Items.Clear();
                _entries.Clear();

                foreach (ToolStripItem source in _toolbarItem.DropDownItems)
                {
                    var menuItem = source as ToolStripMenuItem;
                    if (menuItem == null)
                    {
                        continue;
                    }

                    // Entries for a value (tagged by the toolbar) toggle; commands are plain buttons.
                    var button = menuItem.Tag != null ? new RibbonToggleButton() : new RibbonButton();
                    button.Text = menuItem.Text;
                    button.Click += (o, e) =>
                    {
                        menuItem.PerformClick();
                        UpdatePressed();
                    };
                    Items.Add(button);
                    _entries.Add(new KeyValuePair<ToolStripMenuItem, RibbonButton>(menuItem, button));
                }
            }

            UpdatePressed();
        }

        bool SameEntries()
        {
            int i = 0;
            foreach (ToolStripItem source in _toolbarItem.DropDownItems)
            {
                if (source is ToolStripMenuItem && (i >= _entries.Count || _entries[i++].Key != source))
                {
                    return false;
                }
            }

            return i == _entries.Count;
        }

        void UpdatePressed()
        {
            foreach (var entry in _entries)
            {
                var toggle = entry.Value as RibbonToggleButton;
                if (toggle != null)
                {
                    toggle.Pressed = entry.Key.Checked;
                }
            }
        }
    }

    /// <summary>
    /// Ribbon button that performs the click of a chart toolbar item (in a toolbar that is not shown)
    /// on the chart of the ribbon group or tab holding the button.
    /// </summary>
    internal class ToolbarItemRibbonButton : RibbonButton
    {
        readonly FlexChartToolbar _toolbar = new FlexChartToolbar(false);
        readonly ToolStripItem _toolbarItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemRibbonButton"/> class.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item whose click the button performs.</param>
        internal ToolbarItemRibbonButton(ToolStripItem toolbarItem) : base(toolbarItem.Text)
        {
            _toolbarItem = toolbarItem;
            _toolbar.Items.Add(toolbarItem);
            Click += (o, e) =>
            {
                _toolbar.Chart = ChartRibbonGroup.ChartOf(this);
                _toolbarItem.PerformClick();
            };
        }
    }
}
