using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Provides a base class for links to different types of the <see cref="DictionaryItem"/>.
    /// </summary>
    /// <typeparam name="T">Specifies the type of <see cref="DictionaryItem"/>.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    abstract public class DictionaryItemLink<T>
    {
        internal DictionaryItemLink()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryItemLink{T}"/> class.
        /// </summary>
        /// <param name="owner">The reference to the object containing the <see cref="DictionaryItemLink{T}"/>.</param>
        public DictionaryItemLink(IDictionaryItemLinkOwner owner)
        {
            _owner = owner;
        }

        IDictionaryItemLinkOwner _owner;

        string _itemName;

        T _data;

        /// <summary>
        /// Gets or sets a link data.
        /// </summary>
        protected T DataInt
        {
            get { return _data; }
            set { _data = value; }
        }
        /// <summary>
        /// Gets a link data.
        /// </summary>
        /// <returns><typeparamref name="T"/> item.</returns>
        protected abstract T GetItemData();

        /// <summary>
        /// Copies the specified source.
        /// </summary>
        public virtual void AssignFrom(DictionaryItemLink<T> source)
        {
            _data = source._data;

            // A name is copied only when the source has no direct data, which keeps the
            // data-or-name rule.
            if (_data == null)
            {
                _itemName = source._itemName;
            }
            else
            {
                _itemName = null;
            }
        }

        /// <summary>
        /// Gets or sets the reference to the object containing the <see cref="DictionaryItemLink{T}"/>.
        /// </summary>
        public IDictionaryItemLinkOwner Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        /// <summary>
        /// Gets a link document.
        /// </summary>
        public C1Document Document
        {
            get
            {
                if (_owner == null || _owner.Dictionary == null)
                {
                    return null;
                }

                return _owner.Dictionary.Document;
            }
        }

        /// <summary>
        /// Gets or sets a link item.
        /// </summary>
        public T Data
        {
            get
            {
                // Without direct data, the value is resolved through the owner's dictionary on
                // every read.
                if (_data == null)
                {
                    return GetItemData();
                }
                return _data;
            }
            set
            {
                _data = value;
                _itemName = null;
            }
        }

        /// <summary>
        /// Gets or sets a name of link item.
        /// </summary>
        public string ItemName
        {
            get
            {
                return _itemName;
            }
            set
            {
                _itemName = value;
                _data = default(T);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has data.
        /// </summary>
        public bool HasData
        {
            get
            {
                // Goes through Data, so a name-only link counts as having data only if the named
                // item resolves.
                return (Data != null);
            }
        }
    }
}
