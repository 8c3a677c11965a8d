/*
 * Edits a banded grid's band hierarchy through a tree of bands and a settings panel. Toolbar
 * clicks become add, add-child, add-parent and remove calls on the tree. Selecting a node loads
 * its band into the settings panel, and property edits there are pushed back to the node. Checking
 * or unchecking a field adds or removes a band, but only while _autoGenerateFields is true.
 */
using System;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid.BandedView.Design.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints.FlexGrid;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.WinForms.Utilities.Shared;

namespace C1.Win.FlexGrid.BandedView.Design.Client.Editors
{
    partial class BandEditorForm : Form
    {
        private ComponentProxy _component;
        /// <summary>
        /// Gates settingsPrimitive1_FieldsChanged: while false, field check changes do not add or
        /// remove bands.
        /// </summary>
        private bool _autoGenerateFields = true;

        public BandEditorForm(IServiceProvider provider, ComponentProxy proxy, BandEditorModelResponse response)
        {
            this.InitializeComponent();
            treeView.Init(proxy);
            treeView.LocalizeBands(response.LocalizationStrings);
            _component = proxy;
            var bands = response.Bands;
            var gridColumns = response.GridColumns;
            // If the grid already has bands, they are loaded into the tree and field events are
            // suppressed while the columns and settings are set up.
            if (bands.Count() > 0)
            {
                _autoGenerateFields = false;
               treeView.UpdateBands(bands.Cast<ObjectProxy>().Select(item => item.GetAspect<BandAspect>()).ToList());
               
            }
            settingsPrimitive1.GridColumns = gridColumns.ToArray();
            settingsPrimitive1.Init(provider);
            // Turned back on so that later user checks add or remove bands.
            _autoGenerateFields = true;
            
            Text = response.LocalizationStrings.EditBands;
            btnOk.Text = response.LocalizationStrings.OK;
            btnCancel.Text = response.LocalizationStrings.Cancel;
        }

        /// <summary>
        /// The proxy of each band held by the tree, read by the caller after the dialog closes.
        /// </summary>
        public ObjectProxy[] Bands => treeView.Bands.Select(item => item.Proxy).ToArray();
        
        private void toolBar_Add(object sender, EventArgs e)
        {
           treeView.AddBand();
        }

        private void toolBar_AddChild(object sender, EventArgs e)
        {
            treeView.AddChildBand();
        }

        private void toolBar_AddParent(object sender, EventArgs e)
        {
            treeView.AddParentBand();
        }

        private void toolBar_Remove(object sender, EventArgs e)
        {
           treeView.RemoveBand();
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A null selection, or a tag that is not a BandAspect, clears the settings panel.
            settingsPrimitive1.Band = treeView.SelectedNode?.Tag as BandAspect;
        }

        private void settingsPrimitive1_FieldsChanged(object sender,
            ItemCheckedEventArgs e)
        {
            if(!_autoGenerateFields)
                return;
            if (e.Item.Checked)
            {
                treeView.AddBand(e.Item);
            }
            else
            {
                treeView.RemoveBand(e.Item);
            }
        }

        private void SettingsPrimitive1_PropertyChanged(object s, PropertyValueChangedEventArgs e)
        {
            treeView.UpdateNode(e);
        }
    }
}
