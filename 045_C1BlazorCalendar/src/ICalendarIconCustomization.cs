/*
 * Declares the template parameters through which a calendar component lets callers replace its
 * next, previous, today and view expand/collapse icons, each template rendered with a C1Style
 * argument.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Calendar
{
    internal interface ICalendarIconCustomization
    {
        [Parameter]
        RenderFragment<C1Style> NextIconTemplate { get; set; }

        [Parameter]
        RenderFragment<C1Style> PrevIconTemplate { get; set; }

        [Parameter]
        RenderFragment<C1Style> TodayIconTemplate { get; set; }

        [Parameter]
        RenderFragment<C1Style> ExpandViewIconTemplate { get; set; }

        [Parameter]
        RenderFragment<C1Style> CollapseViewIconTemplate { get; set; }
    }
}
