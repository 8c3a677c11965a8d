/*
 * The root view element, which stacks an optional header text above an AccordionPanel holding one
 * accordion per filter. A DataFilterPresenter, passed in through SetPresenter, supplies the theme
 * and glyph images; Theme and GetImage dereference it, so it must be set before filters are added
 * or glyphs drawn. Filters are inserted at a position, moved, removed and cleared through the
 * panel. The header-navigation helpers and GetFocusableElements build keyboard focus order and
 * skip hidden headers. Layout can widen the parent control in Grow mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.DataFilter;
using C1.DataFilter.Helpers;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using C1.Win.Themes;

namespace C1.Win.DataFilter.View;

internal class DataFilterView : ColumnPanel, IDataFilterView
{
    AutoWidthMode _autoWidthMode;
    TextElement _header;
    DataFilterPresenter _presenter;
    AccordionPanel _panel;
    /// <summary>
    /// Kept so that accordions added later get the same clear-button visibility as existing ones.
    /// </summary>
    bool _showClearFilterButton;

    public DataFilterView()
    {
        _header = new TextElement() { Style = new Framework.Style() };
        Children.Add(_header);
        _panel = new AccordionPanel();
        Children.Add(_panel);
        Style = new Framework.Style() { HorizontalAlignment = Alignment.Stretch };
    }

    public void SetAutoWidthMode(AutoWidthMode autoWidthMode)
    {
        _autoWidthMode = autoWidthMode;
        SetDirty();
    }

    public bool ShowHeader
    {
        get => _header.Visible;
        set => _header.Visible = value;
    }

    public void SetClearFilterButtonsVisible(bool visible)
    {
        _panel.SetClearFilterButtonsVisible(visible);
        _showClearFilterButton = visible;
    }

    public void SetPresenter(DataFilterPresenter presenter) => _presenter = presenter;

    public void AddFilter(Filter filter, int position)
    {
        var accordion = new AccordionElement(filter);
        // The concrete filter type picks the element; a filter of none of these types leaves
        // FilterElement unset.
        switch(filter)
        {
            case BoolFilter boolFilter:
                accordion.FilterElement = new BoolFilterElement(boolFilter);
                break;
            case RangeFilter rangeFilter:
                accordion.FilterElement = new RangeFilterElement(rangeFilter);
                break;
            case DateRangeFilter dateRangeFilter:
                accordion.FilterElement = new DateRangeFilterElement(dateRangeFilter);
                break;
            case ChecklistFilter cFilter:
                accordion.FilterElement = new CheckListFilterElement(cFilter);
                break;
            case CustomFilter customFilter:
                accordion.FilterElement = new CustomFilterElement(customFilter);
                break;
            case CalendarFilter calendarFilter:
                accordion.FilterElement = new CalendarFilterElement(calendarFilter);
                break;
        }
        // The expanded state, theme and clear-button visibility are set before the accordion is
        // inserted into the panel.
        accordion.UpdateExpandedState();
        accordion.ApplyStyle(Theme.GetThemeProvider(), true);
        accordion.Header.ShowClearFilterButton = _showClearFilterButton;
        _panel.Insert(accordion, position);
    }

    public void RemoveFilter(int index) => _panel.Remove(index);

    public void MoveFilter(int oldIndex, int newIndex)
    {
        // oldIndex must be a valid child index; newIndex follows the rules of
        // AccordionPanel.MoveTo.
        var item = (AccordionElement) _panel.Children[oldIndex];
        _panel.MoveTo(item, newIndex);
    }

    public void ResetFilters() => _panel.Clear();              

    public void SetHeaderText(string text) => _header.Text = text;

    public void ApplyStyle(BaseThemeProvider provider, bool themeApplied)
    {
        var theme = (DataFilterTheme)provider.CurrentTheme!;
        theme.Common.ApplyToStyle(Style);
        theme.Header.ApplyToStyle(_header.Style);
        _panel.ApplyStyle(provider, themeApplied);
        Invalidate();
    }

    public event EventHandler<C1.DataFilter.BeforeTooltipShowEventArgs>? BeforeTooltipShow;

    public DataFilterTheme Theme => _presenter.Theme;

    public int FiltersCount => _panel.Children.Count;

    public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor)
        => _presenter.GetImage(glyph, backColor, borderColor, innerColor);

    public void RaiseBeforeTooltipShow(C1.DataFilter.BeforeTooltipShowEventArgs e)
        => this.BeforeTooltipShow?.Invoke(this, e);

    /// <summary>
    /// Starting from the accordion that contains focusable, looks forward for the next accordion
    /// with a visible header. If none is found, it returns the current accordion's header. For
    /// example, with headers [A visible, B hidden, C visible], focus in A gives C, and focus in C
    /// gives C. If focusable is null or not inside an accordion, it returns the first visible
    /// header, or null.
    /// </summary>
    public Element? GetNextFilterHeader(Element? focusable)
    {
        if (focusable != null)
        {
            var ae = focusable.GetParentOfType(typeof(AccordionElement)) as AccordionElement;
            if (ae != null)
            {
                int idx = _panel.Children.IndexOf(ae);
                int i;
                for (i = idx + 1; i < _panel.Children.Count && !_panel.GetHeader(i).Visible; i++)
                {
                    //do nothing
                }
                if (i < _panel.Children.Count)
                    idx = i;
                return _panel.GetHeader(idx);
            }
        }
        return _panel.Children.Cast<AccordionElement>().FirstOrDefault(x => x.Header.Visible)?.Header;
    }

    public Element? GetPrevFilterHeader(Element? focusable)
    {
        if (focusable != null)
        {
            var ae = focusable.GetParentOfType(typeof(AccordionElement)) as AccordionElement;
            if (ae != null)
            {
                int idx = _panel.Children.IndexOf(ae);
                // Steps back only when focus is on the header itself; focus inside a filter body
                // goes to that accordion's own header. For example, a focused control in B's body
                // gives B's header, and B's header gives the nearest visible earlier header.
                if (focusable == ae.Header)
                { 
                    int i;
                    for (i = idx - 1; i >= 0 && !_panel.GetHeader(i).Visible; i--)
                    {
                        //do nothing
                    }
                    if (i >= 0)
                        idx = i;
                }
                return _panel.GetHeader(idx);
            }
        }
        return _panel.Children.Cast<AccordionElement>().LastOrDefault(x => x.Header.Visible)?.Header;
    }

    /// <summary>
    /// The order is each visible header followed by the focusable elements of its visible filter
    /// body, in panel order.
    /// </summary>
    public List<Element> GetFocusableElements()
    {
        var elements = new List<Element>();
        foreach (AccordionElement child in _panel.Children)
        {
            if (child.Header.Visible)
                elements.Add(child.Header);
            if (child.FilterElement is IFocusContainer container && child.FilterElement.Visible)
            {
                var childElements = container.GetFocusableElements();
                elements.AddRange(childElements);
            }
        }
        return elements;
    }

    public override void Layout(Graphics g)
    {
        // Lays out only when dirty.
        if (IsDirty)
        {
            var parent = HostControl?.Parent;
            // Grow mode applies only when the host has a parent that is not docked Fill.
            if (_autoWidthMode == AutoWidthMode.Grow && parent != null && parent.Dock != DockStyle.Fill)
            {
                base.Layout(g);
                // delta is the difference between the parent width and the host client width. The
                // view is then measured at its default width. The parent grows to fit, or the view
                // stretches to fill the parent. For example, parent 300 and client 280 give a
                // delta of 20; a natural width of 320 makes the parent 340, while a natural width
                // of 200 sets Width to 280. The parent is never shrunk.
                int delta = parent.Width - HostControl!.ClientRectangle.Width;
                Width = -1; //set width to default to calculate its width
                base.Layout(g);
                int newWidth = Width + delta;
                if (parent.Width < newWidth)
                {
                    parent.Width = newWidth;
                }
                else
                {
                    Width = parent.Width - delta;
                }
                base.Layout(g); //recalculate new widths of the children
            }
            else base.Layout(g);
        }
    }
}
