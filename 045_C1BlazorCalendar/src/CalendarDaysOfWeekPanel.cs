/*
 * Renders the row of weekday headers as a seven-column CSS grid. It takes the calendar's
 * day-of-week slots, keeps those in columns 0 to 6, and emits one Slot component for each. Each
 * Slot shows either the formatted weekday name or the calendar's DayOfWeekSlotTemplate. The panel
 * background follows the calendar's day-of-week style.
 */
using System;
using System.Linq;
using C1.Blazor.Core;
using static C1.Blazor.Calendar.C1Calendar;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Calendar
{
    internal class CalendarDaysOfWeekPanel : CalendarPanel
    {
        /// <summary>
        /// Columns MinColumn..MaxColumn bound both the slot filter and the grid, so the grid gets
        /// MaxColumn + 1 = 7 tracks.
        /// </summary>
        const int MaxColumn = 6;
        const int MinColumn = 0;
        
        
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", $"c1-calendar-week-day-panel");
            builder.AddAttribute(2, "style", CreateBoundStyle());
            
            // Slots get no grid position of their own, so they fill the seven tracks in the order
            // GetDayOfWeekSlots returns them.
            var slots = Calendar.GetDayOfWeekSlots().Where(i => i.Column >= MinColumn && i.Column <= MaxColumn).ToList();
            foreach (var slot in slots)
            {
                builder.OpenComponent<Slot>(3);
                var slotStyle = CreateDayOfWeekSlotStyle(slot);
                builder.AddAttribute(4, "Style", slotStyle);
                // With no template, the text comes from DayOfWeekEx.ToString using the calendar's
                // DayOfWeekFormat and DateTimeFormat.
                RenderFragment content = Calendar.DayOfWeekSlotTemplate == null ? 
                    (treeBuilder => { treeBuilder.AddContent(0, DayOfWeekEx.ToString(slot.DayOfWeek, Calendar.DayOfWeekFormat, Calendar.DateTimeFormat)); }) : 
                    Calendar.DayOfWeekSlotTemplate.Invoke(slot);
                builder.AddAttribute(7, "Content", content);
                builder.CloseComponent();
            }
            
            builder.CloseElement();
        }

        private C1Style CreateDayOfWeekSlotStyle(CalendarDayOfWeekSlotInfo slotInfo)
        {
            var style = new C1Style();
            style.Merge(Calendar.ActualDayOfWeekStyle);
            return style;
        }
        
        private C1Style CreateBoundStyle()
        {
            var style = new C1Style
            {
                Display = C1StyleDisplay.Grid,
            };
            style["grid-template-columns"] = $"repeat({MaxColumn + 1}, {C1CalendarLayoutEx.ToRatioString(100, MaxColumn + 1)})";
            style["width"] = CalculatePanelWidth();
            // The null-conditional chain leaves BackgroundColor null when Calendar or its
            // day-of-week style is missing.
            style.Merge(new C1Style()
            {
                BackgroundColor = Calendar?.ActualDayOfWeekStyle?.BackgroundColor
            });
            return style;
        }
        
        public override void Refresh(bool keepSlotContent = false)
        {
            Invalidate();
        }
    }
}
