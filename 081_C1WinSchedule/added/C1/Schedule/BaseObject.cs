// Schedule data layer: the base classes of the storage objects (labels, statuses, resources, contacts,
// categories), their collections and the lists an appointment keeps; no part of the tree holds them. Written
// from the callers in 081_C1WinSchedule (C1Schedule, AppointmentForm) and 194_C1WinGanttView, which derives
// its own objects and collections from BasePersistableObject and BaseCollection<T>.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Text;

namespace C1.Schedule
{
    /// <summary>
    /// The base of every object a schedule storage keeps and saves.
    /// </summary>
    [Serializable]
    public class BasePersistableObject
    {
    }

    /// <summary>
    /// An object with an identifier, a text, a menu caption and a color: the base of labels, statuses,
    /// resources, contacts and categories.
    /// </summary>
    [Serializable]
    public class BaseObject : BasePersistableObject, INotifyPropertyChanged
    {
        private Guid _id = Guid.NewGuid();
        private string _text = string.Empty;
        private string _menuCaption = string.Empty;
        private Color _color = Color.Empty;
        private C1Brush _brush;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public BaseObject()
        {
        }

        public BaseObject(string text)
            : this(Color.Empty, text, text)
        {
        }

        public BaseObject(Color color, string text, string menuCaption)
        {
            _color = color;
            _text = text ?? string.Empty;
            _menuCaption = menuCaption ?? _text;
        }

        /// <summary>
        /// Gets the identifier the object is saved and found by.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            internal set { _id = value; }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                value = value ?? string.Empty;
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Gets or sets the caption shown in menus; the text when empty.
        /// </summary>
        public string MenuCaption
        {
            get { return string.IsNullOrEmpty(_menuCaption) ? _text : _menuCaption; }
            set
            {
                _menuCaption = value ?? string.Empty;
                OnPropertyChanged("MenuCaption");
            }
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    if (_brush != null)
                        _brush.BackColor = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        /// <summary>
        /// Gets or sets the brush the object is painted with; a solid brush of <see cref="Color"/> by default.
        /// </summary>
        public C1Brush Brush
        {
            get
            {
                if (_brush == null)
                {
                    _brush = C1BrushFactory.CreateBrush();
                    _brush.BackColor = _color;
                }
                return _brush;
            }
            set
            {
                _brush = value;
                if (value != null)
                    _color = value.BackColor;
                OnPropertyChanged("Brush");
            }
        }

        [field: NonSerialized]
        public object Tag { get; set; }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var eh = PropertyChanged;
            if (eh != null)
                eh(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return MenuCaption;
        }
    }

    /// <summary>
    /// Tells which item of a collection changed.
    /// </summary>
    public class BaseCollectionEventArgs<T> : EventArgs
    {
        public BaseCollectionEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }
    }

    /// <summary>
    /// A collection of storage objects; reports added and removed items (CollectionChanged) and changes of
    /// their properties (ItemChanged).
    /// </summary>
    public class BaseCollection<T> : ObservableCollection<T> where T : BasePersistableObject
    {
        private readonly object _owner;

        public event EventHandler<BaseCollectionEventArgs<T>> ItemChanged;

        public BaseCollection(object owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the object (storage) that holds the collection, or null.
        /// </summary>
        public object Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Adds an item at the end (a derived collection may place it elsewhere) and returns its index.
        /// </summary>
        public new int Add(T item)
        {
            int last = Count;
            base.Add(item);
            // Collection<T>.Add inserts at the end unless a derived collection places the item elsewhere.
            return last < Count && ReferenceEquals(this[last], item) ? last : IndexOf(item);
        }

        /// <summary>
        /// Set by a derived collection while it rebuilds itself (between its BeginUpdate and EndUpdate), when
        /// its changes are not data changes.
        /// </summary>
        protected bool SuppressedDataChanging { get; set; }

        /// <summary>Starts a batch of changes; a derived collection defers its work until <see cref="EndUpdate"/>.</summary>
        protected virtual void BeginUpdate()
        {
        }

        /// <summary>Ends a batch of changes started with <see cref="BeginUpdate"/>.</summary>
        protected virtual void EndUpdate()
        {
        }

        protected override void InsertItem(int index, T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            base.InsertItem(index, item);
            Attach(item);
        }

        protected override void SetItem(int index, T item)
        {
            Detach(this[index]);
            base.SetItem(index, item);
            Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            Detach(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
                Detach(item);
            base.ClearItems();
        }

        protected virtual void OnItemChanged(T item)
        {
            var eh = ItemChanged;
            if (eh != null)
                eh(this, new BaseCollectionEventArgs<T>(item));
        }

        private void Attach(T item)
        {
            var notify = item as INotifyPropertyChanged;
            if (notify != null)
                notify.PropertyChanged += Item_PropertyChanged;
        }

        private void Detach(T item)
        {
            var notify = item as INotifyPropertyChanged;
            if (notify != null)
                notify.PropertyChanged -= Item_PropertyChanged;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnItemChanged((T)sender);
        }
    }

    /// <summary>
    /// A collection of <see cref="BaseObject"/> items that can be found by identifier or text.
    /// </summary>
    public class BaseObjectCollection<T> : BaseCollection<T> where T : BaseObject
    {
        public BaseObjectCollection(object owner)
            : base(owner)
        {
        }

        public T this[Guid id]
        {
            get
            {
                foreach (T item in this)
                {
                    if (item.Id == id)
                        return item;
                }
                return null;
            }
        }

        public bool Contains(Guid id)
        {
            return this[id] != null;
        }

        /// <summary>
        /// Finds the item with the given text, ignoring case, or returns null.
        /// </summary>
        public T FindByText(string text)
        {
            foreach (T item in this)
            {
                if (string.Equals(item.Text, text, StringComparison.CurrentCultureIgnoreCase))
                    return item;
            }
            return null;
        }
    }

    /// <summary>
    /// The items of one appointment (its categories, resources or contacts), taken from the owner
    /// collection of the storage.
    /// </summary>
    [Serializable]
    public class BaseList<T> : List<T> where T : BaseObject
    {
        [NonSerialized]
        private BaseObjectCollection<T> _owner;

        public BaseList()
        {
        }

        public BaseList(BaseObjectCollection<T> owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the storage collection the items are chosen from, or null.
        /// </summary>
        public BaseObjectCollection<T> Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        /// <summary>
        /// Tells whether two lists hold the same items, in any order.
        /// </summary>
        public static bool IsEquals(BaseList<T> list1, BaseList<T> list2)
        {
            if (ReferenceEquals(list1, list2))
                return true;
            int count1 = list1 == null ? 0 : list1.Count;
            int count2 = list2 == null ? 0 : list2.Count;
            if (count1 != count2)
                return false;
            if (count1 == 0)
                return true;
            foreach (T item in list1)
            {
                if (!list2.Contains(item))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the menu captions of the items, separated by "; ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (T item in this)
            {
                if (sb.Length > 0)
                    sb.Append("; ");
                sb.Append(item.MenuCaption);
            }
            return sb.ToString();
        }
    }
}
