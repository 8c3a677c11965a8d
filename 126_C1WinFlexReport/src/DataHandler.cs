/*
 * Gives report code cursor-style access to data records and builds grouped trees of record
 * bookmarks from them. Concrete handlers expose a movable position and integer bookmarks. Group
 * walks the records once from the first one and evaluates each level's group expression through
 * the script context. It files every record's bookmark under a nested path of GroupNodes, then
 * optionally sorts and filters that tree. BookmarkHolder and DataScopeHolder are disposable
 * structs meant for using blocks: they capture a position (and a data scope) and put it back on
 * Dispose. ListBasedDataHandler implements the cursor as a plain index from 0 to Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using C1.Win.C1Document;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Saves the handler's position when constructed and restores it on Dispose, so code inside a
    /// using block can move the cursor freely.
    /// </summary>
    internal struct BookmarkHolder : IDisposable
    {
        private DataHandler _dataHandler;
        private int _bookmark;

        public BookmarkHolder(DataHandler dataHandler)
        {
            _dataHandler = dataHandler;
            _bookmark = _dataHandler.GetBookmark();
        }

        public void Dispose()
        {
            // Clearing the handler after restoring makes a second Dispose on the same copy do
            // nothing. A default-constructed holder, whose handler is null, also does nothing on
            // Dispose.
            if (_dataHandler != null)
            {
                _dataHandler.SetBookmark(_bookmark);
                _dataHandler = null;
            }
        }
    }

    /// <summary>
    /// Makes newDataScope current for the lifetime of the holder. On Dispose it restores both the
    /// previously current scope and that scope's cursor position.
    /// </summary>
    internal struct DataScopeHolder : IDisposable
    {
        private ScriptEngine.ReportScriptContext _scriptContext;
        private DataScope _savedDataScope;
        private int _bookmark;

        public DataScopeHolder(ScriptEngine.ReportScriptContext scriptContext, DataScope newDataScope)
        {
            _scriptContext = scriptContext;
            _savedDataScope = _scriptContext.SetDataScope(newDataScope);
            // The bookmark is taken from the previous (outer) scope's handler, not the new one, so
            // any movement of the outer handler while the new scope is active is undone on
            // Dispose.
            _bookmark = _savedDataScope.DataHandler.GetBookmark();
        }

        public void Dispose()
        {
            if (_scriptContext != null)
            {
                _savedDataScope.DataHandler.SetBookmark(_bookmark);
                _scriptContext.SetDataScope(_savedDataScope);
                _scriptContext = null;
                _savedDataScope = null;
            }
        }
    }

    /// <summary>
    /// Describes one grouping level. Group parses the Expression, SortExpression and
    /// FilterExpression strings into the matching ExpressionInfo fields. Source and GroupName are
    /// passed to each GroupDataScope built for the level's nodes.
    /// </summary>
    internal class GroupDef
    {
        public object Source;
        public string GroupName;
        public string Expression;
        public SortEnum Sorting;
        public string FilterExpression;
        public string SortExpression;
        /// <summary>
        /// When not null, every node filtered out at this level is merged into one new node
        /// carrying this value, instead of being dropped.
        /// </summary>
        public object FilterOutValue;
        public ScriptEngine.ExpressionInfo ExpressionInfo;
        public ScriptEngine.ExpressionInfo FilterExpressionInfo;
        public ScriptEngine.ExpressionInfo SortExpressionInfo;
    }

    /// <summary>
    /// Ordered from the outermost level at index 0 to the innermost at the end. Each Group call
    /// recomputes both flags, and they decide whether the sort and filter passes run.
    /// </summary>
    internal class GroupDefList : List<GroupDef>
    {
        public bool HasFilterExpressions;
        public bool HasSortExpressions;
    }

    public abstract class DataHandler : IDisposable
    {
        protected DataFieldCollection m_Fields;

        /// <summary>
        /// Calls the virtual Dispose, so an override also runs during finalization and, unless it
        /// suppresses finalization, may run after an explicit Dispose as well.
        /// </summary>
        ~DataHandler()
        {
            Dispose();
        }

        public abstract bool BOF();
        public abstract bool EOF();
        public abstract void MoveFirst();
        public abstract void MoveLast();
        public abstract void MovePrevious();
        public abstract void MoveNext();
        /// <summary>
        /// A bookmark must bring SetBookmark back to the same record. BookmarkList leaves and both
        /// holder structs rely on this round trip.
        /// </summary>
        public abstract int GetBookmark();
        public abstract void SetBookmark(int bookmark);
        public abstract int Count
        {
            get;
        }

        /// <summary>
        /// Returns null when there are no group definitions or no records. Otherwise it returns the
        /// root list of the tree. The cursor is left at EOF afterwards, so callers that need their
        /// position should wrap the call in a BookmarkHolder.
        /// </summary>
        internal virtual GroupNodeList Group(GroupDefList grouping, ScriptEngine.ReportScriptContextBase sc)
        {
            if (grouping == null || grouping.Count <= 0)
            {
                return null;
            }

            MoveFirst();
            if (EOF())
            {
                return null;
            }

            // Cleared up front because the same GroupDefList may be grouped again, and a stale
            // true would trigger a sort or filter pass with nothing to apply.
            grouping.HasSortExpressions = false;
            grouping.HasFilterExpressions = false;
            foreach (GroupDef groupDef in grouping)
            {
                // A level with no expression puts all records into a single node whose Value is
                // null.
                if (string.IsNullOrEmpty(groupDef.Expression))
                {
                    groupDef.ExpressionInfo = null;
                }
                else
                {
                    groupDef.ExpressionInfo = sc.Parse(groupDef.Expression);
                    if (groupDef.ExpressionInfo == null)
                    {
                        throw new DataAccessException(string.Format(Strings.DataSourceGroupExpressionInvalid, groupDef.GroupName, groupDef.Expression));
                    }
                }

                // A sort expression is only parsed when the level is sorted at all, and it marks
                // the list for the later sorting pass.
                if (groupDef.Sorting != SortEnum.NoSort && !string.IsNullOrEmpty(groupDef.SortExpression))
                {
                    groupDef.SortExpressionInfo = sc.Parse(groupDef.SortExpression);
                    if (groupDef.SortExpressionInfo == null)
                    {
                        throw new DataAccessException(string.Format(Strings.DataSourceGroupSortExpressionInvalid, groupDef.GroupName, groupDef.SortExpression));
                    }
                    grouping.HasSortExpressions = true;
                }

                if (!string.IsNullOrEmpty(groupDef.FilterExpression))
                {
                    groupDef.FilterExpressionInfo = sc.Parse(groupDef.FilterExpression);
                    if (groupDef.FilterExpressionInfo == null)
                    {
                        throw new DataAccessException(string.Format(Strings.DataSourceGroupFilterExpressionInvalid, groupDef.GroupName, groupDef.FilterExpression));
                    }
                    grouping.HasFilterExpressions = true;
                }
            }

            // Inner levels hold GroupNodeList children and the last level holds BookmarkList
            // children. For example, grouping by region then city gives a root list of region
            // nodes, each holding city nodes, each holding the bookmarks of its records.
            GroupNodeList groupNodes = new GroupNodeList();
            int lastGroupIndex = grouping.Count - 1;

            while (!EOF())
            {
                GroupNodeList parentNodeList = groupNodes;
                // Walks every level except the last, finding or creating the node on the current
                // record's path at each one.
                for (int i = 0; i < lastGroupIndex; i++)
                {
                    GroupNode node;
                    GroupDef groupDef = grouping[i];
                    if (groupDef.ExpressionInfo == null)
                    {
                        if (parentNodeList.Count <= 0)
                        {
                            node = new GroupNode(parentNodeList);
                            node.Value = null;
                            node.List = new GroupNodeList();
                            parentNodeList.Add(node);
                        }
                        else
                        {
                            node = parentNodeList[0];
                        }
                    }
                    else
                    {
                        object val;
                        sc.Evaluate(groupDef.ExpressionInfo.Expression, null, out val);
                        int index;
                        // As used here, true means a node with val already exists at index. False
                        // means index is where a new node is inserted to keep the list ordered.
                        // Levels with a sort expression are kept ascending by group value for now
                        // and reordered later by ApplyGroupSorting.
                        if (parentNodeList.FindObjectIndex(sc, val, groupDef.SortExpressionInfo == null ? groupDef.Sorting : SortEnum.Ascending, out index))
                        {
                            node = parentNodeList[index];
                        }
                        else
                        {
                            node = new GroupNode(parentNodeList);
                            node.Value = val;
                            node.List = new GroupNodeList();
                            parentNodeList.Insert(index, node);
                        }
                    }
                    parentNodeList = (GroupNodeList)node.List;
                }

                // The last level is handled separately because its nodes hold bookmarks instead of
                // child lists.
                GroupNode groupNode;
                GroupDef lastGroupDef = grouping[lastGroupIndex];
                if (lastGroupDef.ExpressionInfo == null)
                {
                    if (parentNodeList.Count <= 0)
                    {
                        groupNode = new GroupNode(parentNodeList);
                        groupNode.Value = null;
                        groupNode.List = new BookmarkList();
                        parentNodeList.Add(groupNode);
                    }
                    else
                    {
                        groupNode = parentNodeList[0];
                    }
                }
                else
                {
                    object val;
                    sc.Evaluate(lastGroupDef.ExpressionInfo.Expression, null, out val);
                    int index;
                    if (parentNodeList.FindObjectIndex(sc, val, lastGroupDef.SortExpressionInfo == null ? lastGroupDef.Sorting : SortEnum.Ascending, out index))
                    {
                        groupNode = parentNodeList[index];
                    }
                    else
                    {
                        groupNode = new GroupNode(parentNodeList);
                        groupNode.Value = val;
                        groupNode.List = new BookmarkList();
                        parentNodeList.Insert(index, groupNode);
                    }
                }
                ((BookmarkList)groupNode.List).Add(GetBookmark());

                MoveNext();
            }

            // sorting and filtering
            if (grouping.HasSortExpressions)
            {
                // Sorting runs before filtering, so the merged node that RemoveFilteredInstances
                // appends always ends up last in its list, whatever the sort order.
                ApplyGroupSorting(grouping, 0, groupNodes, sc);
            }

            if (grouping.HasFilterExpressions)
            {
                ApplyGroupFilter(grouping, 0, groupNodes, sc);
                RemoveFilteredInstances(grouping, 0, groupNodes);
            }

            return groupNodes;
        }

        /// <summary>
        /// Orders nodes by the SortExpressionValue already stored on each node, using the script
        /// engine's comparison. Descending order negates the result, so for values 1 and 2 it
        /// yields a positive number.
        /// </summary>
        private class GroupNodeComparer : IComparer<GroupNode>
        {
            public ScriptEngine.ScriptEngine ScriptEngine;
            public SortEnum Sorting;

            public GroupNodeComparer(ScriptEngine.ScriptEngine scriptEngine, SortEnum sorting)
            {
                ScriptEngine = scriptEngine;
                Sorting = sorting;
            }

            public int Compare(GroupNode x, GroupNode y)
            {
                int compResult = ScriptEngine.Compare(x.SortExpressionValue, y.SortExpressionValue);
                if (Sorting == SortEnum.Descending)
                {
                    compResult = -compResult;
                }
                return compResult;
            }
        }

        /// <summary>
        /// For each node, pushes a GroupDataScope over that node's records and moves to its first
        /// record before evaluating the sort expression, so the expression sees the group's own
        /// data. The value is stored on the node, child levels are processed within the same scope,
        /// and the scope is popped. The list is sorted only after every value has been computed.
        /// </summary>
        private void ApplyGroupSorting(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes, ScriptEngine.ReportScriptContextBase sc)
        {
            GroupDef groupDef = grouping[groupIndex];
            
            for (int i = 0; i < groupNodes.Count; i++)
            {
                GroupNode groupNode = (GroupNode)groupNodes[i];

                GroupDataScope scope = new GroupDataScope(groupDef.Source, groupDef.GroupName, groupNode, this);
                sc.PushDataScope(scope);
                scope.DataHandler.MoveFirst();

                if (groupDef.SortExpressionInfo != null)
                {
                    sc.Evaluate(groupDef.SortExpressionInfo.Expression, null, out groupNode.SortExpressionValue);
                }

                if (groupIndex < grouping.Count - 1)
                {
                    int subGroupIndex = groupIndex + 1;
                    for (int k = 0; k < groupNode.List.Count; k++)
                    {
                        ApplyGroupSorting(grouping, subGroupIndex, (GroupNodeList)groupNode.List, sc);
                    }
                }

                sc.PopDataScope();
            }

            if (groupDef.SortExpressionInfo != null)
            {
                groupNodes.Sort(new GroupNodeComparer(sc.ScriptEngine, groupDef.Sorting));
            }
        }

        /// <summary>
        /// Drops nodes flagged Filtered at this level and below. For example, with nodes A, B and
        /// C, B and C filtered, and FilterOutValue "Other", the list becomes A, Other. Other holds
        /// B's and C's bookmarks at the last level, or their child nodes at inner levels. Without a
        /// FilterOutValue, B and C are simply removed.
        /// </summary>
        private void RemoveFilteredInstances(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes)
        {
            GroupDef groupDef = grouping[groupIndex];
            GroupNode otherGroupNode = null;
            if (!Utils.IsNull(groupDef.FilterOutValue))
            {
                otherGroupNode = new GroupNode(groupNodes);
                otherGroupNode.Value = groupDef.FilterOutValue;
                if (groupIndex == grouping.Count - 1)
                {
                    otherGroupNode.List = new BookmarkList();
                }
                else
                {
                    otherGroupNode.List = new GroupNodeList();
                }
            }

            // The index only advances when nothing was removed, because RemoveAt shifts the next
            // node into position i.
            for (int i = 0; i < groupNodes.Count;)
            {
                GroupNode groupNode = (GroupNode)groupNodes[i];
                if (groupNode.Filtered)
                {
                    if (otherGroupNode != null)
                    {
                        if (groupIndex == grouping.Count - 1)
                        {
                            ((BookmarkList)otherGroupNode.List).AddRange((BookmarkList)groupNode.List);
                        }
                        else
                        {
                            GroupNodeList otherList = (GroupNodeList)otherGroupNode.List;
                            foreach (GroupNode subGroupNode in (GroupNodeList)groupNode.List)
                            {
                                // Moved subgroups are re-parented so that their ParentList matches
                                // the merged node's list.
                                subGroupNode.ParentList = otherList;
                                otherList.Add(subGroupNode);
                            }
                        }
                    }
                    groupNodes.RemoveAt(i);
                }
                else
                {
                    i++;
                }

                // Recursion covers every node visited at this level, including one just removed.
                // The merged node is added after the loop and is never descended into.
                if (groupIndex < grouping.Count - 1)
                {
                    RemoveFilteredInstances(grouping, groupIndex + 1, (GroupNodeList)groupNode.List);
                }
            }

            // The merged node is appended when FilterOutValue is set and some group was filtered
            // out, so its list is not empty.
            if (otherGroupNode != null && otherGroupNode.List.Count > 0)
            {
                groupNodes.Add(otherGroupNode);
            }
        }

        /// <summary>
        /// Sets Filtered to the negation of the filter expression, evaluated with the node's first
        /// record current inside its GroupDataScope. Children of a filtered node are not visited,
        /// so their own Filtered flags are left unchanged.
        /// </summary>
        private void ApplyGroupFilter(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes, ScriptEngine.ReportScriptContextBase sc)
        {
            GroupDef groupDef = grouping[groupIndex];

            for (int i = 0; i < groupNodes.Count; i++)
            {
                GroupNode groupNode = (GroupNode)groupNodes[i];
                GroupDataScope scope = new GroupDataScope(groupDef.Source, groupDef.GroupName, groupNode, this);
                sc.PushDataScope(scope);
                scope.DataHandler.MoveFirst();

                if (groupDef.FilterExpressionInfo != null)
                {
                    groupNode.Filtered = !sc.Evaluate(groupDef.FilterExpressionInfo.Expression, true);
                }

                if (!groupNode.Filtered && groupIndex < grouping.Count - 1)
                {
                    int subGroupIndex = groupIndex + 1;
                    for (int k = 0; k < groupNode.List.Count; k++)
                    {
                        ApplyGroupFilter(grouping, subGroupIndex, (GroupNodeList)groupNode.List, sc);
                    }
                }

                sc.PopDataScope();
            }
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// True when Count is zero, or negative if a subclass reports that.
        /// </summary>
        public bool Empty
        {
            get
            {
                return Count <= 0;
            }
        }

        public DataFieldCollection Fields
        {
            get
            {
                return m_Fields;
            }
        }
    }

    /// <summary>
    /// Ties a handler to the DataSource it reads. Report is resolved through that source's parent
    /// report on each access.
    /// </summary>
    internal abstract class DataSourceBasedDataHandler : DataHandler
    {
        private DataSource _dataSource;

        public DataSourceBasedDataHandler(DataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public DataSource DataSource
        {
            get
            {
                return _dataSource;
            }
        }

        public C1FlexReport Report
        {
            get
            {
                return _dataSource.ParentReport;
            }
        }
    }

    /// <summary>
    /// The position is a plain index that also serves as the bookmark. With Count 3, positions 0 to
    /// 2 are records and 3 is EOF, and MoveLast sets 2. BOF is true at index 0, which is the first
    /// record itself.
    /// </summary>
    internal abstract class ListBasedDataHandler : DataSourceBasedDataHandler
    {
        private int _position;

        public ListBasedDataHandler(DataSource dataSource)
            : base(dataSource)
        {
        }

        public override bool BOF()
        {
            return _position == 0;
        }

        public override bool EOF()
        {
            return _position >= Count;
        }

        public override void MoveFirst()
        {
            _position = 0;
        }

        public override void MoveLast()
        {
            _position = Count - 1;
        }

        public override void MoveNext()
        {
            // Stops at Count, so calling MoveNext at EOF leaves the position at Count.
            if (_position < Count)
            {
                _position++;
            }
        }

        public override void MovePrevious()
        {
            // Clamped at 0, so calling MovePrevious on the first record leaves it there.
            if (_position > 0)
            {
                _position--;
            }
        }

        public override int GetBookmark()
        {
            return _position;
        }

        /// <summary>
        /// The value is applied without any range check, so callers should pass a value obtained
        /// from GetBookmark on this handler.
        /// </summary>
        public override void SetBookmark(int bookmark)
        {
            _position = bookmark;
        }

        public int Position
        {
            get
            {
                return _position;
            }
        }

        /// <summary>
        /// Base for fields of list-based handlers. It keeps the owning handler so subclasses can
        /// reach its state, such as Position, and it reports every such field as not calculated.
        /// </summary>
        protected abstract class DataField : FlexReport.DataField
        {
            private ListBasedDataHandler _dataHandler;

            public DataField(ListBasedDataHandler dataHandler)
            {
                _dataHandler = dataHandler;
            }

            public ListBasedDataHandler DataHandler
            {
                get
                {
                    return _dataHandler;
                }
            }

            public override bool Calculated
            {
                get
                {
                    return false;
                }
            }
        }
    }
}
