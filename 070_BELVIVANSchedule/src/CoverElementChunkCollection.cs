/*
 * Chunk list of one cover element that keeps each chunk's Owner in step with membership. Inserted
 * and replacing chunks get this collection's owner; removed, replaced and cleared chunks get null.
 * IsFirst and IsLast depend on this.
 */
namespace BELVIVAN.Schedule
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using C1.Schedule;

	public class CoverElementChunkCollection : C1ObservableCollection<CoverElementChunk>
	{
		#region Fields

		private readonly CoverElement _owner;

		#endregion Fields

		#region Constructors

		public CoverElementChunkCollection(CoverElement owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			this._owner = owner;
		}


		#endregion Constructors

		#region Public

		public CoverElement Owner
		{
			get
			{
				return this._owner;
			}
		}
		#endregion Public

		#region Overrides

		protected override void InsertItem(int index, CoverElementChunk item)
		{
			item.SetOwner(this._owner);
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			this[index].SetOwner(null);
			base.RemoveItem(index);
		}

		/// <summary>
		/// Owners are reset before the base clear, while the items can still be reached by index.
		/// </summary>
		protected override void ClearItems()
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].SetOwner(null);
			}
			base.ClearItems();
		}

		protected override void SetItem(int index, CoverElementChunk item)
		{
			this[index].SetOwner(null);
			item.SetOwner(this._owner);
			base.SetItem(index, item);
		}

		#endregion Overrides
	}
}
