using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.SplitContainer;
using C1.Win.SplitContainer.Design.Server.Designers;
using C1.Win.SplitContainer.Design.Server.Glyphs;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Designers.Behaviors;
using Microsoft.DotNet.DesignTools.Services;
using Xunit;

public class SplitContainerDesignerTests
{
    static DesignerHost Create()
    {
        var host = new DesignerHost(typeof(C1SplitContainerDesigner).Assembly);
        ((Form)host.CreateComponent(typeof(Form))).ClientSize = new Size(400, 400);
        return host;
    }

    static C1SplitContainerDesigner Designer(DesignerHost host, C1SplitContainer split) => (C1SplitContainerDesigner)host.GetDesigner(split);

    [Fact]
    public void AddPanelVerbAddsSitedPanelNumberedAfterExistingOnes()
    {
        var host = Create();
        var split = host.Drop<C1SplitContainer>();
        var first = Assert.Single(split.Panels);
        Assert.Equal("Panel 1", first.Text);
        Assert.IsType<C1SplitterPanelDesigner>(host.GetDesigner(first));
        var panel = host.GetService<DesignerActionUIService>();
        panel.ShowUI(split);

        var verbs = Designer(host, split).Verbs.Cast<DesignerVerb>().ToList();
        Assert.Equal(new[] { "Add Panel", "Edit Panels" }, verbs.Select(v => v.Text));
        verbs[0].Invoke();

        Assert.False(panel.IsShown(split));
        Assert.Equal(new[] { "Panel 1", "Panel 2" }, split.Panels.Select(p => p.Text));
        Assert.Same(split, split.Panels[1].Parent);
        Assert.Same(host.Container, split.Panels[1].Site.Container);
        Assert.Equal(split.Panels, Designer(host, split).AssociatedComponents);
    }

    [Fact]
    public void SelectingOwnPanelRevokesStandardCommandsUntilSelectionLeavesIt()
    {
        var host = Create();
        var a = host.Drop<C1SplitContainer>();
        var b = host.Drop<C1SplitContainer>();
        var sent = ((NotificationService)host.GetService(typeof(INotificationService))).Sent;

        host.SetSelectedComponents(new[] { b.Panels[0] });
        host.SetSelectedComponents(new[] { host.RootComponent });

        Assert.Equal(new object[] { "SplitContainer/RevokeCommands", b, "SplitContainer/RestoreCommands", a, "SplitContainer/RestoreCommands", b },
            sent.SelectMany(n => new[] { n.Name, n.Component }));
    }

    [Fact]
    public void DockInParentIsUndoableAndOffersUndockAfterwards()
    {
        var host = Create();
        var split = host.Drop<C1SplitContainer>();
        var list = Designer(host, split).ActionLists.OfType<C1SplitContainerDesigner.SplitContainerActionList>().Single();
        string[] Methods() => list.GetSortedActionItems().OfType<DesignerActionMethodItem>().Select(i => i.MemberName).ToArray();
        Assert.Contains("DockInParent", Methods());

        list.GetSortedActionItems().OfType<DesignerActionMethodItem>().Single(i => i.MemberName == "DockInParent").Invoke();

        Assert.Equal(DockStyle.Fill, split.Dock);
        Assert.Equal("Dock in parent", host.UndoSteps.Last());
        Assert.Equal(new[] { "AddPanel", "EditPanels", "UndockInParent" }, Methods());
        host.Undo();
        Assert.Equal(DockStyle.None, split.Dock);
    }

    [Fact]
    public void PanelIsPlacedByContainerAndItsSmartTagSetsTextAsUndoableStep()
    {
        var host = Create();
        var split = host.Drop<C1SplitContainer>();
        var designer = (C1SplitterPanelDesigner)host.GetDesigner(split.Panels[0]);
        Assert.Equal(SelectionRules.None, designer.SelectionRules);
        Assert.True(designer.CanBeParentedTo(host.GetDesigner(split)));
        Assert.False(designer.CanBeParentedTo(host.GetDesigner(host.RootComponent)));

        var list = designer.ActionLists[0];
        TypeDescriptor.GetProperties(list)["Text"].SetValue(list, "Files");

        Assert.Equal("Files", split.Panels[0].Text);
        Assert.Equal("Set Text", host.UndoSteps.Last());
    }

    [Fact]
    public void GlyphDragsSplitterOnlyWhileContainerAloneIsSelected()
    {
        var host = Create();
        var form = (Form)host.RootComponent;
        var split = host.Drop<C1SplitContainer>();
        split.SetBounds(10, 10, 300, 200);
        var top = split.Panels[0];
        top.KeepRelativeSize = false;
        top.Height = 80;
        Designer(host, split).Verbs[0].Invoke();
        form.Show();
        try
        {
            var glyph = host.GetService<BehaviorService>().Adorners.SelectMany(a => a.Glyphs).OfType<SizingGlyph>().Single();
            host.SetSelectedComponents(new[] { top });
            Assert.Null(glyph.GetHitTest(new Point(160, 92)));
            host.SetSelectedComponents(new[] { split });
            Assert.Equal(Cursors.HSplit, glyph.GetHitTest(new Point(160, 92)));

            var behaviors = host.GetService<BehaviorService>();
            Cursor.Position = split.PointToScreen(new Point(150, 82));
            behaviors.OnMouseDown(MouseButtons.Left, new Point(160, 92));
            Cursor.Position = split.PointToScreen(new Point(150, 122));
            behaviors.OnMouseMove(MouseButtons.Left, new Point(160, 132));
            behaviors.OnMouseUp(MouseButtons.Left, new Point(160, 132));

            Assert.Equal(120, top.Height);
        }
        finally { form.Dispose(); }
    }
}
