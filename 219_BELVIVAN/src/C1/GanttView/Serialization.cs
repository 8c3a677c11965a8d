using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using C1.Schedule.Localization;
using BELVIVAN.GanttView;


namespace C1.GanttView
{
	/// <summary>
	/// Contains properties that describe the pattern of task recurrence.
	/// </summary>
	public class RecurrencePattern : INotifyPropertyChanged
	{
		private int _interval = 1;
		private WeekDays _weekDays = WeekDays.Everyday;
		private WeekOfMonth _weekOfMonth;
		private int _dayOfMonth;
		private int _monthOfYear;

		#region object model

		/// <summary>
		/// Specifies the cycle step of occurrences of the recurrence.
		/// </summary>
		[C1Description("RecurrencePattern.Interval", "Specifies the cycle step of occurrences of the recurrence.")]
		[DefaultValue(1)]
		public int Interval
		{
			get{ return _interval; }
			set
			{
				// The value is clamped to 1-999: 0 becomes 1 and 1500 becomes 999. Load uses this
				// setter, so stored values are clamped too.
				if(value < 1)
					value = 1;
				else if(value > 999)
					value = 999;
				if(_interval != value)
				{
					_interval = value;
					RaisePropertyChanged("Interval");
				}
			}
		}

		/// <summary>
		/// Specifies the days of week when the recurrence should occur.
		/// </summary>
		[C1Description("RecurrencePattern.WeekDays", "Specifies the days of week when the recurrence should occur.")]
		[DefaultValue(WeekDays.Everyday)]
		public WeekDays WeekDays
		{
			get{ return _weekDays; }
			set
			{
				if(_weekDays != value)
				{
					_weekDays = value;
					RaisePropertyChanged("WeekDays");
				}
			}
		}

		/// <summary>
		/// Specifies the week of month when the recurrence should occur.
		/// </summary>
		[C1Description("RecurrencePattern.WeekOfMonth", "Specifies the week of month when the recurrence should occur.")]
		[DefaultValue(WeekOfMonth.NotSpecified)]
		public WeekOfMonth WeekOfMonth
		{
			get{ return _weekOfMonth; }
			set
			{
				if(_weekOfMonth != value)
				{
					_weekOfMonth = value;
					RaisePropertyChanged("WeekOfMonth");
				}
			}
		}
		
		/// <summary>
		/// Specifies the day of month when the recurrence should occur.
		/// </summary>
		[C1Description("RecurrencePattern.DayOfMonth", "Specifies the day of month when the recurrence should occur.")]
		[DefaultValue(0)]
		public int DayOfMonth
		{
			get{ return _dayOfMonth; }
			set
			{
				if(_dayOfMonth != value)
				{
					_dayOfMonth = value;
					RaisePropertyChanged("DayOfMonth");
				}
			}
		}

		/// <summary>
		/// Specifies the month of year when the recurrence should occur.
		/// </summary>
		[C1Description("RecurrencePattern.MonthOfYear", "Specifies the month of year when the recurrence should occur.")]
		[DefaultValue(0)]
		public int MonthOfYear
		{
			get{ return _monthOfYear; }
			set
			{
				// Negative months become 0, which Intersects treats as "any month".
				if(value < 0)
					value = 0;
				if(_monthOfYear != value)
				{
					_monthOfYear = value;
					RaisePropertyChanged("MonthOfYear");
				}
			}
		}

		#endregion object model

		#region event generating

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if( PropertyChanged != null )
				PropertyChanged(this, e);
		}

		internal void RaisePropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region serialization

