// Schedule data layer: labels, statuses, resources, contacts and categories with their collections,
// the lists an appointment keeps of them and the storages that hold them; no part of the tree holds them.
// Written from the callers in 081_C1WinSchedule (C1Schedule, AppointmentForm, DayGrid).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using C1.Win.Schedule.Localization;

namespace C1.Schedule
{
    /// <summary>
    /// The kinds of availability an appointment shows.
    /// </summary>
    public enum StatusTypeEnum
    {
        Free, Tentative, Busy, OutOfOffice, WorkingElsewhere, Custom, Unknown
    }

    /// <summary>
    /// A label marks an appointment with a color and a name.
    /// </summary>
    [Serializable]
    public class Label : BaseObject
    {
        public Label()
        {
        }

        public Label(string text)
            : base(text)
        {
        }

        public Label(Color color, string text, string menuCaption)
            : base(color, text, menuCaption)
        {
        }
    }

    /// <summary>
    /// A status tells how an appointment's time shows: free, tentative, busy, out of office.
    /// </summary>
    [Serializable]
    public class Status : BaseObject
    {
        private StatusTypeEnum _statusType = StatusTypeEnum.Custom;

        public Status()
        {
        }

        public Status(string text)
            : base(text)
        {
        }

        public Status(Color color, string text, string menuCaption)
            : base(color, text, menuCaption)
        {
        }

        public StatusTypeEnum StatusType
        {
            get { return _statusType; }
            set { _statusType = value; OnPropertyChanged("StatusType"); }
        }
    }

    /// <summary>
    /// A resource (room, equipment, ...) an appointment uses.
    /// </summary>
    [Serializable]
    public class Resource : BaseObject
    {
        public Resource()
        {
        }

        public Resource(string text)
            : base(text)
        {
        }
    }

    /// <summary>
    /// A contact (person) an appointment is linked to, or one of the owners of the schedule.
    /// </summary>
    [Serializable]
    public class Contact : BaseObject
    {
        public Contact()
        {
        }

        public Contact(string text)
            : base(text)
        {
        }
    }

    /// <summary>
    /// A category an appointment belongs to.
    /// </summary>
    [Serializable]
    public class Category : BaseObject
    {
        public Category()
        {
        }

        public Category(string text)
            : base(text)
        {
        }
    }

    /// <summary>
    /// A collection whose first items are predefined: made with fixed identifiers, so that saved appointments
    /// find them in any storage, and with texts in the current culture.
    /// </summary>
    public abstract class PredefinedCollection<T> : BaseObjectCollection<T> where T : BaseObject, new()
    {
        private readonly int _kind;

        protected PredefinedCollection(object owner, int kind)
            : base(owner)
        {
            _kind = kind;
            RefreshDefaults();
        }

        /// <summary>
        /// Gets the keys of the predefined items (the names of their localized texts).
        /// </summary>
        protected abstract string[] DefaultKeys { get; }

        protected abstract string GetDefaultText(string key, CultureInfo culture);

        protected virtual void InitDefault(T item, int index)
        {
        }

