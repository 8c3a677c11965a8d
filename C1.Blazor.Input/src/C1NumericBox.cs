using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Input
{
    /// <summary>Whether a <see cref="C1NumericBox{T}"/> shows its spin buttons.</summary>
    public enum ButtonDisplayMode
    {
        /// <summary>Up and down buttons beside the text step the value.</summary>
        SpinButton,

        /// <summary>No buttons.</summary>
        Hidden,
    }

    /// <summary>Keys that finish editing the text of a <see cref="C1NumericBox{T}"/> (besides leaving it).</summary>
    public enum NumericBoxFinishEditingKey
    {
        Enter,
    }

    /// <summary>The new value of a <see cref="C1NumericBox{T}"/>.</summary>
    public class C1NumericBoxEventArgs : EventArgs
    {
        public object Value { get; set; }
    }

    /// <summary>
    /// A number input: the value is shown in <see cref="Format"/>; typed text is taken when editing finishes (focus
    /// leaves the box or a <see cref="FinishEditingKeys"/> key is pressed), kept within <see cref="Min"/> and
    /// <see cref="Max"/>; text that is no number brings the value back. The spin buttons add or take away
    /// <see cref="Step"/>. <typeparamref name="T"/> is a number type or its nullable form; a nullable box can be emptied.
    /// </summary>
    public class C1NumericBox<T> : C1View
    {
        private static readonly Type ValueType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        private static readonly bool IsNullable = !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;

        private string _typedText;

        [Parameter]
        public T Value { get; set; }

        /// <summary>Occurs after the value has been changed.</summary>
        [Parameter]
        public EventCallback<T> ValueChanged { get; set; }

        /// <summary>Occurs when the value changes.</summary>
        [Parameter]
        public EventHandler<C1NumericBoxEventArgs> OnValueChanged { get; set; }

        [Parameter]
        public double Min { get; set; } = double.MinValue;

        [Parameter]
        public double Max { get; set; } = double.MaxValue;

        /// <summary>Gets or sets the amount a spin button adds or takes away.</summary>
        [Parameter]
        public double Step { get; set; } = 1;

        /// <summary>Gets or sets the .NET numeric format the value is shown in.</summary>
        [Parameter]
        public string Format { get; set; }

        [Parameter]
        public ButtonDisplayMode ButtonDisplayMode { get; set; }

        [Parameter]
        public NumericBoxFinishEditingKey[] FinishEditingKeys { get; set; } = { NumericBoxFinishEditingKey.Enter };

        /// <summary>Gets or sets whether a click on the box stops at it instead of reaching its parents.</summary>
        [Parameter]
        public bool StopOnClickPropagation { get; set; }

        /// <summary>Gets or sets the text shown while the box is empty.</summary>
        [Parameter]
        public string Placeholder { get; set; }

        private double? NumberValue => Value == null ? (double?)null : Convert.ToDouble(Value, CultureInfo.InvariantCulture);

        private string GetText()
        {
            if (_typedText != null)
                return _typedText;
            var value = NumberValue;
            return value == null ? "" : ((IFormattable)Convert.ChangeType(value.Value, ValueType, CultureInfo.InvariantCulture)).ToString(Format, CultureInfo.CurrentCulture);
        }

        /// <summary>Takes the typed text as the value.</summary>
        private Task FinishEditing()
        {
            var text = _typedText;
            _typedText = null;
            if (text == null)
                return Task.CompletedTask;
            if (string.IsNullOrWhiteSpace(text))
                return IsNullable ? SetValue(null) : Task.CompletedTask;
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var number))
                return SetValue(number);
            Invalidate();
            return Task.CompletedTask;
        }

        private Task Spin(int direction)
        {
            _typedText = null;
            var start = NumberValue ?? Math.Max(Min, Math.Min(Max, 0));
            return SetValue(start + direction * Step);
        }

        private async Task SetValue(double? number)
        {
            if (number != null)
            {
                number = Math.Max(Min, Math.Min(Max, number.Value));
                if (ValueType != typeof(double) && ValueType != typeof(float) && ValueType != typeof(decimal))
                    number = Math.Round(number.Value);
            }
            var value = number == null ? default : (T)Convert.ChangeType(number.Value, ValueType, CultureInfo.InvariantCulture);
            if (Equals(value, Value))
            {
                Invalidate();
                return;
            }
            Value = value;
            Invalidate();
            OnValueChanged?.Invoke(this, new C1NumericBoxEventArgs { Value = value });
            await ValueChanged.InvokeAsync(value);
        }

        private Task OnKeyDown(KeyboardEventArgs e)
        {
            var keys = FinishEditingKeys ?? Array.Empty<NumericBoxFinishEditingKey>();
            if (keys.Any(k => k.ToString() == e.Key))
                return FinishEditing();
            if (ButtonDisplayMode == ButtonDisplayMode.SpinButton && (e.Key == "ArrowUp" || e.Key == "ArrowDown"))
                return Spin(e.Key == "ArrowUp" ? 1 : -1);
            return Task.CompletedTask;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var style = new C1Style { Display = C1StyleDisplay.InlineFlex };
            style.Merge(Style);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"c1-numericbox {Class}".TrimEnd());
            builder.AddAttribute(2, "style", style.ToString());
            builder.AddEventStopPropagationAttribute(3, "onclick", StopOnClickPropagation);

            builder.OpenElement(10, "input");
            builder.AddAttribute(11, "type", "text");
            builder.AddAttribute(12, "inputmode", "decimal");
            builder.AddAttribute(13, "value", GetText());
            builder.AddAttribute(14, "placeholder", Placeholder);
            if (TabIndex.HasValue)
                builder.AddAttribute(15, "tabindex", TabIndex);
            builder.AddAttribute(16, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _typedText = e.Value as string ?? ""));
            builder.AddAttribute(17, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            {
                _typedText = e.Value as string ?? "";
                return FinishEditing();
            }));
            builder.AddAttribute(18, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
            builder.CloseElement();

            if (ButtonDisplayMode == ButtonDisplayMode.SpinButton)
            {
                builder.OpenElement(20, "button");
                builder.AddAttribute(21, "type", "button");
                builder.AddAttribute(22, "class", "c1-numericbox-up");
                builder.AddAttribute(23, "tabindex", -1);
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create(this, () => Spin(1)));
                builder.AddContent(25, C1IconTemplate.ChevronUp(new C1Style { Width = 12, Height = 12 }));
                builder.CloseElement();
                builder.OpenElement(30, "button");
                builder.AddAttribute(31, "type", "button");
                builder.AddAttribute(32, "class", "c1-numericbox-down");
                builder.AddAttribute(33, "tabindex", -1);
                builder.AddAttribute(34, "onclick", EventCallback.Factory.Create(this, () => Spin(-1)));
                builder.AddContent(35, C1IconTemplate.ChevronDown(new C1Style { Width = 12, Height = 12 }));
                builder.CloseElement();
            }
            builder.CloseElement();

            // Renders the box's batched redraws (Invalidate).
            builder.OpenComponent<RenderSynchronizer>(40);
            builder.CloseComponent();
        }
    }
}
