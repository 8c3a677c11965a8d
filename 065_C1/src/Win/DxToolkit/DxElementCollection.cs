/*
 * Holds a panel's child elements: each insert, replace, remove or non-empty clear reparents the
 * affected elements and marks the panel dirty. The dispose overloads raise a flag during removal
 * so removed elements are also disposed; finally resets it even when removal throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Win.DxToolkit
{
	internal class DxElementCollection : Collection<DxElement>
	{
		DxBasePanel _panel;
		bool _disposingItems;

		internal DxElementCollection(DxBasePanel panel)
		{
			_panel = panel;
		}

		internal DxBasePanel Panel
		{
			get { return _panel; }
		}

		internal IList<DxElement> InnerList
		{
			get { return Items; }
		}

		internal bool DisposingItems
		{
			get { return _disposingItems; } 
		}

		public void Clear(bool dispose)
		{
			if (!dispose)
			{
				Clear();
			}
			else
			{
				_disposingItems = true;
				try
				{
					Clear();
				}
				finally
				{
					_disposingItems = false;
				}
			}
		}

		public void RemoveAt(int index, bool dispose)
		{
			if (!dispose)
			{
				RemoveAt(index);
			}
			else
			{
				_disposingItems = true;
				try
				{
					RemoveAt(index);
				}
				finally
				{
					_disposingItems = false;
				}
			}
		}

		protected override void InsertItem(int index, DxElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			base.InsertItem(index, element);
			element.SetParent(_panel);
			_panel.SetDirty();
		}

		protected override void SetItem(int index, DxElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			
			// The outgoing element is detached before its slot is overwritten, since afterwards it
			// is no longer reachable by index.
			Items[index].SetParent(null);
			base.SetItem(index, element);
			element.SetParent(_panel);
			_panel.SetDirty();
		}

		protected override void RemoveItem(int index)
		{
			// Captured first so it can still be detached, and disposed if flagged, after leaving
			// the list.
			DxElement element = Items[index];
			base.RemoveItem(index);
			element.SetParent(null);
			if (_disposingItems)
			{
				element.Dispose();
			}

			_panel.SetDirty();
		}

		protected override void ClearItems()
		{
			int count = Items.Count;
			// An empty clear changes nothing and does not mark the panel dirty.
			if (count > 0)
			{
				// Elements are copied out because base.ClearItems empties the list before they are
				// detached.
				DxElement[] removed = new DxElement[count];
				Items.CopyTo(removed, 0);

				base.ClearItems();

				for (int x = 0; x < count; x++)
				{
					DxElement element = removed[x];
					element.SetParent(null);
					if (_disposingItems)
					{
						element.Dispose();
					}
				}

				_panel.SetDirty();
			}
		}
	}
}
