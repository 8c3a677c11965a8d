using System;
using System.Collections.Generic;

using BELVIVAN.Report.ScriptEngine;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Base class for all DataHandler classes.
    /// </summary>
    public abstract class DataHandler : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataHandler"/> class.
        /// </summary>
        protected DataHandler() { }

        /// <summary>
        /// Finalizer for <see cref="DataHandler"/>.
        /// </summary>
        ~DataHandler()
        {
            // The finalizer calls the virtual Dispose, so an override also runs when the handler
            // is collected without an explicit Dispose. Since Dispose does not suppress
            // finalization, an override may run twice and must tolerate that.
            Dispose();
        }

        #region Abstract data access members

        /// <summary>
        /// Tests if the data handler is on the first position.
        /// </summary>
        public abstract bool BOF();

        /// <summary>
        /// Tests if the data handler is on the position following the last one.
        /// </summary>
        public abstract bool EOF();

        /// <summary>
        /// Moves to the first position.
        /// </summary>
        public abstract void MoveFirst();

        /// <summary>
        /// Moves to the last position.
        /// </summary>
        public abstract void MoveLast();

        /// <summary>
        /// Moves to the previous position.
        /// </summary>
        public abstract void MovePrevious();

        /// <summary>
        /// Moves to the next position.
        /// </summary>
        public abstract void MoveNext();

        /// <summary>
        /// Returns a bookmark for the current position.
        /// </summary>
        public abstract int GetBookmark();

        /// <summary>
        /// Moves to a position corresponding to the bookmark.
        /// </summary>
        public abstract void SetBookmark(int bookmark);

        /// <summary>
        /// Returns the number of records in the data source.
        /// </summary>
        public abstract int Count { get; }

        #endregion

        #region data handling methods

        /// <summary>
        /// Grouping data, the groups and the regarding bookmarks of the instances are
        /// stored in the returned list. The regarding data of the instance can be re-created
        /// with the set of bookmarks regarding this instance.
        /// </summary>
        internal virtual GroupNodeList Group(GroupDefList grouping, 
            BELVIVAN.Report.ScriptEngine.ReportScriptContextBase sc)
        {
            if (grouping == null || grouping.Count <= 0) return null;

            // First, go to the first instance
            MoveFirst();
            // Returns null, not an empty list, both when there is no grouping and when the source
            // has no records.
            if (this.EOF()) return null; // No instances, no grouping!

            // The flags are reset on each call because phase 1 only ever sets them. Phases 4 and 5
            // run only when some definition has a sort or filter expression.
            grouping.HasSortExpressions = false;
            grouping.HasFilterExpressions = false;

            // PHASE (1) OF GROUPING: Parsing expressions and checking for exceptions
            foreach (GroupDef def in grouping)
            {
                if (string.IsNullOrEmpty(def.Expression)) def.ExpressionInfo = null;
                else
                {
                    // Every expression is parsed before any record is visited, so an invalid one
                    // throws DataAccessException without building a partial tree.
                    def.ExpressionInfo = sc.Parse(def.Expression);
                    if (def.ExpressionInfo == null)
                    {
                        throw new DataAccessException(
                            string.Format(BELVIVAN.Report.Strings.DataSourceGroupExpressionInvalid, 
                            def.GroupName, def.Expression));
                    }
                }

                // A sort expression is ignored when Sorting is None.
                if (def.Sorting != SortEnum.None && !string.IsNullOrEmpty(def.SortExpression))
                {
                    def.SortExpressionInfo = sc.Parse(def.SortExpression);
                    if (def.SortExpressionInfo == null)
                    {
                        throw new DataAccessException(
                            string.Format(BELVIVAN.Report.Strings.DataSourceGroupSortExpressionInvalid, 
                            def.GroupName, def.SortExpression));
                    }
                    grouping.HasSortExpressions = true;
                }

                if (!string.IsNullOrEmpty(def.FilterExpression))
                {
                    def.FilterExpressionInfo = sc.Parse(def.FilterExpression);
                    if (def.FilterExpressionInfo == null)
                    {
                        throw new DataAccessException(
                            string.Format(BELVIVAN.Report.Strings.DataSourceGroupFilterExpressionInvalid, 
                            def.GroupName, def.FilterExpression));
                    }
                    grouping.HasFilterExpressions = true;
                }
            }

            // PHASE (2) OF GROUPING: Creating the tree
            // The result tree
            GroupNodeList result = new GroupNodeList();

            // PHASE (3) OF GROUPING: Creating the list of bookmarks
            // The last group of the grouping must be different from the others:
            // instead of a list of instances there is a list of bookmarks.
            int lastGroupIndex = grouping.Count - 1;
            // Each record descends one level per group definition and creates any missing nodes on
            // the way. Its bookmark lands in the leaf node. Example with G1 (with expression) and
            // G2 (without): records whose G1 values are A, B, A give root nodes A and B, and A's
            // single total node holds the bookmarks of the first and third records.
            while (!this.EOF())
            {
                GroupNodeList currentList = result;
                
                // For all groups in the grouping
                for (int g = 0; g < lastGroupIndex; g++)
                {
                    GroupDef groupDef = grouping[g];
                    
                    GroupNode currentGroup;
                    // A definition without an expression puts every record into one node with a
                    // null value, created on first use.
                    if (groupDef.ExpressionInfo == null)
                    {
                        // Groups without an expression have only a single "total" group node
                        if (currentList.Count <= 0) 
                        {
                            currentGroup = new GroupNode(currentList) { Value = null };
                            currentGroup.List = new GroupNodeList();
                            currentList.Add(currentGroup);
                        }
                        else
                            currentGroup = currentList[0];
                    }
                    else
                    {
                        object val;
                        sc.Evaluate(groupDef.ExpressionInfo.Expression, null, out val);
                        int groupIndex;
                        // The lookup either finds the node with an equal value or yields the index
                        // at which a new node keeps the list in order. With a sort expression the
                        // nodes are ordered ascending by group value here, then reordered by the
                        // sort expression value in phase 4.
                        if (currentList.FindObjectIndex(sc, val,
                            groupDef.SortExpressionInfo != null ? SortEnum.Ascending : groupDef.Sorting,
                            out groupIndex))
                        {
                            currentGroup = currentList[groupIndex];
                        }
                        else
                        {
                            currentGroup = new GroupNode(currentList) { Value = val };
                            currentGroup.List = new GroupNodeList();
                            currentList.Insert(groupIndex, currentGroup);
                        }
                    }

                    // Intermediate levels always hold a GroupNodeList and only the last level
                    // holds a BookmarkList. The casts here and in the sorting, filtering and
                    // removal passes depend on that split.
                    currentList = (GroupNodeList)currentGroup.List;
                }

                // Process the last group (or the only group if there is one group only)
                GroupDef lastGroupDef = grouping[lastGroupIndex];
                GroupNode lastGroup;
                if (lastGroupDef.ExpressionInfo == null)
                {
                    if (currentList.Count <= 0)
                    {
                        lastGroup = new GroupNode(currentList) { Value = null };
                        lastGroup.List = new BookmarkList();
                        currentList.Add(lastGroup);
                    }
                    else
                        lastGroup = currentList[0];
                }
                else
                {
                    object val;
                    sc.Evaluate(lastGroupDef.ExpressionInfo.Expression, null, out val);
                    int groupIndex;
                    if (currentList.FindObjectIndex(sc, val,
                        lastGroupDef.SortExpressionInfo != null ? SortEnum.Ascending : lastGroupDef.Sorting,
                        out groupIndex))
                    {
                        lastGroup = currentList[groupIndex];
                    }
                    else
                    {
                        lastGroup = new GroupNode(currentList) { Value = val };
                        lastGroup.List = new BookmarkList();
                        currentList.Insert(groupIndex, lastGroup);
                    }
                }

                // Add the bookmark of the instance to this node
                ((BookmarkList)lastGroup.List).Add(this.GetBookmark());

                // Next!
                MoveNext();
            }

            // PHASE (4) OF GROUPING: Sorting the tree
            if (grouping.HasSortExpressions)
                ApplyGroupSorting(grouping, 0, result, sc);

            // PHASE (5) OF GROUPING: Filtering the tree
            if (grouping.HasFilterExpressions)
            {
                // Filtering first marks nodes across the whole tree and only then removes them, so
                // the removal pass sees every Filtered flag.
                ApplyGroupFilter(grouping, 0, result, sc);
                RemoveFilteredInstances(grouping, 0, result);
            }

            return result;
        }
        
        /// <summary>
        /// Method calculates the sort expression values for each group. Also sorts all the subgroups of the
        /// root level.
        /// </summary>
        private void ApplyGroupSorting(GroupDefList grouping, int groupIndex,
            GroupNodeList groupNodes, BELVIVAN.Report.ScriptEngine.ReportScriptContextBase sc)
        {
            // Each node becomes the current data scope and is moved to its first record before its
            // sort expression is evaluated, so the expression is computed over that group's
            // records. The scope is popped only after the subgroups are processed, which keeps
            // pushes and pops paired per node.
            GroupDef groupDef = grouping[groupIndex];

            for (int i = 0; i < groupNodes.Count; i++)
            {
                GroupNode groupNode = groupNodes[i];
                GroupDataScope dataScope = new GroupDataScope(groupDef.Source, 
                    groupDef.GroupName, groupNode, this);
                sc.PushDataScope(dataScope);
                dataScope.DataHandler.MoveFirst();

                if (groupDef.SortExpressionInfo != null)
                    sc.Evaluate(groupDef.SortExpressionInfo.Expression, null, out groupNode.SortExpressionValue);
                
                if (groupIndex < grouping.Count - 1)
                {
                    int subIndex = groupIndex + 1;
                    for (int j = 0; j < groupNode.List.Count; j++)
                        ApplyGroupSorting(grouping, subIndex, (GroupNodeList)groupNode.List, sc);
                }

                sc.PopDataScope();
            }

            // The list is sorted only after every node at this level has its SortExpressionValue.
            // Levels without a sort expression keep the order built in phase 3.
            if (groupDef.SortExpressionInfo != null)
                groupNodes.Sort(new GroupNodeComparer(sc.ScriptEngine, groupDef.Sorting));
        }

        /// <summary>
        /// This method removes filtered group instances by collecting all the instances that are not filtered into a single
        /// group node within the current node list. The bookmark list bound to this new node then contains bookmarks of
        /// non-filtered instances all together and can be processed in the same way as a regular list.
        /// </summary>
        private void RemoveFilteredInstances(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes)
        {
            GroupDef groupDef = grouping[groupIndex];

            // Filtered nodes are removed from the list. If the group definition specifies a filter-out value,
            // the content of the filtered nodes is collected into a single node having that value.
            GroupNode filteredInstanceNode = null;
            // With a FilterOutValue, filtered nodes are not simply dropped. Their bookmarks (last
            // level) or subgroups (other levels) are merged into one new node carrying that value,
            // which is appended after the kept nodes.
            if (!BELVIVAN.Document.Utils.IsNull(groupDef.FilterOutValue))
            {
                filteredInstanceNode = new GroupNode(groupNodes);
                filteredInstanceNode.Value = groupDef.FilterOutValue;
                if (groupIndex == grouping.Count - 1)
                    filteredInstanceNode.List = new BookmarkList();
                else
                    filteredInstanceNode.List = new GroupNodeList();
            }

            int i = 0;
            while (i < groupNodes.Count)
            {
                GroupNode node = groupNodes[i];
                if (node.Filtered)
                {
                    if (filteredInstanceNode != null)
                    {
                        if (groupIndex == grouping.Count - 1)
                        {
                            ((BookmarkList)filteredInstanceNode.List).AddRange((BookmarkList)node.List);
                        }
                        else
                        {
                            GroupNodeList list = (GroupNodeList)filteredInstanceNode.List;
                            foreach (GroupNode subNode in (GroupNodeList)node.List)
                            {
                                // ParentList is repointed because the subgroup now belongs to the
                                // collecting node's list.
                                subNode.ParentList = list;
                                list.Add(subNode);
                            }
                        }
                    }

                    // i is not advanced after RemoveAt because the next node shifts into position
                    // i.
                    groupNodes.RemoveAt(i);
                }
                else
                    i++;
                if (groupIndex < grouping.Count - 1)
                    RemoveFilteredInstances(grouping, groupIndex + 1, (GroupNodeList)node.List);
            }

            if (filteredInstanceNode != null && filteredInstanceNode.List.Count > 0)
                groupNodes.Add(filteredInstanceNode);
        }
        /// <summary>
        /// The method applies the group filter before moving to group instances.
        /// This allows to skip unnecessary moving to instances and processing them.
        /// </summary>
        private void ApplyGroupFilter(GroupDefList grouping, int groupIndex, 
            GroupNodeList groupNodes, 
            BELVIVAN.Report.ScriptEngine.ReportScriptContextBase sc)
        {
            GroupDef groupDef = grouping[groupIndex];

            // A node is marked Filtered when its filter expression does not evaluate to true.
            // Subgroups of a filtered node are not visited, and levels without a filter expression
            // leave Filtered as it was.
            for (int i = 0; i < groupNodes.Count; i++)
            {
                GroupNode groupNode = groupNodes[i];

                GroupDataScope dataScope = new GroupDataScope(groupDef.Source, groupDef.GroupName, groupNode, this);
                sc.PushDataScope(dataScope);
                dataScope.DataHandler.MoveFirst();

                if (groupDef.FilterExpressionInfo != null)
                    groupNode.Filtered = !sc.Evaluate(groupDef.FilterExpressionInfo.Expression, true);
                if (!groupNode.Filtered)
                {
                    if (groupIndex < grouping.Count - 1)
                    {
                        int subIndex = groupIndex + 1;
                        for (int j = 0; j < groupNode.List.Count; j++)
                            ApplyGroupFilter(grouping, subIndex, (GroupNodeList)groupNode.List, sc);
                    }
                }

                sc.PopDataScope();
            }
        }

        #endregion // data handling methods

        #region IDisposable implementation

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns true if the underlying data set is empty.
        /// </summary>
        public bool Empty
        {
            // A count of zero or less reports empty.
            get { return (Count <= 0); }
        }

        /// <summary>
        /// Fields.
        /// </summary>
        public DataFieldCollection Fields
        {
            // Null until a derived constructor assigns m_Fields.
            get { return m_Fields; }
        }

        #endregion

        #region Protected fields

        /// <summary>
        /// Data fields collection.
        /// </summary>
        protected DataFieldCollection m_Fields = null;

        #endregion

        /// <summary>
        /// Orders nodes by SortExpressionValue using the script engine's comparison. Descending
        /// negates the result; any other Sorting value yields ascending order.
        /// </summary>
        class GroupNodeComparer : IComparer<GroupNode>
        {
            internal BELVIVAN.Report.ScriptEngine.ScriptEngine ScriptEngine;
            internal SortEnum Sorting;

            public GroupNodeComparer(BELVIVAN.Report.ScriptEngine.ScriptEngine scriptEngine, SortEnum sorting)
            {
                this.ScriptEngine = scriptEngine;
                this.Sorting = sorting;
            }

            public int Compare(GroupNode x, GroupNode y)
            {
                int r = ScriptEngine.Compare(x.SortExpressionValue, y.SortExpressionValue);
                if (this.Sorting == SortEnum.Descending) r = -r;
                return r;
            }
        }

    }
}