        internal static Guid PredefinedId(int kind, int index)
        {
            return new Guid(0x7E7A0000 | (kind << 8) | index, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Adds the predefined items that are missing and gives every predefined item its text in the
        /// current culture.
        /// </summary>
        public void RefreshDefaults()
        {
            string[] keys = DefaultKeys;
            for (int i = 0; i < keys.Length; i++)
            {
                Guid id = PredefinedId(_kind, i);
                T item = this[id];
                if (item == null)
                {
                    item = new T();
                    item.Id = id;
                    InitDefault(item, i);
                    Insert(Math.Min(i, Count), item);
                }
                string text = GetDefaultText(keys[i], CultureInfo.CurrentUICulture);
                item.Text = text;
                item.MenuCaption = text;
            }
        }
    }

    public class LabelCollection : PredefinedCollection<Label>
    {
        private static readonly string[] Keys = { "None", "Important", "Business", "Personal", "Vacation",
            "MustAttend", "TravelRequired", "NeedsPreparation", "Birthday", "Anniversary", "PhoneCall" };
        private static readonly Color[] Colors = { Color.White, Color.FromArgb(240, 138, 134), Color.FromArgb(131, 161, 233),
            Color.FromArgb(165, 224, 125), Color.FromArgb(198, 198, 198), Color.FromArgb(127, 196, 215),
            Color.FromArgb(205, 220, 157), Color.FromArgb(230, 217, 149), Color.FromArgb(177, 162, 215),
            Color.FromArgb(242, 203, 157), Color.FromArgb(246, 240, 161) };

        public LabelCollection(object owner)
            : base(owner, 1)
        {
        }

        protected override string[] DefaultKeys { get { return Keys; } }

        protected override string GetDefaultText(string key, CultureInfo culture)
        {
            return Strings.Labels.Item(key, culture);
        }

        protected override void InitDefault(Label item, int index)
        {
            item.Color = Colors[index];
        }
    }

    public class StatusCollection : PredefinedCollection<Status>
    {
        private static readonly string[] Keys = { "Free", "Tentative", "Busy", "OutOfOffice", "WorkingElsewhere" };
        private static readonly Color[] Colors = { Color.White, Color.FromArgb(161, 186, 244), Color.FromArgb(0, 72, 174),
            Color.FromArgb(128, 0, 128), Color.FromArgb(190, 190, 190) };

        public StatusCollection(object owner)
            : base(owner, 2)
        {
        }

        /// <summary>
        /// Gets the first status of the given type, or null.
        /// </summary>
        public Status this[StatusTypeEnum statusType]
        {
            get
            {
                foreach (Status status in this)
                {
                    if (status.StatusType == statusType)
                        return status;
                }
                return null;
            }
        }

        protected override string[] DefaultKeys { get { return Keys; } }

        protected override string GetDefaultText(string key, CultureInfo culture)
        {
            return Strings.Statuses.Item(key, culture);
        }

        protected override void InitDefault(Status item, int index)
        {
            item.StatusType = (StatusTypeEnum)index;
            item.Color = Colors[index];
        }
    }

    public class CategoryCollection : PredefinedCollection<Category>
    {
        private static readonly string[] Keys = { "Business", "Competition", "Favorites", "Gifts", "Goals", "Holiday",
            "HolidayCards", "HotContacts", "Ideas", "International", "KeyCustomer", "Miscellanneous", "Personal",
            "PhoneCalls", "Status", "Strategies", "Suppliers", "Time", "VIP", "Waiting" };

        public CategoryCollection(object owner)
            : base(owner, 3)
        {
        }

        protected override string[] DefaultKeys { get { return Keys; } }

        protected override string GetDefaultText(string key, CultureInfo culture)
        {
            return Strings.Categories.Item(key, culture);
        }
    }

    public class ResourceCollection : BaseObjectCollection<Resource>
    {
        public ResourceCollection(object owner)
            : base(owner)
        {
        }
    }

    public class ContactCollection : BaseObjectCollection<Contact>
    {
        public ContactCollection(object owner)
            : base(owner)
        {
        }
    }

    [Serializable]
    public class CategoryList : BaseList<Category>
    {
        public CategoryList()
        {
        }

        public CategoryList(BaseObjectCollection<Category> owner)
            : base(owner)
        {
        }
    }

    [Serializable]
    public class ResourceList : BaseList<Resource>
    {
        public ResourceList()
        {
        }

        public ResourceList(BaseObjectCollection<Resource> owner)
            : base(owner)
        {
        }
    }

    [Serializable]
    public class ContactList : BaseList<Contact>
    {
        public ContactList()
        {
        }

        public ContactList(BaseObjectCollection<Contact> owner)
            : base(owner)
        {
        }
    }

    /// <summary>
    /// The base of the storages of a schedule: a binding source (StorageBinding.cs) with initialization brackets while the designer code sets them up.
    /// </summary>
    public abstract class ObjectStorageBase : C1BindingSource, ISupportInitialize
    {
        private int _initCount;

        /// <summary>
        /// Gets whether the storage is between <see cref="BeginInit"/> and <see cref="EndInit"/>.
        /// </summary>
        public bool IsInitializing
        {
            get { return _initCount > 0; }
        }

        public void BeginInit()
        {
            _initCount++;
        }

        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
                OnEndInit();
        }

        protected virtual void OnEndInit()
        {
        }
    }

    public class LabelStorage : BaseStorage<Label, LabelMappingCollection>
    {
        private readonly LabelCollection _labels;

        public LabelStorage()
        {
            Objects = _labels = new LabelCollection(this);
        }

        public LabelCollection Labels { get { return _labels; } }
    }

    public class StatusStorage : BaseStorage<Status, StatusMappingCollection>
    {
        private readonly StatusCollection _statuses;

        public StatusStorage()
        {
            Objects = _statuses = new StatusCollection(this);
        }

        public StatusCollection Statuses { get { return _statuses; } }
    }

    public class CategoryStorage : BaseStorage<Category, CategoryMappingCollection>
    {
        private readonly CategoryCollection _categories;

        public CategoryStorage()
        {
            Objects = _categories = new CategoryCollection(this);
        }

        public CategoryCollection Categories { get { return _categories; } }
    }

    public class ResourceStorage : BaseStorage<Resource, ResourceMappingCollection>
    {
        private readonly ResourceCollection _resources;

        public ResourceStorage()
        {
            Objects = _resources = new ResourceCollection(this);
        }

        public ResourceCollection Resources { get { return _resources; } }
    }

    /// <summary>
    /// Holds contacts: the contacts appointments link to, or (as the owner storage) the owners of the schedule.
    /// </summary>
    public class ContactStorage : BaseStorage<Contact, ContactMappingCollection>
    {
        private readonly ContactCollection _contacts;

        public ContactStorage()
        {
            Objects = _contacts = new ContactCollection(this);
        }

        public ContactCollection Contacts { get { return _contacts; } }
    }
}
