using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using C1.Win.Input.DbNavigator;
using C1.Win.Input.DbNavigator.Design.Server.Designers;
using C1.Win.Input.DbNavigator.Items;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Xunit;

public class DbNavigatorDesignerTests
{
    [Fact]
    public void SmartTagSetsDataSourceAsUndoableStep()
    {
        var host = Host.Create();
        var nav = host.Drop<C1DbNavigator>();
        var designer = Assert.IsType<C1DbNavigatorDesigner>(host.GetDesigner(nav));
        var list = designer.ActionLists.Last();
        var table = new DataTable();

        TypeDescriptor.GetProperties(list)["DataSource"].SetValue(list, table);

        Assert.Same(table, nav.DataSource);
        Assert.Equal("Set DataSource", host.UndoSteps.Last());
        host.Undo();
        Assert.Null(nav.DataSource);
    }

    [Fact]
    public void EditItemsVerbOffersItemKindsAndAddsItem()
    {
        string[] texts = null;
        var ui = new Host.EditorUI(editor =>
        {
            editor.AddNew(typeof(NavLabel));
            texts = editor.Items.Select(editor.GetItemText).ToArray();
        });
        var host = Host.Create(ui);
        var nav = host.Drop<C1DbNavigator>();
        int count = nav.Items.Count;

        var verb = ((ComponentDesigner)host.GetDesigner(nav)).Verbs.Cast<DesignerVerb>().Single();
        verb.Invoke();

        Assert.Equal(new[] { typeof(NavButton), typeof(NavEditor), typeof(NavLabel), typeof(NavSeparator) }, ui.Editor.NewItemTypes);
        Assert.Equal(count + 1, nav.Items.Count);
        Assert.IsType<NavLabel>(nav.Items.Last());
        Assert.Equal("NavLabel", texts.Last());
    }
}
