/*
 * Supplies the cells and editors of a four-column grid in which each row is a ConditionTaskFilter:
 * column 0 holds its combination operator, 1 its filter field, 2 its test operator and 3 its
 * filter value. The constructor fills lookup dictionaries of display text and reads the view's
 * custom field columns. DrawContent then renders every cell as a TextBlock from those
 * dictionaries. CreateCellEditor picks an editor or a column DataMap from the row's current filter
 * field, and because each column has a single DataMap it is rebuilt whenever an editor opens.
 * Choosing a field on the last row appends a blank condition, and OnEditEnded writes typed values
 * of column 3 back to the row itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using BELVIVAN.Grid;
using BELVIVAN.Input;
namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Overrides content type, content binding, editor creation and edit end of GridCellFactory;
    /// Grid is the grid this factory serves, and its rows' DataItem values are read as
    /// ConditionTaskFilter objects.
    /// </summary>
    internal class FilterGridViewCellFactory : GridCellFactory
    {
        /// <summary>
        /// View whose Columns supply the custom field columns and whose TaskResources supply the
        /// resource list; it must be set before InstallDatas runs.
        /// </summary>
        RenvaLin _view;
        /// <summary>
        /// Display text for And and Or, used both to draw column 0 and as the ItemsSource of its
        /// DataMap, with Key as the operator and Value as the text.
        /// </summary>
        Dictionary<C1.GanttView.CombinationOperator, string> _dctCombinationOperators;
        /// <summary>
        /// Display text for each built-in filter field; it has no entry for FilterField.Custom, so
        /// every lookup is guarded by a Custom check first.
        /// </summary>
        Dictionary<C1.GanttView.FilterField, string> _dctFilterFields;
        /// <summary>
        /// Display text for each duration unit, used to draw column 3 and as its DataMap source
        /// when the field is DurationUnits.
        /// </summary>
        Dictionary<DurationUnits, string> _dctDurationUnits;
        /// <summary>
        /// Display text for each constraint type, used to draw column 3 and as its DataMap source
        /// when the field is ConstraintType.
        /// </summary>
        Dictionary<ConstraintType, string> _dctConstraintTypes;
        /// <summary>
        /// DataType of each custom field column, keyed by the column name that rows store as
        /// FilterFieldName; a later column with the same name overwrites an earlier one.
        /// </summary>
        Dictionary<string, Type> _dctCustomerTypes;
        public FilterGridViewCellFactory(RenvaLin view)
        {
            // Assigned before InstallDatas because InstallFilterFields reads _view.Columns.
            _view = view;
            InstallDatas();
        }

        /// <summary>
        /// Every cell, row headers included, is drawn as a TextBlock, which DrawContent casts
        /// rootEl to.
        /// </summary>
        public override object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            return typeof(TextBlock);
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            // The base binding runs first, so DrawContent only overrides the text in the cases it
            // handles; any other value keeps the text the base call produced.
            base.BindCellContent(cellType, range, cellContent);
            DrawContent(cellType, range, cellContent);
        }

        /// <summary>
        /// Sets the TextBlock text of a row header or data cell and returns the same element; data
        /// cells translate enum values through the lookup dictionaries.
        /// </summary>
        public FrameworkElement DrawContent(GridCellType cellType, GridCellRange rng, FrameworkElement rootEl)
        {
            // Each row header shows the same localized label, which UpdateRowHeaders also stores
            // in the header panel.
            if(cellType == GridCellType.RowHeader)
            {
                (rootEl as TextBlock).Text = UpdateRowHeaders(this.Grid, rng.Row);
                return rootEl;
            }
            if (cellType == GridCellType.Cell)
            {
                // The row's DataItem is expected to be a ConditionTaskFilter; the cases below read
                // its members directly.
                C1.GanttView.ConditionTaskFilter data = this.Grid.Rows[rng.Row].DataItem as C1.GanttView.ConditionTaskFilter;                
                switch (rng.Column)
                {
                    // Row 0 has no earlier condition to combine with, so it shows empty text; any
                    // later row looks up its operator, so an Or in row 2 shows the Or entry.
                    case 0:
                        
                        (rootEl as TextBlock).Text = rng.Row > 0 ? _dctCombinationOperators[data.CombinationOperator] : "";
                        break;
                    case 1:
                        // A custom field shows its column name, since _dctFilterFields holds no
                        // Custom entry; built-in fields use their localized text.
                        if (data.FilterField.Equals(C1.GanttView.FilterField.Custom))                        
                            (rootEl as TextBlock).Text = data.FilterFieldName;                       
                        else
                            (rootEl as TextBlock).Text = _dctFilterFields[data.FilterField];
                        break;
                    case 2:
                        // A null operator, as left after a field change, keeps the text from the
                        // base binding.
                        if (data.TestOperator != null)
                            (rootEl as TextBlock).Text = data.TestOperator.Name;
                        break;
                    case 3:
                        if(data.FilterValue != null)
                        {
                            // Dispatch is on the runtime type's simple name. Bool and TaskMode
                            // pick one of two localized strings, DateTime uses the short date
                            // format, and the two enums go through their dictionaries. Strings and
                            // numbers fall through unchanged, and the dates the field-change
                            // handler stores are short-date strings, so they take that
                            // fall-through path as well.
                            switch (data.FilterValue.GetType().Name)
                            {
                                case "Boolean":
                                    (rootEl as TextBlock).Text = ((bool)data.FilterValue) ? BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "Boolean_True", "True", null) : BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "Boolean_False", "False", null);
                                    break;
                                case "DateTime":
                                    (rootEl as TextBlock).Text = ((DateTime)data.FilterValue).ToShortDateString();
                                    break;
                                case "TaskMode":
                                    (rootEl as TextBlock).Text = ((TaskMode)data.FilterValue).Equals(TaskMode.Manual) ? BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskMode_Manual", "Manual", null) : BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskMode_Automatic", "Auto", null);                                   
                                    break;
                                case "ConstraintType":
                                    (rootEl as TextBlock).Text = this._dctConstraintTypes[(ConstraintType)data.FilterValue];
                                    break;
                                case "DurationUnits":
                                    (rootEl as TextBlock).Text = _dctDurationUnits[(DurationUnits)data.FilterValue];
                                    break;
                            }
                        }
                        break;
                }
            }
            return rootEl;
        }

        /// <summary>
        /// Runs when a cell enters edit mode. It either returns its own editor, which is a combo
        /// box, text box, numeric box or date picker, or it sets the column's DataMap and leaves
        /// editor null so the base editor is built against that map.
        /// </summary>
        public override FrameworkElement CreateCellEditor(GridCellRange rng)
        {
            // Row 1 of column 0 gets the base editor at once, using whatever DataMap column 0
            // already holds.
            if (rng.Column.Equals(0) && rng.Row.Equals(1))
                return base.CreateCellEditor(rng);
            C1.GanttView.ConditionTaskFilter data = this.Grid.Rows[rng.Row].DataItem as C1.GanttView.ConditionTaskFilter;
            // The column being edited; its Binding path is what the typed editors bind to.
            GridColumn c = this.Grid.Columns[rng.Column];
            FrameworkElement editor = null;
            switch (rng.Column)
            {
                case 0:
                    // Row 0 has no combination operator, so an empty FrameworkElement serves as
                    // its editor, and OnEditEnded skips the base commit for this cell.
                    if (rng.Row == 0)
                        return new FrameworkElement();
                    // Key is the CombinationOperator written back to the row; Value is the text
                    // shown.
                    this.Grid.Columns[0].DataMap = new GridDataMap() { ItemsSource = _dctCombinationOperators, SelectedValuePath = "Key", DisplayMemberPath = "Value" };
                    break;

                case 1:
                    // Cleared so the combo box below handles the value instead of a map left from
                    // an earlier edit.
                    this.Grid.Columns[1].DataMap = null;
                    // Items list the built-in fields first, then one entry per custom column, each
                    // custom entry carrying FilterField.Custom and the column name.
                    C1ComboBox logic = CreateComboBox(CreateFilterFieldItems());
                    // The range is kept in Tag so the handler can find the row the editor was
                    // opened for.
                    logic.Tag = rng;
                    logic.SelectedItem = CreateSelectItem(data);
                    // Handles a new field choice. Order matters: FilterFieldName is set before the
                    // Custom branch below uses it as a key into _dctCustomerTypes.
                    logic.SelectedItemChanged += (s, e) =>
                    {
                        var obj = logic.SelectedItem as GanttViewEnumItem;
                        if (obj != null)
                        {
                            GridCellRange range = (GridCellRange)logic.Tag;
                            if (obj.Value.Equals(C1.GanttView.FilterField.Custom))
                                data.FilterFieldName = obj.Name;
                            // Choosing any field other than None on the last row appends a blank
                            // condition, so one empty row is always left to fill. With 3 rows, a
                            // choice in row 2 adds row 3. The grid's ItemsSource must be a
                            // BindingList of ConditionTaskFilter for this to work.
                            if (range.Row.Equals(this.Grid.Rows.Count - 1) && !obj.Value.Equals(C1.GanttView.FilterField.None))
                            {
                                (this.Grid.ItemsSource as System.ComponentModel.BindingList<C1.GanttView.ConditionTaskFilter>).Add(new C1.GanttView.ConditionTaskFilter());
                            }
                            // Operator and value are reset only when the enum value changes.
                            // Switching from one custom column to another keeps
                            // FilterField.Custom, so only FilterFieldName changes and the old
                            // operator and value remain.
                            if ((C1.GanttView.FilterField)obj.Value != data.FilterField)
                            {
                                data.FilterField = (C1.GanttView.FilterField)obj.Value;
                                // The old operator may not be offered for the new field type, so
                                // it is cleared and column 2 stays empty until one is picked.
                                data.TestOperator = null;
                                switch (data.FilterField)
                                {
                                    case C1.GanttView.FilterField.ConstraintDate:
                                    case C1.GanttView.FilterField.Deadline:
                                    case C1.GanttView.FilterField.Finish:
                                    case C1.GanttView.FilterField.Start:
                                        // Date fields start at today's date, stored as a
                                        // short-date string rather than a DateTime.
                                        data.FilterValue = DateTime.Today.ToShortDateString();
                                        break;
                                    case C1.GanttView.FilterField.Custom:
                                        // The custom name must be a key here; a DateTime type
                                        // starts the value at today's date, and any other type
                                        // starts it at null.
                                        Type type = _dctCustomerTypes[data.FilterFieldName];                                        
                                        data.FilterValue = type.Equals(typeof(DateTime)) ? DateTime.Today.ToShortDateString() : null;
                                        break;
                                    default:
                                        data.FilterValue = null;
                                        break;
                                }
                                // Columns 2 and 3 of this row are redrawn so the cleared operator
                                // and the new value show at once.
                                this.Grid.Refresh(null, new GridCellRange(range.Row, 2));
                                this.Grid.Refresh(null, new GridCellRange(range.Row, 3));
                            }  
                                                                             
                        }
                    };
                    editor = logic;
                    break;
                case 2:
                    // The operator list depends on the row's current field type, so the map is
                    // rebuilt for each edit; Value holds the operator object stored on the row.
                    this.Grid.Columns[2].DataMap = new GridDataMap() { ItemsSource = CreateTestOperators(data), SelectedValuePath = "Value", DisplayMemberPath = "Name" };
                    break;
                case 3:
                    // Cleared first so a map from another row or field does not apply; it is set
                    // again below only when a list source is chosen.
                    this.Grid.Columns[3].DataMap = null;
                    // Within and not-within always take free text, whatever the field type.
                    if (data.TestOperator is C1.GanttView.IsWithinOperator || data.TestOperator is C1.GanttView.IsNotWithinOperator)                        
                        editor = CreateTextBoxCell(c);
                    else
                    {
                        IEnumerable src = null;
                        // Fields with a fixed set of values fill src for a DataMap, and the others
                        // build a typed editor. None, and a custom type matched by no branch,
                        // leave both null, which gives the base editor with no map.
                        switch (data.FilterField)
                        {
                            // Flag fields choose from True and False.
                            case C1.GanttView.FilterField.DurationOnly:
                            case C1.GanttView.FilterField.Milestone:
                            case C1.GanttView.FilterField.Summary:
                                src = CreateBooleans();
                                break;
                            // Counts, durations and percentages get a numeric box, which has a
                            // minimum of 0.
                            case C1.GanttView.FilterField.OutlineLevel:
                            case C1.GanttView.FilterField.Duration:
                            case C1.GanttView.FilterField.PercentComplete:
                                editor = CreateNumericBoxCell(c);
                                break;
                            case C1.GanttView.FilterField.Name:
                            case C1.GanttView.FilterField.Notes:
                                editor = CreateTextBoxCell(c);
                                break;
                            // Date fields get a date picker, whose SelectedDate OnEditEnded reads
                            // back.
                            case C1.GanttView.FilterField.ConstraintDate:
                            case C1.GanttView.FilterField.Deadline:
                            case C1.GanttView.FilterField.Finish:
                            case C1.GanttView.FilterField.Start:
                                editor = CreateDatePickerCell(c);
                                break;
                            // The enum dictionaries serve directly as sources; the DataMap built
                            // below uses Key and Value for dictionaries.
                            case C1.GanttView.FilterField.ConstraintType:
                                src = this._dctConstraintTypes;
                                break;
                            case C1.GanttView.FilterField.DurationUnits:
                                src = this._dctDurationUnits;
                                break;
                            case C1.GanttView.FilterField.Mode:
                                src = CreateTaskModes();
                                break;
                            case C1.GanttView.FilterField.ResourceNames:
                                // Lists the view's resources with the name as both value and text.
                                src = CreateTaskResources();
                                break;
                            case C1.GanttView.FilterField.Custom:                                
                                // A custom column's registered DataType picks the editor the same
                                // way the built-in fields do.
                                Type type = _dctCustomerTypes[data.FilterFieldName];
                                if(type != null)
                                {
                                    if (TypeEx.IsNumeric(type))
                                        editor = CreateNumericBoxCell(c);
                                    else if (type.Equals(typeof(DateTime)))
                                        editor = CreateDatePickerCell(c);
                                    else if (type.Equals(typeof(string)))
                                        editor = CreateTextBoxCell(c);
                                    else if (type.Equals(typeof(bool)))
                                        src = CreateBooleans();
                                    else if (type.IsEnum)
                                    {
                                        List<GanttViewEnumItem> items = new List<GanttViewEnumItem>();
                                        // Enum members are listed by their raw names, not
                                        // localized text, in the order Enum.GetValues returns
                                        // them.
                                        foreach (var val in Enum.GetValues(type))
                                            items.Add(new GanttViewEnumItem()
                                            {
                                                Name = Enum.GetName(type, val),
                                                Value = val
                                            });
                                        src = items;
                                    }
                                        
                                }                                
                                break;
                        }
                        // Dictionaries map Key to Value, while GanttViewEnumItem lists map Value
                        // to Name.
                        if(src != null)
                            this.Grid.Columns[3].DataMap = new GridDataMap() { ItemsSource = src, SelectedValuePath = (src is IDictionary) ? "Key" : "Value", DisplayMemberPath = (src is IDictionary) ? "Value" : "Name" };
                    }
                    break;
            }
            // When no editor of its own was made, the base editor is created, using any DataMap
            // just set.
            return editor ?? base.CreateCellEditor(rng);
        }

        /// <summary>
        /// Ends editing of a cell. Typed editors in column 3 write FilterValue directly and bypass
        /// the base handler; combo boxes and the other columns go through the base commit, except
        /// row 0 of column 0.
        /// </summary>
        public override void OnEditEnded(GridCellRange range, FrameworkElement editor, bool editCancelled)
        {
            C1.GanttView.ConditionTaskFilter data = this.Grid.Rows[range.Row].DataItem as C1.GanttView.ConditionTaskFilter;
            // Column 3 editors that are not combo boxes are the text, numeric and date editors
            // built by CreateCellEditor.
            if (range.Column.Equals(3) && !(editor is C1ComboBox))
            {
                if(!editCancelled)
                {
                    // The ?? chain takes the first non-null of the date, the text and the number.
                    // A date picker with no date yields null, since the other two casts are null
                    // for it. Text stays a string and a number keeps the box's Value type.
                    object val = (object)(editor as C1DatePicker)?.SelectedDate ?? (editor as TextBox)?.Text ?? (object)(editor as C1NumericBox)?.Value;
                    data.FilterValue = val;                    
                }
                // Returning here skips the base commit, and it does so whether or not the edit was
                // cancelled.
                return;
            }
            // Row 0 of column 0 had only an empty element as editor, so there is nothing to
            // commit.
            if(!(range.Column.Equals(0) && range.Row.Equals(0)))
                base.OnEditEnded(range, editor, editCancelled);
        }

        /// <summary>
        /// Maps the row's filter field to the CLR type used to choose test operators. ResourceNames
        /// maps to the Resource type and a custom field to its registered DataType; None and any
        /// unlisted field give null.
        /// </summary>
        Type GetFilterFieldType(C1.GanttView.ConditionTaskFilter data)
        {
            switch (data.FilterField)
            {
                case C1.GanttView.FilterField.DurationOnly:
                case C1.GanttView.FilterField.Milestone:
                case C1.GanttView.FilterField.Summary:
                    return typeof(bool);
                case C1.GanttView.FilterField.OutlineLevel:
                case C1.GanttView.FilterField.Duration:
                case C1.GanttView.FilterField.PercentComplete:
                    return typeof(int);
                case C1.GanttView.FilterField.ConstraintDate:
                case C1.GanttView.FilterField.Deadline:
                case C1.GanttView.FilterField.Finish:
                case C1.GanttView.FilterField.Start:
                    return typeof(DateTime);
                case C1.GanttView.FilterField.Name:
                case C1.GanttView.FilterField.Notes:
                    return typeof(string);
                case C1.GanttView.FilterField.ConstraintType:
                    return typeof(ConstraintType);
                case C1.GanttView.FilterField.DurationUnits:
                    return typeof(DurationUnits);
                case C1.GanttView.FilterField.Mode:
                    return typeof(TaskMode);
                case C1.GanttView.FilterField.ResourceNames:
                    return typeof(C1.GanttView.Resource);
                case C1.GanttView.FilterField.Custom:
                    return _dctCustomerTypes[data.FilterFieldName];
            }
            return null;
        }

        /// <summary>
        /// Builds the combo item for the row's current field so the combo box opens on that field;
        /// custom fields use the column name, which _dctFilterFields cannot supply.
        /// </summary>
        GanttViewEnumItem CreateSelectItem(C1.GanttView.ConditionTaskFilter data)
        {
            if (data.FilterField.Equals(C1.GanttView.FilterField.Custom))
                return new GanttViewEnumItem() { Value = C1.GanttView.FilterField.Custom, Name = data.FilterFieldName };
            return new GanttViewEnumItem() { Value = data.FilterField, Name = _dctFilterFields[data.FilterField] };
        }
        
        /// <summary>
        /// Resets the header column width to 65 on every call, writes the localized label into the
        /// header cell and returns that label, taken from the value of the assignment expression.
        /// </summary>
        string UpdateRowHeaders(FlexGrid grid, int rowIndex)
        {
            GridPanel colPanel = grid.RowHeaders;
            colPanel.Columns[0].Width = new System.Windows.GridLength(65);
            string val = (string)(colPanel[rowIndex, 0] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "FilterDialog", "Text_FilterBy", "Filter By", null));

            return val;
        }

        /// <summary>
        /// Text editor bound two-way to the column's binding path and pushing to the source when
        /// focus leaves; without a column binding it stays unbound and OnEditEnded supplies the
        /// value.
        /// </summary>
        TextBox CreateTextBoxCell(GridColumn column)
        {
            TextBox editor = new TextBox();
            editor.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            if (column.Binding != null)
            {
                Binding binding = new Binding();
                binding.Path = new PropertyPath(column.Binding);
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                editor.SetBinding(TextBox.TextProperty, binding);
            }
            return editor;
        }

        /// <summary>
        /// Numeric editor with a minimum of 0, so negative values cannot be entered. Its binding
        /// uses Explicit updates, so the source changes only when UpdateSource is called, while
        /// OnEditEnded writes the value itself.
        /// </summary>
        C1NumericBox CreateNumericBoxCell(GridColumn column)
        {
            C1NumericBox editor = new C1NumericBox();
            editor.Minimum = 0;            
            editor.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            if (column.Binding != null)
            {
                Binding binding = new Binding();
                binding.Path = new PropertyPath(column.Binding);
                binding.Mode = BindingMode.TwoWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                editor.SetBinding(C1NumericBox.ValueProperty, binding);
            }
            return editor;
        }

        /// <summary>
        /// Date editor with the same explicit-update binding; OnEditEnded reads back its
        /// SelectedDate.
        /// </summary>
        C1DatePicker CreateDatePickerCell(GridColumn column)
        {
            C1DatePicker editor = new C1DatePicker();
            editor.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            if (column.Binding != null)
            {
                Binding binding = new Binding();
                binding.Path = new PropertyPath(column.Binding);
                binding.Mode = BindingMode.TwoWay;                
                binding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
                editor.SetBinding(C1DatePicker.SelectedDateProperty, binding);
            }
            return editor;
        }

        /// <summary>
        /// Combo box that selects by each item's Value and shows its Name, matching the
        /// GanttViewEnumItem lists.
        /// </summary>
        C1ComboBox CreateComboBox(IEnumerable items)
        {
            C1ComboBox comboBox = new C1ComboBox() { SelectedValuePath = "Value" };
            comboBox.DisplayMemberPath = "Name";            
            comboBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            comboBox.ItemsSource = items;
            return comboBox;
        }

        /// <summary>
        /// Fills every lookup dictionary once, from the constructor; InstallFilterFields needs
        /// _view already set.
        /// </summary>
        void InstallDatas() 
        {   
            InstallCombinationOperators();
            InstallFilterFields();
            InstallDurationUnits();
            InstallConstraintTypes();
                    
        }
        /// <summary>
        /// Both operators get localized text, and the dictionary order is the order shown in the
        /// column 0 map.
        /// </summary>
        void InstallCombinationOperators()
        {
            _dctCombinationOperators = new Dictionary<C1.GanttView.CombinationOperator, string>();
            _dctCombinationOperators[C1.GanttView.CombinationOperator.And] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "CombinationOperator_And", "And", null);
            _dctCombinationOperators[C1.GanttView.CombinationOperator.Or] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "CombinationOperator_Or", "Or", null);
        }

        /// <summary>
        /// Besides the built-in field texts, scans the view's columns: each CustomFieldColumn adds
        /// its name and DataType to _dctCustomerTypes, which later lookups by FilterFieldName
        /// depend on.
        /// </summary>
        void InstallFilterFields()
        {
            _dctCustomerTypes = new Dictionary<string, Type>();
            _dctFilterFields = new Dictionary<C1.GanttView.FilterField, string>();
            _dctFilterFields[C1.GanttView.FilterField.None] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_None", "None", null);
            _dctFilterFields[C1.GanttView.FilterField.ConstraintDate] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_ConstraintDate", "Constraint Date", null);
            _dctFilterFields[C1.GanttView.FilterField.ConstraintType] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_ConstraintType", "Constraint Type", null);
            _dctFilterFields[C1.GanttView.FilterField.Deadline] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Deadline", "Deadline", null);
            _dctFilterFields[C1.GanttView.FilterField.Duration] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Duration", "Duration", null);
            _dctFilterFields[C1.GanttView.FilterField.DurationOnly] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_DurationOnly", "Duration Only", null);
            _dctFilterFields[C1.GanttView.FilterField.DurationUnits] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_DurationUnits", "Duration Units", null);
            _dctFilterFields[C1.GanttView.FilterField.Finish] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Finish", "Finish", null);
            _dctFilterFields[C1.GanttView.FilterField.Milestone] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Milestones", "Milestones", null);
            _dctFilterFields[C1.GanttView.FilterField.Mode] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Mode", "Mode", null);
            _dctFilterFields[C1.GanttView.FilterField.Name] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Name", "Name", null);
            _dctFilterFields[C1.GanttView.FilterField.Notes] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Notes", "Notes", null);
            _dctFilterFields[C1.GanttView.FilterField.OutlineLevel] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_OutlineLevel", "Outline Level", null);
            _dctFilterFields[C1.GanttView.FilterField.PercentComplete] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_PercentComplete", "Percent Complete", null);
            _dctFilterFields[C1.GanttView.FilterField.ResourceNames] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_ResourceNames", "Resource Names", null);
            _dctFilterFields[C1.GanttView.FilterField.Start] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Start", "Start", null);
            _dctFilterFields[C1.GanttView.FilterField.Summary] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Summary", "Summary", null);

            // Only columns that are CustomFieldColumn instances are taken; all other columns are
            // skipped.
            foreach(var col in _view.Columns)
            {
                if (col is C1.GanttView.CustomFieldColumn)
                {
                    var csCol = col as C1.GanttView.CustomFieldColumn;
                    _dctCustomerTypes[csCol.Name] = csCol.DataType;
                }
            }
                
        }

        /// <summary>
        /// Five units, each with localized text, used for both display and selection in column 3.
        /// </summary>
        void InstallDurationUnits()
        {
            _dctDurationUnits = new Dictionary<DurationUnits, string>();
            _dctDurationUnits[DurationUnits.Minutes] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Minutes", "Minutes", null);
            _dctDurationUnits[DurationUnits.Hours] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Hours", "Hours", null);
            _dctDurationUnits[DurationUnits.Days] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Days", "Days", null);
            _dctDurationUnits[DurationUnits.Weeks] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Weeks", "Weeks", null);
            _dctDurationUnits[DurationUnits.Months] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "DurationUnits_Months", "Months", null);
        }

        /// <summary>
        /// Seven constraint types, each with localized text, used for both display and selection in
        /// column 3.
        /// </summary>
        void InstallConstraintTypes()
        {
            _dctConstraintTypes = new Dictionary<ConstraintType, string>();
            _dctConstraintTypes[ConstraintType.Default] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_Default", "Default", null);
            _dctConstraintTypes[ConstraintType.FinishNoEarlierThan] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_FinishNoEarlierThan", "Finish No Earlier Than", null);
            _dctConstraintTypes[ConstraintType.FinishNoLaterThan] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_FinishNoLaterThan", "Finish No Later Than", null);
            _dctConstraintTypes[ConstraintType.MustFinishOn] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_MustFinishOn", "Must Finish On", null);
            _dctConstraintTypes[ConstraintType.MustStartOn] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_MustStartOn", "Must Start On", null);
            _dctConstraintTypes[ConstraintType.StartNoEarlierThan] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_StartNoEarlierThan", "Start No Earlier Than", null);
            _dctConstraintTypes[ConstraintType.StartNoLaterThan] = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_StartNoLaterThan", "Start No Later Than", null);
        }

        /// <summary>
        /// Built afresh for each field editor, in a fixed order: the built-in fields, then one
        /// entry per custom column found in _view.Columns at that moment. Two columns that share a
        /// name give two entries with the same name.
        /// </summary>
        List<GanttViewEnumItem> CreateFilterFieldItems()
        {
            List<GanttViewEnumItem> items = new List<GanttViewEnumItem>();
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_None", "None", null), Value = C1.GanttView.FilterField.None });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_ConstraintDate", "Constraint Date", null), Value = C1.GanttView.FilterField.ConstraintDate });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_ConstraintType", "Constraint Type", null), Value = C1.GanttView.FilterField.ConstraintType });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Deadline", "Deadline", null), Value = C1.GanttView.FilterField.Deadline });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Duration", "Duration", null), Value = C1.GanttView.FilterField.Duration });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_DurationOnly", "Duration Only", null), Value = C1.GanttView.FilterField.DurationOnly });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_DurationUnits", "Duration Units", null), Value = C1.GanttView.FilterField.DurationUnits });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Finish", "Finish", null), Value = C1.GanttView.FilterField.Finish });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Milestones", "Milestones", null), Value = C1.GanttView.FilterField.Milestone });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Mode", "Mode", null), Value = C1.GanttView.FilterField.Mode });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Name", "Name", null), Value = C1.GanttView.FilterField.Name });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Notes", "Notes", null), Value = C1.GanttView.FilterField.Notes });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_OutlineLevel", "Outline Level", null), Value = C1.GanttView.FilterField.OutlineLevel });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_PercentComplete", "Percent Complete", null), Value = C1.GanttView.FilterField.PercentComplete });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_ResourceNames", "Resource Names", null), Value = C1.GanttView.FilterField.ResourceNames });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Start", "Start", null), Value = C1.GanttView.FilterField.Start });
            items.Add(new GanttViewEnumItem() { Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "FilterField_Summary", "Summary", null), Value = C1.GanttView.FilterField.Summary });

            foreach (var col in _view.Columns)
            {
                if (col is C1.GanttView.CustomFieldColumn)
                {
                    var csCol = col as C1.GanttView.CustomFieldColumn;
                    items.Add(new GanttViewEnumItem() { Name = csCol.Name, Value = C1.GanttView.FilterField.Custom });
                }
            }
            return items;
        }

        /// <summary>
        /// Equal and DoesNotEqual are offered for any known type. A type that is neither enum nor
        /// bool adds the six comparison and range operators, and one that is also neither DateTime
        /// nor numeric per Util.IsNumericType adds the three contain operators. Bool gets 2,
        /// DateTime 8 and a non-numeric class 11; FilterField.None gives an empty list.
        /// </summary>
        List<GanttViewEnumItem> CreateTestOperators(C1.GanttView.ConditionTaskFilter data)
        {
            List<GanttViewEnumItem> operators = new List<GanttViewEnumItem>();
            
            Type type = GetFilterFieldType(data);
            if (type != null)
            {
                operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.Equal, Name = C1.GanttView.TestOperators.Equal.Name });
                operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.DoesNotEqual, Name = C1.GanttView.TestOperators.DoesNotEqual.Name });
                if (!type.IsEnum && !type.Equals(typeof(bool)))
                {                    
                    operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.IsGreaterThan, Name = C1.GanttView.TestOperators.IsGreaterThan.Name });
                    operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.IsGreaterThanOrEqualTo, Name = C1.GanttView.TestOperators.IsGreaterThanOrEqualTo.Name });
                    operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.IsLessThan, Name = C1.GanttView.TestOperators.IsLessThan.Name });
                    operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.IsLessThanOrEqualTo, Name = C1.GanttView.TestOperators.IsLessThanOrEqualTo.Name });
                    operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.IsWithin, Name = C1.GanttView.TestOperators.IsWithin.Name });
                    operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.IsNotWithin, Name = C1.GanttView.TestOperators.IsNotWithin.Name });
                    if (type != typeof(DateTime) && !Util.IsNumericType(type))
                    {
                        operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.Contain, Name = C1.GanttView.TestOperators.Contain.Name });
                        operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.DoesNotContain, Name = C1.GanttView.TestOperators.DoesNotContain.Name });
                        operators.Add(new GanttViewEnumItem() { Value = C1.GanttView.TestOperators.ContainExactly, Name = C1.GanttView.TestOperators.ContainExactly.Name });
                    }
                }
            }
            
            return operators;
        }

        /// <summary>
        /// Fixed two-item list, Automatic and Manual, used as the column 3 source for the Mode
        /// field.
        /// </summary>
        List<GanttViewEnumItem> CreateTaskModes()
        {
            return new List<GanttViewEnumItem>()
            {
                new GanttViewEnumItem(){ Value = TaskMode.Automatic, Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskMode_Automatic", "Automatic", null) },
                new GanttViewEnumItem(){ Value = TaskMode.Manual, Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "TaskMode_Manual", "Manual", null) }
            };
        }

        /// <summary>
        /// One item per task resource of the view, with the name as both value and text, so the
        /// stored filter value is the resource name.
        /// </summary>
        List<GanttViewEnumItem> CreateTaskResources()
        {
            List<GanttViewEnumItem> items = new List<GanttViewEnumItem>();
            foreach (var res in _view.TaskResources)
                items.Add(new GanttViewEnumItem() { Value = res.Name, Name = res.Name });
            return items;
        }

        /// <summary>
        /// Boxed true and false with localized text, used for flag fields and bool custom fields.
        /// </summary>
        List<GanttViewEnumItem> CreateBooleans()
        {
            return new List<GanttViewEnumItem>()
            {
                new GanttViewEnumItem(){ Value = true, Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "Boolean_True", "True", null) },
                new GanttViewEnumItem(){ Value = false, Name = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "Boolean_False", "False", null) }
            };
        }


        
    }
}
