/*
 * Cover elements of one pane, keyed by their data object, so each data object has at most one.
 * CalculateUI lays them all out in passes.
 */
namespace BELVIVAN.Schedule
{
	using System;
	using System.Collections.ObjectModel;
	using C1.Schedule;

	public class CoverElementCollection : C1ObservableKeyedCollection<object, CoverElement>
	{
		private readonly CoverElementsPane _owner;

		public CoverElementCollection(CoverElementsPane owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			this._owner = owner;
		}

		public CoverElementsPane Owner
		{
			get
			{
				return this._owner;
			}
		}

		/// <summary>
		/// With object keys, an int argument would otherwise pick the inherited key indexer. This
		/// indexer makes it a position.
		/// </summary>
		public new CoverElement this[int index]
		{
			get
			{
				return base[index];
			}
		}

		protected override object GetKeyForItem(CoverElement item)
		{
			return item.DataObject;
		}

		/// <summary>
		/// Chunks are built for every element before any lane is assigned, because lane checks read
		/// other elements' chunk bounds and lanes. Lane padding then runs forward and backward.
		/// Covered elements are shared, so a count raised late in one pass can reach elements
		/// adjusted earlier.
		/// </summary>
		internal void CalculateUI()
		{
			Collection<CoverElement> items = this;
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				items[i].BuildChunks(this._owner);
			}
			for (int i = 0; i < count; i++)
			{
				items[i].AssignLanes(this);
			}
			for (int i = 0; i < count; i++)
			{
				items[i].AdjustLanes();
			}
			for (int i = count - 1; i >= 0; i--)
			{
				items[i].AdjustLanes();
			}
		}
	}
}
