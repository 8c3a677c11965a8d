using C1.Blazor.Menu;
using System;
using System.Threading.Tasks;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Provides the argument for loading column options event.
    /// </summary>
    public class GridColumnOptionsLoadingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// The menu list is built on first read of Menu and then shared.
        /// </summary>
        private Lazy<Task<C1MenuList>> _menuListFunc;
        private Action _closeFunc;

        internal GridColumnOptionsLoadingEventArgs(bool cancellable, GridColumn column, Func<Task<C1MenuList>> menuListFunc, Action closeFunc)
            : base(cancellable)
        {
            Column = column;
            _menuListFunc = new Lazy<Task<C1MenuList>>(menuListFunc);
            _closeFunc = closeFunc;
        }

        /// <summary>
        /// Gets the column which options belongs to.
        /// </summary>
        public GridColumn Column { get; private set; }

        /// <summary>
        /// Gets a task to get the menu list for the column options load event.
        /// </summary>
        public Task<C1MenuList> Menu
        {
            get => _menuListFunc.Value;
        }

        /// <summary>
        /// Closes the options flyout.
        /// </summary>
        public void Close()
        {
            _closeFunc?.Invoke();
        }
    }
}
