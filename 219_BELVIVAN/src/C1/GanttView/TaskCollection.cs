using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Xml;

namespace C1.GanttView
{
	/// <summary>
	/// Represents collection of <see cref="Task"/> instances.
	/// </summary>
	[ListBindable(true)]
	public class TaskCollection : C1.Schedule.BaseCollection<Task>, ITypedList, IBindingList, ICancelAddNew, IRaiseItemChangedEvents
	{
		/// <summary>
		/// Tasks belong to this project while in the collection; SetTaskProject binds them on
		/// insert and ClearTaskProject unbinds them on removal.
		/// </summary>
		private Project _project;
		private WPF.GanttView.TaskConverter _taskConverter;

		private bool _disposing = false;
		/// <summary>
		/// Tasks in store order, kept apart from the visible order in Items so a sort can be undone
		/// and saving keeps the stored sequence.
		/// </summary>
		private List<Task> _originalList;
		/// <summary>
		/// While true, Items is being rebuilt from _originalList, so insert, set, remove and clear
		/// leave _originalList, the outline tree and NextID links alone.
		/// </summary>
		private bool _sorting = false;
		private bool _outlineSupport = true;
		/// <summary>
		/// Set between StartMoving and StopMoving; while set, InsertItem keeps the caller's index
		/// rather than placing the task after its store-order predecessor.
		/// </summary>
		private bool _moving = false;
		/// <summary>
		/// A null value means no sort is active, so Items follows the same order as _originalList.
		/// </summary>
		private IComparer<Task> _currentComparer;

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskCollection"/> class.
		/// </summary>
		/// <param name="project">The <see cref="Project"/> instance is associated with</param>
		internal TaskCollection(Project project) : base(null)
		{
			_project = project;
			_originalList = new List<Task>();
		}

#region Event handler system

		internal event ListEventHandler ItemInserted;
		/// <summary>
		/// Raises the <see cref="ItemInserted"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnItemInserted(ItemEventArgs e)
		{
			if (ItemInserted != null)
				ItemInserted(this, e);
		}
		private void RaiseItemInserted(int index, Task item)
		{
			// Events are dropped while Updating is set, so bulk changes raise no per-item
			// notifications.
			if (Updating)
				return;

			ItemEventArgs e = new ItemEventArgs(index, item);
			OnItemInserted(e);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		internal event ListEventHandler ItemDeleted;
		/// <summary>
		/// Raises the <see cref="ItemDeleted"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnItemDeleted(ItemEventArgs e)
		{
			if (ItemDeleted != null)
				ItemDeleted(this, e);
		}
		private void RaiseItemDeleted(int index, Task item)
		{
			if (Updating)
				return;

			ItemEventArgs e = new ItemEventArgs(index, item);
			OnItemDeleted(e);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		internal event ListEventHandler ItemChanged;
		/// <summary>
		/// Raises the <see cref="ItemChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnItemChanged(ItemEventArgs e)
		{
			if (ItemChanged != null)
				ItemChanged(this, e);
		}
		private void RaiseItemChanged(int index, Task oldItem, Task newItem)
		{
			if (Updating)
				return;

			ItemEventArgs e = new ItemEventArgs(index, oldItem, newItem);
			OnItemChanged(e);
		}

#endregion Event handler system

		/// <summary>
		/// Gets the number of non-edge tasks in collection.
		/// </summary>
		public int NonEmptyTaskCount
		{
			get
			{
				int count = 0;
				foreach (Task task in Items)
					if (task.Initialized)
						count++;
				return count;
			}
		}

		/// <summary>
		/// Gets or sets a value indicates whether the collection is being refilled.
		/// </summary>
		internal bool Resetting
		{
			get;
			set;
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			if (Count > 0)
			{
				writer.WriteStartElement(elementName);
				// Writes the store order, not the sorted view, so a saved file does not depend on
				// the current sort.
				foreach (Task task in _originalList)
					task.Save(writer, "task");
				writer.WriteEndElement();
			}
		}

		internal void Load(XmlNode node)
		{
			// The sort is dropped before loading, so InsertItem treats each index as a store-order
			// index.
			_currentComparer = null;

			ClearAndDispose();

			// Outline parents are not inferred per insert because the XML already holds them;
			// RestoreOutlineStructure rebuilds the tree once every task is present.
			_outlineSupport = false; // Turn offs outline support because of we have outline tree inside XML 
			bool themeApplied = _project.View.ThemeApplied;
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Element && childNode.Name == "task")
				{
					Task task = new Task();
					task.Load(childNode);
					// Stored bar styles are dropped when a theme is applied, so the theme decides
					// the look.
					if (themeApplied)
						task.BarStyles.Clear();
					Add(task);
				}
			}
			_outlineSupport = true;

			RestoreOutlineStructure(); // We must restore outline structure because XML file can be was constructed in different outline tree style
		}

