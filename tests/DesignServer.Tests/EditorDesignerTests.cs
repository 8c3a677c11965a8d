using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.Editor;
using C1.Win.Editor;
using C1.Win.Editor.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class EditorDesignerTests
{
    static (DesignerHost host, C1EditorRibbon ribbon) Create(ICollectionEditorUI ui = null)
    {
        var host = new DesignerHost(typeof(C1EditorRibbonDesigner).Assembly);
        if (ui != null) host.AddService(typeof(ICollectionEditorUI), ui);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(600, 400);
        return (host, host.Drop<C1EditorRibbon>());
    }

    [Fact]
    public void EditToolOptionsVerbAddsButtonAndUndoTakesItOut()
    {
        var (host, ribbon) = Create(new Host.EditorUI(editor => ((ToolOption)editor.AddNew(editor.NewItemTypes[0])).Name = "Bold"));
        Assert.IsType<C1EditorDesigner>(host.GetDesigner(host.Drop<C1Editor>()));

        ((ComponentDesigner)host.GetDesigner(ribbon)).Verbs.Cast<DesignerVerb>().Single(v => v.Text == "EditToolOptions").Invoke();
        Assert.Equal("Bold", ribbon.ToolInfo);
        Assert.Equal(new[] { "Bold" }, ribbon.Items.Cast<ToolStripItem>().Select(i => i.Text));

        host.Undo();
        Assert.Empty(ribbon.ToolOptions);
        Assert.Empty(ribbon.Items);
    }

    [Fact]
    public void CancelledOptionsEditWritesTheFirstToolInfoBack()
    {
        var (host, ribbon) = Create();
        ribbon.ToolInfo = "Bold;-Italic";

        host.SendRequest<StartEditingOptionsResponse>("Editor/StartEditingOptions", new StartEditingOptionsRequest(ribbon));
        ribbon.ToolOptions[1].Visible = true;
        ribbon.ToolOptions.RemoveAt(0);
        Assert.Equal(new[] { "Bold" }, ribbon.Items.Cast<ToolStripItem>().Select(i => i.Text));
        host.SendRequest<EndEditingOptionsResponse>("Editor/EndEditingOptions", new EndEditingOptionsRequest(ribbon, true));

        Assert.Equal("Bold;-Italic", ribbon.ToolInfo);
        Assert.Equal(new[] { "Bold" }, ribbon.Items.Cast<ToolStripItem>().Select(i => i.Text));
    }
}
