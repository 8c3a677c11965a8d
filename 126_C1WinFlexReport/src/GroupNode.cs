/*
 * Holds the tree built for report grouping. Each GroupNode carries one group's value, its sort
 * value and a filter flag. It also holds a child List, which is either a further GroupNodeList for
 * the next grouping level or a BookmarkList of record bookmarks at the leaf level. Both list types
 * implement IGroupNodeList, so record counts and first and last bookmarks are found by recursing
 * down to the leaf lists. FindObjectIndex finds a value within one level, by a linear scan when
 * the level is unsorted and by binary search when it is kept in sort order.
 */
using System.Collections.Generic;
using System;

namespace C1.Win.FlexReport
{
    class GroupNode
    {
        public GroupNodeList ParentList;
        public bool Filtered;
        public object SortExpressionValue;
        public object Value;
        public IGroupNodeList List;

        public GroupNode(GroupNodeList parentList)
        {
            ParentList = parentList;
        }

        public bool HasSubGroups
        {
            get
            {
                return (List is GroupNodeList);
            }
        }
    }

    class GroupNodeList : List<GroupNode>, IGroupNodeList
    {
        public GroupNode GetNode(int index)
        {
            return this[index];
        }

        public int GetRecordCount()
        {
            int count = 0;
            // Sums the leaf counts through every branch, however deep.
            foreach (GroupNode item in this)
            {
                count += item.List.GetRecordCount();
            }
            return count;
        }

        public int GetFirstRecord()
        {
            // Requires a non-empty level; indexing an empty list throws.
            return this[0].List.GetFirstRecord();
        }

        public int GetLastRecord()
        {
            return this[Count - 1].List.GetLastRecord();
        }

        public int GetLevelCount()
        {
            // Counts levels by following only the first node at each level. For example, a first
            // node holding a GroupNodeList whose first node holds a BookmarkList gives 2.
            int count = 1;
            GroupNode current = this[0];
            while (current.HasSubGroups)
            {
                count++;
                current = ((GroupNodeList)current.List)[0];
            }
            return count;
        }

        public bool FindObjectIndex(C1.Win.FlexReport.ScriptEngine.ReportScriptContextBase sc, object v, SortEnum sort, out int index)
        {
            if (Count == 0)
            {
                index = 0;
                return false;
            }

            if (sort == SortEnum.None)
            {
                for (index = 0; index < Count; index++)
                {
                    if (sc.ScriptEngine.Compare(this[index].Value, v) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            int l = 0, r = Count - 1;
            do
            {
                // Midpoint written as (r - l) / 2 + l rather than (l + r) / 2.
                index = (r - l) / 2 + l;
                int mi = sc.ScriptEngine.Compare(this[index].Value, v);
                if (sort == SortEnum.Descending)
                {
                    // Negating the comparison lets the same ascending search run over a descending
                    // level.
                    mi = -mi;
                }
                if (mi == 0)
                {
                    return true;
                }
                if (mi < 0)
                {
                    l = index + 1;
                }
                else
                {
                    r = index - 1;
                }
            } while (l <= r);
            // On a miss, l is the place where v would go to keep the order. For 10, 20, 30
            // ascending and v = 25: index 1 gives l = 2, index 2 gives r = 1, and the search
            // returns 2.
            index = l;
            return false;
        }
    }

    class BookmarkList : List<int>, IGroupNodeList
    {
        public int GetRecordCount()
        {
            return this.Count;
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
            // Leaf lists hold bookmarks, not nodes, so callers check HasSubGroups before asking
            // for a node.
            throw new NotImplementedException("Should never be here");
        }
    }
}
