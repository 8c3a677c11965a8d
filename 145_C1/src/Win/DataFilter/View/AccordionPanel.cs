/*
 * A vertical stack of AccordionElement children that the view inserts, moves, removes and restyles
 * by index. Loops and GetHeader cast every child to AccordionElement, so nothing else may be
 * added.
 */
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.DataFilter.View;

internal class AccordionPanel : ColumnPanel
{
    public AccordionPanel() => Style = new Framework.Style
    {
        HorizontalAlignment = Alignment.Stretch,
    };

    public int Count => Children.Count;

    public void ApplyStyle(BaseThemeProvider provider, bool themeApplied)
    {
        foreach (AccordionElement accordion in Children)
            accordion.ApplyStyle(provider, themeApplied);
    }

    public void Insert(AccordionElement element, int position) => Children.Insert(position, element);

    public void MoveTo(AccordionElement element, int index)
    {
        // An index at or past the end, or the element's current index, is ignored. The element is
        // removed before it is reinserted, so the index counts positions after removal; for
        // example, moving A to 2 in [A,B,C] gives [B,C,A].
        if (index >= Children.Count || index == Children.IndexOf(element)) return;
        Children.Remove(element);
        Children.Insert(index, element);
    }

    public void SetClearFilterButtonsVisible(bool visible)
    {
        foreach (AccordionElement element in Children)
            element.Header.ShowClearFilterButton = visible;
    }

    public void Remove(int index) => Children.RemoveAt(index);

    public void Clear() => Children.Clear();

    public AccordionElementHeader GetHeader(int elementIndex) => ((AccordionElement)Children[elementIndex]).Header;
}
