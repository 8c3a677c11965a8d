using System.ComponentModel;
using C1.C1Report;
using C1.Win.C1ReportDesigner;
using Xunit;

public class UndoTests
{
    [Fact]
    public void UndoWithAFullStackStepsBackOneEdit()
    {
        C1ReportDesigner designer;
        // the first designer of a process reports the missing licence; later ones run unlicensed
        try { designer = new C1ReportDesigner(); }
        catch (LicenseException) { designer = new C1ReportDesigner(); }
        designer.Report = ReportTests.Load(ReportTests.Sales());

        // thirteen edits, each saved before it is made: the stack keeps the last twelve
        for (int i = 1; i <= 13; i++)
        {
            designer.UndoStack.SaveState();
            designer.Report.Fields["RegionCount"].Left = 1000 * i;
        }
        Assert.True(designer.UndoStack.Undo());
        Assert.Equal(12000, designer.Report.Fields["RegionCount"].Left);
        Assert.True(designer.UndoStack.Undo());
        Assert.Equal(11000, designer.Report.Fields["RegionCount"].Left);
        Assert.True(designer.UndoStack.Redo());
        Assert.True(designer.UndoStack.Redo());
        Assert.Equal(13000, designer.Report.Fields["RegionCount"].Left);
    }
}
