/*
 * Shows a document outline as a vertical stack of OutlineElement rows in the viewer pane, with
 * keyboard navigation and expand/collapse. Text layouts and indents are built lazily by the first
 * Layout pass that has elements, and _initialized records that; ClearTextLayouts resets the flag
 * so the next Layout rebuilds, while UpdateIndent only recomputes indents on rows already built.
 * OnIsInputKey claims the keys that OnKeyDown then acts on, and most of them move the selection
 * through SelectedIndex, skipping rows that are not Visible. A selection change scrolls the row
 * into the pane's outline viewer, clears the pane's hot element and repaints.
 */
using System;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

using C1.Win.DxToolkit;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;

namespace C1.Win.FlexViewer
{
    class OutlineStackPanel : DxStackPanel
    {
        /// <summary>
        /// Owning pane: supplies the outline font, indent settings, the outline viewer used for
        /// scrolling and the visibility flags the shortcut keys toggle.
        /// </summary>
        private SelbeVexPane _fvp;
        /// <summary>
        /// Set once Layout has given the current elements text layouts and indents; Dispose and
        /// ClearTextLayouts reset it.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Index into Elements of the highlighted row; -1 means no row is selected.
        /// </summary>
        private int _selectedIndex = -1;

        public OutlineStackPanel(SelbeVexPane fvp)
        {
            _fvp = fvp;
        }

        public override void Dispose()
        {
            _initialized = false;
            base.Dispose();
        }

        internal int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Clamps only from above: 12 with 10 elements becomes 9. Negative values pass
                // through, and with no elements any value becomes -1.
                value = Math.Min(value, this.Elements.Count - 1);
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    // Only a real row is scrolled into view; -1 just clears the highlight.
                    if (value >= 0) _fvp.OutlineViewer.ScrollIntoView(this.Elements[value], 0f, 15f, -1f, -1f);
                    // The keyboard selection replaces any hover highlight in the pane.
                    if (_fvp.HotElement != null) _fvp.HotElement.Hot = false;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Drops every row's text layout and marks the panel dirty so the next Layout recreates
        /// them. Does nothing if layouts were never built.
        /// </summary>
        internal void ClearTextLayouts()
        {
            if (_initialized)
            {
                _initialized = false;
                var elements = this.Elements;
                int count = elements.Count;
                for (int i = 0; i < count; i++)
                {
                    ((OutlineElement)elements[i]).ClearTextLayout();
                }
                this.SetDirty();
            }
        }

        /// <summary>
        /// Recomputes each row's indent from its Level without rebuilding text, and is skipped
        /// before the first Layout, which sets indents itself. Level 0 uses OutlineIndent_0 and
        /// level 1 uses OutlineIndent_1. Deeper levels add OutlineIndentStep per level past 1: with
        /// OutlineIndent_1 = 20 and a step of 16, level 3 gets 2 * 16 + 20 = 52.
        /// </summary>
        internal void UpdateIndent()
        {
            if (_initialized)
            {
                var elements = this.Elements;
                int count = elements.Count;
                for (int i = 0; i < count; i++)
                {
                    var e = (OutlineElement)elements[i];
                    switch (e.Level)
                    {
                        // continue skips the general formula below for levels 0 and 1.
                        case 0: e.SetIndent(_fvp.OutlineIndent_0); continue;
                        case 1: e.SetIndent(_fvp.OutlineIndent_1); continue;
                    }
                    // Same rule as in Layout; the two must stay in step.
                    e.SetIndent((e.Level - 1) * _fvp.OutlineIndentStep + _fvp.OutlineIndent_1);
                }
                this.SetDirty();
            }
        }

        // Input

        internal override bool Focusable
        {
            get { return true; }
        }

        internal override bool HitTestable
        {
            get { return true; }
        }

        internal override bool CanCapture
        {
            get { return true; }
        }

        /// <summary>
        /// Claims navigation and shortcut keys so the host passes them to OnKeyDown rather than
        /// using them itself, for example Tab for focus changes. Ctrl+T is claimed only when
        /// thumbnails can be shown, matching OnKeyDown.
        /// </summary>
        internal override void OnIsInputKey(DxKeyEventArgs e)
        {
            switch (e.CombinedKey)
            {
                case DxKeys.Tab:
                case DxKeys.Enter:
                case DxKeys.Escape:
                case DxKeys.PageUp:
                case DxKeys.PageDown:
                case DxKeys.End:
                case DxKeys.Home:
                case DxKeys.Left:
                case DxKeys.Up:
                case DxKeys.Right:
                case DxKeys.Down:
                case DxKeys.Shift | DxKeys.Left:
                case DxKeys.Shift | DxKeys.Right:
                    e.Handled = true;
                    break;
                case DxKeys.Control | DxKeys.E:
                    e.Handled = true;
                    break;
                case DxKeys.Control | DxKeys.T:
                    if (_fvp.CanShowThumbnails) e.Handled = true;
                    break;
            }
        }

