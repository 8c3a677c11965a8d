using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Represents the collection of resources available for the <see cref="RenvaLin"/> control.
    /// </summary>
    [ListBindable(true)] // Includes all public instance properties that return an IList, ITypedList or an IListSource implementation.
    public class ResourceCollection : C1.Schedule.BaseCollection<Resource>, IBindingList
    {
        /// <summary>
        /// The project is given to each resource on insertion and taken back on removal.
        /// </summary>
        Project _project;

        /// <summary>
        /// Constructor
        /// <param name="project"></param> : Project instance
        /// </summary>
        internal ResourceCollection(Project project) : base(null)
        {
            _project = project;
        }

        /// <summary>
        /// Save method
        /// <param name="writer"></param> : XmlWriter instance
        /// <param name="elementName"></param> : string parameter
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            // An empty collection writes no element at all.
            if (Count > 0)
            {
                writer.WriteStartElement(elementName);
                foreach (Resource resource in Items)
                {
                    resource.Save(writer, "resource");
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Load method
        /// <param name="node"></param> : XmlNode instance
        /// </summary>
        internal void Load(XmlNode node)
        {
            // Clear runs ClearItems, which detaches the old resources and raises one Reset. Each
            // Add then goes through SetResProject, so a loaded resource whose ID is already taken
            // gets a newly generated ID.
            Clear();
            foreach (XmlNode subNode in node.ChildNodes)
            {
                // Only child elements named "resource" are read, in document order. Everything
                // else is ignored.
                if (subNode.NodeType == XmlNodeType.Element && subNode.Name == "resource")
                {
                    var resource = new Resource();
                    resource.Load(subNode);
                    Add(resource);
                }
            }
        }

        /// <summary>
        /// Search a resource within this collection by ID.
        /// <param name="id"></param> : int parameter
        /// return value: The resource found in this collection or null if there is no element with the specified id.
        /// </summary>
        public Resource Search(int id)
        {
            var list = Items;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ID == id)
                {
                    return list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Search a resource within this collection by name.
        /// <param name="name"></param> : string parameter
        /// return value: The resource found in this collection or null if there is no element with the specified name.
        /// </summary>
        public Resource Search(string name)
        {
            // Names are not kept unique, so the first match is returned.
            var list = Items;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name == name)
                {
                    return list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Search for an index of specified resource identifier.
        /// <param name="id"></param> : int parameter
        /// return value: Index of the resource with specified identifier, -1 if resource identifier doesn't exist.
        /// </summary>
        public int IndexOf(int id)
        {
            var list = Items;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ID == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Search for an index of specified resource name.
        /// <param name="name"></param> : string parameter
        /// return value: Index of the resource with specified name, -1 if resource name doesn't exist.
        /// </summary>
        public int IndexOf(string name)
        {
            var list = Items;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        // Overridden abstract method. Inserts a Resource into this collection.
        // <param name="index"></param> : int parameter
        // <param name="newItem"></param> : Resource instance
        /// <include file='CodeMx.xml' path='CodeMx/InsertMethod/*'/>
        protected override void InsertItem(int index, Resource newItem)
        {
            // The item is prepared before it enters the list, so the ID check does not find the
            // item itself.
            SetResProject(newItem);
            base.InsertItem(index, newItem);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        // Overridden abstract method. Replaces a Resource with another in this collection.
        // <param name="index"></param> : int parameter
        // <param name="newItem"></param> : Resource instance
        /// <include file='CodeMx.xml' path='CodeMx/SetMethod/*'/>
        protected override void SetItem(int index, Resource newItem)
        {
            var ownerResource = Items[index];
            if (ownerResource == newItem) return;
            // The outgoing resource is still in the list here, so a new item with the same ID as
            // the one it replaces is given a fresh ID.
            SetResProject(newItem);
            base.SetItem(index, newItem);
            // The old resource is detached only after it has left the list.
            ClearResProject(ownerResource);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }

        // Overridden abstract method. Deletes a Resource at a specified index position in this collection.
        // <param name="index"></param> : int parameter
        /// <include file='CodeMx.xml' path='CodeMx/RemoveMethod/*'/>
        protected override void RemoveItem(int index)
        {
            // The item is captured before removal so it can be detached afterwards. The event
            // reports its former index.
            var item = Items[index];
            base.RemoveItem(index);
            ClearResProject(item);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        // Overridden abstract method. Deletes all Resources from this collection.
        /// <include file='CodeMx.xml' path='CodeMx/ClearMethod/*'/>
        protected override void ClearItems()
        {
            // The items are copied before removal so each one can be detached once the list is
            // empty. Calling base.RemoveItem directly bypasses this class's RemoveItem, so no
            // ItemDeleted is raised per item, only the single Reset below.
            Resource[] resources = new Resource[this.Count];
            Items.CopyTo(resources, 0);
            while (Items.Count > 0)
            {
                base.RemoveItem(0);
            }
            for (int i = 0; i < resources.Length; i++)
            {
                ClearResProject(resources[i]);
            }

            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        #region Sorting
        /// <summary>
        /// Specifies whether the collection is sortable.
        /// </summary>
        public bool SupportsSorting
        {
            get { return true; }
        }

        private class ResourceComparer : IComparer<Resource>
        {
            public ResourceComparer(PropertyDescriptor prop, ListSortDirection direction)
            {
                _prop = prop;
                _dir = direction;
            }
            public int Compare(Resource x, Resource y)
            {
                IComparable xComparable = _prop.GetValue(x) as IComparable;
                IComparable yComparable = _prop.GetValue(y) as IComparable;
                int c = xComparable == null ? (yComparable == null ? 0 : -1)
                    : (yComparable == null ? 1 : xComparable.CompareTo(yComparable));
                if (_dir == ListSortDirection.Descending)
                {
                    // Negating reverses the order, so 1 becomes -1.
                    c = -c;
                }
                return c;
            }
            PropertyDescriptor _prop;
            ListSortDirection _dir;
        }
        /// <summary>
        /// Sorts the list based on the given property and order.
        /// <param name="prop"></param> : PropertyDescriptor instance
        /// <param name="direction"></param>
        /// </summary>
        public void ApplySort(PropertyDescriptor prop, ListSortDirection direction)
        {
            // sort task first
            var list = new List<Resource>();
            // The sort runs on a copy, then the collection is rebuilt. Updating silences the Reset
            // and ItemAdded events of Clear and Add, so listeners get one Reset. IDs that were
            // unique stay unchanged when the items are re-added.
            list.AddRange(this);

            list.Sort(new ResourceComparer(prop, direction));

            Updating = true;

            Clear();
            foreach (var r in list)
            {
                Add(r);
            }

            Updating = false;

            _sorted = true;
            _sortdirection = direction;
            _sortProp = prop;

            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        #endregion

        #region IBindingList

        /// <summary>
        /// Raises the event and fires the event to take notice when the something changed.
        /// </summary>
        /// <remarks>
        /// <para>The virtual method gets called when the <see cref="ResourceCollection"/>
        /// is changed: a resource added, removed or modified.</para>
        /// </remarks>
        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Raises the ListChanged event.
        /// <param name="e"></param> : ListChangedEventArgs instance
        /// </summary>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            // Events raised while Updating is true are dropped, not queued.
            if (Updating) return;
            if (ListChanged != null)
            {
                ListChanged(this, e);
            }
        }

        void ClearResProject(Resource res)
        {
            res.SetProject(null);
        }

        void SetResProject(Resource res)
        {
            var list = Items;
            // check if the ID already exist, if it exist, then generate it again.
            if (res.ID == -1)
            {
                res.ID = Util.GenerateID();
            }
            // search in the bigest original id. because we add one at a time.
            // so the case to conflict with exist id will bonly occus on the orgiginal last one.
            bool conflict = false;
            // The whole list is scanned from the end. Any match regenerates the ID and restarts
            // the scan, so the loop ends only when no item in the list has the ID.
            do
            {
                conflict = false;
                int searchID = res.ID;
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    var r = list[i];
                    if (r.ID == searchID)
                    {
                        res.ID = Util.GenerateID();
                        conflict = true;
                        break;
                    }
                }
            } while (conflict);
            res.SetProject(_project);
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        Resource _addedRes;

        public Resource AddNew()
        {
            // An AddingNew handler may substitute another object, and the object it returns is the
            // one added.
            var res = RaiseAddingNew(new Resource());
            _addedRes = res;
            Add(res);
            return res;
        }
        object IBindingList.AddNew()
        {
            return AddNew();
        }

        /// <summary>
        /// Gets a value indicating whether resources can be edited.
        /// </summary>
        public bool AllowEdit
        {
            // The value always follows the view's ReadOnly. Assignments are ignored.
            get { return !_project.View.ReadOnly; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether you can add items using System.ComponentModel.IBindingList.AddNew().
        /// </summary>
        public bool AllowNew { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether you can remove items from the collection.
        /// </summary>
        public bool AllowRemove { get; set; }

        /// <summary>
        /// Returns the index of the row that has the given System.ComponentModel.PropertyDescriptor.
        /// </summary>
        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            // Searching is not offered, consistent with SupportsSearching returning false.
            throw new NotSupportedException();
        }
        bool _sorted;
        ListSortDirection _sortdirection;
        PropertyDescriptor _sortProp;

        bool IBindingList.IsSorted
        {
            get { return _sorted; }
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        /// <summary>
        /// Removes any sort applied.
        /// </summary>
        public void RemoveSort()
        {
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return _sortdirection; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return _sortProp; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }
        /// <summary>
        /// Raises the System.ComponentModel.IBindingList.AddingNew event.
        /// </summary>
        public event AddingNewEventHandler AddingNew;

        internal Resource RaiseAddingNew(Resource task)
        {
            var e = new AddingNewEventArgs(task);
            if (AddingNew != null)
            {
                AddingNew(this, e);
            }
            // Null if the handler left a non-Resource object.
            return e.NewObject as Resource;
        }
        #endregion

        internal bool Updating { get; set; }
    }
}
