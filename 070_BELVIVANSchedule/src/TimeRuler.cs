/*
 * Draws a current-time indicator over a ruler whose items are time intervals, and positions it in
 * proportion to how far the current time lies into the matching interval. The control binds to a
 * scheduler, either one that is set explicitly or one found among its ancestors on load or
 * template application. It listens to that scheduler's VisibleDates so that the indicator is shown
 * only while today is visible and is re-arranged on change. ArrangeOverride does the placement.
 * The indicator's own shape chooses the axis, and interval groups are flattened into
 * sub-intervals. Unloading removes the handler and clears Scheduler.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using BELVIVAN.Calendar;
using BELVIVAN.Core;
using BELVIVAN.Schedule;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Schedule
{
    [TemplatePart(Name = CurrentTimeName, Type = typeof(ContentControl))]
    public class TimeRuler : ItemsControl
    {
        public static readonly DependencyProperty SchedulerProperty = DependencyProperty.Register("Scheduler", typeof(C1Scheduler),
            typeof(TimeRuler), new PropertyMetadata(null, OnSchedulerChanged));

        public static readonly DependencyProperty CurrentTimeTemplateProperty = DependencyProperty.Register("CurrentTimeTemplate", typeof(DataTemplate),
            typeof(TimeRuler), new PropertyMetadata(null, new PropertyChangedCallback(OnCurrentTimeTemplateChanged)));
        
        /// <summary>
        /// The template part named CurrentTimeName; null until a template is applied, and every use
        /// except OnApplyTemplate checks it first.
        /// </summary>
        private ContentControl _currentTime;

        private const string CurrentTimeName = "CurrentTimeIndicator";
        #region ctors
        public TimeRuler()
        {
            // The ruler only displays and takes no focus or input, so clicks reach whatever lies
            // beneath it.
            Focusable = false;
            IsTabStop = false;
            IsHitTestVisible = false;
            DefaultStyleKey = typeof(TimeRuler);
            // Unloading removes the VisibleDates handler and clears Scheduler; Loaded then finds
            // it null and attaches again.
            Unloaded += (s, e) =>
                 {
                     DetachFromScheduler();
                 };
            Loaded += (s, e) =>
                 {
                     if (Scheduler == null)
                     {
                         AttachToScheduler();
                         Update();
                     }
                 };
        }
        #endregion ctors
        #region overrides
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _currentTime = GetTemplateChild(CurrentTimeName) as ContentControl;
            _currentTime.Focusable = false;
            _currentTime.IsHitTestVisible = false;
            _currentTime.IsTabStop = false;
            OnCurrentTimeTemplateChanged();
            // Attaching only when no Scheduler is set keeps an explicit Scheduler and never
            // subscribes twice when the template is reapplied.
            if (Scheduler == null)
                AttachToScheduler();
        }
        #endregion overrides
        #region public props
        public C1Scheduler Scheduler
        {
            get { return (C1Scheduler)GetValue(SchedulerProperty); }
            set { SetValue(SchedulerProperty, value); }
        }
        private static void OnSchedulerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeRuler)d).OnSchedulerChanged(e);
        }
        /// <summary>
        /// Subscribes to the new scheduler's VisibleDates and refreshes. A null value does nothing
        /// here, because DetachFromScheduler removes the handler before it clears the property.
        /// </summary>
        private void OnSchedulerChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                Scheduler.VisibleDates.CollectionChanged += new NotifyCollectionChangedEventHandler(VisibleDates_CollectionChanged);
                Update();
            }
        }

        public DataTemplate CurrentTimeTemplate
        {
            get { return (DataTemplate)GetValue(CurrentTimeTemplateProperty); }
            set { SetValue(CurrentTimeTemplateProperty, value); }
        }
        private static void OnCurrentTimeTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeRuler)d).OnCurrentTimeTemplateChanged();
        }
        private void OnCurrentTimeTemplateChanged()
        {
            if (_currentTime != null)
            {
                _currentTime.ContentTemplate = CurrentTimeTemplate;
            }
        }
        #endregion public props

        protected override Size ArrangeOverride(Size finalSize)
        {
            base.ArrangeOverride(finalSize);
            if (_currentTime != null && _currentTime.Visibility == Visibility.Visible)
            {
                var items = Items;
                int count = items.Count;
                if (count > 0)
                {
                    // An indicator wider than it is tall is a horizontal line, so the intervals
                    // run down the ruler and measure time of day rather than whole dates.
                    bool scrollByVertical = _currentTime.DesiredSize.Height < _currentTime.DesiredSize.Width;

                    DateTime time = DateTime.Now;
                    if(scrollByVertical)
                    {
                        // In that vertical case the current time of day is moved onto the first
                        // visible date, so intervals belonging to that date can match even when it
                        // is not today.
                        DateTime firstDate = GetVisibleDates()[0];
                        time = firstDate.Date.Add(time.TimeOfDay);
                    }

                    VisualInterval found = null;
                    int index = -1;
                    for (int i = 0; i < count; i++)
                    {
                        VisualInterval vis = items[i] as VisualInterval;
                        if (time >= vis.StartTime && time < vis.EndTime)
                        {
                            // A group is searched for its matching sub-interval. Its flat index
                            // then treats every item as holding as many sub-intervals as this
                            // group: item 2 of a 4-part group, sub-index 1, gives index 9 and
                            // count 4 * count.
                            if (vis is VisualIntervalGroup)
                            {
                                var vigis = ((VisualIntervalGroup)vis).VisualIntervals;
                                foreach (var vigi in vigis)
                                {
                                    if (time >= vigi.StartTime && time < vigi.EndTime)
                                    {
                                        found = vigi;
                                        index = i * vigis.Count + vigis.IndexOf(vigi);
                                        count *= vigis.Count;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                found = vis;
                                index = i;
                            }
                            break;
                        }
                    }

                    if (found != null)
                    {
                        DateTime start = found.StartTime;
                        // Example: 24 items over a height of 960 gives a step of 40; at 10:30
                        // inside item 10 (10:00 to 11:00), dt/daily = 0.5, so the top is 400 + 20
                        // minus half the indicator height.
                        TimeSpan daily = found.EndTime - start;
                        TimeSpan dt = time - start;
                        if (scrollByVertical)
                        {
                            double step = finalSize.Height / count;
                            // Subtracting half the indicator's size centres it on the computed
                            // point.
                            double top = step * index + step * dt.TotalMilliseconds / daily.TotalMilliseconds - _currentTime.DesiredSize.Height / 2;
                            _currentTime.Arrange(new Rect(0, top, finalSize.Width, _currentTime.DesiredSize.Height));
                        }
                        else
                        {
                            double step = finalSize.Width / count;
                            double left = step * index + step * dt.TotalMilliseconds / daily.TotalMilliseconds - _currentTime.DesiredSize.Width / 2 - 1;
                            _currentTime.Arrange(new Rect(left, 0, _currentTime.DesiredSize.Width, finalSize.Height));
                        }
                    }
                    else
                    {
                        // With no interval containing the time the indicator is collapsed, and
                        // this check is skipped on later arranges until Update makes it visible
                        // again.
                        _currentTime.Visibility = Visibility.Collapsed;
                    }
                }
            }

            return finalSize;
        }

        private void AttachToScheduler()
        {
            // Setting Scheduler here runs OnSchedulerChanged, which subscribes and updates when a
            // scheduler is found; a null result leaves nothing attached.
            Scheduler = (C1Scheduler)VTreeHelper.GetParentOfType(this, typeof(C1Scheduler));
        }

        private void VisibleDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }

        private void DetachFromScheduler()
        {
            if (Scheduler != null)
            {
                Scheduler.VisibleDates.CollectionChanged -= VisibleDates_CollectionChanged;
                Scheduler = null;
            }
        }

        /// <summary>
        /// Attaches lazily when needed, prefers the VisibleDates of a C1SchedulerViewModel
        /// DataContext over the scheduler's own, and returns null when no scheduler can be found.
        /// </summary>
        private DateList GetVisibleDates()
        {
            if (Scheduler == null)
            {
                AttachToScheduler();
            }

            if (Scheduler != null)
            {
                var viewModel = DataContext as C1SchedulerViewModel;
                return (viewModel == null) ? Scheduler.VisibleDates : viewModel.VisibleDates;
            }

            return null;
        }
        private void UpdateItemsSource()
        {
 
        }

        /// <summary>
        /// A ruler without a logical parent is treated as removed and detaches. Otherwise the
        /// indicator is shown only when today is among the visible dates, and InvalidateArrange
        /// makes ArrangeOverride recompute its position.
        /// </summary>
        private void Update()
        {
            if (Parent == null)
            {
                DetachFromScheduler();
                return;
            }

            if (Scheduler == null)
            {
                return;
            }

            UpdateItemsSource();

            if (_currentTime != null)
            {
                var visibleDates = GetVisibleDates();
                _currentTime.Visibility = visibleDates.Contains(DateTime.Today) ? Visibility.Visible : Visibility.Collapsed;
                InvalidateArrange();
            }

        }
    }
}
