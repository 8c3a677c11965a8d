/*
 * Hosts a value editor and a condition editor for one grid column and shows one at a time, with
 * tool-strip buttons or a composed drop-down menu to switch between them. Initialize wires the
 * child editors to the column's sub-filters, shapes the operator menu for the column's data type
 * and picks the starting editor. The ActiveEditor setter is the one place that toggles visibility,
 * button states and menu highlights; the getter reads the choice back from which editor is
 * visible. ApplyChanges commits the visible editor and resets the other sub-filter.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Editor that hosts a value filter editor and a condition filter editor
    /// and lets the user switch between them.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [ToolboxItem(false)]
    public partial class ColumnFilterEditor : UserControl, IC1ColumnFilterEditor
    {
        /// <summary>
        /// Set in Initialize and read by UpdateMenu for the highlight color, so UpdateMenu needs
        /// Initialize to have run first.
        /// </summary>
        private C1FlexGridBase _flexGrid;

        /// <summary>
        /// Holds both sub-filters and the enabled flags that decide which editors and menu entries
        /// may be shown.
        /// </summary>
        protected ColumnFilter Filter { get; private set; }

        /// <summary>
        /// Read throughout Initialize and the ActiveEditor setter, so it must be set before
        /// Initialize; it chooses between the separate buttons and the single Filters drop-down.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseComposedMenu { get; set; }

        /// <summary>
        /// Raised at the end of every ActiveEditor assignment, including one that hides both
        /// editors.
        /// </summary>
        public event EventHandler ActiveEditorChanged;

        public ColumnFilterEditor()
        {
            InitializeComponent();
        }

        public virtual void Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            _flexGrid = grid;
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(RuntimeStrings), this, typeof(ColumnFilterEditor), RuntimeStrings.GetCultureByLanguage(grid));
            Filter = filter as ColumnFilter;

            // use the caption and image that match the column's data type
            Type dataType = GridFilterHandler.GetColumnDataType(grid.Cols[columnIndex]);
            // Numeric and date columns reuse the condition button but take the caption and image
            // of the hidden numeric or date/time button.
            if (Util.Types.IsNumeric(dataType))
            {
                _btnTextFilter.Text = _btnNumericFilter.Text;
                _btnTextFilter.Image = _btnNumericFilter.Image;
            }
            else if (dataType == typeof(DateTime))
            {
                _btnTextFilter.Text = _btnDateTimeFilter.Text;
                _btnTextFilter.Image = _btnDateTimeFilter.Image;
            }

            CellStyle style = grid.Styles.FilterEditor;
            _btnTextFilter.ForeColor = style.ForeColor;
            _btnDateTimeFilter.ForeColor = style.ForeColor;
            _btnNumericFilter.ForeColor = style.ForeColor;
            _btnValueFilter.ForeColor = style.ForeColor;
            MenuFilters.Visible = UseComposedMenu;

            // The operator items go under whichever item the user will see: the split button in
            // button mode, or the menu entry inside the Filters drop-down in composed mode.
            ToolStripDropDownItem conditionItem;
            if (!UseComposedMenu)
            {
                conditionItem = _btnTextFilter;
            }
            else
            {
                conditionItem = _mnuTextFilter;
            }
            conditionItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                _mnuEquals, _mnuDoesNotEqual, _mnuSep1,
                _mnuBeginsWith, _mnuEndsWith, _mnuContains, _mnuDoesNotContain, _mnuSep2,
                _mnuGreaterThan, _mnuGreaterThanOrEqualTo, _mnuLessThan, _mnuLessThanOrEqualTo, _mnuBetween
            });
            foreach (ToolStripItem item in conditionItem.DropDownItems)
            {
                item.ForeColor = style.ForeColor;
                item.BackColor = style.BackColor;
            }

            if (UseComposedMenu)
            {
                _mnuTextFilter.Text = _btnTextFilter.Text;
                _mnuTextFilter.Image = _btnTextFilter.Image;
                _mnuValueFilter.Text = _btnValueFilter.Text;
                _mnuValueFilter.Image = _btnValueFilter.Image;
                MenuFilters.ForeColor = style.ForeColor;
                MenuFilters.BackColor = style.BackColor;
                foreach (ToolStripItem item in MenuFilters.DropDownItems)
                {
                    item.ForeColor = style.ForeColor;
                    item.BackColor = style.BackColor;
                }
                // In composed mode a disabled sub-filter has its menu entry hidden rather than its
                // button.
                _mnuValueFilter.Visible = Filter.ValueFilterEnabled;
                _mnuTextFilter.Visible = Filter.ConditionFilterEnabled;
            }

            // string operators only for strings, comparison operators for everything else
            bool isString = dataType == typeof(string);
            // Text columns get the contains, begins-with and ends-with items; every other type
            // gets the comparison items and Between, while equality items stay visible for all.
            _mnuContains.Visible = _mnuDoesNotContain.Visible = isString;
            _mnuEndsWith.Visible = isString;
            _mnuBeginsWith.Visible = isString;
            _mnuLessThan.Visible = _mnuLessThanOrEqualTo.Visible = _mnuBetween.Visible = !isString;
            _mnuGreaterThanOrEqualTo.Visible = !isString;
            _mnuGreaterThan.Visible = !isString;
            _mnuSep2.Visible = false;

            IC1ColumnFilterEditor valueEditor = ValueFilterEditor;
            IC1ColumnFilterEditor conditionEditor = ConditionFilterEditor;
            valueEditor.Initialize(grid, columnIndex, Filter.ValueFilter);
            conditionEditor.Initialize(grid, columnIndex, Filter.ConditionFilter);

            // The condition editor is preferred when the condition filter is active, or when a
            // value filter is active but was flagged past its unique-values limit; otherwise the
            // value editor opens.
            if (Filter.ConditionFilter.IsActive)
            {
                ActiveEditor = conditionEditor;
            }
            else if (Filter.ValueFilter.IsActive && Filter.ValueFilter._moreThanUniqueValuesLimit)
            {
                ActiveEditor = conditionEditor;
            }
            else
            {
                ActiveEditor = valueEditor;
            }

            if (UseComposedMenu)
            {
                if (Filter.ValueFilter.IsActive)
                {
                    _mnuValueFilter.Checked = true;
                }
                else if (Filter.ConditionFilter.IsActive)
                {
                    // Between has no operator of its own, so a filter whose first condition is
                    // greater-or-equal and second is less-or-equal is matched to the item tagged
                    // -1; any other filter is matched by the first operator's integer value
                    // written as a tag string.
                    bool isBetween = Filter.ConditionFilter.Condition1.Operator == ConditionOperator.GreaterThanOrEqualTo
                        && Filter.ConditionFilter.Condition2.Operator == ConditionOperator.LessThanOrEqualTo;
                    string operatorTag = ((int)Filter.ConditionFilter.Condition1.Operator).ToString();
                    foreach (ColumnFilterMenuItem item in _mnuTextFilter.DropDownItems.OfType<ColumnFilterMenuItem>())
                    {
                        if (isBetween && item.Tag.ToString() == "-1" || !isBetween && item.Tag.ToString() == operatorTag)
                        {
                            item.Checked = true;
                            break;
                        }
                    }
                }
            }

            // Runs last so the items carry their final state when they are moved into the host
            // form's tool strip.
            UpdateMenu();
        }

        /// <summary>
        /// The active editor writes its state first; the other sub-filter is then reset so only one
        /// kind of filter stays in effect, and with no visible editor both are reset.
        /// </summary>
        public virtual void ApplyChanges()
        {
            ActiveEditor.ApplyChanges();
            if (ActiveEditor == ValueFilterEditor)
            {
                Filter.ConditionFilter.Reset();
                return;
            }
            if (ActiveEditor == ConditionFilterEditor)
            {
                Filter.ValueFilter.Reset();
                return;
            }
            Filter.ConditionFilter.Reset();
            Filter.ValueFilter.Reset();
        }

        /// <summary>
        /// With neither editor visible the form is allowed to close.
        /// </summary>
        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get
            {
                if (ActiveEditor == null)
                {
                    return false;
                }
                return ActiveEditor.KeepFormOpen;
            }
        }

        public virtual IC1ColumnFilterEditor ActiveEditor
        {
            get
            {
                // The value editor is tested first; the setter keeps at most one editor visible,
                // so the order only matters if both are made visible from outside.
                if (ValueFilterEditor.Visible)
                {
                    return ValueFilterEditor;
                }
                if (ConditionFilterEditor.Visible)
                {
                    return ConditionFilterEditor;
                }
                return null;
            }
            set
            {
                // Any previous operator highlight is cleared first so only the item for the new
                // state ends up highlighted.
                if (UseComposedMenu)
                {
                    ColumnFilterMenuItem highlighted = _mnuTextFilter.DropDownItems.OfType<ColumnFilterMenuItem>().FirstOrDefault(x => x.Highlighted);
                    if (highlighted != null)
                    {
                        highlighted.Highlighted = false;
                    }
                }

                // Any value other than the two hosted editors, including null, hides both editors.
                if (value != ValueFilterEditor && value != ConditionFilterEditor)
                {
                    if (UseComposedMenu)
                    {
                        _mnuValueFilter.Highlighted = false;
                    }
                    ValueFilterEditor.Visible = false;
                    ConditionFilterEditor.Visible = false;
                }
                else
                {
                    SuspendLayout();
                    // Asking for the value editor while value filtering is disabled falls through
                    // to the condition editor; if both filters are disabled neither is shown and
                    // the getter then returns null.
                    bool showValues = value == ValueFilterEditor && Filter.ValueFilterEnabled;
                    ValueFilterEditor.Visible = showValues;
                    ConditionFilterEditor.Visible = !showValues && Filter.ConditionFilterEnabled;
                    ValueFilterEditor.Dock = DockStyle.Fill;
                    ConditionFilterEditor.Dock = DockStyle.Fill;

                    if (UseComposedMenu)
                    {
                        _mnuValueFilter.Highlighted = showValues;
                        if (!showValues)
                        {
                            // Same Between-or-operator matching as in Initialize, but read from
                            // the editor's current operators so it follows the user's latest
                            // choice.
                            bool isBetween = ConditionFilterEditor.ConditionOperator1 == ConditionOperator.GreaterThanOrEqualTo
                                && ConditionFilterEditor.ConditionOperator2 == ConditionOperator.LessThanOrEqualTo;
                            string operatorTag = ((int)ConditionFilterEditor.ConditionOperator1).ToString();
                            foreach (ColumnFilterMenuItem item in _mnuTextFilter.DropDownItems.OfType<ColumnFilterMenuItem>())
                            {
                                if (isBetween && item.Tag.ToString() == "-1" || !isBetween && item.Tag.ToString() == operatorTag)
                                {
                                    item.Highlighted = true;
                                    break;
                                }
                            }
                        }
                    }

                    // show the button that switches to the other editor
                    _btnTextFilter.Visible = !UseComposedMenu && showValues && Filter.ConditionFilterEnabled;
                    // Only the button for the editor not currently shown is visible, so each
                    // button switches to the other editor; in composed mode both stay hidden.
                    _btnValueFilter.Visible = !UseComposedMenu && !showValues && Filter.ValueFilterEnabled;
                    ResumeLayout();
                }

                ActiveEditorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Moves the editor's menu items into the tool strip of the hosting form, if there is one.
        /// </summary>
        public void UpdateMenu()
        {
            // Does nothing until the control sits inside a Form; then the first ToolStrip among
            // the form's direct child controls receives all of this control's tool-strip items.
            Form form = TopLevelControl as Form;
            if (form != null)
            {
                foreach (Control control in form.Controls)
                {
                    ToolStrip toolStrip = control as ToolStrip;
                    if (toolStrip != null)
                    {
                        MenuToolStrip.Visible = false;
                        // Each item is removed from index 0 before being added elsewhere, so the
                        // loop ends once the local strip is empty, and the order is kept.
                        while (MenuToolStrip.Items.Count > 0)
                        {
                            ToolStripItem item = MenuToolStrip.Items[0];
                            MenuToolStrip.Items.RemoveAt(0);
                            toolStrip.Items.Add(item);
                        }
                        ((ColumnFilterMenuRenderer)toolStrip.Renderer).MenuItemHighlightColor = _flexGrid.Styles.Highlight.BackColor;
                        break;
                    }
                }
                // Subscribes on each call where a form is found.
                form.Deactivate += parentForm_Deactivate;
            }
        }

        /// <summary>
        /// Closes both operator drop-downs when the host form loses activation so they are not left
        /// open over other windows.
        /// </summary>
        private void parentForm_Deactivate(object sender, EventArgs e)
        {
            _btnTextFilter.DropDown.Close();
            _mnuTextFilter.DropDown.Close();
        }

        /// <summary>
        /// Shared by the split buttons' button part and the composed text-filter entry; it shows
        /// the condition editor and closes the Filters drop-down.
        /// </summary>
        private void _btnTextFilter_ButtonClick(object sender, EventArgs e)
        {
            ActiveEditor = ConditionFilterEditor;
            MenuFilters.HideDropDown();
        }

        private void _btnTextFilter_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int op;
            // Separators have no tag, so parsing fails and the click is ignored; Between's tag
            // parses to -1 and is passed on like any other operator.
            if (int.TryParse(e.ClickedItem.Tag as string, out op))
            {
                // The operator is applied before switching editors because the ActiveEditor setter
                // reads the editor's operators to pick the item to highlight.
                ConditionFilterEditor.ApplyOperator((ConditionOperator)op);
                ActiveEditor = ConditionFilterEditor;
            }
        }

        private void _btnValueFilter_Click(object sender, EventArgs e)
        {
            ActiveEditor = ValueFilterEditor;
        }
    }
}
