/*
 * Builds the flat, bindable list of rows that the grid shows from the project's TaskCollection.
 * Without grouping, the rows are the tasks themselves. With grouping, each initialized non-summary
 * task is placed under one GroupTask row per GroupDefinition level, optionally under AliasTask
 * copies of its outline parents, as a TaskWrapper row. Handlers on the collection keep the rows in
 * step on insert, delete, change and reset, except between SuspendTaskModel and ResumeTaskModel.
 * UpdateHierarchy adds or removes the project summary row at index 0 and raises ListEndUpdated.
 * BeginUpdate and EndUpdate bracket bulk rebuilds, so that hierarchy update runs once at the end.
 * Sort reorders subtrees with the collection's current comparer, moving each row together with its
 * descendants.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Binding properties come from the underlying TaskCollection through ITypedList, so the grid
    /// sees the collection's columns even for GroupTask, AliasTask and TaskWrapper rows.
    /// </summary>
    [ListBindable(BindableSupport.Yes)]
    internal class TaskModel : BindingList<BaseTask>, ITypedList
    {
        // parent gantt view
        private BELVIVAN.GanttView.RenvaLin _ganttView;

        // parent project
        private Project _project;

        // Task collection
        internal TaskCollection _items;

        // indicates if project summary task shown
        private bool _projectSummaryExisted;

        /// <summary>
        /// Holds only the top-level (level 0) group rows, kept sorted by the first group's Compare;
        /// deeper levels are found through their parent group's OutlineChildren.
        /// </summary>
        private List<GroupTask> _groups;

        /// <summary>
        /// True between BeginUpdate and EndUpdate; while it is set, the item handlers skip
        /// UpdateHierarchy and EndUpdate runs it once instead.
        /// </summary>
        private bool _doingGroup;

        // suspend response to task collection
        private bool _suspendTaskModel;

        /// <summary>
        /// Raised at the end of every UpdateHierarchy call.
        /// </summary>
        internal event EventHandler ListEndUpdated;
        protected internal virtual void OnListEndUpdated(EventArgs e)
        {
            if (ListEndUpdated != null)
                ListEndUpdated(this, e);
        }
        private void RaiseListEndUpdated()
        {
            OnListEndUpdated(EventArgs.Empty);
        }
        /// <summary>
        /// Read from the view on each access rather than cached, so a changed definition is used by
        /// the next grouping pass.
        /// </summary>
        private GroupDefinition GroupDefinition
        {
            get { return _project.View.GroupDefinition; }
        }

        internal bool DoingGroup
        {
            get
            {
                return _doingGroup;
            }
        }

        /// <summary>
        /// The row list starts empty; Refresh fills it, and Refresh also runs when the collection
        /// reports a Reset.
        /// </summary>
        internal TaskModel(Project project, TaskCollection tasks)
        {
            _project = project;
            _ganttView = project.View;
            _items = tasks;
            _items.ListChanged += new ListChangedEventHandler(Items_ListChanged);
            _items.ItemDeleted += new ListEventHandler(Items_ItemDeleted);
            _items.ItemInserted += new ListEventHandler(Items_ItemInserted);
            _items.ItemChanged += new ListEventHandler(Items_ItemChanged);
            _groups = new List<GroupTask>();
        }

        #region Implement IBindingList, ITypedList interface
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return ((ITypedList)_items).GetItemProperties(listAccessors);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return ((ITypedList)_items).GetListName(listAccessors);
        }
        #endregion

        private bool Grouping
        {
            get
            {
                return _project.View.Grouping;
            }
        }

        #region Updating interface
        internal void UpdateHierarchy()
        {
            // The summary row is shown only when the collection has tasks, the view asks for it,
            // and grouping is off; the flag prevents inserting it a second time.
            if (_items.Count > 0 && _project.View.ShowProjectSummary && !this.Grouping)
            {
                if (!_projectSummaryExisted)
                {
                    Task task = _project.ProjectSummary;
                    if (task.Project == null)
                        task.SetProject(_project);
                    this.Insert(0, task);
                    _projectSummaryExisted = true;
                }
            }
            else if (_projectSummaryExisted)
            {
                // Row 0 is removed only if it is still the summary task, but the flag is cleared
                // either way.
                if (this.Items[0] == _project.ProjectSummary)
                    this.RemoveAt(0);
                _projectSummaryExisted = false;
            }
            RenvaLin gantt = _project.View;
            if (!gantt.UpdatingSuppressed)
                gantt.Grid.UpdateGridStyles();
            this.RaiseListEndUpdated();
        }

        /// <summary>
        /// Scans every row in order, group, alias and wrapper rows included, and returns the first
        /// with a matching ID, or null.
        /// </summary>
        internal BaseTask Search(int id)
        {
            IList<BaseTask> list = this.Items;
            for (int i = 0; i < list.Count; ++i) {
                BaseTask task = list[i];
                if (task.ID == id)
                    return task;
            }
            return null;
        }
        #endregion

        #region Grouping
        internal void BeginUpdate()
        {
            _doingGroup = true;
            _ganttView.BeginUpdate();
        }
        /// <summary>
        /// EndUpdate must follow BeginUpdate; it clears the flag before UpdateHierarchy so that the
        /// summary row and grid styles are refreshed before the view ends its own update.
        /// </summary>
        internal void EndUpdate()
        {
            _doingGroup = false;
            this.UpdateHierarchy();
            _ganttView.EndUpdate();
        }
        internal void Refresh()
        {
            this.BeginUpdate();
            this.Clear();
            // Clear also removed any summary row, so the flag is reset to let UpdateHierarchy in
            // EndUpdate insert it again.
            _projectSummaryExisted = false;
            _groups.Clear();
            for (int i = 0; i < _items.Count; ++i)
            {
                Task t = _items[i];
                // While grouping, initialized summary tasks get no row of their own, while
                // uninitialized tasks are always added as plain rows.
                if (t.Initialized && this.Grouping)
                {
                    if (!t.Summary)
                        this.AddTask(t);
                }
                else
                {
                    this.Add(t);
                }
            }
            this.EndUpdate();
            // The view's current filter is applied again only after the rows are rebuilt.
            _ganttView.ApplyCurrentFilter();
        }

        internal void SuspendTaskModel()
        {
            // While set, all four collection handlers return at once, so changes made in the
            // meantime are not reflected in the rows by them.
            _suspendTaskModel = true;
        }
        internal void ResumeTaskModel()
        {
            _suspendTaskModel = false;
        }

        private void AddTask(Task task)
        {
            int index = 0;
            GroupTask previousGroupTask = null;
            int newGroupChildIndex = 0;
            
            // add project groups if not exist
            for (int i = 0; i < this.GroupDefinition.Items.Count; i++)
            {
                BaseGroup baseGroup = this.GroupDefinition.Items[i];
                object groupValue = baseGroup.GetGroupValue(task);
                // Gives the row of the group at this level that the task is matched against, or -1
                // when the task sorts before every group there.
                index = this.FindGroupTaskIndexAtLevel(i, task, previousGroupTask);
                GroupTask existingGroupTask = index >= 0 && index < this.Count ? 
                    this.Items[index] as GroupTask : null;
                if (existingGroupTask == null || !this.CompareTaskAndGroupValue(existingGroupTask.Value, groupValue)) 
                {
                    GroupTask newGroupTask = new GroupTask();
                    newGroupTask.Value = groupValue;
                    newGroupTask.SetProject(_project);
                    newGroupTask.Name = baseGroup.GetGroupName(task);
                    // A new group goes directly after its parent group row; at level 0 with index
                    // -1 this is row 0.
                    newGroupChildIndex = previousGroupTask != null ? 
                        this.IndexOf(previousGroupTask) + 1 : 
                        index + 1;

                    // When a group with a different value was found, the new group goes after that
                    // group's furthest descendant instead, keeping the groups in sorted order.
                    if (existingGroupTask != null)
                    {
                        newGroupChildIndex = this.GetIndexToInsertNewChild(existingGroupTask);
                    }

                    if (previousGroupTask != null)
                        previousGroupTask.AdoptChild(newGroupTask);

                    this.Insert(newGroupChildIndex, newGroupTask);
                    previousGroupTask = newGroupTask;

                    // Only level-0 groups are recorded and kept sorted here.
                    if (i == 0)
                    {
                        _groups.Add(newGroupTask);
                        _groups.Sort(baseGroup.Compare);
                    }
                    newGroupTask.Dispose();
                }
                else
                    previousGroupTask = existingGroupTask;
            }

            Task sumTask = previousGroupTask;

            // Copies the task's outline parents as AliasTask rows under the deepest group.
            // FindClosestParent reuses an alias already there, and the loop stops at the project
            // summary, at the top, or at the parent that alias already stands for.
            if (this.GroupDefinition.MaintainHierarchy)
            {
                //Fill chain of summary tasks. Create aliases when needed.
                AliasTask parentAlias = FindClosestParent(task, sumTask);

                //we need to add parent tasks one by one, so stack will do
                Stack<AliasTask> parents = new Stack<AliasTask>();
                Task sourceTask = task;
                if (parentAlias != null)
                    sumTask = parentAlias;

                //filling up list from child grouptask up to the one from project summary
                while (sourceTask.OutlineParent != null
                    && sourceTask.OutlineParent != _project.ProjectSummary
                    && (parentAlias == null || !ReferenceEquals(sourceTask.OutlineParent, parentAlias.SourceTask)))
                {
                    AliasTask alias = new AliasTask(sourceTask.OutlineParent);
                    alias.SetProject(_project);
                    // A stack is used because the walk goes from the child upward, but rows must
                    // be inserted from the outermost ancestor down.
                    parents.Push(alias);
                    sourceTask = sourceTask.OutlineParent;
                    alias.Dispose();
                }

                //no need to create task parents: alias is created for parent group and we need to add it to tree recursively.
                if (parents.Count == 0 && sumTask is GroupTask)
                {
                    AliasTask sourceTaskAlias = new AliasTask(task);
                    sourceTaskAlias.SetProject(_project);
                    newGroupChildIndex = GetIndexToInsertNewChild(sumTask);//check if parent alias exists

                    sumTask.AdoptChild(sourceTaskAlias);
                    this.Insert(newGroupChildIndex, sourceTaskAlias);
                    sumTask = sourceTaskAlias;
                    sourceTaskAlias.Dispose();
                }

                //adding it to tree recursively
                while (parents.Count > 0)
                {
                    // Each popped alias goes after the current parent's subtree, is adopted by it,
                    // and becomes the parent of the next one.
                    Task inserted = parents.Pop();
                    newGroupChildIndex = GetIndexToInsertNewChild(sumTask);//check if parent alias exists

                    sumTask.AdoptChild(inserted);
                    this.Insert(newGroupChildIndex, inserted);
                    sumTask = inserted;
                }
            }

            // lastly, add the actual task 
            TaskWrapper inheritedTaskWrapper = new TaskWrapper(task);
            inheritedTaskWrapper.SetProject(_project);
            // This overload keeps wrapper rows under the same parent in the same order as their
            // tasks in the collection.
            newGroupChildIndex = this.GetIndexToInsertNewChild(sumTask, task);
            sumTask.AdoptChild(inheritedTaskWrapper);
            this.Insert(newGroupChildIndex, inheritedTaskWrapper);
            inheritedTaskWrapper.Dispose();
        }

        /// <summary>
        /// This method returns the latest GroupTask index in this task model based on the grouping definition 
        /// and the level (groupLevel) that you are finding group task index for. e.g level 0 is groupwise based 
        /// on the GroupDefinition first group property.
        /// </summary>
        private int FindGroupTaskIndexAtLevel(int groupLevel, BaseTask task, GroupTask parentGroupTask)
        {
            BaseGroup group = this.GroupDefinition.Items[groupLevel];
            int index = -1;
            List<GroupTask> groupsAtLevel = null;

            // Level 0 reuses the already sorted _groups list; deeper levels copy and sort the
            // parent group's children on each call.
            if (groupLevel == 0) // level 0 groups, starting point
            {
                groupsAtLevel = _groups;
            }
            else // group not at level 0, need to sort groups
            {
                groupsAtLevel = new List<GroupTask>();
                foreach (BaseTask child in parentGroupTask.OutlineChildren)
                {
                    groupsAtLevel.Add(child as GroupTask);
                }
                groupsAtLevel.Sort(group.Compare);
            }

            // Searches from the end for the first group that the task does not sort before. For
            // example, with groups A, C, where Compare gives -1 against C and 1 against A, A's row
            // is returned; its value differs, so AddTask inserts a new group after A's subtree.
            for (int i = groupsAtLevel.Count - 1; i >= 0; i--)
            {
                GroupTask groupTask = groupsAtLevel[i];
                int compareValue = this.GetCompareValue(group, task, groupTask);
                if (compareValue == 0 || compareValue == 1)
                {
                    index = this.IndexOf(groupTask);
                    break;
                }
            }
            return index;
        }

        private int GetCompareValue(BaseGroup groupModel, BaseTask firstTask, BaseTask secondTask)
        {
            return groupModel.Compare(firstTask, secondTask);
        }

        /// <summary>
        /// The taskValueInGroup is null if the group value is empty
        /// The groupValue is a string if group is by text and it's null if empty
        /// </summary>
        private bool CompareTaskAndGroupValue(object taskValueInGroup, object groupValue)
        {
            //both are null
            if (taskValueInGroup == null && groupValue == null)
                return true;
            //one is null
            else if (taskValueInGroup == null || groupValue == null)
                return false;
            //both are not null
            else
                return taskValueInGroup.Equals(groupValue);
        }

        /// <summary>
        /// Returns aliastask that contains task as child for it or one of its descendands.
        /// </summary>
        /// <param name="task">Target task to search closest parent for.</param>
        /// <param name="RootTask">Container which is one of parents of the given task.</param>
        /// <returns></returns>
        private AliasTask FindClosestParent(BaseTask task, Task RootTask)
        {
            // Scans the children from the last backwards and descends into the first alias that is
            // an ancestor, so the deepest alias on that path is returned; null when none matches.
            for (int i = RootTask.OutlineChildren.Count - 1; i >= 0; --i)
            {
                AliasTask alias = RootTask.OutlineChildren[i] as AliasTask;
                if (alias != null && alias.IsAncestorOf(task))
                {
                    AliasTask closer = FindClosestParent(task, alias);
                    return closer != null ? closer : alias;
                }
            }
            return null;
        }

        private void RemoveTask(Task task)
        {
            // Without grouping the task is its own row; otherwise the first wrapper of it is
            // detached from its parent and removed, while the group and alias rows above it stay.
            int index = this.IndexOf(task);
            if (index == -1)
            {//try to remove changed item that could have been (un\)wrapped and not exists in model
                foreach (BaseTask t in this.Items)
                {
                    TaskWrapper wrapper = t as TaskWrapper;
                    if (wrapper != null && wrapper.WrappedTask == task)
                    {
                        Task parent = t.OutlineParent;
                        if (parent != null)
                            parent.RejectChild(t);
                        this.Remove(t);
                        return;
                    }
                }
            }
            else
                this.RemoveAt(index);
        }
        /// <summary>
        /// Gives the row after the task's furthest child, or the row right after the task when it
        /// has none; if the task is not in the list, IndexOf gives -1 and the result is 0.
        /// </summary>
        private int GetIndexToInsertNewChild(BaseTask task)
        {
            BaseTask lastChild = task.GetFurthestChild();
            if (lastChild != null)
                return this.IndexOf(lastChild) + 1;
            return this.IndexOf(task) + 1;
        }

        /// <param name="task">Parent task to insert into.</param>
        /// <param name="regularTask">Inserted regular task (not product of Project's logic), that is to be inserted into the model.</param>
        private int GetIndexToInsertNewChild(BaseTask parent, Task regularTask)
        {
            // Returns the row of the first wrapped sibling that comes later in the task
            // collection; if none does, the task goes after the parent's whole subtree.
            int desiredIndex = _items.IndexOf(regularTask);
            OutlineChildren children = parent.OutlineChildren;
            for (int i = 0; i < children.Count; i++)
            {
                TaskWrapper child = children[i] as TaskWrapper;
                // Only wrapper children are compared; group and alias children are skipped.
                if (child != null)
                {
                    int childIndex = _items.IndexOf(child.WrappedTask);
                    if (desiredIndex < childIndex)
                        return this.IndexOf(child);
                }
            }
            return GetIndexToInsertNewChild(parent);
        }

        /// <summary>
        /// Returns Count when no wrapper is found, so an insertion at that index appends.
        /// </summary>
        private int IndexOfWrapperOrEnd(Task task)
        {
            for (int i = 0; i < this.Count; i++)
            {
                TaskWrapper taskWrapper = this[i] as TaskWrapper;
                if (taskWrapper != null && taskWrapper.WrappedTask == task)
                    return i;
            }
            return this.Count;
        }
        #endregion

        #region Sorting
        /// <summary>
        /// Sorts all tasks in subtree of the specified task according to defined order in Project.
        /// </summary>
        /// <param name="task">Parent task, which subtree is to be sorted.</param>
        internal void Sort(BaseTask task)
        {
            // Sorting is skipped when the collection has no current comparer or when no grouping
            // levels are defined.
            if (_items.CurrentComparer == null || this.GroupDefinition.Items.Count == 0)
                return;
            // SortRange removes and reinserts rows, so the grid's current row is restored
            // afterwards.
            int oldRow = _ganttView.Grid.Row;
            List<Task> sortTasks = new List<Task>();
            List<BaseTask> baseTasks = new List<BaseTask>();
            if (task != null)
            {
                foreach (BaseTask childTask in task.OutlineChildren)
                {
                    // Wrapper rows are sorted by the task they wrap; the other rows are sorted by
                    // themselves.
                    sortTasks.Add(childTask as Task ?? (childTask as TaskWrapper).WrappedTask);
                    baseTasks.Add(childTask);
                }
            }
            else
            {
                foreach (BaseTask baseTask in this)
                {
                    if (baseTask.OutlineParent == null && baseTask.Initialized)
                    {
                        sortTasks.Add(baseTask as Task ?? (baseTask as TaskWrapper).WrappedTask);
                        baseTasks.Add(baseTask);
                    }
                }
            }
            if (sortTasks.Count == 0)
                return;
            BaseTask[] sortedBaseTasks = baseTasks.ToArray();
            foreach (BaseTask sortChildTask in sortedBaseTasks)
                this.Sort(sortChildTask);
            Array.Sort(sortTasks.ToArray(), sortedBaseTasks, _items.CurrentComparer);
            this.SortRange(sortedBaseTasks);
            _ganttView.Grid.Row = oldRow;
        }

        /// <summary>
        /// For each row in sorted order, collects the row, any uninitialized rows just above it,
        /// and the contiguous rows below it that descend from it, skipping uninitialized ones. The
        /// whole span is then removed and the collected rows are put back in the same place in
        /// order. For example, rows B, b1, A sorted as A, B are collected as A, B, b1.
        /// </summary>
        private void SortRange(BaseTask[] sortedList)
        {
            List<BaseTask> tmp = new List<BaseTask>();
            int startCut = this.Count, endCut = -1;
            for (int j = 0; j < sortedList.Length; ++j)
            {
                BaseTask prTask = sortedList[j];
                int l = this.IndexOf(prTask);
                int k = l;

                for (int i = k; i < this.Count - 1; ++i)
                {
                    BaseTask currentTask = this[i + 1];
                    if (currentTask.Initialized)
                    {
                        if (IsAncestorOf(prTask, currentTask))
                            k = i + 1;
                        else
                            break;
                    }
                }

                while (l > 0)
                {
                    BaseTask prev = this[l - 1];
                    if (!prev.Initialized)
                        --l;
                    else
                        break;
                }
                startCut = Math.Min(startCut, l);
                endCut = Math.Max(endCut, k);

                for (int i = l; i <= k; ++i)
                    tmp.Add(this[i]);
            }

            for (int i = endCut; i >= startCut; --i)
                this.RemoveAt(i);
            // Inserting from the last collected row backwards at the same index leaves the rows in
            // collected order.
            for (int i = tmp.Count - 1; i >= 0; i--)
                this.Insert(startCut, tmp[i]);
        }
        /// <summary>
        /// Walks up the OutlineParent chain; a task is not its own ancestor.
        /// </summary>
        private bool IsAncestorOf(BaseTask parent, BaseTask task)
        {
            while (task.OutlineParent != null)
            {
                task = task.OutlineParent;
                if (task == parent)
                    return true;
            }
            return false;
        }
        #endregion

        #region Task collection event handlers (private)
        private void Items_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (_suspendTaskModel)
                return;
            // Only Reset is handled here, by a full rebuild; single items are handled by the other
            // three events.
            if (e.ListChangedType == ListChangedType.Reset)
                this.Refresh();
        }

        private void Items_ItemInserted(object sender, ItemEventArgs e)
        {
            if (_suspendTaskModel)
                return;
            // The new row goes before the row, or wrapper row, of the next task in the collection;
            // it is appended when the task is last or that row is not found.
            int index = this.Count;
            Task newTask = e.NewItem;
            if (e.Index < _items.Count - 1)
            {
                index = this.IndexOf(_items[e.Index + 1]);
                if (index < 0)
                    index = IndexOfWrapperOrEnd(_items[e.Index + 1]);
            }

            if (this.GroupDefinition.Items.Count == 0)
            {
                this.Insert(index, newTask);
            }
            else if (!newTask.Initialized)
            {
                this.Insert(index, newTask);
            }
            else if (!newTask.Summary)
            {
                this.AddTask(newTask);
            }

            if (!_doingGroup)
                this.UpdateHierarchy();
        }

        private void Items_ItemDeleted(object sender, ItemEventArgs e)
        {
            if (_suspendTaskModel)
                return;
            this.RemoveTask(e.NewItem);
            if (!_doingGroup)
                this.UpdateHierarchy();
        }

        /// <summary>
        /// Replaces the row in place when the old task is itself a row; otherwise it repoints every
        /// alias and wrapper that referred to the old task.
        /// </summary>
        private void Items_ItemChanged(object sender, ItemEventArgs e)
        {
            if (_suspendTaskModel)
                return;
            int index = this.IndexOf(e.OldItem);
            if (index == -1)
            {//try to replace changed AliasTask or TaskWrapper that could have been (un\)wrapped and not exists in model
                for (int i = 0; i < this.Items.Count; ++i)
                {
                    AliasTask alias = this.Items[i] as AliasTask;
                    if (alias != null && alias.SourceTask == e.OldItem)
                        alias.SourceTask = e.NewItem;
                    TaskWrapper wrapper = this.Items[i] as TaskWrapper;
                    if (wrapper != null && wrapper.WrappedTask == e.OldItem)
                        wrapper.WrappedTask = e.NewItem;
                }
            }
            else
                this[index] = e.NewItem;
            if (!_doingGroup)
                this.UpdateHierarchy();

        }
        #endregion // event handlers
    }
}
