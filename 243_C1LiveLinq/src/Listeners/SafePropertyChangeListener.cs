/*
 * Wraps another listener with per-item reference counting, so the wrapped listener gets one
 * StartListening per distinct item and a StopListening only when the last matching stop arrives.
 * Null items are ignored, and event subscriptions go straight to the wrapped listener, so it is
 * the sender of every event.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.LiveLinq.Listeners
{
	internal class SafePropertyChangeListener<T> : PropertyChangeListener<T>
	{
		PropertyChangeListener<T> _base;
		/// <summary>
		/// Items are matched by T's default equality.
		/// </summary>
		Dictionary<T, int> _listenCount = new Dictionary<T, int>();
        
		public SafePropertyChangeListener(PropertyChangeListener<T> baseListener)
		{
			_base = baseListener;
		}

		public override void StartListening(T item)
		{
			if (item == null)
			{
				return;
			}

			if (_listenCount.TryGetValue(item, out int numListeners))
			{
				_listenCount[item] = numListeners + 1;
			}
			else
			{
				_listenCount[item] = 1;
				_base.StartListening(item);
			}
		}

		public override void StopListening(T item)
		{
			if (item == null)
			{
				return;
			}

			// Example: after two starts the count is 2; the first stop lowers it to 1, and the
			// second removes the entry and stops the base. A stop for an item never started still
			// reaches the base.
			if (_listenCount.TryGetValue(item, out int numListeners) && numListeners > 1)
			{
				_listenCount[item] = numListeners - 1;
				return;
			}

			_listenCount.Remove(item);
			_base.StopListening(item);
		}

		public override void Clear()
		{
			_base.Clear();
			_listenCount.Clear();
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			return _base.GetListeningProperties();
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				_base.PropertyChanged += value;
			}
			remove
			{
				_base.PropertyChanged -= value;
			}
		}
	}
}
