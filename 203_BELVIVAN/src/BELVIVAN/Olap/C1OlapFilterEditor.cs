/*
 * Edits a C1OlapFilter for one field in two ways: a list of the field's distinct values with check
 * boxes, and a menu of condition operators that opens a modal custom-filter dialog. The
 * constructor hooks Loaded, and OnApplyTemplate resolves the named template parts and wires their
 * click handlers. Initialize runs on Loaded and whenever Filter changes: it picks the menu header
 * and the visible operators from the field type, then rebuilds the value list. Checking values
 * writes ShowValues back to the filter, while the dialog works on a clone. A shared _updating flag
 * keeps programmatic changes to items and to the select-all box from re-entering each other's
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Collections;
using C1.Olap;
using BELVIVAN;
using BELVIVAN.Input;
using BELVIVAN.Olap.Resources;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents a control that has base functionality for filter panel.
    /// </summary>
    [TemplatePart(Name = RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ListValuesElementName, Type = typeof(ListBox))]
    [TemplatePart(Name = ToolStripElementName, Type = typeof(C1Menu))]
    [TemplatePart(Name = MnuFilterElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuEqualsElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuDoesNotEqualElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuBeginsWithElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuEndsWithElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuContainsElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuDoesNotContainElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuGreaterElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuGreaterOrEqualElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuLessElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuLessOrEqualElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuBetweenElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuClearElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = MnuSeparator2ElementName, Type = typeof(C1Separator))]
    [TemplatePart(Name = MnuSeparator3ElementName, Type = typeof(C1Separator))]
    [TemplatePart(Name = ChkSelectAllElementName, Type = typeof(CheckBox))]
    public class C1OlapFilterEditor : Control
    {
        #region Members

        /// <summary>
        /// Pipe-separated menu header texts read from resources; Initialize uses segment 0 for
        /// numeric fields, 1 for DateTime fields and 2 for string fields.
        /// </summary>
        private string _txtFilterTypes;

        /// <summary>
        /// Formats raw field values in UpdateFilter so they can be matched against the list keys;
        /// it is captured once, when the class is first initialized.
        /// </summary>
        private static CultureInfo _ci = CultureInfo.CurrentUICulture;

        /// <summary>
        /// True while the editor itself is changing item values or the select-all box, so
        /// item_PropertyChanged and _chkSelectAll_Click skip their work and UpdateFilter runs once
        /// per user action rather than once per item.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Items bound to the ListBox and rebuilt by UpdateValueList; Key is the display string of
        /// a value and Value is its checked state.
        /// </summary>
        private List<FilterItem> _lbValues;
        private string _txtCustomFilter;
        #endregion

        #region Static Ctor
        /// <summary>
        /// Initializes static members of the <see cref="C1OlapFilterEditor"/> class.
        /// </summary>
        static C1OlapFilterEditor()
        {
            // Every assignment of Filter goes through OnFilterPropertyChanged to Initialize, so
            // the menu and the list follow the new filter.
            FilterProperty = DependencyProperty.Register("Filter", typeof(C1OlapFilter), typeof(C1OlapFilterEditor),
                new PropertyMetadata(OnFilterPropertyChanged));

            // Makes the control look up its default style keyed by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OlapFilterEditor), new FrameworkPropertyMetadata(typeof(C1OlapFilterEditor)));
        }
        #endregion
        #region ** fields

        /// <summary>
        /// Each template part below is resolved in OnApplyTemplate with required set to true; the
        /// constant beside each field gives the name the part must carry in the template.
        /// </summary>
        internal Grid _elementRoot;

        /// <summary>Identifies the 'Root' element of default template..</summary>
        internal const string RootElementName = "Root";

        internal ListBox _elementListValues;

        /// <summary>Identifies the 'ListValues' element of default template..</summary>
        internal const string ListValuesElementName = "ListValues";

        internal C1Menu _elementToolStrip;

        /// <summary>Identifies the 'ToolStrip' element of default template..</summary>
        internal const string ToolStripElementName = "ToolStrip";

        /// <summary>
        /// Top-level menu item whose child items are all wired to _mnuFilter_Click; Initialize sets
        /// its header from the field type, and an Image in its Icon serves as the active-filter
        /// indicator.
        /// </summary>
        internal C1MenuItem _elementMnuFilter;

        /// <summary>Identifies the 'MnuFilter' element of default template..</summary>
        internal const string MnuFilterElementName = "MnuFilter";

        internal C1MenuItem _elementMnuEquals;

        /// <summary>Identifies the 'MnuEquals' element of default template..</summary>
        internal const string MnuEqualsElementName = "MnuEquals";

        internal C1MenuItem _elementMnuDoesNotEqual;

        /// <summary>Identifies the 'MnuDoesNotEqual' element of default template..</summary>
        internal const string MnuDoesNotEqualElementName = "MnuDoesNotEqual";

        internal C1MenuItem _elementMnuBeginsWith;

        /// <summary>Identifies the 'MnuBeginsWith' element of default template..</summary>
        internal const string MnuBeginsWithElementName = "MnuBeginsWith";

        internal C1MenuItem _elementMnuEndsWith;

        /// <summary>Identifies the 'MnuEndsWith' element of default template..</summary>
        internal const string MnuEndsWithElementName = "MnuEndsWith";

        internal C1MenuItem _elementMnuContains;

        /// <summary>Identifies the 'MnuContains' element of default template..</summary>
        internal const string MnuContainsElementName = "MnuContains";

        internal C1MenuItem _elementMnuDoesNotContain;

        /// <summary>Identifies the 'MnuDoesNotContain' element of default template..</summary>
        internal const string MnuDoesNotContainElementName = "MnuDoesNotContain";

        internal C1MenuItem _elementMnuGreater;

        /// <summary>Identifies the 'MnuGreater' element of default template..</summary>
        internal const string MnuGreaterElementName = "MnuGreater";

        internal C1MenuItem _elementMnuGreaterOrEqual;

        /// <summary>Identifies the 'MnuGreaterOrEqual' element of default template..</summary>
        internal const string MnuGreaterOrEqualElementName = "MnuGreaterOrEqual";

        internal C1MenuItem _elementMnuLess;

        /// <summary>Identifies the 'MnuLess' element of default template..</summary>
        internal const string MnuLessElementName = "MnuLess";

        internal C1MenuItem _elementMnuLessOrEqual;

        /// <summary>Identifies the 'MnuLessOrEqual' element of default template..</summary>
        internal const string MnuLessOrEqualElementName = "MnuLessOrEqual";

        internal C1MenuItem _elementMnuBetween;

        /// <summary>Identifies the 'MnuBetween' element of default template..</summary>
        internal const string MnuBetweenElementName = "MnuBetween";

        /// <summary>
        /// Handled separately in _mnuFilter_Click, where it resets the filter without opening the
        /// dialog.
        /// </summary>
        internal C1MenuItem _elementMnuClear;

        /// <summary>Identifies the 'MnuClear' element of default template..</summary>
        internal const string MnuClearElementName = "MnuClear";

        internal C1Separator _elementMnuSeparator2;

        /// <summary>Identifies the 'MnuSeparator2' element of default template..</summary>
        internal const string MnuSeparator2ElementName = "MnuSeparator2";

        internal C1Separator _elementMnuSeparator3;

        /// <summary>Identifies the 'MnuSeparator3' element of default template..</summary>
        internal const string MnuSeparator3ElementName = "MnuSeparator3";

        /// <summary>
        /// Shows true when every item is checked, false when none are, and null when only some are.
        /// </summary>
        internal CheckBox _elementChkSelectAll;

        /// <summary>Identifies the 'ChkSelectAll' element of default template..</summary>
        internal const string ChkSelectAllElementName = "ChkSelectAll";
        #endregion
        #region  ** Initialization methods

        /// <summary>
        /// Loaded runs Initialize again once the control is in the tree, because Initialize returns
        /// early while the template parts are still missing.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            Loaded += new RoutedEventHandler(C1OlapFilterEditor_Loaded);
        }

        /// <summary>
        /// Runs only when OnApplyTemplate collected no errors, so every part used here has been
        /// found.
        /// </summary>
        private void OnAfterApplyTemplate()
        { 
            _txtFilterTypes = BELVIVAN.Olap.Resources.Resources.FilterTypes;
            _txtCustomFilter = BELVIVAN.Olap.Resources.Resources.CustomFilter;
            _elementChkSelectAll.Click += new RoutedEventHandler(_chkSelectAll_Click);
            // Only direct children are wired, and entries that are not C1MenuItem, such as
            // separators, fail the cast and are skipped.
            foreach (var v in _elementMnuFilter.Items)
            {
                var c = v as C1MenuItem;
                if (c != null)
                {
                    c.Click += new EventHandler<SourcedEventArgs>(_mnuFilter_Click);
                }
            }
            
        }
        #endregion
        #region ** event handlers

        void C1OlapFilterEditor_Loaded(object sender, RoutedEventArgs e)
        {

            Initialize();        
        }

        #endregion
        #region ** private methods

        /// <summary>
        /// Does nothing until the template has supplied the list box, and with no Filter it only
        /// refreshes the indicator. A field type other than numeric, DateTime or string keeps the
        /// header it already had.
        /// </summary>
        void Initialize()
        {
            if (_elementListValues != null)
            {
                if (this.Filter != null)
                {
                    Type type = Filter.Field.Type;

                      // Bool and enum fields get no operator menu, so the only way to filter them
                      // is by checking values.
                      _elementToolStrip.Visibility = (type != typeof(bool) && !type.IsEnum) ? Visibility.Visible : Visibility.Collapsed;
                    
                    // Indexes 0 to 2 are read below, so the resource text needs at least three
                    // segments.
                    var arrTxtFilterTypes = _txtFilterTypes.Split('|');

                    if (Types.IsNumeric(type))
                    {
                        this._elementMnuFilter.Header = arrTxtFilterTypes[0].Trim();
                    }
                    else if (type == typeof(DateTime) || Nullable.GetUnderlyingType(type) == typeof(DateTime))
                    {
                        this._elementMnuFilter.Header = arrTxtFilterTypes[1].Trim();   
                    }
                    else if (type == typeof(string))
                    {
                                                 
                        this._elementMnuFilter.Header = arrTxtFilterTypes[2].Trim();   
                    }


                    // The text operators appear only for string fields, and the comparison and
                    // Between items are shown for every other type. For example, a DateTime field
                    // shows Greater, Less and Between and hides Contains.
                    this._elementMnuBeginsWith.Visibility = _elementMnuEndsWith.Visibility = _elementMnuContains.Visibility = _elementMnuDoesNotContain.Visibility = _elementMnuSeparator2.Visibility = (type == typeof(string)) ? Visibility.Visible : Visibility.Collapsed;
                    this._elementMnuGreater.Visibility = _elementMnuGreaterOrEqual.Visibility = _elementMnuLess.Visibility = _elementMnuLessOrEqual.Visibility = _elementMnuBetween.Visibility = _elementMnuSeparator3.Visibility = (type != typeof(string)) ? Visibility.Visible : Visibility.Collapsed;
                    this.UpdateValueList();
                }
                this.UpdateFilterStateIndicator();
            }    
        }

        private void UpdateFilterStateIndicator()
        {
            // The indicator is shown only when an image is set as the icon.
            Image img = _elementMnuFilter.Icon as Image;
            if (img != null)
            {
                img.Visibility =
                    (this.Filter != null && this.Filter.IsCustomFilterActive) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Rebuilds the list from Filter.GetListBoxValues, a map from display string to checked
        /// state, and counts the checked entries to set the select-all box. For example, 5 values
        /// with 2 checked give cnt = 2, which is neither 0 nor 5, so the box becomes null
        /// (indeterminate). An empty map gives cnt = 0 and an unchecked box.
        /// </summary>
        private void UpdateValueList()
        {
            // Set before the select-all box is changed below, so the handlers ignore those
            // changes.
            _updating = true;

            int cnt = 0;

            try
            {

                Dictionary<string, bool> values = this.Filter.GetListBoxValues();
                _lbValues = new List<FilterItem>();

                foreach (var v in values.Keys)
                {
                    if (values[v]) cnt++;
                    var r = new FilterItem(v, values[v]);
                    r.PropertyChanged += item_PropertyChanged;
                    _lbValues.Add(r);
                }

                // The whole list is assigned again because a List<T> raises no collection-change
                // notifications that the ListBox could follow.
                _elementListValues.ItemsSource = _lbValues;
            
            }
            catch (Exception)
            {
            }

            // This runs after the try block and uses cnt and the list as they stand at that point.
            if (cnt == 0)
            {
                _elementChkSelectAll.IsChecked = false;
            }
            else if (cnt == _lbValues.Count)
            {
                _elementChkSelectAll.IsChecked = true;
            }
            else _elementChkSelectAll.IsChecked = null;

            _updating = false;
        }

        /// <summary>
        /// By the time Click fires, the box already holds its new state. True or false is applied
        /// to every item. A null state is the indeterminate step of the cycle: if every item was
        /// already checked it is turned into false and all items are unchecked; otherwise the items
        /// are left as they are. For example, with 4 of 4 checked, a click that lands on null
        /// unchecks all 4.
        /// </summary>
        private void _chkSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (_updating) return;

            // Holding the guard makes item_PropertyChanged ignore each item's notification, so the
            // filter is written once, by UpdateFilterItemsValue.
            _updating = true;

            if (this._elementChkSelectAll.IsChecked.HasValue)
            {
                UpdateFilterItemsValue(this._elementChkSelectAll.IsChecked.Value);
            }
            else if (_lbValues.Count(x => x.Value) == _lbValues.Count)
            {
                this._elementChkSelectAll.IsChecked = false;
                UpdateFilterItemsValue(this._elementChkSelectAll.IsChecked.Value);
            }

            _updating = false;
        }

        /// <summary>
        /// Setting Value raises PropertyChanged for every item, and then the filter is rebuilt once
        /// from the new states.
        /// </summary>
        private void UpdateFilterItemsValue(bool state)
        {
            foreach (var item in _lbValues)
            {
                item.Value = state;
            }

            this.UpdateFilter();
        }

        /// <summary>
        /// Handles the user toggling one item: it recomputes the three-state select-all box and
        /// pushes the selection into the filter. For example, 3 of 4 checked gives null. The guard
        /// makes nested notifications during this update return at once.
        /// </summary>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
            if (!_updating)
            {
                _updating = true;
                var cnt = _lbValues.Count(x => x.Value);

                if (cnt == 0)
                {
                    this._elementChkSelectAll.IsChecked = false;
                }
                else if (cnt == _lbValues.Count)
                {
                    this._elementChkSelectAll.IsChecked = true;
                }
                else this._elementChkSelectAll.IsChecked = null;

                
                
                this.UpdateFilter();
                _updating = false;
            
            }
        }

        /// <summary>
        /// Writes the check states into the filter. When every item is checked, ShowValues becomes
        /// null, meaning no value restriction; an empty list also takes this branch, since 0 == 0.
        /// Otherwise ShowValues holds the raw values whose display string matches a checked key, so
        /// unchecking everything yields an empty array rather than null.
        /// </summary>
        private void UpdateFilter()
        {
            
            // Clear runs on every change, before ShowValues is set from the current states.
            Filter.Clear();
            if (_lbValues.Count(x => x.Value) == _lbValues.Count)
            {
                Filter.ShowValues = null;
            }
            else
            {
                var list = new List<Object>();

                // Uses the filter's own Values when set and falls back to the field's Values; the
                // cast gives both sides of ?? the type IEnumerable.
                var rawvalues = this.Filter.Values ?? (IEnumerable)this.Filter.Field.Values;
                // With no format, each value falls back to plain ToString below.
                var format = (this.Filter.Field != null) ? this.Filter.Field.Format : null;


                foreach (var v in rawvalues)
                {
                    // The string must be built the same way as the list keys to match them. For
                    // example, with format "0.0" the value 2 becomes "2.0" in a culture whose
                    // decimal separator is '.'.
                    var v1 = 
                    (!String.IsNullOrEmpty(format) && v is IFormattable) ? ((IFormattable)v).ToString(format, _ci) : v.ToString();
                
                    // The first item with an equal key decides the outcome: unchecked drops the
                    // raw value and checked keeps it. The cost is the number of raw values times
                    // the number of items.
                    foreach (var item in _lbValues)
                    {
                        if (item.Key == v1)
                        {
                            if (!item.Value) break;
                            list.Add(v);
                            break;
                        }
                    }
               
                }
                Filter.ShowValues = list.ToArray();
            }

            this.UpdateFilterStateIndicator();
            
        }

        /// <summary>
        /// Clear resets the filter, rebuilds the list from the filter and refreshes the icon, with
        /// no dialog. Every other item presets the operators on a clone and opens the dialog on it.
        /// Between sets &gt;= and &lt;= joined with AND. Each single operator sets the second
        /// condition to None. A source that matches none of these checks leaves the clone's
        /// conditions as they were.
        /// </summary>
        private void _mnuFilter_Click(object sender, SourcedEventArgs e)
        {

            if (e.Source.Equals(_elementMnuClear))
            {
                this.Filter.Clear();
                UpdateValueList();
                UpdateFilterStateIndicator();
                return;
            }

            // The dialog edits a clone, so Filter is untouched while the window is open. The
            // result reaches Filter only in w_Closing, which copies it back when the window is
            // closed with OK.
            C1OlapFilter clonedFilter = Filter.Clone();
            FilterCondition customFlt1 = clonedFilter.Condition1;
            FilterCondition customFlt2 = clonedFilter.Condition2;


            // Each check compares with a different template element, so at most one of them
            // matches a given source.
            if (e.Source.Equals(_elementMnuBetween))
            {
                customFlt1.Operator = ConditionOperator.GreaterThanOrEqualTo;
                clonedFilter.AndConditions = true;
                customFlt2.Operator = ConditionOperator.LessThanOrEqualTo;
            }

            if (e.Source.Equals(_elementMnuBeginsWith))
            {
                customFlt1.Operator = ConditionOperator.BeginsWith;
                customFlt2.Operator = ConditionOperator.None;
            }

            if (e.Source.Equals(_elementMnuContains))
            {
                customFlt1.Operator = ConditionOperator.Contains;
                customFlt2.Operator = ConditionOperator.None;
            }

            if (e.Source.Equals(_elementMnuDoesNotContain))
            {
                customFlt1.Operator = ConditionOperator.DoesNotContain;
                customFlt2.Operator = ConditionOperator.None;
            }

            if (e.Source.Equals(_elementMnuDoesNotEqual))
            {
                customFlt1.Operator = ConditionOperator.NotEquals;
                customFlt2.Operator = ConditionOperator.None;
            }

            if (e.Source.Equals(_elementMnuEndsWith))
            {
                customFlt1.Operator = ConditionOperator.EndsWith;
                customFlt2.Operator = ConditionOperator.None;
            }

            if (e.Source.Equals(_elementMnuEquals))
            {
                customFlt1.Operator = ConditionOperator.Equals;
                customFlt2.Operator = ConditionOperator.None;
            }

            if (e.Source.Equals(_elementMnuGreater))
            {
                customFlt1.Operator = ConditionOperator.GreaterThan;
                customFlt2.Operator = ConditionOperator.None;
            }

            if (e.Source.Equals(_elementMnuGreaterOrEqual))
            {
                customFlt1.Operator = ConditionOperator.GreaterThanOrEqualTo;
                customFlt2.Operator = ConditionOperator.None;

            }

            if (e.Source.Equals(_elementMnuLess))
            {
                customFlt1.Operator = ConditionOperator.LessThan;
                customFlt2.Operator = ConditionOperator.None;
            }

            if (e.Source.Equals(_elementMnuLessOrEqual))
            {
                customFlt1.Operator = ConditionOperator.LessThanOrEqualTo;
                customFlt2.Operator = ConditionOperator.None;
            }

            // The dialog content gets the clone, and w_Closing reads the result back when the
            // window closes.
            var wnd = new CustomFilterEditor();

            wnd.Filter = clonedFilter;

            C1Window w = new C1Window();
            
            w.Header = _txtCustomFilter;
            w.IsResizable = false;
            w.FontFamily = this.FontFamily;
            w.FontSize = this.FontSize;
            w.Content = wnd;
            w.CenterOnScreen();
            w.ModalBackground = Util.ModalBackground;
            w.Closing += w_Closing;
            w.ShowModal();
                    
        }

        /// <summary>
        /// On OK the clone's settings are copied into Filter. On every close, if a custom condition
        /// is then active while a value list is still set, ShowValues is cleared and the list
        /// rebuilt, so a condition is never combined with a value selection. For example, with 2 of
        /// 5 values checked, applying Greater than with OK resets ShowValues to null and rebuilds
        /// the list.
        /// </summary>
        void w_Closing(object sender, CancelEventArgs e)
        {
            var cw = sender as C1Window;
            
            var ctrl = cw.Content as CustomFilterEditor;

            if (cw.DialogResult == MessageBoxResult.OK)
                Filter.Copy(ctrl.Filter);
            if (Filter.IsCustomFilterActive)
            {
                if (Filter.ShowValues != null)
                {
                    Filter.ShowValues = null;
                    this.UpdateValueList();
                }
            }

            this.UpdateFilterStateIndicator();

        }
        #endregion
        #region ** object model

        /// <summary>
        /// Gets or sets OlapFilter for current column.
        /// </summary>
        public C1OlapFilter Filter
        {
            get { return (C1OlapFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Identifies <see cref="Filter" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterProperty;

        /// <summary>
        /// Registered only on this type, so d is this editor or a subclass of it; the old value is
        /// passed on, but OnFilterChanged just calls Initialize.
        /// </summary>
        private static void OnFilterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1OlapFilterEditor;
            var oldValue = (C1OlapFilter)e.OldValue;
            ctrl.OnFilterChanged(oldValue);
        }
        #endregion
        #region ** object model

        private void OnFilterChanged(C1OlapFilter oldValue)
        {

            Initialize();
        }
        #endregion
        #region ** ctor
        /// <summary>
        /// Initializes a new instance of <see cref="C1OlapFilterEditor"/>.
        /// </summary>
        public C1OlapFilterEditor()
        {
            this.SetCustomDefaultValues();
        }
        #endregion ** ctor
        #region ** control template members
        /// <summary>
        /// Builds the visual tree for the <see cref="C1OlapFilterEditor"/> when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Each lookup below passes required as true and can add a message to errors; any
            // non-empty text skips OnAfterApplyTemplate, so no handlers are wired.
            string errors = string.Empty;
            base.OnApplyTemplate();

            _elementRoot = GetTemplateChild<Grid >(RootElementName, true, ref errors);
            _elementListValues = GetTemplateChild<ListBox >(ListValuesElementName, true, ref errors);
            _elementToolStrip = GetTemplateChild<C1Menu >(ToolStripElementName, true, ref errors);
            _elementMnuFilter = GetTemplateChild<C1MenuItem >(MnuFilterElementName, true, ref errors);
            _elementMnuEquals = GetTemplateChild<C1MenuItem >(MnuEqualsElementName, true, ref errors);
            _elementMnuDoesNotEqual = GetTemplateChild<C1MenuItem >(MnuDoesNotEqualElementName, true, ref errors);
            _elementMnuBeginsWith = GetTemplateChild<C1MenuItem >(MnuBeginsWithElementName, true, ref errors);
            _elementMnuEndsWith = GetTemplateChild<C1MenuItem >(MnuEndsWithElementName, true, ref errors);
            _elementMnuContains = GetTemplateChild<C1MenuItem >(MnuContainsElementName, true, ref errors);
            _elementMnuDoesNotContain = GetTemplateChild<C1MenuItem >(MnuDoesNotContainElementName, true, ref errors);
            _elementMnuGreater = GetTemplateChild<C1MenuItem >(MnuGreaterElementName, true, ref errors);
            _elementMnuGreaterOrEqual = GetTemplateChild<C1MenuItem >(MnuGreaterOrEqualElementName, true, ref errors);
            _elementMnuLess = GetTemplateChild<C1MenuItem >(MnuLessElementName, true, ref errors);
            _elementMnuLessOrEqual = GetTemplateChild<C1MenuItem >(MnuLessOrEqualElementName, true, ref errors);
            _elementMnuBetween = GetTemplateChild<C1MenuItem >(MnuBetweenElementName, true, ref errors);
            _elementMnuClear = GetTemplateChild<C1MenuItem >(MnuClearElementName, true, ref errors);
            _elementMnuSeparator2 = GetTemplateChild<C1Separator >(MnuSeparator2ElementName, true, ref errors);
            _elementMnuSeparator3 = GetTemplateChild<C1Separator >(MnuSeparator3ElementName, true, ref errors);
            _elementChkSelectAll = GetTemplateChild<CheckBox >(ChkSelectAllElementName, true, ref errors);

            if (!String.IsNullOrEmpty(errors))
            {
                // This if has no braces and so governs the design-mode check below it: the
                // exception is thrown only when a Template is set and the control is not in design
                // mode.
                if (this.Template != null)

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapFilterEditor.\nDetails: {0}", errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
            
        }

        /// <summary>
        /// Finds the named part, passes it to ApplyTemplateHelper.VerifyTemplateChild with the
        /// errors text, and returns it cast with as, which yields null when the part is absent or
        /// of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject element = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
            return element as T;
        }

        /// <summary>
        /// Same pattern as GetTemplateChild&lt;T&gt;, but it reads a keyed entry from the root
        /// element's Resources instead of a named part.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Shorthand for fetching a Storyboard resource.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion ** control template members
    }

    /// <summary>
    /// Represents the OlapFilterEditor listBox items.
    /// </summary>
    public class FilterItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Key is fixed at construction, while Value raises change notification so the editor can
        /// react to check-box toggles.
        /// </summary>
        private string _key;
        private bool _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterItem"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public FilterItem(string key, bool value)
        {
            this._key = key;
            this._value = value;
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>The key.</value>
        public string Key 
        { 
            get
            {
                return this._key;    
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether checked
        /// </summary>
        public bool Value
        {
            get
            {
                return _value;
            }

            // The notification is raised on every assignment, even when the value does not change,
            // so UpdateFilterItemsValue triggers one notification per item.
            set
            {
                this._value = value;

                // The null check covers an item with no subscribers yet.
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                }
            }
        }

        /// <summary>
        /// PropertyChanged event (see <see cref="INotifyPropertyChanged" />).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
