// Written for the build: the built-in icons the controls draw (no part holds the Blazor set). Each one
// renders an inline SVG path in a 16 by 16 box, styled by the given C1Style, filled with the text colour.
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Core
{
    public static partial class C1IconTemplate
    {
        public static RenderFragment<C1Style> ChevronDown { get; } = CreatePathIconTemplate("M3 6 L4.5 4.5 L8 8 L11.5 4.5 L13 6 L8 11 Z");
        public static RenderFragment<C1Style> ChevronUp { get; } = CreatePathIconTemplate("M3 10 L8 5 L13 10 L11.5 11.5 L8 8 L4.5 11.5 Z");
        public static RenderFragment<C1Style> ChevronLeft { get; } = CreatePathIconTemplate("M10 3 L11.5 4.5 L8 8 L11.5 11.5 L10 13 L5 8 Z");
        public static RenderFragment<C1Style> ChevronRight { get; } = CreatePathIconTemplate("M6 3 L11 8 L6 13 L4.5 11.5 L8 8 L4.5 4.5 Z");
        public static RenderFragment<C1Style> ThreeDotsHorizontal { get; } = CreatePathIconTemplate("M2 7 H4 V9 H2 Z M7 7 H9 V9 H7 Z M12 7 H14 V9 H12 Z");
        public static RenderFragment<C1Style> Close { get; } = CreatePathIconTemplate("M4.5 3.5 L8 7 L11.5 3.5 L12.5 4.5 L9 8 L12.5 11.5 L11.5 12.5 L8 9 L4.5 12.5 L3.5 11.5 L7 8 L3.5 4.5 Z");

        public static RenderFragment<C1Style> Star5 { get; } = CreatePathIconTemplate("M8 1 L9.8 6 L15 6 L10.8 9.2 L12.4 14.5 L8 11.3 L3.6 14.5 L5.2 9.2 L1 6 L6.2 6 Z");

        public static RenderFragment<C1Style> CreatePathIconTemplate(string data) => style => builder =>
        {
            builder.OpenElement(0, "svg");
            builder.AddAttribute(1, "class", "c1-icon");
            builder.AddAttribute(2, "viewBox", "0 0 16 16");
            builder.AddAttribute(3, "style", style?.ToString());
            builder.OpenElement(4, "path");
            builder.AddAttribute(5, "d", data);
            builder.AddAttribute(6, "fill", "currentColor");
            builder.CloseElement();
            builder.CloseElement();
        };
    }
}
