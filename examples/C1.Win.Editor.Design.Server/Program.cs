using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Editor;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Services;

// Loads the editor's design server into the stand-in designer host, drops a C1Editor and a C1EditorRibbon on a
// form, runs the ribbon designer's "EditToolOptions" verb (the collection editor adds two tools, one hidden)
// and undoes it. Prints each step; runs headless under xvfb-run.
static class Program
{
    // The client's collection editor window: adds a shown and a hidden tool and presses OK.
    class AddTools : ICollectionEditorUI
    {
        public bool Edit(CollectionEditor editor)
        {
            ((ToolOption)editor.AddNew(editor.NewItemTypes[0])).Name = "Bold";
            var italic = (ToolOption)editor.AddNew(editor.NewItemTypes[0]);
            italic.Name = "Italic";
            italic.Visible = false;
            Console.WriteLine("Editor items: " + string.Join(", ", editor.Items.Select(editor.GetItemText)));
            return true;
        }
    }

    static T Drop<T>(DesignerHost host) where T : IComponent
    {
        try { return (T)host.CreateToolboxComponent(typeof(T)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            return (T)host.CreateToolboxComponent(typeof(T));
        }
    }

    [STAThread]
    static void Main()
    {
        var host = new DesignerHost(Assembly.Load("C1.Win.Editor.Design.Server"));
        host.AddService(typeof(ICollectionEditorUI), new AddTools());
        host.CreateComponent(typeof(Form));
        var editor = Drop<C1Editor>(host);
        var ribbon = Drop<C1EditorRibbon>(host);
        foreach (IComponent c in new IComponent[] { editor, ribbon })
            Console.WriteLine($"{c.Site.Name}: designer {host.GetDesigner(c).GetType().Name}");
        string Buttons() => string.Join(", ", ribbon.Items.Cast<ToolStripItem>().Select(i => i.Text));

        var designer = (ComponentDesigner)host.GetDesigner(ribbon);
        designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "EditToolOptions").Invoke();
        Console.WriteLine($"ToolInfo: {ribbon.ToolInfo}; buttons: {Buttons()}");
        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine($"After undo: ToolInfo '{ribbon.ToolInfo}'; buttons: '{Buttons()}'");
    }
}
