/*
 * A focusable header row for one accordion section, with an expand toggle docked left, the caption
 * text filling the middle and a clear-filter button docked right. Clicking the toggle, or
 * releasing Space or Enter while the header has focus, flips Expanded, and ExpandedChanged is
 * raised only when the value really changes. The clear button only raises ClearClick. UpdateStyle
 * recognises the two buttons by their style names and picks their glyph images and colors from the
 * enclosing DataFilterView's theme. HeaderTextElement builds its tooltip from the owning
 * AccordionElement's filter, and a BeforeTooltipShow handler can change or cancel it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View;

internal class AccordionElementHeader : DockPanel
{
    readonly HeaderTextElement _headerText;
    readonly ButtonElement _expandButton;
    readonly ButtonElement _clearButton;
    /// <summary>
    /// Starts true, so a new header reports expanded, and assigning true to it raises no
    /// ExpandedChanged.
    /// </summary>
    bool _expanded = true;

    public AccordionElementHeader()
    {
        Focusable = true;
        Style = new Framework.Style();
        // UpdateStyle matches on this style name, and on "ClearButton" below; renaming one side
        // without the other leaves the button with only base styling.
        _expandButton = GetButton("ExpandButton");
        _expandButton.Click += (s, e) => Expanded = !Expanded;
        var btnPanel = GetPanel();
        btnPanel.Children.Add(_expandButton);
        AddChild(btnPanel, DockStyle.Left);
        // The caption sits in a one-column, one-row GridPanel between the two button panels.
        var panel = new GridPanel();
        panel.Columns.Add();
        panel.Rows.Add();
        _headerText = new HeaderTextElement();
        AddChild(panel, DockStyle.Fill);
        panel.Rows[0].Children.Add(_headerText);

        _clearButton = GetButton("ClearButton");
        _clearButton.Click += (s, e) => OnClearClick();
        btnPanel = GetPanel();
        btnPanel.Children.Add(_clearButton);
        AddChild(btnPanel, DockStyle.Right);
    }

    /// <summary>
    /// Walks up to the enclosing DataFilterView on every access, so the header must be attached
    /// under one before styles are resolved; otherwise the dereference throws.
    /// </summary>
    protected DataFilterTheme Theme => ((DataFilterView)GetParentOfType(typeof(DataFilterView)))!.Theme;

    public bool Expanded
    {
        get => _expanded;
        set
        {
            // The equality guard keeps ExpandedChanged from firing on assignments that change
            // nothing.
            if (value == _expanded) return;
            _expanded = value;
            OnExpandedChanged();
        }
    }

    public string HeaderText
    {
        get => _headerText.Text;
        set => _headerText.Text = value;
    }

    public void ApplyStyle(DataFilterTheme theme)
    {
        theme.FilterCaption.ApplyToStyle(Style);
        _expandButton.Style.ImageAlignment = ImageAlignment.MiddleCenter;
        // Copied after the theme has filled in the header style, so the caption wraps according to
        // the theme's FilterCaption setting.
        _headerText.Style.WordWrap = Style.WordWrap;
        SetDirty();
    }

    /// <summary>
    /// For the expand button the glyph family is chosen by Expanded first, then pressed wins over
    /// hot; for example, collapsed and hovered but not pressed gives CollapsedHot with the
    /// Collapsed.Hot colors. The clear button always uses the ClearFilter glyph and varies only its
    /// colors. Any other style name falls through to the base.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
    {
        if (ds.Name == "ExpandButton")
        {
            var style = Theme.FilterCaption.Glyph;
            var view = ((DataFilterView)GetParentOfType(typeof(DataFilterView)))!;

            if (Expanded)
            {
                if (targetElement.IsPressed)
                {
                    ds.BackImage = view.GetImage(Glyphs.ExpandedPressed, style.Expanded.Pressed.BackColor, style.Expanded.Pressed.BorderColor, style.Expanded.Pressed.ForeColor);
                    return true;
                }

                if (targetElement.IsHot)
                {
                    ds.BackImage = view.GetImage(Glyphs.ExpandedHot, style.Expanded.Hot.BackColor, style.Expanded.Hot.BorderColor, style.Expanded.Hot.ForeColor);
                    return true;
                }

                ds.BackImage = view.GetImage(Glyphs.Expanded, style.Expanded.BackColor, style.Expanded.BorderColor, style.Expanded.ForeColor);
                return true;
            }

            if (targetElement.IsPressed)
            {
                ds.BackImage = view.GetImage(Glyphs.CollapsedPressed, style.Collapsed.Pressed.BackColor, style.Collapsed.Pressed.BorderColor, style.Collapsed.Pressed.ForeColor);
                return true;
            }

            if (targetElement.IsHot)
            {
                ds.BackImage = view.GetImage(Glyphs.CollapsedHot, style.Collapsed.Hot.BackColor, style.Collapsed.Hot.BorderColor, style.Collapsed.Hot.ForeColor);
                return true;
            }

            ds.BackImage = view.GetImage(Glyphs.Collapsed, style.Collapsed.BackColor, style.Collapsed.BorderColor, style.Collapsed.ForeColor);
            return true;
        }
        else if (ds.Name == "ClearButton")
        {
            var style = Theme.FilterCaption.FilterClearGlyph;
            var view = ((DataFilterView)GetParentOfType(typeof(DataFilterView)))!;
            if (targetElement.IsPressed)
            {
                ds.BackImage = view.GetImage(Glyphs.ClearFilter, style.Pressed.BackColor, style.Pressed.BorderColor, style.Pressed.ForeColor);
                return true;
            }

            if (targetElement.IsHot)
            {
                ds.BackImage = view.GetImage(Glyphs.ClearFilter, style.Hot.BackColor, style.Hot.BorderColor, style.Hot.ForeColor);
                return true;
            }

            ds.BackImage = view.GetImage(Glyphs.ClearFilter, style.BackColor, style.BorderColor, style.ForeColor);
            return true;
        }
        return base.UpdateStyle(ds, targetElement);
    }

    public bool ShowClearFilterButton
    {
        get => _clearButton.Visible;
        set => _clearButton.Visible = value;
    }

    public event EventHandler? ExpandedChanged;
    protected void OnExpandedChanged() => ExpandedChanged?.Invoke(this, EventArgs.Empty);

    public event EventHandler? ClearClick;
    protected void OnClearClick() => ClearClick?.Invoke(this, EventArgs.Empty);

    public override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        // Focusing the header scrolls the host so the header is visible; HostControl must be set
        // by then.
        HostControl!.ScrollIntoView(this);
    }

    public override void OnKeyUp(KeyEventArgs e)
    {
        // Toggles on key-up only if no earlier handler marked the event handled, then marks it
        // handled before the base class sees it.
        if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
        {
            if (!e.Handled)
            {
                Expanded = !Expanded;
                e.Handled = true;
            }
        }

        base.OnKeyUp(e);
    }

    /// <summary>
    /// Both buttons are 18 by 18 logical pixels, scaled for the current DPI, with the glyph
    /// centered and scaled uniformly.
    /// </summary>
    ButtonElement GetButton(string styleName) => new()
    {
        Style = new Framework.Style(this)
        {
            Name = styleName,
            BackImageAlignment = ImageAlignment.MiddleCenter,
            BackImageScaling = ImageScaling.Uniform,
        },
        Size = HDPIService.ScaleSize(new Size(18, 18)),
    };

    /// <summary>
    /// Each button gets its own panel that centers it both ways within its docked slot.
    /// </summary>
    RowPanel GetPanel() => new()
    {
        Style = new Framework.Style
        {
            VerticalAlignment = Alignment.Center,
            HorizontalAlignment = Alignment.Center
        }
    };
}

internal class HeaderTextElement : TextElement, IToolTipElement
{
    public HeaderTextElement()
    {
        Style = new Framework.Style();
        // Hit testing is on, so pointer hits land on the caption text element itself.
        HitTestable = true;
    }

    /// <summary>
    /// Returns an empty string when the filter has no tooltip or a handler sets Cancel. Otherwise
    /// it raises BeforeTooltipShow with args seeded from the filter's ToolTip. It needs both an
    /// AccordionElement and a DataFilterView above it.
    /// </summary>
    public string? ToolTipText {
        get {
            var accordion = (AccordionElement)GetParentOfType(typeof(AccordionElement))!;
            if (!string.IsNullOrEmpty(accordion.Filter.ToolTip))
            {
                var view = (DataFilterView)GetParentOfType(typeof(DataFilterView))!;
                var args = new C1.DataFilter.BeforeTooltipShowEventArgs(accordion.Filter, accordion.Filter.ToolTip)
                {
                    ToolTip = accordion.Filter.ToolTip
                };
                view.RaiseBeforeTooltipShow(args);
                if (args.Cancel) return string.Empty;
                // The tooltip from the event args is returned, so changes a handler makes to
                // args.ToolTip are shown.
                return args.ToolTip;
            }
            return string.Empty;
        }
    }
}
