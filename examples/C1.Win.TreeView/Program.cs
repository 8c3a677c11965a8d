using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TreeView;

// Fills a C1TreeView with nodes and child nodes, expands one branch and selects a node.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1TreeView", ClientSize = new Size(320, 360) };
        C1TreeView tree;
        try { tree = new C1TreeView(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            tree = new C1TreeView();
        }
        tree.Dock = DockStyle.Fill;
        foreach (var continent in new[] { "Europe", "Asia" })
        {
            var node = new C1TreeNode(continent);
            tree.Nodes.Add(node);
            foreach (var country in continent == "Europe" ? new[] { "France", "Spain" } : new[] { "Japan", "India" })
                node.Nodes.Add(new C1TreeNode(country));
        }
        form.Controls.Add(tree);

        form.Shown += (s, e) =>
        {
            tree.Nodes[0].Expand();
            tree.Nodes[0].Nodes[1].Selected = true;
            foreach (C1TreeNode n in tree.Nodes)
                Console.WriteLine($"{n.GetValue()}: {(n.Expanded ? "expanded" : "collapsed")}, {n.Nodes.Count} children");
            Console.WriteLine("Selected: " + tree.SelectedNodes[0].GetValue());
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    tree.DrawToBitmap(bmp, tree.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
