/*
 * Hosts one Gantt dialog as a fixed-size modal window whose content is a UserControl with a
 * GanttViewDialogViewModel as its DataContext. The constructor stores a logical parent, which
 * GetUIParentCore then reports to WPF as this window's UI parent. UpdataTheme pushes theme brushes
 * to both the window and the view model. Escape goes through the view model's CloseCommand.
 * Closing calls the view model's OnClose hook, then detaches the content and both handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BELVIVAN.GanttView
{
    internal class DialogWindow : Window
    {
        private readonly DependencyObject _logicalParent;

        //used to resolve window control's universal name
        public DependencyObject FindNameExtended(string childName)
        {
            return base.GetTemplateChild(childName);
        }

        internal DialogWindow(DependencyObject logicalParent)
        {
            _logicalParent = logicalParent;
            SetWindowStyle();
            AddWindowEventHandler();
        }

        /// <summary>
        /// The owner must be assigned before ShowDialog so CenterOwner can place the window.
        /// ShowDialog blocks until the dialog closes, so the final Focus call runs only after
        /// closing.
        /// </summary>
        internal void ShowDialog(Window owner)
        {
            owner.Focus();
            this.Owner = owner;
            this.ShowDialog();
            this.Focus();
        }

        /// <summary>
        /// A null theme changes nothing. A missing key, or a value that is not a Brush, falls back
        /// to the system control colors. For example, a theme holding only WindowBackgroundBrush
        /// gets that background with SystemColors.ControlTextBrush as the foreground.
        /// </summary>
        internal void UpdataTheme(ResourceDictionary theme)
        {
            var dialogContent = base.Content as UserControl;
            var viewModel = dialogContent != null ? dialogContent.DataContext as GanttViewDialogViewModel : null;
            if (theme != null)
            {
                Brush background = null;
                Brush foreground = null;
                if (theme.Contains("WindowBackgroundBrush"))
                {
                    background = theme["WindowBackgroundBrush"] as Brush;
                }
                if (theme.Contains("ForegroundBrushColor"))
                {
                    foreground = theme["ForegroundBrushColor"] as Brush;
                }

                // The view model gets the same brushes as the window so that content bound to
                // DialogBackground and DialogForeground matches the window.
                if (viewModel != null)
                {
                    viewModel.DialogBackground = background ?? SystemColors.ControlBrush;
                    viewModel.DialogForeground = foreground ?? SystemColors.ControlTextBrush;
                }

                base.Background = background ?? SystemColors.ControlBrush;
                base.Foreground = foreground ?? SystemColors.ControlTextBrush;
            }
        }

        /// <summary>
        /// When no logical parent was given, the default Window behaviour is kept.
        /// </summary>
        protected override DependencyObject GetUIParentCore()
        {
            return _logicalParent ?? base.GetUIParentCore();
        }

        private void SetWindowStyle()
        {
            this.WindowState = WindowState.Normal;
            this.ResizeMode = ResizeMode.NoResize;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        private void AddWindowEventHandler()
        {
            this.PreviewKeyDown += OnPreviewKeyDown;
            this.Closed += OnClosed;
        }

        /// <summary>
        /// PreviewKeyDown sees Escape before the focused child can handle it. The close still goes
        /// through the view model, so CanBeClosed can veto it.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                var dialogContent = base.Content as UserControl;
                var viewModel = dialogContent != null ? dialogContent.DataContext as GanttViewDialogViewModel : null;
                if (viewModel != null)
                {
                    viewModel.CloseCommand.Execute(dialogContent);
                }
            }
        }

        /// <summary>
        /// OnClose runs while the content and DataContext are still attached. Clearing them
        /// afterwards and unsubscribing leaves the window unusable for another show.
        /// </summary>
        private void OnClosed(object sender, EventArgs e)
        {
            var dialogContent = base.Content as UserControl;
            var viewModel = dialogContent != null ? dialogContent.DataContext as GanttViewDialogViewModel : null;
            if (viewModel != null)
            {
                viewModel.OnClose();
            }

            dialogContent.DataContext = null;
            base.Content = null;
            this.PreviewKeyDown -= OnPreviewKeyDown;
            this.Closed -= OnClosed;
        }
    }
}
