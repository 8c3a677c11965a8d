using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TreeView;

// Binds a C1TreeView to a List of continents, each holding its countries in a list property; expands
// both branches (they don't fit, so the tree shows a vertical scroll bar), selects a node and
// scrolls to the last one. With an argument the form (with the tree's scroll bar) is saved to that
// PNG file and closed.
static class Program
{
    class Place
    {
        public string Name { get; set; }
        public List<Place> Countries { get; } = new List<Place>();
    }

    static Place Continent(string name, params string[] countries)
    {
        var continent = new Place { Name = name };
        foreach (var country in countries)
            continent.Countries.Add(new Place { Name = country });
        return continent;
    }

    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1TreeView", ClientSize = new Size(320, 240) };
        C1TreeView tree;
        try { tree = new C1TreeView(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            tree = new C1TreeView();
        }
        tree.Dock = DockStyle.Fill;
        var places = new List<Place>
        {
            Continent("Europe", "France", "Spain", "Italy", "Poland", "Norway", "Greece"),
            Continent("Asia", "Japan", "India", "Nepal", "Laos", "Oman"),
        };
        tree.Columns[0].DisplayFieldName = "Name";
        // Level 0 is the list itself; the next level is each item's Countries list.
        tree.BindingInfo.DataMember = "\\Countries";
        tree.BindingInfo.DataSource = places;
        form.Controls.Add(tree);

        form.Shown += (s, e) =>
        {
            tree.ExpandAll();
            tree.Nodes[0].Nodes[1].Selected = true;
            foreach (C1TreeNode n in tree.Nodes)
                Console.WriteLine($"{n.GetValue(0)}: {(n.Expanded ? "expanded" : "collapsed")}, {n.Nodes.Count} children");
            Console.WriteLine("Selected: " + tree.SelectedNodes[0].GetValue(0));
            tree.ScrollToNode(tree.Nodes[1].Nodes[4]);
            Console.WriteLine($"Scrolled to {tree.Nodes[1].Nodes[4].GetValue(0)}: scroll position {tree.ScrollPosition.Y}");
            if (args.Length > 0)
            {
                Application.DoEvents();
                // Taken from the screen: the scroll bar is drawn in the tree's frame, outside what DrawToBitmap paints.
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    using (var g = Graphics.FromImage(bmp))
                        g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}
