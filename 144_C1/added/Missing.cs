// Types of C1.Win.Input that its files use and no part holds, written from their callers.
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Input
{
    /// <summary>Formats a value can be shown or edited in.</summary>
    public enum FormatType
    {
        DefaultFormat, UseEvent, CustomFormat, GeneralNumber, Currency, FixedPoint, StandardNumber, Percent,
        Scientific, Integer, Hexadecimal, YesNo, TrueFalse, OnOff, GeneralDate, LongDate, MediumDate, ShortDate,
        LongTime, MediumTime, ShortTime, LongDateShortTime, LongDateLongTime, ShortDateShortTime, ShortDateLongTime,
        DateTimeSortable, GMTSortable, DateAndTimeGMT, LongDateTimeGMT, MonthAndDay, YearAndMonth, RoundTrip,
        // the date edit's formats
        Standard, Custom, DateTime, ShortDateTime, LongDateLong, LongTimeLong, LongDateTime, LongDateTimeLong,
        MonthDayShort, ShortDayRFC1123, DateSortable, UniversalSortableDateTime1, UniversalSortableDateTime2, YearMonthDateTime
    }

    /// <summary>Whether a format is used for display or for editing.</summary>
    public enum FormatTarget { ForDisplay, ForEdit }

    /// <summary>The properties of a format taken from the owner.</summary>
    [Flags]
    public enum FormatInfoInheritProperties
    {
        None = 0, FormatType = 1, CustomFormat = 2, NullText = 4, EmptyAsNull = 8, TrimStart = 16, TrimEnd = 32,
        All = FormatType | CustomFormat | NullText | EmptyAsNull | TrimStart | TrimEnd
    }

    /// <summary>Why a value was refused.</summary>
    public enum ErrorReason
    {
        None, EditMaskError, PreValidationError, ParsingError, DataTypeConversionError, PostValidationError, DataSourceError,
        EditValidation, TypeConvert
    }

    /// <summary>What happens when a value is refused.</summary>
    public enum ErrorAction
    {
        Default, None, SetValueOnError, ThrowException,
        /// <summary>The name another edition (the colour picker's) gives <see cref="SetValueOnError"/>.</summary>
        ValueOnError = SetValueOnError
    }

    /// <summary>Whether the left/right arrow keys move the focus out of the control at its ends.</summary>
    /// <summary>Splits a string at a separator (the string overload .NET Framework lacks).</summary>
    internal static class StringSplitEx
    {
        public static string[] Split(this string s, string separator) => s.Split(new[] { separator }, StringSplitOptions.None);
    }

    public enum ExitOnLeftRightKey { None, Left, Right, Both }

    /// <summary>The characters a text box accepts.</summary>
    [Flags]
    public enum CharCategories
    {
        None = 0, Letter = 1, Number = 2, Symbol = 4, UpperCase = 8, LowerCase = 16, SingleByte = 32,
        DoubleByte = 64, Hiragana = 128, Katakana = 256, BigKana = 512, AutoConvert = 1024
    }

    /// <summary>How a list is searched while typing.</summary>
    public enum AutoSuggestMode { Default, Contains }

    /// <summary>How the GMT offset is adjusted for daylight saving time.</summary>
    public enum DaylightTimeAdjustment { None, AdvanceGMTOffsetForTheDaylightSavingTime, SetGMTOffsetBackForTheStandardTime }

    /// <summary>Flag values that stand for all or none of the others.</summary>
    internal enum FlagsSpecial { None, IsNone, IsAll }

    /// <summary>How one flag of a flags property is shown in the property grid.</summary>
    internal enum FlagsItem { EachFlagAsProperty, ExpandableList, DropDownList, Hide }

    internal interface IFlagsUpdateValidator
    {
        bool NeedsUpdate(object oldValue, object newValue);
    }

    internal interface IFlagsUpdateValidatorHost
    {
        IFlagsUpdateValidator GetValidator(string propertyName);
    }

    internal interface ILabel { }

    internal interface ICheckBox { }

    /// <summary>An editor a host (the tree view's cells) puts in place to edit a value.</summary>
    internal interface IInputEditor
    {
        object GetValue();
        object SetValue(object value);
        void Initialize(object value, System.Collections.IDictionary attrs);
        void SetFormat(string format);
        bool IsValueValid();
        C1.Win.Themes.BaseStyle GetStyles();
        System.Drawing.Design.UITypeEditorEditStyle GetEditStyle();
    }

    /// <summary>An editor shown inside another control's cell.</summary>
    internal interface IEmbeddedEditor
    {
        bool HandleFinishEdit(KeyEventArgs e);
        void UpdateBounds(System.Drawing.Rectangle rc);
    }

    /// <summary>An error provider that shows its messages as super tooltips.</summary>
    public interface ISuperErrorProvider
    {
        ContainerControl ContainerControl { get; set; }
        void SetError(Control control, string value);
    }
}

