using System.ComponentModel;

namespace BELVIVAN.GanttView 
{
    /// <summary>
    /// Represent the view model for ganttview context menu.
    /// </summary>
    public class ContextMenuViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Two flags say which context menu is shown; the setters do not clear one when the other
        /// is set, so both can be true at once.
        /// </summary>
        private bool _showColumnHeaderMenu;
        private bool _showCellMenu;

        /// <summary>
        /// Occurs when the value of component changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a value indicating whether show the context menu of column header.
        /// </summary>
        public bool ShowColumnHeaderMenu
        {
            get
            {
                return _showColumnHeaderMenu;
            }
            set
            {
                // An event is raised only when the value really changes, so setting the same value
                // again does not notify bindings.
                if (value != _showColumnHeaderMenu)
                {
                    _showColumnHeaderMenu = value;
                    RaisedPropertyChangedEvent("ShowColumnHeaderMenu");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show the context menu of cell.
        /// </summary>
        public bool ShowCellMenu
        {
            get
            {
                return _showCellMenu;
            }
            set
            {
                if (value != _showCellMenu)
                {
                    _showCellMenu = value;
                    RaisedPropertyChangedEvent("ShowCellMenu");
                }
            }
        }

        /// <summary>
        /// Create instance of ContextMenuViewModel.
        /// </summary>
        public ContextMenuViewModel()
        {
            // The cell menu is the one shown by default.
            _showColumnHeaderMenu = false;
            _showCellMenu = true;
        }

        /// <summary>
        /// The property name is passed as a string, so it must stay the same as the property's name
        /// for bindings to refresh.
        /// </summary>
        internal void RaisedPropertyChangedEvent(string propertyName)
        {
            // The delegate is copied to a local first so a handler removed on another thread
            // between the null check and the call does not cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Change the state of context menu.
        /// </summary>
        /// <param name="view">The instance of RenvaLin.</param>
        public virtual void ChangeContextMenuState(RenvaLin view)
        {
        }
    }
}
