using System;
using System.Collections.Generic;
using C1.CodeGeneration;
using C1.WinUI;
using C1.WinUI.Core;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Linq;

namespace C1.WinUI.Calendar
{
    #region EventArgs
    /// <summary>
    /// Represents the event args of <see cref="C1Calendar.CalendarDayOfWeekSlotLoading"/> event.
    /// </summary>
    public class CalendarDayOfWeekSlotLoadingEventArgs : EventArgs
    {
        /// <summary>
        /// The factory runs only when the slot is first read and has not been replaced, so default
        /// content is not built if a handler assigns its own element first.
        /// </summary>
        private Lazy<FrameworkElement> _lazyDayOfWeekSlot;
        private FrameworkElement _dayOfWeekSlot;

        internal CalendarDayOfWeekSlotLoadingEventArgs(DayOfWeek dayOfWeek, bool isWeekend, Func<FrameworkElement> getDayOfWeekSlot)
        {
            DayOfWeek = dayOfWeek;
            IsWeekend = isWeekend;
            _lazyDayOfWeekSlot = new Lazy<FrameworkElement>(getDayOfWeekSlot);
        }

        /// <summary>
        /// Gets the relevant days of week.
        /// </summary>
        public DayOfWeek DayOfWeek { get; private set; }

        /// <summary>
        /// Gets a boolean value that determines whether associated slot is weekend slot.
        /// </summary>
        public bool IsWeekend { get; private set; }

        /// <summary>
        /// Gets or sets the container.
        /// </summary>
        public FrameworkElement DayOfWeekSlot
        {
            // A slot set by a handler takes priority. Reading the property before any set creates
            // the default slot once and caches it in the Lazy. Setting null makes the getter fall
            // back to that default.
            get { return _dayOfWeekSlot ?? _lazyDayOfWeekSlot.Value; }
            set { _dayOfWeekSlot = value; }
        }
    }

    /// <summary>
    /// Represents the event args of <see cref="C1Calendar.CalendarDaySlotLoading"/> event.
    /// </summary>
    public class CalendarDaySlotLoadingEventArgs : EventArgs
    {
        private Lazy<FrameworkElement> _lazyDaySlot;
        private FrameworkElement _daySlot;

        internal CalendarDaySlotLoadingEventArgs(DateTime date, bool isAdjacentDay, Func<FrameworkElement> getDaySlot)
        {
            Date = date;
            IsAdjacentDay = isAdjacentDay;
            _lazyDaySlot = new Lazy<FrameworkElement>(getDaySlot);
        }

        /// <summary>
        /// Gets the relevant date.
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Gets a boolean value that determines whether view of <see cref="Date"/> depends on <see cref="C1Calendar.ViewMode"/> and <see cref="C1Calendar.DateInView"/> or not.
        /// </summary>
        public bool IsAdjacentDay { get; private set; }

        /// <summary>
        /// Gets or sets the container.
        /// </summary>
        public FrameworkElement DaySlot
        {
            // A handler-assigned slot wins. Otherwise the default slot is created on the first
            // read and reused on every later read.
            get { return _daySlot ?? _lazyDaySlot.Value; }
            set { _daySlot = value; }
        }
    }

    /// <summary>
    /// Represents the event args of <see cref="C1Calendar.CalendarHeaderLoading"/> event.
    /// </summary>
    public class CalendarHeaderLoadingEventArgs : EventArgs
    {
        private Lazy<FrameworkElement> _lazyHeaderSlot;
        private FrameworkElement _headerSlot;

        internal CalendarHeaderLoadingEventArgs(DateTime date, CalendarViewMode viewMode, Func<FrameworkElement> getHeaderSlot)
        {
            Date = date;
            ViewMode = viewMode;
            _lazyHeaderSlot = new Lazy<FrameworkElement>(getHeaderSlot);
        }

        /// <summary>
        /// Gets the relevant date.
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Gets the relevant view mode.
        /// </summary>
        public CalendarViewMode ViewMode { get; private set; }

