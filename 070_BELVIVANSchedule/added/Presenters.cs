// Written from their callers (AppointmentsCoverPane finds its host elements as VisualIntervalsPresenter,
// C1SchedulerViewModel finds an interval's element as VisualIntervalPresenter and starts editing an appointment
// through the AppointmentWrapPanel of its chunk template); no part holds them.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Core;

namespace BELVIVAN.Schedule
{
    /// <summary>
    /// Shows the visual intervals of a group (its ItemsSource), one <see cref="VisualIntervalPresenter"/> each.
    /// </summary>
    public class VisualIntervalsPresenter : ItemsControl
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new VisualIntervalPresenter();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is VisualIntervalPresenter;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((FrameworkElement)element).DataContext = item;
        }
    }

    /// <summary>
    /// Shows one visual interval (its DataContext and Content).
    /// </summary>
    public class VisualIntervalPresenter : ContentControl
    {
        public VisualInterval Interval
        {
            get { return DataContext as VisualInterval; }
        }
    }

    /// <summary>
    /// The panel of an appointment chunk's content; editing the appointment puts the focus in the panel's first
    /// text box.
    /// </summary>
    public class AppointmentWrapPanel : WrapPanel
    {
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(
            "IsEditing", typeof(bool), typeof(AppointmentWrapPanel), new PropertyMetadata(false));

        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

        /// <summary>
        /// Starts editing: the panel's first text box takes the keyboard focus and selects its text.
        /// </summary>
        public void StartEditing()
        {
            var box = VTreeHelper.GetChildOfType(this, typeof(TextBox)) as TextBox;
            if (box == null)
                return;
            IsEditing = true;
            box.IsReadOnly = false;
            Keyboard.Focus(box);
            box.SelectAll();
            box.LostKeyboardFocus += OnEditorLostFocus;
        }

        private void OnEditorLostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var box = (TextBox)sender;
            box.LostKeyboardFocus -= OnEditorLostFocus;
            IsEditing = false;
        }
    }
}
