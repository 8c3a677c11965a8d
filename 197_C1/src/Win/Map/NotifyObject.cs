using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// Object with notification of property change.
    /// </summary>
    public abstract class NotifyObject: INotify, INotifier
    {
        /// <summary>
        /// Only one listener is held. Calling SetNotify again replaces the earlier one rather than
        /// adding to it.
        /// </summary>
        private INotify _notify;

        void INotifier.SetNotify(INotify notify)
        {
            SetNotify(notify);
        }

        /// <summary>
        /// Passing null detaches the object. After that, changes are no longer reported.
        /// </summary>
        internal void SetNotify(INotify notify)
        {
            _notify = notify;
        }

        void INotify.NotifyChanges()
        {
            NotifyChanges();
        }

        /// <summary>
        /// Override this method to notify of changes.
        /// </summary>
        protected virtual void NotifyChanges()
        {
            // With no listener attached, such as a style that is not yet owned, changes are
            // silently dropped.
            if (_notify != null)
            {
                _notify.NotifyChanges();
            }
        }
    }
}
