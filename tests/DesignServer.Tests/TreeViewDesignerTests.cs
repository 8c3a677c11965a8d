using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Win.TreeView;
using C1.Win.TreeView.Design.Server.Designers;
using C1.Win.TreeView.Design.Server.Editors;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class TreeViewDesignerTests
{
    [Fact]
    public void EditItemsVerbReachesServerEditorThroughClientRoutingAndNamesNewItem()
    {
        var ui = new Host.EditorUI(editor => editor.AddNew(editor.NewItemTypes[0]));
        var host = new DesignerHost(typeof(C1CheckListDesigner).Assembly,
            typeof(C1.Win.TreeView.Design.Client.Editors.C1CheckListItemCollectionEditor).Assembly);
        host.AddService(typeof(ICollectionEditorUI), ui);
        host.CreateComponent(typeof(Form));
        var checkList = host.Drop<C1CheckList>();

        var verb = Assert.IsType<C1CheckListDesigner>(host.GetDesigner(checkList)).Verbs.Cast<DesignerVerb>().Single();
        Assert.Equal("Edit items...", verb.Text);
        verb.Invoke();

        Assert.IsType<C1CheckListItemCollectionEditor>(ui.Editor);
        Assert.Equal("New item", Assert.Single(checkList.Items).Value);
    }
}
