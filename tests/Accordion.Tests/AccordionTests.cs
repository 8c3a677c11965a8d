using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Accordion;
using Xunit;

public class AccordionTests
{
    // Routes a left click through the control's own mouse handling.
    class ClickableAccordion : C1Accordion
    {
        public void Click(Point p)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            OnMouseDown(e);
            OnMouseUp(e);
        }
    }

    static ClickableAccordion Accordion(int pages)
    {
        var acc = Controls.Create(() => new ClickableAccordion());
        acc.Size = new Size(300, 400);
        for (int i = 0; i < pages; i++)
            acc.Pages.Add(new C1AccordionPage("Page " + i));
        acc.CreateControl();
        using (var bmp = new Bitmap(300, 400))
            acc.DrawToBitmap(bmp, new Rectangle(0, 0, 300, 400));
        return acc;
    }

    static bool[] Expanded(C1Accordion acc) => acc.Pages.Select(p => p.IsExpanded).ToArray();

    [Fact]
    public void ExpandsAndCollapsesPages()
    {
        var acc = Accordion(3);
        acc.ExpandAt(1);
        Assert.Equal(new[] { false, true, false }, Expanded(acc));

        // One page at a time: expanding another collapses the first.
        acc.ExpandAt(2);
        Assert.Equal(new[] { false, false, true }, Expanded(acc));

        acc.AllowExpandMany = true;
        acc.ExpandAll();
        Assert.Equal(new[] { true, true, true }, Expanded(acc));

        acc.AllowCollapseAll = true;
        acc.CollapseAll();
        Assert.Equal(new[] { false, false, false }, Expanded(acc));
    }

    [Fact]
    public void HeaderClickExpandsAndCollapsesThePage()
    {
        var acc = Accordion(2);
        acc.AllowCollapseAll = true;
        acc.CollapseAll();
        var second = acc.Pages[1];
        // Headers stack from the top; the lowest hit-testable point is in the second page's header.
        var p = Enumerable.Range(0, 400).Select(y => new Point(150, y)).Last(pt => acc.HitTest(pt) != null);

        acc.Click(p);
        Assert.True(second.IsExpanded);
        Assert.Same(second, acc.ActivePage);

        acc.Click(p);
        Assert.False(second.IsExpanded);
    }

    [Fact]
    public void CollapseAllWithNoPagesDoesNothing()
    {
        var acc = Accordion(0);
        acc.CollapseAll();
        Assert.Empty(acc.Pages);
    }
}
