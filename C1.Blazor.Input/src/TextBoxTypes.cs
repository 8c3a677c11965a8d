using System.Globalization;

namespace C1.Blazor.Input
{
    /// <summary>The kind of value a <see cref="C1TextBox"/> takes; it is the input element's HTML type.</summary>
    public enum TextBoxType
    {
        Text,
        Number,
        Url,
        Date,
        Time,
    }

    /// <summary>The step of a number, date or time <see cref="C1TextBox"/> (the HTML step attribute).</summary>
    public readonly struct TextBoxStep
    {
        private readonly string _value;

        private TextBoxStep(string value) => _value = value;

        /// <summary>Any value is allowed, with no step.</summary>
        public static TextBoxStep Any { get; } = new TextBoxStep("any");

        public static implicit operator TextBoxStep(double step) => new TextBoxStep(step.ToString(CultureInfo.InvariantCulture));

        public override string ToString() => _value;
    }

    /// <summary>The least or greatest value of a number, date or time <see cref="C1TextBox"/> (the HTML min and max attributes).</summary>
    public readonly struct TextBoxMinMax
    {
        private readonly string _value;

        private TextBoxMinMax(string value) => _value = value;

        public static implicit operator TextBoxMinMax(double value) => new TextBoxMinMax(value.ToString(CultureInfo.InvariantCulture));

        public override string ToString() => _value;
    }
}
