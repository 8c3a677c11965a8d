// An element that shows a value as text in its style's Format (the schedule's day and week cells,
// titles and appointment times, 081), which no part holds.
using System;
using System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Draws its <see cref="Value"/>, formatted by the style's <see cref="Style.Format"/>.
    /// </summary>
    public class ValueElement : TextElement
    {
        private object _value;

        public ValueElement()
        {
        }

        public ValueElement(object value)
        {
            Value = value;
        }

        public ValueElement(Style style, object value)
        {
            Style = style;
            Value = value;
        }

        /// <summary>The value shown; its text is formatted with the style's Format when it is formattable.</summary>
        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                Text = FormatValue(value);
            }
        }

        /// <summary>The value as text in the style's format.</summary>
        protected virtual string FormatValue(object value)
        {
            if (value == null)
                return string.Empty;
            return Style != null ? Style.FormatValue(value) : value.ToString();
        }

        /// <summary>Measures the value in the style's current format (the format may change after the value is set).</summary>
        protected override Size MeasureContent(Graphics g)
        {
            Text = FormatValue(_value);
            return base.MeasureContent(g);
        }
    }

    /// <summary>How a click or key changes a selection of days.</summary>
    public enum SelectionCommand
    {
        /// <summary>The item alone becomes the selection.</summary>
        Select,
        /// <summary>The selection grows to the item.</summary>
        Extend,
        /// <summary>The item is added to or removed from the selection.</summary>
        Toggle
    }
}
