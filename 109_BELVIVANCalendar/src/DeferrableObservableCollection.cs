using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Provides the notifications about collection changes, as well the ability
    /// to group multiple changes into a single notification.
    /// </summary>
    /// <typeparam name="T">Type of elements in collection.</typeparam>
    public class DeferrableObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Matches the indexer name that ObservableCollection raises, so bindings to items refresh.
        /// </summary>
        const string IndexerName = "Item[]";
        private int _updateCounter; // 0 means not updating 
        private bool _hasDeferredChanges;

		#region Deferral

		/// <summary>
		/// Starts the deferred notification scope. Within this scope, the <see cref="CollectionChanged"/> and
		/// <see cref="PropertyChanged"/> events are not fired for each change, but are fired once on the 
		/// exit from the scope.
		/// </summary>
		public void BeginUpdate()
        {
            // Calls may nest; each BeginUpdate needs a matching EndUpdate before notifications
            // resume.
            _updateCounter++;
        }

		/// <summary>
		/// Ends the deferred notification scope.
		/// </summary>
		public void EndUpdate()
        {
            // An unmatched EndUpdate does nothing, so the counter never goes negative.
            if (_updateCounter > 0)
            {
                _updateCounter--;
                if (_updateCounter == 0 && _hasDeferredChanges)
                {
                    // Cleared before raising, so changes made by handlers are reported normally.
                    _hasDeferredChanges = false;
                    // This is not precise. If changes are deferred and any non-clear change occurs,
                    // we should send the store Move/Add/Remove notification, so that UI could animate
                    // changes, but this isn't usually needed, so raising Reset notification will be
                    // sufficient in most cases

                    // Send changed notifications
                    base.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                    // Calls the base methods directly because the overrides below would swallow
                    // the events if the counter were still positive.
                    base.OnPropertyChanged(new PropertyChangedEventArgs(IndexerName));
                    // One Reset stands for every deferred change.
                    base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

		/// <summary>
		/// Gets a value indicating whether this collection is in deferred change (batch update) state.
		/// </summary>
		public bool InUpdate => _updateCounter > 0;
		#endregion

		/// <summary>
		/// Raises the <see cref="ObservableCollection{T}.CollectionChanged"/> event if not in deferring mode.
		/// </summary>
		/// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> object that contains 
		///                 event data.</param>
		#region NotifyChangedOverride
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Suppressed events only set a flag; their arguments are dropped.
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
                return;
            }
            base.OnCollectionChanged(e);
        }
        #endregion

		/// <summary>
		/// Handles the implementation of OnPropertyChanged(), raising the <see cref="ObservableCollection{T}.PropertyChanged"/> event
		/// if not in deferring mode.
		/// </summary>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> object that contains event data.</param>
		#region NotifyChangedOverride
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Count and indexer notifications are also held back, so bindings never see a
            // half-finished batch.
            if (_updateCounter > 0)
            {
                _hasDeferredChanges = true;
                return;
            }
            base.OnPropertyChanged(e);
        }
        #endregion
    }
}
