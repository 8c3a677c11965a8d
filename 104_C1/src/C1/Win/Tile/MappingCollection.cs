using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Win.Tile
{
	/// <summary>
	/// Represents a collection of data mapping objects.
	/// </summary>
	public class MappingCollection : Collection<PropertyMapping>
	{
		C1TileControl _tc;

		internal MappingCollection(C1TileControl tc)
		{
			_tc = tc;
		}

		/// <summary>
		/// Gets the specified <see cref="PropertyMapping"/> object, using the tile property as the index value.
		/// </summary>
		/// <remarks>Null if no mapping matches the specified tile property.</remarks>
		public PropertyMapping this[TileProperty tileProperty]
		{
			get
			{
				int index = this.IndexOf(tileProperty);

				if (index >= 0)
				{
					return this[index];
				}

				return null;
			}
		}

		/// <summary>
		/// Determines whether the collection contains a mapping with the specified tile property.
		/// </summary>
		/// <param name="tileProperty">The tile property to locate in the collection.</param>
		/// <returns>True if the collection contains a mapping with the specified tile property; otherwise false.</returns>
		public bool Contains(TileProperty tileProperty)
		{
			// None is never matched, so unassigned mappings cannot be found by property; the first
			// match wins when duplicates exist.
			if (tileProperty != TileProperty.None)
			{
				IList<PropertyMapping> items = this.Items;

				for (int i = 0; i < items.Count; i++)
				{
					if (tileProperty == items[i].TileProperty)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the index of the specified mapping.
		/// </summary>
		/// <param name="tileProperty">The tile property.</param>
		/// <returns>The zero-based index of the specified mapping.</returns>
		public int IndexOf(TileProperty tileProperty)
		{
			if (tileProperty != TileProperty.None)
			{
				IList<PropertyMapping> items = this.Items;

				for (int i = 0; i < items.Count; i++)
				{
					if (tileProperty == items[i].TileProperty)
					{
						return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Removes the first occurrence of the specified mapping.
		/// </summary>
		/// <param name="tileProperty">The tile property.</param>
		/// <returns>True if the mapping was found and removed; otherwise false.</returns>
		public bool Remove(TileProperty tileProperty)
		{
			int index = this.IndexOf(tileProperty);

			if (index < 0)
			{
				return false;
			}

			// Removal does not detach the mapping from the control, so it cannot then be added to
			// a different control.
			this.RemoveItem(index);
			return true;
		}

		#region Overrides.

		/// <summary>
		/// Inserts a mapping into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to insert the element at the beginning of the collection.</param>
		/// <param name="pm">The mapping to insert.</param>
		protected override void InsertItem(int index, PropertyMapping pm)
		{
			if (pm == null)
			{
				throw new ArgumentNullException("pm");
			}

			this.InitMapping(pm);
			base.InsertItem(index, pm);
		}

		/// <summary>
		/// Replaces the mapping at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to replace the element at the beginning of the collection.</param>
		/// <param name="pm">The mapping that replaces the collection element at the specified index.</param>
		protected override void SetItem(int index, PropertyMapping pm)
		{
			if (pm == null)
			{
				throw new ArgumentNullException("pm");
			}

			// The replaced mapping keeps its control link.
			this.InitMapping(pm);
			base.SetItem(index, pm);
		}

		#endregion

		#region Private.

		// Init the specified mapping.
		private void InitMapping(PropertyMapping pm)
		{
			C1TileControl tc = pm.TileControl;

			// A mapping owned by another control throws; one already owned by this control is
			// accepted again.
			if (tc != null && tc != _tc)
			{
				Util.ThrowAlreadyAdded("PropertyMapping");
			}

			pm.SetTileControl(_tc);
		}

		#endregion
	}
}
