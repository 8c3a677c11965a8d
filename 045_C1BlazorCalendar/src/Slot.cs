/*
 * Renders one calendar cell as a centered flex div carrying the content, title, CSS classes and
 * merged style. A click handler and stop-propagation are wired only when OnClick holds a delegate.
 */
using Microsoft.AspNetCore.Components;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Calendar
{
    internal class Slot : C1View
    {
        /// <summary>
        /// Defined content to display
        /// </summary>
        [Parameter]
        public RenderFragment Content { get; set; }

        /// <summary>
        /// Defined element title
        /// </summary>
        [Parameter]
        public string Title { get; set; }

        /// <summary>
        /// Click event
        /// </summary>
        [Parameter]
        public EventCallback<MouseEventArgs>? OnClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The clickable class is added under the same condition that attaches the handler
            // below, so styling and behaviour stay in step.
            string c1Class = "c1-calendar-slot " + Class + " " + ((OnClick.HasValue && OnClick.Value.HasDelegate) ? "c1-calendar-click-able-slot" : "");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "Style", CombineStyle());
            builder.AddAttribute(3, "Title", Title);
            builder.AddAttribute(4, "Class", c1Class);

            if (OnClick.HasValue)
            {
                if (OnClick.Value.HasDelegate)
                {
                    builder.AddAttribute(5, "onclick", OnClick);
                    // Stops the click from also reaching handlers on enclosing calendar elements.
                    builder.AddEventStopPropagationAttribute(6, "onclick", true);
                }
            }

            builder.AddContent(7, Content);
            builder.CloseElement();
        }

        /// <summary>
        /// The caller's Style is merged over the centered, full-size defaults, letting it override
        /// any of them.
        /// </summary>
        private C1Style CombineStyle()
        {
            C1Style slotStyle = CreateDefaultStyle();
            slotStyle.Merge(Style);

            return slotStyle;
        }

        private C1Style CreateDefaultStyle()
        {
            return new C1Style
            {
                Display = C1StyleDisplay.Flex,
                Width = "100%",
                Height = "100%",
                ["align-items"] = "center",
                ["justify-content"] = "center"
            };
        }
    }
}
