// The ownership and naming base classes of the document model, written from their callers (DocumentObject,
// Style, Dictionary, PageLayout(s), DocumentBody).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Win.Document
{
    /// <summary>
    /// An object that belongs to an owner (a document, a style, a collection...) and can be copied.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class OwnedObject : IOwnedObject, ICloneableObject
    {
        private object _owner;

        /// <summary>
        /// Gets or sets the owner of this object.
        /// </summary>
        public object Owner
        {
            get { return _owner; }
            set
            {
                // An object leaving its owner (removed from a collection) has none: no owner type to check.
                if (value == null)
                    _owner = null;
                else if (!ReferenceEquals(_owner, value))
                    SetOwner(value);
            }
        }

        /// <summary>
        /// Stores the new owner; derived classes check the owner's type first.
        /// </summary>
        protected virtual void SetOwner(object value)
        {
            _owner = value;
        }

        public abstract object CreateSame();

        public virtual void AssignFrom(object source)
        {
        }

        /// <summary>
        /// Creates a copy of this object (without its owner).
        /// </summary>
        public object Clone()
        {
            object result = CreateSame();
            ((ICloneableObject)result).AssignFrom(this);
            return result;
        }
    }

    /// <summary>
    /// An owned object that has a name; the owner may reject a name (for example a duplicate).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class NamedObject : OwnedObject, INamedObject
    {
        private string _name;

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                    SetName(value);
            }
        }

        protected virtual void SetName(string newName)
        {
            INamedObjectOwner owner = Owner as INamedObjectOwner;
            if (owner != null)
                owner.CheckName(this, _name, newName);
            _name = newName;
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
        }
    }

    /// <summary>
    /// A collection whose items are owned by the collection's owner side: an added item gets the collection as
    /// its owner, a removed one loses it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OwnedCollection<TItem> : Collection<TItem>, IOwnedObject where TItem : class
    {
        private object _owner;

        /// <summary>
        /// Gets or sets the owner of the collection.
        /// </summary>
        public object Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        protected override void InsertItem(int index, TItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            SetItemOwner(item, this);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, TItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            SetItemOwner(this[index], null);
            SetItemOwner(item, this);
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            SetItemOwner(this[index], null);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (TItem item in this)
                SetItemOwner(item, null);
            base.ClearItems();
        }

        private static void SetItemOwner(TItem item, object owner)
        {
            IOwnedObject owned = item as IOwnedObject;
            if (owned != null)
                owned.Owner = owner;
        }

        /// <summary>
        /// Replaces the items with copies of the items of source.
        /// </summary>
        public virtual void AssignFrom(OwnedCollection<TItem> source)
        {
            Clear();
            if (source == null)
                return;
            foreach (TItem item in source)
            {
                ICloneableObject cloneable = item as ICloneableObject;
                if (cloneable != null)
                {
                    TItem copy = (TItem)cloneable.CreateSame();
                    Add(copy);
                    ((ICloneableObject)copy).AssignFrom(item);
                }
                else
                    Add(item);
            }
        }
    }

    /// <summary>
    /// An owned collection of named items, looked up by name; names of items are unique within it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NamedCollection<TItem> : OwnedCollection<TItem>, INamedObjectOwner where TItem : class, INamedObject
    {
        /// <summary>
        /// Returns the item with the given name, or null.
        /// </summary>
        public TItem FindByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (TItem item in this)
                if (item.Name == name)
                    return item;
            return null;
        }

        /// <summary>
        /// Gets the item with the given name, or null.
        /// </summary>
        public TItem this[string name]
        {
            get { return FindByName(name); }
        }

        protected override void InsertItem(int index, TItem item)
        {
            if (item != null && FindByName(item.Name) != null)
                throw new ArgumentException(string.Format("An object named \"{0}\" already exists in the collection.", item.Name));
            base.InsertItem(index, item);
        }

        void INamedObjectOwner.CheckName(INamedObject obj, string oldName, string newName)
        {
            TItem other = FindByName(newName);
            if (other != null && !ReferenceEquals(other, obj))
                throw new ArgumentException(string.Format("An object named \"{0}\" already exists in the collection.", newName));
        }
    }
}
