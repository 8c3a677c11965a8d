/*
 * Renders the day cells as a CSS grid sized from the largest Row and Column among Slots, with one
 * Slot component per day whose style and class come from that day's state. Clicking an enabled day
 * goes through OnSlotClick to the calendar's selection. When the day is adjacent, the display date
 * is moved first. Each rendered Slot is captured by date in _slotRenderMap, which RefreshSlot uses
 * to restyle one day without rebuilding the panel. The map is replaced whenever parameters are
 * set, so it tracks only the current Slots.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using C1.Blazor.Core;
using static C1.Blazor.Calendar.C1Calendar;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Calendar
{
    internal class CalendarDaysPanel : CalendarPanel
    {
        public PureCalendar PureCalendar { get; set; }
        [Parameter] public IList<CalendarDaySlotInfo> Slots { get; set; }
        
        private int _maxRow;
        private int _maxCol;
        
        protected override void OnParametersSet()
        {
            // Slots must be non-null and non-empty here, because LINQ Max throws on an empty
            // sequence.
            _maxRow = Slots.Max(i => i.Row);
            _maxCol = Slots.Max(i => i.Column);
            ResetRenderMap();
            base.OnParametersSet();
        }

        private void ResetRenderMap()
        {
            // A fresh map each time parameters arrive drops the Slot references captured for the
            // previous set of days.
            _slotRenderMap = new ConcurrentDictionary<DateTime, Slot>();
        }

        private IDictionary<DateTime, Slot> _slotRenderMap = new ConcurrentDictionary<DateTime, Slot>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", $"c1-calendar-day-panel");
            // The largest Row and Column become the grid's track counts; see CreateBoundStyle.
            builder.AddAttribute(3, "Style", CreateBoundStyle(_maxRow, _maxCol));
            foreach (var slot in Slots)
            {
                // skip adjacent day
                if (slot.IsAdjacent && !Calendar.ShowAdjacentDay)
                {
                    continue;
                }
                var (slotStyle, classStr) = SlotStyle(slot);
                builder.OpenComponent<Slot>(4);
                // A new Guid on every render means Blazor never matches this Slot to an instance
                // from the previous render. New Slot components are created each time and
                // re-captured below.
                builder.SetKey(Guid.NewGuid());
                if (!string.IsNullOrEmpty(classStr))
                {
                    builder.AddAttribute(5, "Class", classStr);
                }
                
                builder.AddAttribute(6, "Style", slotStyle);

                if (Calendar.DaySlotTemplate != null)
                {
                    builder.AddAttribute(7, "Content", (RenderFragment)(treeBuilder =>
                    {
                        treeBuilder.AddContent(0, Calendar.DaySlotTemplate.Invoke(slot));
                    }));
                }
                else
                {
                    builder.AddAttribute(7, "Content", (RenderFragment)(treeBuilder =>
                    {
                        treeBuilder.AddContent(0, slot.Date.Day.ToString());
                    }));
                }
                // When an ItemValidator exists and rejects the date, no OnClick is added at all.
                // When the date passes, disabled days still get a default EventCallback that does
                // nothing.
                if (Calendar.ItemValidator == null || Calendar.ItemValidator(slot.Date))
                {
                    builder.AddAttribute(9, "OnClick",  slot.IsEnabled ? EventCallback.Factory.Create<MouseEventArgs>(this, e =>
                    {
                        OnSlotClick(e, slot);
                    }) : default);
                }
                builder.AddComponentReferenceCapture(10, obj =>
                {
                    if (obj is Slot reference)
                    {
                        // The indexer overwrites, so if two slots share a date the one rendered
                        // later stays in the map.
                        _slotRenderMap[slot.Date] = reference;
                    }
                });
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void OnSlotClick(MouseEventArgs arg, CalendarDaySlotInfo slotInfo)
        {
            // An adjacent day first changes the calendar's displayed date, then the date is
            // selected like any other.
            if (slotInfo.IsAdjacent)
            {
                Calendar.SelectDisplayDate(slotInfo.Date);
            }
            Calendar.Select(slotInfo.Date, arg);
        }

        private (C1Style slotStyle, string classStr) SlotStyle(CalendarDaySlotInfo slotInfo)
        {
            var classList = new List<string>();
            var style = new C1Style
            {
                ["grid-column"] = slotInfo.Column.ToString(),
                ["grid-row"] = slotInfo.Row.ToString()
            };
            // The base state follows a fixed precedence: disabled beats adjacent, adjacent beats
            // today, and only a plain enabled day gets ActualDayStyle. For example, a disabled day
            // that is also today gets only "disabled-slot".
            if (!slotInfo.IsEnabled)
            {
                classList.Add("disabled-slot");
                style.Merge(Calendar.ActualDisabledStyle);
            }
            else if (slotInfo.IsAdjacent)
            {
                classList.Add("adjacent-slot");
                style.Merge(Calendar.ActualAdjacentStyle);
            }
            else if (slotInfo.IsToday)
            {
                classList.Add("today-slot");
                style.Merge(Calendar.ActualTodayStyle);
            }
            else
            {
                style.Merge(Calendar.ActualDayStyle);
            }

            // Selection is layered on top of the base state. The visited style applies only to
            // unselected slots, and only when PureCalendar is set.
            if (slotInfo.IsSelected)
            {
                classList.Add("selected-slot");
                style.Merge(CreateSelectedStyle(slotInfo));
                style.Merge(Calendar.ActualSelectionStyle);
            }
            else if(PureCalendar != null && PureCalendar.IsVisitedSlot(slotInfo))
            {
                style.Merge(CreateVisitedStyle());
            }
            var classStr = string.Join(" ", classList);
            return (style, classStr);
        }

        private C1Style CreateSelectedStyle(CalendarDaySlotInfo slotInfo)
        {
            // A selected today keeps the today colours instead of the grey selection background.
            if (slotInfo.IsToday)
            {
                return new C1Style()
                {
                    Color = Calendar.ActualTodayStyle.Color,
                    BackgroundColor = Calendar.ActualTodayStyle.BackgroundColor
                };
            }
            return new C1Style()
            {
                BorderRadius = Calendar.SelectedDates?.Count() > 1 ? 0 : 4,
                BackgroundColor = "#E0E0E0"
            };
        }

        private C1Style CreateVisitedStyle()
        {
            return new C1Style()
            {
                BackgroundColor = C1Color.LightGray,
                Color = C1Color.Black
            };
        }

        private C1Style CreateBoundStyle(int maxRow, int maxCol)
        {
            var style = new C1Style
            {
                Display = C1StyleDisplay.Grid,
            };
            // For example, if columns run 1 to 7, maxCol is 7 and the grid gets repeat(7, ...);
            // rows work the same way.
            style["grid-template-columns"] = $"repeat({maxCol}, {C1CalendarLayoutEx.ToRatioString(100, maxCol)})";
            style["grid-template-rows"] = $"repeat({maxRow}, {C1CalendarLayoutEx.ToRatioString(100, maxRow)})";
            style["width"] = CalculatePanelWidth();
            // The panel's own Style is merged after the grid settings and width.
            style.Merge(Style);
            return style;
        }

        public override void Refresh(bool keepSlotContent = false)
        {
            Invalidate();
        }

        /// <summary>
        /// Refresh for date
        /// </summary>
        /// <param name="slotDate"></param>
        public void RefreshSlot(DateTime slotDate)
        {
            if (_slotRenderMap.ContainsKey(slotDate))
            {
                // First throws if no slot has this date. Because the map is rebuilt with Slots in
                // OnParametersSet, a captured date normally has a matching slot.
                var slot = Slots.First(s => s.Date == slotDate);
                var (slotStyle, _) = SlotStyle(slot);
                var slotComp = _slotRenderMap[slotDate];
                // Only the captured Slot's Style is replaced and that single component
                // invalidated; the class string from SlotStyle is discarded here.
                slotComp.Style = slotStyle;
                slotComp.Invalidate();
            }
        }
    }
}
