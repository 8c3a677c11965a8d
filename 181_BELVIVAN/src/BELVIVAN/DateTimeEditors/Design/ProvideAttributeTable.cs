/*
 * Registers design-time metadata for the three picker controls C1TimeEditor, C1DatePicker and
 * C1DateTimePicker in one hook override. For each control it hides some properties from the
 * property grid and names a type-level default binding property. It forces plain string conversion
 * on watermark text and sorts properties into the Common Properties, Brushes and Calendar
 * categories, flagging some as advanced. Date-valued properties get the DateTimeEditor, an inline
 * DatePicker whose SelectedDate is two-way bound to the property value. The final block attaches
 * each control's suggested-action provider and a documentation attribute; the providers refer to
 * properties by the same string names used here.
 */
using System;
using System.ComponentModel;
using BELVIVAN.Design.Common;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;

namespace BELVIVAN.DateTimeEditors.Design
{
    // See https://msdn.microsoft.com/en-us/library/hh680940.aspx for help adding custom metadata for your controls
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Attributes go in through two calls: AddCustomAttributes, which takes the short control
        /// name, and Builder.AddCustomAttributes, which takes the namespace-qualified type name.
        /// Each call takes an optional property name followed by one or more attributes, so a
        /// single call can attach a category and an editor together.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Main is called once for each of the three short control names, with null as the
            // second argument, before any attributes are added for that control.
            Main("C1TimeEditor", null);
            Main("C1DatePicker", null);
            Main("C1DateTimePicker", null);
            // used in all Pickers
            var _categoryCommonProperties = new CategoryAttribute("Common Properties");
            // This single instance is shared by every property flagged advanced below, across all
            // three controls.
            var _advancedEditorAttribute = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);
            // Every control puts its MouseOver, Focus and Pressed brushes and its button brushes
            // in this category, while the selection and caret brushes are hidden instead.
            var _brushes = new CategoryAttribute("Brushes");

            #region C1TimeEditor
            // Hide the following properties in the IDE, because the visibility are already handled in visual state.
            AddCustomAttributes("C1TimeEditor", "IsMouseOver", new BrowsableAttribute(false));
            AddCustomAttributes("C1TimeEditor", "IsFocused", new BrowsableAttribute(false));
            // SelectionBackground, SelectionForeground and CaretBrush are hidden too, so they
            // never appear under the Brushes category even though they are brushes.
            AddCustomAttributes("C1TimeEditor", "SelectionBackground", new BrowsableAttribute(false));
            AddCustomAttributes("C1TimeEditor", "SelectionForeground", new BrowsableAttribute(false));
            AddCustomAttributes("C1TimeEditor", "CaretBrush", new BrowsableAttribute(false));

            // make this bindable
            AddCustomAttributes("C1TimeEditor", new DefaultBindingPropertyAttribute("Value"));
            // No formatting for next properties setting, just use string.
            AddCustomAttributes("C1TimeEditor", "Watermark", new TypeConverterAttribute(typeof(StringConverter)));

            // common properties 
            AddCustomAttributes("C1TimeEditor", "IsReadOnly", _categoryCommonProperties);
            // ShowButtons and HandleUpDownKeys are placed in Common Properties only for
            // C1TimeEditor; the other pickers list different members there.
            AddCustomAttributes("C1TimeEditor", "ShowButtons", _categoryCommonProperties);
            AddCustomAttributes("C1TimeEditor", "HandleUpDownKeys", _categoryCommonProperties);
            // Passing both attributes puts ValidationDecoratorStyle in Common Properties and also
            // marks it advanced; the same pair is used for it on all three controls.
            AddCustomAttributes("C1TimeEditor", "ValidationDecoratorStyle", _categoryCommonProperties, _advancedEditorAttribute);

            // edit properties
            AddCustomAttributes("C1TimeEditor", "FocusCuesVisibility", _advancedEditorAttribute);
            // These cue properties get only the advanced flag and no category from this table, on
            // every control.
            AddCustomAttributes("C1TimeEditor", "DisabledCuesVisibility", _advancedEditorAttribute);

            // Brushes
            AddCustomAttributes("C1TimeEditor", "MouseOverBrush", _brushes);
            AddCustomAttributes("C1TimeEditor", "FocusBrush", _brushes);
            AddCustomAttributes("C1TimeEditor", "PressedBrush", _brushes);
            AddCustomAttributes("C1TimeEditor", "ButtonBackground", _brushes);
            AddCustomAttributes("C1TimeEditor", "ButtonForeground", _brushes);

            // calendar properties
            var _catCalendarAttribute = new CategoryAttribute("Calendar");
            // The Calendar category is declared just above inside this region and reused by the
            // C1DatePicker and C1DateTimePicker regions. A #region does not scope variables, so
            // the declaration must stay ahead of those later uses.
            AddCustomAttributes("C1TimeEditor", "Increment", _catCalendarAttribute);
            AddCustomAttributes("C1TimeEditor", "AllowNull", _catCalendarAttribute);
            AddCustomAttributes("C1TimeEditor", "Format", _catCalendarAttribute);
            AddCustomAttributes("C1TimeEditor", "CustomFormat", _catCalendarAttribute);
            // Watermark already carries the StringConverter attribute from above; this call adds
            // the category, so the property ends up with both.
            AddCustomAttributes("C1TimeEditor", "Watermark", _catCalendarAttribute);
            AddCustomAttributes("C1TimeEditor", "Mask", _catCalendarAttribute);
            AddCustomAttributes("C1TimeEditor", "Prompt", _catCalendarAttribute);
            // Value is also the default binding property declared for this control above.
            AddCustomAttributes("C1TimeEditor", "Value", _catCalendarAttribute);
            AddCustomAttributes("C1TimeEditor", "Minimum", _catCalendarAttribute);
            AddCustomAttributes("C1TimeEditor", "Maximum", _catCalendarAttribute);
            #endregion

            #region C1DatePicker
            // Hide the following properties in the IDE, because the visibility are already handled in visual state.
            AddCustomAttributes("C1DatePicker", "IsMouseOver", new BrowsableAttribute(false));
            AddCustomAttributes("C1DatePicker", "IsFocused", new BrowsableAttribute(false));

            // Hide the editor of the BlackoutDates property.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker", "BlackoutDates", new BrowsableAttribute(false));

            //DropDownButton Control
            AddCustomAttributes("C1DatePicker", "IsDropDownOpen", new BrowsableAttribute(false));

            // Hide the following properties
            AddCustomAttributes("C1DatePicker", "SelectionBackground", new BrowsableAttribute(false));
            AddCustomAttributes("C1DatePicker", "SelectionForeground", new BrowsableAttribute(false));
            AddCustomAttributes("C1DatePicker", "CaretBrush", new BrowsableAttribute(false));

            // make this bindable
            AddCustomAttributes("C1DatePicker", new DefaultBindingPropertyAttribute("SelectedDate"));
            // No formatting for next properties setting, just use string.
            AddCustomAttributes("C1DatePicker", "Watermark", new TypeConverterAttribute(typeof(StringConverter)));

            // common properties 
            AddCustomAttributes("C1DatePicker", "IsReadOnly", _categoryCommonProperties);
            // Text is placed under Common Properties only for C1DatePicker.
            AddCustomAttributes("C1DatePicker", "Text", _categoryCommonProperties);
            AddCustomAttributes("C1DatePicker", "ValidationDecoratorStyle", _categoryCommonProperties, _advancedEditorAttribute);
            // CalendarStyle, like ValidationDecoratorStyle, sits in Common Properties while also
            // being flagged advanced.
            AddCustomAttributes("C1DatePicker", "CalendarStyle", _categoryCommonProperties, _advancedEditorAttribute);

            // edit properties
            AddCustomAttributes("C1DatePicker", "FocusCuesVisibility", _advancedEditorAttribute);
            AddCustomAttributes("C1DatePicker", "DisabledCuesVisibility", _advancedEditorAttribute);

            // Brushes
            AddCustomAttributes("C1DatePicker", "MouseOverBrush", _brushes);
            AddCustomAttributes("C1DatePicker", "FocusBrush", _brushes);
            AddCustomAttributes("C1DatePicker", "PressedBrush", _brushes);
            AddCustomAttributes("C1DatePicker", "ButtonBackground", _brushes);
            AddCustomAttributes("C1DatePicker", "ButtonForeground", _brushes);

            // calendar properties
            AddCustomAttributes("C1DatePicker", "AllowNull", _catCalendarAttribute);
            // SelectedDateFormat is the one property that DatePickerSuggestedActionProvider
            // exposes, referenced there by this exact name.
            AddCustomAttributes("C1DatePicker", "SelectedDateFormat", _catCalendarAttribute);
            AddCustomAttributes("C1DatePicker", "CustomFormat", _catCalendarAttribute);
            AddCustomAttributes("C1DatePicker", "Watermark", _catCalendarAttribute);
            AddCustomAttributes("C1DatePicker", "Mask", _catCalendarAttribute);
            AddCustomAttributes("C1DatePicker", "Prompt", _catCalendarAttribute);
            AddCustomAttributes("C1DatePicker", "SelectedDate", _catCalendarAttribute);
            AddCustomAttributes("C1DatePicker", "FirstDayOfWeek", _catCalendarAttribute);
            AddCustomAttributes("C1DatePicker", "IsTodayHighlighted", _catCalendarAttribute);
            // DisplayDate, DisplayDateStart and DisplayDateEnd use the DateTimeEditor, so their
            // grid editor is a DatePicker bound two-way to the property value.
            AddCustomAttributes("C1DatePicker", "DisplayDate", _catCalendarAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)));
            AddCustomAttributes("C1DatePicker", "DisplayDateStart", _catCalendarAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)));
            AddCustomAttributes("C1DatePicker", "DisplayDateEnd", _catCalendarAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)));
            // This attaches the DateTimeEditor to SelectedDate together with the Calendar
            // category. SelectedDate is also the control's default binding property.
            AddCustomAttributes("C1DatePicker", "SelectedDate", _catCalendarAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)));
            #endregion

            #region C1DateTimePicker
            // Hide the following properties in the IDE, because the visibility are already handled in visual state.
            AddCustomAttributes("C1DateTimePicker", "IsMouseOver", new BrowsableAttribute(false));
            AddCustomAttributes("C1DateTimePicker", "IsFocused", new BrowsableAttribute(false));

            // Hide the editor of the BlackoutDates property.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker", "BlackoutDates", new BrowsableAttribute(false));

            // Hide the following properties
            AddCustomAttributes("C1DateTimePicker", "SelectionBackground", new BrowsableAttribute(false));
            AddCustomAttributes("C1DateTimePicker", "SelectionForeground", new BrowsableAttribute(false));
            AddCustomAttributes("C1DateTimePicker", "CaretBrush", new BrowsableAttribute(false));

            // make this bindable
            AddCustomAttributes("C1DateTimePicker", new DefaultBindingPropertyAttribute("DateTime"));
            // No formatting for next properties setting, just use string.
            AddCustomAttributes("C1DateTimePicker", "DateWatermark", new TypeConverterAttribute(typeof(StringConverter)));
            // C1DateTimePicker has separate date and time watermarks, and each gets the
            // StringConverter.
            AddCustomAttributes("C1DateTimePicker", "TimeWatermark", new TypeConverterAttribute(typeof(StringConverter)));

            // common properties 
            AddCustomAttributes("C1DateTimePicker", "IsReadOnly", _categoryCommonProperties);
            AddCustomAttributes("C1DateTimePicker", "ValidationDecoratorStyle", _categoryCommonProperties, _advancedEditorAttribute);

            // edit properties
            AddCustomAttributes("C1DateTimePicker", "FocusCuesVisibility", _advancedEditorAttribute);
            AddCustomAttributes("C1DateTimePicker", "DisabledCuesVisibility", _advancedEditorAttribute);

            // Brushes
            AddCustomAttributes("C1DateTimePicker", "MouseOverBrush", _brushes);
            AddCustomAttributes("C1DateTimePicker", "FocusBrush", _brushes);
            AddCustomAttributes("C1DateTimePicker", "PressedBrush", _brushes);
            AddCustomAttributes("C1DateTimePicker", "ButtonBackground", _brushes);
            AddCustomAttributes("C1DateTimePicker", "ButtonForeground", _brushes);

            // calendar properties
            AddCustomAttributes("C1DateTimePicker", "AllowNull", _catCalendarAttribute);
            // EditMode, DateTime and DateFormat are the names that
            // DateTimePickerSuggestedActionProvider passes to its PropertyActions. Keep them in
            // step with the strings in that provider when renaming.
            AddCustomAttributes("C1DateTimePicker", "EditMode", _catCalendarAttribute);
            // DateTime is also this control's default binding property, declared above.
            AddCustomAttributes("C1DateTimePicker", "DateTime", _catCalendarAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)));
            // MinDate and MaxDate use the same DatePicker-based editor as DateTime.
            AddCustomAttributes("C1DateTimePicker", "MinDate", _catCalendarAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)));
            AddCustomAttributes("C1DateTimePicker", "MaxDate", _catCalendarAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(DateTimeEditor)));
            AddCustomAttributes("C1DateTimePicker", "FirstDayOfWeek", _catCalendarAttribute);
            AddCustomAttributes("C1DateTimePicker", "DateFormat", _catCalendarAttribute);
            // TimeFormat has no matching suggested action; the provider lists only DateFormat
            // among the format properties.
            AddCustomAttributes("C1DateTimePicker", "TimeFormat", _catCalendarAttribute);
            #endregion

            // Suggested Actions
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker",
                new FeatureAttribute(typeof(DateTimePickerSuggestedActionProvider)));
            // Each control gets the same documentation attribute right after its FeatureAttribute.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DateTimePicker",
                new DocumentationAttribute("https://docs.example/wpf/online-datetimeeditors/overview.html"));
            // FeatureAttribute ties the control type to its provider class, whose Initialize
            // override fills the suggested-actions panel.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker",
                new FeatureAttribute(typeof(DatePickerSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1DatePicker",
                new DocumentationAttribute("https://docs.example/wpf/online-datetimeeditors/overview.html"));
            // The provider for C1TimeEditor exposes only Format, which is placed in the Calendar
            // category above.
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor",
                new FeatureAttribute(typeof(TimeEditorSuggestedActionProvider)));
            Builder.AddCustomAttributes("BELVIVAN.DateTimeEditors.C1TimeEditor",
                new DocumentationAttribute("https://docs.example/wpf/online-datetimeeditors/overview.html"));
        }
    }
}
