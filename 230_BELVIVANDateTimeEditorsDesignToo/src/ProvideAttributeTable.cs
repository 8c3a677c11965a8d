/*
 * Builds the design-time metadata table that Visual Studio reads for the time editor, date picker
 * and date-time picker controls. The single override, AttributeTableHook, calls
 * Builder.AddCustomAttributes over and over, naming each control by its full type-name string and,
 * where given, one property by name. Renaming a control or a property therefore means editing
 * these strings by hand. For each control the table hides runtime-state and selection properties,
 * names the default binding property, sorts the rest into Common, Brushes and a shared Calendar
 * category, and gives date values a custom editor. The last calls attach suggested-action
 * providers and a help page to each control.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using BELVIVAN.Core.DesignTools;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;

namespace BELVIVAN.DateTimeEditors.DesignTools
{
    /// <summary>
    /// Registers design attributes used by Visual Studio on design controls.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Registers design attributes used by Visual Studio on design controls.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Despite its name, this local holds an EditorBrowsableAttribute with state Advanced,
            // not a BrowsableAttribute. It is the one shared instance passed wherever a property
            // should stay listed but be treated as advanced. In a new expression C# looks up only
            // types, so the new BrowsableAttribute(false) calls below still build the
            // System.ComponentModel type and are not affected by this variable.
            var BrowsableAttribute = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);
            #region C1TimeEditor
            // BrowsableAttribute(false) removes a property from the designer's property window
            // entirely, unlike the advanced marking, which keeps it listed. The same state flags
            // and selection brushes are hidden on all three controls.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "IsMouseOver", new Attribute[] { new BrowsableAttribute(false)});
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "IsFocused", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "SelectionBackground", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "SelectionForeground", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "CaretBrush", new Attribute[] { new BrowsableAttribute(false) });

            // This call passes no property name, so the attribute goes on the type itself. It
            // names Value as the property a designer binds to by default; the two pickers name
            // SelectedDate and DateTime instead.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", new DefaultBindingPropertyAttribute("Value"));
            // StringConverter makes the property window edit Watermark as plain text. Watermark is
            // registered again in the Calendar block below, and the two calls together give it
            // both attributes.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "Watermark", new Attribute[] { new TypeConverterAttribute(typeof(StringConverter)) });

            // CategoryAttributeEx.Common and CategoryAttributeEx.Brushes are shared category
            // instances from the core design-tools library. Reusing them groups these properties
            // under the same headings on every control.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "IsReadOnly", new Attribute[] { CategoryAttributeEx.Common });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "ShowButtons", new Attribute[] { CategoryAttributeEx.Common });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "HandleUpDownKeys", new Attribute[] { CategoryAttributeEx.Common });
            // ValidationDecoratorStyle gets both the Common category and the advanced marking, so
            // it appears in Common but among the advanced entries. The two cue-visibility
            // properties below get only the advanced marking and no category here.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "ValidationDecoratorStyle", new Attribute[] { CategoryAttributeEx.Common, BrowsableAttribute });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "FocusCuesVisibility", new Attribute[] { BrowsableAttribute });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "DisabledCuesVisibility", new Attribute[] { BrowsableAttribute });

            // The mouse-over, focus, pressed and button brushes go under the shared Brushes
            // category, with the same five properties on all three controls.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "MouseOverBrush", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "FocusBrush", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "PressedBrush", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "ButtonBackground", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "ButtonForeground", new Attribute[] { CategoryAttributeEx.Brushes });

            // This instance is declared inside the C1TimeEditor region but reused by both regions
            // after it, so it must stay ahead of them. Its heading string is the one place to
            // rename the Calendar group for all three controls.
            CategoryAttribute calender = new CategoryAttribute("Calendar");

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "Increment", new Attribute[] { calender});
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "AllowNull", new Attribute[] { calender});
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "Format", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "CustomFormat", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "Watermark", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "Mask", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "Prompt", new Attribute[] { calender });

            // Value, Minimum and Maximum get only the category and keep the property window's
            // default editor, unlike the date properties of the two pickers, which get
            // DateTimeEditor.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "Value", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "Minimum", new Attribute[] {calender});
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", "Maximum", new Attribute[] { calender });
            #endregion

            #region C1DatePicker
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "IsMouseOver", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "IsFocused", new Attribute[] { new BrowsableAttribute(false) });
            // BlackoutDates and IsDropDownOpen are both hidden on the date picker. The date-time
            // picker below hides BlackoutDates but not IsDropDownOpen.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "BlackoutDates", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "IsDropDownOpen", new Attribute[] { new BrowsableAttribute(false) });

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "SelectionBackground", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "SelectionForeground", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "CaretBrush", new Attribute[] { new BrowsableAttribute(false) });

            // SelectedDate is the default binding target for the date picker.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", new DefaultBindingPropertyAttribute("SelectedDate"));
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "Watermark", new Attribute[] { new TypeConverterAttribute(typeof(StringConverter)) });

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "IsReadOnly", new Attribute[] { CategoryAttributeEx.Common });
            // Text is placed under Common only on the date picker; the other two controls register
            // no Text entry.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "Text", new Attribute[] { CategoryAttributeEx.Common });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "ValidationDecoratorStyle", new Attribute[] { CategoryAttributeEx.Common, BrowsableAttribute });
            // CalendarStyle, like ValidationDecoratorStyle, is in Common and also marked advanced.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "CalendarStyle", new Attribute[] { CategoryAttributeEx.Common, BrowsableAttribute });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "FocusCuesVisibility", new Attribute[] { BrowsableAttribute });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "DisabledCuesVisibility", new Attribute[] { BrowsableAttribute });

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "MouseOverBrush", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "FocusBrush", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "PressedBrush", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "ButtonBackground", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "ButtonForeground", new Attribute[] { CategoryAttributeEx.Brushes });

            // In place of the time editor's Increment, Format, Value and range, the date picker's
            // Calendar group holds SelectedDateFormat and the date and display properties below.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "AllowNull", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "SelectedDateFormat", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "CustomFormat", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "Watermark", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "Mask", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "Prompt", new Attribute[] { calender });

            // SelectedDate is registered here and again in the editor block below; the later call
            // is the one that carries the DateTimeEditor.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "SelectedDate", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "FirstDayOfWeek", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "IsTodayHighlighted", new Attribute[] { calender });
            // CreateEditorAttribute wraps DateTimeEditor in an editor attribute. The property
            // window then uses that editor for DisplayDate, DisplayDateStart, DisplayDateEnd and
            // SelectedDate instead of its default value editor.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "DisplayDate", new Attribute[] { calender, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "DisplayDateStart", new Attribute[] { calender, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "DisplayDateEnd", new Attribute[] { calender, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "SelectedDate", new Attribute[] { calender, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)) });

            #endregion

            #region C1DateTimePicker

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "IsMouseOver", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "IsFocused", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "BlackoutDates", new Attribute[] { new BrowsableAttribute(false) });

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "SelectionBackground", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "SelectionForeground", new Attribute[] { new BrowsableAttribute(false) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "CaretBrush", new Attribute[] { new BrowsableAttribute(false) });

            // DateTime is the default binding target here. Because this control has separate date
            // and time watermarks, each one gets its own StringConverter.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", new DefaultBindingPropertyAttribute("DateTime"));
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "DateWatermark", new Attribute[] { new TypeConverterAttribute(typeof(StringConverter)) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "TimeWatermark", new Attribute[] { new TypeConverterAttribute(typeof(StringConverter)) });

            // This control has no Text, CalendarStyle or ShowButtons entries, so its Common group
            // holds only IsReadOnly and ValidationDecoratorStyle.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "IsReadOnly", new Attribute[] { CategoryAttributeEx.Common });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "ValidationDecoratorStyle", new Attribute[] { CategoryAttributeEx.Common, BrowsableAttribute });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "FocusCuesVisibility", new Attribute[] { BrowsableAttribute });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "DisabledCuesVisibility", new Attribute[] { BrowsableAttribute });

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "MouseOverBrush", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "FocusBrush", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "PressedBrush", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "ButtonBackground", new Attribute[] { CategoryAttributeEx.Brushes });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "ButtonForeground", new Attribute[] { CategoryAttributeEx.Brushes });

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "AllowNull", new Attribute[] { calender });
            // EditMode is the only Calendar entry here that the other two controls do not share.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "EditMode", new Attribute[] { calender });

            // DateTime, MinDate and MaxDate use DateTimeEditor in the property window, just as the
            // date picker's date properties do.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "DateTime", new Attribute[] { calender, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "MinDate", new Attribute[] { calender, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)) });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "MaxDate", new Attribute[] { calender, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)) });
            // FirstDayOfWeek, DateFormat and TimeFormat join Calendar without a custom editor.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "FirstDayOfWeek", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "DateFormat", new Attribute[] { calender });
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "TimeFormat", new Attribute[] { calender });
            #endregion
            // FeatureAttribute attaches a provider type to the control, and the designer creates
            // it to offer suggested actions. Each picker gets a binding provider and a general
            // provider, while the time editor gets only the general one.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", new FeatureAttribute(typeof(DateTimePickerBindingSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", new FeatureAttribute(typeof(DateTimePickerSuggestedActionProvider)));
            // DocumentationAttribute links a help page to the control. All three controls point at
            // the same page.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", new DocumentationAttribute("https://docs.vendor.example/wpf/online-datetimeeditors/overview.html"));

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", new FeatureAttribute(typeof(DatePickerBindingSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", new FeatureAttribute(typeof(DatePickerSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", new DocumentationAttribute("https://docs.vendor.example/wpf/online-datetimeeditors/overview.html"));

            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", new FeatureAttribute(typeof(TimeEditorSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor", new DocumentationAttribute("https://docs.vendor.example/wpf/online-datetimeeditors/overview.html"));


        }
    }
}
