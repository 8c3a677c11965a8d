/*
 * Event data naming the search action asked for, with a flag handlers set to take over its
 * handling.
 */
using System;

namespace BELVIVAN.Viewer
{
    public class SearchActionEventArgs : EventArgs
    {
        private FlexViewerSearchAction _action;
        private bool _handled;

        public SearchActionEventArgs(FlexViewerSearchAction action)
        {
            _action = action;
        }

        public FlexViewerSearchAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// Defines whether this event was handled.
        /// </summary>
        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
    }
}
