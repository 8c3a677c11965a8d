/*
 * Precomputes the dependency arrows of a Gantt chart as small drawable pieces filed per row. It
 * then hands one row's pieces to a container when that row is drawn, and maps a point back to the
 * dependency under it. Prepare must run first. It records the bar rectangle, bar colour and task
 * of every visible row. Then, for each predecessor of each drawable task, it finds the
 * predecessor's row and routes an orthogonal path between the two bars according to the link type.
 * Paths are cut at row boundaries. DrawRow and GetPredecessorAtPoint only read the lists Prepare
 * left in _links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Each stored piece takes x from the same axis as the bars' Margin.Left. Its y is local to the
    /// row whose list holds it: 0 at the row's top and the row height at its bottom. A path
    /// crossing several rows is therefore split into one piece per row it passes through.
    /// </summary>
    internal class LinkData
    {
        /// <summary>
        /// Indexed like _chart.Rows. An entry is null for a row that was hidden during the last
        /// Prepare, and an empty list for a visible row that carries no link pieces. Prepare
        /// replaces the whole array each time it runs.
        /// </summary>
        private List<LinkItem>[] _links;
        /// <summary>
        /// Source of rows, bar rectangles, row and header heights and the scroll position; set once
        /// at construction.
        /// </summary>
        private GanttChartView _chart;
        internal LinkData(GanttChartView chart)
        {
            _chart = chart;
        }
        /// <summary>
        /// The first pass gathers per-row bar data. The second pass walks every successor's
        /// predecessors and appends pieces to the rows they cross. The second pass reads the arrays
        /// the first fills and writes into the lists the first creates, so the passes must stay in
        /// this order. Cost grows with rows × predecessors × rows, because each predecessor is
        /// found by a linear scan over all rows.
        /// </summary>
        internal void Prepare()
        {
            var rows = _chart.Rows;
            var rowsCount = rows.Count;

            // Fresh arrays on every call, so pieces from an earlier Prepare never survive. Entries
            // for hidden rows stay null in every array.
            _links = new List<LinkItem>[rowsCount];
            Rectangle[] rects = new Rectangle[rowsCount];
            var tasks = new BaseTask[rowsCount];
            var colors = new Color[rowsCount];
            for (int i = 0; i < rowsCount; ++i)
            {
                // Hidden rows get no list at all. The routing code below treats a null list as a
                // row to skip and draws nothing there.
                if (rows[i].IsVisible)
                {
                    var task = Util.GetRowBaseTask(rows[i]);
                    // A visible row whose task is null, hidden or has no bar type still gets a
                    // list below, so links passing through it have somewhere to go. Only rows with
                    // a real bar get a rectangle and a colour.
                    if (task != null && !task.HideBar)
                    {
                        var type = task.IdentifyBarType();
                        if (type != BarType.None)
                        {
                            var style = task.GetStyle(type);
                            // The rectangle's Margin.Left and Width give the bar's horizontal
                            // extent, and its Height gives the bar height. Link x positions below
                            // are derived from these.
                            rects[i] = _chart.GetTaskRect(rows[i], task, type, style);
                            colors[i] = style.BarColor;
                        }
                    }
                    _links[i] = new List<LinkItem>();
                    // Stored even when null. tasks[i] is non-null only for visible rows, which
                    // also received a list just above.
                    tasks[i] = task;
                }
            }
            {
                // Shared by all link types. After each row-crossing loop, j must still hold the
                // index of the last row reached, which is why it is declared outside the loops.
                double x, y, x2;
                int j;
                for (int i = 0; i < rowsCount; ++i)
                {
                    var task = tasks[i];
                    // Repeats the first pass's test, so rects[i] and colors[i] are filled for
                    // every task reaching this point. Row i, the successor row, always has a list
                    // here because only visible rows have a task stored.
                    if (task != null && !task.HideBar && task.IdentifyBarType() != BarType.None)
                    {
                        var rect = rects[i];
                        // Half the row height, used as the row's vertical centre where the path
                        // meets the successor bar. For example, a 24-high row gives 12.
                        var height = _chart.Rows[i].Height.Value / 2;
                        PredecessorCollection pc = task.Predecessors;
                        // Predecessors are walked from last to first. This fixes the order in
                        // which their pieces are appended and later handed to Draw.
                        for (int j1 = pc.Count - 1; j1 >= 0; j1--)
                        {
                            var p = pc[j1];
                            // The scan doesn't stop at a match, so each row whose drawable task
                            // has the predecessor ID gets its own path.
                            for (int i0 = 0; i0 < rowsCount; ++i0)
                            {
                                var task0 = tasks[i0];
                                if (task0 != null && !task0.HideBar && task0.ID == p.PredecessorTaskID && task0.IdentifyBarType() != BarType.None)
                                {
                                    // draw line
                                    var rect0 = rects[i0];
                                    // get link start pos
                                    var height0 = _chart.Rows[i0].Height.Value / 2;
                                    // Every piece of a path uses the predecessor bar's colour,
                                    // including the pieces filed under the successor row.
                                    var PredLineColor = colors[i0];
                                    switch ((PredecessorType)p.PredecessorType)
                                    {
                                        // When the predecessor ends at or before the successor
                                        // starts, one vertical at x ends in an arrow on the
                                        // successor bar's bottom or top edge. Otherwise the path
                                        // doubles back along a row boundary and enters the
                                        // successor from the left.
                                        case PredecessorType.FinishToStart: // 2 lines in 2 diferent formats
                                            if (rect0.Margin.Left + rect0.Width <= rect.Margin.Left)
                                            {
                                                // The vertical sits 4 right of the predecessor's
                                                // end, but never left of the successor's start. An
                                                // end of 100 and a start of 150 give x = 150. An end
                                                // of 100 and a start of 102 give x = 104, so the
                                                // arrow lands 2 inside the bar.
                                                x = rect0.Margin.Left + rect0.Width + 4;
                                                if (x < rect.Margin.Left)
                                                {
                                                    x = rect.Margin.Left;
                                                }
                                                // Horizontal from the predecessor's right end along
                                                // its row centre, stopping 2 short of the corner.
                                                _links[i0].Add(new LinkLine(p, PredLineColor,
                                                    rect0.Margin.Left + rect0.Width, height0,
                                                    x - 2, height0));
                                                // i0 > i means the predecessor row lies below the
                                                // successor, so the path climbs. Rows between the
                                                // two are crossed from bottom to top.
                                                if (i0 > i)
                                                {
                                                    // Every corner is built the same way. The straight
                                                    // segments stop 2 short of the corner point, a
                                                    // LinkLineTurn spans that gap diagonally, and a
                                                    // LinkTurn sits at the gap's midpoint, here (x − 1,
                                                    // height0 − 1).
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                        x - 1, height0 - 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x - 2, height0,
                                                        x, height0 - 2));
                                                    // Climb to the top of the predecessor row; the next
                                                    // row up continues from its bottom.
                                                    y = 0;
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x, height0 - 2,
                                                        x, y));
                                                    
                                                    // Full-height verticals through each visible row
                                                    // strictly between the two, skipping hidden rows.
                                                    // The loop exits with j == i, so the code after it
                                                    // writes into the successor row.
                                                    for (j = i0 - 1; j > i; j--)
                                                    {
                                                        if (_links[j] != null)
                                                        {
                                                            _links[j].Add(new LinkLine(p, PredLineColor,
                                                              x, rows[j].Height.Value,
                                                              x, 0));
                                                        }
                                                    }
                                                    // check whether required line wasn't hidden
                                                    if (_links[j] != null)
                                                    {
                                                        // In the successor row, the vertical runs from the
                                                        // bottom up to (rowHeight + barHeight) / 2, and the
                                                        // arrow points up there. A 24-high row and a 12-high
                                                        // bar give 18, the lower edge of a 12-high bar
                                                        // centred in the row.
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x, rows[j].Height.Value,
                                                            x, (rows[i].Height.Value + rect.Height) / 2));
                                                        _links[j].Add(new LinkArrow(p, PredLineColor,
                                                            x, (rows[i].Height.Value + rect.Height) / 2,
                                                            LinkArrowDirection.Up));
                                                    }
                                                }
                                                else // (i0 < i)
                                                {
                                                    // Mirror of the climbing case. The predecessor is
                                                    // above, so the corner turns downward.
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                       x - 1, height0 + 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x - 2, height0,
                                                        x, height0 + 2));
                                                    // y is the bottom of the predecessor row; the next
                                                    // row's vertical picks up from 0.
                                                    y = rows[i0].Height.Value;
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x, height0 + 2,
                                                        x, y));
                                                    // Visible rows strictly between are crossed top to
                                                    // bottom at full height. On exit, j == i.
                                                    for (j = i0 + 1; j < i; j++)
                                                    {
                                                        if (_links[j] != null)
                                                        {
                                                            _links[j].Add(new LinkLine(p, PredLineColor,
                                                              x, 0,
                                                              x, rows[j].Height.Value));
                                                        }
                                                    }
                                                    // check whether required line wasn't hidden
                                                    if (_links[j] != null)
                                                    {
                                                        // The vertical stops 1 above (rowHeight − barHeight)
                                                        // / 2, and the down arrow sits at that value. A
                                                        // 24-high row and a 12-high bar give a line to 5 and
                                                        // an arrow at 6, the top edge of a centred bar.
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x, 0,
                                                            x, (rows[i].Height.Value - rect.Height) / 2 - 1));
                                                        _links[j].Add(new LinkArrow(p, PredLineColor,
                                                            x, (rows[i].Height.Value - rect.Height) / 2,
                                                            LinkArrowDirection.Down));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Overlap: the predecessor ends after the successor
                                                // starts, so no single vertical can reach the
                                                // successor's left end. A short stub first leaves
                                                // the predecessor to x, 4 past its end.
                                                x = rect0.Margin.Left + rect0.Width + 4;
                                                _links[i0].Add(new LinkLine(p, PredLineColor,
                                                    rect0.Margin.Left + rect0.Width, height0,
                                                    x - 2, height0));
                                                // x2 is the column left of the successor where the
                                                // path comes down before turning right into the bar.
                                                // It leaves 5 plus LinkArrowDepth for the arrow; a
                                                // successor starting at 120 gives x2 = 115 −
                                                // LinkArrowDepth.
                                                x2 = rect.Margin.Left - 5 - Preset.LinkArrowDepth;
                                                if (i0 > i)
                                                {
                                                    // Climbing variant: go up from the predecessor to
                                                    // the boundary above it, run left along that
                                                    // boundary to x2, then climb to the successor's
                                                    // centre.
                                                    y = 0;
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                       x - 1, height0 - 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x - 2, height0,
                                                        x, height0 - 2));
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x, height0 - 2,
                                                        x, y + 1));
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                        x - 1, y));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x, y + 1,
                                                        x - 2, y));
                                                    // Empty-bodied search for the nearest visible row
                                                    // above the predecessor, stopping at the successor
                                                    // row. j starts at i0 − 1, which is at least i, so
                                                    // every index tested is in range.
                                                    for (j = i0 - 1; _links[j] == null && j > i; j--)
                                                    {
                                                    }
                                                    // y becomes the bottom edge of row j. The horizontal
                                                    // run back from x − 2 to x2 + 2 is laid there.
                                                    y = rows[j].Height.Value;
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x - 2, y,
                                                            x2 + 2, y));
                                                        _links[j].Add(new LinkTurn(p, PredLineColor,
                                                            x2 + 1, y - 1));
                                                        _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                            x2 + 2, y,
                                                            x2, y));
                                                    }
                                                    // The vertical at x2 in row j starts 2 above the
                                                    // bottom, leaving room for the corner just added.
                                                    y -= 2;
                                                    // Walk up to the successor row. Each visible row
                                                    // gets a vertical from y to its top, and y is then
                                                    // reset to the next row's full height. Only the
                                                    // first row therefore starts short, and when j
                                                    // already equals i, the successor row's line starts
                                                    // at rowHeight − 2.
                                                    while (j > i)
                                                    {
                                                        if (_links[j] != null)
                                                        {
                                                            _links[j].Add(new LinkLine(p, PredLineColor,
                                                                x2, y,
                                                                x2, 0));
                                                        }
                                                        y = rows[--j].Height.Value;
                                                    }
                                                    // j is now the successor row, which always has a
                                                    // list. The vertical ends 2 below the centre and
                                                    // turns right. It then runs to 1 short of the bar,
                                                    // where a right-pointing arrow touches its left
                                                    // edge.
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                        x2, y,
                                                        x2, height + 2));
                                                    _links[j].Add(new LinkTurn(p, PredLineColor,
                                                        x2 + 1, height + 1));
                                                    _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                        x2, height + 2,
                                                        x2 + 2, height));
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                       x2 + 2, height,
                                                       rect.Margin.Left - 1, height));
                                                    _links[j].Add(new LinkArrow(p, PredLineColor,
                                                        rect.Margin.Left, height, LinkArrowDirection.Right));
                                                }
                                                else // (i0 < i)
                                                {
                                                    // Descending variant: down to the predecessor row's
                                                    // bottom, left along that bottom edge to x2, then
                                                    // down through the rows to the successor's centre.
                                                    y = rows[i0].Height.Value;
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                       x - 1, height0 + 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x - 2, height0,
                                                        x, height0 + 2));
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x, height0 + 2,
                                                        x, y - 2));
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                        x - 1, y - 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x, y - 2,
                                                        x - 2, y));
                                                    // Unlike the climbing case, the leftward run is
                                                    // filed in the predecessor row itself, at y equal to
                                                    // that row's height.
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x - 2, y,
                                                        x2 + 2, y));
                                                    // Finds the first visible row below the predecessor,
                                                    // stopping at the successor row. The corner into the
                                                    // x2 vertical is placed at that row's top.
                                                    for (j = i0 + 1; _links[j] == null && j < i; j++)
                                                    {
                                                    }
                                                    y = 0;
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkTurn(p, PredLineColor,
                                                            x2 + 1, y));
                                                        _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                            x2 + 2, y,
                                                            x2, y));
                                                    }
                                                    // The first row's vertical begins at 1, just below
                                                    // the corner. The loop's iterator resets y to 0 for
                                                    // each later row. When no rows lie between the two,
                                                    // the successor's line starts at 1.
                                                    y += 1;
                                                    for (; j < i; y = 0)
                                                    {
                                                        if (_links[j] != null)
                                                        {
                                                            _links[j].Add(new LinkLine(p, PredLineColor,
                                                                x2, y,
                                                                x2, rows[j].Height.Value));
                                                        }
                                                        j++;
                                                    }
                                                    // check whether required line wasn't hidden
                                                    if (_links[j] != null)
                                                    {
                                                        // In the successor row, the vertical stops 2 above
                                                        // the centre and turns right. It runs to the bar's
                                                        // left edge, where the arrow points right.
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x2, y,
                                                            x2, height - 2));
                                                        _links[j].Add(new LinkTurn(p, PredLineColor,
                                                            x2 + 1, height - 1));
                                                        _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                            x2, height - 2,
                                                            x2 + 2, height));
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x2 + 2, height,
                                                            rect.Margin.Left - 1, height));
                                                        _links[j].Add(new LinkArrow(p, PredLineColor,
                                                            rect.Margin.Left, height, LinkArrowDirection.Right));
                                                    }
                                                }
                                            }
                                            break;
                                        // Both ends are right ends, so the vertical goes right of
                                        // whichever end lies further right, keeping LinkArrowDepth
                                        // clear for the left-pointing arrow. A predecessor end of
                                        // 150 and a successor end of 200 give x = max(154, 204 +
                                        // LinkArrowDepth).
                                        case PredecessorType.FinishToFinish: // 2 lines in one format
                                            x = Math.Max(rect0.Margin.Left + rect0.Width + 4, rect.Margin.Left + rect.Width + Preset.LinkArrowDepth + 4);
                                            _links[i0].Add(new LinkLine(p, PredLineColor,
                                                   rect0.Margin.Left + rect0.Width, height0,
                                                   x - 2, height0));
                                            // Same up/down split as for finish-to-start. The
                                            // vertical crosses each visible row between at full
                                            // height, and j equals i after the loop.
                                            if (i0 > i)
                                            {
                                                _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                   x - 1, height0 - 1));
                                                _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                    x - 2, height0,
                                                    x, height0 - 2));
                                                y = 0;
                                                _links[i0].Add(new LinkLine(p, PredLineColor,
                                                    x, height0 - 2,
                                                    x, y));
                                                for (j = i0 - 1; j > i; j--)
                                                {
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x, rows[j].Height.Value,
                                                            x, 0));
                                                    }
                                                }
                                                // Entering the successor row from its bottom: stop 2
                                                // below the centre, turn left, run from x − 2 to the
                                                // bar's right end, and point the arrow left onto it.
                                                if (_links[j] != null)
                                                {
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                    x, rows[j].Height.Value,
                                                    x, height + 2));
                                                    _links[j].Add(new LinkTurn(p, PredLineColor,
                                                        x - 1, height + 1));
                                                    _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                        x, height + 2,
                                                        x - 2, height));
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                       x - 2, height,
                                                       rect.Margin.Left + rect.Width, height));
                                                    _links[j].Add(new LinkArrow(p, PredLineColor,
                                                        rect.Margin.Left + rect.Width, height, LinkArrowDirection.Left));
                                                }
                                            }
                                            else // (i0 <= i)
                                            {
                                                // Descending branch: the corner turns down and the
                                                // vertical reaches the predecessor row's bottom.
                                                _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                   x - 1, height0 + 1));
                                                _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                    x - 2, height0,
                                                    x, height0 + 2));
                                                y = rows[i0].Height.Value;
                                                _links[i0].Add(new LinkLine(p, PredLineColor,
                                                    x, height0 + 2,
                                                    x, y));
                                                for (j = i0 + 1; j < i; j++)
                                                {
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x, 0,
                                                            x, rows[j].Height.Value));
                                                    }
                                                }
                                                // Entering the successor row from its top: stop 2
                                                // above the centre, turn left, and end on the bar's
                                                // right end with a left arrow.
                                                if (_links[j] != null)
                                                {
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                    x, 0,
                                                    x, height - 2));
                                                    _links[j].Add(new LinkTurn(p, PredLineColor,
                                                        x - 1, height - 1));
                                                    _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                        x, height - 2,
                                                        x - 2, height));
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                       x - 2, height,
                                                       rect.Margin.Left + rect.Width, height));
                                                    _links[j].Add(new LinkArrow(p, PredLineColor,
                                                        rect.Margin.Left + rect.Width, height, LinkArrowDirection.Left));
                                                }
                                            }
                                            break;
                                        // Both ends are left ends, so the vertical sits left of
                                        // both bars, and the successor is entered from the left
                                        // with a right-pointing arrow.
                                        case PredecessorType.StartToStart: // 2 lines in one format
                                            // x takes the smaller of 5 left of the predecessor's
                                            // start and LinkArrowDepth + 5 left of the successor's
                                            // start. Starts of 100 and 80 give min(95, 75 −
                                            // LinkArrowDepth).
                                            x = Math.Min(rect0.Margin.Left - 5, rect.Margin.Left - Preset.LinkArrowDepth - 5);
                                            // The stub runs leftwards from 1 left of the
                                            // predecessor bar to x + 2. The corner offsets are
                                            // therefore mirrored, using + where the right-side
                                            // routes use −.
                                            _links[i0].Add(new LinkLine(p, PredLineColor,
                                                rect0.Margin.Left - 1, height0,
                                                x + 2, height0));
                                            // Climb through the rows in between as in the other
                                            // types; j ends equal to i.
                                            if (i0 > i)
                                            {
                                                _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                    x + 1, height0 - 1));
                                                _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                    x + 2, height0,
                                                    x, height0 - 2));
                                                y = 0;
                                                _links[i0].Add(new LinkLine(p, PredLineColor,
                                                    x, height0 - 2,
                                                    x, y));
                                                for (j = i0 - 1; j > i; j--)
                                                {
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x, rows[j].Height.Value,
                                                            x, 0));
                                                    }
                                                }
                                                // In the successor row, the vertical stops 2 below
                                                // its centre and turns right towards the bar's
                                                // start.
                                                if (_links[j] != null)
                                                {
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                    x, rows[j].Height.Value,
                                                    x, height + 2));
                                                    _links[j].Add(new LinkTurn(p, PredLineColor,
                                                        x + 1, height + 1));
                                                    _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                        x, height + 2,
                                                        x + 2, height));
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                       x + 2, height,
                                                       rect.Margin.Left - 1, height));
                                                    _links[j].Add(new LinkArrow(p, PredLineColor,
                                                        rect.Margin.Left, height, LinkArrowDirection.Right));
                                                }
                                            }
                                            else
                                            {
                                                // Descending mirror of the branch above, turning
                                                // down from the predecessor's centre.
                                                _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                   x + 1, height0 + 1));
                                                _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                    x + 2, height0,
                                                    x, height0 + 2));
                                                y = rows[i0].Height.Value;
                                                _links[i0].Add(new LinkLine(p, PredLineColor,
                                                    x, height0 + 2,
                                                    x, y));
                                                for (j = i0 + 1; j < i; j++)
                                                {
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x, 0,
                                                            x, rows[j].Height.Value));
                                                    }
                                                }
                                                // The vertical stops 2 above the successor's centre.
                                                // The path then runs right to 1 short of the bar,
                                                // and the arrow touches the bar's start.
                                                if (_links[j] != null)
                                                {
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                    x, 0,
                                                    x, height - 2));
                                                    _links[j].Add(new LinkTurn(p, PredLineColor,
                                                        x + 1, height - 1));
                                                    _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                        x, height - 2,
                                                        x + 2, height));
                                                    _links[j].Add(new LinkLine(p, PredLineColor,
                                                       x + 2, height,
                                                       rect.Margin.Left - 1, height));
                                                    _links[j].Add(new LinkArrow(p, PredLineColor,
                                                        rect.Margin.Left, height, LinkArrowDirection.Right));
                                                }
                                            }
                                            break;
                                        // The path leaves the predecessor's start going left and
                                        // must reach the successor's end from the right. Two
                                        // columns are computed, and the route depends on whether
                                        // x2 lies at or left of x.
                                        case PredecessorType.StartToFinish: // 2 lines in 2 diferent formats
                                            // x2 is LinkArrowDepth + 4 right of the successor's
                                            // end, and x is 5 left of the predecessor's start. A
                                            // successor end of 60 and a predecessor start of 100
                                            // give x2 = 64 + LinkArrowDepth and x = 95.
                                            x2 = rect.Margin.Left + rect.Width + Preset.LinkArrowDepth + 4; // predecessorOut
                                            x = rect0.Margin.Left - 5; // predecessorIn
                                            // When x2 is at or left of x, one vertical at x2
                                            // serves both ends. The stub runs left from the
                                            // predecessor to x2, and the last segment runs left
                                            // again into the successor's end.
                                            if (x2 <= x)
                                            {
                                                _links[i0].Add(new LinkLine(p, PredLineColor,
                                                    rect0.Margin.Left - 1, height0,
                                                    x2 + 2, height0));
                                                // Climbing case: rows in between get full-height
                                                // verticals at x2, and j ends equal to i.
                                                if (i0 > i)
                                                {
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                        x2 + 1, height0 - 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x2 + 2, height0,
                                                        x2, height0 - 2));
                                                    y = 0;
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x2, height0 - 2,
                                                        x2, y));
                                                    for (j = i0 - 1; j > i; j--)
                                                    {
                                                        if (_links[j] != null)
                                                        {
                                                            _links[j].Add(new LinkLine(p, PredLineColor,
                                                                x2, rows[j].Height.Value,
                                                                x2, 0));
                                                        }
                                                    }
                                                    // Into the successor row from below: stop 2 under
                                                    // the centre, turn left at x2, run to the bar's
                                                    // right end, and point left.
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                        x2, rows[j].Height.Value,
                                                        x2, height + 2));
                                                        _links[j].Add(new LinkTurn(p, PredLineColor,
                                                            x2 - 1, height + 1));
                                                        _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                            x2, height + 2,
                                                            x2 - 2, height));
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                           x2 - 2, height,
                                                           rect.Margin.Left + rect.Width, height));
                                                        _links[j].Add(new LinkArrow(p, PredLineColor,
                                                            rect.Margin.Left + rect.Width, height, LinkArrowDirection.Left));
                                                    }
                                                }
                                                else // (i0 < i)
                                                {
                                                    // Descending case using the same x2 column, turning
                                                    // down from the predecessor's centre.
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                        x2 + 1, height0 + 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x2 + 2, height0,
                                                        x2, height0 + 2));
                                                    y = rows[i0].Height.Value;
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x2, height0 + 2,
                                                        x2, y));
                                                    for (j = i0 + 1; j < i; j++)
                                                    {
                                                        if (_links[j] != null)
                                                        {
                                                            _links[j].Add(new LinkLine(p, PredLineColor,
                                                                x2, 0,
                                                                x2, rows[j].Height.Value));
                                                        }
                                                    }
                                                    // From above: stop 2 over the successor's centre,
                                                    // turn left, and end with a left arrow on the bar's
                                                    // right end.
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                        x2, 0,
                                                        x2, height - 2));
                                                        _links[j].Add(new LinkTurn(p, PredLineColor,
                                                            x2 - 1, height - 1));
                                                        _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                            x2, height - 2,
                                                            x2 - 2, height));
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                           x2 - 2, height,
                                                           rect.Margin.Left + rect.Width, height));
                                                        _links[j].Add(new LinkArrow(p, PredLineColor,
                                                            rect.Margin.Left + rect.Width, height, LinkArrowDirection.Left));
                                                    }
                                                }
                                            }
                                            else  // (x2 > x)
                                            {
                                                // x2 lies right of x. The path leaves left to x,
                                                // crosses to the row boundary, runs right along it
                                                // to x2, and then reaches the successor's end from
                                                // x2.
                                                _links[i0].Add(new LinkLine(p, PredLineColor,
                                                    rect0.Margin.Left - 1, height0,
                                                    x + 2, height0));
                                                if (i0 > i)
                                                {
                                                    y = 0;
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                        x + 1, height0 - 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x + 2, height0,
                                                        x, height0 - 2));
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x, height0 - 2,
                                                        x, y + 1));
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                        x + 1, y));
                                                    // Nearest visible row above the predecessor, or the
                                                    // successor row. The rightward run from x + 2 to x2
                                                    // − 2 is laid on this row's bottom edge.
                                                    for (j = i0 - 1; _links[j] == null && j > i; j--)
                                                    {
                                                    }
                                                    y = rows[j].Height.Value;
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x + 2, y,
                                                            x2 - 2, y));
                                                        _links[j].Add(new LinkTurn(p, PredLineColor,
                                                            x2 - 1, y - 1));
                                                        _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                            x2 - 2, y,
                                                            x2, y));
                                                    }
                                                    // As in the finish-to-start overlap, the first
                                                    // vertical at x2 starts 2 above the bottom, and each
                                                    // later row starts at its full height.
                                                    y -= 2;
                                                    while (j > i)
                                                    {
                                                        if (_links[j] != null)
                                                        {
                                                            _links[j].Add(new LinkLine(p, PredLineColor,
                                                                x2, y,
                                                                x2, 0));
                                                        }
                                                        y = rows[--j].Height.Value;
                                                    }
                                                    // j is the successor row. The vertical rises to 2
                                                    // below its centre, turns left, and ends on the
                                                    // bar's right end with a left arrow.
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x2, y,
                                                            x2, height + 2));
                                                        _links[j].Add(new LinkTurn(p, PredLineColor,
                                                            x2 - 1, height + 1));
                                                        _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                            x2, height + 2,
                                                            x2 - 2, height));
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                           x2 - 2, height,
                                                           rect.Margin.Left + rect.Width, height));
                                                        _links[j].Add(new LinkArrow(p, PredLineColor,
                                                            rect.Margin.Left + rect.Width, height, LinkArrowDirection.Left));
                                                    }
                                                }
                                                else // (i0 <= i)
                                                {
                                                    // Descending variant: down to the predecessor row's
                                                    // bottom, then right along that bottom edge from x +
                                                    // 2 to x2 − 2.
                                                    y = rows[i0].Height.Value;
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                        x + 1, height0 + 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x + 2, height0,
                                                        x, height0 + 2));
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x, height0 + 2,
                                                        x, y - 2));
                                                    _links[i0].Add(new LinkTurn(p, PredLineColor,
                                                        x + 1, y - 1));
                                                    _links[i0].Add(new LinkLineTurn(p, PredLineColor,
                                                        x, y - 2,
                                                        x + 2, y));
                                                    _links[i0].Add(new LinkLine(p, PredLineColor,
                                                        x + 2, y,
                                                        x2 - 2, y));
                                                    // First visible row after the predecessor, or the
                                                    // successor row; its top receives the corner into
                                                    // the x2 vertical.
                                                    for (j = i0 + 1; _links[j] == null && j < i; j++)
                                                    {
                                                    }
                                                    y = 0;
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkTurn(p, PredLineColor,
                                                            x2 - 1, y));
                                                        _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                            x2 - 2, y,
                                                            x2, y));
                                                    }
                                                    // That vertical starts at 1 in the first row and at
                                                    // 0 in every later row, because the loop iterator
                                                    // resets y.
                                                    y += 1;
                                                    for (; j < i; y = 0)
                                                    {
                                                        if (_links[j] != null)
                                                        {
                                                            _links[j].Add(new LinkLine(p, PredLineColor,
                                                                x2, y,
                                                                x2, rows[j].Height.Value));
                                                        }
                                                        j++;
                                                    }
                                                    // Successor row: stop 2 above the centre, turn left,
                                                    // and finish with the left arrow on the bar's right
                                                    // end.
                                                    if (_links[j] != null)
                                                    {
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                            x2, y,
                                                            x2, height - 2));
                                                        _links[j].Add(new LinkTurn(p, PredLineColor,
                                                            x2 - 1, height - 1));
                                                        _links[j].Add(new LinkLineTurn(p, PredLineColor,
                                                            x2, height - 2,
                                                            x2 - 2, height));
                                                        _links[j].Add(new LinkLine(p, PredLineColor,
                                                           x2 - 2, height,
                                                           rect.Margin.Left + rect.Width, height));
                                                        _links[j].Add(new LinkArrow(p, PredLineColor,
                                                            rect.Margin.Left + rect.Width, height, LinkArrowDirection.Left));
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hands each stored piece of one row, except LinkLineTurn pieces, to its own Draw along
        /// with the chart's current scroll position. Prepare must have run first so that _links
        /// exists.
        /// </summary>
        internal void DrawRow(int rowIndex, System.Windows.Controls.Grid container)
        {
            // Indices past the array, such as rows beyond those counted in the last Prepare, draw
            // nothing.
            if (_links.Length <= rowIndex)
                return;
            // A null entry means the row was hidden when Prepare ran.
            if(_links[rowIndex] != null)
            {
                // Copied once, so every piece of the row is drawn against the same scroll offset.
                Point scrollPos = new Point(_chart.ScrollPosition.X, _chart.ScrollPosition.Y);
                foreach (LinkItem item in _links[rowIndex])
                {
                    // Diagonal corner pieces are kept in the list but not drawn here; the LinkTurn
                    // at each corner is still drawn.
                    if (!(item is LinkLineTurn))
                    {
                        item.Draw(scrollPos, container);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the predecessor of the first line piece in the row's list whose bounding box,
        /// widened by 3 on every side, strictly contains the point. Returns null when no piece
        /// matches or the row has no list.
        /// </summary>
        internal Predecessor GetPredecessorAtPoint(int row, double x, double y, Point scrollPos)
        {
            // Null before the first Prepare, or for a row that was hidden when Prepare ran.
            if (_links == null || _links[row] == null)
                return null;
            // y is moved up by the actual height of the first column-header row before it is
            // compared with the row-local coordinates; x is used as given.
            double newY = y - _chart.ColumnHeaders.Rows[0].ActualHeight;
            foreach (LinkItem item in _links[row])
            {
                var line = item as LinkLine;
                if (line != null)
                {
                    // The box spans the line's extent plus 3 on each side. A line from (150, 12)
                    // to (154, 12) gives x in (147, 157) and y in (9, 15), both bounds exclusive.
                    double x0 = line.X < line.X2 ? line.X - 3 : line.X2 - 3;
                    double x1 = x0 + Math.Abs(line.X2 - line.X) + 6;
                    double y0 = line.Y < line.Y2 ? line.Y - 3 : line.Y2 - 3;
                    double y1 = y0 + Math.Abs(line.Y2 - line.Y) + 6;
                    // Pieces are tested in list order, so when boxes overlap, the earliest
                    // appended piece wins.
                    if (x > x0 && x < x1 && newY > y0 && newY < y1)
                        return line.Predecessor;
                }
            }
            return null;
        }
    }
}
