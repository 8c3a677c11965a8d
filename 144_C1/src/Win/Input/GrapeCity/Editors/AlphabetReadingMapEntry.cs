/*
 * Defines a serializable value that pairs one character with the string to be read in its place.
 * It also defines a type converter so designers and property grids can edit the value as text and
 * write it out as a constructor call. The converter parses text of the form "character, separator,
 * reading" into an entry and formats an entry back the same way, using the culture's list
 * separator. An entry whose character is '\0' and whose reading is empty is shown as the localized
 * null string. ISerializable support stores both fields by name, and the private constructor reads
 * them back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.Serialization;
using C1.Framework;
using C1.Win.Input.GrapeCity.Resources;

namespace C1.Win.Input.GrapeCity.Editors
{
    /// <summary>
    /// The struct is bound to this converter through its TypeConverter attribute; the converter
    /// adds string parsing, InstanceDescriptor output and property-grid expansion on top of the
    /// base converter.
    /// </summary>
    internal class AlphabetReadingMapEntryTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // InstanceDescriptor support lets the designer serializer emit an entry as a call to
            // the public two-argument constructor.
            return typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor).IsAssignableFrom(destinationType)
                || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string text = value.ToString().Trim();

                // Blank or whitespace-only text converts to null, not to an empty entry.
                if (text.Length == 0)
                    return null;

                if (culture == null)
                    culture = CultureInfo.CurrentCulture;

                // The localized null string maps back to a default entry ('\0' and a null
                // reading), the inverse of what ConvertTo writes for an empty entry.
                if (text == SR<Strings>.GetString("Common.NullString"))
                    return new AlphabetReadingMapEntry();

                // Only the first character of the list separator splits the text, so "A, ei" under
                // "," gives "A" and " ei". Text with no separator, or with more than one, fails
                // the two-part check and falls through to the base converter.
                string[] textParts = text.Split(new char[] { culture.TextInfo.ListSeparator[0] });

                if (textParts.Length == 2)
                {
                    char alphabet = (char)(TypeDescriptor.GetConverter(typeof(char)).ConvertFromString(context, culture, textParts[0]));
                    // Only leading whitespace is trimmed, which removes the space ConvertTo puts
                    // after the separator; trailing whitespace was already removed by the Trim of
                    // the whole text.
                    string reading = textParts[1].TrimStart();

                    return new AlphabetReadingMapEntry(alphabet, reading);
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (typeof(string) == destinationType &&
                value != null && value is AlphabetReadingMapEntry)
            {
                AlphabetReadingMapEntry entry = (AlphabetReadingMapEntry)value;

                // An entry with no character and no reading (null or "") is written as the null
                // string so that it round-trips through ConvertFrom.
                if (entry.Alphabet == '\0' && String.IsNullOrEmpty(entry.Reading))
                {
                    return SR<Strings>.GetString("Common.NullString");
                }

                if (culture == null)
                    culture = CultureInfo.CurrentCulture;

                // The separator is followed by a space, so 'A' with reading "ei" under "," becomes
                // "A, ei"; ConvertFrom's TrimStart drops that space again.
                string cultureSeparator = culture.TextInfo.ListSeparator + " ";
                string[] parts = new string[] { TypeDescriptor.GetConverter(typeof(char)).ConvertToString(context, culture, entry.Alphabet), entry.Reading };

                return String.Join(cultureSeparator, parts);
            }

            if (typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor).IsAssignableFrom(destinationType) && 
                value != null && value is AlphabetReadingMapEntry)
            {
                AlphabetReadingMapEntry entry = (AlphabetReadingMapEntry)value;

                System.Reflection.ConstructorInfo ctor = typeof(AlphabetReadingMapEntry).GetConstructor(
                    new Type[] { typeof(char), typeof(string) });

                if (ctor != null)
                    return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
                        ctor, new object[] { entry.Alphabet, entry.Reading });
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            // Rebuilds the entry from property-grid values; "Alphabet" is unboxed to char, so it
            // must be present and hold a char, while a missing "Reading" just yields a null
            // reading.
            return new AlphabetReadingMapEntry((char)propertyValues["Alphabet"], (string)propertyValues["Reading"]);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // Creation is refused only when a context is given without a property descriptor; with
            // no context, or when editing a property, it is allowed.
            if (context != null && context.PropertyDescriptor == null)
                return false;

            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Returns the struct's own properties so the grid can expand an entry into Alphabet
            // and Reading.
            return TypeDescriptor.GetProperties(value, attributes);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }

    /// <summary>
    /// Represents an entry of the characters that should be 
    /// read specially when the <see cref="C1Ime.EnableAlphabetReadingMapping"/> property.
    /// </summary>
    /// <seealso cref="C1Ime"/>    
    [Serializable()]
    [TypeConverter(typeof(AlphabetReadingMapEntryTypeConverter))]
    public struct AlphabetReadingMapEntry : ISerializable
    {
        private char _alphabet;
        private string _reading;

        public AlphabetReadingMapEntry(char alphabet, string reading)
        {
            _alphabet = alphabet;
            _reading = reading;
        }

        /// <summary>
        /// Each field starts at '\0' or an empty string, so a missing name keeps that default, and
        /// names other than the two known ones are skipped.
        /// </summary>
        private AlphabetReadingMapEntry(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            char alphabet = '\0';
            string reading = string.Empty;

            SerializationInfoEnumerator enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                string entryName = enumerator.Name;

                if (!String.IsNullOrEmpty(entryName))
                {
                    switch (entryName)
                    {
                        case "Alphabet":
                            // Convert.ToChar and Convert.ToString coerce the stored value rather
                            // than casting it.
                            alphabet = Convert.ToChar(enumerator.Value);
                            break;
                        case "Reading":
                            reading = Convert.ToString(enumerator.Value);
                            break;
                    }
                }
            }

            _alphabet = alphabet;
            _reading = reading;
        }

        /// <summary>
        /// Gets or sets the alphabet character.
        /// </summary>
        public char Alphabet
        {
            get { return _alphabet; }
            // Both setters are private, so code outside the struct sets the pair only through a
            // constructor.
            private set { _alphabet = value; }
        }

        /// <summary>
        /// Gets or sets the string that should be read instead.
        /// </summary>
        public string Reading
        {
            get { return _reading; }
            private set { _reading = value; }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These names must match the ones the deserialization constructor switches on.
            info.AddValue("Alphabet", _alphabet);
            info.AddValue("Reading", _reading);
        }
    }
}
