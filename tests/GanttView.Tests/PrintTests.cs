using System;
using System.Linq;
using C1.FenleVel;
using C1.Win.GanttView.Printing;
using Xunit;

// The Gantt view's printing through the document engine (C1.FenleVel) beside the view: the print
// document wrapper loads the engine by reflection, makes the document (attaching its start, end and
// progress handlers), puts render objects made by the printing helper into its body and generates
// the pages; the view is a document tag while the document generates.
public class PrintTests
{
    [Fact]
    public void WrapperGeneratesPagesOfTheBody()
    {
        var p = GanttViewTests.CreateProject();
        try
        {
            PrintInfo info = p.View.PrintInfo;
            PrintDocumentWrapper wrapper = info.PrintDocumentHelper;
            Assert.True(wrapper.Loaded);
            // A print starts from an empty document (the style's load clears it first).
            wrapper.Clear();
            var document = Assert.IsType<C1PrintDocument>(wrapper.C1PrintDocument);
            object taggedView = null;
            document.BusyStateChanged += (s, e) =>
            {
                if (document.IsGenerating && document.Tags.IndexByName("RenvaLin") >= 0)
                    taggedView = document.Tags["RenvaLin"].Value;
            };
            wrapper.AddROToBody(C1PrintingHelper.Instance.RenderText_Create(p.Design.Name, C1.Win.GanttView.Printing.AlignHorzEnum.Left));

            Assert.True(wrapper.Generate());
            Assert.Same(p.View, taggedView);
            Assert.Equal(-1, document.Tags.IndexByName("RenvaLin"));
            string text = string.Join("\n", document.Pages.SelectMany(page => page.GetTextLines()).Select(line => line.Text));
            Assert.Contains("Design", text);

            // Script references reach the document's scripting options (once each).
            wrapper.AddExternalAssembly("Tasks.dll");
            wrapper.AddExternalAssembly("Tasks.dll");
            Assert.Equal(new[] { "Tasks.dll" }, document.ScriptingOptions.ExternalAssemblies.Cast<string>().ToArray());
        }
        finally
        {
            p.Form.Dispose();
        }
    }
}
