/*
 * Edits the display format and the grouping range of a pivot field. It picks its controls by
 * TypeCode: numeric types get number formats and step grouping, DateTime gets date formats and
 * fiscal ranges, and every other type gets first-letter grouping. On Loaded, events are detached,
 * UpdateUIType fills the lists from the current properties, UpdateUIFormat selects the matching
 * entry, and events are attached again. After that, the handlers write Format, RangeType,
 * RangeStep and the fiscal settings back from the controls, and UpdateSample redraws the preview.
 * The template part fields are assigned in OnApplyTemplate. Most methods use them without null
 * checks, so the template must supply each named part.
 */
using C1.PivotEngine;
using BELVIVAN.Pivot.Resources;
using BELVIVAN.Core;
using BELVIVAN.Input;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;

namespace BELVIVAN.Pivot
{
    /// <summary>
    /// Provides a basic UI for formatting methods.
    /// </summary>
    [C1TemplatePart(Name = "Root", Type = typeof(Grid))]
    [C1TemplatePart(Name = "ListFormats", Type = typeof(ListBox))]
    [C1TemplatePart(Name = "ChkThousand", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "NumDec", Type = typeof(C1NumericBox))]
    [C1TemplatePart(Name = "TxtCustom", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "LblSample", Type = typeof(TextBlock))]
    [C1TemplatePart(Name = "PSample", Type = typeof(Panel))]
    [C1TemplatePart(Name = "PDecimals", Type = typeof(Panel))]
    [C1TemplatePart(Name = "PCustom", Type = typeof(Panel))]
    [C1TemplatePart(Name = "PStringRange", Type = typeof(Panel))]
    [C1TemplatePart(Name = "PDateRange", Type = typeof(Panel))]
    [C1TemplatePart(Name = "PNumericRange", Type = typeof(Panel))]
    [C1TemplatePart(Name = "ChkBoxGroupFirstLetter", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "ChkBoxIgnoreCase", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "CmbBoxFiscalYearFirstMonth", Type = typeof(C1ComboBox))]
    [C1TemplatePart(Name = "CmbBoxFiscalYearShift", Type = typeof(C1ComboBox))]
    [C1TemplatePart(Name = "ChkBoxGroupByNumeric", Type = typeof(CheckBox))]
    [C1TemplatePart(Name = "CmbBoxGroupByStep", Type = typeof(C1ComboBox))]
    [C1Control]
    public partial class C1FormatEditor : Control
    {
        /// <summary>
        /// Localized resource texts loaded by InitializeUI. The number and date texts are
        /// '|'-separated lists that become the entries of the format list.
        /// </summary>
        string _txtNumberFormats;
        string _txtDateFormats;
        string _txtInvalidFormat;
        /// <summary>
        /// Read once when the class is first used. Every preview formats with this culture.
        /// </summary>
        private static System.Globalization.CultureInfo _ci = System.Globalization.CultureInfo.CurrentUICulture;
        /// <summary>
        /// Value shown in the preview. UpdateUIType replaces it with today's date for DateTime
        /// fields, and it stays 1234.56789 otherwise.
        /// </summary>
        IFormattable _sampleValue = 1234.56789;

        /// <summary>
        /// Each [C1DependencyProperty] field matches a dependency property registered in the static
        /// constructor of the other partial, with the same default. This code reads and writes the
        /// properties, not these fields.
        /// </summary>
        [C1DependencyProperty]
        private TypeCode _typeCode;
        [C1DependencyProperty]
        private string _format = "";
        [C1DependencyProperty]
        private RangeType _rangeType;
        [C1DependencyProperty]
        private double _rangeStep = 50d;
        /// <summary>
        /// One-based month, shown in the month combo at index value - 1. The default 4 selects the
        /// fourth month name.
        /// </summary>
        [C1DependencyProperty]
        private int _fiscalYearFirstMonth = 4;
        /// <summary>
        /// Shown in the shift combo at index value + 1, so a shift of -1, 0 or 1 maps to index 0, 1
        /// or 2.
        /// </summary>
        [C1DependencyProperty]
        private int _fiscalYearShift;

        /// <summary>
        /// Only affects UpdateSample. When false, the fiscal settings panel stays collapsed even
        /// for "Fiscal" entries.
        /// </summary>
        internal bool CanRange
        {
            get;
            set;
        }

