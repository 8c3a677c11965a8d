/*
 * Text box used as the time editor's header: it sets its own CSS class when initialized, shows
 * disabled colours, and turns its two flags into disabled and readonly HTML attributes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.DateTimeEditors.Views
{
    internal class DateTimeTextBox : C1TextBox
    {
        [Parameter]
        public bool IsEnabled { get; set; }
        
        [Parameter]
        public bool IsReadonly { get; set; }
        
        protected override Task OnInitializedAsync()
        {
            Class = "c1-datetime-textbox";
            return base.OnInitializedAsync();
        }

        /// <summary>
        /// When disabled, this style replaces the base input style instead of being merged into it.
        /// </summary>
        protected override C1Style GetInputStyle()
        {
            if (!IsEnabled)
            {
                return new C1Style()
                {
                    BackgroundColor = ThemeEx.ApplicationTheme.DisabledBackgroundBrush,
                    Color = ThemeEx.ApplicationTheme.DisabledTextBrush
                };
            }

            return base.GetInputStyle();
        }

        /// <summary>
        /// Builds a fresh dictionary on each call, which is empty when the box is enabled and
        /// editable.
        /// </summary>
        protected override IDictionary<string, string> GetAdditionalAttributes()
        {
            var attributes = new Dictionary<string, string>();

            if (!IsEnabled)
            {
                attributes["disabled"] = "true";
            }

            if (IsReadonly)
            {
                attributes["readonly"] = "true";
            }
            
            return attributes;
        }
    }
}
