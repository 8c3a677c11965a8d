using System.ComponentModel;
using System.IO;
using System.Linq;
using C1.Win.GanttView;
using Task = C1.Win.GanttView.Task;
using Xunit;

// The MS Project XML import and export (194's MsProjectXml.Project, which the WPF Gantt view, 219, compiles under
// its own names): a project exported to an MS Project XML file imports into a second view with its tasks, their
// dependencies and resources.
public class MsProjectXmlTests
{
    [Fact]
    public void ExportedProjectImportsIntoSecondView()
    {
        var p = GanttViewTests.CreateProject();
        string file = Path.Combine(Path.GetTempPath(), "gantt-tests-msproject.xml");
        try
        {
            p.View.ExportToMsProjectXml(file);
            var copy = GanttViewTests.CreateView();
            using (copy)
            {
                // As the designer gives a new view (its culture is set up at EndInit).
                ((ISupportInitialize)copy).BeginInit();
                ((ISupportInitialize)copy).EndInit();
                copy.ImportFromMsProjectXml(file);
                Assert.Equal(new[] { "Phase 1", "Design", "Build", "Test" }, copy.Tasks.Select(t => t.Name).ToArray());
                Task build = copy.Tasks.Single(t => t.Name == "Build");
                Assert.Equal("Design", build.Predecessors.Single().PredecessorTask.Name);
                Assert.Equal(new[] { "Ann" }, copy.Resources.Select(r => r.Name).ToArray());
                Assert.Equal(p.Build.Start, build.Start);
                Assert.Equal(p.Build.Finish, build.Finish);
            }
        }
        finally { p.Form.Dispose(); File.Delete(file); }
    }
}
