using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.BandedView;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;

// Loads the banded view's design server and design client into the stand-in designer host, drops a bound
// C1FlexGrid and a C1FlexGridBandedView on a form, connects them through the view's smart tag and runs its
// "Edit Bands..." verb: the client's band editor opens, and a scripted user adds a band with two child bands,
// names them in the settings' property grid (Name over Last and First) and checks the City field, then presses
// OK. Prints the bands and the grid's header rows, undoes the edit
// and prints them again. With an argument, saves the grid with its band header as a PNG there.
static class Program
{
    /// <summary>The editor window service of the host: plays the user's clicks in the band editor and answers OK.</summary>
    sealed class ScriptedUser : IWindowsFormsEditorService
    {
        public DialogResult ShowDialog(Form dialog)
        {
            Console.WriteLine("Editor: " + dialog.Text);
            var buttons = Controls(dialog).OfType<ToolStrip>().SelectMany(s => s.Items.OfType<ToolStripButton>()).ToList();
            var tree = Controls(dialog).OfType<TreeView>().Single();
            buttons.Single(b => b.Text == "Add Band").PerformClick();
            tree.SelectedNode = tree.Nodes[0];
            buttons.Single(b => b.Text == "Add child Band").PerformClick();
            buttons.Single(b => b.Text == "Add child Band").PerformClick();
            // Each band selected shows in the settings' property grid, where the user names it.
            var settings = Controls(dialog).OfType<PropertyGrid>().Single();
            void Rename(TreeNode node, string name, string caption)
            {
                tree.SelectedNode = node;
                var band = settings.SelectedObject;
                TypeDescriptor.GetProperties(band)["Name"].SetValue(band, name);
                TypeDescriptor.GetProperties(band)["Caption"].SetValue(band, caption);
            }
            Rename(tree.Nodes[0], "Name", "Full name");
            Rename(tree.Nodes[0].Nodes[0], "Last", "Last name");
            Rename(tree.Nodes[0].Nodes[1], "First", "First name");
            var fields = Controls(dialog).OfType<ListView>().Single();
            fields.Items.Cast<ListViewItem>().Single(i => i.Text == "City").Checked = true;
            return DialogResult.OK;
        }

        public void DropDownControl(Control control) { }
        public void CloseDropDown() { }

        static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
            => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
    }

    [STAThread]
    static void Main(string[] args)
    {
        var host = new DesignerHost(Assembly.Load("C1.Win.FlexGrid.BandedView.Design.Server"), Assembly.Load("C1.Win.FlexGrid.BandedView.Design.Client"));
        host.AddService(typeof(IWindowsFormsEditorService), new ScriptedUser());
        var form = (Form)host.CreateComponent(typeof(Form));
        form.ClientSize = new Size(420, 160);
        C1FlexGrid grid;
        try { grid = (C1FlexGrid)host.CreateToolboxComponent(typeof(C1FlexGrid)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            grid = (C1FlexGrid)host.CreateToolboxComponent(typeof(C1FlexGrid));
        }
        grid.Dock = DockStyle.Fill;
        var table = new DataTable();
        table.Columns.Add("First");
        table.Columns.Add("Last");
        table.Columns.Add("City");
        table.Rows.Add("Nancy", "Davolio", "Seattle");
        table.Rows.Add("Andrew", "Fuller", "Tacoma");
        grid.DataSource = table;
        var view = (C1FlexGridBandedView)host.CreateToolboxComponent(typeof(C1FlexGridBandedView));
        var designer = (ComponentDesigner)host.GetDesigner(view);
        Console.WriteLine($"{view.Site.Name}: designer {designer.GetType().Name}");
        Console.WriteLine("Verbs: " + string.Join(" | ", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text)));

        // The smart tag's FlexGrid property, as the smart-tag panel sets it.
        var actions = designer.ActionLists.Cast<object>().Last();
        TypeDescriptor.GetProperties(actions)["FlexGrid"].SetValue(actions, grid);
        Console.WriteLine("FlexGrid: " + view.FlexGrid?.Site?.Name);

        designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Edit Bands...").Invoke();
        Print(view, grid);
        if (args.Length > 0)
        {
            form.Show();
            Application.DoEvents();
            using (var bitmap = new Bitmap(grid.Width, grid.Height))
            {
                grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
                bitmap.Save(args[0], ImageFormat.Png);
            }
        }

        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.Write("After undo: ");
        Print(view, grid);
    }

    static void Print(C1FlexGridBandedView view, C1FlexGrid grid)
    {
        string Tree(IBand band) => band.Children.Count == 0 ? band.Name : band.Name + " (" + string.Join(", ", band.Children.Select(Tree)) + ")";
        Console.WriteLine("Bands: " + string.Join(", ", view.Bands.Select(Tree)));
        for (int r = 0; r < grid.Rows.Fixed; r++)
            Console.WriteLine($"  header row {r}: " + string.Join(" | ", Enumerable.Range(grid.Cols.Fixed, grid.Cols.Count - grid.Cols.Fixed)
                .Select(c => { var m = grid.GetMergedRange(r, c); return $"{grid[r, c]}" + (m.c2 > m.c1 || m.r2 > m.r1 ? $" [{m.r1},{m.c1}-{m.r2},{m.c2}]" : ""); })));
        Console.WriteLine($"  first record: " + string.Join(" | ", Enumerable.Range(grid.Cols.Fixed, grid.Cols.Count - grid.Cols.Fixed).Select(c => grid[grid.Rows.Fixed, c])));
    }
}
