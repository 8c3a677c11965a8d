/*
 * Renders a time picker as side-by-side scrollable columns of hours, minutes and, on a 12-hour
 * clock, AM/PM, and keeps a nullable DateTime Value in step with the selected cells. Each column
 * is a list view backed by a cell mediator that owns that column's cells and its single selected
 * cell. A tap, or an arrow-key move followed by key release, selects a cell, and the panel then
 * rebuilds Value from the selected cells and raises ValueChanged. Setting Value from outside goes
 * the other way, through the dependency property callback, into every mediator's selection. Cells
 * that fall outside Min and Max are drawn disabled and refuse selection.
 */
using C1.Blazor.Core;
using C1.Blazor.ListView;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.DateTimeEditors.Views
{
    /// <summary>
    /// Column mediators are created in OnInitialized and each gets its list view only when that
    /// column is first rendered and its reference is captured.
    /// </summary>
    internal class TimeSelectionPanel : C1View, IDependencyObject
    {
        private TimeCellMediator _hour;
        private TimeCellMediator _minute;
        private TimeCellMediator _designator;
        private TimeListViewMediator _listViewMediator;

        #region Dependency Property Utils

        /// <summary>
        /// The third argument is passed through as given. Writes go through the dependency property
        /// so that the change callback registered on ValueProperty runs.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        #endregion Dependency Property Utils

        #region Public Properties

        [Parameter]
        public DateTime? Value
        {
            // Reads and writes are routed through ValueProperty rather than a backing field, so
            // assigning Value re-selects cells and refreshes the lists.
            get => (DateTime?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Min and Max are compared as full DateTime values, date included, by each cell's
        /// IsDisabled.
        /// </summary>
        [Parameter]
        public DateTime? Min { get; set; }

        [Parameter]
        public DateTime? Max { get; set; }

        /// <summary>
        /// When true, each column may grow to 95vh instead of 200.
        /// </summary>
        [Parameter]
        public bool IsFullScreen { get; set; }

        [Parameter]
        public EventCallback<DateTime> ValueChanged { get; set; }

        /// <summary>
        /// Merged over the default column style, so these entries win over MaxHeight, Width and
        /// overscroll-behavior.
        /// </summary>
        [Parameter]
        public C1Style ColumnStyle { get; set; }

        [Parameter]
        public ClockType ClockType { get; set; } = ClockType.Type24;

        #endregion Public Properties

        #region Dependency Properties

        /// <summary>
        /// Defaults to today at midnight. On change, a non-null value is pushed into every
        /// mediator's selection and null clears them. Before OnInitialized the mediators are null,
        /// so the null-conditional calls inside SetValue and Clear do nothing then.
        /// </summary>
        private static readonly DependencyProperty ValueProperty = DependencyPropertyEx.Register<TimeSelectionPanel, DateTime?>(
            nameof(Value),
            new DateTime?(DateTime.Today),
            delegate (TimeSelectionPanel component, DateTime? oldVal, DateTime? newVal)
            {
                if (newVal != null)
                    component.SetValue(newVal.Value);
                else
                    component.Clear();

                // Redraws the panel and every list so that the selection and disabled styling
                // match the new value.
                component.Refresh();
            },
            null,
            false);

        #endregion Dependency Properties

        /// <summary>
        /// Seeds each column's selection from the current Value, because any earlier assignment
        /// found no mediators to update. If ClockType is neither Type12 nor Type24, no hour
        /// mediator is made and the hour column is not rendered.
        /// </summary>
        protected override void OnInitialized()
        {
            if (ClockType == ClockType.Type12)
            {
                _hour = Value != null ? new Hour12Mediator(value: Value.Value) : new Hour12Mediator();
            }
            else if (ClockType == ClockType.Type24)
            {
                _hour = Value != null ? new Hour24Mediator(value: Value.Value) : new Hour24Mediator();
            }

            // Only the 12-hour clock gets an AM/PM column. Its presence (_designator non-null) is
            // what later decides three columns instead of two.
            if (ClockType == ClockType.Type12)
            {
                _designator = Value != null ? new DesignatorMediator(value: Value.Value) : new DesignatorMediator();
            }
            _minute = Value != null ? new MinuteMediator(value: Value.Value) : new MinuteMediator();
            _listViewMediator = new TimeListViewMediator();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(1, "div");
            builder.AddAttribute(3, "class", "c1-time-panel");

            // Lays the columns out as a CSS grid whose column count follows the number of
            // mediators.
            var colStyle = new C1Style
            {
                Display = C1StyleDisplay.Grid
            };
            if (_designator != null)
            {
                // 1/3*100 is 33.33…, and the "##,###" format has no decimal places, so this yields
                // "33%" for each of the three columns.
                var percent = $"{1d / 3 * 100:##,###}%".Replace(",", ".");
                colStyle["grid-template-columns"] = $"{percent} {percent} {percent}";
            }
            else
            {
                colStyle["grid-template-columns"] = "50% 50%";
            }
            // The caller's Style is merged last, so it can override the grid settings.
            colStyle.Merge(Style);
            builder.AddAttribute(4, "style", colStyle);

            if (_hour != null)
            {
                builder.AddContent(5, (RenderFragment)(b =>
                {
                    TimeListContentFragment(_hour)(b);
                }));
            }

            if (_minute != null)
            {
                builder.AddContent(6, (RenderFragment)(b =>
                {
                    TimeListContentFragment(_minute)(b);
                }));
            }

            if (_designator != null)
            {
                builder.AddContent(7, (RenderFragment)(b =>
                {
                    TimeListContentFragment(_designator)(b);
                }));
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Marks the given cell as its column's selection, then builds a text time from all current
        /// selections. An unselected hour or minute falls back to "00" and a missing designator to
        /// "". The date part comes from Value or, if that is null, from today.
        /// </summary>
        private void UpdateValue(TimeCell cell)
        {
            cell.Select();
            var hour = _hour.GetSelectedCell()?.DisplayValue ?? "00";
            var minute = _minute.GetSelectedCell()?.DisplayValue ?? "00";
            var designator = _designator?.GetSelectedCell()?.DisplayValue ?? "";

            // Example: hour "03", minute "45", designator "PM" produces "… 03:45 PM", which parses
            // to 15:45. With no designator, TrimEnd removes the trailing space left by the empty
            // designator.
            var val = $"{Value?.Year??DateTime.Today.Year}-{Value?.Month ?? DateTime.Today.Month}-{Value?.Day ?? DateTime.Today.Day} {hour}:{minute} {designator}".TrimEnd();
            // Assigning Value fires the property callback, which re-selects the cells from the
            // parsed time and refreshes the lists before the change is announced.
            Value = Convert.ToDateTime(val);
            NotifyChange();
        }

        /// <summary>
        /// Builds one column as a TimeListView over the mediator's cells. Tap, key-move and
        /// reference-capture handlers are wired back to that same mediator.
        /// </summary>
        private RenderFragment TimeListContentFragment(TimeCellMediator cellMediator)
        {
            return (builder) =>
            {
                builder.OpenComponent<TimeListView>(0);
                var styles = new C1Style
                {
                    MaxHeight = this.IsFullScreen ? new C1StyleLength(95, C1StyleLengthUnit.VH) : 200d,
                    Width = C1StyleLength.FitParent,
                    ["overscroll-behavior"] = "none"
                };
                styles.Merge(this.ColumnStyle);
                builder.AddAttribute(1, "Style", styles);
                builder.AddAttribute(2, "Class", "c1-time-container");
                builder.AddAttribute(3, "SeparatorWidth", 0d);
                // The mediator's own cell list is passed as the source, so row numbers from the
                // list view map straight to positions in GetCell.
                builder.AddAttribute(4, "ItemsSource", cellMediator.GetCells());
                builder.AddAttribute(5, "ItemTemplate", (RenderFragment<TimeCell>)(cell =>
                {
                    return (builder) =>
                    {
                        builder.OpenElement(1, "div");
                        // Disabled state is computed on every render against the current Value, or
                        // today when it is null, and against the designator currently selected.
                        // Changing AM/PM therefore restyles the hour and minute columns once the
                        // lists are refreshed.
                        builder.AddAttribute(3, "class", cell.IsDisabled(Value ?? DateTime.Today, Min, Max, _designator?.GetSelectedCell()) ? "c1-time-item c1-time-disabled-item" : "c1-time-item c1-time-available-item");
                        builder.AddContent(6, cell.DisplayValue);
                        builder.CloseElement();
                    };
                }));
                // The selection shown is a one-item range at the selected cell's Index, or (-1,
                // -1) when the column has no selection.
                TimeCell selectedHourCell = cellMediator.GetSelectedCell();
                builder.AddAttribute(7, "Selection", selectedHourCell != null ? new C1OrderedSet(
                            selectedHourCell.Index,
                            selectedHourCell.Index)
                    : new C1OrderedSet(-1, -1));
                builder.AddAttribute(8, "ItemTapped", (EventHandler<ListViewInputEventArgs>)((sender, e) =>
                {
                    // Makes this column the keyboard cursor so that later left/right arrows move
                    // relative to the column just tapped.
                    cellMediator.ListView.Select();

                    // The tapped row is taken from the range's upper bound.
                    var cell = cellMediator.GetCell(e.Range.UpperBound);

                    if (cell.IsSelected())
                        return;

                    // A disabled tap leaves the mediator's selection unchanged, and the refresh
                    // redraws the list from that kept selection.
                    if (cell.IsDisabled(Value ?? DateTime.Today, Min, Max, _designator?.GetSelectedCell()))
                    {
                        Refresh();
                        return;
                    }

                    UpdateValue(cell);
                }));
                // Arrow up/down previews a move: the cell becomes selected in the mediator only,
                // while Value and ValueChanged wait for ItemMoved on key release. A disabled
                // target leaves the selection where it was.
                builder.AddAttribute(8, "ItemMoving", EventCallback.Factory.Create<int>(this, row =>
                {
                    var cell = cellMediator.GetCell(row);
                    if (cell.IsSelected())
                        return;
                    if (cell.IsDisabled(Value ?? DateTime.Today, Min, Max, _designator?.GetSelectedCell()))
                    {
                        Refresh();
                        return;
                    }

                    cell.Select();
                }));
                // Raised on key release with the selected cell's row. It commits the selection
                // into Value only when that row's cell is the mediator's current selection.
                builder.AddAttribute(8, "ItemMoved", EventCallback.Factory.Create<int>(this, row =>
                {
                    var cell = cellMediator.GetCell(row);
                    if (cell.IsSelected())
                    {
                        UpdateValue(cell);
                        Refresh();
                    }
                }));
                // Hooks the rendered list view to its mediator and registers it for left/right
                // navigation. Registration order follows render order (hour, minute, designator),
                // which sets the cycle order of the arrow keys.
                builder.AddComponentReferenceCapture(9, obj =>
                {
                    if (obj is TimeListView listView)
                    {
                        cellMediator.ListView = listView;
                        _listViewMediator.Add(listView, timeCellMediator: cellMediator);
                    }
                });
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// After every render, each column scrolls its selected cell into view. The scroll calls
        /// are not awaited.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            _designator?.GotoSelectedCell();
            _minute?.GotoSelectedCell();
            _hour?.GotoSelectedCell();

            base.OnAfterRender(firstRender);
        }

        /// <summary>
        /// Raised only when a handler is bound and Value is not null. The returned task is not
        /// awaited.
        /// </summary>
        private void NotifyChange()
        {
            if (ValueChanged.HasDelegate && Value != null)
                ValueChanged.InvokeAsync(Value.Value);
        }

        /// <summary>
        /// Makes each list view re-render its items, which re-evaluates the disabled styling.
        /// </summary>
        internal void RefreshTimeList()
        {
            _minute?.ListView.Refresh();
            _hour?.ListView.Refresh();
            _designator?.ListView.Refresh();
        }

        internal void Refresh()
        {
            Invalidate();
            RefreshTimeList();
        }

        /// <summary>
        /// Each mediator maps the time onto its own cell, for example hour 15 becomes cell "03"
        /// with "PM" on a 12-hour clock. A time with no matching cell leaves that column's previous
        /// selection.
        /// </summary>
        internal void SetValue(DateTime value)
        {
            _designator?.SetSelectedCell(value);
            _minute?.SetSelectedCell(value);
            _hour?.SetSelectedCell(value);
        }

        /// <summary>
        /// Leaves every column with no selected cell. A later UpdateValue then falls back to "00"
        /// for hour and minute.
        /// </summary>
        internal void Clear()
        {
            _designator?.ClearSelectedCell();
            _minute?.ClearSelectedCell();
            _hour?.ClearSelectedCell();
        }

        #region Classes area

        /// <summary>
        /// List view that adds keyboard handling: up/down step through cells within the column and
        /// left/right move focus across the columns. Both mediator properties are filled in by the
        /// panel's reference capture.
        /// </summary>
        private class TimeListView : C1ListView<TimeCell>
        {
            public TimeCellMediator TimeCellMediator { get; set; }

            public TimeListViewMediator TimeListMediator { get; set; }

            [Parameter]
            public EventCallback<int> ItemMoving { get; set; }

            [Parameter]
            public EventCallback<int> ItemMoved { get; set; }

            /// <summary>
            /// Up/down compute a wrapped next row from the mediator without selecting it. The
            /// panel's ItemMoving handler decides whether to select it.
            /// </summary>
            protected override async void OnKeyDown(KeyboardEventArgs e)
            {
                var key = KeyboardEx.GetKey(e);
                if (key == "ArrowDown")
                {
                    var nextCellIndex = this.TimeCellMediator.MoveDown();
                    await ItemMoving.InvokeAsync(nextCellIndex);
                }
                else if (key == "ArrowUp")
                {
                    var nextCellIndex = this.TimeCellMediator.MoveUp();
                    await ItemMoving.InvokeAsync(nextCellIndex);
                }
                else if (key == "ArrowLeft")
                {
                    // The list-view mediator is null-guarded here, while up/down expect
                    // TimeCellMediator to be set already.
                    this.TimeListMediator?.MoveLeft();
                }
                else if (key == "ArrowRight")
                {
                    this.TimeListMediator?.MoveRight();
                }
            }

            /// <summary>
            /// Fires on release of any key, reporting the row currently selected in the mediator so
            /// the panel can commit it.
            /// </summary>
            protected override async void OnKeyUp(KeyboardEventArgs e)
            {
                var currentIndex = this.TimeCellMediator.GetSelectedCell()?.Index;
                if (ItemMoved.HasDelegate && currentIndex != null)
                    await ItemMoved.InvokeAsync(currentIndex.Value);
            }

            public void Select()
            {
                TimeListMediator.Select(this);
            }
        }

        /// <summary>
        /// Tracks the registered columns in order plus a cursor naming the column that has keyboard
        /// focus.
        /// </summary>
        private class TimeListViewMediator
        {
            private readonly IList<TimeListView> _listViews = new List<TimeListView>();
            private TimeListView _listViewCursor;

            public void Add(TimeListView listView, TimeCellMediator timeCellMediator)
            {
                listView.TimeCellMediator = timeCellMediator;
                listView.TimeListMediator = this;
                // The first column registered becomes the initial cursor. Re-registration on later
                // renders is ignored by the Contains check.
                _listViewCursor ??= listView;
                if (_listViews.Contains(listView))
                    return;
                _listViews.Add(listView);
            }

            /// <summary>
            /// Moves focus one column right, wrapping from the last to the first. With three
            /// columns and the cursor at index 2, focus goes to index 0.
            /// </summary>
            public void MoveRight()
            {
                var cursor = _listViews.IndexOf(_listViewCursor);
                _listViewCursor = _listViews.Count - 1 == cursor ? _listViews.First() : _listViews[cursor + 1];
                _listViewCursor.Focus();
            }

            /// <summary>
            /// Mirror of MoveRight: from index 0 it wraps to the last column.
            /// </summary>
            public void MoveLeft()
            {
                var cursor = _listViews.IndexOf(_listViewCursor);
                _listViewCursor = cursor == 0 ? _listViews.Last() : _listViews[cursor - 1];
                _listViewCursor.Focus();
            }

            public void Select(TimeListView listView)
            {
                _listViewCursor = listView;
            }
        }

        /// <summary>
        /// One selectable entry in a column. Index is its row and position in the mediator's list,
        /// Value is the numeric value used to match a DateTime, and DisplayValue is both the
        /// visible text and the text fed into time parsing.
        /// </summary>
        private abstract class TimeCell
        {
            private readonly TimeCellMediator _mediator;
            public int Index { get; set; }
            public int Value { get; set; }
            public string DisplayValue { get; set; }

            protected TimeCell(TimeCellMediator mediator)
            {
                _mediator = mediator;
            }

            /// <summary>
            /// Compares by reference with the mediator's one selected cell, so at most one cell per
            /// column reports true.
            /// </summary>
            public virtual bool IsSelected()
            {
                return _mediator.GetSelectedCell() == this;
            }

            public virtual bool IsDisabled(DateTime current, DateTime? min, DateTime? max, TimeCell designator)
            {
                return false;
            }

            public void Select()
            {
                _mediator.SetSelectedCell(this);
            }
        }

        private class Hour24Cell : TimeCell
        {
            public Hour24Cell(TimeCellMediator mediator) : base(mediator)
            {
            }

            /// <summary>
            /// Builds this hour at :00 on the date of current and disables it only if that time is
            /// before min and its hour is below min's hour, or the mirror case for max. Example:
            /// with min 10:30, cell "10" gives 10:00, which is earlier but in the same hour, so it
            /// stays enabled, while "09" is disabled.
            /// </summary>
            public override bool IsDisabled(DateTime current, DateTime? min, DateTime? max, TimeCell designator)
            {
                var currentValue = Convert.ToDateTime($"{current.Year:0000}-{current.Month:00}-{current.Day:00} {DisplayValue}:00");

                if (min != null)
                    if (currentValue < min.Value)
                        if (currentValue.Hour < min.Value.Hour)
                            return true;

                if (max != null)
                    if (currentValue > max.Value)
                        if (currentValue.Hour > max.Value.Hour)
                            return true;

                return false;
            }
        }

        private class Hour12Cell : TimeCell
        {
            public Hour12Cell(TimeCellMediator mediator) : base(mediator)
            {
            }

            public override bool IsDisabled(DateTime current, DateTime? min, DateTime? max, TimeCell designator)
            {
                // Same rule as the 24-hour cell, but the time is parsed with the selected AM/PM
                // appended. For example, "12" with "AM" parses to 00:00 and with "PM" to 12:00.
                var currentValue = Convert.ToDateTime($"{current.Year:0000}-{current.Month:00}-{current.Day:00} {DisplayValue}:00 {designator?.DisplayValue}");

                if (min != null)
                    if (currentValue < min.Value)
                        if (currentValue.Hour < min.Value.Hour)
                            return true;

                if (max != null)
                    if (currentValue > max.Value)
                        if (currentValue.Hour > max.Value.Hour)
                            return true;

                return false;
            }
        }

        private class MinuteCell : TimeCell
        {
            public MinuteCell(TimeCellMediator mediator) : base(mediator)
            {
            }

            public override bool IsDisabled(DateTime current, DateTime? min, DateTime? max, TimeCell designator)
            {
                // Builds a time from current's hour and this cell's minute, then disables the cell
                // if that time is strictly outside min..max.
                var dateVal = "";

                if (!string.IsNullOrEmpty(designator?.DisplayValue))
                {
                    // With a designator, hours above 12 are reduced with % 12 so they read as
                    // 12-hour text. Example: current 15:xx, designator "PM", cell "20" becomes
                    // "03:20 PM", which parses to 15:20.
                    dateVal = current.Hour > 12
                        ? $"{current.Year:0000}-{current.Month:00}-{current.Day:00} {current.Hour % 12:00}:{DisplayValue} {designator.DisplayValue}"
                        : $"{current.Year:0000}-{current.Month:00}-{current.Day:00} {current.Hour:00}:{DisplayValue} {designator.DisplayValue}";
                }
                else
                {
                    dateVal = $"{current.Year:0000}-{current.Month:00}-{current.Day:00} {current.Hour:00}:{DisplayValue}";
                }

                var currentValue = Convert.ToDateTime(dateVal);
                var disabled = false;
                if (min != null)
                    if (currentValue < min.Value)
                        disabled = true;

                if (max != null)
                    if (currentValue > max.Value)
                        disabled = true;

                return disabled;
            }
        }

        private class DesignatorCell : TimeCell
        {
            public DesignatorCell(TimeCellMediator mediator) : base(mediator)
            {
            }

            public override bool IsDisabled(DateTime current, DateTime? min, DateTime? max, TimeCell designator)
            {
                // Noon on current's date splits the day into AM and PM.
                var noonVal = Convert.ToDateTime($"{current.Year:0000}-{current.Month:00}-{current.Day:00} 12:00 PM");
                if (min != null && max != null)
                {
                    // Both bounds at or after noon disable AM, a range that spans noon disables
                    // nothing, and both bounds before noon disable PM. Example: min 13:00 and max
                    // 18:00 disable AM.
                    if (min >= noonVal)
                    {
                        if (max >= noonVal)
                            return DisplayValue == "AM";
                    }

                    if (min <= noonVal)
                    {
                        if (max >= noonVal)
                            return false;
                    }

                    if (min < noonVal)
                    {
                        if (max < noonVal)
                            return DisplayValue == "PM";
                    }
                }
                else if (min != null)
                {
                    // With only a minimum, AM is disabled once the minimum is at or after noon.
                    // With only a maximum, PM is disabled once the maximum is before noon.
                    if (min >= noonVal)
                        return DisplayValue == "AM";
                }
                else if (max != null)
                {
                    if (max < noonVal)
                        return DisplayValue == "PM";
                }
                return false;
            }
        }

        /// <summary>
        /// Owns one column's cells, built once by the subclass's InitCells, and the single selected
        /// cell. ListView stays null until the panel captures the rendered list.
        /// </summary>
        private abstract class TimeCellMediator
        {
            private TimeCell _selectedTimeCell;
            private readonly IList<TimeCell> _cells;
            public TimeListView ListView { get; set; }

            /// <summary>
            /// The scroll is started but not awaited.
            /// </summary>
            public void GotoSelectedCell()
            {
                var cell = GetSelectedCell();
                if (cell != null)
                    ListView.ScrollIntoViewAsync(cell.Index);
            }

            /// <summary>
            /// Cells must exist before SetSelectedCell(DateTime), a virtual call into the subclass,
            /// looks up the matching cell.
            /// </summary>
            protected TimeCellMediator(DateTime value)
            {
                _cells = InitCells();
                SetSelectedCell(value);
            }

            protected TimeCellMediator()
            {
                _cells = InitCells();
            }

            public void ClearSelectedCell()
            {
                _selectedTimeCell = null;
            }

            public void SetSelectedCell(TimeCell cell)
            {
                _selectedTimeCell = cell;
            }

            public TimeCell GetSelectedCell()
            {
                return _selectedTimeCell;
            }

            public IList<TimeCell> GetCells() => _cells;
            /// <summary>
            /// The index is a position in the list, which matches each cell's Index because every
            /// InitCells assigns Index in list order.
            /// </summary>
            public TimeCell GetCell(int index) => _cells[index];

            /// <summary>
            /// Returns the row above the selection, wrapping from the first row to the last,
            /// without changing the selection. With nothing selected it returns the first row.
            /// Example for 24 hours: from 0 it returns 23.
            /// </summary>
            public int MoveUp()
            {
                var minIndex = _cells.Min(i => i.Index);
                var maxIndex = _cells.Max(i => i.Index);

                if (_selectedTimeCell == null)
                    return minIndex;

                var nextIndex = _selectedTimeCell.Index - 1;
                return nextIndex < minIndex ? maxIndex : nextIndex;
            }

            /// <summary>
            /// Returns the row below the selection, wrapping from the last row to the first.
            /// Example for minutes: from 59 it returns 0.
            /// </summary>
            public int MoveDown()
            {
                var maxIndex = _cells.Max(i => i.Index);
                var minIndex = _cells.Min(i => i.Index);

                if (_selectedTimeCell == null)
                    return minIndex;

                var nextIndex = _selectedTimeCell.Index + 1;
                return nextIndex > maxIndex ? minIndex : nextIndex;
            }

            public abstract void SetSelectedCell(DateTime value);
            public abstract IList<TimeCell> InitCells();
        }

        private class Hour12Mediator : TimeCellMediator
        {
            /// <summary>
            /// Maps a 24-hour time to a 12-hour cell: hours 13–23 subtract 12, hour 0 becomes 12,
            /// and hour 12 stays 12. Example: 15 becomes cell "03" and 0 becomes cell "12".
            /// </summary>
            public override void SetSelectedCell(DateTime value)
            {
                if (value.Hour > 12)
                {
                    var actualValue = value.Hour - 12;
                    GetCells().FirstOrDefault(i => i.Value == actualValue)?.Select();
                }
                else
                {
                    var actualValue = value.Hour;
                    if (actualValue == 0)
                        actualValue = 12;
                    GetCells().FirstOrDefault(i => i.Value == actualValue)?.Select();
                }
            }

            public override IList<TimeCell> InitCells()
            {
                // The list begins with 12 so that it reads 12, 01 … 11, as on a 12-hour clock.
                return new List<TimeCell>
                {
                    new Hour12Cell(this){Index=0,Value=12,DisplayValue="12"},
                    new Hour12Cell(this){Index=1,Value=1,DisplayValue="01"},
                    new Hour12Cell(this){Index=2,Value=2,DisplayValue="02"},
                    new Hour12Cell(this){Index=3,Value=3,DisplayValue="03"},
                    new Hour12Cell(this){Index=4,Value=4,DisplayValue="04"},
                    new Hour12Cell(this){Index=5,Value=5,DisplayValue="05"},
                    new Hour12Cell(this){Index=6,Value=6,DisplayValue="06"},
                    new Hour12Cell(this){Index=7,Value=7,DisplayValue="07"},
                    new Hour12Cell(this){Index=8,Value=8,DisplayValue="08"},
                    new Hour12Cell(this){Index=9,Value=9,DisplayValue="09"},
                    new Hour12Cell(this){Index=10,Value=10,DisplayValue="10"},
                    new Hour12Cell(this){Index=11,Value=11,DisplayValue="11"},
                };
            }

            public Hour12Mediator(DateTime value) : base(value)
            {
            }

            public Hour12Mediator()
            {
            }
        }

        private class DesignatorMediator : TimeCellMediator
        {
            /// <summary>
            /// Hours 12–23 select PM (Value 2) and hours 0–11 select AM (Value 1).
            /// </summary>
            public override void SetSelectedCell(DateTime value)
            {
                if (value.Hour >= 12)
                {
                    GetCells().FirstOrDefault(i => i.Value == 2)?.Select();
                }
                else
                {
                    GetCells().FirstOrDefault(i => i.Value == 1)?.Select();
                }
            }

            public override IList<TimeCell> InitCells()
            {
                return new List<TimeCell>
                {
                    new DesignatorCell(this){Value=1,Index=0,DisplayValue="AM"},
                    new DesignatorCell(this){Value=2,Index=1,DisplayValue="PM"}
                };
            }

            public DesignatorMediator(DateTime value) : base(value)
            {
            }

            public DesignatorMediator()
            {
            }
        }

        private class Hour24Mediator : TimeCellMediator
        {
            /// <summary>
            /// Selects the cell whose Value equals the hour, 0–23.
            /// </summary>
            public override void SetSelectedCell(DateTime value)
            {
                var actualValue = value.Hour;
                GetCells().FirstOrDefault(i => i.Value == actualValue)?.Select();
            }

            public override IList<TimeCell> InitCells()
            {
                return GenerateCells().ToList();
            }

            private IEnumerable<TimeCell> GenerateCells()
            {
                // Produces 24 cells whose Index and Value both equal the hour, shown with two
                // digits.
                for (var i = 0; i <= 23; i++)
                {
                    yield return new Hour24Cell(this) { Index = i, Value = i, DisplayValue = i.ToString("00") };
                }
            }

            public Hour24Mediator(DateTime value) : base(value)
            {
            }

            public Hour24Mediator()
            {
            }
        }

        private class MinuteMediator : TimeCellMediator
        {
            /// <summary>
            /// Selects the cell whose Value equals the minute, 0–59.
            /// </summary>
            public override void SetSelectedCell(DateTime value)
            {
                var actualValue = value.Minute;
                GetCells().FirstOrDefault(i => i.Value == actualValue)?.Select();
            }

            public override IList<TimeCell> InitCells()
            {
                return GenerateCells().ToList();
            }

            private IEnumerable<TimeCell> GenerateCells()
            {
                // Produces 60 cells whose Index and Value both equal the minute, shown with two
                // digits.
                for (var i = 0; i <= 59; i++)
                {
                    yield return new MinuteCell(this) { Index = i, Value = i, DisplayValue = i.ToString("00") };
                }
            }

            public MinuteMediator(DateTime value) : base(value)
            {
            }

            public MinuteMediator()
            {
            }
        }
        #endregion Classes area
    }

}
