/*
 * Builds a tree of groups over record bookmarks. Each GroupNode's List is either a nested
 * GroupNodeList or, at the leaves, a BookmarkList of record bookmarks. Record counts and first and
 * last records are found by recursing down to those leaves.
 */
using System.Collections.Generic;
using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
	// node at index 0 is pseudo-node that corresponds to detail section
	internal class GroupNode
	{
		public GroupNodeList ParentList;
		public bool Filtered;
		public object SortExpressionValue;

		// has valid value only if it's not pseudo-node
		public object Value;
		public IGroupNodeList List;

		public GroupNode(GroupNodeList parentList)
		{
			ParentList = parentList;
		}

		/// <summary>
		/// True when the children are further groups rather than a leaf bookmark list.
		/// </summary>
		public bool HasSubGroups { get { return List is GroupNodeList; } }
	}

	internal class GroupNodeList : List<GroupNode>, IGroupNodeList
	{
		public GroupNode GetNode(int index)
		{
			return this[index];
		}

		public int GetRecordCount()
		{
			int count = 0;
			foreach (GroupNode node in this)
			{
				count += node.List.GetRecordCount();
			}
			return count;
		}

		public int GetFirstRecord()
		{
			return this[0].List.GetFirstRecord();
		}

		public int GetLastRecord()
		{
			return this[Count - 1].List.GetLastRecord();
		}

		/// <summary>
		/// Counts levels by following only the first node down. For example, a first node holding a
		/// GroupNodeList whose first node holds a BookmarkList gives 2.
		/// </summary>
		public int GetLevelCount()
		{
			int count = 1;
			GroupNode node = this[0];
			while (node.HasSubGroups)
			{
				count++;
				node = ((GroupNodeList)node.List)[0];
			}
			return count;
		}

		// use binary search to locate object
		// NOTE: search works only if list is sorted in proper manner.
		// otherwise result is unpredictable.
		public bool FindObjectIndex(ReportScriptContextBase sc, object v, SortEnum sort, out int index)
		{
			if (Count == 0)
			{
				index = 0;
				return false;
			}
			if (sort == SortEnum.None)
			{
				// With no sort order the search is linear. On a miss, index ends equal to Count.
				index = 0;
				while (index < Count)
				{
					if (sc.ScriptEngine.Compare(this[index].Value, v) == 0)
						return true;
					index++;
				}
				return false;
			}
			int low = 0;
			int high = Count - 1;
			do
			{
				index = ((high - low) / 2) + low;
				int res = sc.ScriptEngine.Compare(this[index].Value, v);
				// Negating the result lets descending lists use the same halving steps.
				if (sort == SortEnum.Descending)
					res = -res;
				if (res == 0)
					return true;
				if (res < 0)
					low = index + 1;
				else
					high = index - 1;
			} while (low <= high);
			// On a miss, index is where v would be inserted to keep the order. For example, with
			// ascending values 1,3,5 and v=4, low ends at 2.
			index = low;
			return false;
		}
	}

	internal class BookmarkList : List<int>, IGroupNodeList
	{
		public int GetRecordCount()
		{
			return Count;
		}

		public int GetFirstRecord()
		{
			return this[0];
		}

		public int GetLastRecord()
		{
			return this[Count - 1];
		}

		public GroupNode GetNode(int index)
		{
			throw new System.NotImplementedException("Should never be here");
		}
	}
}
