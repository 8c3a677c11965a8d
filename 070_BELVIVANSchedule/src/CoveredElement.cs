/*
 * Wraps one covered FrameworkElement with a lane table that maps each lane index to 0 (free) or 1
 * (busy). Lane assignment reads and fills this table.
 */
namespace BELVIVAN.Schedule
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	public class CoveredElement : DependencyObject
	{
		private FrameworkElement _owner;
		private Dictionary<int, int> _lanes = new Dictionary<int, int>();

		public CoveredElement(FrameworkElement owner)
		{
			if(owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			this._owner = owner;
		}

		public FrameworkElement Owner
		{
			get
			{
				return this._owner;
			}
		}

		internal void ClearLanes()
		{
			this._lanes.Clear();
		}

		/// <summary>
		/// Asking about a lane beyond the table grows it with free lanes up to that index, so this
		/// check changes the table.
		/// </summary>
		internal virtual bool IsBusyLane(int laneNumber, CoverElement el, CoverElementCollection coverElementCollection)
		{
			if (!this._lanes.ContainsKey(laneNumber))
			{
				this.AddLane(laneNumber);
			}
			return this._lanes[laneNumber] == 1;
		}
		/// <summary>
		/// Missing lower lanes are added as free first. A table {0:1} marked at 3 becomes {0:1,
		/// 1:0, 2:0, 3:1}.
		/// </summary>
		internal void SetBusyLane(int number)
		{
			if (this._lanes.ContainsKey(number))
			{
				this._lanes[number] = 1;
			}
			else
			{
				for (int i = this._lanes.Count; i < number; i++)
				{
					if (!this._lanes.ContainsKey(i))
					{
						this._lanes.Add(i, 0);
					}
				}
				this._lanes.Add(number, 1);
			}
		}
		internal void AddLane()
		{
			this._lanes.Add(this._lanes.Count, 0);
		}

		/// <summary>
		/// Adds free lanes from the current count through number inclusive. Nothing is added if the
		/// table already reaches that index.
		/// </summary>
		internal void AddLane(int number)
		{
			for (int i = this._lanes.Count; i <= number; i++)
			{
				this._lanes.Add(i, 0);
			}
		}

		internal int TotalLanes
		{
			get
			{
				return this._lanes.Count;
			}
		}
	}
}
