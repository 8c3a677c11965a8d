/*
 * Describes a link from a property path on a source object to a target, with an optional converter
 * and a mode. Execute reads the current source value and converts it, and Equals lets a caller
 * find an existing link by its mode, source and path.
 */
using System.ComponentModel;
using System;

namespace C1.Blazor.Core
{
    internal class Binding
    {
        public IValueConverter Converter { get; set; }

        public  System.Globalization.CultureInfo ConverterLanguage { get; set; }

        public BindingMode Mode { get; set; }

        public object ConverterParameter { get; set; }

        public string Path { get; set; }

        public object Source { get; set; }

        internal PropertyChangedEventHandler OnSourcePropertyChanged { get; set; }

        internal object Execute(Type targetType)
        {
            object value = Source.GetPropertyValue<object>(Path);
            // When Converter is null, the raw value read from the source is returned unchanged.
            if (this.Converter != null)
            {
                value = this.Converter.Convert(value, targetType, this.ConverterParameter, this.ConverterLanguage);
            }

            return value;
        }

        public override bool Equals(object obj)
        {
            var b = obj as Binding;
            if (b == null)
            {
                return false;
            }

            // Source is compared by reference and Path by string value. Converter and its
            // parameter are ignored, so a Binding built only from source, path and mode can match
            // a stored one.
            if (b.Mode == this.Mode && b.Source == this.Source && b.Path == this.Path)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
