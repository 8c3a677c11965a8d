/*
 * Keeps a bindable flat list of the rows a Gantt view displays in sync with the project's
 * TaskCollection, through that collection's ListChanged, ItemInserted, ItemDeleted and ItemChanged
 * events. Without grouping the rows are the tasks themselves, optionally preceded by the project
 * summary at index 0. With grouping, AddTask builds GroupTask rows for each group level, optional
 * AliasTask rows mirroring outline ancestors, and a TaskWrapper row per task, each adopted by its
 * parent and inserted after that parent's existing subtree. BeginUpdate and EndUpdate bracket bulk
 * rebuilds such as Refresh: while DoingGroup is set the handlers defer UpdateHierarchy, and
 * EndUpdate runs it once. SuspendTaskModel makes all four handlers return immediately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.GanttView
{
    [ListBindable(true)]
    internal class TaskModel : BindingList<BaseTask>, ITypedList
    {
        private RenvaLin _ganttView;
        private Project _project;
        private TaskCollection _items;
        /// <summary>
        /// True while the project summary row sits at index 0 of this list. Refresh resets it
        /// because Clear removes that row.
        /// </summary>
        private bool _projectSummaryExisted;

        /// <summary>
        /// Top-level group rows only, kept sorted with the first group level's Compare.
        /// FindGroupTaskIndexAtLevel searches level 0 through this list.
        /// </summary>
        private List<GroupTask> _groups;
        
        /// <summary>
        /// Set between BeginUpdate and EndUpdate. The collection handlers skip UpdateHierarchy
        /// while it is set.
        /// </summary>
        private bool _doingGroup;
        private bool _suspendTaskModel;

        internal event EventHandler ListEndUpdated;

        /// <summary>
        /// Raised at the end of every UpdateHierarchy call.
        /// </summary>
        protected internal virtual void OnListEndUpdated(EventArgs e)
        {
            if (ListEndUpdated != null)
                ListEndUpdated(this, e);
        }

        private void RaiseListEndUpdated()
        {
            OnListEndUpdated(EventArgs.Empty);
        }

        private GroupDefinition GroupDefinition
        {
            get { return _project.View.GroupDefinition; }
        }

        internal bool DoingGroup
        {
            get { return _doingGroup; }
        }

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

        #region ITypedList Members

        /// <summary>
        /// Forwards to the task collection, so bound grids see the same item properties as for the
        /// collection itself.
        /// </summary>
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
            get { return _project.View.Grouping; }
        }

        /// <summary>
        /// Shows the project summary row only when there are tasks, ShowProjectSummary is on and
        /// the view is not grouping. Otherwise it removes the row. The grid refresh and the
        /// ListEndUpdated event follow in both cases.
        /// </summary>
        internal void UpdateHierarchy()
        {
            if (_items.Count > 0 && _project.View.ShowProjectSummary && !Grouping)
            {
                if (!_projectSummaryExisted)
                {
                    Task psummary = _project.ProjectSummary;
                    // The summary task is attached to the project before its first insertion.
                    if (psummary.Project == null)
                        psummary.SetProject(_project);
                    Insert(0, psummary);
                    _projectSummaryExisted = true;
                }
            }
            else
            {
                if (_projectSummaryExisted)
                {
                    // The row is removed only if it is still first, but the flag is cleared either
                    // way.
                    if (this.Items[0] == _project.ProjectSummary)
                        this.RemoveAt(0);
                    _projectSummaryExisted = false;
                }
            }
            
            RenvaLin ganttView = _project.View;
            
            // The grid style refresh is skipped while the view suppresses updates. ListEndUpdated
            // is still raised.
            if (!ganttView.UpdatingSuppressed)
                ganttView.Grid.UpdateGridStyles();
            
            RaiseListEndUpdated();
        }

        /// <summary>
        /// Linear scan of the displayed rows, including group, alias and wrapper rows. It returns
        /// the first row whose ID matches, or null.
        /// </summary>
        internal BaseTask Search(int id)
        {
            IList<BaseTask>  baseTasks = Items;
            for (int i = 0; i < baseTasks.Count; i++)
            {
                if (baseTasks[i].ID == id)
                    return baseTasks[i];
            }
            return null;
        }

        internal void BeginUpdate()
        {
            _doingGroup = true;
            _ganttView.BeginUpdate();
        }

        internal void EndUpdate()
        {
            // The flag is cleared before UpdateHierarchy runs. The view's EndUpdate comes last.
            _doingGroup = false;
            UpdateHierarchy();
            _ganttView.EndUpdate();
        }

        /// <summary>
        /// Rebuilds every row from the collection inside one update bracket. The group list and the
        /// summary flag are reset because Clear removed their rows.
        /// </summary>
        internal void Refresh()
        {
            BeginUpdate();
            Clear();
            _projectSummaryExisted = false;
            _groups.Clear();
            for (int i = 0; i < _items.Count; i++)
            {
                Task task = _items[i];
                // When grouping, initialized summary tasks get no row of their own. With
                // MaintainHierarchy they appear through AliasTask rows built for their
                // descendants. Uninitialized tasks are added as plain rows.
                if (task.Initialized && Grouping)
                {
                    if (!task.Summary)
                        AddTask(task);    
                }
                else
                {
                    Add(task);    
                }
            }
            EndUpdate();
            // Filtering is applied again because the rows were all recreated.
            _ganttView.ApplyCurrentFilter();
        }

        internal void SuspendTaskModel()
        {
            _suspendTaskModel = true;
        }

        internal void ResumeTaskModel()
        {
            _suspendTaskModel = false;
        }

        #region Group

        /// <summary>
        /// For each group level it finds the nearest existing group row, reuses it if its Value
        /// equals the task's group value, and otherwise inserts a new group row. Example: groups A
        /// and C exist and the task's value is B. The lookup returns A, the values differ, so a new
        /// B group goes right after A's subtree, before C. The task's wrapper row is finally placed
        /// under the deepest group, or alias, row.
        /// </summary>
        private void AddTask(Task task)
        {
            int index = 0;
            GroupTask parent = null;
            int currentIndex = 0;
            // add group task
            for (int i = 0; i < GroupDefinition.Items.Count; i++)
            {
                BaseGroup baseGroup = GroupDefinition.Items[i];
                object value = baseGroup.GetGroupValue(task);
                
                index = FindGroupTaskIndexAtLevel(i, task, parent);

                GroupTask currentGroupTask = index >= 0 && index < Count ? this.Items[index] as GroupTask : null;
               
                if (currentGroupTask == null || !CompareTaskAndGroupValue(currentGroupTask.Value, value))
                {
                    GroupTask groupTask = new GroupTask();
                    groupTask.Value = value;
                    groupTask.SetProject(_project);
                    groupTask.Name = baseGroup.GetGroupName(task);
                    // With no parent and no candidate, index is -1, so a new top-level group goes
                    // to row 0.
                    currentIndex = parent != null ? IndexOf(parent) + 1 : index + 1;                    
                    if (currentGroupTask != null)
                    {
                        // A candidate with a different value puts the new group after that
                        // candidate's whole subtree.
                        currentIndex = GetIndexToInsertNewChild(currentGroupTask);
                    }

                    if (parent != null)
                    {
                        parent.AdoptChild(groupTask);
                    }

                    Insert(currentIndex, groupTask);

                    parent = groupTask;

                    // Only level-0 groups are tracked in _groups, and the list is re-sorted after
                    // each addition.
                    if(i == 0)
                    {
                        _groups.Add(groupTask);
                        _groups.Sort(new Comparison<GroupTask>(baseGroup.Compare));
                    }

                    groupTask.Dispose();
                }
                else
                {
                    parent = currentGroupTask;
                }
            }

            Task summaryTask = parent;

            // add alias task
            if (GroupDefinition.MaintainHierarchy)
            {
                // Reuses the deepest alias row already under this group that is an ancestor of the
                // task, so tasks sharing outline parents share alias rows.
                AliasTask foundTask = FindClosestParent(task, summaryTask);

                if(foundTask != null)
                    summaryTask = foundTask;

                Stack<AliasTask> taskStack = new Stack<AliasTask>();
                Task tempTask = task;
                // Collects outline ancestors from the nearest outward. It stops at the project
                // summary or at the found alias's source task. Popping the stack later inserts the
                // outermost ancestor first.
                while (tempTask.OutlineParent != null && (tempTask.OutlineParent != _project.ProjectSummary && (foundTask == null || tempTask.OutlineParent != foundTask.SourceTask)))
                {
                    AliasTask aliasTask = new AliasTask(tempTask.OutlineParent);
                    aliasTask.SetProject(_project);
                    taskStack.Push(aliasTask);
                    tempTask = tempTask.OutlineParent;
                    aliasTask.Dispose();
                }

                // A task with no ancestors to add, sitting directly under a group row, first gets
                // an alias row of itself, and its wrapper goes beneath that alias.
                if (taskStack.Count == 0 && summaryTask is GroupTask)
                {
                    AliasTask aliasTask = new AliasTask(task);
                    aliasTask.SetProject(_project);
                    currentIndex = GetIndexToInsertNewChild(summaryTask);
                    summaryTask.AdoptChild(aliasTask);                        
                    Insert(currentIndex, aliasTask);    
                    summaryTask = aliasTask;
                    aliasTask.Dispose();
                }

                while (taskStack.Count > 0)
                {
                    Task parentTask = taskStack.Pop();
                    currentIndex = GetIndexToInsertNewChild(summaryTask);
                    summaryTask.AdoptChild(parentTask);                        
                    Insert(currentIndex, parentTask);
                    summaryTask = parentTask;
                }
            }
                
            TaskWrapper wrappedTask = new TaskWrapper(task);
            wrappedTask.SetProject(_project);
            // The wrapper is ordered among its sibling wrappers by source-collection position, not
            // appended.
            currentIndex = GetIndexToInsertNewChild(summaryTask, task);
            summaryTask.AdoptChild(wrappedTask);
            Insert(currentIndex, wrappedTask);     
            wrappedTask.Dispose();
        }

        /// <summary>
        /// Level 0 searches _groups. Deeper levels search the parent group's children, sorted with
        /// this level's Compare. Scanning from the end, it returns the row index of the last group
        /// for which Compare(task, group) is 0 or 1. It returns -1 if none qualifies.
        /// </summary>
        private int FindGroupTaskIndexAtLevel(int groupLevel, BaseTask task, GroupTask parentGroupTask)
        {
            BaseGroup baseGroup = GroupDefinition.Items[groupLevel];

            int index = -1;
            List<GroupTask> baseGroupTasks = null;
            if (groupLevel == 0)
            {
                baseGroupTasks = _groups;
            }
            else
            {
                baseGroupTasks = new List<GroupTask>();
                foreach (BaseTask childTask in parentGroupTask.OutlineChildren)
                {
                    baseGroupTasks.Add(childTask as GroupTask);
                    
                }

                baseGroupTasks.Sort(new Comparison<GroupTask>(baseGroup.Compare));    
            }
            
            for (int i = baseGroupTasks.Count - 1; i >= 0; i--)
            {
                GroupTask existingGroup = baseGroupTasks[i];
                int result = GetCompareValue(baseGroup, task, existingGroup);
                if (result == 0 || result == 1)
                {
                    index = IndexOf(existingGroup);
                    break;
                }
            }

            return index;
        }

        private int GetCompareValue(BaseGroup groupModel, BaseTask firstTask, BaseTask secondTask)
        {
            return groupModel.Compare(firstTask, secondTask);
        }

        private bool CompareTaskAndGroupValue(object taskValueInGroup, object groupValue)
        {
            // Two nulls match. Otherwise Equals decides, so boxed ints 3 and 3 match.
            if (taskValueInGroup == null && groupValue == null)
                return true;

            if (taskValueInGroup == null || groupValue == null)
                return false;


            return taskValueInGroup.Equals(groupValue);
        }

        /// <summary>
        /// Depth-first search over alias children, last first. It returns the deepest alias that is
        /// an ancestor of the task, or null.
        /// </summary>
        private AliasTask FindClosestParent(BaseTask task, Task summaryTask)
        {
            OutlineChildren outlineChildren = summaryTask.OutlineChildren;
            for (int i = outlineChildren.Count - 1; i >= 0; i--)
            {
                AliasTask aliasTask = outlineChildren[i] as AliasTask;
                
                if (aliasTask == null)
                    continue;

                if (aliasTask.IsAncestorOf(task))
                {
                    AliasTask closestParent = FindClosestParent(task, aliasTask); 
                    if (closestParent != null)
                        return closestParent;
                    else
                        return aliasTask;
                }   
            }

            return null;
        }

        private void RemoveTask(Task task)
        {
            int index = IndexOf(task);
            // Ungrouped rows are the tasks themselves. In grouped mode the task's wrapper is
            // found, rejected by its parent, then removed.
            if (index == -1)
            {
                foreach (BaseTask bt in Items)
                {
                    TaskWrapper taskWrapper = bt as TaskWrapper;
                    if (taskWrapper != null && taskWrapper.WrappedTask == task)
                    {
                        Task summaryTask = bt.OutlineParent;
                        if (summaryTask != null)
                            summaryTask.RejectChild(bt);
                        Remove(bt);
                        break;
                    }
                }
            }
            else
            {
                this.RemoveAt(index);
            }
        }

        /// <summary>
        /// Returns the row after the row from GetFurthestChild, or after the task itself if that is
        /// null. Example: a parent at row 4 whose furthest child is at row 9 gives 10.
        /// </summary>
        private int GetIndexToInsertNewChild(BaseTask task)
        {
            BaseTask lastTask = task.GetFurthestChild();
            if (lastTask != null)
                return IndexOf(lastTask) + 1;
            else
                return IndexOf(task) + 1;
        }

        /// <summary>
        /// Places the task before the first sibling wrapper whose task comes later in the source
        /// collection. Otherwise it goes after the parent's whole subtree.
        /// </summary>
        private int GetIndexToInsertNewChild(BaseTask parent, Task regularTask)
        {
            int indexOfTask = _items.IndexOf(regularTask);
            OutlineChildren outlineChildren = parent.OutlineChildren;
            for (int i = 0; i < outlineChildren.Count; i++)
            {
                TaskWrapper taskWrapper = outlineChildren[i] as TaskWrapper;
                if (taskWrapper != null)
                {
                    int indexOfChild = _items.IndexOf(taskWrapper.WrappedTask);
                    // Example: the new task is at source index 5 and the sibling wrappers wrap
                    // tasks at 2 and 7. It is inserted at the row of the wrapper for 7.
                    if (indexOfTask < indexOfChild)
                    {
                        return IndexOf(taskWrapper);
                    }
                }
            }

            return GetIndexToInsertNewChild(parent);
        }

        /// <summary>
        /// Returns Count when no wrapper is found, so an insertion at that index appends.
        /// </summary>
        private int IndexOfWrapperOrEnd(Task task)
        {
            for (int i = 0; i < Count; i++)
            {
                TaskWrapper taskWrapper = this[i] as TaskWrapper;
                if (taskWrapper != null && taskWrapper.WrappedTask == task)
                    return i;
            }
            return Count;
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Runs only when the collection has a comparer and grouping levels exist. It sorts each
        /// child's subtree first, then orders this level's rows by their underlying tasks and moves
        /// their blocks with SortRange. A null task means the top-level initialized rows.
        /// </summary>
        internal void Sort(BaseTask task)
        {
            if (_items.CurrentComparer == null || GroupDefinition.Items.Count == 0)
                return;
            int rowBeforeBegin = _ganttView.Grid.Row;

            List<Task> tasks = new List<Task>();
            List<BaseTask> baseTasks = new List<BaseTask>();
            if (task != null)
            {
                foreach (BaseTask childTask in task.OutlineChildren)
                {
                    // Task rows compare as themselves, and wrapper rows by the task they wrap.
                    tasks.Add(childTask as Task ?? (childTask as TaskWrapper).WrappedTask);
                    baseTasks.Add(childTask);
                }
            }
            else
            {
                foreach (BaseTask baseTask in this)
                {
                    if (baseTask.OutlineParent == null && baseTask.Initialized)
                    {
                        tasks.Add(baseTask as Task ?? (baseTask as TaskWrapper).WrappedTask);
                        baseTasks.Add(baseTask);
                    }
                }
            }

            if (tasks.Count == 0)
                return;

            BaseTask[] childTasks = baseTasks.ToArray();
            // sort in child level recursively
            foreach (BaseTask baseTask in childTasks)
            {
                Sort(baseTask);
            }

            // The keys array is sorted with the comparer and childTasks is reordered in step.
            Array.Sort(tasks.ToArray(), childTasks, _items.CurrentComparer);
            
            SortRange(childTasks);

            // Moving rows shifts the grid's current row, so the row selected before sorting is
            // restored.
            _ganttView.Grid.Row = rowBeforeBegin;
        }

        /// <summary>
        /// Each sorted row's block spans from the row through its following initialized
        /// descendants, and backward over uninitialized rows just before it. Example: B at 2 with
        /// children at 3–4, and A at 5, sorted as [A, B]. The range becomes A, B, child, child;
        /// rows 5..2 are removed, and the range is reinserted from row 2.
        /// </summary>
        private void SortRange(BaseTask[] sortedList)
        {
            List<BaseTask> range = new List<BaseTask>();
            int start = Count;
            int end = -1;
            
            for (int i = 0; i < sortedList.Length; i++)
            {
                BaseTask baseTask = sortedList[i];
                int baseTaskIndex = this.IndexOf(baseTask);
                int t = baseTaskIndex;
                for (int j = this.IndexOf(baseTask) + 1; j < this.Count; j++)
                {
                    // Uninitialized rows neither end the block nor extend it on their own.
                    if (this[j].Initialized)
                    {
                        if (IsAncestorOf(baseTask, this[j]))
                            t = j;
                        else
                            break;
                    }
                }

                while (baseTaskIndex > 0 && !this[baseTaskIndex - 1].Initialized)
                    baseTaskIndex--;

                start = Math.Min(start, baseTaskIndex);
                end = Math.Max(end, t);

                for (int j = baseTaskIndex; j <= t; j++)
                    range.Add(this[j]);
            }

            for (int i = end; i >= start; i--)
                this.RemoveAt(i);

            for (int i = range.Count - 1; i >= 0; i--)
                this.Insert(start, range[i]);
        }

        /// <summary>
        /// Walks up the OutlineParent chain, so a task is never its own ancestor.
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

        /// <summary>
        /// Only Reset triggers a rebuild here. Insertions, deletions and replacements arrive
        /// through the item events.
        /// </summary>
        void Items_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (_suspendTaskModel)
                return;

            // To refresh GanttView when TaskCollection and etc. are cleared.
            if (e.ListChangedType == ListChangedType.Reset)
            {
                // Refresh() - All tasks are added in the GanttView again.
                Refresh();                
            }
        }

        void Items_ItemInserted(object sender, ItemEventArgs e)
        {
            if (_suspendTaskModel)
                return;

            int index = Count;
            Task task = e.NewItem;
            // Places the new row before the row of the next source item, or before that item's
            // wrapper. It goes at the end when there is no next item or no matching row. Example:
            // inserted at source index 3 of 6, it lands before _items[4]'s row.
            if (e.Index < _items.Count - 1)
            {
                index = IndexOf(_items[e.Index + 1]);
                if (index < 0)
                    index = IndexOfWrapperOrEnd(_items[e.Index + 1]);
            }
            
            // Without group levels, or for uninitialized tasks, the row goes at the computed
            // index. Initialized summary tasks get no row when grouping.
            if (GroupDefinition.Items.Count == 0)
                Insert(index, task);
            else if (!task.Initialized)
                Insert(index, task);
            else if (!task.Summary)
                AddTask(task);

            if (!_doingGroup)
                UpdateHierarchy();
        }

        void Items_ItemDeleted(object sender, ItemEventArgs e)
        {
            if (_suspendTaskModel)
                return;

            // The event's NewItem holds the removed task.
            RemoveTask(e.NewItem);

            if (!_doingGroup)
                UpdateHierarchy();
        }

        void Items_ItemChanged(object sender, ItemEventArgs e)
        {
            if (_suspendTaskModel)
                return;

            // A task that is itself a row is swapped in place. Otherwise every alias and wrapper
            // that refers to the old task is retargeted to the new one.
            int index = IndexOf(e.OldItem);
            if (index < 0)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    AliasTask task = this.Items[i] as AliasTask;
                    if (task != null && task.SourceTask == e.OldItem)
                        task.SourceTask = e.NewItem;

                    TaskWrapper wrappedTask = this.Items[i] as TaskWrapper;
                    if (wrappedTask != null && wrappedTask.WrappedTask == e.OldItem)
                        wrappedTask.WrappedTask = e.NewItem;
                }
            }
            else
            {
                this[index] = e.NewItem;
            }

            if (!_doingGroup)
                UpdateHierarchy();
        }
    }
}
