#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Collection of BarStyle objects.
	/// </summary>
	[ListBindable(false)]
	public class BarStyleCollection : BindingList<BarStyle>
	{
		private RenvaLin _view;

		/// <summary>
		/// Writes nothing at all for an empty collection, so an empty element is never produced;
		/// Load must tolerate the element being absent.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{
			if (this.Count > 0)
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
			// Existing styles are disposed before loading, so a load replaces the collection
			// rather than appending to it.
			ClearAndDispose();
			foreach (XmlNode item in node.ChildNodes)
			{
				// Only "barStyle" elements are read; whitespace, comments and other element names
				// are skipped.
				if ((item.NodeType == XmlNodeType.Element) && (item.Name == "barStyle"))
				{
					var o = new BarStyle();
					o.Load(item);
					this.Add(o);
				}
			}
		}

		/// <summary>
		/// Searches the bar style collection for a <see cref="BarStyle"/> with the given <see cref="BarType"/>.
		/// </summary>
		/// <param name="barType">BarType you want to find.</param>
		public BarStyle Search(BarType barType)
		{
			// Returns the first match only; if two styles share a BarType, later ones are never
			// found here.
			IList<BarStyle> items = this.Items;
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].BarType == barType)
				{
					return items[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the index of the given <see cref="BarStyle"/> object with the specified <see cref="BarType"/> or -1 if not found.
		/// </summary>
		/// <param name="barType">BarType you want to find.</param>
		public int IndexOf(BarType barType)
		{
			IList<BarStyle> items = this.Items;
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].BarType == barType)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Clears All <see cref="BarStyle"/> objects and dispose them.
		/// </summary>
		public void ClearAndDispose()
		{
			if (this.Count > 0)
			{
				// Items are copied out before Clear so each can still be disposed after the list
				// no longer holds it.
				BarStyle[] array = (BarStyle[])Array.CreateInstance(typeof(BarStyle), this.Count);
				Items.CopyTo(array, 0);
				this.Clear();
				for (int i = 0; i < array.Length; i++)
				{
					array[i].Dispose();
				}
			}
		}

		/// <summary>
		/// Inserts a <see cref="BarStyle"/> object into the collection.
		/// </summary>
		protected override void InsertItem(int index, BarStyle newItem)
		{
			if (_view != null)
			{
				SetStyleView(newItem);
			}
			base.InsertItem(index, newItem);
		}

		/// <summary>
		/// Replaces the item at the specified index.
		/// </summary>
		protected override void SetItem(int index, BarStyle newItem)
		{
			// Replacing an item with the same instance does nothing, so its view is not cleared
			// and no change event is raised.
			var old = this.Items[index];
			if (old != newItem)
			{
				if (_view != null)
				{
					SetStyleView(newItem);
				}
				base.SetItem(index, newItem);
				// The old item is detached only after the new one is in place, so the slot never
				// holds a style without a view.
				ClearStyleView(old);
			}
		}

		protected override void RemoveItem(int index)
		{
			var old = this.Items[index];
			base.RemoveItem(index);
			ClearStyleView(old);
		}

		protected override void ClearItems()
		{
			// Snapshot taken before base.ClearItems empties Items, otherwise there would be
			// nothing left to detach.
			BarStyle[] array = (BarStyle[])Array.CreateInstance(typeof(BarStyle), this.Count);
			Items.CopyTo(array, 0);
			base.ClearItems();
			for (int i = 0; i < array.Length; i++)
			{
				ClearStyleView(array[i]);
			}
		}

		internal RenvaLin View
		{
			get
			{
				return _view;
			}
			// Pushes the new view into every current style; passing null detaches them all.
			set
			{
				_view = value;
				var items = this.Items;
				for (int i = 0; i < items.Count; i++)
				{
					items[i].SetView(value);
				}
			}
		}

		private void ClearStyleView(BarStyle bs)
		{
			bs.SetView(null);
		}

		private void SetStyleView(BarStyle bs)
		{
			bs.SetView(_view);
		}
	}

}