        /// <summary>
        /// Called from the constructor. The UI is filled later, in the Loaded handler, once the
        /// template parts exist.
        /// </summary>
        private void InitializeModel()
        {
            this.Loaded += C1FormatEditor_Loaded;
        }

        /// <summary>
        /// Runs at the end of OnApplyTemplate, after the part fields are assigned.
        /// </summary>
        private void InitializeUI()
        {
            _txtNumberFormats = BELVIVAN.Pivot.Resources.Resources.NumberFormats;
            _txtDateFormats = BELVIVAN.Pivot.Resources.Resources.DateFormats;
            _txtInvalidFormat = BELVIVAN.Pivot.Resources.Resources.InvalidFormat;
        }

        /// <summary>
        /// Called by Dispose and by OnApplyTemplate before a new template replaces the parts, so
        /// handlers are removed from the old parts.
        /// </summary>
        private void FinalizeUI()
        {
            DetachEvents();
        }

        /// <summary>
        /// Must stay in step with DetachEvents, handler for handler. Loaded detaches before it
        /// attaches, so a second Loaded does not subscribe the same handler twice.
        /// </summary>
        private void AttachEvents()
        {
            _elementTxtCustom.TextChanged += _txtCustom_TextChanged;
            _elementNumDec.ValueChanged += _numDec_ValueChanged;
            _elementChkThousand.Click += _chkThousand_Click;
            _elementListFormats.SelectionChanged += _lstFormats_SelectionChanged;
            _elementChkBoxGroupByNumeric.Click += _elementChkBoxGroupByNumeric_Clicked;
            _elementCmbBoxGroupByStep.SelectedIndexChanged += _elementCmbBoxGroupByStep_SelectedIndexChanged;
            _elementCmbBoxFiscalYearFirstMonth.SelectedIndexChanged += _elementCmbBoxFiscalYearFirstMonth_SelectedIndexChanged;
            _elementCmbBoxFiscalYearShift.SelectedIndexChanged += _elementCmbBoxFiscalYearShift_SelectedIndexChanged;
            _elementChkBoxIgnoreCase.Click += _elementChkBoxIgnoreCase_Clicked;
            _elementChkBoxGroupFirstLetter.Click += _elementChkBoxGroupFirstLetter_Clicked;
        }
        private void DetachEvents()
        {
            _elementTxtCustom.TextChanged -= _txtCustom_TextChanged;
            _elementNumDec.ValueChanged -= _numDec_ValueChanged;
            _elementChkThousand.Click -= _chkThousand_Click;
            _elementListFormats.SelectionChanged -= _lstFormats_SelectionChanged;
            _elementChkBoxGroupByNumeric.Click -= _elementChkBoxGroupByNumeric_Clicked;
            _elementCmbBoxGroupByStep.SelectedIndexChanged -= _elementCmbBoxGroupByStep_SelectedIndexChanged;
            _elementCmbBoxFiscalYearFirstMonth.SelectedIndexChanged -= _elementCmbBoxFiscalYearFirstMonth_SelectedIndexChanged;
            _elementCmbBoxFiscalYearShift.SelectedIndexChanged -= _elementCmbBoxFiscalYearShift_SelectedIndexChanged;
            _elementChkBoxIgnoreCase.Click -= _elementChkBoxIgnoreCase_Clicked;
            _elementChkBoxGroupFirstLetter.Click -= _elementChkBoxGroupFirstLetter_Clicked;
        }

        /// <summary>
        /// Loaded can fire more than once, and each time it rebuilds the controls from the current
        /// property values.
        /// </summary>
        private void C1FormatEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Makes sure OnApplyTemplate has run and the part fields are set before they are used.
            this.ApplyTemplate();
            // Keeps the programmatic changes below from reaching the handlers, which would write
            // Format and RangeType back while the controls are only half filled.
            DetachEvents();
            // Must run before UpdateUIFormat, which looks up entries in the list filled here and
            // keeps the range entry selected here.
            UpdateUIType();
            UpdateUIFormat();
            AttachEvents();
        }

