using System;
using System.Globalization;
using System.Threading.Tasks;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Picks a range between <see cref="Minimum"/> and <see cref="Maximum"/> with two thumbs; the lower thumb never
    /// passes the upper one, nor the upper the lower.
    /// </summary>
    public class C1RangeSlider : C1View
    {
        [Parameter]
        public double Minimum { get; set; }

        [Parameter]
        public double Maximum { get; set; } = 100;

        [Parameter]
        public double LowerValue { get; set; }

        [Parameter]
        public double UpperValue { get; set; } = 100;

        [Parameter]
        public EventCallback<double> LowerValueChanged { get; set; }

        [Parameter]
        public EventCallback<double> UpperValueChanged { get; set; }

        private Task OnLowerChanged(ChangeEventArgs e)
        {
            if (!TryRead(e, out var value))
                return Task.CompletedTask;
            value = Math.Max(Minimum, Math.Min(UpperValue, value));
            Invalidate();
            if (value == LowerValue)
                return Task.CompletedTask;
            LowerValue = value;
            return LowerValueChanged.InvokeAsync(value);
        }

        private Task OnUpperChanged(ChangeEventArgs e)
        {
            if (!TryRead(e, out var value))
                return Task.CompletedTask;
            value = Math.Min(Maximum, Math.Max(LowerValue, value));
            Invalidate();
            if (value == UpperValue)
                return Task.CompletedTask;
            UpperValue = value;
            return UpperValueChanged.InvokeAsync(value);
        }

        private static bool TryRead(ChangeEventArgs e, out double value) =>
            double.TryParse(Convert.ToString(e.Value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

        private static string Number(double value) => value.ToString(CultureInfo.InvariantCulture);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var style = new C1Style { Display = C1StyleDisplay.Flex };
            style.Merge(Style);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"c1-rangeslider {Class}".TrimEnd());
            builder.AddAttribute(2, "style", style.ToString());

            builder.OpenElement(10, "input");
            builder.AddAttribute(11, "type", "range");
            builder.AddAttribute(12, "class", "c1-rangeslider-lower");
            builder.AddAttribute(13, "min", Number(Minimum));
            builder.AddAttribute(14, "max", Number(Maximum));
            builder.AddAttribute(15, "step", "any");
            builder.AddAttribute(16, "value", Number(LowerValue));
            builder.AddAttribute(17, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnLowerChanged));
            builder.CloseElement();

            builder.OpenElement(20, "input");
            builder.AddAttribute(21, "type", "range");
            builder.AddAttribute(22, "class", "c1-rangeslider-upper");
            builder.AddAttribute(23, "min", Number(Minimum));
            builder.AddAttribute(24, "max", Number(Maximum));
            builder.AddAttribute(25, "step", "any");
            builder.AddAttribute(26, "value", Number(UpperValue));
            builder.AddAttribute(27, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnUpperChanged));
            builder.CloseElement();

            builder.CloseElement();

            // Renders the slider's batched redraws (Invalidate).
            builder.OpenComponent<RenderSynchronizer>(30);
            builder.CloseComponent();
        }
    }
}
