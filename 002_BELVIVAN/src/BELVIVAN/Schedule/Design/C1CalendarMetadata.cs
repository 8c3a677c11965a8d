/*
 * Supplies design-time metadata for the calendar controls through attribute table builders. Each
 * builder's constructor registers a callback keyed by a full type name, and that callback attaches
 * categories, editors, type converters, serialization settings and browsability to named
 * properties. A DateTime converter makes designer text conversion of dates use the invariant
 * culture, so values written to and read from markup do not depend on the machine's locale.
 */
using System;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Windows = System.Windows;
using C1.Util.Localization;

namespace BELVIVAN.Schedule.Design
{
    /// <summary>
    /// Describes how the helper object's day lists and work days are edited and serialized in the
    /// designer.
    /// </summary>
    internal class CalendarHelperMetadata : AttributeTableBuilder
    {
        public CalendarHelperMetadata()
        {
            // Registered directly on the builder rather than inside the helper's callback, so it
            // is not tied to the helper type.
            this.AddCustomAttributes("DateTime", new System.ComponentModel.TypeConverterAttribute(typeof(CustomDateTimeConverter)));
            this.AddCallback("BELVIVAN.Schedule.CalendarHelper", (callbackBuilder) =>
            {
                // WorkDays is written as a single markup attribute, converted to and from text by
                // WorkDaysConverter, and edited through WorkDaysEditor as an extended editor.
                callbackBuilder.AddCustomAttributes("WorkDays", 
                    new Windows.Markup.DesignerSerializationOptionsAttribute(Windows.Markup.DesignerSerializationOptions.SerializeAsAttribute),
                    new System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Visible),
                    new System.ComponentModel.EditorAttribute(typeof(WorkDaysEditor), typeof(ExtendedPropertyValueEditor)),
                    new System.ComponentModel.TypeConverterAttribute(typeof(WorkDaysConverter)));

                // Content visibility makes the designer serialize the items of the existing
                // collection instead of assigning a new one; WeekendExceptions below gets the same
                // three attributes.
                callbackBuilder.AddCustomAttributes("Holidays", new System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content),
                                                                new System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.CollectionConverter)),
                                                                new System.ComponentModel.EditorAttribute(typeof(DayListEditor), typeof(ExtendedPropertyValueEditor)));

                callbackBuilder.AddCustomAttributes("WeekendExceptions", new System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content),
                                                                new System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.CollectionConverter)), 
                                                                new System.ComponentModel.EditorAttribute(typeof(DayListEditor), typeof(ExtendedPropertyValueEditor)));
                
                // Hides these names from the property list, on the same callback builder that
                // received the attributes above.
                ProvideAttributeTableBase.BrowsableFalse(callbackBuilder, new System.Collections.Generic.List<string>() { "WorkDays", "NoWorkingDays", "Info", "FullMonthNames", "FullDayNames" });
            });
        }
    }

    /// <summary>
    /// Pins conversions to and from text to the invariant culture and keeps the caller's culture
    /// for all other conversions, so markup written on one locale reads back the same on another.
    /// </summary>
    internal class CustomDateTimeConverter : System.ComponentModel.DateTimeConverter
    {
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only string output is pinned; other destination types, such as an InstanceDescriptor
            // for code generation, still get the supplied culture.
            if (destinationType == typeof(string))
            {
                return base.ConvertTo(context, System.Globalization.CultureInfo.InvariantCulture, value, destinationType);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Non-string input goes to the base converter with the supplied culture unchanged.
            if (value is string)
            {
                return base.ConvertFrom(context, System.Globalization.CultureInfo.InvariantCulture, value);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Sorts the calendar's properties into View and Calendar categories, hides its date-selection
    /// properties and marks its style, panel and template members as advanced.
    /// </summary>
    internal class CalendarMetadata : AttributeTableBuilder
    {
        public CalendarMetadata()
        {
            this.AddCallback("BELVIVAN.Schedule.C1Calendar", (callbackBuilder) =>
            {
                // These names are matched exactly as written.
                var hiddenProperties = new System.Collections.Generic.List<string>() { "Year", "Month", "SelecteDate", "SelectedDates", "BoldedDates" };
                ProvideAttributeTableBase.BrowsableFalse(callbackBuilder, hiddenProperties);

                var style_cat = new C1CategoryAttribute("View");
                var browsable_attr = new System.ComponentModel.BrowsableAttribute(true);
                // Theme and RequestedTheme are shown in the View category and serialized with
                // Visible visibility.
                callbackBuilder.AddCustomAttributes("Theme", style_cat, browsable_attr,
                                                             new System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Visible));
                callbackBuilder.AddCustomAttributes("RequestedTheme", style_cat, browsable_attr,
                                                                      new System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Visible));

                // The Advanced state lets editors show the following style, panel and template
                // properties only when advanced members are displayed.
                var editor_attr = new System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced);

                callbackBuilder.AddCustomAttributes("DaySlotStyle", style_cat, editor_attr);
                callbackBuilder.AddCustomAttributes("DaysPanel", style_cat, editor_attr);
                callbackBuilder.AddCustomAttributes("DaySlotTemplate", style_cat, editor_attr);

                callbackBuilder.AddCustomAttributes("DaysOfWeekPanel", style_cat, editor_attr);
                callbackBuilder.AddCustomAttributes("DayOfWeekSlotTemplate", style_cat, editor_attr);
                callbackBuilder.AddCustomAttributes("DayOfWeekSlotStyle", style_cat, editor_attr);

                callbackBuilder.AddCustomAttributes("MonthCalendarStyle", style_cat, editor_attr);
                callbackBuilder.AddCustomAttributes("MonthSlotStyle", style_cat, editor_attr);
                callbackBuilder.AddCustomAttributes("MonthsPanel", style_cat, editor_attr);

                callbackBuilder.AddCustomAttributes("Template", style_cat, editor_attr);

                // MinDate and MaxDate both use the shared DateTimeEditor from the common design
                // namespace.
                var cat_calendar = new C1CategoryAttribute("Calendar");
                callbackBuilder.AddCustomAttributes("CalendarHelper", cat_calendar);
                callbackBuilder.AddCustomAttributes("MinDate", cat_calendar, PropertyValueEditor.CreateEditorAttribute(typeof(BELVIVAN.Design.Common.DateTimeEditor)));
                callbackBuilder.AddCustomAttributes("MaxDate", cat_calendar, PropertyValueEditor.CreateEditorAttribute(typeof(BELVIVAN.Design.Common.DateTimeEditor)));
            });
        }
    }
}
