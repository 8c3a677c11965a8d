/*
 * Links a multi-month calendar to the items control that shows its months. When its template is
 * applied, C1CalendarPresenter finds the enclosing C1MultiMonthCalendar, registers itself as that
 * calendar's _presenter, and takes CalendarItems as its ItemsSource. It also binds its item
 * container style and items panel to the calendar's MonthSlotStyle and MonthsPanel, then has the
 * calendar rebuild its slots. Each C1Calendar item is wrapped in a MonthSlotPresenter, which can
 * locate the panel that hosts it. Loaded and SizeChanged call back into the calendar, and
 * _prevCalendar ensures that attaching to a new calendar first undoes the link to the old one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Collections.Generic;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Represents C1Calendar items presenter
    /// </summary>
    public class C1CalendarPresenter : ItemsControl
    {
        /// <summary>
        /// The key is private, so MultiMonthCalendar is read-only from outside and is set only in
        /// OnApplyTemplate.
        /// </summary>
        private static readonly DependencyPropertyKey MultiMonthCalendarPropertyKey =
            DependencyProperty.RegisterReadOnly("MultiMonthCalendar", typeof(C1MultiMonthCalendar), typeof(C1CalendarPresenter), new PropertyMetadata(null));

        /// <summary>
        /// <see cref="DependencyProperty"/> for MultiMonthCalendar property.
        /// </summary>
        public static readonly DependencyProperty CalendarProperty = MultiMonthCalendarPropertyKey.DependencyProperty;

        /// <summary>
        /// Holds the calendar last passed to AttachToCalendar, so the next attach can clear that
        /// calendar's _presenter, ItemsSource and bindings before linking another.
        /// </summary>
        private C1MultiMonthCalendar _prevCalendar;

        static C1CalendarPresenter()
        {
            // The presenter is not focusable and draws no focus visual.
            FocusableProperty.OverrideMetadata(typeof(C1CalendarPresenter), new FrameworkPropertyMetadata(false));
            FocusVisualStyleProperty.OverrideMetadata(typeof(C1CalendarPresenter), new FrameworkPropertyMetadata(null));
        }

        /// <summary>
        /// Instantiates the new instance of <see cref="C1CalendarPresenter"/>.
        /// </summary>
        public C1CalendarPresenter()
        {
            SizeChanged += (s, e) =>
            {
                // Size changes that arrive before Loaded, or before the calendar reports itself
                // initialized, are ignored rather than triggering Update.
                if (IsLoaded && MultiMonthCalendar != null && MultiMonthCalendar.IsInitializedInternal)
                    MultiMonthCalendar.Update();
            };
            Loaded += C1CalendarPresenter_Loaded;
        }

        void C1CalendarPresenter_Loaded(object sender, RoutedEventArgs e)
        {
            // If the calendar has no presenter registered, it is attached again, which resets
            // ItemsSource and bindings and rebuilds slots; otherwise only Update runs.
            if (MultiMonthCalendar != null && MultiMonthCalendar._presenter == null)
                AttachToCalendar(MultiMonthCalendar);
            else if (MultiMonthCalendar != null)
                MultiMonthCalendar.Update();
        }

        /// <summary>
        /// Gets <see cref="C1MultiMonthCalendar"/> instance
        /// </summary>
        public C1MultiMonthCalendar MultiMonthCalendar
        {
            get { return (C1MultiMonthCalendar)GetValue(CalendarProperty); }
        }

        /// <summary>
        /// Returns a new instance of <see cref="MonthSlotPresenter"/> used as the container
        /// of the <see cref="ItemsControl"/> items.
        /// </summary>
        /// <returns>Returns <see cref="MonthSlotPresenter"/> instance.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MonthSlotPresenter();
        }

        /// <summary>
        /// Indicates whether the specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>
        /// True if the item is (or is eligible to be) its own container; otherwise, false.
        /// </returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // A MonthSlotPresenter item is used as its own container; any other item gets a new
            // MonthSlotPresenter.
            return item is MonthSlotPresenter;
        }

        /// <summary>
        /// Undoes the effects of the <see cref="ItemsControl.PrepareContainerForItemOverride"/> method.
        /// </summary>
        /// <param name="element">The container element.</param>
        /// <param name="item">The item.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // C1Calendar items are disposed when their container is cleared; other item types are
            // skipped.
            var calendar = item as C1Calendar;
            if (calendar != null)
                calendar.Dispose();
            base.ClearContainerForItemOverride(element, item);
        }

        /// <summary>
        /// Called when the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Walks up the visual tree; the result is null when there is no such ancestor, and
            // AttachToCalendar then only detaches the previous calendar.
            SetValue(MultiMonthCalendarPropertyKey, BELVIVAN.Core.VTreeHelper.GetParentOfType(this, typeof(C1MultiMonthCalendar)) as C1MultiMonthCalendar);
            AttachToCalendar(MultiMonthCalendar);
        }
        
        private void AttachToCalendar(C1MultiMonthCalendar multiMonthCalendar)
        {
            // This must run before _prevCalendar is overwritten, or the old calendar would keep
            // pointing at this presenter.
            DetachFromCalendar(_prevCalendar);
            _prevCalendar = multiMonthCalendar;
            if (multiMonthCalendar != null)
            {
                multiMonthCalendar._presenter = this;
                ItemsSource = multiMonthCalendar.CalendarItems;
                BindingUtils.SetupPropagationBinding(multiMonthCalendar, C1MultiMonthCalendar.MonthSlotStyleProperty, "MonthSlotStyle", this, ItemContainerStyleProperty, false);
                BindingUtils.SetupPropagationBinding(multiMonthCalendar, C1MultiMonthCalendar.MonthsPanelProperty, "MonthsPanel", this, ItemsPanelProperty, true);

                // Runs last, after ItemsSource and both bindings are in place.
                multiMonthCalendar.RebuildSlots();
            }
        }

        private void DetachFromCalendar(C1MultiMonthCalendar multiMonthCalendar)
        {
            if (multiMonthCalendar != null)
            {
                multiMonthCalendar._presenter = null;
                ItemsSource = null;
                BindingOperations.ClearBinding(this, ItemContainerStyleProperty);
                BindingOperations.ClearBinding(this, ItemsPanelProperty);
            }
        }
    }

    /// <summary>
    /// Represents presenter for the calendar item returned by <see cref="C1MultiMonthCalendar"/>.
    /// </summary>
    public class MonthSlotPresenter : ContentControl
    {
        /// <summary>
        /// Fallback panel types, used when the months panel template produces no panel.
        /// </summary>
        static List<Type> _parentPanelTypes;

        static MonthSlotPresenter()
        {
            _parentPanelTypes = new List<Type>();
            _parentPanelTypes.Add(typeof(UniformGrid));
            _parentPanelTypes.Add(typeof(Grid));
            _parentPanelTypes.Add(typeof(StackPanel));
            _parentPanelTypes.Add(typeof(VirtualizingStackPanel));
            FocusableProperty.OverrideMetadata(typeof(MonthSlotPresenter), new FrameworkPropertyMetadata(false));
            FocusVisualStyleProperty.OverrideMetadata(typeof(MonthSlotPresenter), new FrameworkPropertyMetadata(null));
        }

        public MonthSlotPresenter()
        {
        }

        public C1Calendar CalendarItem
        {
            get { return Content as C1Calendar; }
        }
        /// <summary>
        /// Returns null without a C1Calendar item or an owning calendar; otherwise it tries the
        /// default UniformGrid, then the custom panel's type, then the fallback list.
        /// </summary>
        internal Panel GetParentPanel()
        {
            if (CalendarItem == null)
                return null;
            var calendar = CalendarItem.MultiMonthCalendar;
            if (calendar == null)
                return null;
            if (calendar.IsDefaultPanel)
                return BELVIVAN.Core.VTreeHelper.GetParentOfType(this, typeof(UniformGrid), calendar) as UniformGrid;
            // Loads the template into a new panel only to read its type, then searches the
            // ancestors for a panel of that type.
            var panel = calendar.MonthsPanel.LoadContent();
            if (panel != null)
                return BELVIVAN.Core.VTreeHelper.GetParentOfType(this, panel.GetType()) as Panel;
            // Returns the first ancestor whose type is in _parentPanelTypes, passing the calendar
            // as the UniformGrid search does.
            return BELVIVAN.Core.VTreeHelper.GetFirstParent(this, _parentPanelTypes, calendar) as Panel;
        }
    }
}