		// This method was inserted for design time support.
		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			if (_taskConverter == null)
				_taskConverter = new WPF.GanttView.TaskConverter();
			_taskConverter.SetProject(_project);
			return _taskConverter.GetProperties(null, null, new Attribute[] { });
		}

		// This method was inserted for design time support.
		string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
		{
			return WPF.Localization.C1Localizer.GetString(WPF.GanttView.RenvaLin.resourceAssemblyName, "DesignStrings", "Task", "Task");
		}

		/// <summary>
		/// Searches task instance with specified identifier.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Task Search(int id)
		{
			IList<Task> items = Items;
			for (int i = 0; i < items.Count; i++)
				if (items[i].ID == id)
					return items[i];
			return null;
		}
		/// <summary>
		/// Searches task instance with specified name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Task Search(string name)
		{
			IList<Task> items = Items;
			for (int i = 0; i < items.Count; i++)
				if (items[i].Name == name)
					return items[i];
			return null;
		}

		/// <summary>
		/// Returns the index of the first occurrence of the task based on a given identifier.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public int IndexOf(int id)
		{
			IList<Task> items = Items;
			for (int i = 0; i < items.Count; i++)
				if (items[i].ID == id)
					return i;
			return -1;
		}
		/// <summary>
		/// Returns the index of the first occurrence of the task based on a given name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public int IndexOf(string name)
		{
			IList<Task> items = Items;
			for (int i = 0; i < items.Count; i++)
				if (items[i].Name == name)
					return i;
			return -1;
		}
		/// <summary>
		/// Returns the index of the task in original collection.
		/// </summary>
		/// <param name="task"></param>
		/// <returns></returns>
		public int OriginalIndexOf(Task task)
		{
			// This is the position in store order, which differs from IndexOf while a sort is
			// active.
			return InnerListIndexOf(task);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public new void Clear()
		{
			base.Clear();
			ResetBindings(); // without this it was very strange behavior in case of BindingList usage
		}
		/// <summary>
		/// Removes all tasks from the collection and releases their resources.
		/// </summary>
		public void ClearAndDispose()
		{
			if (Count > 0)
			{
				// ClearItems disposes tasks only while this flag is set; the finally block clears
				// it even if Clear throws.
				_disposing = true;
				try
				{
					Clear();
				}
				finally
				{
					_disposing = false;
				}
			}
		}

#region Sorting

		/// <summary>
		/// Places the tasks in ascending or descending order.
		/// </summary>
		/// <param name="prop">A <see cref="PropertyDescriptor"/> that describes the property to sort the tasks by.</param>
		/// <param name="direction">One of the <see cref="ListSortDirection"/> values.</param>
		public void Sort(PropertyDescriptor prop, ListSortDirection direction)
		{
			// Properties of other component types are ignored, so the current order stays
			// unchanged.
			if (prop != null && prop.ComponentType == typeof(Task))
			{
				WPF.GanttView.RenvaLin view = _project.View;
				try
				{
					view.BeginSort();
					_currentComparer = new TaskComparer(prop, direction);
					SortInternal();
				}
				finally
				{
					view.EndSort();
				}
			}
		}

		/// <summary>
		/// Removes current sort.
		/// </summary>
		public void RemoveSort()
		{
			WPF.GanttView.RenvaLin view = _project.View;
			try
			{
				_currentComparer = null;
				view.BeginSort();
				// Items is refilled from the store order with Updating and _sorting set, so no
				// per-item events fire and the store list and tree are left as they are.
				Updating = true;
				BeginSuppressing();
				_sorting = true;
				Clear();
				foreach (Task task in _originalList)
					Add(task);
				_project.TaskModel.Refresh();
			}
			finally
			{
				Updating = false;
				EndSuppressing();
				_sorting = false;
				view.EndSort();
			}
		}

#endregion Sorting

		#region Tree operations

		/// <summary>
		/// Inserts an item to the <see cref="TaskCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert into the <see cref="TaskCollection"/>.</param>
		protected override void InsertItem(int index, Task newItem)
		{
			// Runs before anything else so a duplicate or -1 ID is replaced before it is used to
			// link neighbours through NextID.
			SetTaskProject(newItem);
			_project.View.Inserting = true;

			if (!_sorting)
			{
				Updating = true;
				BeginSuppressing();

				// While sorted, the index refers to the sorted view and must be turned into a
				// store-order index before _originalList changes.
				bool ignoreIndex = _currentComparer != null;
				int originalIndex = index;
				Task taskOnIndex = (index >= 0 && index < Count) ? this[index] : null;
				Task previousTask = null;
				int nextTaskID = 0;
				if (taskOnIndex != null)
				{
					if (ignoreIndex && _originalList[index] != taskOnIndex)
						originalIndex = _originalList.IndexOf(taskOnIndex);
					nextTaskID = taskOnIndex.ID;
					if (originalIndex > 0)
						previousTask = _originalList[originalIndex - 1];
				}
				else
					if (index > Count - 1)
					{
						if (_originalList.Count > 0)
							previousTask = _originalList[_originalList.Count - 1];
						nextTaskID = -1;
					}

				_originalList.Insert(originalIndex, newItem);
				// While sorted, the new task is shown right after its store-order predecessor.
				// Example: if the predecessor appears at view index 4, the task is inserted at 5.
				if (ignoreIndex && originalIndex > 0 && !_moving)
					index = IndexOf(_originalList[originalIndex - 1]) + 1;

				if (_outlineSupport && newItem.Initialized)
				{
					// During a reset, a task that already names an outline parent (ID above 0)
					// keeps it; parents are fixed again in EndUpdate.
					if (!Resetting || newItem.OutlineParentID <= 0)
					{
						Task outlineParent = newItem.OutlineParent;
						if (outlineParent == null ||
							(outlineParent != _project.ProjectSummary && !_originalList.Contains(outlineParent)))
							outlineParent = FindFutureOutlineParent(originalIndex);
						outlineParent.AdoptChild(newItem);

						// We should use original index here
						int nextIndex = originalIndex + 1;
						Task next = nextIndex < _originalList.Count ? _originalList[nextIndex] : null;
						// A summary inserted right before an initialized task takes it as a child,
						// so descendants follow the task that is moved in.
						if (newItem.Summary && next != null && next.Initialized) // if move a task to a new parent, the descendants will move with it
							newItem.AdoptChild(next);
					}
				}

				Updating = false;
				EndSuppressing();

				// This splices the NextID chain, predecessor then new task then next. During a
				// reset a task whose NextID is already set keeps its stored link.
				if (!Resetting || 0 == newItem.NextID)
				{
					if (previousTask != null)
						previousTask.NextID = newItem.ID;
					newItem.NextID = nextTaskID;
				}
			}

			base.InsertItem(index, newItem);
			RaiseItemInserted(index, newItem);

			// add change notification for manual added item.
			newItem.PropertyChanged += item_PropertyChanged;

			_project.View.Inserting = false;
		}

		/// <summary>
		/// Sorts the tasks by their store order.
		/// </summary>
		internal void SortOriginal()
		{
			// With an empty list the loop below would follow a null head.
			if (_originalList.Count == 0)
				return;

			// Calculate store order
			Hashtable table1 = new Hashtable();
			Hashtable table2 = new Hashtable();
			foreach (Task task in _originalList)
			{
				// Hashtable.Add throws on a duplicate key, so two tasks with the same NextID or
				// the same ID make this method throw.
				table1.Add(task.NextID, task);
				table2.Add(task.ID, task);
			}
			Task firstTask = null;
			int projectSummaryID = _project.ProjectSummary.ID;
			foreach (Task task in _originalList)
			{
				// The head is the task whose ID is nobody's NextID. If several qualify, the last
				// one found wins and tasks that cannot be reached from it are dropped.
				if (table1[task.ID] == null)
					firstTask = task;
				// Database correction
				if (task.OutlineParentID > 0 && table2[task.OutlineParentID] == null)
					task.OutlineParentID = projectSummaryID;
			}

			// Sort
			List<Task> list = new List<Task>(_originalList.Count);
			do
			{
				list.Add(firstTask);
				firstTask = (Task)table2[firstTask.NextID];
			}
			while (firstTask != null);

			_originalList = list;
			// Rebuilds Items in the new store order and clears any active sort.
			RemoveSort();
		}

		/// <summary>
		/// Replaces the item in the <see cref="TaskCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to replace.</param>
		/// <param name="newItem">The new item.</param>
		protected override void SetItem(int index, Task newItem)
		{
			Task oldItem = Items[index];
			if (oldItem != newItem)
			{
				SetTaskProject(newItem);

				if (!_sorting)
				{
					bool ignoreIndex = _currentComparer != null;
					Updating = true;
					BeginSuppressing();
					int originalIndex = index;
					// While sorted, the view index does not match the store index, so the old task
					// is found by reference.
					if (ignoreIndex)
						originalIndex = _originalList.IndexOf(oldItem);
					if (originalIndex != -1)
						_originalList[originalIndex] = newItem;

					if (_outlineSupport)
					{
						Task outlineParent = oldItem.OutlineParent;
						if (outlineParent == null)
							outlineParent = _project.ProjectSummary;
						// The replacement takes the old task's place under its parent, and also
						// its children when the old task was a summary.
						outlineParent.RejectChild(oldItem);
						outlineParent.AdoptChild(newItem);

						if (oldItem.Summary)
							for (int i = 0; i < oldItem.OutlineChildren.Count; i++)
								newItem.AdoptChild(oldItem.OutlineChildren[i]);
					}

					Updating = false;
					EndSuppressing();
				}

				base.SetItem(index, newItem);
				RaiseItemChanged(index, oldItem, newItem);

				// add change notification for manual added item.
				newItem.PropertyChanged -= item_PropertyChanged;
				newItem.PropertyChanged += item_PropertyChanged;
				ClearTaskProject(oldItem);
			}
		}

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		protected override void RemoveItem(int index)
		{
			Task item = Items[index];
			if (!_sorting)
			{
				Updating = true;
				int originalIndex = _originalList.IndexOf(item);
				if (originalIndex >= 0)
					_originalList.RemoveAt(originalIndex);

				RemoveFromTree(item);

				Updating = false;

				// Links the predecessor to the removed task's successor. This uses the store-order
				// index, so it holds while a sort is active.
				if (originalIndex > 0)
					_originalList[originalIndex - 1].NextID = item.NextID;
			}

			item.PropertyChanged -= item_PropertyChanged;
			base.RemoveItem(index);
			RaiseItemDeleted(index, item);
			ClearTaskProject(item);
		}

		/// <summary>
		/// Removes all items from the <see cref="TaskCollection"/>.
		/// </summary>
		protected override void ClearItems()
		{
			if (!_sorting)
				_originalList.Clear();

			// A copy is taken so each task can still be detached from the tree and the project
			// after Items is empty.
			Task[] array = (Task[])Array.CreateInstance(typeof(Task), this.Count);
			Items.CopyTo(array, 0);
			while (Items.Count > 0)
				base.RemoveItem(0);

			for (int i = 0; i < array.Length; i++)
			{
				// Tree detaching is skipped in design mode and during a sort rebuild, where the
				// tree must stay intact.
				if (!_sorting && _project != null && !_project.View.IsDesignMode)
					RemoveFromTree(array[i]);
				array[i].PropertyChanged -= item_PropertyChanged;
				ClearTaskProject(array[i]);
				if (_disposing)
					array[i].Dispose();
			}
			// Undo/redo history is cleared because it may point at tasks that are gone.
			if (_project != null && !_sorting)
				_project.View.ClearUndoRedo();
		}

		internal void BeginSuppressing()
		{
			SuppressedDataChanging = true;
		}
		internal void EndSuppressing()
		{
			SuppressedDataChanging = false;
		}

		/// <summary>
		/// Proceed with update.
		/// </summary>
		protected override void BeginUpdate()
		{
			_project.View.BeginUpdate();
			Resetting = true;
		}

		/// <summary>
		/// Completes update.
		/// </summary>
		protected override void EndUpdate()
		{
			// Resetting must be false before SortOriginal so the re-adds it triggers follow the
			// usual InsertItem rules.
			Resetting = false;

			// We should sort tasks because of tasks from XML stores in the original order, not the store order
			SortOriginal();

			// Restore outline tree juggling with outline parents
			foreach (Task task in this)
				if (task.OutlineParent != null)
					task.OutlineParent.AdoptChild(task);

			_project.View.EndUpdate();
		}

		#endregion Tree operations

		/// <summary>
		/// Adds an object to the end of the <see cref="TaskCollection"/>.
		/// </summary>
		/// <param name="item">The object to be added to the end of the <see cref="TaskCollection"/>.</param>
		/// <returns></returns>
		public new int Add(Task item)
		{
			return base.Add(item);
		}

#region IBindingList, IRaiseItemChangedEvents members

		private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// IndexOf gives the view position, and the property descriptor is found by the name in
			// the change event.
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, IndexOf(sender as Task), TypeDescriptor.GetProperties(sender).Find(e.PropertyName, false)));
		}

		object IBindingList.AddNew()
		{
			return AddNew();
		}
		/// <summary>
		/// Adds new task instance.
		/// </summary>
		/// <returns></returns>
		public Task AddNew()
		{
			// AddingNew handlers may swap the task; the returned object is remembered so CancelNew
			// can remove it again.
			addedtask = RaiseAddingNew(new Task());
			Add(addedtask);
			return addedtask;
		}

		bool _allowNew = false;
		/// <summary>
		/// Gets or sets a value indicates whether the collection allows adding new items.
		/// </summary>
		public bool AllowNew
		{
			get
			{
				return _allowNew;
			}
			set
			{
				_allowNew = value;
			}
		}

		/// <summary>
		/// Gets a value indicates whether items in this collection may be edited.
		/// </summary>
		public bool AllowEdit
		{
			get
			{
				return !_project.View.ReadOnly;
			}
			// Setting this does nothing; the value always follows the view's ReadOnly flag.
			set
			{
			}
		}

		bool _allowRemove = false;
		/// <summary>
		/// Gets or sets a value indicating whether items in this <see cref="TaskCollection"/> may be removed.
		/// </summary>
		public bool AllowRemove
		{
			get
			{
				return _allowRemove;
			}
			set
			{
				_allowRemove = value;
			}
		}

		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException();
		}

		bool IBindingList.IsSorted
		{
			get
			{
				return _currentComparer != null;
			}
		}

		void IBindingList.AddIndex(PropertyDescriptor property)
		{
		}

		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{
		}

		/// <summary>
		/// Applies the sorting for the items in the collection.
		/// </summary>
		/// <param name="property">A PropertyDescriptor that indicates the property by which the tasks are to be sorted.</param>
		/// <param name="direction">One of the ListSortDirection values that indicates the direction in which to sort.</param>
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			WPF.GanttView.RenvaLin view = _project.View;
			try
			{
				view.BeginSort();
				_currentComparer = new TaskComparer(property, direction);
				SortInternal();
			}
			finally
			{
				view.EndSort();
			}
		}

		ListSortDirection IBindingList.SortDirection
		{
			get
			{
				// Only the first property of a TaskComparer is reported; any other comparer counts
				// as Ascending with no property.
				return (!(_currentComparer is TaskComparer)
					|| (_currentComparer as TaskComparer).Properties.Count <= 0)
					? ListSortDirection.Ascending
					: (_currentComparer as TaskComparer).Properties[0].Direction;
			}
		}

		PropertyDescriptor IBindingList.SortProperty
		{
			get
			{
				return (!(_currentComparer is TaskComparer)
					|| (_currentComparer as TaskComparer).Properties.Count <= 0)
					? null
					: (_currentComparer as TaskComparer).Properties[0].PropertyDescriptor;
			}
		}

		bool IBindingList.SupportsChangeNotification
		{
			get
			{
				return true;
			}
		}

		bool IBindingList.SupportsSearching
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets whether the collection supports sorting.
		/// </summary>
		public bool SupportsSorting
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Notifies the data binding client to refresh the data.
		/// </summary>
		public void ResetBindings()
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		/// <summary>
		/// Notifies the data binding client to refresh the specified item.
		/// </summary>
		/// <param name="position">Identifies the position in the collection for the changed item.</param>
		public void ResetItem(int position)
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, position));
		}

		/// <summary>
		/// Occurs when underlying data has been changed.
		/// </summary>
		public event ListChangedEventHandler ListChanged;
		/// <summary>
		/// Occurs when the "New Row" of the data grid is just filled with values.
		/// Also occurs when user clicked "Insert..." button in the Tasks tab.
		/// So, you can change values of the task's properties in the event handler.
		/// XML: RenvaLin/Tasks/AddingNew
		/// </summary>
		public event AddingNewEventHandler AddingNew;

		/// <summary>
		/// Provides a ListChanged event for the TaskCollection class.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnListChanged(ListChangedEventArgs e)
		{
			if (Updating)
				return;

			if (ListChanged != null)
				ListChanged(this, e);
		}

		internal Task RaiseAddingNew(Task task)
		{
			AddingNewEventArgs e = new AddingNewEventArgs(task);
			if (AddingNew != null)
				AddingNew(this, e);
			return e.NewObject as Task;
		}

		Task addedtask = null;
		/// <summary>
		/// Cancels the creation of a new item.
		/// </summary>
		/// <param name="itemIndex"></param>
		public void CancelNew(int itemIndex)
		{
			// A pending new task is removed only if it is still at the index the binding client
			// gives.
			if (addedtask != null && IndexOf(addedtask) == itemIndex)
				Remove(addedtask);
			addedtask = null;
		}
		/// <summary>
		/// Requests the end of the edit transaction that was begun with AddNew.
		/// </summary>
		/// <param name="itemIndex"></param>
		public void EndNew(int itemIndex)
		{
			addedtask = null;
		}

		bool IRaiseItemChangedEvents.RaisesItemChangedEvents
		{
			get
			{
				return true;
			}
		}

