using System;
using System.ComponentModel;
using System.Xml;
using System.Collections.ObjectModel;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Represents the mapping between a resource and a task.
    /// Contains information about the resource id and quantity. 
    /// </summary>
    [TypeConverter(typeof(ResourceRefConverter))]
    public class ResourceRef : ICloneable
    {
        Task _ownerTask;
        int _resID;
        Resource _resource;

        double _amount;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <see cref="RenvaLin"/>
        public ResourceRef() { }

        /// <summary>
        /// Constructor.
        ///<param name="resID"></param> : Int32.
        ///<param name="amount"></param> : Double.
        /// </summary>
        public ResourceRef(int resID, double amount)
        {
            _resID = resID;
            _amount = amount;
        }

        #region ICloneable
        object ICloneable.Clone()
        {
            // The clone takes the resolved ID and the amount only. It has no owner task and no
            // cached resource.
            var clone = new ResourceRef();
            clone._resID = ResourceID;
            clone._amount = _amount;
            return clone;
        }
        #endregion

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlUtil.Write(writer, "resourceID", ResourceID, 0);
            XmlUtil.Write(writer, "amount", Amount, 0.0d);
            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            // Assigning through the properties raises changes only when an owner is set. Refs
            // built in ResourceRefCollection.Load have none yet.
            ResourceID = XmlUtil.Read(node, "resourceID", 0);
            Amount = XmlUtil.Read(node, "amount", 0.0d);
        }

        ///<summary>
        ///Gets the owner task that owned this resource ref. 
        ///</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Task OwnerTask
        {
            get { return _ownerTask; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetOwnerTask(Task task)
        {
            _ownerTask = task;
        }

        /// <summary>
        /// Gets or Sets the id of the resource for the <see cref="ResourceRef"/>.
        /// </summary>
        [DefaultValue(0)]
        [Browsable(false)]
        public int ResourceID
        {
            // While a resource is cached, its current ID wins over _resID, so the reference
            // follows a resource whose ID is later regenerated.
            get {
                if (_resource != null)
                {
                    return _resource.ID;
                }
                return _resID;
            }
            set {
                // With a cached resource, even an equal value clears the cache and raises a
                // change. For example, a cached ID 5 set to 5 drops the cache.
                if (_resource != null || _resID != value)
                {
                    _resID = value;
                    _resource = null; // clear the cached resource.
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Specifies a resource for the owner task.
        /// </summary>
        [C1Description("ResourceRef.Resource", "Specifies a resource for the owner task.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ResourcePropertyConverter))]
        [DefaultValue(null)]
        public Resource Resource
        {
            get {
                if (_resource != null)
                {
                    return _resource;
                }
                // Without a cache, the resource is looked up in the owner's project on every call
                // and is not stored. ID -1, a missing owner or a missing project gives null.
                int resId = _resID;
                if (resId != -1 && _ownerTask != null && _ownerTask.Project != null)
                {
                    foreach (Resource res in _ownerTask.Project.Resources)
                    {
                        if (res.ID == resId)
                        {
                            return res;
                        }
                    }
                }
                return null; // no resource
            }
            set {
                int resId = (value == null) ? -1 : value.ID;
                // When the IDs already match, only the cache is replaced and no change is raised.
                if (_resID != resId)
                {
                    // The change goes through the property descriptor, so component-model
                    // value-change handling applies. Null is stored as ID -1.
                    var pd = TypeDescriptor.GetProperties(this).Find("ResourceID", false);
                    pd.SetValue(this, resId);
                }
                // The cache is set after the ResourceID setter has run, because that setter clears
                // it.
                _resource = value;
            }
        }

        /// <summary>
        /// Specifies the amount of the resource that will be spent on this task.
        /// </summary>
        [C1Description("ResourceRef.Amount", "Specifies the amount of the resource that will be spent on this task.")]
        [DefaultValue(0.0d)]
        public double Amount {
            get {
                return _amount;
            }
            set {
                // An exact double comparison, so only a different value raises a change.
                if (_amount != value)
                {
                    _amount = value;
                    RaiseChanged();
                }
            }
        }

        internal void RaiseChanged()
        {
            // Without an owner task, changes are silent.
            if (_ownerTask != null)
            {
                _ownerTask.RaisePropertyChanged("Resources");
            }
        }

        /// <summary>
        /// Check if this ResourceRef object is equal to another ResourceRef object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {

            // Get ResourceRef object.
            ResourceRef rr = (ResourceRef)obj;

            // Check if they have the same resource id and the same amount.
            return _resID == rr._resID && _amount == rr._amount;
        }

        /// <summary>
        /// Calculate hashcode for this ResourceRef.
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Represents the collection of resource refs in a <see cref="ResourceRef"/>
    /// </summary>
    [ListBindable(false)] // Includes all public instance properties that return an IList, ITypedList or an IListSource implementation.
    public class ResourceRefCollection : Collection<ResourceRef>
    {
        Task _ownerTask;

        /// <summary>
        /// Constructor.
        /// <param name="task"></param> : Task instance.
        /// </summary>
        internal ResourceRefCollection(Task task)
        {
            _ownerTask = task;
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            // An empty collection writes no element.
            if (Count > 0)
            {
                writer.WriteStartElement(elementName);
                foreach(ResourceRef rr in Items)
                {
                    rr.Save(writer, "resourceRef");
                }
                writer.WriteEndElement();
            }
        }

        internal bool Load(XmlNode node)
        {
            // Refs are parsed into a separate list first, so the collection and its events are
            // touched only when the content differs. The return value reports whether it was
            // replaced.
            var rrs = new System.Collections.Generic.List<ResourceRef>();
            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.NodeType == XmlNodeType.Element && subNode.Name == "resourceRef")
                {
                    var rr = new ResourceRef();
                    rr.Load(subNode);
                    rrs.Add(rr);
                }
            }

            // check if anything has changed
            bool changed = Count != rrs.Count;
            if (!changed)
            {
                // count are the same, need to check elements.
                foreach (ResourceRef rr in this)
                {
                    // Contains uses Equals on the stored ID and amount. With equal counts,
                    // duplicates can hide a difference: current [A, A] against loaded [A, B]
                    // counts as unchanged.
                    if (!rrs.Contains(rr))
                    {
                        changed = true;
                        break;
                    }
                }
            }

            if (changed)
            {
                // Replacing n refs raises n + 1 Resources notifications, one for Clear and one per
                // Add.
                Clear();
                foreach (var rr in rrs)
                {
                    Add(rr);
                }
            }
            return changed;
        }

        /// <summary>
        /// Searches for a resource ref with the given resource ID within this collection.
        /// <param name="resourceID"></param> : Int32.
        /// return value: The resource ref found in this collection or null if there is no element with the specified name.
        /// </summary>
        public ResourceRef Search(int resourceID)
        {
            var list = Items;
            for (int i = 0; i < list.Count; i++)
            {
                // Compares ResourceID, which prefers a cached resource's current ID, and returns
                // the first match.
                if (list[i].ResourceID == resourceID)
                {
                    return list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Search for an index of resource ref with specified resource ID.
        /// <param name="resourceID"></param> : The ID of a resource.
        /// return value: Index of the resource ref with specified resource ID, -1 if resource ref with specified id doesn't exist in this collection.
        /// </summary>
        public int IndexOf(int resourceID)
        {
            var list = Items;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ResourceID == resourceID)
                {
                    return i;
                }
            }
            return -1;
        }

        // Overridden abstract method. Inserts a resource ref into this collection.
        //<param name="index"></param> : int parameter
        //<param name="newItem"></param> : ResourceRef instance
        /// <include file='CodeMx.xml' path='CodeMx/InsertMethod/*'/>
        protected override void InsertItem(int index, ResourceRef newItem)
        {
            // The owner is set before insertion, and the notification follows it.
            newItem.SetOwnerTask(_ownerTask);
            base.InsertItem(index, newItem);
            RaiseChanged();
        }

        // Overridden abstract method. Replaces a ResourceRef with another in this collection.
        // <param name="index"></param> : int parameter
        // <param name="newItem"></param> : ResourceRef instance
        /// <include file='CodeMx.xml' path='CodeMx/SetMethod/*'/>
        protected override void SetItem(int index, ResourceRef newItem)
        {
            var owner = Items[index];
            // Putting the same instance back changes nothing and raises no notification.
            if (owner == newItem) return;
            newItem.SetOwnerTask(_ownerTask);
            base.SetItem(index, newItem);
            owner.SetOwnerTask(null);
            RaiseChanged();
        }

        // Overridden abstract method. Deletes a ResourceRef at a specified index position in this collection.
        // <param name="index"></param> : int parameter
        /// <include file='CodeMx.xml' path='CodeMx/RemoveMethod/*'/>
        protected override void RemoveItem(int index)
        {
            var item = Items[index];
            base.RemoveItem(index);
            // The owner is cleared only after the ref has left the list.
            item.SetOwnerTask(null);
            RaiseChanged();
        }

        // Overridden abstract method. Deletes all ResourceRefs from this collection.
        /// <include file='CodeMx.xml' path='CodeMx/ClearMethod/*'/>
        protected override void ClearItems()
        {
            // The refs are copied so their owners are cleared only after the list is empty. One
            // notification follows for the whole clear.
            ResourceRef[] rs = new ResourceRef[this.Count];
            Items.CopyTo(rs, 0);
            base.ClearItems();
            foreach (ResourceRef r in rs)
            {
                r.SetOwnerTask(null);
            }
            RaiseChanged();
        }
        internal void RaiseChanged()
        {
            // No null check here; the collection relies on being built with its owner task.
            _ownerTask.RaisePropertyChanged("Resources");
        }
    }
}
