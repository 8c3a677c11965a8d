using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Tile;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Services;

// Loads the tile control's design server into the stand-in designer host, drops a C1TileControl on a form
// (its designer seeds a group of three tiles), runs the designer's "Edit Groups" verb (the collection editor
// adds a group) and undoes it. Prints each step; runs headless under xvfb-run.
static class Program
{
    // The client's collection editor window: adds one item of the first type offered and presses OK.
    class AddOneItem : ICollectionEditorUI
    {
        public bool Edit(CollectionEditor editor)
        {
            editor.AddNew(editor.NewItemTypes[0]);
            Console.WriteLine("Editor items: " + string.Join(", ", editor.Items.Select(editor.GetItemText)));
            return true;
        }
    }

    static string Groups(C1TileControl tiles)
        => string.Join(", ", tiles.Groups.Select(g => g.Text + " (" + string.Join(", ", g.Tiles.Select(t => t.Text)) + ")"));

    [STAThread]
    static void Main()
    {
        var host = new DesignerHost(Assembly.Load("C1.Win.Tile.Design.Server"));
        host.AddService(typeof(ICollectionEditorUI), new AddOneItem());
        host.CreateComponent(typeof(Form));
        C1TileControl tiles;
        try { tiles = (C1TileControl)host.CreateToolboxComponent(typeof(C1TileControl)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            tiles = (C1TileControl)host.CreateToolboxComponent(typeof(C1TileControl));
        }
        var designer = (ComponentDesigner)host.GetDesigner(tiles);
        Console.WriteLine($"{tiles.Site.Name}: designer {designer.GetType().Name}, groups: {Groups(tiles)}");
        Console.WriteLine("Verbs: " + string.Join(" | ", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text)));

        designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Edit Groups").Invoke();
        Console.WriteLine("Groups: " + Groups(tiles));
        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine("After undo: " + Groups(tiles));
    }
}
