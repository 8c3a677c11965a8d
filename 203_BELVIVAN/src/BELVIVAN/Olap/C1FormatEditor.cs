/*
 * Lets a user choose a .NET format string for a field whose data kind is given by TypeCode, and
 * previews that format on a sample value. On Loaded the template is forced and the list is filled
 * from a pipe-separated resource string for numbers or dates. The current Format is then parsed
 * back into the list selection, the decimals box, the thousands check box or the custom text. User
 * edits rebuild Format and refresh the preview, and setting Format or TypeCode from code runs the
 * population again. Handlers are wired only when every required template part was found.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Globalization;
using C1.Olap;
using BELVIVAN.Olap.Resources;
using BELVIVAN;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents a control that provides a user interface to edit number and data formats.
    /// </summary>
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "ListFormats", Type = typeof(ListBox))]
    [TemplatePart(Name = "ChkThousand", Type = typeof(CheckBox))]
    [TemplatePart(Name = "NumDec", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "TxtCustom", Type = typeof(TextBox))]
    [TemplatePart(Name = "LblSample", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PDecimals", Type = typeof(Panel))]
    [TemplatePart(Name = "PCustom", Type = typeof(Panel))]
    public class C1FormatEditor : Control
    {
        /// <summary>
        /// Pipe-separated choice lists for numeric and date fields. They are read from resources in
        /// OnAfterApplyTemplate and are null before that; UpdateUIType splits them into list items.
        /// </summary>
        private string _txtNumberFormats;
        private string _txtDateFormats;
        /// <summary>
        /// Preview text shown when formatting the sample value throws.
        /// </summary>
        private string _txtInvalidFormat;
        /// <summary>
        /// The value previewed with the current Format. UpdateUIType replaces it with today's date
        /// for DateTime fields and with this number for numeric ones.
        /// </summary>
        private IFormattable _sampleValue = 1234.56789;
        /// <summary>
        /// Read once when the type is initialised, so later changes to the thread's UI culture
        /// don't alter the preview.
        /// </summary>
        private static CultureInfo _ci = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Creates an instance of the <see cref="C1FormatEditor"/> class.
        /// </summary>
        public C1FormatEditor()
        {            
            SetCustomDefaultValues();
        }

        private void SetCustomDefaultValues()
        {
            // Initial population waits for Loaded because TypeCode and Format can be set before
            // any template part exists, and at that point the Update methods skip their work.
            this.Loaded += C1FormatEditor_Loaded;
        }

        /// <summary>
        /// Overrides the OnApplyTemplate method.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Every part is looked up even after an earlier one fails, so the message collects all
            // missing or mistyped parts at once.
            string templateError = string.Empty;

            base.OnApplyTemplate();

            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref templateError);
            _elementListFormats = GetTemplateChild<ListBox>(ListFormatsElementName, true, ref templateError);
            _elementChkThousand = GetTemplateChild<CheckBox>(ChkThousandElementName, true, ref templateError);
            _elementNumDec = GetTemplateChild<C1NumericBox>(NumDecElementName, true, ref templateError);
            _elementTxtCustom = GetTemplateChild<TextBox>(TxtCustomElementName, true, ref templateError);
            _elementLblSample = GetTemplateChild<TextBlock>(LblSampleElementName, true, ref templateError);
            _elementPDecimals = GetTemplateChild<Panel>(PDecimalsElementName, true, ref templateError);
            _elementPCustom = GetTemplateChild<Panel>(PCustomElementName, true, ref templateError);

            // On failure no handlers are attached. With no template at all the method returns
            // quietly; in design mode it also tolerates the gap; otherwise it throws.
            if (!string.IsNullOrEmpty(templateError))
            {
                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1FormatEditor.\nDetails: {0}", templateError));
            }
            else
                OnAfterApplyTemplate();
        }

        private void OnAfterApplyTemplate()
        {
            // These must be read here, before Loaded reaches UpdateUIType, which splits them.
            _txtNumberFormats = BELVIVAN.Olap.Resources.Resources.NumberFormats;
            _txtDateFormats = BELVIVAN.Olap.Resources.Resources.DateFormats;
            _txtInvalidFormat = BELVIVAN.Olap.Resources.Resources.InvalidFormat;
            // Each handler updates Format from its control where that applies, then refreshes the
            // preview.
            _elementTxtCustom.TextChanged += new TextChangedEventHandler(_txtCustom_TextChanged);
            _elementNumDec.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(_numDec_ValueChanged);
            _elementChkThousand.Click += new RoutedEventHandler(_chkThousand_Click);
            _elementListFormats.SelectionChanged += new SelectionChangedEventHandler(_lstFormats_SelectionChanged);
        }

        void C1FormatEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Makes sure the template parts have been fetched before they are filled; when the
            // template is already applied, this does nothing new.
            this.ApplyTemplate();
            // The list is rebuilt first because UpdateUIFormat selects indexes within it.
            UpdateUIType();
            UpdateUIFormat();
        }

        private void UpdateUIType()
        {
            // Null until the template is applied. Calls from the TypeCode callback before then do
            // nothing, and Loaded repeats the work.
            if (_elementListFormats != null)
            {
                // For TypeCodes other than numeric or DateTime, the list stays empty and the
                // previous sample value is kept.
                _elementListFormats.Items.Clear();
                if (IsNumeric(this.TypeCode))
                {
                    foreach (string fmt in _txtNumberFormats.Split('|'))
                    {
                        _elementListFormats.Items.Add(fmt);
                    }
                    _sampleValue = (IFormattable)1234.56789;
                }
                else if (this.TypeCode == TypeCode.DateTime)
                {
                    foreach (string fmt in _txtDateFormats.Split('|'))
                    {
                        _elementListFormats.Items.Add(fmt);
                    }
                    // Taken at the time of the call, so the preview shows the date of the last
                    // type change.
                    _sampleValue = (IFormattable)DateTime.Today;
                }
            }
        }

        private void UpdateUIFormat()
        {
            if (_elementListFormats != null)
            {
                if (IsNumeric(this.TypeCode))
                {
                    // parse numeric formats
                    string format = this.Format;
                    // A null or empty Format leaves c as the null character, which falls to the
                    // custom branch with an empty custom text.
                    char c = '\0';
                    int nn = 0;
                    if (!string.IsNullOrEmpty(format))
                    {
                        c = format[0];
                        // The rest of the string is the decimal count: "n2" gives 2. For "c" alone
                        // the remainder is empty, TryParse fails and nn stays 0.
                        int.TryParse(format.Substring(1), out nn);
                    }
                    // Only lower-case specifiers are matched, so "N2" is shown as a custom format.
                    switch (c)
                    {
                        // n and f share the first list entry, and the thousands check box tells
                        // them apart.
                        case 'n':
                            _elementChkThousand.IsChecked = true;
                            _elementNumDec.Value = nn;
                            _elementListFormats.SelectedIndex = 0;
                            break;
                        case 'f':
                            _elementListFormats.SelectedIndex = 0;
                            _elementChkThousand.IsChecked = false;
                            _elementNumDec.Value = nn;
                            break;
                        // The currency, percent and exponential entries leave the thousands check
                        // box untouched, because SelectionChanged hides it for any numeric index
                        // but 0.
                        case 'c':
                            _elementListFormats.SelectedIndex = 1;
                            _elementNumDec.Value = nn;
                            break;
                        case 'p':
                            _elementListFormats.SelectedIndex = 2;
                            _elementNumDec.Value = nn;
                            break;
                        case 'e':
                            _elementListFormats.SelectedIndex = 3;
                            _elementNumDec.Value = nn;
                            break;
                        default:
                            // Index 4 is the custom entry of the numeric list, matching the test
                            // in _lstFormats_SelectionChanged.
                            _elementListFormats.SelectedIndex = 4;
                            _elementTxtCustom.Text = format;
                            break;
                    }
                }
                else if (this.TypeCode == TypeCode.DateTime)
                {
                    // Date formats are matched as whole strings against the list items.
                    var index = _elementListFormats.Items.IndexOf(this.Format);
                    if (index > -1)
                    {
                        _elementListFormats.SelectedIndex = index;
                    }
                    else
                    {
                        _elementTxtCustom.Text = this.Format;
                        // The last entry of the date list serves as the custom choice, as
                        // _lstFormats_SelectionChanged also assumes.
                        _elementListFormats.SelectedIndex = _elementListFormats.Items.Count - 1;
                    }
                }
            }
        }

        private void UpdateSample()
        {
            try
            {
                // For example, Format "n2" turns 1234.56789 into "1,234.57" under an English UI
                // culture.
                _elementLblSample.Text = _sampleValue.ToString(this.Format, _ci);
            }
            catch
            {
                // Any exception from ToString, such as a FormatException, replaces the preview
                // with the invalid-format text.
                _elementLblSample.Text = _txtInvalidFormat;
            }
        }

        private void UpdateNumericFormat()
        {
            // Maps the list index to a specifier letter plus the decimal count. The custom index
            // 4, or no selection (-1), leaves Format unchanged.
            switch (_elementListFormats.SelectedIndex)
            {
                // With the check box ticked and 3 decimals this yields "n3"; unticked, it yields
                // "f3".
                case 0: this.Format = string.Format("{0}{1}", _elementChkThousand.IsChecked.Value ? 'n' : 'f', _elementNumDec.Value); break;
                case 1: this.Format = string.Format("c{0}", _elementNumDec.Value); break; // system currency
                case 2: this.Format = string.Format("p{0}", _elementNumDec.Value); break;
                case 3: this.Format = string.Format("e{0}", _elementNumDec.Value); break;
            }
        }

        /// <summary>
        /// Counts only integral and floating-point codes; Boolean, Char, String, DateTime, Object,
        /// DBNull and Empty are not numeric.
        /// </summary>
        private static bool IsNumeric(TypeCode t)
        {
            switch (t)
            {
                case TypeCode.Byte:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.SByte:
                case TypeCode.Single:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return true;
            }
            return false;
        }

        private void _txtCustom_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Whatever is typed becomes Format directly, and the preview then shows whether it
            // works.
            this.Format = _elementTxtCustom.Text;
            UpdateSample();
        }

        private void _numDec_ValueChanged(object sender, PropertyChangedEventArgs<double> e)
        {
            // Changing the decimals rebuilds Format for the selected numeric entry and refreshes
            // the preview.
            UpdateNumericFormat();
            UpdateSample();
        }

        private void _chkThousand_Click(object sender, RoutedEventArgs e)
        {
            UpdateNumericFormat();
            UpdateSample();
        }

        void _lstFormats_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsNumeric(this.TypeCode))
            {
                // Index 4 switches to the custom panel and takes Format from the custom text box.
                if (_elementListFormats.SelectedIndex == 4)
                {
                    _elementPDecimals.Visibility = Visibility.Collapsed;
                    _elementChkThousand.Visibility = Visibility.Collapsed;
                    this.Format = _elementTxtCustom.Text;
                    _elementPCustom.Visibility = Visibility.Visible;
                }
                else
                {
                    _elementPDecimals.Visibility = Visibility.Visible;
                    _elementPCustom.Visibility = Visibility.Collapsed;
                    // The thousands option applies only to the n/f entry at index 0.
                    _elementChkThousand.Visibility = _elementListFormats.SelectedIndex == 0 ? Visibility.Visible : Visibility.Collapsed;
                    UpdateNumericFormat();
                    _elementPCustom.Visibility = Visibility.Collapsed;
                }
            }
            else if (this.TypeCode == TypeCode.DateTime && _elementListFormats.SelectedIndex > -1)
            {
                _elementPDecimals.Visibility = Visibility.Collapsed;
                _elementChkThousand.Visibility = Visibility.Collapsed;

                // This branch is entered only with a selection, so SelectedItem below is never
                // null.
                if (_elementListFormats.SelectedIndex == _elementListFormats.Items.Count - 1)
                {
                    this.Format = _elementTxtCustom.Text;
                    _elementPCustom.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Format = _elementListFormats.SelectedItem.ToString();
                    _elementPCustom.Visibility = Visibility.Collapsed;
                }
            }
            else 
            {
                // Types with no format list hide all editing panels, leaving only the preview.
                _elementPDecimals.Visibility = Visibility.Collapsed;
                _elementPCustom.Visibility = Visibility.Collapsed;
                _elementChkThousand.Visibility = Visibility.Collapsed;
            }

            // Runs for every branch, so the preview follows each selection change.
            UpdateSample();
        }

        private void OnFormatChanged(string oldValue)
        {
            // Any change of Format re-syncs the controls, including changes made by this control's
            // own handlers. The dependency property raises its callback only when the value
            // actually differs.
            UpdateUIFormat();
        }

        private void OnTypeCodeChanged(TypeCode oldValue)
        {
            UpdateUIType();
            // The new type's list must exist before the existing Format is matched against it.
            UpdateUIFormat();
        }

        /// <summary>
        /// Gets or sets the type code of the field to format.
        /// This value determines which formats are presented for the user to choose from. 
        /// </summary>
        public TypeCode TypeCode
        {
            get
            {
                return (TypeCode)GetValue(TypeCodeProperty);
            }
            set
            {
                SetValue(TypeCodeProperty, value);
            }
        }

        /// <summary>Identifies the <see cref="TypeCode"/> dependency property.</summary>
        public static readonly DependencyProperty TypeCodeProperty =
            DependencyProperty.Register(
                "TypeCode",
                typeof(TypeCode),
                typeof(C1FormatEditor),
                new PropertyMetadata(
                    TypeCode.Empty,
                    new PropertyChangedCallback(OnTypeCodePropertyChanged)));

        /// <summary>
        /// Forwards the change to the instance so it can rebuild its list and re-parse Format.
        /// </summary>
        private static void OnTypeCodePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1FormatEditor;
            var oldValue = (TypeCode)e.OldValue;
            source.OnTypeCodeChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the format of the data type.
        /// </summary>
        public string Format
        {
            get
            {
                return (string)GetValue(FormatProperty);
            }
            set
            {
                SetValue(FormatProperty, value);
            }
        }

        /// <summary>Identifies the <see cref="Format"/> dependency property.</summary>
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register(
                "Format",
                typeof(string),
                typeof(C1FormatEditor),
                new PropertyMetadata(
                    string.Empty,
                    new PropertyChangedCallback(OnFormatPropertyChanged)));

        private static void OnFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1FormatEditor;
            var oldValue = (string)e.OldValue;
            source.OnFormatChanged(oldValue);
        }

        /// <summary>
        /// Makes the control look up its default template by its own type instead of Control's.
        /// </summary>
        static C1FormatEditor()
        {
            // Override the metadata for the DefaultStyleKey property.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1FormatEditor), new FrameworkPropertyMetadata(typeof(C1FormatEditor)));
        }

        #region ** object model
        /// <summary>
        /// Template parts, each filled in OnApplyTemplate; a part that is missing or of the wrong
        /// type stays null.
        /// </summary>
        internal Grid _elementRoot;
        internal const string RootElementName = "Root";
        internal ListBox _elementListFormats;
        internal const string ListFormatsElementName = "ListFormats";
        internal CheckBox _elementChkThousand;
        internal const string ChkThousandElementName = "ChkThousand";
        internal C1NumericBox _elementNumDec;
        internal const string NumDecElementName = "NumDec";
        internal TextBox _elementTxtCustom;
        internal const string TxtCustomElementName = "TxtCustom";
        internal TextBlock _elementLblSample;
        internal const string LblSampleElementName = "LblSample";
        internal Panel _elementPDecimals;
        internal const string PDecimalsElementName = "PDecimals";
        internal Panel _elementPCustom;
        internal const string PCustomElementName = "PCustom";
        #endregion

        #region ** private methods

        /*
         * Verify and assign the template child as a required template part
         */
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            // GetTemplateChild returns null when the template has no element of that name, and
            // VerifyTemplateChild then reports it.
            var element = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
            return element as T;
        }

        /*
         * Verify and get the template resource
         */
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /*
         * Verify and get the specific storyboard template resource
         */
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion ** private methods
    }
}