		internal void CopyTo(object obj)
		{
			// Fields are copied directly, so the target raises no PropertyChanged.
			RecurrencePattern pattern = (RecurrencePattern)obj;
			pattern._interval = _interval;
			pattern._weekDays = _weekDays;
			pattern._weekOfMonth = _weekOfMonth;
			pattern._dayOfMonth = _dayOfMonth;
			pattern._monthOfYear = _monthOfYear;
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			// Each default here matches the one Load passes for the same attribute. Change them
			// together.
			XmlUtil.Write(writer, "interval", this.Interval, 1);
			XmlUtil.WriteEnum<WeekDays>(writer, "weekDays", this.WeekDays, WeekDays.Everyday);
			XmlUtil.WriteEnum<WeekOfMonth>(writer, "weekOfMonth", this.WeekOfMonth, WeekOfMonth.NotSpecified);
			XmlUtil.Write(writer, "dayOfMonth", this.DayOfMonth, 0);
			XmlUtil.Write(writer, "monthOfYear", this.MonthOfYear, 0);
			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			// Loading goes through the setters, so the Interval and MonthOfYear limits apply and
			// PropertyChanged is raised.
			this.Interval = XmlUtil.Read(node, "interval", 1);
			this.WeekDays = XmlUtil.ReadEnum<WeekDays>(node, "weekDays", WeekDays.Everyday);
			this.WeekOfMonth = XmlUtil.ReadEnum<WeekOfMonth>(node, "weekOfMonth", WeekOfMonth.NotSpecified);
			this.DayOfMonth = XmlUtil.Read(node, "dayOfMonth", 0);
			this.MonthOfYear = XmlUtil.Read(node, "monthOfYear", 0);
		}
		#endregion
		
		#region misc

		/// <summary>
		/// All set fields must match at once. A month or day of 0 and WeekDays.Everyday each mean
		/// "any". A negative day of month counts back from the month's end. With 30 days, -1
		/// selects day 30 and -2 selects day 29.
		/// </summary>
		internal bool Intersects(int month, int daysInMonth, int day, int dayOfWeek)
		{
			if(this._monthOfYear != 0 && month != this._monthOfYear)
				return false;
			if(this._dayOfMonth > 0 && day != this._dayOfMonth)
				return false;
			if(this._dayOfMonth < 0 && day != this._dayOfMonth + daysInMonth + 1)
				return false;
			// WeekDays is a bit mask indexed by dayOfWeek: bit (1 << dayOfWeek) must be set in it.
			// Everyday skips the test altogether.
			if(this._weekDays != WeekDays.Everyday && ((int)this._weekDays & (1 << dayOfWeek)) == 0)
				return false;
			if(this._weekOfMonth != WeekOfMonth.NotSpecified)
				switch(this._weekOfMonth)
				{
					// Each numbered week is a fixed block of seven days from day 1: First is days
					// 1-7, Second 8-14, Third 15-21 and Fourth 22-28. Days 29-31 belong to none of
					// them.
					case WeekOfMonth.First:
						if(day > 7)
							return false;
						break;
					case WeekOfMonth.Second:
						if(day <= 7 || day > 14)
							return false;
						break;
					case WeekOfMonth.Third:
						if(day <= 14 || day > 21)
							return false;
						break;
					case WeekOfMonth.Fourth:
						if(day <= 21 || day > 28)
							return false;
						break;
					case WeekOfMonth.Last:
						// Last means the final seven days of the month. With 31 days, days 25-31
						// pass, and day 24 fails because 31 - 24 = 7.
						if(daysInMonth - day >= 7)
							return false;
						break;
				}
			return true;
		}