#endregion IBindingList, IRaiseItemChangedEvents members

		/// <summary>
		/// Gets or sets a value indicating whether the collection is being updated. 
		/// </summary>
		internal bool Updating
		{ get; set; }

		/// <summary>
		/// Gets or sets a property that indicates whether to support outlining.
		/// </summary>
		internal bool OutlineSupport
		{
			set
			{
				_outlineSupport = value;
			}
		}

		/// <summary>
		/// Gets the original collection.
		/// </summary>
		internal List<Task> OriginalList
		{
			get { return _originalList; }
		}

		/// <summary>
		/// Gets the comparer that is currently applied to T:TaskCollection.
		/// </summary>
		internal IComparer<Task> CurrentComparer { get { return _currentComparer; } }

		#region Service methods

		private void ClearTaskProject(Task task)
		{
			task.SetProject(null);
		}

		private void SetTaskProject(Task task)
		{
			IList<Task> items = Items;
			// A -1 ID means none was given. IDs are generated again until none clashes with a task
			// already in Items.
			if (task.ID == -1)
				task.ID = WPF.GanttView.Util.GenerateID();
			bool result;
			do
			{
				result = false;
				int id = task.ID;
				for (int i = items.Count - 1; i >= 0; i--)
					if (items[i].ID == id)
					{
						task.ID = WPF.GanttView.Util.GenerateID();
						result = true;
						break;
					}
			}
			while (result);
			task.SetProject(_project);
		}

		/// <summary>
		/// Restores outline structure which was broken by collection operations.
		/// </summary>
		private void RestoreOutlineStructure()
		{
			for (int i = 0; i < Count; i++)
			{
				Task task = this[i];
				if (task.Initialized)
				{
					Task outlineParent = task.OutlineParent;
					if (outlineParent == null)
						outlineParent = _project.ProjectSummary;
					// AdoptChild may change the parent's collapsed state, so the earlier state is
					// put back.
					bool isCollapsed = outlineParent.IsCollapsed;
					outlineParent.AdoptChild(task);
					outlineParent.IsCollapsed = isCollapsed;
				}
			}
		}

		private void RemoveFromTree(Task task)
		{
			if (_outlineSupport)
			{
				Task outlineParent = task.OutlineParent;
				if (outlineParent != null)
					outlineParent.RejectChild(task);
			}
		}

		internal Task FindFutureOutlineParent(int index)
		{
			// A task's future parent is the nearest initialized task before it in store order if
			// that task is a summary, otherwise that task's parent, otherwise the project summary.
			Task prevInitTask = FindNearestInitializedTask(index);
			Task outlineParent = null;
			if (prevInitTask != null)
			{
				if (prevInitTask.Summary)
					outlineParent = prevInitTask;
				else
					outlineParent = prevInitTask.OutlineParent;
			}
			else
				outlineParent = _project.ProjectSummary;
			return outlineParent;
		}

		internal Task FindNearestInitializedTask(int index)
		{
			for (int i = index - 1; i >= 0; i--)
			{
				Task prevTask = _originalList[i];
				if (prevTask.Initialized)
					return prevTask;
			}
			return null;
		}

		/// <summary>
		/// Removes all specified tasks from collection.
		/// </summary>
		/// <param name="tasks">An <see cref="System.Array"/> of tasks that should be removed.</param>
		internal void RemoveTasks(Task[] tasks)
		{
			List<Task> taskList = new List<Task>(tasks);
			while (taskList.Count > 0)
			{
				RemoveTask(taskList[0]);
				taskList.RemoveAt(0);
			}
		}

		internal void RemoveTask(Task task)
		{
			// Setting Updating twice is harmless; it is cleared only just before Remove so that
			// one ItemDeleted/ListChanged pair is raised.
			Updating = true;
			if (task.Summary)
				task.RemoveChildren();
			Updating = true;
			Task outlineParent = task.OutlineParent;
			if (outlineParent != null)
				outlineParent.RejectChild(task);
			Updating = false;
			Remove(task);
		}

		internal void Sort(IComparer<Task> comparer)
		{
			WPF.GanttView.RenvaLin view = _project.View;
			try
			{
				view.BeginSort();
				_currentComparer = comparer;
				SortInternal();
			}
			finally
			{
				view.EndSort();
			}
		}
		internal void SortInternal()
		{
			// Items is rebuilt only when some sibling pair is out of comparer order or not
			// contiguous.
			if (NeedToSort(_project.ProjectSummary))
			{
				Updating = true;
				_sorting = true;
				Clear();
				// Items is refilled in store order, and SortChildren then reorders the tree with
				// the comparer; a single Reset then tells bound clients.
				for (int i = 0; i < _originalList.Count; i++)
					Add(_originalList[i]);
				_project.ProjectSummary.SortChildren(_currentComparer);
				Updating = false;
				_sorting = false;
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
		}

		internal void SortRange(List<Task> sortedList)
		{
			List<Task> tasks = new List<Task>();
			int firstIndex = Count;
			int lastIndex = -1;
			for (int i = 0; i < sortedList.Count; i++)
			{
				Task task = sortedList[i];
				int firstTaskIndex = IndexOf(task);
				int lastTaskIndex = firstTaskIndex;
				int j = lastTaskIndex;
				// Extends each range over the task's following initialized descendants and then
				// back over uninitialized tasks just before it.
				while (j < Count - 1)
				{
					j++;
					if (this[j].Initialized)
					{
						if (!task.IsAncestorOf(this[j]))
							break;
						lastTaskIndex = j;
					}
				}
				while (true)
				{
					if (firstTaskIndex <= 0 || this[firstTaskIndex - 1].Initialized)
						break;
					firstTaskIndex--;
				}
				firstIndex = Math.Min(firstIndex, firstTaskIndex);
				lastIndex = Math.Max(lastIndex, lastTaskIndex);
				for (int k = firstTaskIndex; k <= lastTaskIndex; k++)
					tasks.Add(this[k]);
			}
			// Removal runs from the end so earlier indexes stay valid; the collected blocks are
			// then inserted in sortedList order at firstIndex.
			for (int i = lastIndex; i >= firstIndex; i--)
				RemoveAt(i);
			for (int i = tasks.Count - 1; i >= 0; i--)
				Insert(firstIndex, tasks[i]);
		}

		/// <summary>
		/// This is the counterpart of code that set Updating, and it sends one ItemChanged event
		/// for the task.
		/// </summary>
		internal void ResumeListChanged(Task task)
		{
			Updating = false;
			int index = IndexOf(task);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
		}

		internal int InnerListIndexOf(Task task)
		{
			return _originalList.IndexOf(task);
		}

		internal void StartMoving()
		{
			_moving = true;
			// Outline inference is off while moving because the moved tasks carry their own tree.
			_outlineSupport = false;
		}
		internal void StopMoving()
		{
			_moving = false;
			_outlineSupport = true;
		}

		internal bool NeedToSort(Task task)
		{
			OutlineChildren tasks = task.OutlineChildren;
			for (int i = 0; i <= tasks.Count - 1; i++)
			{
				Task outlineChild = tasks[i] as Task;
				if (outlineChild != null)
				{
					if (NeedToSort(outlineChild))
						return true;
					int baseIndex = IndexOf(outlineChild);
					for (int j = 1; j < tasks.Count; j++)
					{
						Task sibling = tasks[j] as Task;
						if (sibling != null)
						{
							if (NeedToSort(sibling))
								return true;
							int idx = IndexOf(sibling);
							// A negative product means the view order disagrees with the comparer.
							// Example: indexes 5 and 2 with Compare of -1 gives 3 * -1 = -3.
							if ((baseIndex - idx) * _currentComparer.Compare(outlineChild, sibling) < 0)
								return true;
							int min = Math.Min(baseIndex, idx);
							int max = Math.Max(baseIndex, idx);
							// Any task between two siblings that is not under the parent means the
							// parent's subtree is split, so a sort is needed.
							for (int b = min + 1; b < max; b++)
							{
								Task other = Items[b];
								if (!task.IsAncestorOf(other))
									return true;
							}
						}
					}
				}
			}
			return false;
		}
		#endregion Service methods

		/// <summary>
		/// Provides new implementation for IList.Add method.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		int IList.Add(object value)
		{
			return Add((Task)value);
		}// IList.Add

		/// <summary>
		/// Provides new implementation for IList.Clear method.
		/// </summary>
		void IList.Clear()
		{
			Clear();
		} // IList.Clear
	}
}
