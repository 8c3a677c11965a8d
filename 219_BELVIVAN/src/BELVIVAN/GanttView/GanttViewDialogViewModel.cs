/*
 * Base view model for Gantt dialogs. It holds the dialog's background and foreground brushes and
 * two commands, and keeps a reference to the owning view for subclasses. Apply and close find the
 * hosting Window by walking up from the UserControl passed as the command parameter. Subclasses
 * override ExcuteApplyCommand, OnClose and CanBeClosed to add their own saving, cleanup and close
 * veto.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BELVIVAN.Core;

namespace BELVIVAN.GanttView
{
    internal class GanttViewDialogViewModel : INotifyPropertyChanged
    {
        #region Field
        private Brush _background;
        private Brush _foreground;
        public RenvaLin view;
        private GanttViewCommand apply;
        private GanttViewCommand close;
        #endregion Field

        #region Property
        /// <summary>
        /// The setter raises a change only when a different brush reference is assigned, so
        /// re-applying the same theme brush is silent.
        /// </summary>
        public Brush DialogBackground
        {
            get 
            {
                return _background; 
            }
            set
            {
                if (_background != value)
                {
                    _background = value;
                    RaisePropertyChanged("DialogBackground");
                }
            }
        }

        public Brush DialogForeground
        {
            get
            {
                return _foreground;
            }
            set
            {
                if (_foreground != value)
                {
                    _foreground = value;
                    RaisePropertyChanged("DialogForeground");
                }
            }
        }

        public ICommand ApplyCommand
        {
            get
            {
                return apply;
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                return close;
            }
        }
        #endregion Property

        /// <summary>
        /// White and black are the defaults until DialogWindow.UpdataTheme replaces them.
        /// </summary>
        public GanttViewDialogViewModel(RenvaLin ganttView)
        {
            view = ganttView;
            _background = Brushes.White;
            _foreground = Brushes.Black;
            apply = new GanttViewCommand(ExcuteApplyCommand);
            close = new GanttViewCommand(ExcuteCloseCommand);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Method
        internal void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Nothing happens unless the parameter is a UserControl, CanBeClosed allows it, and a
        /// Window ancestor is found.
        /// </summary>
        internal void ExcuteCloseCommand(object dialog)
        {
            if (dialog is UserControl)
            {
                var userControl = dialog as UserControl;
                if (CanBeClosed(userControl))
                {
                    var window = VTreeHelper.GetParentOfType(userControl, typeof(Window)) as Window;
                    if (window != null)
                    {
                        window.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Setting DialogResult on a window opened with ShowDialog closes it, and ShowDialog then
        /// returns true.
        /// </summary>
        internal virtual void ExcuteApplyCommand(object dialog)
        {
            if (dialog is UserControl)
            {
                var window = VTreeHelper.GetParentOfType(dialog as UserControl, typeof(Window)) as Window;
                window.DialogResult = true;
            }
        }

        /// <summary>
        /// Called by DialogWindow from its Closed handler, before the content is detached.
        /// </summary>
        internal virtual void OnClose()
        {
        }

        /// <summary>
        /// whether dialog can be closed
        /// </summary>
        /// <param name="dialog">current dialog content</param>
        internal virtual bool CanBeClosed(UserControl dialog)
        {
            return true;
        }

        #endregion
    }
}
