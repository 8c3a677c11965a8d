/*
 * Keeps item styles tied to their layer. Inserting an item gives a parentless style the layer's
 * Style as parent, and a placemark's label style the layer's LabelStyle. Removing or clearing
 * undoes only links that still point at this layer, so a custom parent is left alone.
 */
using System;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a map vector collection.
	/// </summary>
	public class VectorItemsCollection : MapCollectionBase<VectorItem>
	{
		internal override VectorItem CreateNew()
		{
			throw new NotSupportedException();
		}

		internal VectorLayerBase Layer { get; set; }

		internal override void OnInsert(int index, VectorItem item)
		{
			ApplyParentStyle(item);
			base.OnInsert(index, item);
		}

		internal override void OnRemove(int index, VectorItem item)
		{
			RemoveParentStyle(item);
			base.OnRemove(index, item);
		}

		/// <summary>
		/// Parents are detached while the items are still present, before the base clear empties
		/// the collection.
		/// </summary>
		internal override void OnClear()
		{
			foreach (var item in this)
				RemoveParentStyle(item);
			base.OnClear();
		}

		/// <summary>
		/// Does nothing while Layer is unset, so items added before a layer is assigned keep no
		/// parent.
		/// </summary>
		private void ApplyParentStyle(VectorItem item)
		{
			if (Layer != null)
			{
				var s = item.Style;
				if (s.GetParent() == null)
				{
					s.SetParent(Layer.Style);
				}
				if (item.Type == VectorType.Placemark)
				{
					var vp = ((VectorPlacemark)item);
					var ls = vp.LabelStyle;
					if (ls != null && ls.GetParent() == null)
					{
						ls.SetParent(Layer.LabelStyle);
					}
				}
			}
		}

		private void RemoveParentStyle(VectorItem item) 
		{
			if (Layer != null)
			{
				if (item.Style.GetParent() == Layer.Style)
				{
					item.Style.SetParent(null);
				}
				if (item.Type == VectorType.Placemark)
				{
					var vp = ((VectorPlacemark)item);
					if (vp.LabelStyle != null && vp.LabelStyle.GetParent() == Layer.LabelStyle)
					{
						vp.LabelStyle.SetParent(null);
					}
				}
			}
		}
	}
}
