using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel;
using System.ComponentModel;
using C1.Win.Interop;
using FC = C1.Win.Document.FloatExtensions;

namespace C1.Win.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DictionaryItemLink<T>
    {
        private IDictionaryItemLinkOwner _owner;
        private string _itemName;
        private T _data;

        internal DictionaryItemLink()
        {            
        }

        public DictionaryItemLink(IDictionaryItemLinkOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Resolves ItemName against the owner's dictionary; it is consulted only when no inline
        /// data is set.
        /// </summary>
        protected abstract T GetItemData();

        /// <summary>
        /// Data stored in the item.
        /// </summary>
        protected T DataInt
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        /// <summary>
        /// Copies all the fields of the specified object to the current object.
        /// </summary>
        /// <param name="source">The object whose fields data will be copied.</param>
        public virtual void AssignFrom(DictionaryItemLink<T> source)
        {
            // Inline data takes priority: the item name is copied only when the source has no
            // data, keeping the one-or-the-other rule.
            _data = source._data;
            if (_data == null)
                _itemName = source._itemName;
            else
                _itemName = null;
        }

        /// <summary>
        /// An object that contains the current link.
        /// </summary>
        public IDictionaryItemLinkOwner Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        /// <summary>
        /// A document that contains the current link.
        /// </summary>
        public C1Document Document
        {
            get
            {
                // Yields null when the link is detached or its owner has no dictionary, rather
                // than throwing.
                return _owner == null || _owner.Dictionary == null ? null : _owner.Dictionary.Document;
            }
        }

        /// <summary>
        /// Data of linked object. Data for this link is inherited from <see cref="ItemName">ItemName</see>.
        /// </summary>
        public T Data
        {
            get
            {
                // Falls back to the dictionary lookup only when no inline data is held, so inline
                // data shadows any named item.
                if (_data == null)
                    return GetItemData();
                else
                    return _data;
            }
            set
            {
                _data = value;
                _itemName = null;
            }
        }

        /// <summary>
        /// Name of the document dictionary item that stores linked data.
        /// </summary>
        public string ItemName
        {
            get { return _itemName; }
            set 
            { 
                _itemName = value;
                // Clears inline data so the named item becomes the source of Data.
                _data = default(T);
            }
        }

        public bool HasData
        {
            // Can trigger a dictionary lookup through GetItemData when no inline data is held.
            get { return Data != null; }
        }

    }

    /// <summary>
    /// Contains properties for the linked to dictionary image, including <see cref="P:Image">Image</see> itself.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DictionaryImageLink : DictionaryItemLink<C1Image>
    {
        internal DictionaryImageLink()
        {
        }

        public DictionaryImageLink(IDictionaryItemLinkOwner owner) : 
            base(owner)
        {
        }

        protected override C1Image GetItemData()
        {
            // Requires a non-null Owner with a Dictionary; an unknown name or an item of another
            // type yields null.
            DictionaryImage image = Owner.Dictionary[ItemName] as DictionaryImage;
            if (image != null)
            {
                return image.Image;
            }
            return null;
        }
    }
}
