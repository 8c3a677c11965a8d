// Written for the build: no part holds the C1.Blazor.Input assembly. The grid control layer (027) looks for a
// C1TextBox inside a cell editor to focus it, select its text and hand focus back from its input element; this is
// that text box with only those members. It belongs in a C1.Blazor.Input project once one exists.
using System.Threading.Tasks;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Input
{
    public class C1TextBox : C1View
    {
        /// <summary>
        /// The input element, captured on each render.
        /// </summary>
        public ElementReference InputReference { get; private set; }

        /// <summary>
        /// Focuses the input and selects all its text.
        /// </summary>
        public Task<bool> SelectAll() => FocusAsync(Js, InputReference, true);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "class", Class);
            builder.AddAttribute(2, "style", Style);
            builder.AddElementReferenceCapture(3, e => InputReference = e);
            builder.CloseElement();
        }
    }
}