        internal override void OnKeyDown(DxKeyEventArgs e)
        {
            switch (e.CombinedKey)
            {
                case DxKeys.Tab:
                    // Tab hands focus to the page panel.
                    _fvp.FocusPagePanel(false);
                    e.Handled = true;
                    break;

                case DxKeys.Escape:
                case DxKeys.Control | DxKeys.E:
                    // Escape and Ctrl+E both hide the outline pane.
                    _fvp.ShowOutlines = false;
                    e.Handled = true;
                    break;

                case DxKeys.Control | DxKeys.T:
                    if (_fvp.CanShowThumbnails)
                    {
                        // The key is consumed whenever thumbnails can be shown, but the toggle
                        // runs only for a paginated document that has pages.
                        if (_fvp.HasPages && _fvp.Paginated)
                            _fvp.ShowThumbnails = !_fvp.ShowThumbnails;
                        e.Handled = true;
                    }
                    break;

                case DxKeys.Enter:
                    if (SelectedIndex >= 0)
                    {
                        var e0 = (OutlineElement)this.Elements[SelectedIndex];
                        // Enter navigates only when the selected row is visible.
                        if (e0.Visible) e0.NavigateTo();
                    }
                    e.Handled = true;
                    break;

                case DxKeys.Left:
                case DxKeys.Right:
                    if (SelectedIndex >= 0)
                    {
                        var e0 = (OutlineElement)this.Elements[SelectedIndex];
                        // Left and Right both toggle the selected entry. Expand and Collapse
                        // receive the whole element list because an entry's children are separate
                        // rows in it.
                        if (e0.Expandable)
                        {
                            if (!e0.Expanded) e0.Expand(this.Elements);
                            else e0.Collapse(this.Elements);
                        }
                    }
                    e.Handled = true;
                    break;

                case DxKeys.Home:
                    this.SelectedIndex = 0;
                    e.Handled = true;
                    break;
                case DxKeys.End:
                    {
                        var elements = this.Elements;
                        int count = elements.Count;
                        int i = count - 1;
                        // Scans back from the last row for the last visible one. The loop stops at
                        // 0, so row 0 is chosen when no later row is visible; with no elements, i
                        // is -1 and the setter keeps -1.
                        for (; i > 0; i--) if (elements[i].Visible) break;
                        this.SelectedIndex = i;
                    }
                    e.Handled = true;
                    break;

                case DxKeys.Up:
                    // At the first row, or with no selection, Up selects row 0.
                    if (SelectedIndex <= 0) SelectedIndex = 0;
                    else
                    {
                        var elements = this.Elements;
                        int i = SelectedIndex - 1;
                        // Steps back to the nearest visible row, ending at 0 if none is found.
                        for (; i > 0; i--) if (elements[i].Visible) break;
                        SelectedIndex = i;
                    }
                    e.Handled = true;
                    break;
                case DxKeys.PageUp:
                    {
                        int i = SelectedIndex;
                        if (i <= 0) i = 0;
                        else
                        {
                            var elements = this.Elements;
                            // PageUp measures from the bottom of the current row and walks back to
                            // the first visible row whose top lies more than one viewer height
                            // above it. With height 300 and bottom 900, a row at top 650 (250
                            // away) is passed over and one at 590 (310 away) is chosen.
                            float base0 = elements[i].PixelBottom;
                            float height = _fvp.OutlineViewer.PixelHeight;
                            i--;
                            for (; i >= 0; i--)
                            {
                                var e0 = elements[i];
                                if (e0.Visible && (base0 - e0.PixelTop) > height) break;
                            }
                            // When no row is far enough back, the selection goes to row 0.
                            if (i < 0) i = 0;
                        }
                        SelectedIndex = i;
                    }
                    e.Handled = true;
                    break;

                case DxKeys.Down:
                    // With no selection, Down selects row 0.
                    if (SelectedIndex < 0) SelectedIndex = 0;
                    else
                    {
                        var elements = this.Elements;
                        int count = elements.Count;
                        int i = SelectedIndex + 1;
                        for (; i < count; i++) if (elements[i].Visible) break;
                        // When no visible row follows, the last visible row is chosen, so Down at
                        // the end leaves the selection there.
                        if (i >= count)
                        {
                            i = count - 1;
                            for (; i > 0; i--) if (elements[i].Visible) break;
                        }
                        if (i < 0) i = 0;
                        SelectedIndex = i;
                    }
                    e.Handled = true;
                    break;
                case DxKeys.PageDown:
                    if (SelectedIndex < 0) SelectedIndex = 0;
                    else
                    {
                        var elements = this.Elements;
                        int count = elements.Count;
                        int i = SelectedIndex;
                        // PageDown mirrors PageUp: it measures from the top of the current row,
                        // goes forward to the first visible row whose bottom is more than one
                        // viewer height below, and past the end falls back to the last visible
                        // row.
                        float base0 = elements[i].PixelTop;
                        float height = _fvp.OutlineViewer.PixelHeight;
                        i++;
                        for (; i < count; i++)
                        {
                            var e0 = elements[i];
                            if (e0.Visible && (e0.PixelBottom - base0) > height) break;
                        }
                        if (i >= count)
                        {
                            i = count - 1;
                            for (; i > 0; i--) if (elements[i].Visible) break;
                        }
                        if (i < 0) i = 0;
                        SelectedIndex = i;
                    }
                    e.Handled = true;
                    break;

                case DxKeys.Shift | DxKeys.Left:
                case DxKeys.Shift | DxKeys.Right:
                    if (SelectedIndex >= 0)
                    {
                        var e0 = (OutlineElement)this.Elements[SelectedIndex];
                        if (e0.Expandable)
                        {
                            // Shift+Left and Shift+Right use ExpandAll and CollapseAll in place of
                            // the single-level calls, also passing the whole list.
                            if (!e0.Expanded) e0.ExpandAll(this.Elements);
                            else e0.CollapseAll(this.Elements);
                        }
                    }
                    e.Handled = true;
                    break;
            }
        }

