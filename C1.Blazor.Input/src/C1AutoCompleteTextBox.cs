using System;
using System.Threading.Tasks;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Arguments of <see cref="C1AutoCompleteTextBox.AutoComplete"/>: the typed text, which handlers may replace, and the
    /// completion they offer after it. Handlers may take a deferral to answer asynchronously.
    /// </summary>
    public class TextBoxAutoCompleteEventArgs : AsyncEventArgs
    {
        internal TextBoxAutoCompleteEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>Gets or sets the typed text.</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets the text offered after the end of <see cref="Text"/>.</summary>
        public string AutoComplete { get; set; }
    }

    /// <summary>
    /// A text box that asks its <see cref="AutoComplete"/> handlers for a completion of the typed text, after
    /// <see cref="Delay"/>, and shows the typed text followed by the completion.
    /// </summary>
    public class C1AutoCompleteTextBox : C1TextBox
    {
        private int _version;

        /// <summary>Gets or sets how long typing must pause before completion is asked for.</summary>
        [Parameter]
        public TimeSpan Delay { get; set; }

        /// <summary>Occurs when the typed text changes; handlers set the completion.</summary>
        [Parameter]
        public EventHandler<TextBoxAutoCompleteEventArgs> AutoComplete { get; set; }

        protected override async Task OnTypedAsync(string text)
        {
            int version = ++_version;
            if (Delay > TimeSpan.Zero)
            {
                await Task.Delay(Delay);
                if (version != _version)
                    return;
            }
            var e = new TextBoxAutoCompleteEventArgs(text);
            AutoComplete?.Invoke(this, e);
            await e.WaitDeferralsAsync();
            if (version != _version)
                return;
            Text = e.Text;
            await TextChanged.InvokeAsync(Text);
            if (!string.IsNullOrEmpty(e.AutoComplete))
            {
                // The completion is shown after the typed text; Text keeps what was typed.
                ShownText = e.Text + e.AutoComplete;
                Invalidate();
            }
        }
    }
}
