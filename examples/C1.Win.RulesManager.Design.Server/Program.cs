using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using C1.Win.RulesManager;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Services;

// Loads the rules manager's design server into the stand-in designer host and edits the scope (AppliesTo) of a
// rule, as the property grid's "..." button does: the server's ranges editor offers its range kinds, the
// client's editor window (this program) adds a field range and confirms; the edit is then undone. Prints each
// step. (The C1RulesManager control itself is out of the build, so there is no control to drop.)
static class Program
{
    /// <summary>The client's editor window: adds a field range for the Price field and answers OK.</summary>
    class EditorWindow : ICollectionEditorUI
    {
        public bool Edit(CollectionEditor editor)
        {
            Console.WriteLine("Editor offers: " + string.Join(", ", editor.NewItemTypes.Select(t => t.Name)));
            var range = (FieldRange)editor.AddNew(typeof(FieldRange));
            range.Fields = new[] { "Price" };
            return true;
        }
    }

    static void Main()
    {
        var host = new DesignerHost(Assembly.Load("C1.Win.RulesManager.Design.Server"));
        host.AddService(typeof(ICollectionEditorUI), new EditorWindow());
        var rule = new Rule { Name = "Expensive" };

        host.EditProperty(rule, TypeDescriptor.GetProperties(rule)["AppliesTo"]);
        Console.WriteLine("Applies to: " + string.Join(", ", rule.AppliesTo.Select(r => r.GetType().Name + " " + string.Join("/", ((FieldRange)r).Fields))));
        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine("After undo: " + rule.AppliesTo.Count + " ranges");
    }
}
