using System;
using System.Collections.Generic;

namespace BELVIVAN.Report
{
    /// <summary>
    /// GroupNode is a node that represents a single group instance.
    /// Since every group node except leaf (bottom level) aggregates
    /// several lower level groups node, it has List property that points
    /// to its child groups.
    /// </summary>
    class GroupNode
    {
        public GroupNodeList ParentList;
        public bool Filtered;           // true if it failed to satisfy the grouping filtering criteria
        public object SortExpressionValue; // null if sorting is not turned on for this node
        public object Value;            // group value that this node represents        
        public IGroupNodeList List;     // either child list or BookmarkList if it's the deepest group
       

        public GroupNode(GroupNodeList parentList)
        {
            ParentList = parentList;
        }

        /// <summary>
        /// False for the deepest level, whose List is a BookmarkList of record positions.
        /// </summary>
        public bool HasSubGroups
        {
            get { return (List as GroupNodeList) != null; }
        }
    }

    /// <summary>
    /// Describes a node group of the data report
    /// (mapped over a single group definition hiearchy level )
    /// </summary>
    class GroupNodeList : List<GroupNode>, IGroupNodeList
    {
        /// <summary>
        /// Get nth child
        /// </summary>
        /// <param name="index">index of child starting with 0</param>
        /// <returns></returns>
        public GroupNode GetNode(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Get number of records contained in this report node, including all child groups recursively.
        /// </summary>
        /// <returns></returns>
        public int GetRecordCount()
        {
            int cnt = 0;
            foreach (GroupNode child in this)
            {
                // Recurses down to the BookmarkList of each leaf group and sums their counts.
                cnt += child.List.GetRecordCount();
            }
            return cnt;
        }

        /// <summary>
        /// Gets the bookmark of the first record contained in this report node.
        /// </summary>
        /// <returns></returns>
        public int GetFirstRecord()
        {
            // Assumes the list is not empty; an empty list throws.
            return this[0].List.GetFirstRecord();
        }

        /// <summary>
        /// Gets the bookmark of the last record contained in this report node.
        /// </summary>
        /// <returns></returns>
        public int GetLastRecord()
        {
            return this[this.Count - 1].List.GetLastRecord();
        }

        /// <summary>
        /// Returns number of grouping levels that are contained within this node
        /// </summary>
        /// <returns></returns>
        public int GetLevelCount()
        {
            // Follows only the first child at each level, so all branches are assumed to have the
            // same depth.
            int levelCount = 1;
            var node = this[0];
            while (node.HasSubGroups)
            {
                levelCount++;
                node = ((GroupNodeList)node.List)[0];
            }
            return levelCount;
        }

        /// <summary>
        /// Tries to find object in group node list.
        /// If list has the object at index i, then the method will return true and sets index = i.
        /// If list does not have the object then the method will return false and index will be set
        /// to the 'potential' insertion index for this object assuming that the list is sorted in the given order.
        /// </summary>
        /// <param name="v">Object to find</param>
        /// <param name="sort">Sort direction</param>
        /// <param name="index">Index returned</param>
        /// <returns>Returns true if object was found</returns>
        public bool FindObjectIndex(Report.ScriptEngine.ReportScriptContextBase sc, object v, SortEnum sort, out int index)
        {
            // An empty list never contains the value; insertion point is 0.
            if (Count == 0)
            {
                index = 0;
                return false;
            }

            // Linear search on no sorting; on failure index ends at Count, meaning append.
            if (sort == 0)
            {
                // if no sorting requested, do a linear search
                index = 0;
                while (index < Count)
                {
                    if (sc.ScriptEngine.Compare(this[index].Value, v) == 0)
                        return true;
                    index++;
                }
                return false;
            }
            
            int first = 0, last = Count - 1;
            do
            {
                // Midpoint written as (last - first) / 2 + first so it stays in range; for
                // first=2, last=7 it gives 4.
                index = ((last - first) / 2) + first;
                int comp = sc.ScriptEngine.Compare(this[index].Value, v);
                // Negating the comparison lets one ascending search serve descending lists too.
                if (sort == SortEnum.Descending)
                    comp = -comp;
                if (comp == 0)
                    return true;
                else if (comp < 0)
                    first = index + 1;
                else
                    last = index - 1;
            }
            while (first <= last);

            // first is where the value would be inserted to keep the order; e.g. searching 5 in
            // [1,3,7] ends with index 2.
            index = first;
            return false;
        }
    }

    /// <summary>
    /// Describes a list of bookmarks. It implements IGroupNodeList interface
    /// to provide a uniform access to the bottom group list as well as
    /// intermediates groups.
    /// </summary>
    partial class BookmarkList : List<int>, IGroupNodeList
    {
        /// <summary>
        /// Record positions of one leaf group, in the order they were added.
        /// </summary>
        public int GetRecordCount()
        {
            return Count;
        }

        public int GetFirstRecord()
        {
            // Both ends assume at least one bookmark; an empty list throws.
            return this[0];
        }

        public int GetLastRecord()
        {
            return this[Count - 1];
        }

        public GroupNode GetNode(int index)
        {
            // A bookmark list has no child groups, so this must not be called on a leaf.
            throw new NotImplementedException("Should never be here");
        }
    }       
}
