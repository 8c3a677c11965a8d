/*
 * Title-bar pickers let a calendar user jump to another month, year or era. The list pickers
 * derive from DatePickerElement. On each rebuild it themes the drop-down items from the owner's
 * theme, it raises EndEdit on every selection change, and it opens only when the owner allows
 * title navigation. Each subclass fills Collection, keyed by month, year or era, and maps the
 * selected key back onto the view model's date in GetCurrentMonth. YearNumericPickerElement
 * instead swaps a text label for a numeric editor and raises EndEdit only for a confirmed,
 * different year. SetCurrentMonth updates the stored value and text without calling OnEndEdit.
 */
using C1.CalendarView;
using C1.Framework;
using C1.Framework.Accessibility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.Calendar.UI
{
    internal abstract class DatePickerElement : ListPicker, IDatePicker, IAccessibleElement
    {
        public DatePickerElement(CalendarElement owner, bool isHorizontal)
        {
            AccessibleObject = new ElementAccessibleObject(this);
            Owner = owner;
            IsHorizontal = isHorizontal;
        }

        public event EventHandler EndEdit;
        protected void OnEndEdit()
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// This is the base date that a picker shifts: the current day when ShowSelectedDate is
        /// set, otherwise the current month.
        /// </summary>
        protected DateTime CurrentMonth
        {
            get
            {
                return Owner.ViewModel.ShowSelectedDate ?
                    Owner.ViewModel.CurrentDay :
                    Owner.ViewModel.CurrentMonth;
            }
        }
        /// <summary>
        /// Holds the value shown while closed. For the month pickers it is a zero-based month
        /// index, for the year list a year number, and for the era picker an era key.
        /// </summary>
        protected int InitValue { get; set; }
        protected bool IsHorizontal { get; private set; }
        protected CalendarElement Owner { get; private set; }

        /// <summary>
        /// The picker counts as editing exactly while its drop-down is open.
        /// </summary>
        public bool IsEditing
        {
            get { return IsDroppedDown; }
        }

        /// <summary>
        /// Every rebuild gives each drop-down item a fresh style, so earlier styling does not carry
        /// over. The pane takes its font and back color from the common theme and its fore color
        /// from ordinary days. The scroll arrows are tinted with the navigation arrow colors.
        /// </summary>
        protected override void Rebuild()
        {
            base.Rebuild();

            DayStyle SelectedStyle = Owner.Theme.Day.Selected;
            DayStyle OrdinaryStyle = Owner.Theme.Day.Ordinary;
            foreach (Element element in DropDownPane.Items)
            {
                element.Style = new Style();
                element.Style.FontPadding = true;
                element.Style.HorizontalAlignment = Alignment.Near;
                element.Style.Padding = new Thickness(6, 0);
                // Hot is cloned after alignment, padding and font padding are set, so it keeps
                // them and differs only in the selected-day colors shown on hover.
                element.Style.Hot = element.Style.Clone();
                element.Style.Hot.BackColor = SelectedStyle.BackColor;
                element.Style.Hot.ForeColor = SelectedStyle.ForeColor;
            }

            CommonStyle common = Owner.Theme.Common;
            DropDownPane.Style.Font = common.Font;
            DropDownPane.Style.BackColor = common.BackColor;
            DropDownPane.Style.ForeColor = OrdinaryStyle.ForeColor;

            NavigationButtonsTheme Theme = Owner.Theme.NavigationButtons;
            DropDownPane.ButtonDown.Image = Owner.GetArrowImage("ArrowDown", Theme.ArrowNext.ForeColor);
            DropDownPane.ButtonUp.Image = Owner.GetArrowImage("ArrowUp", Theme.ArrowPrevious.ForeColor);
        }

        /// <summary>
        /// EndEdit fires once per selection change, after the base handling has run.
        /// </summary>
        internal override void OnSelectedIndexChanged(int index)
        {
            base.OnSelectedIndexChanged(index);

            OnEndEdit();
        }

        /// <summary>
        /// With TitleNavigation off, the drop-down never opens.
        /// </summary>
        internal override void StartEdit()
        {
            if (Owner.TitleNavigation)
            {
                base.StartEdit();
            }
        }
        public abstract DateTime GetCurrentMonth();
        public abstract void SetCurrentMonth(DateTime month);
        public virtual void FinishEdit(bool cancel)
        {
            IsDroppedDown = false;
        }

        protected abstract Dictionary<int, string> GetCollection();

        #region IAccessibleElement members
        protected virtual string AccName
        {
            get { return "Date picker"; }
        }
        Element IAccessibleElement.Element
        {
            get { return this; }
        }
        public AccessibleObject AccessibleObject { get; }
        AccessibleRole IAccessibleElement.Role
        {
            get { return AccessibleRole.ComboBox; }
        }
        string IAccessibleElement.Name
        {
            get { return AccName; }
        }
        string IAccessibleElement.Value
        {
            // Reports the date the current selection leads to, not the displayed text.
            get { return GetCurrentMonth().ToString(); }
            set
            {
                // A string that does not parse as a date is ignored; a parsed date goes through
                // SetCurrentMonth.
                if (DateTime.TryParse(value, out var resDate))
                {
                    SetCurrentMonth(resDate);
                }
            }
        }
        AccessibleStates IAccessibleElement.State
        {
            get
            {
                // A picker that is not focusable reports no states. A focusable one reports
                // Focusable, plus Focused when the owning calendar, not this element, has focus.
                AccessibleStates res = 0;
                if (Focusable)
                {
                    res = AccessibleStates.Focusable;
                    if (Owner.Focused)
                        res |= AccessibleStates.Focused;
                }
                return res;
            }
        }
        List<IAccessibleElement> IAccessibleElement.Children
        {
            get { return null; }
        }
        string IAccessibleElement.DefaultAction
        {
            get { return "Click"; }
        }
        void IAccessibleElement.DoDefaultAction()
        {
            // Simulates a left click at the element's location through OnMouseDown, the same path
            // a real click takes.
            var mouseEvent = new MouseEventArgs(MouseButtons.Left, 1, Location.X, Location.Y, 1);
            OnMouseDown(mouseEvent);
        }
        void IAccessibleElement.Focus()
        {
            Focus();
        }
        #endregion
    }

    internal class MonthListPickerElement : DatePickerElement
    {
        #region ctor
        /// <summary>
        /// This is the list position of the current month, MonthCount / 2; with 12 months it is 6.
        /// </summary>
        private readonly int _initIndex;

        public MonthListPickerElement(int currentMonth, CalendarElement owner, bool isHorizontal)
            : base(owner, isHorizontal)
        {
            // currentMonth is 1-based, and InitValue stores the 0-based index into MonthNames.
            InitValue = currentMonth - 1;
            Collection = GetCollection();
            IndentItemsCount = 1;
            _initIndex = MonthCount / 2;
        }
        #endregion

        /// <summary>
        /// The list is centered on the current month, so the selected position's distance from
        /// _initIndex is the number of months to add. With 12 months, position 8 adds 2 and
        /// position 0 goes back 6.
        /// </summary>
        public override DateTime GetCurrentMonth()
        {
            return Owner.ViewModel.AddMonths(CurrentMonth, SelectedIndex - _initIndex);
        }

        public override void SetCurrentMonth(DateTime month)
        {
            InitValue = Owner.Model.DateHelper.GetMonth(month) - 1;
            UpdateText();
        }

        protected override void UpdateText()
        {
            // A horizontal layout shows the formatted name and a vertical one the short name.
            TextElement.Text = IsHorizontal ? Owner.MonthNames[InitValue].FormattedName : Owner.MonthNames[InitValue].ShortName;
        }

        protected override Dictionary<int, string> GetCollection()
        {
            var col = new Dictionary<int, string>();
            // The list starts six months before the current one, wrapped around. For InitValue 2
            // with 12 months, -4 wraps to 8, the items run 8..11 then 0..7, and position 6 holds
            // index 2. Keys are 1-based month numbers.
            int i = ConvertIndexToMonthNumber(InitValue - 6);

            for (int x = 0; x < MonthCount; x++)
            {
                col.Add(i + 1, Owner.MonthNames[i].Name);
                i = ConvertIndexToMonthNumber(i + 1);
            }

            return col;
        }

        private int MonthCount { get { return Owner.MonthNames.Length; } }

        /// <summary>
        /// Wraps one step below zero and past the end. With 12 months, -4 gives 8 and 12 gives 0.
        /// MonthCount is added only once, so this covers indexes from -MonthCount upward.
        /// </summary>
        private int ConvertIndexToMonthNumber(int index)
        {
            if (index < 0)
                index += MonthCount;

            return index % MonthCount;
        }

        #region IAccessibleElement members
        protected override string AccName
        {
            get { return "Month drop down picker"; }
        }
        #endregion
    }

    internal class MonthSortedListPickerElement : DatePickerElement
    {
        #region ctor
        public MonthSortedListPickerElement(int currentMonth, CalendarElement owner, bool isHorizontal)
            : base(owner, isHorizontal)
        {
            InitValue = currentMonth - 1;
            Collection = GetCollection();
            IndentItemsCount = 1;
            // All months are visible at once, in calendar order, so the list never scrolls.
            VisibleItems = MonthCount;
        }
        #endregion

        /// <summary>
        /// Key i is month i + 1, so the selected index plus one is the target month number. Its
        /// difference from the current month number is the number of months to add. With current
        /// month 5, selecting index 1 adds 2 - 5 = -3.
        /// </summary>
        public override DateTime GetCurrentMonth()
        {
            DateTime month = CurrentMonth;
            return Owner.ViewModel.AddMonths(month, SelectedIndex + 1 - Owner.Model.DateHelper.GetMonth(month));
        }

        public override void SetCurrentMonth(DateTime month)
        {
            InitValue = Owner.Model.DateHelper.GetMonth(month) - 1;
            UpdateText();
        }

        protected override void UpdateText()
        {
            TextElement.Text = IsHorizontal ? Owner.MonthNames[InitValue].FormattedName : Owner.MonthNames[InitValue].ShortName;
        }

        protected override Dictionary<int, string> GetCollection()
        {
            var col = new Dictionary<int, string>();

            // Keys are 0-based, matching SelectedIndex.
            for (int i = 0; i < MonthCount; i++)
            {
                col.Add(i, Owner.MonthNames[i].Name);
            }

            return col;
        }

        private int MonthCount { get { return Owner.MonthNames.Length; } }

        #region IAccessibleElement members
        protected override string AccName
        {
            get { return "Month sorted drop down picker"; }
        }
        #endregion
    }

    internal class YearListPickerElement : DatePickerElement
    {
        #region ctor
        public YearListPickerElement(DateTime month, CalendarElement owner, bool isHorizontal)
            : base(owner, isHorizontal)
        {
            // The year range is the era of the given month.
            Min = owner.ViewModel.GetMinYearOfEra(month);
            Max = owner.ViewModel.GetMaxYearOfEra(month);
            var count = Max - Min + 1;

            // If the era has fewer years than the default row count, the rows shrink to the year
            // count and the indent becomes half of that.
            if (VisibleItems > count)
            {
                VisibleItems = count;
                IndentItemsCount = VisibleItems / 2;
            }

            // InitValue must be set before GetCollection, because the window of years is centered
            // on it.
            InitValue = Owner.ViewModel.GetYear(month);
            Collection = GetCollection();
        }
        #endregion

        protected int Min { get; set; }
        protected int Max { get; set; }

        /// <summary>
        /// Keys are year numbers, so SelectedKey is the target year.
        /// </summary>
        public override DateTime GetCurrentMonth()
        {
            return Owner.ViewModel.ChangeYear(CurrentMonth, SelectedKey);
        }

        public override void SetCurrentMonth(DateTime month)
        {
            InitValue = Owner.Model.DateHelper.GetYear(month);
            UpdateText();
        }

        protected override Dictionary<int, string> GetCollection()
        {
            var col = new Dictionary<int, string>();
            // Builds a window of VisibleItems years centered on InitValue. It starts at Min when
            // the window would begin before Min or the era is no longer than the window, and it
            // stops after Max. With Min 1, Max 100 and 9 rows: InitValue 3 gives 1..9, 50 gives
            // 46..54, and 99 gives 95..100 (six items).
            int i = InitValue - VisibleItems / 2;
            i = (i < Min || Max - Min < VisibleItems) ? Min : i;

            for (int x = i; x < i + VisibleItems; x++)
            {
                if (x > Max)
                    break;

                col.Add(x, x.ToString());
            }
            return col;
        }

        protected override void UpdateText()
        {
            TextElement.Text = Owner.GetYearName(InitValue, IsHorizontal);
        }

        #region IAccessibleElement members
        protected override string AccName
        {
            get { return "Year drop down picker"; }
        }
        #endregion

        internal override void StartEdit()
        {
            // do not start edit if Max is less than Init value
            if (Max >= InitValue)
            {
                base.StartEdit();
            }
        }
    }

    internal class YearNumericPickerElement : RowPanel, IDisposable, IDatePicker, IAccessibleElement
    {
        #region NESTED CLASS

        /// <summary>
        /// This label shows the year while not editing; a left click opens the numeric editor when
        /// title navigation is on.
        /// </summary>
        private class TextButtonElement : TextElement
        {
            protected YearNumericPickerElement _owner;
            internal TextButtonElement(YearNumericPickerElement owner)
            {
                Style = new Style()
                {
                    Margins = new Thickness(0, 4, 0, 3),
                    FontPadding = true
                };

                HitTestable = true;
                _owner = owner;
            }

            public override void OnMouseDown(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left && _owner.Owner.TitleNavigation)
                {
                    _owner.StartEdit();
                }

            }
        }

        #endregion

        #region ctor
        private readonly TextButtonElement _textElement;
        /// <summary>
        /// The field is not readonly because Dispose clears it.
        /// </summary>
        private NumericElement _numericElement;
        public YearNumericPickerElement(DateTime month, CalendarElement owner)
        {
            AccessibleObject = new ElementAccessibleObject(this);
            HitTestable = true;
            Focusable = true;
            ShowFocusRectangle = false;
            Owner = owner;
            Min = owner.ViewModel.GetMinYearOfEra(month);
            Max = owner.ViewModel.GetMaxYearOfEra(month);

            // The editor is bounded to the era's years and stays hidden until StartEdit. Its
            // FinishedEdit is routed into FinishEdit with the editor's cancel flag.
            _numericElement = new NumericElement(owner, Min, Max);
            _numericElement.FinishedEdit += NumericElement_FinishedEdit;
            _numericElement.Visible = false;
            Children.Add(_numericElement);

            _textElement = new TextButtonElement(this);
            Children.Add(_textElement);

            Value = owner.ViewModel.GetYear(month);
            UpdateText();
        }

        /// <summary>
        /// Detaches FinishedEdit so the editor no longer calls back into this picker, then drops
        /// the reference.
        /// </summary>
        public void Dispose()
        {
            if (_numericElement != null)
            {
                _numericElement.FinishedEdit -= NumericElement_FinishedEdit;
                _numericElement = null;
            }
        }

        private void NumericElement_FinishedEdit(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FinishEdit(e.Cancel);
        }
        #endregion

        public event EventHandler EndEdit;
        protected void OnEndEdit()
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        protected CalendarElement Owner { get; private set; }
        protected int Min { get; set; }
        protected int Max { get; set; }

        /// <summary>
        /// The picker counts as editing exactly while the numeric editor is visible.
        /// </summary>
        public bool IsEditing { get { return _numericElement.Visible; } }
        public int Value { get; private set; }

        public void FinishEdit(bool cancel)
        {
            // The editor's value is read only on a confirm; a cancel restores the old year. The
            // text, Value and EndEdit change only on a confirmed, different year.
            if (!IsEditing) return;
            int resValue = cancel ? Value : _numericElement.Value;
            if (!cancel)
                _textElement.Text = resValue.ToString();
            else
                _numericElement.Value = Value;

            _numericElement.Visible = false;
            _textElement.Visible = true;
            // With Value 2020, confirming 2024 sets Value to 2024, refreshes the text and raises
            // EndEdit. Confirming 2020 only swaps the visibility back.
            if (resValue != Value && !cancel)
            {
                Value = resValue;
                UpdateText();
                OnEndEdit();
            }
        }

        /// <summary>
        /// Asks the owner to finish any edit in progress, confirming it. It then themes the editor,
        /// makes it 24 pixels wider than the label, loads the current year and swaps the
        /// visibility.
        /// </summary>
        internal void StartEdit()
        {
            if (Owner.TitleNavigation)
            {
                Owner.FinishEdit(false);
                _numericElement.ApplyStyle(Owner.Theme);
                _numericElement.Width = _textElement.Width + 24;
                _numericElement.Value = Value;

                _textElement.Visible = false;
                _numericElement.Visible = true;
            }
        }
        /// <summary>
        /// Uses the same base date as DatePickerElement.CurrentMonth, with the year replaced by
        /// Value.
        /// </summary>
        public DateTime GetCurrentMonth()
        {
            DateTime month =
                 Owner.ViewModel.ShowSelectedDate ?
                    Owner.ViewModel.CurrentDay :
                    Owner.ViewModel.CurrentMonth;
            return Owner.ViewModel.ChangeYear(month, Value);
        }

        public void SetCurrentMonth(DateTime month)
        {
            Value = Owner.Model.DateHelper.GetYear(month);
            UpdateText();
        }

        /// <summary>
        /// Losing focus confirms an open edit, but only when title navigation is on.
        /// </summary>
        public override void OnLostFocus(EventArgs e)
        {
            if (Owner.TitleNavigation)
            {
                FinishEdit(false);
            }
        }

        private void UpdateText()
        {
            _textElement.Text = Value.ToString();
        }

        #region IAccessibleElement members
        Element IAccessibleElement.Element
        {
            get { return this; }
        }
        public AccessibleObject AccessibleObject { get; }
        AccessibleRole IAccessibleElement.Role
        {
            get { return AccessibleRole.SpinButton; }
        }
        string IAccessibleElement.Name
        {
            get { return "Year numeric picker"; }
        }
        string IAccessibleElement.Value
        {
            get { return Value.ToString(); }
            set
            {
                // A string that does not parse as an integer is ignored.
                if (int.TryParse(value, out var resInt))
                {
                    Value = resInt;
                }
            }
        }
        AccessibleStates IAccessibleElement.State
        {
            get
            {
                AccessibleStates res = 0;
                if (Focusable)
                {
                    res = AccessibleStates.Focusable;
                    if (Owner.Focused)
                        res |= AccessibleStates.Focused;
                }
                return res;
            }
        }
        List<IAccessibleElement> IAccessibleElement.Children
        {
            // Reports the numeric editor as the single accessible child, whether or not it is
            // visible.
            get { return new List<IAccessibleElement>() { _numericElement }; }
        }
        string IAccessibleElement.DefaultAction
        {
            get { return "Click"; }
        }
        void IAccessibleElement.DoDefaultAction()
        {
            // Simulates a left click at the panel's location through OnMouseDown.
            var mouseEvent = new MouseEventArgs(MouseButtons.Left, 1, Location.X, Location.Y, 1);
            OnMouseDown(mouseEvent);
        }
        void IAccessibleElement.Focus()
        {
            Focus();
        }
        #endregion
    }

    internal class EraListPickerElement : DatePickerElement
    {
        /// <summary>
        /// Maps era keys to names; it may be null when the caption provider has no era names.
        /// </summary>
        private readonly Dictionary<int, AltName> _eras;

        #region ctor
        public EraListPickerElement(DateTime month, CalendarElement owner, bool isHorizontal)
            : base(owner, isHorizontal)
        {
            // Shows at most nine rows, or fewer when there are fewer eras. An indent of zero
            // starts the list at the top.
            VisibleItems = 9;
            InitValue = Owner.ViewModel.GetEra(month);
            _eras = Owner.CaptionProvider.EraNames;
            if (_eras != null && VisibleItems > _eras.Count)
            {
                VisibleItems = _eras.Count;
            }

            IndentItemsCount = 0;

            // Without era names, Collection is left unset.
            if (_eras != null)
                Collection = GetCollection();
        }
        #endregion

        public override DateTime GetCurrentMonth()
        {
            return Owner.ViewModel.ChangeEra(CurrentMonth, SelectedKey);
        }

        public override void SetCurrentMonth(DateTime month)
        {
            InitValue = Owner.Model.DateHelper.GetEra(month);
            UpdateText();
        }

        /// <summary>
        /// An era key missing from _eras falls back to the view model's unknown-era name: Name for
        /// a horizontal layout, ShortName otherwise.
        /// </summary>
        protected override void UpdateText()
        {
            if (_eras == null)
                return;

            AltName resEra;
            if (_eras.TryGetValue(InitValue, out resEra))
            {
                TextElement.Text = IsHorizontal ? resEra.FormattedName : resEra.ShortName;
            }
            else
            {
                TextElement.Text = IsHorizontal ?
                    Owner.ViewModel.UnknownEraName.Name :
                    Owner.ViewModel.UnknownEraName.ShortName;
            }
        }

        /// <summary>
        /// Keys stay as era keys, so SelectedKey passes straight into ChangeEra.
        /// </summary>
        protected override Dictionary<int, string> GetCollection()
        {
            var col = new Dictionary<int, string>();
            foreach (int index in _eras.Keys)
            {
                col.Add(index, _eras[index].Name);
            }
            return col;
        }

        #region IAccessibleElement members
        protected override string AccName
        {
            get { return "Era drop down picker"; }
        }
        #endregion
    }
}
