using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// The base of the model's ordered collections (rows, cells, colours, content): a model
    /// object that owns its items. An item added is checked by OnValidate, takes the collection
    /// as its owner, then OnAdded is called.
    /// </summary>
    internal abstract class RtfCollection : RtfObject, IEnumerable<RtfObject>
    {
        private List<RtfObject> _list = new List<RtfObject>();

        internal RtfCollection(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>The items, in order.</summary>
        internal List<RtfObject> List
        {
            get { return _list; }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public override bool IsEmpty
        {
            get { return _list.Count == 0; }
        }

        /// <summary>The item added last, or the collection itself when it is empty (an owner for new items, inside
        /// this collection's owner).</summary>
        public RtfObject Current
        {
            get { return _list.Count > 0 ? _list[_list.Count - 1] : this; }
        }

        public RtfObject this[int index]
        {
            get { return _list[index]; }
            set
            {
                if (OnValidate(value))
                {
                    value.Owner = this;
                    _list[index] = value;
                    OnAdded(value);
                }
            }
        }

        public virtual void Add(RtfObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (!OnValidate(obj))
                return;
            obj.Owner = this;
            _list.Add(obj);
            OnAdded(obj);
        }

        public virtual void Insert(int index, RtfObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (!OnValidate(obj))
                return;
            obj.Owner = this;
            _list.Insert(index, obj);
            OnAdded(obj);
        }

        public bool Remove(RtfObject obj)
        {
            return _list.Remove(obj);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        public int IndexOf(RtfObject obj)
        {
            return _list.IndexOf(obj);
        }

        public bool Contains(RtfObject obj)
        {
            return _list.Contains(obj);
        }

        public virtual void Clear()
        {
            _list.Clear();
        }

        public IEnumerator<RtfObject> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>A copy of this collection (and of its items) owned by the given owner.</summary>
        public abstract RtfCollection Clone(RtfObject owner);

        /// <summary>A detached copy of the collection with copies of its items (Clone(owner) fills a new owner's collection).</summary>
        public override RtfObject Clone()
        {
            var copy = (RtfCollection)base.Clone();
            copy._list = new List<RtfObject>(_list.Count);
            foreach (var item in _list)
            {
                var clone = item.Clone();
                clone.Owner = copy;
                copy._list.Add(clone);
            }
            return copy;
        }

        /// <summary>Lets every item register its fonts and colours with the document before writing.</summary>
        internal override void BeforeWrite(ElbeLioDocument document)
        {
            foreach (RtfObject obj in _list)
                obj.BeforeWrite(document);
        }

        /// <summary>Checks an item before it is added; throws or answers false to refuse it.</summary>
        internal virtual bool OnValidate(RtfObject obj)
        {
            return obj != null;
        }

        /// <summary>Called after an item was added.</summary>
        internal virtual void OnAdded(RtfObject obj)
        {
        }
    }
}