        internal override void OnPointerEvent(DxPointerEventArgs e)
        {
            // A press focuses the panel so that later keys reach OnKeyDown; base handling still
            // runs.
            if (e.EventType == DxPointerEventType.Pressed) Focus();
            base.OnPointerEvent(e);
        }

        // Layout

        internal override void Layout(ref float width, ref float height, float k)
        {
            var elements = this.Elements;
            int count = elements.Count;
            // Runs once per element set and only when rows exist, so an empty outline is tried
            // again on later passes.
            if (!_initialized && count > 0)
            {
                var font = _fvp.GetOutlineFont();
                string fontName = font.FontFamily.Name;
                // Converts points to DirectWrite's units of 96 per inch: 9 pt gives 12.
                float size = font.SizeInPoints * 96 / 72;
                var factory = ((IDxHostControl)_fvp).DWFactory;
                string localeName = CultureInfo.CurrentUICulture.Name;
                // The three formats share font, size and locale and differ only in weight: bold
                // for level 0, semibold for level 1, regular for deeper levels.
                var tf0 = factory.CreateTextFormat(fontName,
                    null,
                    FontWeight.Bold,
                    FontStyle.Normal,
                    FontStretch.Normal,
                    size,
                    localeName);
                var tf1 = factory.CreateTextFormat(fontName,
                    null,
                    FontWeight.SemiBold,
                    FontStyle.Normal,
                    FontStretch.Normal,
                    size,
                    localeName);
                var tf2 = factory.CreateTextFormat(fontName,
                    null,
                    FontWeight.Regular,
                    FontStyle.Normal,
                    FontStretch.Normal,
                    size,
                    localeName);

                for (int i = 0; i < count; i++)
                {
                    var e = (OutlineElement)elements[i];
                    TextFormat tf;
                    switch (e.Level)
                    {
                        case 0: tf = tf0; e.SetIndent(_fvp.OutlineIndent_0); break;
                        case 1: tf = tf1; e.SetIndent(_fvp.OutlineIndent_1); break;
                        default: tf = tf2; e.SetIndent((e.Level - 1) * _fvp.OutlineIndentStep + _fvp.OutlineIndent_1); break;
                    }
                    // The unbounded width and height mean the text is not wrapped or cut to a box
                    // when the layout is created.
                    e.SetTextLayout(TextLayout1.Create(factory, e.Text, tf, float.PositiveInfinity, float.PositiveInfinity));
                }
                // The formats are needed only to create the layouts and are released here.
                tf0.Dispose();
                tf1.Dispose();
                tf2.Dispose();

                _initialized = true;
            }
            // The base pass measures the rows with their new layouts.
            base.Layout(ref width, ref height, k);
        }
    }
}
