/*
 * Lays out one or more month grids of day slots for a calendar and handles keyboard movement
 * between days. Each render pulls the slot list from the calendar and groups it by main row and
 * column. Each group becomes one month block with an optional title, a day-of-week strip and a
 * days panel, stacked vertically or side by side in a CSS grid. Reference captures store each days
 * panel in a map keyed by the group's key. DaySlotMovable shifts a visit date by a day or a week.
 * When the new date leaves the shown range it pages the calendar back or forward; otherwise it
 * asks this class to redraw only the two affected slots through that map. The date lookups read
 * the slot list from the latest render, so they need at least one render first.
 */
using System;

using Microsoft.AspNetCore.Components;
using C1.Blazor.Core;
using static C1.Blazor.Calendar.C1Calendar;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Calendar
{
    internal class PureCalendar: CalendarPanel
    {
        /// <summary>
        /// Replaced on every render from Calendar.GetDaySlots. The date lookups below search it in
        /// list order.
        /// </summary>
        private IList<CalendarDaySlotInfo> _daySlotInfos;

        /// <summary>
        /// One entry per month block. Its Key is the block's MainColumn when horizontal or MainRow
        /// when vertical.
        /// </summary>
        private IList<SlotGrouping> _slotGroupings;

        /// <summary>
        /// Keyboard-focused date. It stays null until the first move or after Reset, and
        /// ChangeVisitDate seeds it from the selected or display date.
        /// </summary>
        internal DateTime? VisitDate { get; set; }

        // The divider between this calendar and the next calendar period.
        private double CalendarInternalVerticalGap = 10;

        // The divider between this calendar and the next calendar period.
        private double CalendarInternalHorizontalGap = 15;

        /// <summary>
        /// Group key to days panel, filled by reference captures during render. RefreshMove indexes
        /// it with a slot's MainColumn or MainRow, matching how SlotGrouping.Key was chosen for the
        /// orientation.
        /// </summary>
        private readonly IDictionary<int, CalendarDaysPanel> _calendarDaysPanelCacheMap = new ConcurrentDictionary<int, CalendarDaysPanel>();

        internal DaySlotMovable SlotMovable { get; set; }

        protected override void OnInitialized()
        {
            // Created before the first render so key handling has a mover from the start.
            SlotMovable = new DaySlotMovable(this);
            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            _daySlotInfos = Calendar.GetDaySlots();
            // Slots are grouped by the row/column pair, but only one coordinate becomes the key.
            // For example, three horizontal months at columns 0, 1 and 2 give keys 0, 1 and 2.
            _slotGroupings = _daySlotInfos
                .GroupBy(s => new { s.MainRow, s.MainColumn })
                .Select(g => new SlotGrouping
                {
                    Key = Calendar.Orientation == CalendarOrientation.Horizontal ? g.Key.MainColumn : g.Key.MainRow,
                    DaySlotInfos = g.ToList(),
                }).ToList();

            // Only multi-month layouts get an outer wrapper. It scrolls along x when horizontal
            // and along y when vertical, while the other axis is hidden.
            if (Calendar.ActualMonthCount > 1)
            {
                builder.OpenElement(0, "div");
                // Name-only overload, so this adds a valueless boolean attribute.
                builder.AddAttribute(1, "multi-month-wrapper");

                if (Calendar?.Orientation == CalendarOrientation.Horizontal)
                {
                    builder.AddAttribute(2, "style", new C1Style
                    {
                        ["overflow-x"] = "auto",
                        ["overflow-y"] = "hidden",
                        Width = C1StyleLength.FitParent
                    });
                }
                else if (Calendar?.Orientation == CalendarOrientation.Vertical)
                {
                    builder.AddAttribute(3, "style", new C1Style
                    {
                        ["overflow-x"] = "hidden",
                        ["overflow-y"] = "auto",
                        Width = C1StyleLength.FitParent
                    });
                }

                builder.AddContent(4, RenderCalendars());
                builder.CloseElement();
            }
            else
            {
                builder.AddContent(5, RenderCalendars());
            }
        }

        private RenderFragment RenderCalendars()
        {
            return cb =>
            {
                cb.OpenElement(1, "div");

                C1Style wrapperStyle = new C1Style { Display = C1StyleDisplay.Grid };
                if (Calendar.Orientation == CalendarOrientation.Vertical)
                {
                    // The minimum height keeps each month from shrinking below its floor, letting
                    // the outer wrapper scroll instead.
                    double height = CalculateWrapperHeight();

                    wrapperStyle.Merge(new C1Style
                    {
                        ["grid-template-rows"] = $"repeat({_slotGroupings.Count}, {C1CalendarLayoutEx.ToRatioString(100, _slotGroupings.Count)})",
                        Width = C1StyleLength.FitParent,
                        Height = C1StyleLength.FitParent,
                        MinHeight = height
                    });
                }
                else if (Calendar.Orientation == CalendarOrientation.Horizontal)
                {
                    // The minimum width plays the same role for side-by-side months.
                    double width = CalculateWrapperWidth();

                    wrapperStyle.Merge(new C1Style
                    {
                        ["grid-template-columns"] = $"repeat({_slotGroupings.Count}, {C1CalendarLayoutEx.ToRatioString(100, _slotGroupings.Count)})",
                        Width = C1StyleLength.FitParent,
                        MinWidth = width,
                        Height = C1StyleLength.FitParent
                    });
                }

                cb.AddAttribute(2, "style", wrapperStyle);
                cb.AddAttribute(2, "class", "c1calendar-calendars-wrapper");

                // Builds the row tracks of each month block: a 35px title row (multi-month only),
                // the day-of-week row (its style height, or 35px), then auto for the days. With
                // one month and no day-of-week height, this yields "35px auto".
                string gridTemplateRows = "";
                if (Calendar?.ActualDayOfWeekStyle?.Height != null)
                {
                    var dayOfWeekHeight = Calendar?.ActualDayOfWeekStyle?.Height?.Value;
                    var dayOfWeekHeightUnit = Calendar?.ActualDayOfWeekStyle?.Height?.Unit.ToString();
                    gridTemplateRows = Calendar?.ActualMonthCount > 1 ? $"35px {dayOfWeekHeight}{dayOfWeekHeightUnit} auto" : $"{dayOfWeekHeight}{dayOfWeekHeightUnit} auto";
                }
                else
                {
                    gridTemplateRows = Calendar?.ActualMonthCount > 1 ? "35px 35px auto" : "35px auto";
                }

                // The first block gets no gap. Later blocks get 10px top padding when vertical or
                // 15px left padding when horizontal.
                var isFirst = true;
                foreach (var groupingSlot in _slotGroupings)
                {
                    cb.OpenElement(3, "div");
                    var itemStyle = new C1Style { Display = C1StyleDisplay.Grid, ["grid-template-rows"] = gridTemplateRows };
                    if (Calendar.Orientation == CalendarOrientation.Vertical)
                    {
                        if (!isFirst)
                        {
                            itemStyle["padding-top"] = C1CalendarLayoutEx.DoubleValueToPixel(CalendarInternalVerticalGap);
                        }
                        else
                        {
                            isFirst = false;
                        }
                    }
                    else
                    {
                        if (!isFirst)
                        {
                            itemStyle["padding-left"] = C1CalendarLayoutEx.DoubleValueToPixel(CalendarInternalHorizontalGap);
                        }
                        else
                        {
                            isFirst = false;
                        }
                    }
                    cb.AddAttribute(4, "style", itemStyle);

                    if (Calendar.ActualMonthCount > 1)
                    {
                        cb.OpenComponent<Slot>(5);
                        // The title takes the first slot whose IsAdjacent is false, so it names
                        // the group's own month rather than a leading slot.
                        cb.AddAttribute(7, "Content", (RenderFragment)(treeBuilder => treeBuilder.AddContent(0, HeaderMonth(groupingSlot.DaySlotInfos.First(s => !s.IsAdjacent).Date))));
                        cb.CloseComponent();
                    }

                    cb.OpenComponent<CalendarDaysOfWeekPanel>(8);

                    // Calendar is handed over through the captured instance rather than as a
                    // component parameter.
                    cb.AddComponentReferenceCapture(9, obj =>
                    {
                        if (obj is CalendarDaysOfWeekPanel dayOfWeek)
                        {
                            dayOfWeek.Calendar = Calendar;
                        }
                    });

                    cb.CloseComponent();

                    cb.OpenComponent<CalendarDaysPanel>(10);

                    // A fresh key on every render makes Blazor discard and recreate the panel. The
                    // capture below therefore runs again and the map always holds the live
                    // instance.
                    cb.SetKey(Guid.NewGuid());

                    cb.AddAttribute(12, "Slots", groupingSlot.DaySlotInfos);
                    cb.AddComponentReferenceCapture(13, obj =>
                    {
                        if (obj is CalendarDaysPanel daysPanel)
                        {
                            daysPanel.Calendar = Calendar;
                            daysPanel.PureCalendar = this;

                            // The foreach variable is scoped per iteration, so each capture writes
                            // under its own group's key.
                            _calendarDaysPanelCacheMap[groupingSlot.Key] = daysPanel;
                        }
                    });

                    cb.CloseComponent();
                    cb.CloseElement();
                }
                cb.CloseElement();

                string HeaderMonth(DateTime date)
                {
                    // Appends a four-digit year to the configured month format.
                    return date.ToString(Calendar.HeaderMonthFormat + " yyyy");
                }
            };
        }

        /// <summary>
        /// The per-month width is Style.Width divided by the month count, floored at 280. That is
        /// multiplied back by the count, then left and right padding are subtracted. For example,
        /// width 700 over 3 months gives 233.3, raised to 280, giving 840, minus 10+10 padding =
        /// 820. A missing width gives 280 per month.
        /// </summary>
        private double CalculateWrapperWidth()
        {
            double width = Calendar?.Style?.Width?.Value ?? 0;
            var monthCount = Calendar?.ActualMonthCount;
            double calculatedWidthPerCalendar = Math.Max(width / monthCount ?? 0, 280) * monthCount ?? 0;

            // Calculate the fixed width based on the Orientation.
            double paddingWidth = (Calendar?.Style?.Padding?.Left ?? 0) + (Calendar?.Style?.Padding?.Right ?? 0);

            return calculatedWidthPerCalendar - paddingWidth;
        }

        /// <summary>
        /// The per-month height is Style.Height divided by the month count, floored at 275. It is
        /// reduced by the header height (35 by default) when the header is shown, then by a border
        /// allowance, then multiplied by the count. For example, 600 over 2 months gives 300, minus
        /// 35 is 265, minus 2 for BorderWidth is 263, giving 526.
        /// </summary>
        private double CalculateWrapperHeight()
        {
            double height = Calendar?.Style?.Height?.Value ?? 0;
            var monthCount = Calendar?.ActualMonthCount;
            var calculatedHeightPerCalendar = Math.Max(height / monthCount ?? 0, 275);

            double headerHeight = Calendar?.ActualHeaderStyle?.Height?.Value ?? 35; 

            if (Calendar?.ShowHeader ?? false)
            {
                calculatedHeightPerCalendar -= headerHeight;
            }

            if (Calendar?.Style != null)
            {
                // Counts one unit per side that has a border set (two when BorderWidth is set),
                // regardless of the width value itself.
                double borderWidth = 0;

                if (Calendar?.Style?.BorderWidth != null)
                {
                    borderWidth++;
                    borderWidth++;
                }
                else
                {
                    if (Calendar.Style?.BorderRightWidth != null)
                    {
                        borderWidth++;
                    }

                    if (Calendar?.Style?.BorderLeftWidth != null)
                    {
                        borderWidth++;
                    }
                }

                calculatedHeightPerCalendar -= borderWidth;
            }

            // The null-coalescing applies to the whole product, so a null month count yields 0.
            return calculatedHeightPerCalendar * Calendar?.ActualMonthCount ?? 0;
        }

        /// <summary>
        /// Refreshes the calendar
        /// </summary>
        /// <param name="keepSlotContent"> false to re-render custom items. true to leave existing items.  </param>
        public override void Refresh(bool keepSlotContent = false)
        {
            // keepSlotContent is not consulted; every call re-renders the whole component.
            this.Invalidate();
        }

        /// <summary>
        /// Redraws only the slots for the previous and new visit dates through their cached panels.
        /// A null date, or one not in the current slot list, is skipped.
        /// </summary>
        internal void RefreshMove(DateTime? oldValue, DateTime? newValue)
        {
            if (Calendar.Orientation == CalendarOrientation.Horizontal)
            {
                if (oldValue != null && TryGetSlotInfo((DateTime)oldValue, out var oldSlotInfo))
                {
                    _calendarDaysPanelCacheMap[oldSlotInfo.MainColumn].RefreshSlot((DateTime)oldValue);
                }

                if (newValue != null && TryGetSlotInfo((DateTime)newValue, out var newSlotInfo))
                {
                    _calendarDaysPanelCacheMap[newSlotInfo.MainColumn].RefreshSlot((DateTime)newValue);
                }
            }
            if (Calendar.Orientation == CalendarOrientation.Vertical)
            {
                if (oldValue != null && TryGetSlotInfo((DateTime)oldValue, out var oldSlotInfo))
                {
                    _calendarDaysPanelCacheMap[oldSlotInfo.MainRow].RefreshSlot((DateTime)oldValue);
                }

                if (newValue != null && TryGetSlotInfo((DateTime)newValue, out var newSlotInfo))
                {
                    _calendarDaysPanelCacheMap[newSlotInfo.MainRow].RefreshSlot((DateTime)newValue);
                }
            }
        }

        internal bool IsVisitedSlot(CalendarDaySlotInfo slotInfo)
        {
            // A null VisitDate matches no slot.
            return slotInfo.Date == VisitDate;
        }

        internal bool IsDisabled(DateTime? dateTime)
        {
            // True only when a slot with this date exists and is disabled. Null dates, or dates
            // outside the shown slots, count as enabled.
            return _daySlotInfos.Any(d => d.Date == dateTime && d.IsEnabled == false);
        }

        internal DateTime FirstDate()
        {
            // Relies on GetDaySlots returning slots in date order. LINQ First throws on an empty
            // list.
            return _daySlotInfos.First().Date;
        }

        internal DateTime LastDate()
        {
            return _daySlotInfos.Last().Date;
        }

        private bool TryGetSlotInfo(DateTime date, out CalendarDaySlotInfo slotInfo)
        {
            // When several slots share a date, the first in list order wins.
            var findSlotInfo = _daySlotInfos.FirstOrDefault(i => i.Date == date);

            slotInfo = findSlotInfo;

            return findSlotInfo != null;
        }
    }

    /// <summary>
    /// One month block's slots plus the row or column key used for the panel cache.
    /// </summary>
    internal class SlotGrouping
    {
        public IList<CalendarDaySlotInfo> DaySlotInfos { get; set; }

        public int Key { get; set; }
    }

    /// <summary>
    /// Keyboard navigation for PureCalendar. Left/right move the visit date by one day and up/down
    /// by seven. Each move returns this same instance so calls can chain.
    /// </summary>
    internal class DaySlotMovable: SlotMove
    {
        private readonly PureCalendar _pureCalendar;

        public DaySlotMovable(PureCalendar purePureCalendar)
        {
            _pureCalendar = purePureCalendar;
        }

        public override SlotMove MoveLeft()
        {
            // A null change means the target date is disabled, so nothing moves. A null Item2
            // means there was no start date.
            var change = ChangeVisitDate(-1);

            if (change == null || change.Item2 == null)
            {
                return this;
            }

            var date = change.Item2;
            var first = _pureCalendar.FirstDate();
            // Leaving the shown range pages the calendar and waits for layout, so the new slots
            // exist. VisitDate already holds the target date for the next render.
            if (date < first)
            {
                _pureCalendar.Calendar.GoBack();
                _pureCalendar.Calendar.WaitForLayoutComplete();
            }
            else
            {
                _pureCalendar.RefreshMove(change.Item1, change.Item2);
            }

            return this;
        }

        public override SlotMove MoveRight()
        {
            var change = ChangeVisitDate(1);

            if (change == null || change.Item2 == null)
            {
                return this;
            }

            var date = change.Item2;
            var last = _pureCalendar.LastDate();
            if (date > last)
            {
                _pureCalendar.Calendar.GoForward();
                _pureCalendar.Calendar.WaitForLayoutComplete();
            }
            else
            {
                _pureCalendar.RefreshMove(change.Item1, change.Item2);
            }

            return this;
        }

        public override SlotMove MoveUp()
        {
            // A week back keeps the same weekday column.
            var change = ChangeVisitDate(-7);

            if (change == null || change.Item2 == null)
            {
                return this;
            }

            var date = change.Item2;
            var first = _pureCalendar.FirstDate();
            if (date < first)
            {
                _pureCalendar.Calendar.GoBack();
                _pureCalendar.Calendar.WaitForLayoutComplete();
            }
            else
            {
                _pureCalendar.RefreshMove(change.Item1, change.Item2);
            }

            return this;
        }

        public override SlotMove MoveDown()
        {
            var change = ChangeVisitDate(7);

            if (change == null || change.Item2 == null)
            {
                return this;
            }

            var date = change.Item2;
            var last = _pureCalendar.LastDate();
            if (date > last)
            {
                _pureCalendar.Calendar.GoForward();
                _pureCalendar.Calendar.WaitForLayoutComplete();
            }
            else
            {
                _pureCalendar.RefreshMove(change.Item1, change.Item2);
            }

            return this;
        }

        public override SlotMove Submit(KeyboardEventArgs e)
        {
            if (_pureCalendar.VisitDate.HasValue)
            {
                // Selects the focused date, forwarding the key event to the calendar.
                _pureCalendar.Calendar.Select((DateTime)_pureCalendar.VisitDate, e);
            }

            return this;
        }

        public override SlotMove Reset()
        {
            // Clears focus and forces a full re-render, since a partial slot refresh needs a date.
            _pureCalendar.VisitDate = null;
            _pureCalendar.Refresh(false);

            return this;
        }

        private Tuple<DateTime?, DateTime?> ChangeVisitDate(int unit)
        {
            var oldValue = _pureCalendar.VisitDate;

            // On first use the start point is taken from SelectedDate, else DisplayDate. This
            // seeded value stays even when the target turns out disabled.
            _pureCalendar.VisitDate = _pureCalendar.VisitDate ?? _pureCalendar.Calendar.SelectedDate ?? _pureCalendar.Calendar.DisplayDate;
            var newValue = _pureCalendar.VisitDate?.AddDays(unit);

            if (_pureCalendar.IsDisabled(newValue))
            {
                return null;
            }

            _pureCalendar.VisitDate = newValue;

            // Item1 is null on the first move, so RefreshMove then redraws only the new slot.
            return new Tuple<DateTime?, DateTime?>(oldValue, newValue);
        }
    }
}
