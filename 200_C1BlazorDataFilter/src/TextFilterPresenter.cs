/*
 * Text variant of the condition row: it shows a text box as the value editor and offers five text
 * operations under a top-level menu item that starts at Filter.InitialFilterOperation. Each text
 * change is stored on the row's operation expression and triggers filtering, which is delayed when
 * Filter.Delay is positive.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.Blazor.Input;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Represents a <see cref="ConditionalFilter"/> UI presenter for text type.
    /// </summary>
    public class TextFilterPresenter : ConditionalFilterItemPresenter
    {
        static TextFilterPresenter()
        {
        }

        /// <summary>
        /// Stores the typed text as the expression's value and re-applies the filter. A delayed run
        /// is recorded, so a row added afterwards waits for it.
        /// </summary>
        async Task SetValue(string text)
        {
            var o = Filter.FindOrCreateOperationExpression(Expression);
            o.Value = text;
            await ApplyFilterWithDelay();
        }

        protected override RenderFragment GetValueFragment()
        {
            return (builder) =>
            {
                // The box shows the current value only when it is a string; any other value type
                // passes null as Text.
                var operation = Filter.FindOrCreateOperationExpression(Expression);
                var value = operation.Value as string;
                builder.OpenComponent<C1TextBox>(0);
                builder.AddAttribute(1, "TextChanged", EventCallback.Factory.Create<string>(this, (text) => { return SetValue(text); }));
                builder.AddAttribute(2, "Style", new C1Style("width: 135px;"));
                builder.AddAttribute(3, "Text", value);
                builder.AddAttribute(4, "TabIndex", 0);
                builder.CloseComponent();
            };
        }

        /// <inheritdoc />
        protected override HierarchicalConditionMenuOption[] GetConditionMenuOptions()
        {
            return new[]
            {
                new HierarchicalConditionMenuOption()
                {
                    // Starts at Filter.InitialFilterOperation. OnParametersSet and menu selection
                    // later overwrite it with the current operation.
                    Operation = Filter.InitialFilterOperation,
                    SubItems = new[]
                    {
                        new HierarchicalConditionMenuOption(){
                            Operation = FilterOperation.EqualText
                        },
                        new HierarchicalConditionMenuOption(){
                            Operation = FilterOperation.NotEqualText
                        },
                        new HierarchicalConditionMenuOption(){
                            Operation = FilterOperation.Contains
                        },
                        new HierarchicalConditionMenuOption(){
                            Operation = FilterOperation.StartsWith
                        },
                        new HierarchicalConditionMenuOption(){
                            Operation = FilterOperation.EndsWith
                        }
                    }
                }
            };
        }
    }
}
