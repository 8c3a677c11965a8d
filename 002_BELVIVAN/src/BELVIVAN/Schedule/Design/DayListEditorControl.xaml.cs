/*
 * Design-time panel for editing a list of dates. The Days dependency property holds the designer's
 * PropertyValueCollection, and the list control shows it. Add copies the calendar's selected date
 * into Days, and Remove deletes the selected entry. Both buttons act on Days itself, and there is
 * no local copy.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using C1.Util.Localization;

namespace BELVIVAN.Schedule.Design
{
    public partial class DayListEditorControl : UserControl
    {
        public DayListEditorControl()
        {
            InitializeComponent();

            btnRemove.Content = C1Localizer.GetString("Removed selected");
            btnAdd.Content = C1Localizer.GetString("Add");
        }

        public PropertyValueCollection Days
        {
            get { return (PropertyValueCollection)this.GetValue(DaysProperty); }
            set { this.SetValue(DaysProperty, value); }
        }

        public static readonly DependencyProperty DaysProperty =
            DependencyProperty.Register(
            "Days", typeof(PropertyValueCollection), typeof(DayListEditorControl),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDaysChanged)));

        private static void OnDaysChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DayListEditorControl control = (DayListEditorControl)d;
            // A null new value is ignored, so the list keeps showing the previous collection.
            if (e.NewValue != null)
            {
                control.list.ItemsSource = (PropertyValueCollection)e.NewValue;
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (!calendar.SelectedDate.HasValue) return;

            DateTime selected = calendar.SelectedDate.Value;
            // A date already in Days is skipped. The match is on the full DateTime value, so the
            // same day with a different time of day would count as a new entry.
            if (!ContainsDate(selected))
            {
                Days.Add(selected);
            }
        }

        /// <summary>
        /// Scans Days one item at a time. Every item's Value has to unbox to DateTime, or the cast
        /// throws.
        /// </summary>
        private bool ContainsDate(DateTime date)
        {
            foreach (PropertyValue item in Days)
            {
                if ((DateTime)item.Value == date)
                    return true;
            }
            return false;
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (list.SelectedItems.Count > 0)
            {
                // SelectedIndex is the index of the first selected entry, so when several entries
                // are selected only that one is removed.
                Days.RemoveAt(list.SelectedIndex);
            }
        }
    }
}
