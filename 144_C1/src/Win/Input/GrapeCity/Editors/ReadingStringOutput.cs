/*
 * Describes where a reading string goes, how it is written and whether alphabet reading mapping
 * applies, paired with a converter for designer display and code generation. The target is held as
 * any object but is exposed as a Control through TargetControl. Equality compares the target by
 * reference and compares the mode and the flag by value; None is the all-default instance. The
 * converter shows a localized "none" text when there is no Control target, and otherwise shows a
 * bracketed summary. It also produces an InstanceDescriptor for the three-argument constructor.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.GrapeCity.Resources;

namespace C1.Win.Input.GrapeCity.Editors
{
    /// <summary>
    /// Represents the Target Control and Display Mode of Reading String.
    /// </summary>
    [TypeConverter(typeof(ReadingStringOutputConverter))]
    public struct ReadingStringOutput
    {
        /// <summary>
        /// Stored as object so Target can hold a target that is not a Control; TargetControl
        /// reports null for such a target.
        /// </summary>
        private object _outputTarget;
        private ReadingStringOutputMode _outputMode;
        private bool _enableAlphabetReadingMapping;

        #region Statics

        public static ReadingStringOutput None
        {
            // Returns a new default value on each call: a null target, the zero value of the mode
            // enum, and mapping off.
            get { return new ReadingStringOutput(); }
        }

        #endregion

        /// <summary>
        /// The two-argument form leaves alphabet reading mapping off.
        /// </summary>
        public ReadingStringOutput(object outputTarget, ReadingStringOutputMode outputMode) : this(outputTarget, outputMode, false) { }

        public ReadingStringOutput(object outputTarget, ReadingStringOutputMode outputMode, bool enableAlphabetReadingMapping)
        {
            _outputTarget = outputTarget;
            _outputMode = outputMode;
            _enableAlphabetReadingMapping = enableAlphabetReadingMapping;
        }

        [SRDescription("ReadingStringOutput.TargetControl")]
        public Control TargetControl
        {
            get 
            {
                if (_outputTarget == null)
                    return null;

                // The "as" cast yields null for a target that is not a Control, so TargetControl
                // and Target can disagree.
                return _outputTarget as Control;
            }
            set
            {
                 _outputTarget = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid, which leaves TargetControl as the editable form of the
        /// target.
        /// </summary>
        [Browsable(false)]
        public object Target
        {
            get
            {
                return _outputTarget;
            }
            set
            {
                _outputTarget = value;
            }
        }

        [SRDescription("ReadingStringOutput.OutputMode")]
        public ReadingStringOutputMode OutputMode
        {
            get 
            { 
                return _outputMode;
            }
            set 
            { 
                _outputMode = value;
            }
        }

        [SRDescription("ReadingStringOutput.EnableAlphabetReadingMapping")]
        public bool EnableAlphabetReadingMapping
        {
            get
            {
                return _enableAlphabetReadingMapping;
            }
            set
            {
                _enableAlphabetReadingMapping = value;
            }
        }

        #region Equality Methods and Operators

        public override bool Equals(object obj)
        {
            if (!(obj is ReadingStringOutput))
                return false;

            // Equals defers to the == operator, so both use the same three-field rule.
            return this == (ReadingStringOutput) obj;
        }

        public static bool operator == (ReadingStringOutput a, ReadingStringOutput b)
        {
            // The target is compared with object ==, which is reference equality, so two distinct
            // boxed targets never match even if they hold equal values.
            return a._outputTarget == b._outputTarget && 
                   a.OutputMode == b.OutputMode &&
                   a.EnableAlphabetReadingMapping == b.EnableAlphabetReadingMapping;
        }

        public static bool operator != (ReadingStringOutput a, ReadingStringOutput b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }

    internal class ReadingStringOutputConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                return true;

            if (destType == typeof(System.String))
                return true;

            return base.CanConvertTo(context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is ReadingStringOutput)
            {
                ReadingStringOutput v = (ReadingStringOutput)value;

                // If reflection finds no constructor with this signature, control falls through to
                // the base converter.
                System.Reflection.ConstructorInfo ctor = typeof(ReadingStringOutput).GetConstructor(
                    new Type[] { typeof(Control), typeof(ReadingStringOutputMode), typeof(bool) });

                if (ctor != null)
                    return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
                        ctor, new object[] { v.TargetControl, v.OutputMode, v.EnableAlphabetReadingMapping });
            }

            if (destinationType == typeof(string) && value is ReadingStringOutput)
            {
                ReadingStringOutput v = (ReadingStringOutput)value;

                // The none text is used both for the default value and whenever the target is not
                // a Control, even if the mode or the flag is set.
                if (v == ReadingStringOutput.None || v.TargetControl == null)
                    return SR<Strings>.GetString("Ime.NoneReadingStringOutput");

                // For example, a control named textBox1 with mapping on gives
                // "[ReadingStringOutput TargetControl=textBox1, OutputMode=<mode name>,
                // EnableAlphabetReadingMapping=True]".
                return "[ReadingStringOutput TargetControl=" + v.TargetControl.Name + ", OutputMode=" + v.OutputMode.ToString() 
                    + ", EnableAlphabetReadingMapping=" + v.EnableAlphabetReadingMapping.ToString() + "]";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) 
        { 
            return true; 
        }

        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            // The mode and the flag are unboxed, so both keys must be present with values of the
            // right type; a missing TargetControl simply gives a null target.
            return new ReadingStringOutput((Control)propertyValues["TargetControl"], 
                                        (ReadingStringOutputMode)propertyValues["OutputMode"], 
                                        (bool)propertyValues["EnableAlphabetReadingMapping"]);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Sorting fixes the grid order to target, then mode, then flag, rather than the
            // default order.
            return TypeDescriptor.GetProperties(value, attributes)
                .Sort(new string[] { "TargetControl", "OutputMode", "EnableAlphabetReadingMapping" });
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
