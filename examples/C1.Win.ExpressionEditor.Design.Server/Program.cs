using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.ExpressionEditor;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Services;

// Loads the expression editor's design server into the stand-in designer host, drops a C1ExpressionEditor on
// a form and turns its syntax highlighting off through the smart tag; the change is then undone. Prints each
// step; runs headless under xvfb-run.
static class Program
{
    [STAThread]
    static void Main()
    {
        var host = new DesignerHost(Assembly.Load("C1.Win.ExpressionEditor.Design.Server"));
        host.CreateComponent(typeof(Form));
        C1ExpressionEditor editor;
        try { editor = (C1ExpressionEditor)host.CreateToolboxComponent(typeof(C1ExpressionEditor)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            editor = (C1ExpressionEditor)host.CreateToolboxComponent(typeof(C1ExpressionEditor));
        }
        var designer = (ComponentDesigner)host.GetDesigner(editor);
        var smartTag = designer.ActionLists.Last();
        Console.WriteLine($"{editor.Site.Name}: designer {designer.GetType().Name}, smart tag: "
            + string.Join(", ", smartTag.GetSortedActionItems().Select(i => (i is DesignerActionHeaderItem ? "[" + i.DisplayName + "]" : i.DisplayName))));

        TypeDescriptor.GetProperties(smartTag)["SyntaxHighlighting"].SetValue(smartTag, false);
        Console.WriteLine("SyntaxHighlighting: " + editor.SyntaxHighlighting);
        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine("After undo, SyntaxHighlighting: " + editor.SyntaxHighlighting);
    }
}
