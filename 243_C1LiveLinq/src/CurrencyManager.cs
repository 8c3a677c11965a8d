using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using C1.LiveLinq.Utils;

namespace C1.LiveLinq
{
	/// <summary>
	/// Implements a currency manager, tracking the current item of a list.
	/// </summary>
	/// <remarks>
	/// In general similar to <see cref="CollectionView<T>"/>, but doesn't wrap around and no concept of sorting/filtering.
	/// </remarks>
	/// <typeparam name="T"></typeparam>
	internal class CurrencyManager<T> : INotifyPropertyChanged
	{
		/// Currently the class allows only public methods and properties that
		/// are defined in <see cref="ICollectionView"/>

		private T _recentlyRemovedCurrentItem;
		/// <summary>
		/// While deferred, OnCurrentChanged only sets _currentChangedNeeded, so several changes
		/// collapse into one CurrentChanged.
		/// </summary>
		private bool _currentChangedDeferred;
		private bool _currentChangedNeeded;

		/// <summary>
		/// -1 means no current item.
		/// </summary>
		private int _currentPosition = -1;
		protected IList<T> _list;

		public CurrencyManager(IList<T> list)
		{
			_list = list;
		}

		/// <summary>
		/// Keeps the position on the same item as the list changes. An empty list sets -1. A
		/// position before the first or after the last item is left alone.
		/// </summary>
		internal void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)