        /// <summary>
        /// Gets or sets the container.
        /// </summary>
        public FrameworkElement HeaderSlot
        {
            // A handler-assigned header wins. Otherwise the factory runs once, on the first read.
            get { return _headerSlot ?? _lazyHeaderSlot.Value; }
            set { _headerSlot = value; }
        }
    }

    /// <summary>
    /// Represents the event args of <see cref="C1Calendar.CalendarMonthSlotLoading"/> event.
    /// </summary>
    public class CalendarMonthSlotLoadingEventArgs : EventArgs
    {
        private Lazy<FrameworkElement> _lazyMonthSlot;
        private FrameworkElement _monthSlot;

        internal CalendarMonthSlotLoadingEventArgs(int year, int month, Func<FrameworkElement> getMonthSlot)
        {
            Year = year;
            Month = month;
            _lazyMonthSlot = new Lazy<FrameworkElement>(getMonthSlot);
        }
 
        /// <summary>
        /// Gets the relevant year.
        /// </summary>
        public int Year { get; private set; }

        /// <summary>
        /// Gets the relevant month.
        /// </summary>
        public int Month { get; private set; }

        /// <summary>
        /// Gets or sets the container.
        /// </summary>
        public FrameworkElement MonthSlot
        {
            // A handler-assigned month slot wins. Otherwise the lazily created default is
            // returned, and the factory runs at most once.
            get { return _monthSlot ?? _lazyMonthSlot.Value; }
            set { _monthSlot = value; }
        }       
    }

    /// <summary>
    /// Represents the event args of <see cref="C1Calendar.SelectionChanged"/> event.
    /// </summary>
    public class CalendarSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CalendarSelectionChangedEventArgs class.
        /// </summary>
        /// <param name="selectedDates">The relevant selected dates.</param>
        public CalendarSelectionChangedEventArgs(IEnumerable<DateTime> selectedDates)
        {
            // The sequence is stored as given and is not copied. A deferred query is enumerated
            // again on each read.
            SelectedDates = selectedDates;
        }

