// Written for the build: the icons the grid (216) draws in its headers, rows and menus, and the path icon with its
// own view box that its column menu uses. Same drawing as the other built-in icons (C1IconTemplate.cs).
using System.Globalization;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Core
{
    public static partial class C1IconTemplate
    {
        public static RenderFragment<C1Style> Funnel { get; } = CreatePathIconTemplate("M1 2 H15 L9.5 8.5 V14 L6.5 12.5 V8.5 Z");
        public static RenderFragment<C1Style> Edit { get; } = CreatePathIconTemplate("M11 1.5 L14.5 5 L5.5 14 H2 V10.5 Z M10 4 L12 6 L13 5 L11 3 Z");
        public static RenderFragment<C1Style> Asterisk { get; } = CreatePathIconTemplate("M7 2 H9 V6.3 L12.7 4.2 L13.7 5.9 L10 8 L13.7 10.1 L12.7 11.8 L9 9.7 V14 H7 V9.7 L3.3 11.8 L2.3 10.1 L6 8 L2.3 5.9 L3.3 4.2 L7 6.3 Z");
        public static RenderFragment<C1Style> Copy { get; } = CreatePathIconTemplate("M5 1 H14 V11 H12 V3 H5 Z M2 4 H11 V15 H2 Z M3.5 5.5 V13.5 H9.5 V5.5 Z");
        public static RenderFragment<C1Style> Cut { get; } = CreatePathIconTemplate("M4 1 L8 7.5 L12 1 H13.5 L9 8.8 L10.3 11 A2.5 2.5 0 1 1 9 11.8 L8 10.1 L7 11.8 A2.5 2.5 0 1 1 5.7 11 L7 8.8 L2.5 1 Z");
        public static RenderFragment<C1Style> Paste { get; } = CreatePathIconTemplate("M6 1 H10 V2 H13 V15 H3 V2 H6 Z M4.5 3.5 V13.5 H11.5 V3.5 H10 V4.5 H6 V3.5 Z");
        public static RenderFragment<C1Style> Undo { get; } = CreatePathIconTemplate("M5 2 V5 H10 A4.5 4.5 0 0 1 10 14 H6 V12 H10 A2.5 2.5 0 0 0 10 7 H5 V10 L1 6 Z");
        public static RenderFragment<C1Style> Delete { get; } = CreatePathIconTemplate("M6 1 H10 V2.5 H14 V4 H2 V2.5 H6 Z M3 5 H13 L12 15 H4 Z");
        public static RenderFragment<C1Style> SelectAll { get; } = CreatePathIconTemplate("M1 1 H5 V2.5 H2.5 V5 H1 Z M11 1 H15 V5 H13.5 V2.5 H11 Z M1 11 H2.5 V13.5 H5 V15 H1 Z M13.5 11 H15 V15 H11 V13.5 H13.5 Z M5 5 H11 V11 H5 Z");
        public static RenderFragment<C1Style> TriangleUp { get; } = CreatePathIconTemplate("M8 4 L13 11 H3 Z");
        public static RenderFragment<C1Style> TriangleRight { get; } = CreatePathIconTemplate("M5 3 L12 8 L5 13 Z");
        public static RenderFragment<C1Style> TriangleRightDown { get; } = CreatePathIconTemplate("M12 5 V12 H5 Z");

        /// <summary>
        /// A path icon whose data is drawn in the given view box.
        /// </summary>
        public static RenderFragment<C1Style> CreatePathIconTemplate(string data, C1Rect viewBox) => style => builder =>
        {
            builder.OpenElement(0, "svg");
            builder.AddAttribute(1, "class", "c1-icon");
            builder.AddAttribute(2, "viewBox", string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", viewBox.Left, viewBox.Top, viewBox.Width, viewBox.Height));
            builder.AddAttribute(3, "style", style?.ToString());
            builder.OpenElement(4, "path");
            builder.AddAttribute(5, "d", data);
            builder.AddAttribute(6, "fill", "currentColor");
            builder.CloseElement();
            builder.CloseElement();
        };
    }
}
