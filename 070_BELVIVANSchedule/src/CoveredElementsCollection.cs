/*
 * Covered elements keyed by their FrameworkElement. Finds a lane free across all members, and
 * compares membership with a plain element list.
 */
namespace BELVIVAN.Schedule
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Controls;
	using C1.Schedule;
	using System.Windows;

	public class CoveredElementsCollection : C1ObservableKeyedCollection<FrameworkElement, CoveredElement>
	{
		internal void ClearLanes()
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].ClearLanes();
			}
		}

		/// <summary>
		/// Checks lane by lane up to TotalLanes and returns the lowest lane no member reports busy.
		/// If every lane is taken, a new lane is appended to each member. The result is then marked
		/// busy in all members. With no members, TotalLanes is −1 and so is the result.
		/// </summary>
		internal int GetFreeLane(CoverElement el, CoverElementCollection coverElementCollection)
		{
			int lanes = this.TotalLanes;
			int freeLane = -1;
			for (int i = 0; i < lanes; i++)
			{
				bool detectlane = true;
				for (int j = 0; j < this.Count; j++)
				{
					if (this[j].IsBusyLane(i, el, coverElementCollection))
					{
						detectlane = false;
						break;
					}				
				}
				if (detectlane)
				{
					freeLane = i;
					break;
				}
			}

			if (freeLane == -1)
			{
				freeLane = lanes;
				for (int i = 0; i < this.Count; i++)
				{
					this[i].AddLane();
				}
			}
			for (int i = 0; i < this.Count; i++)
			{
				this[i].SetBusyLane(freeLane);
			}

			return freeLane;
		}

		protected override FrameworkElement GetKeyForItem(CoveredElement item)
		{
			return item.Owner;
		}

		internal ICollection<FrameworkElement> Elements
		{
			get
			{
				return this.Dictionary.Keys;
			}
		}
		/// <summary>
		/// Largest lane count among the members, or −1 when there are none.
		/// </summary>
		internal int TotalLanes
		{
			get
			{
				int maxlanes = -1;
				for (int i = 0; i < this.Count; i++)
				{
					int l = this[i].TotalLanes;
					if (l > maxlanes)
					{
						maxlanes = l;
					}
				}
				return maxlanes;
			}
		}

		/// <summary>
		/// True when the counts match and every owner is in the list; order is ignored.
		/// </summary>
		internal bool IsEqualCollection(IList<FrameworkElement> coll)
		{
			if (this.Count == coll.Count)
			{
				foreach (CoveredElement ce in this.Items)
				{
					if (!coll.Contains(ce.Owner))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}
}
