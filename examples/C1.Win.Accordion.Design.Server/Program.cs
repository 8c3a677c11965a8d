using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Accordion;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Services;

// Loads the accordion's design server into the stand-in designer host, drops a C1Accordion on a form,
// runs the designer's "Edit Pages" verb (the collection editor adds a page) and sets a page's header
// text through the page's smart tag, then undoes it. Prints each step; runs headless under xvfb-run.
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

    static string Pages(C1Accordion acc)
        => string.Join(", ", acc.Pages.Select(p => p.HeaderText + (p.IsExpanded ? " (expanded)" : "")));

    [STAThread]
    static void Main()
    {
        var host = new DesignerHost(Assembly.Load("C1.Win.Accordion.Design.Server"));
        host.AddService(typeof(ICollectionEditorUI), new AddOneItem());
        host.CreateComponent(typeof(Form));
        C1Accordion acc;
        try { acc = (C1Accordion)host.CreateToolboxComponent(typeof(C1Accordion)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            acc = (C1Accordion)host.CreateToolboxComponent(typeof(C1Accordion));
        }
        var designer = (ComponentDesigner)host.GetDesigner(acc);
        Console.WriteLine($"{acc.Site.Name}: designer {designer.GetType().Name}, pages: {Pages(acc)}");

        foreach (DesignerVerb verb in designer.Verbs)
        {
            Console.WriteLine("Verb: " + verb.Text);
            verb.Invoke();
        }
        Console.WriteLine("Pages: " + Pages(acc));

        var page = acc.Pages.Last();
        var list = ((ComponentDesigner)host.GetDesigner(page)).ActionLists[0];
        TypeDescriptor.GetProperties(list)["HeaderText"].SetValue(list, "Contacts");
        Console.WriteLine("Pages: " + Pages(acc));
        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine("After undo: " + Pages(acc));
    }
}
