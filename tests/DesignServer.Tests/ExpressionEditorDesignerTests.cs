using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.ExpressionEditor;
using C1.Win.ExpressionEditor.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class ExpressionEditorDesignerTests
{
    [Fact]
    public void SmartTagTurnsSyntaxHighlightingOffAsOneUndoableStep()
    {
        var host = new DesignerHost(typeof(C1ExpressionEditorDesigner).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(400, 300);
        var editor = host.Drop<C1ExpressionEditor>();
        var list = ((ComponentDesigner)host.GetDesigner(editor)).ActionLists.Last();
        Assert.Equal(new[] { "DataSource", "DataMember", "UnderlineErrors", "SyntaxHighlighting" },
            list.GetSortedActionItems().OfType<DesignerActionPropertyItem>().Select(i => i.MemberName));

        TypeDescriptor.GetProperties(list)["SyntaxHighlighting"].SetValue(list, false);
        Assert.False(editor.SyntaxHighlighting);
        Assert.Equal("Set SyntaxHighlighting", host.UndoSteps.Last());

        host.Undo();
        Assert.True(editor.SyntaxHighlighting);
    }
}

public class ExpressionEditorPanelDesignerTests
{
    [Fact]
    public void ResetCategoriesRequestPutsBackTheDefaultTree()
    {
        var host = new DesignerHost(typeof(C1ExpressionEditorDesigner).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(400, 300);
        var panel = host.Drop<C1ExpressionEditorPanel>();
        panel.Categories.RemoveAt(0);
        Assert.Equal(3, panel.Categories.Count);

        host.SendRequest<C1.Win.Design.Protocol.Endpoints.ExpressionEditor.ResetCategoriesResponse>("ExpressionEditor/ResetCategories",
            new C1.Win.Design.Protocol.Endpoints.ExpressionEditor.ResetCategoriesRequest(panel));

        Assert.Equal(new[] { CategoryType.Functions, CategoryType.Operator, CategoryType.Field, CategoryType.Constant },
            panel.Categories.Select(c => c.Type).ToArray());
        Assert.Equal(6, panel.Categories[0].SubCategories.Count);
    }
}