namespace C1.Win.Input.Views
{
    internal interface ILabelView : C1.Win.Input.Base.Views.IContentView, IDisposable
    {
        void ApplyStyle(C1.Win.Themes.BaseStyle style);
    }
}

namespace C1.Win.Input.Base
{
    /// <summary>A <see cref="GaldaZoControl"/> whose element hosts a Windows control (the text box of the editors).</summary>
    [System.ComponentModel.ToolboxItem(false)]
    public abstract class GaldaZoHost : GaldaZoControl
    {
        private Control _hostedControl;

        protected GaldaZoHost(C1.Win.Themes.BaseThemeProvider provider) : base(provider)
        {
        }

        /// <summary>The hosted control; setting it hands the old one to <see cref="DisposeHostedControl"/>.</summary>
        protected internal Control HostedControl
        {
            get { return _hostedControl; }
            set
            {
                if (_hostedControl == value) return;
                if (_hostedControl != null) DisposeHostedControl();
                SetHostedControl(value);
            }
        }

        /// <summary>The hosted control as a text box.</summary>
        protected internal TextBox TextBox => _hostedControl as TextBox;

        private object _measuredFor;
        private int _measuredHeight;

        /// <summary>A text box's default size (its width; the height follows its text).</summary>
        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(100, 23);

        /// <summary>
        /// The size an auto-sized editor takes: its width (the default width while it has none) and the height its
        /// element measures at that width (a line of text in the style's frame).
        /// </summary>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            var e = Element;
            if (e == null)
                return base.GetPreferredSize(proposedSize);
            int width = Width > 0 ? Width : DefaultSize.Width;
            // Measuring marks the element for layout and repaints the control, whose painting places the text box and
            // asks again: the height is measured once for a width, font and frame.
            var styles = ThemeProvider.CurrentTheme as C1.Win.Input.Styles.InputEditorStyles;
            var key = (width, Font, styles?.Font, styles?.Border, styles?.Padding, styles?.Margins);
            if (_measuredFor != null && _measuredFor.Equals(key))
                return new System.Drawing.Size(width, _measuredHeight);
            int oldWidth = e.Width, oldHeight = e.Height;
            bool autoWidth = e.AutoWidth, autoHeight = e.AutoHeight;
            // Every element measures afresh: one that an earlier layout stretched (the text box's, to the control's
            // height) keeps that size while it is not dirty, and the control would ask again for the height it has.
            MarkDirty(e);
            e.Width = width;
            e.Height = -1;
            e.Layout();
            var size = new System.Drawing.Size(width, e.Height);
            _measuredFor = key;
            _measuredHeight = e.Height;
            // The element keeps the size it was fitted to; the control's resize fits it again.
            e.Width = oldWidth;
            e.Height = oldHeight;
            e.AutoWidth = autoWidth;
            e.AutoHeight = autoHeight;
            return size;
        }

        private static void MarkDirty(Element e)
        {
            e.SetDirty(true, false);
            if (e.HasChildren)
                foreach (Element child in e.Children)
                    MarkDirty(child);
        }

        protected virtual void SetHostedControl(Control control)
        {
            _hostedControl = control;
            if (control != null && !Controls.Contains(control)) Controls.Add(control);
            // The box's text changes and keys are this control's own (the box has the focus, the user sees one control).
            if (control != null)
            {
                control.TextChanged += HostedControl_TextChanged;
                control.KeyDown += HostedControl_KeyDown;
            }
        }

        /// <summary>The focus the control takes (its Tab stop) goes on to the box, where the user types.</summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (_hostedControl != null && _hostedControl.CanFocus)
                _hostedControl.Focus();
        }

        private void HostedControl_TextChanged(object sender, EventArgs e) => OnTextChanged(e);

        private void HostedControl_KeyDown(object sender, KeyEventArgs e) => OnKeyDown(e);

        protected virtual void DisposeHostedControl()
        {
            // The box still answers HostedControl while it is destroyed: its last messages reach the holder.
            var c = _hostedControl;
            if (c != null && !c.IsDisposed)
            {
                c.TextChanged -= HostedControl_TextChanged;
                c.KeyDown -= HostedControl_KeyDown;
                Controls.Remove(c);
                c.Dispose();
            }
            _hostedControl = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed) DisposeHostedControl();
            base.Dispose(disposing);
        }
    }
}

namespace C1.Win.Input.Base.Views
{
    /// <summary>The view of a drop-down editor: a drop-down control view with a text box.</summary>
    public interface IDropDownEditorViewBase : IDropDownControlViewBase, ITextBoxBaseView
    {
    }
}
