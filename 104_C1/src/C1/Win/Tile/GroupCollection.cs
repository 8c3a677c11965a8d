using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace C1.Win.Tile
{
	/// <summary>
	/// Represents a collection of tile group objects.
	/// </summary>
	public class GroupCollection : Collection<Group>
	{
		C1TileControl _tc;

		internal GroupCollection(C1TileControl tc)
		{
			_tc = tc;
		}

		/// <summary>
		/// Gets the specified <see cref="Group"/> object, using the group name as the index value.
		/// </summary>
		/// <remarks>Null if no group matches the specified name.</remarks>
		public Group this[string name]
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
		/// Determines whether the collection contains a group with the specified name.
		/// </summary>
		/// <param name="name">The group name to locate in the collection.</param>
		/// <returns>True if the collection contains a group with the specified name; otherwise false.</returns>
		public bool Contains(string name)
		{
			if (name != null)
			{
				IList<Group> items = this.Items;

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
		/// Gets the index of the specified group.
		/// </summary>
		/// <param name="name">The group name.</param>
		/// <returns>The zero-based index of the specified group.</returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				IList<Group> items = this.Items;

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
		/// Removes the first occurrence of the specified group.
		/// </summary>
		/// <param name="name">The group name.</param>
		/// <returns>True if the group was found and removed; otherwise false.</returns>
		public bool Remove(string name)
		{
			int index = this.IndexOf(name);

			if (index < 0)
			{
				return false;
			}

			// RemoveItem is the override, so removing by name also clears checked tiles and marks
			// the control dirty.
			this.RemoveItem(index);
			return true;
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		/// <param name="dispose">If true, disposes the groups.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int count = this.Count;

				if (count > 0)
				{
					Group[] items = new Group[count];
					this.Items.CopyTo(items, 0);
					// base.Clear goes through ClearItems, which also clears transitions and
					// checked tiles before the groups are detached and disposed.
					base.Clear();

					for (int i = 0; i < count; i++)
					{
						Group group = items[i];
						group.SetTileControl(null);
						group.Dispose();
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
		internal void AddDirect(Group group)
		{
			// Skips the checked-tile and container work of InsertItem; only the owner link is set.
			base.InsertItem(this.Count, group);
			group.SetTileControl(_tc);
		}

		// For improved performance on control init.
		internal void RemoveDirect(int index)
		{
			// Skips checked-tile handling and the dirty flag; the caller must keep the control
			// state consistent.
			base.RemoveItem(index);
		}

		// For sorting at runtime (in PPC control), so we cannot modify indexes.
		internal void Sort(Comparison<Group> comparison)
		{
			int count = this.Count;

			if (count > 1)
			{
				Group[] items = new Group[count];
				this.Items.CopyTo(items, 0);
				// Base SetItem is used so that re-placing already owned groups does not hit the
				// already-added check in InitGroup.
				Array.Sort<Group>(items, comparison);

				for (int i = 0; i < count; i++)
				{
					base.SetItem(i, items[i]);
				}
			}
		}

		#endregion

		#region Overrides.

		/// <summary>
		/// Inserts a group into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to insert the element at the beginning of the collection.</param>
		/// <param name="group">The group to insert.</param>
		protected override void InsertItem(int index, Group group)
		{
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}

			// Make sure no selected tiles are visible (shift indexes)
			this.CheckTiles(group, false);

			base.InsertItem(index, group);
			this.InitGroup(group);
		}

		/// <summary>
		/// Replaces the group at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. The index is zero-based. Use 0 (zero) to replace the element at the beginning of the collection.</param>
		/// <param name="group">The group that replaces the collection element at the specified index.</param>
		protected override void SetItem(int index, Group group)
		{
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}

			Group currentGroup = this.Items[index];

			if (group != currentGroup)
			{
				// Make sure no selected tiles are visible (shift indexes)
				this.CheckTiles(group, false);
				// The outgoing group's visible tiles also return to their pending slide show.
				this.CheckTiles(currentGroup, true);

				base.SetItem(index, group);
				this.InitGroup(group);
			}
		}

		/// <summary>
		/// Removes the group at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the group to be removed.</param>
		protected override void RemoveItem(int index)
		{
			// The group is read first because base.RemoveItem drops it from the list.
			Group group = this.Items[index]; // Before base.Remove().

			// The selected tiles of this group should be removed from the control collection.
			this.CheckTiles(group, true);

			base.RemoveItem(index);
			group.SetTileControl(null);
			_tc.SetDirty(false, false);
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		/// <remarks>The transitions and the checked tiles are cleared also.
		/// Also fix the selected tiles.</remarks>
		protected override void ClearItems()
		{
			// Transitions and checked tiles are cleared while the groups are still present.
			_tc.ClearTransitions(); // For performance.
			_tc.ClearCheckedTiles(); // Should be before clearing.
			base.ClearItems();
			_tc.SetDirty(false, false);
		}

		#endregion

		#region Private.

		// Init the specified group.
		private void InitGroup(Group group)
		{
			C1TileControl tc = group.TileControl;

			// A group owned by another control throws; one already owned by this control is
			// accepted again.
			if (tc != null && tc != _tc)
			{
				Util.ThrowAlreadyAdded("Group");
			}

			group.SetTileControl(_tc);

			// If the given group is not on the container of the control, add the group to the container.
			if (group.Site == null && _tc.Site != null)
			{
				IContainer cont = _tc.Site.Container;

				if (cont != null)
				{
					// At design time the group is added to the designer's container under a unique
					// name so it is serialized with the form.
					cont.Add(group, Util.CreateUniqueName(cont, group.StoredName));
				}
			}

			group.SetDirty(true, true);
		}

		// Handle selected tiles for visible and invisible groups.
		private void CheckTiles(Group group, bool remove)
		{
			// Hidden groups and hidden tiles are skipped because their checked state cannot show.
			if (group.Visible)
			{
				TileCollection tiles = group.Tiles;

				for (int i = 0; i < tiles.Count; i++)
				{
					Tile tile = tiles[i];

					if (tile.Visible)
					{
						if (tile.Checked)
						{
							_tc.ClearCheckedTiles(); // This causes tile refreshes.

							// When adding, one clear removes every checked tile, so the loop can
							// stop at the first checked tile.
							if (!remove)
							{
								break;
							}
						}

						// When removing, every visible tile goes back to its pending slide show,
						// not only the checked ones.
						if (remove)
						{
							tile.ToPendingSlideShow();
						}
					}
				}
			}
		}

		#endregion
	}
}
