/*
 * Renders a separator as an empty div drawn as a one-pixel line, vertical or horizontal according
 * to Orientation.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Orientation = C1.Blazor.Menu.Orientation;

namespace C1.Blazor.Menu
{
    public class MenuSeparatorView : C1View
    {
        [Parameter]
        public Orientation Orientation { get; set; }

        [Parameter]
        public C1MenuItem Data { get; set; }

        internal C1MenuList MenuList { get; set; }

        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var style = new C1Style(Style);

            var sepStyle = Orientation == C1.Blazor.Menu.Orientation.Vertical ?
                new C1Style() { Width = "1px", Height = "100%" } :
                new C1Style() { Width = "100%", Height = "1px" };

            sepStyle.BackgroundColor = "#d5d5d5";
            // Style precedence: the Style parameter, then the default size and color, then the
            // item's SeparatorStyle or, when it has none, the list's; each merge goes over the one
            // before.
            style.Merge(sepStyle);

            var menuStyle = Data.SeparatorStyle ?? MenuList.SeparatorStyle;
            style.Merge(menuStyle);

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", $"menu-separator {Data.Class}");
            builder.AddAttribute(7, "style", style);                       
            builder.CloseElement();
        }
    }
}