        /// <summary>
        /// Rebuilds the list entries and the range controls for the current TypeCode, and selects
        /// the list entry that matches the current RangeType.
        /// </summary>
        private void UpdateUIType()
        {
            // Before the template is applied, the part fields are still null.
            if (!IsUIInitialized)
            {
                return;
            }

            // All three range panels start collapsed, and the branch below shows at most one of
            // them.
            _elementPStringRange.Visibility = Visibility.Collapsed;
            _elementPDateRange.Visibility = Visibility.Collapsed;
            _elementPNumericRange.Visibility = Visibility.Collapsed;

            if (this._elementListFormats != null)
            {
                this._elementListFormats.Items.Clear();
                if (IsNumeric(this.TypeCode))
                {
                    // UpdateUIFormat and UpdateNumericFormat rely on this order: index 0 is
                    // 'n'/'f', 1 is 'c', 2 is 'p', 3 is 'e', and 4 is custom.
                    foreach (var f in _txtNumberFormats.Split('|'))
                    {
                        this._elementListFormats.Items.Add(f);
                    }
                    this._sampleValue = 1234.56789;
                    _elementPNumericRange.Visibility = Visibility.Visible;
                    _elementChkBoxGroupByNumeric.IsChecked = RangeType == RangeType.Numeric;
                    // IsChecked is nullable, and null counts as unchecked.
                    _elementCmbBoxGroupByStep.IsEnabled = (_elementChkBoxGroupByNumeric.IsChecked.HasValue) && (_elementChkBoxGroupByNumeric.IsChecked.Value);

                    // Preset steps plus the current RangeStep, with duplicates removed and sorted.
                    // RangeStep 250 gives 50, 100, 200, 250, 500, 1000. RangeStep 100 gives five
                    // items, because Distinct drops the repeated boxed 100.
                    IOrderedEnumerable<object> oe = (new object[] { 50d, 100d, 200d, 500d, 1000d, RangeStep }).Distinct().OrderBy(x => x);
                    _elementCmbBoxGroupByStep.Items.Clear();

                    foreach (var item in oe)
                    {
                        _elementCmbBoxGroupByStep.Items.Add(item);
                    }
                    // The current step is always among the items added above, so this selection
                    // finds an item.
                    _elementCmbBoxGroupByStep.SelectedItem = this.RangeStep;
                }
                else if (this.TypeCode == TypeCode.DateTime)
                {
                    // The last date entry is taken as the custom entry by UpdateUIFormat and
                    // UpdateUIBasedOnFormat.
                    foreach (var f in _txtDateFormats.Split('|'))
                    {
                        this._elementListFormats.Items.Add(f);
                    }
                    this._sampleValue = DateTime.Today;

                    _elementCmbBoxFiscalYearFirstMonth.Items.Clear();
                    // One name per month of the current year in the current UI culture's calendar,
                    // for example 12 names for a 12-month calendar, in month order, so index i - 1
                    // holds month i.
                    for (int i = 1; i < System.Globalization.CultureInfo.CurrentUICulture.Calendar.GetMonthsInYear(DateTime.Now.Year) + 1; i++)
                    {
                        _elementCmbBoxFiscalYearFirstMonth.Items.Add(System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.GetMonthName(i));
                    }
                    _elementCmbBoxFiscalYearFirstMonth.SelectedIndex = this.FiscalYearFirstMonth - 1;
                    _elementCmbBoxFiscalYearShift.SelectedIndex = this.FiscalYearShift + 1;

                    // Normal and MonthYear select the entry equal to Format. FiscalYear prefixes
                    // "Fiscal ", so Format "yy" selects "Fiscal yy". The other range types select
                    // fixed entries that match the strings UpdateSample recognizes. An entry that
                    // is not found leaves the index at -1.
                    if ((RangeType == RangeType.Normal) || (RangeType == RangeType.MonthYear))
                    {
                        this._elementListFormats.SelectedIndex = this._elementListFormats.Items.IndexOf(Format);
                    }
                    else if (RangeType == RangeType.Quarter)
                    {
                        this._elementListFormats.SelectedIndex = this._elementListFormats.Items.IndexOf("Quarter");
                    }
                    else if (RangeType == RangeType.Week)
                    {
                        this._elementListFormats.SelectedIndex = this._elementListFormats.Items.IndexOf("Week");
                    }
                    else if (RangeType == RangeType.FiscalYear)
                    {
                        this._elementListFormats.SelectedIndex = this._elementListFormats.Items.IndexOf("Fiscal " + this.Format);
                    }
                    else if (RangeType == RangeType.FiscalMonth)
                    {
                        this._elementListFormats.SelectedIndex = this._elementListFormats.Items.IndexOf("Fiscal MM");
                    }
                    else if (RangeType == RangeType.FiscalQuarter)
                    {
                        this._elementListFormats.SelectedIndex = this._elementListFormats.Items.IndexOf("Fiscal Quarter");
                    }
                    else if (RangeType == RangeType.FiscalWeek)
                    {
                        this._elementListFormats.SelectedIndex = this._elementListFormats.Items.IndexOf("Fiscal Week");
                    }
                }
                else
                {
                    // All other types are grouped as strings: the format controls are hidden and
                    // only first-letter grouping is offered.
                    _elementPSample.Visibility = Visibility.Collapsed;
                    _elementPCustom.Visibility = Visibility.Collapsed;
                    _elementListFormats.Visibility = Visibility.Collapsed;
                    _elementPDecimals.Visibility = Visibility.Collapsed;
                    _elementChkThousand.Visibility = Visibility.Collapsed;

                    _elementPStringRange.Visibility = Visibility.Visible;

                    _elementChkBoxGroupFirstLetter.IsChecked = (RangeType == RangeType.FirstLetter || RangeType == RangeType.FirstLetterWithWildcard);
                    // Ignore case is checked only for FirstLetterWithWildcard.
                    _elementChkBoxIgnoreCase.IsChecked = (RangeType == RangeType.FirstLetterWithWildcard);
                    // IsChecked was just set to a bool, so Value cannot be null here.
                    _elementChkBoxIgnoreCase.IsEnabled = _elementChkBoxGroupFirstLetter.IsChecked.Value;
                }
            }
        }

