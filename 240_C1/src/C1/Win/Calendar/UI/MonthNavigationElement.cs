/*
 * Builds a month title from a caption of era, year and month pickers plus literal text, framed by
 * previous and next arrows. A horizontal title puts the arrows left and right of the caption; a
 * vertical one puts them above and below. The pickers used depend on the owner's period selection
 * type and month title position, and ending an edit in any of them sends that picker's month to
 * the owner's FarMonth. UpdateMonth, IsEditing and FinishEdit read the picker fields, so
 * PopulateCaption must run first; the constructor runs it.
 */
using System;
using System.Collections.Generic;
using C1.CalendarView;
using C1.Framework;
using C1.Framework.Accessibility;

namespace C1.Win.Calendar.UI
{
    using Win = System.Windows.Forms;
    internal class MonthNavigationElement : DockPanel, IAccessibleElement
    {
        #region Fields

        /// <summary>
        /// Replaced each time PopulateCaption runs; the old pickers' EndEdit handlers are removed
        /// first.
        /// </summary>
        private IDatePicker _month, _year, _era;
        private readonly ArrowElement _arrowNext;
        private readonly ArrowElement _arrowPrev;
        private readonly Element _pan;
        /// <summary>
        /// The month this title was created for; PopulateCaption always rebuilds the pickers from
        /// this value, not from what the pickers currently show.
        /// </summary>
        private readonly DateTime _currentMonth;

        #endregion

        public MonthNavigationElement(CalendarElement owner, DateTime month, bool horizontal)
        {
            AccessibleObject = new ElementAccessibleObject(this);
            Style = new Style();
            _currentMonth = month;
            Owner = owner;
            IsHorizontal = horizontal;
            _arrowPrev = new ArrowElement(this, false);
            _arrowNext = new ArrowElement(this, true);
            // The caption is filled before docking. The arrows are added first, then the caption
            // panel with Fill.
            if (horizontal)
            {
                _pan = new RowPanel();
                _pan.Style = new Style();
                PopulateCaption();
                AddChild(_arrowPrev, Win.DockStyle.Left);
                AddChild(_arrowNext, Win.DockStyle.Right);
                AddChild(_pan, Win.DockStyle.Fill);
            }
            else
            {
                _pan = new ColumnPanel();
                _pan.Style = new Style();
                PopulateCaption();
                AddChild(_arrowPrev, Win.DockStyle.Top);
                AddChild(_arrowNext, Win.DockStyle.Bottom);
                AddChild(_pan, Win.DockStyle.Fill);
            }
        }

        private void DatePicker_EndEdit(object sender, EventArgs e)
        {
            // The month of whichever picker finished editing is passed to the owner.
            Owner.FarMonth(((IDatePicker)sender).GetCurrentMonth());
        }

        #region Properties

        /// <summary>
        /// Gets owner
        /// </summary>
        public CalendarElement Owner { get; }
        /// <summary>
        /// Sets all three pickers to the month of date; no picker is rebuilt here.
        /// </summary>
        public void UpdateMonth(DateTime date)
        {
            _era.SetCurrentMonth(date);
            _year.SetCurrentMonth(date);
            _month.SetCurrentMonth(date);
        }
        public void UpdateStyle()
        {
            var style = Owner.Theme.Titles.Month.GetStyle();
            Style = style;
            _pan.Style.HorizontalAlignment = style.HorizontalAlignment;
            _pan.Style.VerticalAlignment = style.VerticalAlignment;
            SetDirty(true); // need autosize for render area
            _arrowNext.UpdateStyles();
            _arrowPrev.UpdateStyles();
        }

        /// <summary>
        /// Gets left arrow element
        /// </summary>
        public Element ArrowPrev => _arrowPrev;

        /// <summary>
        /// Gets right arrow element
        /// </summary>
        public Element ArrowNext => _arrowNext;

        /// <summary>
        /// Gets whether the panel is horizontal.
        /// </summary>
        public bool IsHorizontal { get; }

        /// <summary>
        /// Gets whether this element is in editing mode.
        /// </summary>
        public bool IsEditing => _year.IsEditing || _month.IsEditing || _era.IsEditing;

        /// <summary>
        /// End the editing of this element.
        /// </summary>
        /// <param name="cancel">whether to cancel the changes</param>
        public void FinishEdit(bool cancel)
        {
            // Each editing picker is finished separately, and all of them get the same cancel
            // flag.
            if (_year.IsEditing)
            {
                _year.FinishEdit(cancel);
            }

            if (_month.IsEditing)
            {
                _month.FinishEdit(cancel);
            }

            if (_era.IsEditing)
            {
                _era.FinishEdit(cancel);
            }
        }
        #endregion

