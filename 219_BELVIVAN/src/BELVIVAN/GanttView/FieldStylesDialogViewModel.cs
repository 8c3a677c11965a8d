/*
 * Backs a dialog that edits the per-field text styles of the selected Gantt tasks. The constructor
 * lists the fields that can be styled: an All entry, the built-in task fields and one entry per
 * custom field column. It copies the selected task's field styles into a working list and selects
 * the field that matches the grid's current column. Choosing a field through CurrentField finds or
 * creates that field's style, makes it the current style and re-raises every style property so
 * bindings read it again. Property setters edit that style in place and mark the dialog modified;
 * the apply command sends the whole working list with the selected tasks to a
 * ChangeFieldStylesCommand and then closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.GanttView;
using BELVIVAN.ColorPicker;
using BELVIVAN.Core;
using BELVIVAN.Localization;
using BELVIVAN.Grid;
using System;
using C1.DataCollection;
using System.Linq;
using BELVIVAN.Input;

namespace BELVIVAN.GanttView
{
    internal class FieldStylesDialogViewModel : GanttViewDialogViewModel
    {
        /// <summary>
        /// Chooses between the field combo box and a plain text label; it drives FieldLabelText,
        /// ComboBoxVisibility and TextBlockVisibility, and the apply-to-all copy in
        /// ExcuteApplyCommand runs only while it is false. The constructor sets it to true.
        /// </summary>
        private bool showCombox = false;
        /// <summary>
        /// Set by the first style edit through SetModified and never cleared here; once set, the
        /// select-all box reads checked and is disabled, and the apply command always sends the
        /// styles.
        /// </summary>
        private bool isModified = false;
        /// <summary>
        /// The user's own choice for the select-all box, kept apart from isModified so that the
        /// getter can combine both.
        /// </summary>
        private bool isSelectedAll = false;

        private string multiColumns;

        private GanttViewEnumItem currentField;

        /// <summary>
        /// Tasks that receive the styles on apply; the number of tasks also decides
        /// ShowApplyAllTasks.
        /// </summary>
        private C1.GanttView.Task[] selectedTasks;

        /// <summary>
        /// Decorations shown by the preview; refreshed from the current style when Underline or
        /// Strikethrough changes.
        /// </summary>
        private TextDecorationCollection textDecoration;

        private List<GanttViewEnumItem> styleFieldsItems;

        /// <summary>
        /// Working copies of the field styles; edits land here and reach the tasks only through the
        /// apply command.
        /// </summary>
        private List<FieldStyle> styleFields;

        /// <summary>
        /// A non-null style returned by FindCurrentStyle is also placed in styleFields, so edits
        /// made through the properties change the list that the apply command sends.
        /// </summary>
        private FieldStyle currentStyle;

        /// <summary>
        /// Clone of the task's style for StyleField.All, or null; it supplies the fallback colours
        /// and is the template for fields that have no style of their own.
        /// </summary>
        private FieldStyle allStyle;

        public string FieldLabelText
        {
            get
            {
                return !showCombox
                    ? C1Localizer.GetString("BELVIVAN.GanttView", "FieldStylesDialog", "Text_Fields", "Fields:")
                    : C1Localizer.GetString("BELVIVAN.GanttView", "FieldStylesDialog", "Text_Field", "Field:");
            }
        }

        public string MulitTaskNames
        {
            get { return multiColumns; }
        }

        public List<GanttViewEnumItem> FieldStylesData
        {
            get { return styleFieldsItems; }
        }

        public Visibility ComboBoxVisibility
        {
            get { return !showCombox ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility TextBlockVisibility
        {
            get { return !showCombox ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool SelectedAllEnable
        {
            get { return !isModified; }
        }

        public bool SelectedAllChecked
        {
            // Reads true after any edit, whatever the user set, so an edited dialog always shows
            // select-all as checked.
            get { return isSelectedAll || isModified; }
            set
            {
                isSelectedAll = value;
                RaisePropertyChanged("SelectedAllChecked");
            }
        }

        public Color BackgroundColor
        {
            get
            {
                // Falls back in three steps: the field's own back colour, then the All style's,
                // then the view background when it is a solid brush, else white. Example: a field
                // with no back colour under an All style that has one shows the All colour.
                return currentStyle.HasBackColor()
                    ? currentStyle.BackgroundColor
                    : allStyle != null && allStyle.HasBackColor()
                    ? allStyle.BackgroundColor
                    : view.Background is SolidColorBrush ? (view.Background as SolidColorBrush).Color : Colors.White;
            }

            set
            {
                // Marks the dialog modified before the equality check, so assigning the colour
                // already shown still counts as an edit, unlike the font setters below.
                SetModified();
                if (currentStyle.BackgroundColor != value)
                {
                    currentStyle.BackgroundColor = value;
                    RaisePropertyChanged("BackgroundColor");
                }
            }
        }

        public Color ForegroundColor
        {
            get
            {
                // Same fallback order as BackgroundColor, but the last step reads the grid's
                // foreground brush instead of the view background.
                return currentStyle.HasForeColor()
                    ? currentStyle.ForegroundColor
                    : allStyle != null && allStyle.HasForeColor()
                    ? allStyle.ForegroundColor
                    : view.Grid.Foreground is SolidColorBrush ? (view.Grid.Foreground as SolidColorBrush).Color : Colors.White;
            }

            set
            {
                SetModified();
                if (currentStyle.ForegroundColor != value)
                {
                    currentStyle.ForegroundColor = value;
                    RaisePropertyChanged("ForegroundColor");
                }
            }
        }

        public FontStyle FieldStyleFontStyle
        {
            get { return currentStyle.FontStyle; }
            set
            {
                if (currentStyle.FontStyle != value)
                {
                    SetModified();
                    currentStyle.FontStyle = value;
                    RaisePropertyChanged("FieldStyleFontStyle");
                }
            }
        }

        public FontWeight FieldStyleFontWeight
        {
            get { return currentStyle.FontWeight; }
            set
            {
                if (currentStyle.FontWeight != value)
                {
                    SetModified();
                    currentStyle.FontWeight = value;
                    RaisePropertyChanged("FieldStyleFontWeight");
                }
            }
        }

        public FontFamily FieldStyleFontFamily
        {
            get { return currentStyle.FontFamily; }
            set
            {
                // Fonts are compared by Source name; a null on either side is always treated as a
                // change.
                if (value == null || currentStyle.FontFamily == null || !currentStyle.FontFamily.Source.Equals(value.Source))
                {
                    SetModified();
                    currentStyle.FontFamily = value;
                    RaisePropertyChanged("FieldStyleFontFamily");
                }
            }
        }

        public double FieldStyleFontSize
        {
            get { return currentStyle.FontSize; }
            set
            {
                if (currentStyle.FontSize != value)
                {
                    SetModified();
                    currentStyle.FontSize = value;
                    RaisePropertyChanged("FieldStyleFontSize");
                }
            }
        }

        public TextDecorationCollection TextDecorations
        {
            get { return textDecoration; }
            set
            {
                // Clearing to null and raising first gives bindings two different values in a row,
                // so a bound target sees a change even when the new value is the same collection
                // object as before.
                textDecoration = null;
                RaisePropertyChanged("TextDecorations");
                textDecoration = value;
                RaisePropertyChanged("TextDecorations");
            }
        }

        public bool Underline
        {
            get { return currentStyle.Underline; }
            set
            {
                if (currentStyle.Underline != value)
                {
                    SetModified();
                    currentStyle.Underline = value;
                    // Refreshes the preview decorations from the style after the flag changes.
                    TextDecorations = currentStyle.TextDecorations;
                    RaisePropertyChanged("Underline");
                }
            }
        }

        public bool Strikethrough
        {
            get { return currentStyle.Strikethrough; }
            set
            {
                if (currentStyle.Strikethrough != value)
                {
                    SetModified();
                    currentStyle.Strikethrough = value;
                    TextDecorations = currentStyle.TextDecorations;
                    RaisePropertyChanged("Strikethrough");
                }
            }
        }

        public GanttViewEnumItem CurrentField
        {
            get { return currentField; }
            set
            {
                currentField = value;
                // The style is resolved before CurrentField is raised, so handlers of that
                // notification already see the new field's values.
                UpdataCurrentStyle(FindCurrentStyle(value));
                RaisePropertyChanged("CurrentField");
            }
        }

        public Visibility ShowApplyAllTasks
        {
            // Hidden rather than Collapsed keeps the layout space when fewer than two tasks are
            // selected.
            get { return selectedTasks.Length < 2 ? Visibility.Hidden : Visibility.Visible; }
        }

        public ICollection<FontFamily> SystemFontFamily
        {
            get { return Fonts.SystemFontFamilies; }
        }

        public List<FontStyle> SystemFontStyles
        {
            // Builds a new list on every read.
            get { return CreateFontStyles(); }
        }

        public List<FontWeight> SystemFontWeights
        {
            get { return CreateFontWeight(); }
        }

        public FieldStylesDialogViewModel(RenvaLin ganttView)
            : base(ganttView)
        {
            // The field list is built first because SelectedCurrentStyleField searches it below.
            CreateFieldStylesData();
            styleFields = new List<FieldStyle>();
            // Styles are loaded from view.SelectedTask alone and cloned, so edits leave that task
            // untouched until the apply command runs; selectedTasks is the set that the command
            // targets.
            selectedTasks = view.GetSelectedTasks();
            C1.GanttView.Task first = view.SelectedTask;
            allStyle = null;
            foreach (FieldStyle fieldStyle in first.FieldStyles)
            {
                if (fieldStyle.Field.Equals(StyleField.All))
                {
                    allStyle = fieldStyle.Clone() as FieldStyle;
                }

                styleFields.Add(fieldStyle.Clone() as FieldStyle);
            }

            GridCellRange range = view.Grid.Selection;
            IEnumerable<BaseColumn> columns = view.Columns.Where(column => column.Visible);
            showCombox = true;
            // range.Column indexes the visible columns only, so the grid's column numbering must
            // follow that filtered order.
            C1.GanttView.BaseColumn selectedColumn = columns.ToArray()[range.Column];
            // Setting CurrentField runs FindCurrentStyle, which assigns currentStyle; the
            // decoration read on the next line depends on it.
            CurrentField = SelectedCurrentStyleField(selectedColumn);

            textDecoration = currentStyle.TextDecorations;
        }

        /// <summary>
        /// Matches property columns by comparing the numeric value of the item's StyleField with
        /// the column's Property, so the two enums must share numbering; custom field columns match
        /// by Name. A column that matches nothing falls back to the first item, the All entry.
        /// </summary>
        private GanttViewEnumItem SelectedCurrentStyleField(C1.GanttView.BaseColumn column)
        {
            foreach (GanttViewEnumItem item in styleFieldsItems)
            {
                if (((column is C1.GanttView.TaskPropertyColumn) && ((int)(StyleField)item.Value).Equals((int)(column as C1.GanttView.TaskPropertyColumn).Property)) ||
                    ((column is C1.GanttView.CustomFieldColumn) && item.Name.Equals((column as C1.GanttView.CustomFieldColumn).Name)))
                {
                    return item;
                }
            }

            return styleFieldsItems[0];
        }

        /// <summary>
        /// Swaps the edited style and raises every style property, since all of them read
        /// currentStyle; TextDecorations is not among them.
        /// </summary>
        private void UpdataCurrentStyle(FieldStyle style)
        {
            currentStyle = style;
            RaisePropertyChanged("BackgroundColor");
            RaisePropertyChanged("ForegroundColor");
            RaisePropertyChanged("FieldStyleFontFamily");
            RaisePropertyChanged("FieldStyleFontStyle");
            RaisePropertyChanged("FieldStyleFontWeight");
            RaisePropertyChanged("FieldStyleFontSize");
            RaisePropertyChanged("Underline");
            RaisePropertyChanged("Strikethrough");
        }

        private FieldStyle FindCurrentStyle(GanttViewEnumItem item)
        {
            if (allStyle != null)
            {
                // allStyle is tagged with the chosen field first, so a clone of it already carries
                // that field and name.
                allStyle.Field = (StyleField)item.Value;
                allStyle.FieldName = item.Name;
            }
              
            var styleFields1 = styleFields.Where(style => style.FieldName.Equals(item.Name));
            // Lookup is by field name, and the last match wins; with no match it clones the All
            // style, or yields null when there is none. Example: with an All style and no Duration
            // entry, choosing Duration returns an All clone tagged Duration, which is then
            // appended below.
            FieldStyle style = styleFields1.ToArray().Length != 0 ? styleFields1.ToArray().Last()
                             : allStyle != null ? allStyle.Clone() as FieldStyle
                             : null;
             
            if(style == null)
            {
                // With several tasks selected, the new style keeps what CreateFieldStyle gives;
                // with one group, summary or project summary task, it takes the view's group or
                // summary font family, size and weight.
                style = FieldStyleCollection.CreateFieldStyle((StyleField)item.Value, item.Name);
                  
                if(selectedTasks.Length == 1)
                {
                    C1.GanttView.Task task = selectedTasks[0];
                    if (task is GroupTask || task.Summary || task.Equals(view.ProjectSummary))
                    {
                        style.FontFamily = task is GroupTask ? view.GroupFontFamily : view.SummaryFontFamily;
                        style.FontSize = task is GroupTask ? view.GroupFontSize : view.SummaryFontSize;
                        style.FontWeight = task is GroupTask ? view.GroupFontWeight : view.SummaryFontWeight;
                    }
                }
            }

            if (style != null)
            {
                // Choosing an All style drops every per-field style and leaves the All style as
                // the only entry.
                if (style.Field.Equals(StyleField.All))
                {
                    styleFields.Clear();
                }

                // Remove then Add moves an existing entry to the end, where the Last() lookup
                // above finds it first.
                if (styleFields.Contains(style))
                {
                    styleFields.Remove(style);
                    styleFields.Add(style);
                }
                else
                {
                    styleFields.Add(style);
                }
            }

            return style;
        }

        private List<FontStyle> CreateFontStyles()
        {
            return new List<FontStyle>()
            {
                FontStyles.Normal,
                FontStyles.Italic,
                FontStyles.Oblique
            };
        }

        private List<FontWeight> CreateFontWeight()
        {
            return new List<FontWeight>()
            {
                FontWeights.Normal, FontWeights.Black, FontWeights.Bold, FontWeights.DemiBold, FontWeights.ExtraBlack, FontWeights.ExtraBold,
                FontWeights.ExtraLight, FontWeights.Heavy, FontWeights.Light, FontWeights.Medium, FontWeights.Regular, FontWeights.SemiBold,
                FontWeights.Thin, FontWeights.UltraBlack, FontWeights.UltraBold, FontWeights.UltraLight
            };
        }

        /// <summary>
        /// Index 0 must stay the All entry, since SelectedCurrentStyleField falls back to it.
        /// Custom field items come from every CustomFieldColumn, visible or not, and carry the
        /// column Name, which is how column matching and style lookup find them.
        /// </summary>
        private void CreateFieldStylesData()
        {
            styleFieldsItems = new List<GanttViewEnumItem>();
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.All, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_All", "All") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.Name, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_TaskName", "Task Name") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.Mode, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_TaskMode", "Task Mode") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.Duration, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_Duration", "Duration") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.DurationUnits, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_DurationUnits", "Duration Units") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.Start, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_Start", "Start") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.Finish, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_Finish", "Finish") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.PercentComplete, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_PercentComplete", "% Complete") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.ConstraintType, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_ConstraintType", "Constraint Type") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.ConstraintDate, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_ConstraintDate", "Constraint Date") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.Predecessors, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_Predecessors", "Predecessors") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.Deadline, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_Deadline", "Deadline") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.Calendar, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_Calendar", "Calendar") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.ResourceNames, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_ResourceNames", "Resource Names") });
            styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.Notes, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskProperty_Notes", "Notes") });
            foreach (C1.GanttView.BaseColumn column in view.Columns)
            {
                if (column is C1.GanttView.CustomFieldColumn)
                {
                    C1.GanttView.CustomFieldColumn customColumn = column as C1.GanttView.CustomFieldColumn;
                    styleFieldsItems.Add(new GanttViewEnumItem() { Value = StyleField.CustomField, Name = customColumn.Name });
                }
            }
        }

        /// <summary>
        /// Only the first call raises the select-all notifications; later calls change nothing.
        /// </summary>
        private void SetModified()
        {
            if (!isModified)
            {
                isModified = true;
                RaisePropertyChanged("SelectedAllEnable");
                RaisePropertyChanged("SelectedAllChecked");
            }
        }

        /// <summary>
        /// Copies the raw current-style values, not the fallback colours that the getters show,
        /// into every entry except All styles.
        /// </summary>
        private void AppplyAllSelectedTasks()
        {
            foreach (FieldStyle style in styleFields)
            {
                if (style.Field != StyleField.All)
                {
                    style.BackgroundColor = currentStyle.BackgroundColor;
                    style.ForegroundColor = currentStyle.ForegroundColor;
                    style.FontSize = currentStyle.FontSize;
                    style.FontStyle = currentStyle.FontStyle;
                    style.FontFamily = currentStyle.FontFamily;
                    style.FontWeight = currentStyle.FontWeight;
                    style.Underline = currentStyle.Underline;
                    style.Strikethrough = currentStyle.Strikethrough;
                }
            }
        }

        internal override void ExcuteApplyCommand(object dialog)
        {
            // With no edit and the select-all box unticked, nothing is sent, but the dialog still
            // closes.
            if (isModified || isSelectedAll)
            {
                // The copy to every field needs the label layout (no combo box) and the select-all
                // box reading checked.
                if (currentStyle != null && !showCombox && SelectedAllChecked)
                {
                    AppplyAllSelectedTasks();
                }

                new ChangeFieldStylesCommand(view, selectedTasks, styleFields).Execute();
            }

            CloseCommand.Execute(dialog);
        }

        /// <summary>
        /// Each call closes at most one open drop-down, colour pickers before combo boxes, and
        /// refuses to close; the dialog closes only on a call that finds none open. Dialogs of
        /// another type defer to the base check.
        /// </summary>
        internal override bool CanBeClosed(UserControl dialog)
        {
            FieldStylesOptions options = dialog as FieldStylesOptions;
            if (options != null)
            {
                var colorPickers = options.GetChildren<C1ColorPicker>().Where(colorPicker => colorPicker.IsDropDownOpen);
                var comboBoxes = options.GetChildren<C1ComboBox>().Where(comboBox => comboBox.IsDropDownOpen);

                foreach (C1ColorPicker colorPicker in colorPickers)
                {
                    colorPicker.IsDropDownOpen = false;
                    return false;
                }

                foreach (C1ComboBox comboBox in comboBoxes)
                {
                    comboBox.IsDropDownOpen = false;
                    return false;
                }

                return true;
            }

            return base.CanBeClosed(dialog);
        }
    }
}