        /// <summary>
        /// Selects the list entry and fills the decimals, thousand and custom controls so that they
        /// match Format.
        /// </summary>
        private void UpdateUIFormat()
        {
            var keepRange = false;
            if (this._elementListFormats != null)
            {
                if (IsNumeric(this.TypeCode))
                {
                    // Splits a numeric format into a letter and a decimal count. "n2" gives 'n'
                    // and 2. "c" gives 'c' and 0, because an empty rest fails to parse. An empty
                    // Format gives '\0', which falls to custom.
                    var f = Format;
                    char t = '\0';
                    var dec = 0;
                    if (!string.IsNullOrEmpty(f))
                    {
                        t = f[0];
                        if (!int.TryParse(f.Substring(1), out dec))
                        {
                            dec = 0;
                        }
                    }

                    // Matching is case-sensitive, so "N2" ends up as a custom format.
                    switch (t)
                    {
                        // 'n' and 'f' share entry 0, and the thousand check box tells them apart.
                        case 'n':
                            _elementListFormats.SelectedIndex = 0;
                            _elementChkThousand.IsChecked = true;
                            _elementNumDec.Value = dec;
                            break;
                        case 'f':
                            _elementListFormats.SelectedIndex = 0;
                            _elementChkThousand.IsChecked = false;
                            _elementNumDec.Value = dec;
                            break;
                        case 'c':
                            _elementListFormats.SelectedIndex = 1;
                            _elementNumDec.Value = dec;
                            break;
                        case 'p':
                            _elementListFormats.SelectedIndex = 2;
                            _elementNumDec.Value = dec;
                            break;
                        case 'e':
                            _elementListFormats.SelectedIndex = 3;
                            _elementNumDec.Value = dec;
                            break;
                        // Anything else selects the custom entry, and the whole Format goes into
                        // the text box.
                        default:
                            _elementListFormats.SelectedIndex = 4;
                            _elementTxtCustom.Text = f;
                            break;
                    }
                }
                else if (this.TypeCode == TypeCode.DateTime)
                {
                    // For dates, a Format not found among the presets is treated as custom. The
                    // last list item is the custom entry.
                    // A range entry already selected by UpdateUIType is kept.
                    keepRange = this._elementListFormats.SelectedIndex > -1 && RangeType != RangeType.Normal && RangeType != RangeType.MonthYear;
                    // A date Format found among the entries selects that entry. A range entry
                    // already chosen by UpdateUIType is kept as it is.
                    var idx = keepRange ? this._elementListFormats.SelectedIndex : this._elementListFormats.Items.IndexOf(Format);
                    if (idx > -1)
                    {
                        this._elementListFormats.SelectedIndex = idx;
                    }
                    else
                    {
                        this._elementTxtCustom.Text = Format;
                        this._elementListFormats.SelectedIndex = this._elementListFormats.Items.Count - 1;
                    }
                }
            }

            // Writes Format back from the selection. For preset numeric entries it rebuilds Format
            // from the controls, so "n2" round-trips as entry 0, checked, 2, which gives "n2".
            UpdateUIBasedOnFormat();
            // For a kept range entry, the previous call wrote the entry text, such as "Quarter",
            // into Format. UpdateSample sets Format and RangeType to that entry's values again,
            // for example "" and Quarter.
            if (keepRange)
            {
                UpdateSample();
            }
        }
        /// <summary>
        /// Maps the selected entry to Format and RangeType and writes the preview text. Range
        /// entries are matched by exact string. Any other entry formats the sample value with
        /// Format.
        /// </summary>
        private void UpdateSample()
        {
            try
            {
                // For non-numeric fields, RangeType is reset to Normal before the selected item is
                // matched. Any plain format therefore clears a previous date grouping, and only the
                // range entries below set it again.
                if (_elementListFormats.SelectedItem == null) return;
                string v = _elementListFormats.SelectedItem.ToString();

                // The fiscal month and shift controls only appear for entries starting with
                // "Fiscal", and only when CanRange is true.
                if (CanRange && (v.StartsWith("Fiscal")))
                {
                    _elementPDateRange.Visibility = Visibility.Visible;
                }
                else
                {
                    _elementPDateRange.Visibility = Visibility.Collapsed;
                }

                if (!IsNumeric(this.TypeCode)) RangeType = RangeType.Normal;
                if (v == "Quarter")
                {
                    Format = "";
                    RangeType = RangeType.Quarter;
                    // Fiscal Week and Fiscal Quarter call the same helpers as Week and Quarter,
                    // with -4 as the second argument. The Fiscal yyyy, yy and MM entries pass
                    // FiscalYearFirstMonth and FiscalYearShift.
                    _elementLblSample.Text = RangeInfo.GetQuarterRange(_sampleValue, 0);
                }
                else if (v == "Week")
                {
                    Format = "";
                    RangeType = RangeType.Week;
                    _elementLblSample.Text = RangeInfo.GetWeekRange(_sampleValue, 0);
                }
                else if (v == "Fiscal yyyy")
                {
                    Format = "yyyy";
                    RangeType = RangeType.FiscalYear;
                    _elementLblSample.Text = RangeInfo.GetFiscalYearRange(_sampleValue, this.FiscalYearFirstMonth, this.FiscalYearShift, "yyyy");
                }
                else if (v == "Fiscal yy")
                {
                    Format = "yy";
                    RangeType = RangeType.FiscalYear;
                    _elementLblSample.Text = RangeInfo.GetFiscalYearRange(_sampleValue, this.FiscalYearFirstMonth, this.FiscalYearShift, "yy");
                }
                else if (v == "Fiscal MM")
                {
                    Format = "MM";
                    RangeType = RangeType.FiscalMonth;
                    _elementLblSample.Text = RangeInfo.GetFiscalMonthRange(_sampleValue, this.FiscalYearFirstMonth, this.FiscalYearShift, "MM");
                }
                else if (v == "Fiscal Week")
                {
                    Format = "";
                    RangeType = RangeType.FiscalWeek;
                    _elementLblSample.Text = RangeInfo.GetWeekRange(_sampleValue, -4);
                }
                else if (v == "Fiscal Quarter")
                {
                    Format = "";
                    RangeType = RangeType.FiscalQuarter;
                    _elementLblSample.Text = RangeInfo.GetQuarterRange(_sampleValue, -4);
                }
                else
                {
                    // With Format "n2", the numeric sample shows "1,234.57" in a culture that uses
                    // commas for groups and a period for decimals.
                    _elementLblSample.Text = this._sampleValue.ToString(this.Format, _ci);
                }
            }
            catch
            {
                // Any exception, such as a FormatException from a malformed custom format,
                // replaces the preview with the invalid-format text. Format keeps the bad value.
                this._elementLblSample.Text = this._txtInvalidFormat;
            }
        }
        /// <summary>
        /// Builds Format from the preset entry, its decimals and the thousand check. Entry 0
        /// unchecked with 3 decimals gives "f3". The custom entry (index 4) and no selection (-1)
        /// leave Format unchanged.
        /// </summary>
        private void UpdateNumericFormat()
        {
            switch (this._elementListFormats.SelectedIndex)
            {
                case 0:
                    this.Format = string.Format("{0}{1}", this._elementChkThousand.IsChecked.Value ? 'n' : 'f', this._elementNumDec.Value);
                    break;
                case 1:
                    this.Format = string.Format("c{0}", this._elementNumDec.Value);
                    break;
                case 2:
                    this.Format = string.Format("p{0}", this._elementNumDec.Value);
                    break;
                case 3:
                    this.Format = string.Format("e{0}", this._elementNumDec.Value);
                    break;
            }
        }

