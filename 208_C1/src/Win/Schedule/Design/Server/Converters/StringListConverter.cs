/*
 * Base for string converters that give the property grid a drop-down of fixed values. A subclass
 * calls SetList, normally from its constructor, to store the values and the exclusivity flag,
 * which the three overrides then report. Until SetList runs, no standard values are offered.
 */
using System.ComponentModel;

namespace C1.Win.Schedule.Design.Server.Converters
{
    internal abstract class StringListConverter : StringConverter
    {
        protected TypeConverter.StandardValuesCollection? _common;
        /// <summary>
        /// When false, the editor also accepts text that is not in the list.
        /// </summary>
        protected bool _exclusive;

        protected void SetList(bool exclusive, string[] values)
        {
            _common = new TypeConverter.StandardValuesCollection(values);
            _exclusive = exclusive;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext? ctx)
        {
            return (_common != null);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext? ctx)
        {
            return _exclusive;
        }

        public override TypeConverter.StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? ctx)
        {
            return _common;
        }
    }
}
