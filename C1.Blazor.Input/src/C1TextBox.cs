using System.Collections.Generic;
using System.Threading.Tasks;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Input
{
    /// <summary>
    /// A single-line text input. Each keystroke raises <see cref="TextChanged"/>; the edit is finished (focus leaves the
    /// input or Enter is pressed) with <see cref="FinishedTextChange"/>.
    /// </summary>
    public class C1TextBox : C1View
    {
        private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>();

        /// <summary>Gets or sets the text of the input.</summary>
        [Parameter]
        public string Text { get; set; }

        /// <summary>Occurs on each change of the text while it is typed.</summary>
        [Parameter]
        public EventCallback<string> TextChanged { get; set; }

        /// <summary>Occurs when the user finishes changing the text.</summary>
        [Parameter]
        public EventCallback<string> FinishedTextChange { get; set; }

        /// <summary>Gets or sets the text shown while the input is empty.</summary>
        [Parameter]
        public string Placeholder { get; set; }

        /// <summary>Gets or sets the kind of value the input takes.</summary>
        [Parameter]
        public TextBoxType Type { get; set; }

        /// <summary>Gets or sets the step of a number, date or time input.</summary>
        [Parameter]
        public TextBoxStep? Step { get; set; }

        /// <summary>Gets or sets the least value of a number, date or time input.</summary>
        [Parameter]
        public TextBoxMinMax? Min { get; set; }

        /// <summary>Gets or sets the greatest value of a number, date or time input.</summary>
        [Parameter]
        public TextBoxMinMax? Max { get; set; }

        /// <summary>Gets or sets whether a click on the input stops at it instead of reaching its parents.</summary>
        [Parameter]
        public bool StopOnClickPropagation { get; set; }

        /// <summary>The input element, captured on each render.</summary>
        public ElementReference InputReference { get; private set; }

        /// <summary>Focuses the input and selects all its text.</summary>
        public Task<bool> SelectAll() => FocusAsync(Js, InputReference, true);

        /// <summary>The text of the input, as last typed or set.</summary>
        public string GetText() => Text;

        /// <summary>Replaces the text shown in the input.</summary>
        public void SetText(string text)
        {
            if (Text != text)
            {
                Text = text;
                Invalidate();
            }
        }

        /// <summary>Sets an attribute of the input element; it is kept until removed.</summary>
        public void SetAttribute(string name, string value)
        {
            if (!_attributes.TryGetValue(name, out var old) || old != value)
            {
                _attributes[name] = value;
                Invalidate();
            }
        }

        /// <summary>Removes an attribute set with <see cref="SetAttribute"/>.</summary>
        public void RemoveAttribute(string name)
        {
            if (_attributes.Remove(name))
            {
                Invalidate();
            }
        }

        /// <summary>The style of the input element.</summary>
        protected virtual C1Style GetInputStyle() => new C1Style(Style);

        /// <summary>Attributes the input element carries besides those set with <see cref="SetAttribute"/>.</summary>
        protected virtual IDictionary<string, string> GetAdditionalAttributes() => null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var attributes = new Dictionary<string, object>();
            foreach (var a in _attributes)
                attributes[a.Key] = a.Value;
            var additional = GetAdditionalAttributes();
            if (additional != null)
                foreach (var a in additional)
                    attributes[a.Key] = a.Value;
            if (Step.HasValue)
                attributes["step"] = Step.Value.ToString();
            if (Min.HasValue)
                attributes["min"] = Min.Value.ToString();
            if (Max.HasValue)
                attributes["max"] = Max.Value.ToString();

            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", Type.ToString().ToLowerInvariant());
            builder.AddAttribute(2, "class", $"c1-textbox {Class}".TrimEnd());
            builder.AddAttribute(3, "style", GetInputStyle()?.ToString());
            builder.AddAttribute(4, "value", ShownText ?? Text);
            builder.AddAttribute(5, "placeholder", Placeholder);
            if (TabIndex.HasValue)
                builder.AddAttribute(6, "tabindex", TabIndex);
            builder.AddMultipleAttributes(7, attributes);
            builder.AddAttribute(8, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInput));
            builder.AddAttribute(9, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
            builder.AddEventStopPropagationAttribute(10, "onclick", StopOnClickPropagation);
            builder.AddElementReferenceCapture(11, e => InputReference = e);
            builder.CloseElement();

            // Renders the text box's batched redraws (Invalidate).
            builder.OpenComponent<RenderSynchronizer>(20);
            builder.CloseComponent();
        }

        private Task OnInput(ChangeEventArgs e)
        {
            ShownText = null;
            return OnTypedAsync(e.Value as string);
        }

        /// <summary>The text shown in the input in place of <see cref="Text"/>, until the next keystroke.</summary>
        private protected string ShownText { get; set; }

        /// <summary>Takes a keystroke's text: sets <see cref="Text"/> and raises <see cref="TextChanged"/>.</summary>
        protected virtual Task OnTypedAsync(string text)
        {
            Text = text;
            return TextChanged.InvokeAsync(Text);
        }

        private Task OnChange(ChangeEventArgs e)
        {
            Text = e.Value as string;
            return FinishedTextChange.InvokeAsync(Text);
        }
    }
}