		#endregion
	}

	/// <summary>
	/// Represents a resource.
	/// </summary>
	[TypeConverter(typeof(ResourceConverter))]
	public partial class Resource : BaseObject, ICloneable
	{
		private ResourceType _resType;
		private decimal _cost;
		private string _name = string.Empty;
		private string _unitOfMeasure = string.Empty;

		#region object model

		/// <summary>
		/// Specifies the resource name.
		/// </summary>
		[C1Description("Resource.Name", "Specifies the resource name.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Name
		{
			get{ return this._name; }
			set
			{
				// Name is never null. Null is stored as an empty string.
				if(value == null)
					value = string.Empty;
				if(_name != value)
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}
		}
		/// <summary>
		/// Specifies the type of the resource.
		/// </summary>
		[C1Description("Resource.ResourceType", "Specifies the type of the resource.")]
		[DefaultValue(ResourceType.Work)]
		public ResourceType ResourceType
		{
			get{ return this._resType; }
			set
			{
				if(_resType != value)
				{
					_resType = value;
					RaisePropertyChanged("ResourceType");
				}
			}
		}

		/// <summary>
		/// Specifies the cost of the resource.
		/// </summary>
		[C1Description("Resource.Cost", "Specifies the cost of the resource.")]
		public decimal Cost
		{
			get{ return this._cost; }
			set
			{
				if(_cost != value)
				{
					_cost = value;
					RaisePropertyChanged("Cost");
				}
			}
		}

		/// <summary>
		/// Cost has no DefaultValue attribute. This method and ResetCost tell designers when Cost
		/// is at its default of 0.
		/// </summary>
		private bool ShouldSerializeCost()
		{
			return this.Cost != 0;
		}

		/// <summary>
		/// Resets <see cref="Cost"/> to zero.
		/// </summary>
		public void ResetCost()
		{
			this.Cost = 0;
		}

		/// <summary>
		/// Specifies an unit of measure for the resource.
		/// </summary>
		[C1Description("Resource.UnitOfMeasure", "Specifies the unit of measure for the resource.")]
		[DefaultValue("")]
		public string UnitOfMeasure
		{
			get{ return this._unitOfMeasure; }
			set
			{
				if(value == null)
					value = string.Empty;
				if(_unitOfMeasure != value)
				{
					_unitOfMeasure = value;
					RaisePropertyChanged("UnitOfMeasure");
				}
			}
		}

		#endregion // object model

		#region ICloneable members

		object ICloneable.Clone()
		{
			// Cloning relies on CopyTo. A new field must be copied there, or clones will lose it.
			Resource res = new Resource();
			this.CopyTo(res);
			return res;
		}

		#endregion

		#region serialization

		internal override void CopyTo(object obj)
		{
			base.CopyTo (obj);
			Resource res = (Resource)obj;
			// Fields are assigned directly, so the target raises no PropertyChanged.
			res._name = this.Name;
			res._resType = this.ResourceType;
			res._cost = this.Cost;
			res._unitOfMeasure = this.UnitOfMeasure;
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, "name", this.Name, string.Empty);
			XmlUtil.WriteEnum(writer, "resourceType", this.ResourceType, ResourceType.Work);
			XmlUtil.Write(writer, "cost", this.Cost, (decimal)0);
			XmlUtil.Write(writer, "unitOfMeasure", this.UnitOfMeasure, string.Empty);
			// This class's attributes are written before the base class's.
			base.SaveAttributes (writer);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			// The setters apply here, so null strings become empty and PropertyChanged is raised.
			this.Name = XmlUtil.Read(node, "name", string.Empty);
			this.ResourceType = XmlUtil.ReadEnum<ResourceType>(node, "resourceType", ResourceType.Work);
			this.Cost = XmlUtil.Read(node, "cost", (decimal)0);
			this.UnitOfMeasure = XmlUtil.Read(node, "unitOfMeasure", string.Empty);
			base.LoadAttributes (node);
		}

		#endregion
	}


	/// <summary>
	/// Represents a collection of resources in a project.
	/// </summary>
	[ListBindable(true)]
	public class ResourceCollection : C1.Schedule.BaseCollection<Resource>, IBindingList
	{
        #region object model

        internal ResourceCollection(Project project) : base(null)
        {
            _project = project;
        }

        #endregion

        #region serialization

        internal void Save(XmlWriter writer, string elementName)
        {
            // An empty collection writes no element at all.
            if (Count > 0)
            {
                writer.WriteStartElement(elementName);
                foreach (Resource res in base.Items)
                    res.Save(writer, "resource");
                writer.WriteEndElement();
            }
        }

        internal void Load(XmlNode node)
        {
            this.Clear();
            // Clear runs first, so the collection always ends up holding only what this node
            // contains. Elements not named "resource" are ignored. A loaded resource whose ID
            // repeats an earlier one gets a new ID through SetResProject.
            foreach (XmlNode childNode in node.ChildNodes)
                if (childNode.NodeType == XmlNodeType.Element)
                    if (childNode.Name == "resource")
                    {
                        Resource res = new Resource();
                        res.Load(childNode);
                        this.Add(res);
                    }
        }
        #endregion

        #region searching
        /// <summary>
        /// Searches a resource with the specified ID.
        /// </summary>
        /// <param name="id">ID of the resource to search.</param>
        /// <returns>A <see cref="Resource"/> object that represents a resource with the specified ID, or <b>null</b> if it is not found.</returns>
        public Resource Search(int id)
        {
            IList<Resource> items = this.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].ID == id)
                    return items[i];
            }
            return null;
        }
        /// <summary>
        /// Searches a resource with the specified name.
        /// </summary>
        /// <param name="name">Name of the resource to search.</param>
        /// <returns>A <see cref="Resource"/> object that represents a resource with the specified name, or <b>null</b> if it is not found.</returns>
        public Resource Search(string name)
        {
            IList<Resource> items = this.Items;
            for (int i = 0; i < items.Count; i++)
            {
                // Names are compared with ==, which is ordinal and case-sensitive. The first match
                // wins. Null never matches, because Name is never null.
                if (items[i].Name == name)
                    return items[i];
            }
            return null;
        }
        /// <summary>
        /// Returns an position of a resource with the specified ID.
        /// </summary>
        /// <param name="id">ID of the resource to search.</param>
        /// <returns>A zero-based index of a resource with the specified ID, or <b>-1</b> if it is not found.</returns>
        public int IndexOf(int id)
        {
            IList<Resource> items = this.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].ID == id)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns an position of a resource with the specified name.
        /// </summary>
        /// <param name="name">Name of the resource to search.</param>
        /// <returns>A zero-based index of a resource with the specified name, or <b>-1</b> if it is not found.</returns>
        public int IndexOf(string name)
        {
            IList<Resource> items = this.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Name == name)
                    return i;
            }
            return -1;
        }
        
        #endregion

        #region base collection overrides

        protected override void InsertItem(int index, Resource newItem)
        {
            // The project and ID are set before the item enters Items, so the duplicate-ID check
            // sees only the other items.
            this.SetResProject(newItem);
            base.InsertItem(index, newItem);
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected override void SetItem(int index, Resource newItem)
        {
            // When newItem is already at this index, nothing is changed or raised.
            Resource oldItem = this.Items[index];
            if (oldItem != newItem)
            {
                // The old item is still in Items during this check. A new item with the old item's
                // ID is given a fresh ID, even though the old one is being replaced.
                this.SetResProject(newItem);
                base.SetItem(index, newItem);
                this.ClearResProject(oldItem);
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal, because its index is no longer valid afterwards.
            Resource res = this.Items[index];
            base.RemoveItem(index);
            this.ClearResProject(res);
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        protected override void ClearItems()
        {
            Resource[] removedItems = new Resource[this.Count];
            base.Items.CopyTo(removedItems, 0);
            // Items are removed one at a time through RemoveItem. Each removal raises ItemDeleted
            // with index 0 before the final Reset.
            while (base.Items.Count > 0)
                this.RemoveItem(0);
            for (int i = 0; i < removedItems.Length; i++)
                this.ClearResProject(removedItems[i]);
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        #endregion
        
        #region sorting

        private class ResourceComparer : IComparer<Resource>
        {
            private PropertyDescriptor _prop;
            private ListSortDirection _dir;

            public ResourceComparer(PropertyDescriptor prop, ListSortDirection direction)
            {
                this._prop = prop;
                this._dir = direction;
            }

            /// <summary>
            /// Values of the sort property must implement IComparable; a null value sorts first.
            /// Descending simply negates the ascending result.
            /// </summary>
            public int Compare(Resource x, Resource y)
            {
                IComparable xval = this._prop.GetValue(x) as IComparable;
                IComparable yval = this._prop.GetValue(y) as IComparable;
                int res = xval == null ? (yval == null ? 0 : -1)
                    : (yval == null ? 1 : xval.CompareTo(yval));
                if (this._dir == ListSortDirection.Descending)
                    res = -res;
                return res;
            }
        }
        
        /// <summary>
        /// Gets a value that indicates whether the collection supports sorting.
        /// </summary>
        public bool SupportsSorting
        {
            get { return true; }
        }

        /// <summary>
        /// Sorts the collection by a given property.
        /// </summary>
        /// <param name="prop">A <see cref="PropertyDescriptor"/> that specifies the sort property.</param>
        /// <param name="direction">A <see cref="ListSortDirection"/> that specifies the sort direction.</param>
        public void ApplySort(PropertyDescriptor prop, ListSortDirection direction)
        {
            // The sort works on a copy and rebuilds the collection from it. List.Sort is not
            // stable, so resources with equal keys may change order.
            List<Resource> list = new List<Resource>();
            list.AddRange(this);
            list.Sort(new ResourceComparer(prop, direction));
            // Updating suppresses the ItemDeleted and ItemAdded events from Clear and re-Add.
            // Listeners get only the single Reset at the end.
            this.Updating = true;
            this.Clear();
            foreach (Resource res in list)
                this.Add(res);
            this.Updating = false;
            this._sorted = true;
            this._sortdirection = direction;
            this._sortProp = prop;
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private bool _sorted;
        private ListSortDirection _sortdirection;
        private PropertyDescriptor _sortProp;
        
        #endregion
        
        #region event generating

        public event ListChangedEventHandler ListChanged;
        public event AddingNewEventHandler AddingNew;

        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            // No ListChanged event is raised while Updating is true.
            if (!this.Updating && ListChanged != null)
                ListChanged(this, e);
        }

        /// <summary>
        /// An AddingNew handler may replace NewObject. The result is whatever it leaves there, cast
        /// to Resource.
        /// </summary>
        internal Resource RaiseAddingNew(Resource task)
        {
            AddingNewEventArgs e = new AddingNewEventArgs(task);
            if (AddingNew != null)
                AddingNew(this, e);
            return e.NewObject as Resource;
        }

        #endregion

        #region misc

        internal bool Updating { get; set; }

        private void ClearResProject(Resource res)
        {
            res.SetProject(null);
        }

        /// <summary>
        /// An ID of -1 means no ID has been assigned yet. The item must not be in Items yet, or it
        /// would always collide with itself.
        /// </summary>
        private void SetResProject(Resource res)
        {
            IList<Resource> items = this.Items;
            if (res.ID == -1)
                res.ID = Util.GenerateID();
            bool repeatLoop;
            // Each regenerated ID could also be taken, so the whole list is scanned again until
            // the ID is unique. The project is set only after that.
            do
            {
                repeatLoop = false;
                int id = res.ID;
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (items[i].ID == id)
                    {
                        res.ID = Util.GenerateID();
                        repeatLoop = true;
                        break;
                    }
                }
            } while (repeatLoop);
            res.SetProject(this._project);
        }
        #endregion

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        /// <summary>
        /// Creates a new <see cref="Resource"/> object and adds it to the end of the collection.
        /// </summary>
        /// <returns>A new <see cref="Resource"/> object.</returns>
        public Resource AddNew()
        {
            _addedRes = this.RaiseAddingNew(new Resource());
            base.Add(_addedRes);
            return _addedRes;
        }

        object IBindingList.AddNew()
        {
            return AddNew();
        }

        private Project _project;
        private Resource _addedRes;

        /// <summary>
        /// Gets a value that indicates whether <see cref="Resource"/> objects in the collection can be edited.
        /// </summary>
        public bool AllowEdit
        {
            // Editability comes from the project view's ReadOnly flag. The project and its view
            // must be set before this is read.
            get { return !_project.View.ReadOnly; }
            set{ ; }//does nothing
        }
        /// <summary>
        /// Gets a value that indicates whether new <see cref="Resource"/> objects can be added to the collection.
        /// </summary>
        public bool AllowNew { get; set; }

        /// <summary>
        /// Gets a value that indicates whether <see cref="Resource"/> objects can be removed from the collection.
        /// </summary>
        public bool AllowRemove { get; set; }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        bool IBindingList.IsSorted
        {
            get { return this._sorted; }
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        /// <summary>
        /// Removes any sorting applied using the <see cref="IBindingList.ApplySort"/> method.
        /// </summary>
        public void RemoveSort()
        {
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return this._sortdirection; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return this._sortProp; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Describes the usage of a <see cref="Resource"/> object by a one task.
    /// </summary>
    [TypeConverter(typeof(ResourceRefConverter))]
	public class ResourceRef : ICloneable
	{
        private Task _ownerTask;
        private int _resID;
        private Resource _resource;
        private double _amount;

        #region object model

        /// <summary>
        /// Specifies a <see cref="Task"/> that uses this instance.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Task OwnerTask
        {
            get { return this._ownerTask; }
        }

        internal void SetOwnerTask(Task task)
        {
            this._ownerTask = task;
        }

        /// <summary>
        /// Specifies an ID of a <see cref="Resource"/> object referenced by this instance.
        /// </summary>
        /// <remarks>
        /// The difference between <see cref="ResourceRef.ResourceID"/> and <see cref="ResourceRef.Resource"/> is that
        /// <see cref="ResourceRef.ResourceID"/> always refers to on the same object, but <see cref="ResourceRef.Resource"/> can point to
        /// different objects in time, depending on resource collection.
        /// </remarks>
        [DefaultValue(0)]
        [Browsable(false)]
        public int ResourceID
        {
            // When a Resource object is held, its current ID wins over the stored _resID. ID
            // changes on that resource therefore show up here.
            get
            {
                if(this._resource == null)
                    return this._resID;
                return this._resource.ID; 
            }
            set
            {
                // A held Resource is dropped, and the change raised, even when the new ID equals
                // the old one.
                if (this._resource != null || this._resID != value)
                {
                    this._resID = value;
                    this._resource = null;
                    this.RaiseChanged();
                }
            }
        }


        /// <summary>
        /// Specifies a resource for the owner task.
        /// </summary>        
        /// <p>
        /// The difference between <see cref="ResourceRef.ResourceID"/> and <see cref="ResourceRef.Resource"/> is that
        /// <see cref="ResourceRef.ResourceID"/> always refers to on the same object, but <see cref="ResourceRef.Resource"/> can point to
        /// different objects in time, depending on resource collection.
        /// </p>
        /// <p>
        /// Can be set to <b>null</b>, when resource is deleted.
        /// </p>
        [C1Description("ResourceRef.Resource", "Specifies a resource for the owner task.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ResourcePropertyConverter))]
        [DefaultValue(null)]
        public Resource Resource
        {
            // Without a held object, the resource is looked up by ID in the owner task's project
            // on every call. It returns null for ID -1, without an owner task or project, or when
            // no resource matches. The result is not stored.
            get
            {
                if(this._resource != null)
                    return this._resource;
                int resID = this._resID;
                if (resID != -1 && this._ownerTask != null && this._ownerTask.Project != null)
                {
                    foreach (Resource res in this._ownerTask.Project.Resources)
                        if (res.ID == resID)
                            return res;
                }
                return null;
            }
            set
            {
                // A null resource is stored as ID -1.
                int resID = value != null ? value.ID : -1;
                if (this._resID != resID)
                    TypeDescriptor.GetProperties(this).Find("ResourceID", false).SetValue(this, resID);
                this._resource = value;
            }
        }

        /// <summary>
        /// Specifies the amount of the resource that will be spent on this task.
        /// </summary>
        [C1Description("ResourceRef.Amount", "Specifies the amount of the resource that will be spent on this task.")]
        [DefaultValue(0d)]
        public double Amount
        {
            get { return this._amount; }
            set
            {
                if (this._amount != value)
                {
                    _amount = value;
                    RaiseChanged();
                }
            }
        }
        #endregion // object model


        #region ICloneable members

        /// <summary>
        /// The clone keeps the resolved resource ID but not the held Resource object or the owner
        /// task.
        /// </summary>
        object ICloneable.Clone()
        {
            ResourceRef refRes = new ResourceRef();
            refRes._resID = this.ResourceID;
            refRes._amount = this._amount;
            return refRes;
        }

        #endregion

        #region ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceRef"/> class.
        /// </summary>
        public ResourceRef()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceRef"/> class with the specified parameters.
        /// </summary>
        /// <param name="resID">A value that specifies an ID of a <see cref="Resource"/> object referenced by this instance.</param>
        /// <param name="amount">The amount of the resource that will be spent on this task.</param>
        public ResourceRef(int resID, double amount)
        {
            this._resID = resID;
            this._amount = amount;
        }

        #endregion


        #region serialization

        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            // The ID comes from the ResourceID getter, so a held resource's current ID is written.
            XmlUtil.Write(writer, "resourceID", this.ResourceID, 0);
            XmlUtil.Write(writer, "amount", this.Amount, 0d);
            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            // Loading goes through the setters, which drops any held Resource and notifies the
            // owner task.
            this.ResourceID = XmlUtil.Read(node, "resourceID", 0);
            this.Amount = XmlUtil.Read(node, "amount", 0d);
        }

        internal void RaiseChanged()
        {
            // Changes are reported as a change of the owner task's Resources property. A reference
            // without an owner reports nothing.
            if (this._ownerTask != null)
                this._ownerTask.RaisePropertyChanged("Resources");
        }
        #endregion // serialization



        #region misc

        /// <summary>
        /// Only the stored resource ID and the amount are compared. A held Resource object is not
        /// part of the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ResourceRef)
            {
                ResourceRef refRes = (ResourceRef)obj;
                return this._resID == refRes._resID && this._amount == refRes._amount;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// Represents a collection of <see cref="ResourceRef"/> objects.
    /// </summary>
    [ListBindable(false)]
	public class ResourceRefCollection : Collection<ResourceRef>
	{
        private Task _ownerTask;

        #region object model

        internal ResourceRefCollection(Task task)
        {
            this._ownerTask = task;
        }

        #endregion

        #region serialization

        internal void Save(XmlWriter writer, string elementName)
        {
            if (Count > 0)
            {
                writer.WriteStartElement(elementName);
                foreach (ResourceRef refRes in this.Items)
                    refRes.Save(writer, "resourceRef");
                writer.WriteEndElement();
            }
        }

        internal bool Load(XmlNode node)
        {
            // The new references are built first and compared with the current ones. The list is
            // replaced, with notifications, only when they differ. The return value reports
            // whether it was replaced.
            List<ResourceRef> resRefs = new List<ResourceRef>();
            foreach (XmlNode childNode in node.ChildNodes)
                if (childNode.NodeType == XmlNodeType.Element)
                    if (childNode.Name == "resourceRef")
                    {
                        ResourceRef refRes = new ResourceRef();
                        refRes.Load(childNode);
                        resRefs.Add(refRes);
                    }
            bool changed = this.Count != resRefs.Count;
            if (!changed)
                foreach (ResourceRef oldRes in this)
                    if (!resRefs.Contains(oldRes))
                    {
                        changed = true;
                        break;
                    }
            if (changed)
            {
                this.Clear();
                foreach (ResourceRef res in resRefs)
                    this.Add(res);
            }
            return changed;
        }

        #endregion

        #region searching
        /// <summary>
        /// Searches a resource reference with the specified ID of a resource.
        /// </summary>
        /// <param name="resourceID">ID of a resource to search.</param>
        /// <returns>A <see cref="ResourceRef"/> object that references to a resource with the specified ID, or <b>null</b> if it is not found.</returns>
        public ResourceRef Search(int resourceID)
        {
            IList<ResourceRef> items = this.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].ResourceID == resourceID)
                    return items[i];
            }
            return null;
        }
        /// <summary>
        /// Returns an position of a resource reference with the specified ID of a resource
        /// </summary>
        /// <param name="resourceID">ID of a resource to search.</param>
        /// <returns>A zero-based index of a resource with the specified ID, or <b>-1</b> if it is not found.</returns>
        public int IndexOf(int resourceID)
        {
            IList<ResourceRef> items = this.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].ResourceID == resourceID)
                    return i;
            }
            return -1;
        }
        #endregion

        #region base collection overrides

        protected override void InsertItem(int index, ResourceRef newItem)
        {
            // The owner is attached before insertion and detached after removal or replacement. A
            // reference in this list therefore always points to this task.
            newItem.SetOwnerTask(this._ownerTask);
            base.InsertItem(index, newItem);
            this.RaiseChanged();
        }

        /// <summary>
        /// Replacing a reference with itself does nothing.
        /// </summary>
        protected override void SetItem(int index, ResourceRef newItem)
        {
            ResourceRef oldItem = this.Items[index];
            if (oldItem != newItem)
            {
                newItem.SetOwnerTask(_ownerTask);
                base.SetItem(index, newItem);
                oldItem.SetOwnerTask(null);
                this.RaiseChanged();
            }
        }

        /// <summary>
        /// Overrides the <see cref="Collection{T}.RemoveItem"/>.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            ResourceRef res = this.Items[index];
            base.RemoveItem(index);
            res.SetOwnerTask(null);
            this.RaiseChanged();
        }

        protected override void ClearItems()
        {
            ResourceRef[] removedItems = new ResourceRef[this.Count];
            base.Items.CopyTo(removedItems, 0);
            // All items are removed at once. The owner task gets one change notification rather
            // than one per item.
            base.ClearItems();
            for (int i = 0; i < removedItems.Length; i++)
                removedItems[i].SetOwnerTask(null);
            this.RaiseChanged();
        }
        #endregion

        internal void RaiseChanged()
        {
            // The owner task must not be null here, because this call does not check for it.
            _ownerTask.RaisePropertyChanged("Resources");
        }
	}
}
