/*
 * Renders the month picker as a four-by-three CSS grid of abbreviated month names. It uses the
 * calendar's month slots that fall within columns 0 to 3 and rows 0 to 2. Each slot is a Slot
 * component styled from the calendar's month style, with highlighted or disabled styling layered
 * on. Clicking an enabled month moves the calendar to it and switches back to Month view.
 */
using System;
using System.Linq;
using C1.Blazor.Core;
using static C1.Blazor.Calendar.C1Calendar;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Calendar
{
    internal class CalendarMonthsPanel : CalendarPanel
    {
        /// <summary>
        /// These bounds give MaxColumn + 1 = 4 columns and MaxRow + 1 = 3 rows, room for 12 months;
        /// slots outside them are dropped.
        /// </summary>
        const int MaxColumn = 3;
        const int MaxRow = 2;
        
        const int MinRow = 0;
        const int MinColumn = 0;
        
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", $"c1-calendar-month-panel");
            builder.AddAttribute(3, "style", CreateBoundStyle());
            
            var slots = Calendar.GetMonthsSlots()
                .Where(i => i.Column <= MaxColumn)
                .Where(i => i.Column >= MinColumn)
                .Where(i => i.Row <= MaxRow)
                .Where(i => i.Row >= MinRow)
                .ToList();
            foreach (var slot in slots)
            {
                var (slotStyle, classStr) = CreateSlotStyle(slot);
                builder.OpenComponent<Slot>(4);
                if (!string.IsNullOrEmpty(classStr))
                {
                    builder.AddAttribute(5, "Class", classStr);
                }
                // Slots get no grid position, so months fill the grid in the order GetMonthsSlots
                // returns them.
                builder.AddAttribute(6, "Style", slotStyle);
                builder.AddAttribute(7, "Content", (RenderFragment)(treeBuilder =>
                {
                    treeBuilder.AddContent(0, ConvertToMonthString(slot.Month));
                }));
                // Disabled months get a default EventCallback, so clicking them does nothing.
                builder.AddAttribute(9, "OnClick",  slot.IsEnabled ? EventCallback.Factory.Create<MouseEventArgs>(this, e =>
                {
                    OnSlotClick(slot);
                }): default);
                builder.CloseComponent();
            }
            
            builder.CloseElement();
            base.BuildRenderTree(builder);
        }
        
        private string ConvertToMonthString(int month)
        {
            // The year and day are fixed, so only the month matters. The month must be 1 to 12 or
            // the DateTime constructor throws ArgumentOutOfRangeException.
            var date = new DateTime(2020, month, 1);
            // "MMM" gives the abbreviated month name in the current culture.
            var s = date.ToString("MMM");
            return s;
        }

        private C1Style CreateBoundStyle()
        {
            var style = new C1Style
            {
                Display =  C1StyleDisplay.Grid,
            };
            style["grid-template-columns"] = $"repeat({MaxColumn + 1}, {C1CalendarLayoutEx.ToRatioString(100, MaxColumn + 1)})";
            style["grid-template-rows"] = $"repeat({MaxRow + 1}, {C1CalendarLayoutEx.ToRatioString(100, MaxRow + 1)})";
            style["width"] = CalculatePanelWidth();
            style.Merge(Style);
            return style;
        }

        private (C1Style slotStyle, string classStr) CreateSlotStyle(CalendarMonthSlotInfo slotInfo)
        {
            string classStr = "";
            var style = new C1Style()
            {
                TextAlign = C1StyleTextAlign.Center
            };
            style.Merge(Calendar.ActualMonthStyle);
            // Highlighted is checked first, so a highlighted month that is also disabled gets the
            // selection style and class.
            if (slotInfo.IsHighlighted)
            {
                classStr = $"selected-slot";
                style.Merge(Calendar.ActualSelectionStyle);
            }
            else if (!slotInfo.IsEnabled)
            {
               classStr = "disabled-slot";
               style.Merge(Calendar.ActualDisabledMonthStyle);
            }
            
            return (style, classStr);
        }
        
        private void OnSlotClick(CalendarMonthSlotInfo slot)
        {
            // The month is set first, then the view switches back to Month.
            Calendar.GoToMonth(slot.Month);
            Calendar.ChangeViewMode(CalendarViewMode.Month);
        }

        public override void Refresh(bool keepSlotContent = false)
        {
            Invalidate();
        }
    }
}
