/*
 * Recycles items that report when they become free: Get hands out a stored free item or makes a
 * new one, and the IsFreeChanged handler returns freed items to a bounded list. That list also
 * serves as the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.LiveLinq.Threading
{
	internal class Pool<T> where T : IPoolItem
	{
		private readonly Func<T> _factory;
		private readonly int _maxSize;
		private List<T> _freeItems;

		public Pool(Func<T> factory)
			: this(factory, 4)
		{
		}

		public Pool(Func<T> factory, int maxPoolSize)
		{
			_factory = factory;
			_maxSize = maxPoolSize;
			_freeItems = new List<T>(maxPoolSize);
		}

		public T Get()
		{
			lock (_freeItems)
			{
				if (_freeItems.Count > 0)
				{
					var freeItem = _freeItems[_freeItems.Count - 1];
					_freeItems.RemoveAt(_freeItems.Count - 1);
					return freeItem;
				}
			}
			// New items are created outside the lock and subscribed so the pool hears when they
			// are freed.
			var item = _factory();
			item.IsFreeChanged += item_IsFreeChanged;
			return item;
		}

		private void item_IsFreeChanged(Object sender, EventArgs e)
		{
			var item = (T)sender;
			lock (_freeItems)
				if (item.IsFree)
				{
					// Once the list holds maxPoolSize items, 4 by default, an extra freed item is
					// unsubscribed and never comes back.
					if (_freeItems.Count < _maxSize)
						_freeItems.Add(item);
					else
						item.IsFreeChanged -= item_IsFreeChanged;
				}
				else
				{
					// A stored item that becomes busy again is removed so Get won't hand it out.
					var index = _freeItems.LastIndexOf(item);
					if (index >= 0)
						_freeItems.RemoveAt(index);
				}
		}
	}
}