        /// <summary>
        /// Covers eleven integral and floating-point codes. Char, Boolean, String, Empty, Object
        /// and DBNull are not numeric, so they fall to the string branch elsewhere.
        /// </summary>
        private static bool IsNumeric(TypeCode t)
        {
            return
                t == TypeCode.SByte ||
                t == TypeCode.Byte ||
                t == TypeCode.Int16 ||
                t == TypeCode.Int32 ||
                t == TypeCode.Int64 ||
                t == TypeCode.UInt16 ||
                t == TypeCode.UInt32 ||
                t == TypeCode.UInt64 ||
                t == TypeCode.Decimal ||
                t == TypeCode.Single ||
                t == TypeCode.Double;
        }
        /// <summary>
        /// Every edit becomes Format at once, whichever entry is selected, and then the preview
        /// refreshes.
        /// </summary>
        private void _txtCustom_TextChanged(object sender, TextChangedEventArgs e)
        {
            Format = this._elementTxtCustom.Text;
            this.UpdateSample();
        }
        /// <summary>
        /// Rebuilds Format before refreshing the preview, because UpdateSample reads Format.
        /// </summary>
        private void _numDec_ValueChanged(object sender, BELVIVAN.Core.PropertyChangedEventArgs<double> e)
        {
            this.UpdateNumericFormat();
            this.UpdateSample();
        }
        private void _chkThousand_Click(object sender, RoutedEventArgs e)
        {
            this.UpdateNumericFormat();
            this.UpdateSample();
        }
        /// <summary>
        /// The order matters: UpdateUIBasedOnFormat sets Format from the new entry, then
        /// UpdateSample reads Format and may overwrite it for range entries.
        /// </summary>
        private void _lstFormats_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UpdateUIBasedOnFormat();
            this.UpdateSample();
        }

        /// <summary>
        /// Shows the controls that belong to the selected entry and writes Format from it, taken
        /// from the text box for the custom entry and from the entry itself otherwise.
        /// </summary>
        private void UpdateUIBasedOnFormat()
        {
            if (IsNumeric(this.TypeCode))
            {
                // Entry 4 is the custom numeric entry, whose Format comes only from the text box.
                if (this._elementListFormats.SelectedIndex == 4)
                {
                    this._elementPDecimals.Visibility = Visibility.Collapsed;
                    this._elementChkThousand.Visibility = Visibility.Collapsed;
                    Format = this._elementTxtCustom.Text;
                    this._elementPCustom.Visibility = Visibility.Visible;
                }
                else
                {
                    this._elementPDecimals.Visibility = Visibility.Visible;
                    this._elementPCustom.Visibility = Visibility.Collapsed;
                    // Only the entry shared by 'n' and 'f' offers the thousand separator choice.
                    this._elementChkThousand.Visibility = this._elementListFormats.SelectedIndex == 0 ? Visibility.Visible : Visibility.Collapsed;
                    UpdateNumericFormat();
                    this._elementPCustom.Visibility = Visibility.Collapsed;
                }
            }
            else if (this.TypeCode == TypeCode.DateTime)
            {
                this._elementPDecimals.Visibility = Visibility.Collapsed;
                this._elementChkThousand.Visibility = Visibility.Collapsed;
                // For dates, the last entry is the custom one.
                if (this._elementListFormats.SelectedIndex == this._elementListFormats.Items.Count - 1)
                {
                    Format = this._elementTxtCustom.Text;
                    this._elementPCustom.Visibility = Visibility.Visible;
                }
                else
                {
                    // Range entries write their display text here, such as "Fiscal MM", and
                    // UpdateSample then replaces it with the real format.
                    Format = this._elementListFormats.SelectedItem.ToString();
                    this._elementPCustom.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // The string branch only hides the format controls, and Format is left unchanged.
                this._elementPDecimals.Visibility = Visibility.Collapsed;
                this._elementPCustom.Visibility = Visibility.Collapsed;
                this._elementChkThousand.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Indices outside the item range are ignored. The step is parsed from the item content
        /// text with the current culture, and a failed parse leaves RangeStep unchanged.
        /// </summary>
        private void _elementCmbBoxGroupByStep_SelectedIndexChanged(object sender, BELVIVAN.Core.PropertyChangedEventArgs<int> e)
        {
            if ((e.NewValue >= 0) && (e.NewValue < _elementCmbBoxGroupByStep.Items.Count))
            {
                double parsedDouble;

                if (double.TryParse(_elementCmbBoxGroupByStep.Items[e.NewValue].Content.ToString(), out parsedDouble))
                {
                    RangeStep = parsedDouble;
                }
            }            
        }

        private void _elementCmbBoxFiscalYearShift_SelectedIndexChanged(object sender, BELVIVAN.Core.PropertyChangedEventArgs<int> e)
        {
            // Reverses the +1 offset used when the combo was filled, so index 0 gives a shift of
            // -1.
            this.FiscalYearShift = this._elementCmbBoxFiscalYearShift.SelectedIndex - 1;
        }

        private void _elementCmbBoxFiscalYearFirstMonth_SelectedIndexChanged(object sender, BELVIVAN.Core.PropertyChangedEventArgs<int> e)
        {
            // Reverses the -1 offset, so index 0 is month 1. The preview is refreshed because the
            // Fiscal yyyy, yy and MM samples depend on this month.
            this.FiscalYearFirstMonth = this._elementCmbBoxFiscalYearFirstMonth.SelectedIndex + 1;
            this.UpdateSample();
        }

        private void _elementChkBoxGroupByNumeric_Clicked(object sender, RoutedEventArgs e)
        {
            bool isChecked = (_elementChkBoxGroupByNumeric.IsChecked.HasValue) && (_elementChkBoxGroupByNumeric.IsChecked.Value);
            // Unchecking goes back to Normal, and RangeStep keeps its last value.
            RangeType = isChecked ? RangeType.Numeric : RangeType.Normal;
            _elementCmbBoxGroupByStep.IsEnabled = isChecked;
        }

        private void _elementChkBoxIgnoreCase_Clicked(object sender, RoutedEventArgs e)
        {
            // This box is enabled only while first-letter grouping is checked, so it switches only
            // between the two first-letter range types.
            RangeType = (_elementChkBoxIgnoreCase.IsChecked.HasValue && _elementChkBoxIgnoreCase.IsChecked.Value) ? RangeType.FirstLetterWithWildcard : RangeType.FirstLetter;
        }

        private void _elementChkBoxGroupFirstLetter_Clicked(object sender, RoutedEventArgs e)
        {
            bool isChecked = (_elementChkBoxGroupFirstLetter.IsChecked.HasValue) && (_elementChkBoxGroupFirstLetter.IsChecked.Value);
            // Unchecking gives Normal. Checking picks the range type from the ignore-case box,
            // which keeps its state while disabled, so checking again restores the earlier choice.
            RangeType = (isChecked) ? ((_elementChkBoxIgnoreCase.IsChecked.HasValue && _elementChkBoxIgnoreCase.IsChecked.Value) ? RangeType.FirstLetterWithWildcard : RangeType.FirstLetter) : RangeType.Normal;
            _elementChkBoxIgnoreCase.IsEnabled = isChecked;
        }
    }
}
