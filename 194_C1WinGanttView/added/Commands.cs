// The command contract the chart's marquee runs a command through (no part holds it); every
// command of the view (BaseCommand) is one.
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.GanttView
{
    /// <summary>
    /// A change that can be executed and undone.
    /// </summary>
    public interface ICommand
    {
        void Execute();

        void Unexecute();
    }

    public abstract partial class BaseCommand : ICommand
    {
    }

    /// <summary>
    /// A field of the advanced filter's field list: a standard field, or a custom field by name and type.
    /// </summary>
    internal class FilterFieldItem
    {
        public FilterFieldItem(FilterField field, string name)
            : this(field, name, null)
        {
        }

        public FilterFieldItem(FilterField field, string name, Type type)
        {
            Field = field;
            Name = name;
            Type = type;
        }

        public FilterField Field { get; private set; }

        /// <summary>The name the list shows.</summary>
        public string Name { get; private set; }

        /// <summary>The type of a custom field's values; null for a standard field.</summary>
        public Type Type { get; private set; }

        /// <summary>The field, name and type a filter condition is bound to.</summary>
        public Triple UniqueIdentity
        {
            get { return new Triple { Field = Field, Name = Field == FilterField.Custom ? Name : null, Type = Type }; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Shows a custom field's value of any type as its text; a text entered stays a text.
    /// </summary>
    internal class ObjectConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return value;
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? string.Empty : Convert.ToString(value, culture);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
