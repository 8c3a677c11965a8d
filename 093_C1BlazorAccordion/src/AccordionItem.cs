using C1.Blazor.Core;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Accordion
{
    /// <summary>
    /// Represents an individual accordion item that contains the header and the corresponding content control.
    /// </summary>
    public class AccordionItem : ComponentBase
    {
        /// <summary>
        /// Gets or sets the content on an <see cref="AccordionItem"/>'s header.
        /// </summary>
        [Parameter]
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets a data template used to display the header content of the <see cref="AccordionItem"/>.
        /// </summary>
        [Parameter]
        public RenderFragment<object> HeaderTemplate { get; set; }

        /// <summary>
        /// Gets or sets the individual header's style.
        /// </summary>
        [Parameter]
        public C1Style ItemHeaderStyle { get; set; }

        /// <summary>
        /// Gets or sets the individual item's style.
        /// </summary>
        [Parameter]
        public C1Style ItemStyle { get; set; }

        /// <summary>
        /// Gets or sets the content inside an <see cref="AccordionItem"/>.
        /// </summary>
        /// <remarks>When the <see cref="AccordionItem"/>'s header is clicked, users can open and close its content.</remarks>
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="AccordionItem"/> is expanded.
        /// </summary>
        [Parameter]
        public bool IsExpanded { get; set; } = true;

        /// <summary>
        /// Gets or sets a reference to the AccordionItemsCollection contained in the Accordion.
        /// </summary>
        [CascadingParameter]
        public AccordionItemsCollection Collection { get; set; }

        /// <summary>
        /// Registers this item with the accordion that encloses it, which cascades its items
        /// collection as Collection. Items are therefore listed in the order they initialize, and
        /// an item used outside a C1Accordion has a null Collection and fails here.
        /// </summary>
        protected override void OnInitialized()
        {
            // Adding raises the collection's change event, so in One or Collapsible mode the
            // accordion may at once reset IsExpanded on this and the other items.
            Collection.Add(this);
        }
    }
}
