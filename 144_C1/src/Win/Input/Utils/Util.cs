/*
 * Helpers for data binding and display. GenericPropertyDescriptor wraps another property
 * descriptor and forwards each member to it. ValuePropertyDescriptor builds on it, passing bound
 * values through a pair of conversion delegates and exposing them as object. The static Util class
 * decides whether a value really changed, fills HTML display patterns from a data row or object,
 * and splits a ContentAlignment into horizontal and vertical parts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#nullable disable

namespace C1.Win.Input.Utils
{
    /// <summary>
    /// Passing the owner to the base constructor copies its name and attributes, while the
    /// overrides below read each value live from the owner.
    /// </summary>
    internal class GenericPropertyDescriptor : PropertyDescriptor
    {
        internal GenericPropertyDescriptor(PropertyDescriptor ownerDescriptor) : base(ownerDescriptor)
        {
            OwnerDescriptor = ownerDescriptor;
        }

        protected PropertyDescriptor OwnerDescriptor { get; private set; }

        public override AttributeCollection Attributes { get { return OwnerDescriptor.Attributes; } }
        public override string Category { get { return OwnerDescriptor.Category; } }
        public override Type ComponentType { get { return OwnerDescriptor.ComponentType; } }
        public override TypeConverter Converter { get { return OwnerDescriptor.Converter; } }
        public override string Description { get { return OwnerDescriptor.Description; } }
        public override bool DesignTimeOnly { get { return OwnerDescriptor.DesignTimeOnly; } }
        public override string DisplayName { get { return OwnerDescriptor.DisplayName; } }
        public override bool IsBrowsable { get { return OwnerDescriptor.IsBrowsable; } }
        public override bool IsLocalizable { get { return OwnerDescriptor.IsLocalizable; } }
        public override bool IsReadOnly { get { return OwnerDescriptor.IsReadOnly; } }
        public override string Name { get { return OwnerDescriptor.Name; } }
        public override Type PropertyType { get { return OwnerDescriptor.PropertyType; } }
        /// <summary>
        /// Declared without override, so it hides the base property and is only seen through a
        /// GenericPropertyDescriptor reference. It returns the owner's value.
        /// </summary>
        public DesignerSerializationVisibility SerializationVisibility { get { return OwnerDescriptor.SerializationVisibility; } }

        public override void AddValueChanged(object component, EventHandler handler)
        {
            OwnerDescriptor.AddValueChanged(component, handler);
        }

        public override bool CanResetValue(object component)
        {
            return OwnerDescriptor.CanResetValue(component);
        }

        public override object GetEditor(Type editorBaseType)
        {
            return OwnerDescriptor.GetEditor(editorBaseType);
        }

        public override object GetValue(object component)
        {
            return OwnerDescriptor.GetValue(component);
        }

        public override void RemoveValueChanged(object component, EventHandler handler)
        {
            OwnerDescriptor.RemoveValueChanged(component, handler);
        }

        public override void ResetValue(object component)
        {
            OwnerDescriptor.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            OwnerDescriptor.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return OwnerDescriptor.ShouldSerializeValue(component);
        }

        /// <summary>
        /// Reports change-event support whatever the owner reports. Subscriptions made through
        /// AddValueChanged are still handled by the owner.
        /// </summary>
        public override bool SupportsChangeEvents { get { return true; } }
    }

    internal class ValuePropertyDescriptor : GenericPropertyDescriptor
    {
        private BindingValueChangeDelegate _formatDelegate;
        private BindingValueChangeDelegate _parseDelegate;

        internal ValuePropertyDescriptor(PropertyDescriptor ownerDescriptor, BindingValueChangeDelegate formatDelegate, BindingValueChangeDelegate parseDelegate) : base (ownerDescriptor)
        {
            _formatDelegate = formatDelegate;
            _parseDelegate = parseDelegate;
        }

        /// <summary>
        /// Reported as object so the binding accepts whatever type the delegates produce, not the
        /// owner's property type.
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                return typeof(object);
            }
        }

        /// <summary>
        /// Reads the raw owner value and returns it through the parse delegate.
        /// </summary>
        public override object GetValue(object component)
        {
            return _parseDelegate(OwnerDescriptor.GetValue(component));
        }

        public override void SetValue(object component, object value)
        {
            var oldValue = OwnerDescriptor.GetValue(component);
            // When the stored value and the new value are both null or DBNull, the write is
            // skipped entirely and neither the format delegate nor the owner's setter runs. Any
            // other combination is formatted and written.
            if (oldValue == null || oldValue is DBNull)
            {
                if (value == null || value is DBNull)
                    return;
            }
            var newValue = _formatDelegate(value);
            OwnerDescriptor.SetValue(component, newValue);
        }
    }

    internal static class Util
    {
        internal static bool IsObjectDbNull(object obj)
        {
            // True for null and for DBNull.
            return (obj == null) | (obj is DBNull);
        }

        /// <summary>
        /// Two nulls count as unchanged and exactly one null counts as a change. Two non-null
        /// numbers are compared by value across types, and all other pairs use object.Equals.
        /// </summary>
        internal static bool IsReallyChanged(object oldValue, object newValue)
        {
            bool oldValueIsNull = oldValue != null;
            bool newValueIsNull = newValue != null;
            if (oldValueIsNull & newValueIsNull)
            {
                if (TypeEx.IsNumericType(newValue.GetType()) && TypeEx.IsNumericType(oldValue.GetType()))
                {
                    // Both numbers are converted to double first so NaN can be tested: two NaNs
                    // count as unchanged, one NaN as a change.
                    var a = Convert.ToDouble(oldValue);
                    var b = Convert.ToDouble(newValue);
                    var isOldDoubleNaN = Double.IsNaN(a);
                    var isNewDoubleNaN = Double.IsNaN(b);
                    if (isNewDoubleNaN && isOldDoubleNaN)
                        return false;
                    if (isNewDoubleNaN || isOldDoubleNaN)
                        return true;
                    // Values outside the decimal range would make Convert.ToDecimal throw
                    // OverflowException, so they are compared as doubles instead. In range, the
                    // decimal comparison makes 5 (int) and 5.0m equal, so they count as unchanged.
                    var minValue = Convert.ToDouble(decimal.MinValue);
                    var maxValue = Convert.ToDouble(decimal.MaxValue);
                    if (a < minValue || a > maxValue || b < minValue || b > maxValue)
                        return Math.Abs(a - b) > 0;
                    return Convert.ToDecimal(newValue) != Convert.ToDecimal(oldValue);
                }
                else
                {
                    return !object.Equals(newValue, oldValue);
                }

            }
            return !(oldValueIsNull == newValueIsNull);
        }

        internal static string GetHtmlPatternString(object item, string displayText, string pattern)
        {
            var formatArgs = new List<object>();

            // The HTML-encoded display text takes format index 0, but only when the pattern
            // contains a {0} item.
            if (pattern.Contains("{0}"))
                formatArgs.Add(WebUtility.HtmlEncode(Convert.ToString(displayText)));

            var formatStr = pattern;
            // For each column or property whose name occurs in the pattern, every occurrence of
            // that name is replaced by the next free index and its encoded value is appended. For
            // example, with no {0}, the pattern "{Name}" becomes "{0}", and a Name value of "A&B"
            // yields "A&amp;B".
            if (item is DataRow row)
            {
                foreach (DataColumn col in row.Table.Columns)
                {
                    var colName = col.ColumnName ?? "";
                    if (pattern.Contains(colName))
                    {
                        formatStr = formatStr.Replace(colName, $"{formatArgs.Count}");
                        formatArgs.Add(WebUtility.HtmlEncode(Convert.ToString(row[col.ColumnName])));
                    }
                }
            }
            else
            {
                foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(item))
                {
                    var colName = prop.Name ?? "";
                    if (pattern.Contains(colName))
                    {
                        formatStr = formatStr.Replace(colName, $"{formatArgs.Count}");
                        formatArgs.Add(WebUtility.HtmlEncode(Convert.ToString(prop.GetValue(item))));
                    }
                }
            }

            // String.Format reads every brace left in the pattern, so literal braces must be
            // doubled.
            var r = String.Format(formatStr, formatArgs.ToArray());
            return r;
        }

        internal static string GetHtmlString(string displayText, string pattern)
        {
            // Unlike GetHtmlPatternString, this inserts the display text as given, without HTML
            // encoding.
            var html = String.Format(pattern, displayText);
            return html;
        }

        internal static (System.Windows.Forms.HorizontalAlignment, VerticalAlignment) ConvertFromContentAlignment(System.Drawing.ContentAlignment contentAlign)
        {
            // Each of the nine named ContentAlignment values maps to its horizontal and vertical
            // parts, with Middle becoming Center.
            if (contentAlign == System.Drawing.ContentAlignment.TopLeft) return (HorizontalAlignment.Left, VerticalAlignment.Top);
            if (contentAlign == System.Drawing.ContentAlignment.TopRight) return (HorizontalAlignment.Right, VerticalAlignment.Top);
            if (contentAlign == System.Drawing.ContentAlignment.TopCenter) return (HorizontalAlignment.Center, VerticalAlignment.Top);
            if (contentAlign == System.Drawing.ContentAlignment.MiddleLeft) return (HorizontalAlignment.Left, VerticalAlignment.Center);
            if (contentAlign == System.Drawing.ContentAlignment.MiddleRight) return (HorizontalAlignment.Right, VerticalAlignment.Center);
            if (contentAlign == System.Drawing.ContentAlignment.MiddleCenter) return (HorizontalAlignment.Center, VerticalAlignment.Center);
            if (contentAlign == System.Drawing.ContentAlignment.BottomLeft) return (HorizontalAlignment.Left, VerticalAlignment.Bottom);
            if (contentAlign == System.Drawing.ContentAlignment.BottomRight) return (HorizontalAlignment.Right, VerticalAlignment.Bottom);
            if (contentAlign == System.Drawing.ContentAlignment.BottomCenter) return (HorizontalAlignment.Center, VerticalAlignment.Bottom);

            // Any value not listed above falls back to left and vertically centered.
            return (HorizontalAlignment.Left, VerticalAlignment.Center);
        }
    }
}