        internal void PopulateCaption()
        {
            // The caption layout is read from the provider on every call, so a changed format
            // takes effect on the next PopulateCaption.
            var formattedElement = Owner.CaptionProvider.Elements;
            // Detaches the handlers from the pickers about to be replaced, so those pickers can no
            // longer call FarMonth.
            if (_era != null)
                _era.EndEdit -= DatePicker_EndEdit;
            if (_month != null)
                _month.EndEdit -= DatePicker_EndEdit;
            if (_year != null)
                _year.EndEdit -= DatePicker_EndEdit;

            // The era picker is shown only when the provider lists more than one era name; a null
            // list counts as a single era.
            var hasMultipleEras = Owner.CaptionProvider.EraNames != null && Owner.CaptionProvider.EraNames.Count > 1;
            // In list mode all three parts are list pickers, and _currentMonth is shown unchanged.
            if (Owner.ViewModel.PeriodSelectionType == SelectionType.List)
            {
                _month = new MonthListPickerElement(Owner.Model.DateHelper.GetMonth(_currentMonth), Owner, IsHorizontal);
                _month.EndEdit += DatePicker_EndEdit;

                _year = new YearListPickerElement(_currentMonth, Owner, IsHorizontal);
                _year.EndEdit += DatePicker_EndEdit;

                _era = new EraListPickerElement(_currentMonth, Owner, IsHorizontal);
                _era.EndEdit += DatePicker_EndEdit;
            }
            else
            {
                _month = new MonthSortedListPickerElement(Owner.Model.DateHelper.GetMonth(_currentMonth), Owner, IsHorizontal);
                // Otherwise the month is a sorted list, and the year is a list picker beside the
                // grid but a numeric picker above or below it.
                var position = Owner.ViewModel.MonthTitlePosition;
                switch (position)
                {
                    case Position.Left:
                    case Position.Right:
                        _year = new YearListPickerElement(_currentMonth, Owner, IsHorizontal);
                        break;
                    default:
                        _year = new YearNumericPickerElement(_currentMonth, Owner);
                        break;
                }

                _era = new EraListPickerElement(_currentMonth, Owner, IsHorizontal);
                // The view model may map _currentMonth to a different display month. In that case
                // the pickers move to it before their handlers are attached, so DatePicker_EndEdit
                // is not subscribed during this update.
                DateTime newMonth = Owner.ViewModel.GetDisplayMonth(_currentMonth);
                if (newMonth != _currentMonth)
                {
                    UpdateMonth(newMonth);
                }

                _month.EndEdit += DatePicker_EndEdit;
                _year.EndEdit += DatePicker_EndEdit;
                _era.EndEdit += DatePicker_EndEdit;
            }

            // The panel is emptied and refilled in the order of the formatted elements; any other
            // element type adds nothing.
            _pan.Children.Clear();
            foreach (var element in formattedElement)
            {
                switch (element.Type)
                {
                    case FormattedDateElementType.Era:
                        if (hasMultipleEras)
                            _pan.Children.Add(_era);
                        break;
                    case FormattedDateElementType.Year:
                        _pan.Children.Add(_year);
                        break;
                    case FormattedDateElementType.Month:
                        _pan.Children.Add(_month);
                        break;
                    case FormattedDateElementType.Text:
                        _pan.Children.Add(new TextElement(element.Value));
                        break;
                }
            }
        }

        internal IDatePicker GetMonthPicker() => _month;

        #region IAccessibleElement Members

        Element IAccessibleElement.Element => this;

        public Win.AccessibleObject AccessibleObject { get; }

        Win.AccessibleRole IAccessibleElement.Role => Win.AccessibleRole.Pane;

        string IAccessibleElement.Name => "Month navigation panels";

        string IAccessibleElement.Value { get; set; }

        Win.AccessibleStates IAccessibleElement.State => Win.AccessibleStates.None;

        List<IAccessibleElement> IAccessibleElement.Children
        {
            get
            {
                var children = new List<IAccessibleElement>();

                // Children follow the visual order of previous arrow, caption content and next
                // arrow, leaving out hidden arrows.
                if (_arrowPrev.Visible)
                {
                    children.Add(_arrowPrev);
                }

                children.AddRange(_pan.Children.GetAccessibleChildren());

                if (_arrowNext.Visible)
                {
                    children.Add(_arrowNext);
                }

                return children;
            }
        }

        string IAccessibleElement.DefaultAction => string.Empty;

        void IAccessibleElement.DoDefaultAction()
        {

        }

        void IAccessibleElement.Focus()
        {

        }
        #endregion IAccessibleElement Members
    }
}
