using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Accordion;
using C1.Win.Accordion.Design.Server;
using C1.Win.Accordion.Design.Server.Designers;
using C1.Win.Accordion.Design.Server.Glyphs;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Designers.Behaviors;
using Xunit;

public class AccordionDesignerTests
{
    [Fact]
    public void NewAccordionGetsOneExpandedSitedPage()
    {
        var host = Host.Create();
        var acc = host.Drop<C1Accordion>();
        Assert.IsType<C1AccordionDesigner>(host.GetDesigner(acc));
        var page = Assert.Single(acc.Pages);
        Assert.Equal("Page 1", page.HeaderText);
        Assert.True(page.IsExpanded);
        Assert.Same(host.Container, page.Site.Container);
        Assert.IsType<C1AccordionPageDesigner>(host.GetDesigner(page));
    }

    [Fact]
    public void EditPagesVerbAddsPageNumberedAfterExistingPages()
    {
        var ui = new Host.EditorUI(editor => editor.AddNew(editor.NewItemTypes[0]));
        var host = Host.Create(ui);
        var acc = host.Drop<C1Accordion>();
        var panel = (DesignerActionUIService)host.GetService(typeof(DesignerActionUIService));
        panel.ShowUI(acc);

        var verb = ((ComponentDesigner)host.GetDesigner(acc)).Verbs.Cast<DesignerVerb>().Single();
        Assert.Equal("Edit Pages", verb.Text);
        verb.Invoke();

        Assert.False(panel.IsShown(acc));
        Assert.Equal(new[] { "Page 1", "Page 2" }, acc.Pages.Select(p => p.HeaderText));
        Assert.NotNull(acc.Pages[1].Site);
    }

    [Fact]
    public void EditorListsPagesByHeaderTextOrFallsBack()
    {
        string[] texts = null;
        var host = Host.Create(new Host.EditorUI(editor => texts = editor.Items.Select(editor.GetItemText).ToArray()));
        var acc = host.Drop<C1Accordion>();
        acc.Pages[0].HeaderText = "";
        ((ComponentDesigner)host.GetDesigner(acc)).Verbs[0].Invoke();
        Assert.Equal(new[] { acc.Pages[0].Site.Name }, texts);
    }

    [Fact]
    public void PageSmartTagSetsPropertiesAsUndoableSteps()
    {
        var host = Host.Create();
        var page = host.Drop<C1Accordion>().Pages[0];
        var designer = (C1AccordionPageDesigner)host.GetDesigner(page);
        var list = designer.ActionLists[0];
        var items = list.GetSortedActionItems().Cast<DesignerActionPropertyItem>().Select(i => i.MemberName);
        Assert.Equal(new[] { "HeaderText", "ContentWidth", "ContentHeight" }, items);

        TypeDescriptor.GetProperties(list)["HeaderText"].SetValue(list, "Mail");
        TypeDescriptor.GetProperties(list)["ContentHeight"].SetValue(list, 120);
        Assert.Equal("Mail", page.HeaderText);
        Assert.Equal(120, page.ContentHeight);
        Assert.Equal(new[] { "Set HeaderText", "Set ContentHeight" }, host.UndoSteps.Skip(host.UndoSteps.Count - 2));

        host.Undo();
        host.Undo();
        Assert.Equal("Page 1", page.HeaderText);
    }

    [Fact]
    public void PageIsLaidOutByAccordionOnly()
    {
        var host = Host.Create();
        var acc = host.Drop<C1Accordion>();
        var designer = (C1AccordionPageDesigner)host.GetDesigner(acc.Pages[0]);
        Assert.Equal(SelectionRules.None, designer.SelectionRules);
        Assert.True(designer.CanBeParentedTo(host.GetDesigner(acc)));
        Assert.False(designer.CanBeParentedTo(host.GetDesigner(host.RootComponent)));
    }

    [Fact]
    public void ExpandingPageSelectsAccordionAndReportsIsExpanded()
    {
        var host = Host.Create();
        var acc = host.Drop<C1Accordion>();
        var page = (C1AccordionPage)host.CreateComponent(typeof(C1AccordionPage));
        acc.Pages.Add(page);
        host.SetSelectedComponents(new[] { page });
        string changed = null;
        host.ComponentChanged += (s, e) => changed = e.Member?.Name;

        page.IsExpanded = true;

        Assert.Equal(new object[] { acc }, host.GetSelectedComponents().Cast<object>());
        Assert.Equal("IsExpanded", changed);
    }

    [Fact]
    public void GlyphHandsHoverToElementUnderMouse()
    {
        var host = Host.Create();
        var acc = host.Drop<C1Accordion>();
        acc.SetBounds(10, 20, 200, 300);
        using (var bmp = new Bitmap(200, 300)) acc.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 300));
        var glyph = host.GetService<BehaviorService>().Adorners.SelectMany(a => a.Glyphs).OfType<SelectionGlyph>().Single();
        Assert.Equal(new Rectangle(8, 18, 204, acc.GetElement().Height + 4), glyph.Bounds);

        host.GetService<BehaviorService>().OnMouseMove(MouseButtons.None, new Point(40, 50));

        Assert.NotNull(glyph.HoveredElement);
        Assert.True(glyph.HoveredElement.IsHot);
        Assert.Same(glyph.HoveredElement, acc.HitTest(new Point(30, 30)));
    }

    [Fact]
    public void ThumbDragScrollsByContentToViewRatio()
    {
        var host = Host.Create();
        var acc = host.Drop<C1Accordion>();
        acc.SetBounds(0, 0, 200, 300);
        acc.Pages[0].ContentHeight = 900;
        using (var bmp = new Bitmap(200, 300)) acc.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 300));
        acc.ScrollPosition = new Point(0, -300);
        float ratio = 300f / acc.ScrollSize.Height;

        ((C1AccordionDesigner)host.GetDesigner(acc)).SetScrollPosition(new Point(0, 10));

        Assert.Equal(-300 + (int)(10 / ratio), acc.ScrollPosition.Y);
    }
}
