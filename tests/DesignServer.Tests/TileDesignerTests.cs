using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.Tile;
using C1.Win.Tile;
using C1.Win.Tile.Design.Server;
using C1.Win.Tile.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class TileDesignerTests
{
    static (DesignerHost host, C1TileControl tiles) Create(ICollectionEditorUI ui)
    {
        var host = new DesignerHost(typeof(C1TileControlDesigner).Assembly);
        host.AddService(typeof(ICollectionEditorUI), ui);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(600, 400);
        return (host, host.Drop<C1TileControl>());
    }

    [Fact]
    public void EditGroupsVerbAddsNumberedGroupAndUndoTakesItOut()
    {
        var (host, tiles) = Create(new Host.EditorUI(editor => editor.AddNew(editor.NewItemTypes[0])));
        Assert.Equal(new[] { "Tile 1", "Tile 2", "Tile 3" }, tiles.Groups.Single().Tiles.Select(t => t.Text));

        var verb = ((ComponentDesigner)host.GetDesigner(tiles)).Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Edit Groups");
        verb.Invoke();

        var added = tiles.Groups[1];
        Assert.Equal("group1", added.Name);
        Assert.Equal("Group 1", added.Text);
        Assert.Equal("Edit Groups", host.UndoSteps.Last());

        host.Undo();
        Assert.Single(tiles.Groups);
        Assert.Null(added.Site);
    }

    [Fact]
    public void CancelledElementEditPutsTheFirstElementsBack()
    {
        object viewModel = null;
        var (host, tiles) = Create(new Host.EditorUI(editor =>
        {
            viewModel = editor.ViewModel;
            // The window's property grid edits the live element, then the user removes it and cancels.
            ((TextElement)editor.Items.OfType<PanelElement>().Single().Children[1]).Text = "changed";
            editor.Items.Clear();
        }, ok: false));
        var template = tiles.DefaultTemplate;
        int count = template.Elements.Count;
        var list = ((ComponentDesigner)host.GetDesigner(tiles)).ActionLists.Last();

        list.GetType().GetMethod("EditDefaultTemplateElements").Invoke(list, null);

        Assert.Equal(count, template.Elements.Count);
        var panel = template.Elements.OfType<PanelElement>().Single();
        Assert.Equal("", ((TextElement)panel.Children[1]).Text);
        Assert.True(host.SendRequest<GetIsCanceledStateResponse>("Tile/GetIsCanceledState", new GetIsCanceledStateRequest(viewModel)).IsCanceled);
        host.SendRequest<DestroyPrevItemsResponse>("Tile/DestroyPrevItems", new DestroyPrevItemsRequest(viewModel, template.Elements));
        Assert.False(host.SendRequest<GetIsCanceledStateResponse>("Tile/GetIsCanceledState", new GetIsCanceledStateRequest(viewModel)).IsCanceled);
    }

    class CountingTileControl : C1TileControl
    {
        public int DoubleClicks;

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            DoubleClicks++;
            base.OnMouseDoubleClick(e);
        }
    }

    // The designer passes its mouse events on to the tile control it serves: a derived tile control served first
    // and a plain one after it each get theirs.
    [Fact]
    public void MouseEventsReachTileControlsOfEveryType()
    {
        var derived = new CountingTileControl();
        var plain = new C1TileControl();
        int plainClicks = 0;
        plain.MouseDoubleClick += (s, e) => plainClicks++;
        var args = new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0);

        C1TileControlEx.RaiseMouseDoubleClick(derived, args);
        C1TileControlEx.RaiseMouseDoubleClick(plain, args);

        Assert.Equal(1, derived.DoubleClicks);
        Assert.Equal(1, plainClicks);
    }
}
