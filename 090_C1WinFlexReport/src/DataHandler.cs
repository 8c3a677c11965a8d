/*
 * Defines how report data is walked record by record and builds report grouping on top of that. A
 * DataHandler moves a position over records and saves and restores it as an integer bookmark;
 * BookmarkHolder and DataScopeHolder put that position (and the script data scope) back when
 * disposed. Group visits each record once and evaluates each GroupDef's expression to file the
 * record's bookmark into a tree of GroupNodes whose last level holds BookmarkLists. It then
 * re-sorts and filters that tree by evaluating expressions inside a GroupDataScope per node.
 * ListBasedDataHandler supplies the position as a plain index.
 */
using System;
using System.Collections.Generic;

using C1.Win.FlexReport.ScriptEngine;
using C1.Win.Document;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Captures the handler's bookmark on construction and moves the handler back to it on Dispose,
	/// so code in a using block can move the cursor freely; Dispose clears the reference, so only
	/// the first call restores.
	/// </summary>
	internal struct BookmarkHolder : IDisposable
	{
		private DataHandler _dataHandler;
		private int _bookmark;

		public BookmarkHolder(DataHandler dataHandler)
		{
			this._dataHandler = dataHandler;
			this._bookmark = _dataHandler.GetBookmark();
		}

		public void Dispose()
		{
			if (_dataHandler != null)
			{
				_dataHandler.SetBookmark(_bookmark);
				_dataHandler = null;
			}
		}
	}

	/// <summary>
	/// Installs a new data scope and, on Dispose, first restores the bookmark of the previously
	/// active scope's handler and then reinstates that scope.
	/// </summary>
	internal struct DataScopeHolder : IDisposable
	{
		private ReportScriptContext _scriptContext;
		private DataScope _savedDataScope;
		private int _bookmark;

		public DataScopeHolder(ReportScriptContext scriptContext, DataScope newDataScope)
		{
			this._scriptContext = scriptContext;
			this._savedDataScope = _scriptContext.SetDataScope(newDataScope);
			this._bookmark = _savedDataScope.DataHandler.GetBookmark();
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
	/// One grouping level: Expression picks the node a record lands in, while SortExpression and
	/// FilterExpression are evaluated per node afterwards. The ExpressionInfo fields are filled by
	/// DataHandler.Group. A non-null FilterOutValue becomes the value of a node that collects
	/// filtered-out groups instead of dropping them.
	/// </summary>
	internal class GroupDef
	{
		public object Source;
		public string GroupName;
		public string Expression;
		public SortEnum Sorting;
		public string FilterExpression;
		public string SortExpression;
		public object FilterOutValue;

		public ExpressionInfo ExpressionInfo;
		public ExpressionInfo FilterExpressionInfo;
		public ExpressionInfo SortExpressionInfo;
	}

	internal class GroupDefList: List<GroupDef>
	{
		/// <summary>
		/// Recomputed by Group while parsing, so the sort and filter passes run only when some
		/// level needs them.
		/// </summary>
		public bool HasFilterExpressions;
		public bool HasSortExpressions;
	}

	/// <summary>
	/// Represents a data handler.
	/// </summary>
	public abstract class DataHandler : IDisposable
	{
		#region Private helper classes

		private class GroupNodeComparer : IComparer<GroupNode>
		{
			public ScriptEngine.ScriptEngine ScriptEngine;
			public SortEnum Sorting;

			public GroupNodeComparer(ScriptEngine.ScriptEngine scriptEngine, SortEnum sorting)
			{
				this.ScriptEngine = scriptEngine;
				this.Sorting = sorting;
			}

			/// <summary>
			/// Orders nodes by the values ApplyGroupSorting stored; for Descending the result is
			/// negated, so 5 sorts before 3.
			/// </summary>
			public int Compare(GroupNode x, GroupNode y)
			{
				int compRes = this.ScriptEngine.Compare(x.SortExpressionValue, y.SortExpressionValue);
				if (this.Sorting == SortEnum.Descending)
				{
					compRes = -compRes;
				}
				return compRes;
			}
		}

		#endregion

        /// <summary>
        /// Collection of fields.
        /// </summary>
        protected DataFieldCollection m_Fields;

        /// <summary>
        /// Destructor.
        /// </summary>
        ~DataHandler()
        {
            // Finalization also runs Dispose, so a derived override runs even without an explicit
            // call.
            this.Dispose();
        }

		/// <summary>
		/// Checks if the handler is postitioned at the first element.
		/// </summary>
		/// <returns>True if the handler is at the first element, false otherwise.</returns>
		public abstract bool BOF();

		/// <summary>
		/// Checks if the handler is postitioned after the last element.
		/// </summary>
		/// <returns>True if the handler is after the last element, false otherwise.</returns>
		public abstract bool EOF();

		/// <summary>
		/// Moves to the first element.
		/// </summary>
		public abstract void MoveFirst();

		/// <summary>
		/// Moves to the last element.
		/// </summary>
		public abstract void MoveLast();

		/// <summary>
		/// Moves to the previous element.
		/// </summary>
		public abstract void MovePrevious();

		/// <summary>
		/// Moves to the next element.
		/// </summary>
		public abstract void MoveNext();

		/// <summary>
		/// Returns a current position.
		/// </summary>
		/// <returns>The current position.</returns>
		public abstract int GetBookmark();

		/// <summary>
		/// Sets a current position.
		/// </summary>
		/// <param name="bookmark">The bookmark to use.</param>
		public abstract void SetBookmark(int bookmark);
		
		/// <summary>
		/// Returns null when there are no levels or no records. Expressions are evaluated against
		/// the current record, so this method moves the cursor through all records.
		/// </summary>
		internal virtual GroupNodeList Group(GroupDefList grouping, ScriptEngine.ReportScriptContextBase sc)
		{
			if (grouping == null || grouping.Count <= 0)
			{
				return null;
			}

			this.MoveFirst();
			if (this.EOF())
			{
				return null;
			}
			
			grouping.HasSortExpressions = false;
			grouping.HasFilterExpressions = false;
			foreach (GroupDef groupDef in grouping)
			{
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

				// A sort expression is parsed only when the level sorts; with NoSort it is
				// ignored.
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

			GroupNodeList groupNodes = new GroupNodeList();

			// Every level but the last yields nodes holding child GroupNodeLists; the last is the
			// details level whose nodes hold bookmarks.
			int detailsGroupIndex = grouping.Count - 1;
			while (!this.EOF())
			{
				GroupNodeList nodes = groupNodes;

				// Evaluate and group the expressions
				for (int nodeLevel = 0; nodeLevel < detailsGroupIndex; nodeLevel++)
				{
					GroupDef groupDef = grouping[nodeLevel];

					object val;
					GroupNode group;
					
					// A level without an expression puts all records into one node with a null
					// value, created on first use.
					if (groupDef.ExpressionInfo == null)
					{
						if (nodes.Count <= 0)
						{
							group = new GroupNode(nodes);
							group.Value = null;
							group.List = new GroupNodeList();
							nodes.Add(group);
						}
						else
						{
							group = nodes[0];
						}
					}
					else
					{
						sc.Evaluate(groupDef.ExpressionInfo.Expression, null, out val);
        
						int i;

						// With a sort expression, values are kept ascending here and reordered
						// later by ApplyGroupSorting; otherwise the level's Sorting applies. A new
						// value gets a node inserted at the index FindObjectIndex reports, so
						// values B, A, B on records 0, 1, 2 give two nodes, with B's node reused
						// for record 2.
						if (nodes.FindObjectIndex(sc, val, (groupDef.SortExpressionInfo == null) ? groupDef.Sorting : SortEnum.Ascending, out i))
						{
							group = nodes[i];
						}
						else
						{
							group = new GroupNode(nodes);
							group.Value = val;
							group.List = new GroupNodeList();
							nodes.Insert(i, group);
						}
					}

					nodes = (GroupNodeList)group.List;
				}

				// Evaluate and group the expression for the details group - this one should only contain integers
				{
					// Same lookup, but new nodes get a BookmarkList and the current bookmark is
					// appended; with no details expression, the B node's child ends up holding
					// bookmarks 0 and 2.
					GroupDef groupDef = grouping[detailsGroupIndex];

					object val;
					GroupNode group;

					if (groupDef.ExpressionInfo == null)
					{
						if (nodes.Count <= 0)
						{
							group = new GroupNode(nodes);
							group.Value = null;
							group.List = new BookmarkList();
							nodes.Add(group);
						}
						else
						{
							group = nodes[0];
						}
					}
					else
					{
						sc.Evaluate(groupDef.ExpressionInfo.Expression, null, out val);
						
						int i;
						if (nodes.FindObjectIndex(sc, val, (groupDef.SortExpressionInfo == null) ? groupDef.Sorting : SortEnum.Ascending, out i))
						{
							group = nodes[i];
						}
						else
						{
							group = new GroupNode(nodes);
							group.Value = val;
							group.List = new BookmarkList();
							nodes.Insert(i, group);
						}
					}

					((BookmarkList)group.List).Add(this.GetBookmark());
				}
					
				this.MoveNext();
			}

			// Sorting runs before filtering, and filtering marks every node before any removal.
			if (grouping.HasSortExpressions)
			{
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
		/// Evaluates each node's sort expression with the scope narrowed to that node's group,
		/// recursing into subgroups while the parent scope is still pushed, then sorts this level
		/// only if it has a sort expression.
		/// </summary>
		private void ApplyGroupSorting(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes, ScriptEngine.ReportScriptContextBase sc)
		{
			GroupDef groupDef = grouping[groupIndex];

			for (int i = 0; i < groupNodes.Count; i++)
			{
				GroupNode groupNode = groupNodes[i];

				GroupDataScope dataScope = new GroupDataScope(groupDef.Source, groupDef.GroupName, groupNode, this);
				sc.PushDataScope(dataScope);
				dataScope.DataHandler.MoveFirst();
				if (groupDef.SortExpressionInfo != null)
				{
					sc.Evaluate(groupDef.SortExpressionInfo.Expression, null, out groupNode.SortExpressionValue);
				}

				// Apply sorting to subgroups recursively if needed
				if (groupIndex < grouping.Count - 1)
				{
					int subgroupIndex = (groupIndex + 1);
					for (int j = 0; j < groupNode.List.Count; j++)
					{
						this.ApplyGroupSorting(grouping, subgroupIndex, (GroupNodeList)groupNode.List, sc);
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
		/// Removes nodes marked Filtered at every level. Without FilterOutValue they are dropped;
		/// otherwise their contents move into one extra node with that value, appended only if it
		/// received anything: bookmarks are concatenated at the details level, subgroup nodes
		/// re-parented above it.
		/// </summary>
		private void RemoveFilteredInstances(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes)
		{
			GroupDef groupDef = grouping[groupIndex];

			GroupNode filteredOutGroupNode = null;
			if (!Utils.IsNull(groupDef.FilterOutValue))
			{
				filteredOutGroupNode = new GroupNode(groupNodes);
				filteredOutGroupNode.Value = groupDef.FilterOutValue;
				if (groupIndex == grouping.Count - 1)
				{
					filteredOutGroupNode.List = new BookmarkList();
				}
				else
				{
					filteredOutGroupNode.List = new GroupNodeList();
				}
			}

			// Iterate through the group children (i.e. subgroups or bookmarklists)
			for (int i = 0; i < groupNodes.Count;)
			{
				// The index advances only when nothing was removed, since RemoveAt shifts the next
				// node into slot i.
				GroupNode groupNode = groupNodes[i];
				if (groupNode.Filtered)
				{
					// Filter out instance
					if (filteredOutGroupNode != null)
					{
						// Add it to the filtered out group
						if (groupIndex == grouping.Count - 1)
						{
							((BookmarkList)filteredOutGroupNode.List).AddRange((BookmarkList)groupNode.List);
						}
						else
						{
							GroupNodeList dest = (GroupNodeList)filteredOutGroupNode.List;

							foreach (GroupNode subgroupNode in (GroupNodeList)groupNode.List)
							{
								subgroupNode.ParentList = dest;
								dest.Add(subgroupNode);
							}
						}
					}

					// Remove from our result
					groupNodes.RemoveAt(i);
				}
				else
				{
					// Move on to next instance
					i++;
				}

				// Recursive call to remove subgroup filtered instances
				if (groupIndex < grouping.Count - 1)
				{
					// Subgroups of the node just visited are processed whether it was kept or
					// removed.
					RemoveFilteredInstances(grouping, groupIndex + 1, (GroupNodeList)groupNode.List);
				}
			}

			// Add filtered out node to the collection, when something was filtered out
			if (filteredOutGroupNode != null && filteredOutGroupNode.List.Count > 0)
			{
				groupNodes.Add(filteredOutGroupNode);
			}
		}

		/// <summary>
		/// Marks a node Filtered when its filter expression evaluates to false within that node's
		/// group scope; subgroups of a filtered node are not evaluated, so they keep their Filtered
		/// value.
		/// </summary>
		private void ApplyGroupFilter(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes, ScriptEngine.ReportScriptContextBase sc)
		{
			GroupDef groupDef = grouping[groupIndex];
			
			for (int i = 0; i < groupNodes.Count; i++)
			{
				GroupNode groupNode = groupNodes[i];

				GroupDataScope dataScope = new GroupDataScope(groupDef.Source, groupDef.GroupName, groupNode, this);
				sc.PushDataScope(dataScope);
				dataScope.DataHandler.MoveFirst();
				if (groupDef.FilterExpressionInfo != null)
				{
					groupNode.Filtered = !sc.Evaluate(groupDef.FilterExpressionInfo.Expression, true);
				}

				// Apply filter to subgroups recursively if the group itself is not filtered out.
				if (!groupNode.Filtered && groupIndex < grouping.Count - 1)
				{
					int subgroupIndex = (groupIndex + 1);
					for (int j = 0; j < groupNode.List.Count; j++)
					{
						this.ApplyGroupFilter(grouping, subgroupIndex, (GroupNodeList)groupNode.List, sc);
					}
				}

				sc.PopDataScope();
			}
		}

        /// <summary>
        /// Release all resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

		/// <summary>
		/// Gets a value indicating whether the handler is empty (no elements).
		/// </summary>
		public bool Empty
		{
			get
			{
				return (this.Count <= 0);
			}
		}

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        public abstract int Count
        {
            get;
        }

        /// <summary>
        /// Gets the collection of fields.
        /// </summary>
        public DataFieldCollection Fields
        {
            get 
			{
				return m_Fields;
			}
        }
	}

	internal abstract class DataSourceBasedDataHandler : DataHandler
	{
		private DataSource _dataSource;

		public DataSourceBasedDataHandler(DataSource dataSource)
		{
			this._dataSource = dataSource;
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
	/// Position is an index where 0 is the first record and Count is the EOF position; MoveNext
	/// stops at Count, MovePrevious at 0, and a bookmark is that index, so
	/// SetBookmark(GetBookmark()) returns to the same record.
	/// </summary>
	internal abstract class ListBasedDataHandler : DataSourceBasedDataHandler
	{
		public ListBasedDataHandler(DataSource dataSource)
			:base(dataSource)
        {
        }

		public override bool BOF()
		{
			return m_Position == 0;
		}

		public override bool EOF()
		{
			return this.m_Position >= this.Count;
		}

		public override void MoveFirst()
		{
			this.m_Position = 0;
		}

		public override void MoveLast()
		{
			// On an empty list this sets the position to -1.
			this.m_Position = Count - 1;
		}

		public override void MoveNext()
		{
			if ( this.m_Position < this.Count )
			{
				this.m_Position++;
			}
		}

		public override void MovePrevious()
		{
			if ( this.m_Position > 0 )
			{
				this.m_Position--;
			}
		}

		public override int GetBookmark()
		{
			return m_Position;
		}

		public override void SetBookmark(int bookmark)
		{
			m_Position = bookmark;
		}

		public int Position
		{
			get 
			{
				return m_Position;
			}
		}

		#region Private members

		private int m_Position = 0;

		#endregion

		#region Protected classes

		/// <summary>
		/// Keeps the owning handler for derived fields; Calculated is always false.
		/// </summary>
		protected abstract class DataField : C1.Win.FlexReport.DataField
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

		#endregion
	}
}
