/*
 * Type converters that shape how Gantt objects look and are edited in a property grid. Several fix
 * the display order of an object's properties by sorting its descriptor collection against a fixed
 * list of names. FieldStyleConverter also builds an InstanceDescriptor from the object's Field and
 * FieldName values so designer serialization can recreate it. CalendarPropertyConverter and
 * ColumnPropertyConverter map a display string to an object found by name: a custom calendar of a
 * Task's schedule, or a column of a BarStyle's view. For both, null stands for the default
 * calendar or for no column and is shown as a localized placeholder. ColumnDataTypeConverter
 * offers a fixed list of system types and writes their names without the leading namespace.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Linq;
using C1.GanttView;
using C1.Schedule.Localization;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    // Converter for the BarStyle type descriptor
    internal class BarStyleConverter : TypeConverter
    {
        /// <summary>
        /// Returning true makes the property grid call GetProperties, so a bar style can be
        /// expanded into its sub-properties.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,
            Attribute[] attributes)
        {
            // pdc stays null when value is null, and null is then returned, so nothing is listed
            // for a missing object.
            PropertyDescriptorCollection pdc = null;
            if (value != null)
                pdc = TypeDescriptor.GetProperties(value, attributes);
            // Sort puts the listed names first in the given order, and any property not named
            // follows in the collection's default order.
            if (pdc != null)
                pdc = pdc.Sort(new[] { 
					"BarType", "BarShape", "BarPattern", "BarColor",
					"StartShape", "StartPattern", "StartColor",
					"EndShape", "EndPattern", "EndColor",
					"LeftText1", "LeftText2", "RightText1", "RightText2",
					"TopText1", "TopText2","BottomText1", "BottomText2"});
            return pdc;
        }
    }

    // Converter for the Field style type descriptor
    internal class FieldStyleConverter : CustomConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Reporting InstanceDescriptor support lets designer code serialization write the
            // style as a constructor call instead of a series of property assignments.
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null && destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                // The values read for Field and FieldName become the constructor arguments, in
                // that order.
                object val1 = GetPropertyValue(value, "Field");
                object val2 = GetPropertyValue(value, "FieldName");
                // The constructor is chosen by the runtime type of the Field value plus string, so
                // the style type needs a matching (field, string) constructor. Passing false for
                // isComplete means the constructor call alone does not fully describe the object.
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
                    value.GetType().GetConstructor(new[] { val1.GetType(), typeof(string) }), new[] { val1, val2 }, false);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,
            Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = null;
            if (value != null)
                pdc = TypeDescriptor.GetProperties(value, attributes);
            if (pdc != null)
                pdc = pdc.Sort(new[] { "Field", "FieldName", "BackColor", "Font", "ForeColor" });
            return pdc;
        }

    }

    // Converter for the BaseWorktWeek type descriptor
    internal class BaseWorkWeekConverter : GenericExpandableConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // The base converter supplies the collection here, so the result can be null and is
            // checked before sorting.
            PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);

            // Orders the seven daily time entries from Sunday to Saturday, rather than in
            // alphabetical order.
            if (pdc != null)
                pdc = pdc.Sort(new[] { 
					"SundayTimes", "MondayTimes", "TuesdayTimes", "WednesdayTimes",
					"ThursdayTimes", "FridayTimes", "SaturdayTimes" });

            return pdc;
        }
    }

    // Converter for the CalendarExceptions type descriptor
    internal class CalendarExceptionConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = null;
            if (value != null)
                pdc = TypeDescriptor.GetProperties(value, attributes);
            // Puts the date range and occurrence count first and the five numbered interval
            // entries last.
            if (pdc != null)
                pdc = pdc.Sort(new[] { 
					"StartDate", "Occurrences", "FinishDate", 
					"Name", "RecurrencePattern", "Workday", 
					"Interval_1", "Interval_2", "Interval_3", "Interval_4", "Interval_5" });
            return pdc;
        }
    }

    // Converter for the Project.Calendar property type descriptor
    internal class CalendarPropertyConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            // Accepting strings lets a calendar be chosen by typing or picking its name in the
            // property grid.
            if (type.Equals(typeof(string)))
                return true;
            return base.CanConvertFrom(context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Name lookup needs the edited object to be a Task, because the candidate calendars
            // come from its project's view schedule; any other case goes to the base converter.
            if (value is string && context != null && context.Instance is Task)
            {
                string str = (string)value;
                // The localized "(Default)" text maps back to null, the default calendar.
                // ConvertTo produces the same text for null, so the value survives a round trip.
                if (str == C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "DefaultCalendar", "(Default)", null))
                    return null;

                C1.GanttView.Schedule schedule = ((Task)context.Instance).Project.View.Schedule;
                if (schedule != null)
                {
                    // The first calendar whose Name equals the string exactly is returned. If no
                    // name matches, control falls through to the base converter.
                    foreach (CustomCalendar calendar in schedule.CustomCalendars)
                        if (calendar.Name == str)
                            return calendar;
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
                                         Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType == typeof(string))
            {
                // Null, the default calendar, is shown as the localized placeholder. A
                // CustomCalendar is shown by its Name.
                if (value == null)
                    return C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "DefaultCalendar", "(Default)", null);
                if (value is CustomCalendar)
                    return ((CustomCalendar)value).Name;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive standard values restrict the grid to a drop-down list, so only the default
            // or an existing calendar can be chosen.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Stays null, meaning no list, when the context is missing, is not a Task, or the
            // schedule is null.
            StandardValuesCollection collection = null;
            if (context != null && context.Instance is Task)
            {
                C1.GanttView.Schedule schedule = ((Task)context.Instance).Project.View.Schedule;
                if (schedule != null)
                {
                    Collection<CustomCalendar> sourceCollection = schedule.CustomCalendars;
                    ArrayList list = new ArrayList(sourceCollection.Count);

                    // Null is added first, so the default calendar always heads the list, even
                    // when no custom calendars exist.
                    list.Add(null); // the default calendar - always do this
                    foreach (CustomCalendar calendar in sourceCollection)
                        if (calendar.Name.Length > 0)
                            list.Add(calendar);
                    collection = new StandardValuesCollection(list);
                }
            }

            return collection;
        }
    }

    /// <summary>
    /// Offers the fixed type list in _sysTypes as the choices for a column's data type and converts
    /// between a short type name and a Type.
    /// </summary>
    internal class ColumnDataTypeConverter : TypeListConverter
    {
        // explicitly provide the list of types so it is in the proper order and includes unsigned types
        private static Type[] _sysTypes = new Type[]
        {
            typeof(object), typeof(string), typeof(DateTime), typeof(Decimal),
            typeof(Int32), typeof(Double), typeof(Boolean), typeof(Byte),
            typeof(Char), typeof(Int16), typeof(Int64), typeof(float),
            typeof(UInt16), typeof(UInt32), typeof(UInt64),
        };

        public ColumnDataTypeConverter()
            : base(_sysTypes)
        {
        }

        // Indicates whether this converter can convert an object in the given source type to the native type of the converter using the context.
        public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
        {
            // Strings are accepted so that a type name typed in the grid can be turned into a
            // Type.
            return type == typeof(string) || base.CanConvertFrom(ctx, type);
        }

        // Converts the given object to the converter's native type using the context.
        public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
        {
            if (obj is string)
            {
                string fullName = (string)obj;
                // A name without a dot gets the System namespace prefix. For example, "Int32"
                // becomes "System.Int32" and resolves to typeof(int), while a name that already
                // contains a dot is used as given. Type.GetType returns null when no type matches.
                if (fullName.IndexOf('.') < 0)
                    fullName = "System." + fullName;// add the System namespace
                return Type.GetType(fullName);
            }
            return base.ConvertFrom(ctx, ci, obj);
        }

        // Converts the given object to the specified type, using the specified context and culture information.
        public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo ci, object obj, Type type)
        {
            if (type == typeof(string))
            {
                // A null type is written as the name of object.
                if (obj == null)
                    obj = typeof(object);

                string fullName = obj.ToString();
                // Everything up to and including the first dot is removed. For example,
                // "System.Int32" becomes "Int32", which ConvertFrom turns back into the same type.
                int idx = fullName.IndexOf('.');
                if (idx > -1)
                    fullName = fullName.Substring(idx + 1); // remove the System namespace

                return fullName;
            }
            return base.ConvertTo(ctx, ci, obj, type);
        }
    }

    /// <summary>
    /// Maps a BarStyle's column reference to and from the column's caption, with null standing for
    /// no column.
    /// </summary>
    internal class ColumnPropertyConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string)))
                return true;
            return base.CanConvertFrom(context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Lookup only works when the edited object is a BarStyle, because the candidate
            // columns come from its view.
            if (value is string && context != null && context.Instance is BarStyle)
            {
                string str = (string)value;
                // The localized "(none)" text maps to null. ConvertTo writes null as the same
                // text.
                if (str == C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "NoneListItem", "(none)", null))
                    return null;

                RenvaLin ganttView = ((BarStyle)context.Instance).View;
                if (ganttView != null)
                {
                    // The first column whose Caption equals the string is returned. With duplicate
                    // captions, later columns cannot be chosen by text.
                    foreach (BaseColumn column in ganttView.Columns)
                    {
                        if (column.Caption == str)
                            return column;
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType == typeof(string))
            {
                if (value == null)
                    return C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "NoneListItem", "(none)", null);
                if (value is BaseColumn)
                    return ((BaseColumn)value).Caption;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            StandardValuesCollection collection = null;
            // Returns null, meaning no list, unless the edited object is a BarStyle whose View is
            // set.
            if (context != null && context.Instance is BarStyle)
            {
                RenvaLin ganttView = ((BarStyle)context.Instance).View;
                if (ganttView != null)
                {
                    ArrayList list = new ArrayList();

                    // Null is added first, so "(none)" always heads the drop-down list.
                    list.Add(null); // the None column - always do this
                    foreach (BaseColumn column in ganttView.Columns)
                    {
                        // Columns with an empty caption are left out, since an empty caption could
                        // not be told apart in the list.
                        if (column.Caption.Length > 0)
                            list.Add(column);
                    }
                    collection = new StandardValuesCollection(list);
                }
            }

            return collection;
        }

    }

}
