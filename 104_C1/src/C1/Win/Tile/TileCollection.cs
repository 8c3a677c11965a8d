using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace C1.Win.Tile
{
	/// <summary>
	/// Represents a collection of tile objects.
	/// </summary>
	public class TileCollection : Collection<Tile>
	{
		Group _group;

		internal TileCollection(Group group)
		{
			_group = group;
		}

		/// <summary>
		/// Gets the specified <see cref="Tile"/> object, using the tile name as the index value.
		/// </summary>
		/// <remarks>Null if no tile matches the specified name.</remarks>
		public Tile this[string name]
		{
			get
			{
				int index = this.IndexOf(name);
				
				if (index >= 0)
				{
					return this[index];
				}

				return null;
			}
		}

		/// <summary>
		/// Determines whether the collection contains a tile with the specified name.
		/// </summary>
		/// <param name="name">The tile name to locate in the collection.</param>
		/// <returns>True if the collection contains a tile with the specified name; otherwise false.</returns>
		public bool Contains(string name)
		{
			if (name != null)
			{
				IList<Tile> items = this.Items;

				for (int i = 0; i < items.Count; i++)
				{
					if (name.Equals(items[i].Name))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the index of the specified tile.
		/// </summary>
		/// <param name="name">The tile name.</param>
		/// <returns>The zero-based index of the specified tile.</returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				IList<Tile> items = this.Items;

				for (int i = 0; i < items.Count; i++)
				{
					if (name.Equals(items[i].Name))
					{
						return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Removes the first occurrence of the specified tile.
		/// </summary>
		/// <param name="name">The tile name.</param>
		/// <returns>True if the tile was found and removed; otherwise false.</returns>
		public bool Remove(string name)
		{
			int index = this.IndexOf(name);

			if (index < 0)
			{
				return false;
			}

			// RemoveItem is the override, so removing by name also clears checked tiles and
			// detaches the tile.
			this.RemoveItem(index);
			return true;
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		/// <param name="dispose">If true, disposes the tiles.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int count = this.Count;

				if (count > 0)
				{
					Tile[] items = new Tile[count];
					this.Items.CopyTo(items, 0);
					// base.Clear goes through ClearItems, which clears checked tiles and group
					// links before the tiles are disposed.
					base.Clear();

					for (int i = 0; i < count; i++)
					{
						items[i].Dispose();
					}

					return;
				}
			}
			else
			{
				if (this.Count > 0)
				{
					base.Clear();
				}
			}
		}

		#region Internal.

		// For improved performance on control init.
		internal void AddDirect(Tile tile)
		{
			// Skips the already-added check, checked-tile handling and the designer container; the
			// tile's group is simply set.
			base.InsertItem(this.Count, tile);
			tile.SetGroup(_group);
		}

		// For improved performance on control init.
		internal void ClearDirect()
		{
			// Leaves each tile's group link as it was and does not mark the group dirty.
			base.ClearItems();
		}

		// For sorting at runtime (in PPC control), so we cannot modify indexes.
		internal void Sort(Comparison<Tile> comparison)
		{
			int count = this.Count;

			if (count > 1)
			{
				Tile[] items = new Tile[count];
				this.Items.CopyTo(items, 0);
				Array.Sort<Tile>(items, comparison);

				for (int i = 0; i < count; i++)
				{
					// Base SetItem is used so the reorder does not detach tiles or hit the
					// already-added check.
					base.SetItem(i, items[i]);
				}
			}
		}

		#endregion

		#region Overrides.

		/// <summary>
		/// Inserts a tile into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to insert the element at the beginning of the collection.</param>
		/// <param name="tile">The tile to insert.</param>
		protected override void InsertItem(int index, Tile tile)
		{
			if (tile == null)
			{
				throw new ArgumentNullException("tile");
			}

			// Make sure no selected tiles are visible (shift indexes)
			this.CheckTile(tile, false);

			base.InsertItem(index, tile);
			this.InitTile(tile);
		}

		/// <summary>
		/// Replaces the tile at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to replace the element at the beginning of the collection.</param>
		/// <param name="tile">The tile that replaces the collection element at the specified index.</param>
		protected override void SetItem(int index, Tile tile)
		{
			if (tile == null)
			{
				throw new ArgumentNullException("tile");
			}

			Tile currentTile = this.Items[index];

			if (tile != currentTile)
			{
				// Make sure no selected tiles are visible (shift indexes)
				this.CheckTile(tile, false);
				// The outgoing tile also goes back to its pending slide show.
				this.CheckTile(currentTile, true);

				base.SetItem(index, tile);

				// The old tile's group is cleared before InitTile, though for a different tile,
				// because InitTile throws for any tile that already has a group.
				currentTile.SetGroup(null);
				this.InitTile(tile);
			}
		}

		/// <summary>
		/// Removes the tile at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the tile to be removed.</param>
		protected override void RemoveItem(int index)
		{
			// The tile is read first because base.RemoveItem drops it from the list.
			Tile tile = this.Items[index]; // Before base.Remove().

			// The selected tiles of this group should be removed from the control collection.
			this.CheckTile(tile, true);

			base.RemoveItem(index);
			tile.SetGroup(null);
			_group.SetDirty(true, false);
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		/// <remarks>Also fix the selected tiles.</remarks>
		protected override void ClearItems()
		{
			int count = this.Items.Count;

			if (count > 0)
			{
				Tile[] items = new Tile[count];
				this.Items.CopyTo(items, 0);

				// Per-tile checks run only for a visible group, and before the list is emptied.
				if (_group.Visible)
				{
					for (int i = 0; i < count; i++)
					{
						this.CheckTile(items[i], true);
					}

				}

				base.ClearItems();

				for (int i = 0; i < count; i++)
				{
					items[i].SetGroup(null);
				}

				_group.SetDirty(true, false);

			}
		}

		#endregion

		#region Private.

		// Init the specified tile.
		private void InitTile(Tile tile)
		{
			// Any existing group, even this one, throws, so a tile can be in only one group and
			// only once.
			if (tile.Group != null)
			{
				Util.ThrowAlreadyAdded("Tile");
			}

			tile.SetGroup(_group);

			// If the given tile is not on the container of the control, add the tile to the container.
			if (tile.Site == null && _group.Site != null)
			{
				IContainer cont = _group.Site.Container;

				if (cont != null)
				{
					// At design time the tile joins the group's container under a unique name so
					// it is serialized.
					cont.Add(tile, Util.CreateUniqueName(cont, tile.StoredName));
				}
			}

			tile.SetDirtySize();
		}

		// Handle selected tiles for visible and invisible groups.
		private void CheckTile(Tile tile, bool remove)
		{
			if (tile.Visible && _group.Visible)
			{
				C1TileControl tc = _group.TileControl;

				// A group not yet attached to a control has no checked tiles to clear.
				if (tc != null)
				{
					if (tile.Checked)
					{
						tc.ClearCheckedTiles(); // This causes the tile to refresh.
					}

					if (remove)
					{
						tile.ToPendingSlideShow();
					}
				}
			}
		}

		#endregion
	}
}