        /// <summary>
        /// Gets the collection of selected dates.
        /// </summary>
        public IEnumerable<DateTime> SelectedDates { get; private set; }
    }

    /// <summary>
    /// Represents the event args of <see cref="C1Calendar.SelectionChanging"/> event.
    /// </summary>
    public class CalendarSelectionChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CalendarSelectionChangingEventArgs class.
        /// </summary>
        /// <param name="selectedDates">The relevant selected dates.</param>
        public CalendarSelectionChangingEventArgs(List<DateTime> selectedDates)
        {
            // The caller receives this same list instance, so handlers that change it change the
            // list the event raiser holds.
            SelectedDates = selectedDates;
        }

        /// <summary>
        /// Gets the collection of selected dates.
        /// </summary>
        public List<DateTime> SelectedDates { get; private set; }
    }

    /// <summary>
    /// Represents the event args of <see cref="C1Calendar.CalendarYearSlotLoading"/> event.
    /// </summary>
    public class CalendarYearSlotLoadingEventArgs : EventArgs
    {
        private Lazy<FrameworkElement> _lazyYearSlot;
        private FrameworkElement _yearSlot;

        internal CalendarYearSlotLoadingEventArgs(int year, bool isAdjacentYear, Func<FrameworkElement> getYearSlot)
        {
            Year = year;
            IsAdjacentYear = isAdjacentYear;
            _lazyYearSlot = new Lazy<FrameworkElement>(getYearSlot);
        }

        /// <summary>
        /// Gets the relevant year.
        /// </summary>
        public int Year { get; private set; }

        /// <summary>
        /// Gets a boolean value that determines whether view of <see cref="Year"/> depends on <see cref="C1Calendar.ViewMode"/> and <see cref="C1Calendar.DateInView"/> or not.
        /// </summary>
        public bool IsAdjacentYear { get; private set; }

        /// <summary>
        /// Gets or sets the container.
        /// </summary>
        public FrameworkElement YearSlot
        {
            // A handler-assigned year slot wins. Otherwise the default is created on the first
            // read and cached.
            get { return _yearSlot ?? _lazyYearSlot.Value; }
            set { _yearSlot = value; }
        }
    }
    #endregion EventArgs

    #region Days of week slot presenter
    /// <summary>
    /// Represents the calendar component that arranges days of week slots of a <see cref="C1Calendar"/> control.
    /// </summary>
    public class CalendarDaysOfWeekPanel : CalendarSlotsPanel<C1Calendar.CalendarDayOfWeekSlotInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarDaysOfWeekPanel"/> class.
        /// </summary>
        public CalendarDaysOfWeekPanel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // One row of seven columns, one cell per day of the week.
            Columns = 7;
            Rows = 1;
        }

        /// <summary>
        /// Updates the days of week slots.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{T}"/> that contains the days of week slots.</returns>
        protected override IEnumerable<C1Calendar.CalendarDayOfWeekSlotInfo> GetSlots()
        {
            return Calendar.GetDayOfWeekSlots();
        }

        /// <summary>
        /// Creates content for the day of week slot.
        /// </summary>
        /// <param name="slot">The relevant days of week slot.</param>
        /// <returns>The created content.</returns>
        protected override FrameworkElement CreateContent(C1Calendar.CalendarDayOfWeekSlotInfo slot)
        {
            // Only Saturday and Sunday count as weekend here, whatever the culture.
            return Calendar.GetDayOfWeekSlot(slot.DayOfWeek, slot.DayOfWeek == DayOfWeek.Saturday || slot.DayOfWeek == DayOfWeek.Sunday);
        }

        /// <summary>
        /// Prepares the slot container.
        /// </summary>
        /// <param name="container">The slot container.</param>
        /// <param name="slot">The relevant slot.</param>
        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarDayOfWeekSlotInfo slot)
        {
            container.Style = Calendar.ActualDayOfWeekStyle;
        }
    }
    #endregion Day of week slot presenter

    #region Days presenter
    /// <summary>
    /// Represents the calendar component that arranges day slots of a <see cref="C1Calendar"/> control.
    /// </summary>
    public class CalendarDaysPanel : CalendarSlotsPanel<C1Calendar.CalendarDaySlotInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarDaysPanel"/> class.
        /// </summary>
        public CalendarDaysPanel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Six rows of seven columns fit any month plus the adjacent days that fill the first
            // and last weeks.
            Columns = 7;
            Rows = 6;
        }

        /// <summary>
        /// Updates the days slots.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{T}"/> that contains the days slots.</returns>
        protected override IEnumerable<C1Calendar.CalendarDaySlotInfo> GetSlots()
        {
            return Calendar.GetDaysSlots(false);
        }

        /// <summary>
        /// Creates content for the day slot.
        /// </summary>
        /// <param name="slot">The relevant day slot.</param>
        /// <returns>The created content.</returns>
        protected override FrameworkElement CreateContent(C1Calendar.CalendarDaySlotInfo slot)
        {
            return Calendar.GetDaySlot(slot.Date, slot.IsAdjacent);
        }

        /// <summary>
        /// Prepares the slot container.
        /// </summary>
        /// <param name="container">The slot container.</param>
        /// <param name="slot">The relevant slot.</param>
        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarDaySlotInfo slot)
        {
            // The container is disabled as well as styled, so a disabled day does not receive
            // input.
            container.IsEnabled = slot.IsEnabled;

            Style style;
            // The order sets the precedence. Adjacent beats disabled, disabled beats today, and
            // today beats the plain day style.
            if (slot.IsAdjacent)
            {
                style = Calendar.ActualAdjacentStyle;
            }
            else if (!slot.IsEnabled)
            {
                style = Calendar.ActualDisabledStyle;
            }
            else if (slot.IsToday)
            {
                style = Calendar.ActualTodayStyle;
            }
            else
            {
                style = Calendar.ActualDayStyle;
            }

            // The selection style is layered over the base style, and only on enabled days, so a
            // selected but disabled day keeps the disabled look.
            if (slot.IsSelected && slot.IsEnabled)
            {
                style = Calendar.ActualSelectionStyle.Cascade(style);
            }

            container.Style = style;
        }
    }
    #endregion Days presenter

    #region Headers presenter
    /// <summary>
    /// Represents the calendar component that arranges header slots of a <see cref="C1Calendar"/> control.
    /// </summary>
    public class CalendarHeadersPanel : CalendarSlotsPanel<C1Calendar.CalendarHeaderSlotInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarHeadersPanel"/> class.
        /// </summary>
        public CalendarHeadersPanel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // A single cell. Only slots with Row and Column outside 0 land beside it, which
            // Overflow then reports.
            Rows = 1;
            Columns = 1;
        }

        /// <summary>
        /// Updates the header slots.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{T}"/> that contains the header slots.</returns>
        protected override IEnumerable<C1Calendar.CalendarHeaderSlotInfo> GetSlots()
        {
            return Calendar.GetHeaders();
        }

        /// <summary>
        /// Creates slot container.
        /// </summary>
        /// <returns>The created slot container.</returns>
        protected override CalendarSlotPresenter CreateContainer()
        {
            var container = base.CreateContainer();
            // Headers get a 4-pixel inner padding that the other panels do not add.
            container.Padding = new Thickness(4);
            return container;
        }

        /// <summary>
        /// Prepares the slot container.
        /// </summary>
        /// <param name="container">The slot container.</param>
        /// <param name="slot">The relevant slot.</param>
        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarHeaderSlotInfo slot)
        {
            container.Style = Calendar.ActualHeaderStyle;
        }

        /// <summary>
        /// Creates content for the header slot.
        /// </summary>
        /// <param name="slot">The relevant header slot.</param>
        /// <returns>The created content.</returns>
        protected override FrameworkElement CreateContent(C1Calendar.CalendarHeaderSlotInfo slot)
        {
            // The calendar's current ViewMode is read when content is created, not when the slot
            // is made.
            return Calendar.GetHeaderSlot(slot.Date, Calendar.ViewMode);
        }
    }
    #endregion Headers presenter

    #region Months presenter
    /// <summary>
    /// Represents the calendar component that arranges month slots of a <see cref="C1Calendar"/> control.
    /// </summary>
    public class CalendarMonthsPanel : CalendarSlotsPanel<C1Calendar.CalendarMonthSlotInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarMonthsPanel"/> class.
        /// </summary>
        public CalendarMonthsPanel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Three rows of four columns hold the twelve months.
            Rows = 3;
            Columns = 4;
        }

        /// <summary>
        /// Updates the month slots.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{T}"/> that contains the month slots.</returns>
        protected override IEnumerable<C1Calendar.CalendarMonthSlotInfo> GetSlots()
        {
            return Calendar.GetMonthsSlots();
        }

        /// <summary>
        /// Creates content for the month slot.
        /// </summary>
        /// <param name="slot">The relevant month slot.</param>
        /// <returns>The created content.</returns>
        protected override FrameworkElement CreateContent(C1Calendar.CalendarMonthSlotInfo slot)
        {
            return Calendar.GetMonthSlot(slot.Year, slot.Month);
        }

        /// <summary>
        /// Prepares the slot container.
        /// </summary>
        /// <param name="container">The slot container.</param>
        /// <param name="slot">The relevant slot.</param>
        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarMonthSlotInfo slot)
        {
            // Disabled months are also made non-interactive, not just restyled.
            container.IsEnabled = slot.IsEnabled;

            Style style;
            if (!slot.IsEnabled)
            {
                style = Calendar.ActualDisabledMonthStyle;
            }
            else
            {
                style = Calendar.ActualMonthStyle;
            }

            // A highlighted month gets the selection style even when disabled, unlike day slots,
            // which need IsEnabled too.
            if (slot.IsHighlighted)
            {
                style = Calendar.ActualSelectionStyle.Cascade(style);
            }

            container.Style = style;
        }
    }
    #endregion Months presenter

    #region Slots container
    /// <summary>
    /// Represents the calendar component that presents all calendar elements.
    /// </summary>
    [C1ControlAttribute(CheckLicense = false)]
    public class CalendarSlotPresenter : C1Border, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// A null value marks a container that is parked for reuse. Layout skips these containers
        /// when it arranges.
        /// </summary>
        internal C1Calendar.CalendarSlotInfo Slot { get; set; }

        #region Theming any templates

        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarSlotPresenter"/> class.
        /// </summary>
        public CalendarSlotPresenter()
        {
            Theme = ThemeEx.ForContext(this);
            DefaultStyleKey = typeof(CalendarSlotPresenter);

            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="FrameworkElement.ApplyTemplate"/>. 
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IsUIInitialized = true;
        }
        #endregion Theming and any templates
        #region IComponent implementation

        /// <summary>
        /// Gets a value that indicates whether this object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of this component.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Occures when the component is disposed by a call to the Dispose() method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only the flag is cleared, and IsDisposed is never set here, so Dispose may run more
            // than once and raises Disposed each time.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            if (Disposed != null)
                Disposed(this, new EventArgs());
        }
        #endregion IComponent implementation
        private void InitializeModel()
        {
        }
    }

    /// <summary>
    /// Represents the calendar components that arranges specified slots of a <see cref="C1Calendar"/> control.
    /// </summary>
    /// <typeparam name="S">The typed slot info.</typeparam>
    [C1ControlAttribute(CheckLicense = false, SetDefaultStyleKey = false)]
    public abstract class CalendarSlotsPanel<S> : Panel, IDependencyObject where S : C1Calendar.CalendarSlotInfo
    {
        /// <summary>
        /// This is always true in the shown code, so the ClearChildren branch in Refresh does not
        /// run.
        /// </summary>
        private bool Recycle = true;

        [C1DependencyPropertyAttribute]
        private int _rows = 1;

        [C1DependencyPropertyAttribute]
        private int _columns = 1;

        /// <summary>
        /// When implemented in a derived class, updates the current slots.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{S}"/> that contains the new slots.</returns>
        protected abstract IEnumerable<S> GetSlots();

        private List<CalendarSlotPresenter> RecycleQueue { get; set; }

        /// <summary>
        /// Gets or sets the associated <see cref="C1Calendar"/>.
        /// </summary>
        public C1Calendar Calendar { get; internal set; }

        /// <summary>
        /// Gets the offset size if slot of this panel has negative indices in any direction.
        /// </summary>
        public Thickness Overflow { get; private set; }

        /// <summary>
        /// Gets a value that determines overflow size on the start.
        /// </summary>
        public double StartOverflow
        {
            // Calendar must be set before this is read, or it throws. Horizontal layouts report
            // the left overflow, and vertical layouts report the top.
            get
            {
                if (Calendar.Orientation == Orientation.Horizontal)
                {
                    return Overflow.Left;
                }
                else
                {
                    return Overflow.Top;
                }
            }
        }

        /// <summary>
        /// Gets a value that determines overflow size on the end.
        /// </summary>
        public double EndOverflow
        {
            // Horizontal layouts report the right overflow, and vertical layouts report the
            // bottom.
            get
            {
                if (Calendar.Orientation == Orientation.Horizontal)
                {
                    return Overflow.Right;
                }
                else
                {
                    return Overflow.Bottom;
                }
            }
        }

        /// <summary>
        /// Creates a slot container.
        /// </summary>
        /// <returns>The created slot container.</returns>
        protected virtual CalendarSlotPresenter CreateContainer()
        {
            return new CalendarSlotPresenter();
        }

        /// <summary>
        /// Creates content for the slot.
        /// </summary>
        /// <param name="slot">The relevant slot.</param>
        /// <returns>The created content.</returns>
        protected virtual FrameworkElement CreateContent(S slot)
        {
            return null;
        }

        /// <summary>
        /// Prepares the slot container.
        /// </summary>
        /// <param name="container">The slot container.</param>
        /// <param name="slot">The relevant slot.</param>
        protected virtual void PrepareContainer(CalendarSlotPresenter container, S slot)
        {
        }

        /// <summary>
        /// Updates slot containers.
        /// </summary>
        /// <param name="keepSlotContent">Determines whether to change slot containers content or not.</param>
        public void Refresh(bool keepSlotContent = false)
        {
            // Every current child becomes a candidate for reuse. A child is removed from the queue
            // once it is matched to a slot or handed to a new slot.
            if (Recycle)
            {
                foreach (var child in Children.Cast<CalendarSlotPresenter>())
                {
                    if (!RecycleQueue.Contains(child))
                    {
                        RecycleQueue.Add(child);
                    }
                }
            }
            else
            {
                this.ClearChildren();
            }

            var queue = new Queue<S>();
            // First pass: a slot equal to a container's previous slot reuses that container, so
            // its content can be kept when keepSlotContent is true.
            foreach (var slot in GetSlots())
            {
                if (Recycle)
                {
                    var container = RecycleQueue.FirstOrDefault(c => c.Slot != null && c.Slot.Equals(slot));
                    if (container != null)
                    {
                        RecycleQueue.Remove(container);
                        container.Slot = slot;
                        // Restores visibility, because the container may have been hidden on an
                        // earlier refresh.
                        container.SetAlpha(1);
                        if (!keepSlotContent)
                        {
                            container.Content = CreateContent(slot);
                        }
                        PrepareContainer(container, slot);
                        continue;
                    }
                }

                // Slots with no matching container wait until every exact match has claimed its
                // container.
                queue.Enqueue(slot);
            }

            // Second pass: unmatched slots take leftover containers in queue order. New containers
            // are created only when none remain. This content is always rebuilt, because the old
            // content belongs to another slot.
            while (queue.Count != 0)
            {
                var slot = queue.Dequeue();

                CalendarSlotPresenter container;
                if (Recycle && RecycleQueue.Count > 0)
                {
                    container = RecycleQueue[0];
                    RecycleQueue.RemoveAt(0);
                    container.SetAlpha(1);
                }
                else
                {
                    container = CreateContainer();
                    this.AddChild(container);
                }

                container.Slot = slot;
                container.Content = CreateContent(slot);
                PrepareContainer(container, slot);
            }


            // Containers left over stay as children but are hidden and detached from any slot.
            // Layout then skips them, and a later Refresh can reuse them without adding children.
            if (Recycle)
            {
                // Arrangement depends on each container's Slot, which may have changed even when
                // the set of children did not.
                InvalidateArrange();

                foreach (var container in RecycleQueue)
                {
                    container.SetAlpha(0);
                    container.Slot = null;
                }
            }
        }

        /// <summary>
        /// Overrides parent's method to measure the panel.
        /// </summary>
        /// <param name="availableSize">Specifies available size.</param>
        /// <returns>Returns desired panel size.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            return GetIntrinsicContentSize(availableSize);
        }

        /// <summary>
        /// Overrides parent's method to arrange render content.
        /// </summary>
        /// <param name="finalSize">Arrangement area.</param>
        /// <returns>Actual render content size.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            finalSize = Layout(finalSize);
            return finalSize;
        }

        private Size GetIntrinsicContentSize(Size availableSize)
        {
            // With infinite space each cell may take its full desired size. Otherwise the cell is
            // capped at its share. For example, width 280 with 7 columns caps each cell at 40.
            double defaultWidth = double.IsInfinity(availableSize.Width) ? double.PositiveInfinity : availableSize.Width / Columns;
            double defaultHeight = double.IsInfinity(availableSize.Height) ? double.PositiveInfinity : availableSize.Height / Rows;

            double WantedWidth = 0;
            double WantedHeight = 0;
            foreach (var element in Children.Cast<CalendarSlotPresenter>())
            {
                // Hidden recycled containers are measured too, so they can still affect the
                // desired size.
                var elementSize = element.GetMeasureSize(new Size(defaultWidth, defaultHeight));

                WantedWidth = Math.Max(WantedWidth, elementSize.Width);
                WantedHeight = Math.Max(WantedHeight, elementSize.Height);
            }

            // Every cell gets the largest child's size, up to the cap. If the largest child wants
            // 30 of a 40 cap over 7 columns, the desired width is 210.
            return new Size(
                      Math.Min(defaultWidth, WantedWidth) * Columns,
                      Math.Min(defaultHeight, WantedHeight) * Rows);
        }

        private Size Layout(Size finalSize)
        {
            // With rounding on, fractional pixels are dropped before the space is split, so cell
            // edges land on whole pixels.
            var adjustedWidth = UseLayoutRounding ? Math.Floor(finalSize.Width) : finalSize.Width;
            var adjustedHeight = UseLayoutRounding ? Math.Floor(finalSize.Height) : finalSize.Height;

            // The bounds start at 0 and not at the first slot, so the overflow measures only the
            // distance outside the 0..count-1 range.
            int minRowIndex = 0;
            int maxRowIndex = 0;
            int minColumnIndex = 0;
            int maxColumnIndex = 0;
            foreach (var child in Children.Cast<CalendarSlotPresenter>())
            {
                var slotInfo = child.Slot;
                // Recycled containers with no slot are not arranged and do not count toward
                // overflow.
                if (slotInfo != null)
                {
                    var yIndex = slotInfo.Row;
                    var xIndex = slotInfo.Column;

                    minRowIndex = Math.Min(minRowIndex, yIndex);
                    maxRowIndex = Math.Max(maxRowIndex, yIndex);
                    minColumnIndex = Math.Min(minColumnIndex, xIndex);
                    maxColumnIndex = Math.Max(maxColumnIndex, xIndex);

                    var rect = new Rect(
                        GetItemOffset(adjustedWidth, Columns, xIndex),
                        GetItemOffset(adjustedHeight, Rows, yIndex),
                        GetItemSize(adjustedWidth, Columns, xIndex),
                        GetItemSize(adjustedHeight, Rows, yIndex));

                    (child as UIElement).Arrange(rect);
                }
            }

            // A slot at a negative index lies before the panel's origin. Unrounded, width 100 with
            // 7 columns and min index -1 gives about 14.29 on the left.
            var leftOffset = Math.Max(0, -GetItemOffset(adjustedWidth, Columns, minColumnIndex));
            // Index max+1 gives the far edge of the last slot. Any distance past the panel width
            // is the overflow on the end side.
            var rightOffset = Math.Max(0, GetItemOffset(adjustedWidth, Columns, maxColumnIndex + 1) - adjustedWidth);

            var topOffset = Math.Max(0, -GetItemOffset(adjustedHeight, Rows, minRowIndex));
            var bottomOffset = Math.Max(0, GetItemOffset(adjustedHeight, Rows, maxRowIndex + 1) - adjustedHeight);

            // Arrange still returns finalSize. The overflow is exposed for the owner to read and
            // does not enlarge the panel.
            Overflow = ThicknessEx.Create(leftOffset, topOffset, rightOffset, bottomOffset);
            return finalSize;
        }

        private double GetItemSize(double totalLength, int itemsCount, int index)
        {
            if (UseLayoutRounding)
            {
                // Cells get the floored size and the last cell in each block takes the remainder.
                // For example, 100 over 7 gives six cells of 14 and a last cell of 16, which still
                // sums to 100.
                var itemSize = Math.Floor(totalLength / itemsCount);
                if ((int)MathEx.AbsMod(index, itemsCount) == itemsCount - 1)
                {
                    return totalLength - itemSize * (itemsCount - 1);
                }

                return itemSize;
            }

            return totalLength / itemsCount;
        }

        private double GetItemOffset(double totalLength, int itemsCount, int index)
        {
            if (UseLayoutRounding)
            {
                var itemSize = Math.Floor(totalLength / itemsCount);
                // Whole blocks of itemsCount shift by the full length. For example, with length
                // 100 and 7 items, index 8 is one block plus one cell, so 100 + 14 = 114. Floor
                // division moves negative indices into the previous block.
                return Math.Floor((double)index / itemsCount) * totalLength + (int)MathEx.AbsMod(index, itemsCount) * itemSize;
            }

            // Without rounding the offsets are plain multiples and may be fractional. For example,
            // 100/7 × 3 ≈ 42.86.
            return totalLength / itemsCount * index;
        }

        #region Theming any templates

        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the CalendarSlotsPanel class.
        /// </summary>
        public CalendarSlotsPanel()
        {
            Theme = ThemeEx.ForContext(this);

            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="FrameworkElement.ApplyTemplate"/>. 
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IsUIInitialized = true;
        }
        #endregion Theming and any templates
        #region IComponent implementation

        /// <summary>
        /// Gets a value that indicates whether this object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of this component.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Occures when the component is disposed by a call to the Dispose() method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            // Recycled and active containers are disposed and the Calendar link is dropped. The
            // panel must not be refreshed or laid out after this.
            FinalizeModel();
            if (Disposed != null)
                Disposed(this, new EventArgs());
        }
        #endregion IComponent implementation

        #region [Dependency properties]
        /// <summary>
        /// Specifies the number of rows in the presenter.
        /// </summary>
        public static readonly DependencyProperty RowsProperty = DependencyPropertyEx.Register<CalendarSlotsPanel<S>, int>("Rows", 1, null,
                (CalendarSlotsPanel<S> c, int o, int n) =>
                {
                });

        /// <summary>
        /// Gets or sets the number of rows in the presenter.
        /// </summary>
        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }
        /// <summary>
        /// Specifies the number of columns in the presenter.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyPropertyEx.Register<CalendarSlotsPanel<S>, int>("Columns", 1, null,
                (CalendarSlotsPanel<S> c, int o, int n) =>
                {
                });

        /// <summary>
        /// Gets or sets the number of columns in the presenter.
        /// </summary>
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }
        #endregion [Dependency properties]

        private void InitializeModel()
        {
            // This must exist before the first Refresh, which reads it without a null check.
            RecycleQueue = new List<CalendarSlotPresenter>();
        }

        private void FinalizeModel()
        {
            // Clearing Calendar first makes any later GetSlots or overflow read fail instead of
            // reaching the old calendar.
            Calendar = null;

            if (RecycleQueue != null)
            {
                foreach (var item in RecycleQueue)
                {
                    item.Dispose();
                }
                RecycleQueue.Clear();
                RecycleQueue = null;
            }
            foreach (var child in Children.Cast<CalendarSlotPresenter>())
            {
                child.Dispose();
            }
            this.ClearChildren();
        }
    }
    #endregion Presenter

    #region Years presenter
    /// <summary>
    /// Represents the calendar components that arranges year slots of a <see cref="C1Calendar"/> control.
    /// </summary>
    public class CalendarYearsPanel : CalendarSlotsPanel<C1Calendar.CalendarYearSlotInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarYearsPanel"/> class.
        /// </summary>
        public CalendarYearsPanel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Four columns by three rows gives twelve year cells, including the adjacent years
            // around the decade.
            Columns = 4;
            Rows = 3;
        }

        /// <summary>
        /// Updates the year slots.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{T}"/> that contains the year slots.</returns>
        protected override IEnumerable<C1Calendar.CalendarYearSlotInfo> GetSlots()
        {
            return Calendar.GetYearSlots();
        }

        /// <summary>
        /// Creates content for the year slot.
        /// </summary>
        /// <param name="slot">The relevant year slot.</param>
        /// <returns>The created content.</returns>
        protected override FrameworkElement CreateContent(C1Calendar.CalendarYearSlotInfo slot)
        {
            // A year outside the decade is passed as adjacent, which drives IsAdjacentYear in the
            // loading event.
            return Calendar.GetYearSlot(slot.Year, !slot.IsInDecade);
        }

        /// <summary>
        /// Prepares the slot container.
        /// </summary>
        /// <param name="container">The slot container.</param>
        /// <param name="slot">The relevant slot.</param>
        protected override void PrepareContainer(CalendarSlotPresenter container, C1Calendar.CalendarYearSlotInfo slot)
        {
            container.IsEnabled = slot.IsEnabled;

            Style style;
            // Adjacent-year styling takes precedence over the disabled style, matching the day
            // panel's order.
            if (!slot.IsInDecade)
            {
                style = Calendar.ActualAdjacentYearStyle;
            }
            else if (!slot.IsEnabled)
            {
                style = Calendar.ActualDisabledYearStyle;
            }
            else
            {
                style = Calendar.ActualYearStyle;
            }

            // A highlighted year gets the selection style whether or not it is enabled or in the
            // decade.
            if (slot.IsHighlighted)
            {
                style = Calendar.ActualSelectionStyle.Cascade(style);
            }

            container.Style = style;
        }
    }
    #endregion Years presenter
}