		{
			if (_list.Count == 0)
			{
				CurrentPosition = -1;
				return;
			}

			if (IsCurrentAfterLast || IsCurrentBeforeFirst)
				return;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// A removed current item that comes back is matched through HasSameSourceAs.
					// Currency returns to it, and CurrentChanged is forced.
					Func<object, bool> hasRecentlyRemovedCurrentSource = x => x.HasSameSourceAs(_recentlyRemovedCurrentItem);
					if (_recentlyRemovedCurrentItem != null && e.NewItems.Cast<object>().Any(hasRecentlyRemovedCurrentSource))
					{
						// The current item, that was recently removed, has been inserted again, so set it into the current position.
						SetCurrentPosition(_list.Cast<object>().IndexOf(hasRecentlyRemovedCurrentSource), true);
						_recentlyRemovedCurrentItem = default(T);
					}
					else if (e.NewStartingIndex <= CurrentPosition)
						CurrentPosition += e.NewItems.Count;
					break;
				case NotifyCollectionChangedAction.Remove:
					var removeStart = e.OldStartingIndex;
					var removeEnd = e.OldStartingIndex + e.OldItems.Count - 1;
					// currency is within removed items; reset its value to min(lastRemoveIndex, Count-1) if [0 <= Count]
					if (CurrentPosition >= removeStart && CurrentPosition <= removeEnd)
					{
						// The removed current item is remembered so a later Add of an item with
						// the same source can restore currency to it.
						_recentlyRemovedCurrentItem = e.OldItems.Cast<T>().ElementAtOrDefault(CurrentPosition - removeStart);
						// Moves to the first index after the removed block, clamped to the last
						// item. For example, removing 4..6 of 10 with current 5 gives 4.
						SetCurrentPosition(Math.Min(e.OldStartingIndex, _list.Count - 1), true);
					}
					else if (removeEnd < CurrentPosition)
						CurrentPosition -= e.OldItems.Count;
					break;
				case NotifyCollectionChangedAction.Move:
					// OldItems may be null on Move, so NewItems supplies the count.
					var oldItems = e.OldItems ?? e.NewItems;
					var moveFrom = e.OldStartingIndex;
					var moveTo = e.OldStartingIndex + oldItems.Count - 1;
					var shift = e.NewStartingIndex;
					// currency is within moved elements; 
					if (CurrentPosition >= moveFrom && CurrentPosition <= moveTo)
						CurrentPosition += e.NewStartingIndex - e.OldStartingIndex;
					// whole moved area crossed currency and moved items are moved over it
					else if (moveTo < CurrentPosition && shift > CurrentPosition - oldItems.Count)
						CurrentPosition -= oldItems.Count;
					// whole moved area crossed currency and moved items are moved under it
					else if (moveTo > CurrentPosition && shift <= CurrentPosition)
						CurrentPosition += oldItems.Count;
					break;
				case NotifyCollectionChangedAction.Reset:
					// Reset goes to the first item, or to -1 if the list is empty.
					SetCurrentPosition(_list.Count > 0 ? 0 : -1, true);
					break;
			}
		}

		/// <summary>
		/// Gets the position of the current item.
		/// </summary>
		public int CurrentPosition
		{
			get { return _currentPosition; }
			set
			{
				SetCurrentPosition(value);
			}
		}

		/// <summary>
		/// The old item is read before the change so it can be compared afterwards by reference.
		/// CurrentChanged is raised if forced or if the item differs.
		/// </summary>
		private void SetCurrentPosition(int value, bool forceRaiseCurrentChanged = false)
		{
			var oldItem = CurrentItem;

			if (_currentPosition != value)
			{
				_currentPosition = value;
				OnPropertyChanged("CurrentPosition");
			}

			if (forceRaiseCurrentChanged || oldItem != CurrentItem)
				OnCurrentChanged();
		}

		/// <summary>
		/// Raises a cancelable CurrentChanging. Any handler can veto the move by setting Cancel.
		/// </summary>
		private bool CanChangeCurrent()
		{
			CurrentChangingEventArgs e = new CurrentChangingEventArgs(true);
			OnCurrentChanging(e);
			return !e.Cancel;
		}

		/// <summary>
		/// Positions -1 and Count are allowed. Anything else out of range, or any position except
		/// -1 on an empty list, returns false without events. The result tells whether the position
		/// is now on an item.
		/// </summary>
		public bool MoveCurrentToPosition(int position)
		{
			if (CurrentPosition != position)
			{
				if (_list.Count == 0 && position != -1)
					return false;
				else if (position < -1 || position > _list.Count)
					return false;
				else if (CanChangeCurrent())
				{
					_recentlyRemovedCurrentItem = default(T);
					SetCurrentPosition(position, true);
				}
			}

			return CurrentItemInView;
		}

		/// <summary>
		/// Gets the current item.
		/// </summary>
		public object CurrentItem
		{
			get
			{
				if (CurrentPosition >= 0 && CurrentPosition < _list.Count)
					return _list[CurrentPosition];
				return null;
			}
		}

		/// <summary>
		/// Returns whether the current item belongs to the collection or not.
		/// </summary>
		private bool CurrentItemInView
		{
			get { return (CurrentPosition >= 0) && (CurrentPosition < _list.Count); }
		}

		/// <summary>
		/// Occurs before the current item changes.
		/// </summary>
		public event CurrentChangingEventHandler CurrentChanging;

		/// <summary>
		/// Raises the <see cref="CurrentChanging"/> event.
		/// </summary>
		/// <param name="e"></param>
		internal virtual void OnCurrentChanging(CurrentChangingEventArgs e)
		{
			var handler = CurrentChanging;
			if (handler != null)
				handler(this, e);
		}


		/// <summary>
		/// Occurs after the current item is changed.
		/// </summary>
		public event EventHandler CurrentChanged;

		/// <summary>
		/// Raises the <see cref="CurrentChanged"/> event.
		/// </summary>
		internal virtual void OnCurrentChanged()
		{
			if (_currentChangedDeferred)
			{
				_currentChangedNeeded = true;
				return;
			}

			var handler = CurrentChanged;
			if (handler != null)
				foreach (EventHandler handle in handler.GetInvocationList())
				{
					// Currently exceptions thrown by any event handling methods are thrown to collection correspondingly
					handler = CurrentChanged;
					// stop calling subsequent methods if any of them unsubscribed the rest subscribers
					if (handler == null)
						break;
					if (handler.GetInvocationList().Contains(handle))
						handle(this, EventArgs.Empty);
				}

			// Raised after the CurrentChanged handlers, even when there are none.
			OnPropertyChanged("CurrentItem");

		}

		/// <summary>
		/// Disposing ends the deferral and raises one CurrentChanged if any were suppressed
		/// meanwhile.
		/// </summary>
		internal IDisposable DeferCurrentChanged()
		{
			_currentChangedDeferred = true;
			return Disposable.Create(() =>
			{
				_currentChangedDeferred = false;
				if (_currentChangedNeeded)
				{
					_currentChangedNeeded = false;
					OnCurrentChanged();
				}
			});
		}

		/// <summary>
		/// Gets a value indicating whether the collection view is positioned
		/// after the last item in the collection.
		/// </summary>
		public bool IsCurrentAfterLast
		{
			// On an empty list this and IsCurrentBeforeFirst are both true.
			get { return _list.Count == 0 || !(CurrentPosition < _list.Count); }
		}

		/// <summary>
		/// Gets a value indicating whether the collection view is position
		/// before the first item in the collection.
		/// </summary>
		public bool IsCurrentBeforeFirst
		{
			get { return _list.Count == 0 || CurrentPosition < 0; }
		}

		/// <summary>
		/// Moves currency to the specified item in the collection.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public virtual bool MoveCurrentTo(object item)
		{
			// A missing item gives index -1, which moves before the first item.
			int index = _list.IndexOf((T)item);
			return MoveCurrentToPosition(index);
		}

		/// <summary>
		/// Moves the current item to the first item in the collection.
		/// </summary>
		/// <returns></returns>
		public bool MoveCurrentToFirst()
		{
			return MoveCurrentToPosition(0);
		}

		/// <summary>
		/// Moves the current item to the last item in the collection.
		/// </summary>
		/// <returns></returns>
		public bool MoveCurrentToLast()
		{
			return MoveCurrentToPosition(_list.Count - 1);
		}

		/// <summary>
		/// Moves the current item to the next item in the collection.
		/// </summary>
		/// <returns></returns>
		public bool MoveCurrentToNext()
		{
			// There is no wrap-around. Moving past the last item goes to Count and returns false.
			return MoveCurrentToPosition(CurrentPosition + 1);
		}

		/// <summary>
		/// Moves the current item to the previous item in the collection.
		/// </summary>
		/// <returns></returns>
		public bool MoveCurrentToPrevious()
		{
			return MoveCurrentToPosition(CurrentPosition - 1);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
