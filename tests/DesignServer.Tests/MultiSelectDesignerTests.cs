using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Input;
using C1.Win.Input.MultiSelect.Design.Server.Designers;
using C1.Win.TreeView;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class MultiSelectDesignerTests
{
    static DesignerHost Create(Host.EditorUI ui)
    {
        var host = new DesignerHost(typeof(C1MultiSelectDesigner).Assembly);
        if (ui != null) host.AddService(typeof(ICollectionEditorUI), ui);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(400, 400);
        return host;
    }

    [Fact]
    public void MultiSelectNewComponentGetsEmptyText()
    {
        var host = Create(null);
        var multiSelect = host.Drop<C1MultiSelect>();
        multiSelect.Text = "x";
        Assert.Equal("x", multiSelect.Text);
        var designer = Assert.IsType<C1MultiSelectDesigner>(host.GetDesigner(multiSelect));

        designer.InitializeNewComponent(null);

        Assert.Equal("", multiSelect.Text);
    }

    [Fact]
    public void EditItemsVerbCommitsNewCheckListItems()
    {
        var ui = new Host.EditorUI(editor => ((C1CheckListItem)editor.AddNew(editor.NewItemTypes[0])).Value = "a");
        var host = Create(ui);
        var multiSelect = host.Drop<C1MultiSelect>();

        var verb = host.GetDesigner(multiSelect).Verbs.Cast<DesignerVerb>().Single();
        Assert.Equal("Edit items", verb.Text);
        verb.Invoke();

        Assert.Equal(typeof(C1CheckListItem), ui.Editor.NewItemTypes.Single());
        Assert.Equal("a", Assert.Single(multiSelect.Items).Value);
    }

    [Fact]
    public void TagEditorNewComponentGetsEmptyText()
    {
        var host = Create(null);
        var tagEditor = host.Drop<C1TagEditor>();
        tagEditor.Text = "x";
        Assert.Equal("x", tagEditor.Text);
        var designer = Assert.IsType<C1TagEditorDesigner>(host.GetDesigner(tagEditor));

        designer.InitializeNewComponent(null);

        Assert.Equal("", tagEditor.Text);
    }

    [Fact]
    public void EditTagsVerbCommitsEditedTags()
    {
        var ui = new Host.EditorUI(editor => editor.Items.Add("red"));
        var host = Create(ui);
        var tagEditor = host.Drop<C1TagEditor>();

        var verb = host.GetDesigner(tagEditor).Verbs.Cast<DesignerVerb>().Single();
        Assert.Equal("Edit tags", verb.Text);
        verb.Invoke();

        Assert.Equal(new[] { "red" }, tagEditor.Tags);
    }
}
