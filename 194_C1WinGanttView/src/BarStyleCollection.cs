using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents the collection of styles applied to corresponding bars (task bar, summary bar and so on).
	/// </summary>
	[ListBindable(false)]
	public class BarStyleCollection : BindingList<BarStyle>
	{
		private RenvaLin _view;

		#region Serialization

		internal void Save(XmlWriter writer, string elementName)
		{
			// An empty collection writes no element at all.
			if (Count > 0)
			{
				writer.WriteStartElement(elementName);

				foreach (BarStyle barStyle in Items)
				{
					barStyle.Save(writer, "barStyle");
				}

				writer.WriteEndElement();
			}
		}

		internal void Load(XmlNode node)
		{
			// Load replaces the contents: existing styles are removed and disposed first, and
			// child nodes that are not "barStyle" elements are skipped.
			ClearAndDispose();
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "barStyle")
				{					
					BarStyle bs = new BarStyle();					
					bs.Load(child);
					Add(bs);
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Searchs the first BarSkyle instance by the specified bar type.
		/// </summary>
		/// <param name="barType">The type of bar.</param>
		/// <returns>A BarSkye instance if its found; otherwise, null.</returns>
		public BarStyle Search(BarType barType)
		{
			// Linear scan. If several styles share a bar type, only the first is found, and later
			// ones are ignored by both Search and IndexOf.
			IList<BarStyle> list = Items;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].BarType == barType)
				{
					return list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the zero-based index of the first BarStyle with the specified bar type.
		/// </summary>
		/// <param name="barType">The type of bar.</param>
		/// <returns>The index of the found BarStyle; otherwise, -1.</returns>
		public int IndexOf(BarType barType)
		{
			IList<BarStyle> list = Items;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].BarType == barType)
				{
					return i;
				}
			}
			return -1;
		}

		#endregion

		#region Methods
		/// <summary>
		/// Removes all items and ensures the all BarSkyle instances are disposed.
		/// </summary>
		public void ClearAndDispose()
		{
			if (Count > 0)
			{
				// Copy the items first so they can be disposed after Clear has detached them from
				// the view. No style is disposed while still in the list.
				BarStyle[] arr = new BarStyle[Count];
				Items.CopyTo(arr, 0);
				Clear();
				for (int i = 0; i < arr.Length; i++)
				{
					arr[i].Dispose();
				}
			}
		}

		/// <summary>
		/// Inserts item into the specified position.
		/// </summary>
		/// <param name="index">The zero-based index of item.</param>
		/// <param name="newItem">BarStyle instance.</param>
		protected override void InsertItem(int index, BarStyle newItem)
		{
			// With no view yet, the item is left as it is; the View setter attaches every item
			// once a view is assigned.
			if (_view != null)
			{
				SetStyleView(newItem);
			}
			base.InsertItem(index, newItem);
		}

		/// <summary>
		/// Replace the element at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index of item.</param>
		/// <param name="newItem">BarStyle instance.</param>
		protected override void SetItem(int index, BarStyle newItem)
		{
			BarStyle bs = Items[index];
			// Storing the same instance again does nothing. Otherwise ClearStyleView would detach
			// the item that was just stored.
			if ((object)bs != (object)newItem)
			{
				if (_view != null)
				{
					SetStyleView(newItem);
				}
				base.SetItem(index, newItem);
				ClearStyleView(bs);
			}
		}

		/// <summary>
		/// Removes the item at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index of item.</param>
		protected override void RemoveItem(int index)
		{
			// Captured before removal, because afterwards the index no longer refers to it.
			BarStyle bs = Items[index];
			base.RemoveItem(index);
			ClearStyleView(bs);
		}

		/// <summary>
		/// Removes all items.
		/// </summary>
		protected override void ClearItems()
		{
			BarStyle[] arr = new BarStyle[Count];
			Items.CopyTo(arr, 0);
			base.ClearItems();
			for (int i = 0; i < arr.Length; i++)
			{
				ClearStyleView(arr[i]);
			}
		}
		#endregion

		#region Internal

		/// <summary>
		/// Assigning a view pushes it to every current item; null detaches them all.
		/// </summary>
		internal RenvaLin View
		{
			set
			{
				_view = value;
				IList<BarStyle> list = Items;
				for (int i = 0; i < list.Count; i++)
				{
					list[i].SetView(value);;
				}
			}
			get
			{
				return _view;
			}
		}

		#endregion

		#region Helper

		private void ClearStyleView(BarStyle bs)
		{
			bs.SetView(null);
		}

		private void SetStyleView(BarStyle bs)
		{
			bs.SetView(_view);;
		}
        #endregion
    }
}
