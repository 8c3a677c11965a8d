/*
 * Edits a pivot field's PivotFilter through a checkable list of the field's values and a menu of
 * condition commands that open modal editor dialogs. Setting Filter, or the control's Loaded
 * event, runs Initialize, which shapes the menu to the field's type and rebuilds the list of
 * FilterItem entries from the filter. Checking entries, one at a time or through the select-all
 * box, rewrites the filter's ShowValues in UpdateFilter. The _updating flag keeps the control's
 * own check changes from re-entering that path. Condition and TopN commands edit a clone of the
 * filter in a dialog window, and w_Closing copies the clone back only when the dialog returns
 * true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.PivotEngine;
using C1.PivotEngine.Internal;
using BELVIVAN.Core;
using BELVIVAN.Pivot.Resources;

namespace BELVIVAN.Pivot
{
    /// <summary>
    /// Represents mini controller for the <see cref="OlapGrid"/>.
    /// </summary>
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "ListValues", Type = typeof(ListBox))]
    [TemplatePart(Name = "ToolStrip", Type = typeof(BELVIVAN.Menu.C1Menu))]
    [TemplatePart(Name = "MnuFilter", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuEquals", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuDoesNotEqual", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuBeginsWith", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuEndsWith", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuContains", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuDoesNotContain", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuGreater", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuGreaterOrEqual", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuLess", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuLessOrEqual", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuBetween", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuClear", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuTopN", Type = typeof(BELVIVAN.Menu.C1MenuItem))]
    [TemplatePart(Name = "MnuSeparator0", Type = typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [TemplatePart(Name = "MnuSeparator", Type = typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [TemplatePart(Name = "MnuSeparator2", Type = typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [TemplatePart(Name = "MnuSeparator3", Type = typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [TemplatePart(Name = "MnuSeparator4", Type = typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [TemplatePart(Name = "ChkSelectAll", Type = typeof(CheckBox))]
    [C1.CodeGeneration.C1Control]
    [C1.CodeGeneration.C1TemplatePart(Name="Root", Type=typeof(System.Windows.Controls.Grid))]
    [C1.CodeGeneration.C1TemplatePart(Name="ListValues", Type=typeof(System.Windows.Controls.ListBox))]
    [C1.CodeGeneration.C1TemplatePart(Name="ToolStrip", Type=typeof(BELVIVAN.Menu.C1Menu))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuFilter", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuEquals", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuDoesNotEqual", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuBeginsWith", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuEndsWith", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuContains", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuDoesNotContain", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuGreater", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuGreaterOrEqual", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuLess", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuLessOrEqual", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuBetween", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuClear", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuTopN", Type=typeof(BELVIVAN.Menu.C1MenuItem))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuSeparator0", Type=typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuSeparator", Type=typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuSeparator2", Type=typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuSeparator3", Type=typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [C1.CodeGeneration.C1TemplatePart(Name="MnuSeparator4", Type=typeof(BELVIVAN.Menu.C1MenuSeparator))]
    [C1.CodeGeneration.C1TemplatePart(Name="ChkSelectAll", Type=typeof(System.Windows.Controls.CheckBox))]
    public partial class PivotFilterEditor : Control
    {
        // Guard set while the control changes check states itself. item_PropertyChanged and
        // _chkSelectAll_Click skip their work while it is true, so filling the list or checking
        // every entry rebuilds the filter at most once instead of once per entry.
        private bool _updating = false;
        // Current list entries, replaced by UpdateValueList each time the list is rebuilt;
        // UpdateFilter matches the filter's values against their keys.
        private List<FilterItem> _lbValues;
        // Pipe-separated header texts read by Initialize and picked by index for numeric, date and
        // string fields.
        private string _txtFilterTypes;
        private string _txtCustomFilter;
        // Static, so it holds the UI culture that was current when the type was first used; later
        // culture changes do not reach the formatting in UpdateFilter.
        private static CultureInfo _ci = CultureInfo.CurrentUICulture;
        // Tells w_Closing whether the closing window holds a TopNFilterEditor or a
        // CustomFilterEditor; ShowTopNFilter sets it and w_Closing resets it.
        private bool _showingTopNFilter = false;

        #region ** dependency properties

        [C1DependencyProperty]
        private PivotFilter _filter;
        /// <summary>
        /// Gets or sets the filter associated with the control.
        /// </summary>
        public PivotFilter Filter
        {
            get { return (PivotFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }
        /// <summary>
        /// Identifies the Value dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyPropertyEx.Register<PivotFilterEditor, PivotFilter>(nameof(Filter), null,
                null,
                Filter_Changed);
        // Any newly assigned Filter, including null, goes through OnFilterChanged to Initialize,
        // so the menu and list are rebuilt for the filter just assigned.
        private static void Filter_Changed(PivotFilterEditor c, PivotFilter o, PivotFilter n)
        {
            c.OnFilterChanged();
        }
        private void OnFilterChanged()
        {
            this.Initialize();
        }

        #endregion

        #region ** template wiring

        // Hooks the select-all box, each C1MenuItem directly under the filter menu, and the Loaded
        // event. FinalizeUI removes exactly these handlers, so any handler added here must also be
        // removed there. Entries of other types get no handler.
        private void InitializeUI()
        {
            this._txtFilterTypes = BELVIVAN.Pivot.Resources.Resources.FilterTypes;
            this._txtCustomFilter = BELVIVAN.Pivot.Resources.Resources.CustomFilter;
            this._elementChkSelectAll.Click += this._chkSelectAll_Click;
            foreach (var item in this._elementMnuFilter.Items)
            {
                var menuItem = item as BELVIVAN.Menu.C1MenuItem;
                if (menuItem != null)
                    menuItem.Click += this._mnuFilter_Click;
            }
            this.Loaded += this.C1FlexPivotFilterEditor_Loaded;
        }

        private void FinalizeUI()
        {
            this._elementChkSelectAll.Click -= this._chkSelectAll_Click;
            foreach (var item in this._elementMnuFilter.Items)
            {
                var menuItem = item as BELVIVAN.Menu.C1MenuItem;
                if (menuItem != null)
                    menuItem.Click -= this._mnuFilter_Click;
            }
            // Also detaches the control from the current list entries, which UpdateValueList
            // subscribed one by one.
            if (this._lbValues != null)
            {
                foreach (var filterItem in this._lbValues)
                    filterItem.PropertyChanged -= this.item_PropertyChanged;
            }
            this.Loaded -= this.C1FlexPivotFilterEditor_Loaded;
        }

        #endregion

        #region ** data engine event handlers

        // Runs Initialize again on load, so a Filter assigned while the list element did not yet
        // exist is still shown.
        private void C1FlexPivotFilterEditor_Loaded(object sender, RoutedEventArgs e)
        {
            this.Initialize();
        }

        #endregion

        #region ** private members

        /// <summary>
        /// Initializes the <see cref="PivotFilterEditor"/>. 
        /// </summary>
        void Initialize()
        {
            // Without the list element there is nothing to fill, so the method returns and the
            // indicator is left as it is. With a null Filter only the indicator is refreshed,
            // which hides its image.
            if (this._elementListValues == null) return;

            if (this.Filter != null)
            {
                var valueField = this.Filter.Field;
                var type = valueField.Type;

                // Boolean and enum fields get no condition menu at all, leaving only the value
                // list.
                _elementToolStrip.Visibility = type != typeof(bool) && !type.IsEnum ? Visibility.Visible : Visibility.Collapsed;

                // filter header
                var headers = _txtFilterTypes.Split('|');
                // Headers are taken by position: 0 for numeric types, 1 for DateTime or nullable
                // DateTime, 2 for string. Any other type leaves the header as it was.
                if (Types.IsNumeric(type))
                    _elementMnuFilter.Header = headers[0].Trim();
                else if (type == typeof(DateTime) || Nullable.GetUnderlyingType(type) == typeof(DateTime))
                    _elementMnuFilter.Header = headers[1].Trim();
                else if (type == typeof(string))
                    _elementMnuFilter.Header = headers[2].Trim();

                // visibility of menu commands depends on field type
                var mnuStringOnly = type == typeof(string) ? Visibility.Visible : Visibility.Collapsed;
                // String-only commands are BeginsWith, EndsWith, Contains and DoesNotContain,
                // together with their separator.
                _elementMnuSeparator2.Visibility = _elementMnuDoesNotContain.Visibility
                    = _elementMnuContains.Visibility = _elementMnuEndsWith.Visibility
                    = _elementMnuBeginsWith.Visibility = mnuStringOnly;
                // The ordering and range commands show for every non-string type, so a DateTime
                // field gets Less, Between and the rest. Equals and DoesNotEqual are not touched
                // here, so their visibility is the same for every type.
                var mnuNoStringVisibility = type != typeof(string) ? Visibility.Visible : Visibility.Collapsed;
                _elementMnuSeparator3.Visibility = _elementMnuLess.Visibility = _elementMnuLessOrEqual.Visibility
                    = _elementMnuBetween.Visibility = _elementMnuGreater.Visibility = _elementMnuGreaterOrEqual.Visibility
                    = mnuNoStringVisibility;

                // build list box values
                this.UpdateValueList();

                // TopN is offered only for fields that are not among the engine's value fields.
                this._elementMnuTopN.Visibility = this.Filter.Field.PivotEngine.ValueFields.Contains(valueField) ? Visibility.Collapsed : Visibility.Visible;
            }

            // filter state indicator
            this.UpdateFilterStateIndicator();
        }

        // The filter menu's icon, when it is an Image, acts as the marker: it is visible only
        // while the filter reports an active custom condition.
        void UpdateFilterStateIndicator()
        {
            var img = this._elementMnuFilter.Icon as System.Windows.Controls.Image;
            if (img != null)
                img.Visibility = this.Filter != null && this.Filter.IsCustomFilterActive ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Updates the filter list.
        /// </summary>
        private void UpdateValueList()
        {
            // Set before the entries are built, so subscribing them and setting the select-all box
            // does not start UpdateFilter.
            this._updating = true;
            int countOfChecked = 0;
            try
            {
                Exception exc;
                // The result maps each display string to whether it is currently checked; exc is
                // not read here.
                var valueItems = this.Filter.GetListBoxValues(out exc);
                this._lbValues = new List<FilterItem>();
                // Each entry is subscribed so that a user's check change reaches
                // item_PropertyChanged. The count of checked entries sets the select-all box
                // below: with 5 entries and 3 checked it becomes indeterminate (null), with all 5
                // checked it is true, and with none checked it is false.
                foreach (var key in valueItems.Keys)
                {
                    if (valueItems[key]) countOfChecked++;
                    var item = new FilterItem(key, valueItems[key]);
                    item.PropertyChanged += this.item_PropertyChanged;                    
                    this._lbValues.Add(item);
                }

                // The ListBox is given the new list as a whole rather than having the old list
                // edited in place.
                this._elementListValues.ItemsSource = this._lbValues;
            }
            catch (Exception)
            {
            }

            // select all internal logic
            if (countOfChecked == 0)
                this._elementChkSelectAll.IsChecked = false;
            else if (countOfChecked == this._lbValues.Count)
                this._elementChkSelectAll.IsChecked = true;
            else
                this._elementChkSelectAll.IsChecked = null;

            this._updating = false;
        }

        // Handles a user's click on the select-all box; it does nothing while the control itself
        // is changing states.
        void _chkSelectAll_Click(Object sender, RoutedEventArgs e)
        {
            if (this._updating)
                return;

           this._updating = true;
            // A definite true or false is applied to every entry. When the click leaves the box
            // indeterminate and every entry is checked, the box is set to false and every entry
            // unchecked. An indeterminate box with some entry unchecked changes nothing.
            if (_elementChkSelectAll.IsChecked.HasValue)
                this.UpdateFilterItemsValue(_elementChkSelectAll.IsChecked.Value);
            else if(this._lbValues.Count(x=>x.Value == true) == this._lbValues.Count)
            {
                _elementChkSelectAll.IsChecked = false;
                this.UpdateFilterItemsValue(_elementChkSelectAll.IsChecked.Value);
            }
            this._updating = false;
        }

        // Each setter raises PropertyChanged, but the caller holds _updating, so
        // item_PropertyChanged skips those calls and the filter is rebuilt only once, here.
        private void UpdateFilterItemsValue(Boolean state)
        {
            foreach (var item in this._lbValues)
                item.Value = state;

            this.UpdateFilter();
        }

        // Handles a user's check change on one entry. It recomputes the select-all state by the
        // same none / all / otherwise rule as UpdateValueList, then rebuilds the filter, holding
        // _updating so any notification raised meanwhile is ignored.
        void item_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {            
            if (this._updating == false)
            {
                this._updating = true;
                int countOfCheked = this._lbValues.Count(x => x.Value == true);
                if (countOfCheked == 0)
                    this._elementChkSelectAll.IsChecked = false;
                else if (countOfCheked == this._lbValues.Count)
                    this._elementChkSelectAll.IsChecked = true;
                else
                    this._elementChkSelectAll.IsChecked = null;

                this.UpdateFilter();
                this._updating = false;
            }
        }

        // Rebuilds the filter from the check states. Clear is called first, then either the value
        // restriction is removed or ShowValues is set to the values whose entries are checked.
        private void UpdateFilter()
        {
            this.Filter.Clear();
            
            // special case: all items
            var allItemsVisible = this._lbValues.Count(x => x.Value == true) == this._lbValues.Count;
            // When every entry is checked, ShowValues becomes null rather than a full array. An
            // empty list also counts as all checked, since a count of 0 equals a total of 0.
            if (allItemsVisible)
            {
                this.Filter.ShowValues = null;
            }
            else
            { // some items are unchecked: setup filter
                var showValues = new List<object>();

                // enumerate unique values from the associated data field:
                // use string values because this is how they will display in the control
                var flexField = this.Filter.Field;
                // The filter's own Values take precedence; the field's values are used only when
                // those are null.
                var valueItems = (this.Filter.Values != null) ? this.Filter.Values : flexField.Values;

                // Check if flex field had Format set to use the field to determine what type to apply:
                var format = this.Filter.Field == null ? null : this.Filter.Field.Format;

                foreach (var value0 in valueItems)
                {
                    // Each raw value is turned into a string so it can be compared with the list
                    // keys. With a non-empty Format and an IFormattable value it is formatted with
                    // that format and _ci; otherwise ToString is used. For example, with Format
                    // "N2" and _ci set to en-US, 1234.5 becomes "1,234.50", and only an entry with
                    // exactly that key matches.
                    string strValue = string.IsNullOrEmpty(format) == false && value0 is IFormattable ? 
                        ((IFormattable)(value0)).ToString(format, PivotFilterEditor._ci) : value0.ToString();

                    // check if the value is in the list of selected values
                    foreach (var item in this._lbValues)
                    {
                        // The first entry with an equal key decides: if it is checked the raw
                        // value is added, and if not the value is skipped. A value with no
                        // matching entry is never added, so it is hidden as well.
                        if (item.Key == strValue)
                        {
                            if (item.Value == false)
                                break;

                            showValues.Add(value0);
                            break;
                        }
                    }
                }

                // The raw, unformatted values are stored, not their display strings.
                this.Filter.ShowValues = showValues.ToArray();
            }

            // filter state indicator
            this.UpdateFilterStateIndicator();
        }
        #endregion

        /// <summary>
        /// Occurs when tool 'filter' menu items are clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="EventArgs"/> can get command index and name of the corresponding items that are clicked for both commands.</param>
        void _mnuFilter_Click(Object sender, SourcedEventArgs e)
        {
            // editing existing filter
            if (e.Source.Equals(this._elementMnuClear))
            {
                // Clear acts on the live filter at once, with no dialog. The list is then rebuilt
                // from the cleared filter and the marker is refreshed.
                this.Filter.Clear();
                this.UpdateValueList();
                this.UpdateFilterStateIndicator();
                return;
            }

            // The dialogs edit a clone. The edits reach Filter only through Copy in w_Closing,
            // when the dialog window is closed with OK.
            PivotFilter filter = this.Filter.Clone();

            // special cases
            if (e.Source.Equals(this._elementMnuTopN))
            {
                // The TopN editor gets the clone unchanged, with no operator preset.
                this.ShowTopNFilter(filter);
                return;
            }

            // The operators set below are only starting values on the clone for the dialog; the
            // live filter stays unchanged unless the dialog is confirmed.
            var cond1 = filter.Condition1;
            var cond2 = filter.Condition2;

            // default values
            if (e.Source.Equals(this._elementMnuBetween))
            {
                // Between is expressed as two conditions joined with AND: value >= first and value
                // <= second. The operands are left for the dialog to fill.
                cond1.Operator = ConditionOperator.GreaterOrEqual;
                filter.AndConditions = true;
                cond2.Operator = ConditionOperator.LessOrEqual;
            }
            else if (e.Source.Equals(this._elementMnuBeginsWith))
            {
                // Single-condition commands set the first operator and set the second to None.
                cond1.Operator = ConditionOperator.BeginsWith;
                cond2.Operator = ConditionOperator.None;
            }
            else if (e.Source.Equals(this._elementMnuContains))
            {
                cond1.Operator = ConditionOperator.Contains;
                cond2.Operator = ConditionOperator.None;
            }
            else if (e.Source.Equals(this._elementMnuDoesNotContain))
            {
                cond1.Operator = ConditionOperator.DoesNotContain;
                cond2.Operator = ConditionOperator.None;
            }
            else if (e.Source.Equals(this._elementMnuDoesNotEqual))
            {
                cond1.Operator = ConditionOperator.DoesNotEquals;
                cond2.Operator = ConditionOperator.None;
            }
            else if (e.Source.Equals(this._elementMnuEndsWith))
            {
                cond1.Operator = ConditionOperator.EndsWith;
                cond2.Operator = ConditionOperator.None;
            }
            else if (e.Source.Equals(this._elementMnuEquals))
            {
                cond1.Operator = ConditionOperator.Equals;
                cond2.Operator = ConditionOperator.None;
            }
            else if (e.Source.Equals(this._elementMnuGreater))
            {
                cond1.Operator = ConditionOperator.Greater;
                cond2.Operator = ConditionOperator.None;
            }
            else if (e.Source.Equals(this._elementMnuGreaterOrEqual))
            {
                cond1.Operator = ConditionOperator.GreaterOrEqual;
                cond2.Operator = ConditionOperator.None;
            }
            else if (e.Source.Equals(this._elementMnuLess))
            {
                cond1.Operator = ConditionOperator.Less;
                cond2.Operator = ConditionOperator.None;
            }
            else if (e.Source.Equals(this._elementMnuLessOrEqual))
            {
                cond1.Operator = ConditionOperator.LessOrEqual;
                cond2.Operator = ConditionOperator.None;
            }

            // A source that matches none of the branches above reaches this point with the clone's
            // conditions as they were.
            CustomFilterEditor customFilterEditor = new CustomFilterEditor();
            customFilterEditor.Filter = filter;

            // A new window is built for each click and takes its title and font from this control.
            Window w = new Window();
            w.Title = this._txtCustomFilter;
            w.FontFamily = this.FontFamily;
            w.FontSize = this.FontSize;
            w.Content = customFilterEditor;

            // The enclosing Window found through VTreeHelper becomes the owner and passes its
            // resources and colours to the dialog. Without one, the dialog keeps its own defaults.
            Window ownerWnd = VTreeHelper.GetParentOfType(this, typeof(Window)) as Window;
            if (ownerWnd != null)
            {
                w.Owner = ownerWnd;
                w.Resources = ownerWnd.Resources;
                customFilterEditor.Foreground = w.Foreground = ownerWnd.Foreground;
                customFilterEditor.Background = w.Background = ownerWnd.Background;
            }
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Subscribed before ShowDialog, which blocks until the window closes; w_Closing then
            // decides whether the clone is copied back.
            w.Closing += this.w_Closing;
            w.SizeToContent = SizeToContent.WidthAndHeight;
            w.ShowDialog();
        }

        /// <summary>
        /// TopN filter editor.
        /// </summary>
        /// <param name="filter">The filter being edited.</param>
        private void ShowTopNFilter(PivotFilter filter)
        {
            // Set before the window opens so that w_Closing reads the content as a
            // TopNFilterEditor. Apart from this flag, the title and the editor type, the window is
            // set up the same way as the custom filter dialog.
            this._showingTopNFilter = true;
            TopNFilterEditor topNFilterEditor = new TopNFilterEditor();
            topNFilterEditor.Filter = filter;

            Window w = new Window();
            w.Title = BELVIVAN.Pivot.Resources.Resources.TopNFilter;
            w.FontFamily = this.FontFamily;
            w.FontSize = this.FontSize;
            w.Content = topNFilterEditor;

            Window ownerWnd = VTreeHelper.GetParentOfType(this, typeof(Window)) as Window;
            if (ownerWnd != null)
            {
                w.Owner = ownerWnd;
                w.Resources = ownerWnd.Resources;
                topNFilterEditor.Foreground = w.Foreground = ownerWnd.Foreground;
                topNFilterEditor.Background = w.Background = ownerWnd.Background;
            }
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            w.Closing += this.w_Closing;
            w.SizeToContent = SizeToContent.WidthAndHeight;
            w.ShowDialog();
        }

        /// <summary>
        /// Copies the new filter settings into the filter being edited when the dialog was confirmed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"><see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        private void w_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing runs for confirmed and cancelled dialogs alike; only a DialogResult of true
            // copies the edited clone into Filter.
            Window w = sender as Window;

            // apply the edited filter
            if (this._showingTopNFilter == true)
            {
                TopNFilterEditor editor = w.Content as TopNFilterEditor;
                if (w.DialogResult == true)
                    this.Filter.Copy(editor.Filter);

                // Reset on every close, so the next custom filter dialog is read as a
                // CustomFilterEditor.
                this._showingTopNFilter = false;
            }
            else
            { // normal filter editor
                CustomFilterEditor editor = w.Content as CustomFilterEditor;
                if (w.DialogResult == true)
                    this.Filter.Copy(editor.Filter);
            }

            // remove the show value list
            if (this.Filter.IsCustomFilterActive && this.Filter.ShowValues != null)
            {
                // When a condition is active, any checked-value restriction is dropped and the
                // list is rebuilt, so a condition and a checked-value list are not left set
                // together. This runs whether or not the dialog was confirmed.
                this.Filter.ShowValues = null;
                this.UpdateValueList();
            }

            // filter state indicator
            this.UpdateFilterStateIndicator();
        }
    }

    /// <summary>
    /// Used as an items source for List Box to check filter values.
    /// </summary>
    public class FilterItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Display text of one value; UpdateFilter matches formatted field values against it by
        /// exact string equality.
        /// </summary>
        private string _key;
        private bool _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterItem"/> object.
        /// </summary>
        /// <param name="key">Value.</param>
        /// <param name="value">IsChecked.</param>
        public FilterItem(string key, bool value)
        {
            this._key = key;
            this._value = value;
        }

        /// <summary>
        /// Gets Text.
        /// </summary>
        public string Key
        {
            get { return this._key; }
        }

        /// <summary>
        /// Gets or sets IsChecked.
        /// </summary>
        public bool Value
        {
            get { return this._value; }
            // Raises PropertyChanged for "Value" on every assignment, even when the new value
            // equals the old one; the editor listens through item_PropertyChanged.
            set
            {
                this._value = value;
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Value"));
            }
        }

        /// <summary>Represents the method that will handle <see cref="PropertyChanged"/> event
        ///   raised when a property is changed on a component.</summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
