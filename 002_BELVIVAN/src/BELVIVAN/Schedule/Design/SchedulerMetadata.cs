/*
 * Registers design-time metadata for the scheduler control through a single callback keyed by its
 * full type name. The callback attaches attributes to the control's properties by name. It hands a
 * list of properties to a shared helper, and sorts others into the Common Properties, View and
 * Calendar categories. It marks some view properties as browsable and serialized and the per-view
 * styles and templates as advanced, and gives Start and End a date-time editor. Property names are
 * plain strings, so the compiler does not check them against the control.
 */
using System.ComponentModel;
using System.Collections.Generic;
using BELVIVAN.Schedule;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using C1.Util.Localization;

namespace BELVIVAN.Schedule.Design
{
    internal class SchedulerMetadata : AttributeTableBuilder
    {
        public SchedulerMetadata()
        {
            // Because the type is named by string, no typeof reference to it is needed here. The
            // lambda runs when the designer requests metadata for that type, not when this builder
            // is constructed.
            AddCallback("BELVIVAN.Schedule.C1Scheduler", v =>
            {
                #region Browsable(false)
                // These names are passed, together with the callback builder, to
                // ProvideAttributeTableBase.BrowsableFalse. None of them is given a category
                // further down.
                var browsableFalse = new List<string>
                {                        
                    "ActiveReminders",
                    "VisualIntervals", 
                    "VisualIntervalGroups", 
                    "VisualIntervalsView", 
                    "SelectedDateTime",
                    "SelectedDateTimeInterval",
                    "SelectedIntervalAppointment",
                    "SelectedAppointment",
                    "VisualStartTime",
                    "VisibleDates",
                    "VisualTimeSpan",
                    "VisualEndTime",
                    "SmallVisualIntervalScale",
                    "VisualIntervalScale",
                    "VisualIntervalGroupDescriptions",
                    "VisualIntervalGroupStyles",
                    "ViewStyleSelector",
                    "VisualIntervalTemplate",
                    "VisualIntervalPanel",
                    "LargeStartTimeChange",
                    "SmallStartTimeChange",
                    "HasVisibleAppointments",
                    "BoldedDates",
                    "SelectedVisualInterval",
                    "NestedSetters",
                    "IsGrouped",
                    "GroupItems",
                    "VisibleGroupItems",
                    "TotalGroupItem",
                    "AppointmentComparison",
                    "StatusComparison"
                };
                ProvideAttributeTableBase.BrowsableFalse(v, browsableFalse);
                #endregion

                #region Category(Common)
                // One attribute instance is shared by every property in this group. The declared
                // type shows that C1CategoryAttribute can be assigned to CategoryAttribute.
                CategoryAttribute categoryCommon = new C1CategoryAttribute("Common Properties");
                v.AddCustomAttributes("Settings", categoryCommon);
                v.AddCustomAttributes("ShowWorkTimeOnly", categoryCommon);
                v.AddCustomAttributes("AllDayAreaHeight", categoryCommon);
                v.AddCustomAttributes("IsDragDropDisabled", categoryCommon);
                v.AddCustomAttributes("IsInPlaceEditingDisabled", categoryCommon);
                v.AddCustomAttributes("NextAppointmentText", categoryCommon);
                v.AddCustomAttributes("PreviousAppointmentText", categoryCommon);
                v.AddCustomAttributes("EmptyGroupName", categoryCommon);
                v.AddCustomAttributes("GroupBy", categoryCommon);
                v.AddCustomAttributes("GroupPageSize", categoryCommon);
                v.AddCustomAttributes("ShowEmptyGroupItem", categoryCommon);
                v.AddCustomAttributes("IsTotalGroupItemEnabled", categoryCommon);
                v.AddCustomAttributes("ShowNavigationPanels", categoryCommon);                
                #endregion

                #region Category(View)
                var categoryView = new C1CategoryAttribute("View");
                // Only the four properties on the next lines get an explicit Browsable(true). They
                // also get DesignerSerializationVisibility.Visible, which tells the designer to
                // write their values out.
                var browsableTrue = new BrowsableAttribute(true);

                v.AddCustomAttributes("ViewType", categoryView, browsableTrue, new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible));
                v.AddCustomAttributes("Style", categoryView, browsableTrue, new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible));
                v.AddCustomAttributes("Theme", categoryView, browsableTrue, new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible));
                v.AddCustomAttributes("RequestedTheme", categoryView, browsableTrue, new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible));

                // The value is EditorBrowsableState.Advanced, not Never. The per-view styles and
                // the templates below share it, and they also stay in the View category.
                var editorBrowsableFalse = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);

                v.AddCustomAttributes("MonthStyle", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("TimeLineStyle", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("WeekStyle", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("WorkingWeekStyle", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("OneDayStyle", categoryView, editorBrowsableFalse);                

                // The templates get the same View category and Advanced state as the per-view
                // styles above.
                v.AddCustomAttributes("EditAppointmentTemplate", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("EditRecurrenceTemplate", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("IntervalAppointmentTemplate", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("GroupHeaderTemplate", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("SelectFromListTemplate", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("ShowRemindersTemplate", categoryView, editorBrowsableFalse);
                v.AddCustomAttributes("Template", categoryView, editorBrowsableFalse);
                #endregion

                #region Category(Calendar)
                var categoryCalendar = new C1CategoryAttribute("Calendar");
                v.AddCustomAttributes("CalendarHelper", categoryCalendar);
                // Start and End each get an editor attribute naming DateTimeEditor. The other
                // Calendar properties get no editor attribute here, only the category.
                v.AddCustomAttributes("Start", categoryCalendar, PropertyValueEditor.CreateEditorAttribute(typeof(BELVIVAN.Design.Common.DateTimeEditor)));
                v.AddCustomAttributes("End", categoryCalendar, PropertyValueEditor.CreateEditorAttribute(typeof(BELVIVAN.Design.Common.DateTimeEditor)));
                v.AddCustomAttributes("DayViewDayHeaderFormat", categoryCalendar);
                v.AddCustomAttributes("WeekViewDayHeaderFormat", categoryCalendar);
                v.AddCustomAttributes("MonthViewDayHeaderMonthFormat", categoryCalendar);
                v.AddCustomAttributes("MonthViewDayHeaderDayFormat", categoryCalendar);
                v.AddCustomAttributes("MonthViewHeaderFormat", categoryCalendar);
                v.AddCustomAttributes("TimeFormat", categoryCalendar); 
                #endregion
            });
        }
    }
}
