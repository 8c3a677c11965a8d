using System;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.BandedView;
using C1.Win.FlexGrid.BandedView.Design.Client.Editors;
using C1.Win.FlexGrid.BandedView.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class BandedViewDesignerTests
{
    /// <summary>The client's dialog service: runs the given edit on the band editor and answers OK.</summary>
    class EditorService : IWindowsFormsEditorService
    {
        private readonly Action<Form> _edit;
        public EditorService(Action<Form> edit) => _edit = edit;
        public DialogResult ShowDialog(Form dialog) { _edit(dialog); return DialogResult.OK; }
        public void DropDownControl(Control control) { }
        public void CloseDropDown() { }
    }

    static T Find<T>(Control parent) where T : Control
        => parent.Controls.OfType<T>().FirstOrDefault() ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);

    [Fact]
    public void EditBandsVerbOpensClientEditorAndIsUndone()
    {
        var host = new DesignerHost(typeof(C1FlexGridBandedViewDesigner).Assembly, typeof(FlexGridBandsEditor).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(500, 300);
        var grid = host.Drop<C1FlexGrid>();
        var table = new DataTable();
        table.Columns.Add("First");
        table.Columns.Add("Last");
        table.Columns.Add("City");
        grid.DataSource = table;
        var view = host.Drop<C1FlexGridBandedView>();
        var designer = (ComponentDesigner)host.GetDesigner(view);
        designer.ActionLists.OfType<C1FlexGridBandedViewDesignerActionList>().Single().FlexGrid = grid;
        view.Bands.Add("Last", null);

        // In the editor, beside the band Last: a band with two child bands, then the City field checked in the field list.
        host.AddService(typeof(IWindowsFormsEditorService), new EditorService(form =>
        {
            var tree = Find<TreeViewPrimitive>(form);
            tree.AddBand();
            tree.SelectedNode = tree.Nodes[1];
            tree.AddChildBand();
            tree.AddChildBand();
            var fields = Find<SettingsPrimitive>(form).Fields.Cast<ListViewItem>();
            fields.Single(item => item.Text == "City").Checked = true;
        }));
        designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Edit Bands...").Invoke();

        Assert.Equal(new[] { "Last", "Band1", "City" }, view.Bands.Select(b => b.Name));
        Assert.Equal(new[] { "Band2", "Band3" }, view.Bands[1].Children.Select(b => b.Name));
        // The band row stands above the column headers; Band1 spans its children's two columns.
        Assert.Equal(2, grid.Rows.Fixed);
        var range = grid.GetMergedRange(0, 2);
        Assert.Equal((0, 2, 0, 3), (range.r1, range.c1, range.r2, range.c2));

        host.Undo();
        Assert.Equal(new[] { "Last" }, view.Bands.Select(b => b.Name));
        Assert.Equal(1, grid.Rows.Fixed);
    }

    [Fact]
    public void AddParentBandOnNestedBandAddsItBesideTheSelectedBand()
    {
        var host = new DesignerHost(typeof(C1FlexGridBandedViewDesigner).Assembly, typeof(FlexGridBandsEditor).Assembly);
        var view = host.Drop<C1FlexGridBandedView>();
        var designer = (ComponentDesigner)host.GetDesigner(view);
        host.AddService(typeof(IWindowsFormsEditorService), new EditorService(form =>
        {
            var tree = Find<TreeViewPrimitive>(form);
            tree.AddBand();
            tree.SelectedNode = tree.Nodes[0];
            tree.AddChildBand();
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            tree.AddParentBand();
            Assert.Equal(new[] { "Band2", "Band3" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Name));
        }));
        designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Edit Bands...").Invoke();

        // The model holds the band where the tree shows it: beside Band2, under Band1.
        Assert.Equal(new[] { "Band2", "Band3" }, view.Bands[0].Children.Select(b => b.Name));
        Assert.Empty(view.Bands[0].Children[0].Children);
    }
}
