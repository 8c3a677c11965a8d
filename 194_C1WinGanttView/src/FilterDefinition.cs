using System.Xml;
using System;
using System.ComponentModel;
using System.Xml.Serialization;


namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents the filter definition.
	/// </summary>
	public class FilterDefinition
	{
		private RenvaLin _ganttView;

		private AdvancedFilterCollection _items;

		/// <summary>
		/// -1 means no filter is applied.
		/// </summary>
		private int _currentFilterID = -1;

		private bool _showRelatedSummaryRows = false;

		private BaseTaskFilter _currentFilter;

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterDefinition"/> class
		/// with the specified <see cref="RenvaLin"/> control.
		/// </summary>
		/// <param name="ganttView">The owner <see cref="RenvaLin"/> control.</param>
		public FilterDefinition(RenvaLin ganttView)
		{
			_ganttView = ganttView;
			_items = new AdvancedFilterCollection();
		}

		/// <summary>
		/// Returns the collection of custom filter conditions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AdvancedFilterCollection Items
		{
			get
			{
				return _items;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate] 
		private bool ShouldSerializeItems()
		{
			return _items.Count > 0;
		}

		/// <summary>
		/// Gets or sets the identifier of current filter which is applied to
		/// displayed tasks in Gantt Chart.
		/// </summary>
		[DefaultValue(-1)]
		public int CurrentFilterID
		{
			get
			{
				return _currentFilterID;
			}
			set
			{
				if (_currentFilterID != value)
				{
					_currentFilterID = value;
					_currentFilter = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the definition of current filter which is applied to
		/// displayed tasks in Gantt Chart.
		/// </summary>
		public BaseTaskFilter CurrentFilter
		{
			get
			{
				// Lazy resolution only searches Items. Only advanced filters can be found from an
				// ID alone.
				if (_currentFilter == null && _currentFilterID != -1)
					_currentFilter = FindFilterByID(_currentFilterID);
				return _currentFilter;
			}
			set
			{
				if (_currentFilter != value)
				{
					// The ID follows the object, and null maps back to -1.
					int id = value != null ? value.ID : -1;
					_currentFilterID = id;
					_currentFilter = value;
					// Add advanced filter to item, if this does not exist.
					AdvancedFilter filter = _currentFilter as AdvancedFilter;
					// Items.Add ignores an instance already in the list and may give the filter a
					// new ID.
					if (filter != null)
					{
						_ganttView.FilterDefinition.Items.Add(filter);
						_currentFilterID = filter.ID;
					}
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate] 
		private bool ShouldSerializeCurrentFilter()
		{
			// Advanced filters live in Items and are found again by ID. Only other filter kinds
			// are written as their own element.
			BaseTaskFilter filter = CurrentFilter;
			return filter != null && !(filter is AdvancedFilter);
		}

		/// <summary>
		/// Gets or sets whether to show related summary rows on tasks view. Applies
		/// only to flat tasks sort order.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowRelatedSummaryRows
		{
			get
			{
				return _showRelatedSummaryRows;
			}
			set
			{
				if (_showRelatedSummaryRows != value)
				{
					_showRelatedSummaryRows = value;
					RaiseShowRelatedSummaryRowsChanged();
				}
			}
		}

		internal event EventHandler ShowRelatedSummaryRowsChanged;

		/// <summary>
		/// Raises the <see cref="ShowRelatedSummaryRowsChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnShowRelatedSummaryRowsChanged(EventArgs e)
		{
			if (ShowRelatedSummaryRowsChanged != null)
				ShowRelatedSummaryRowsChanged(this, e);
		}

		private void RaiseShowRelatedSummaryRowsChanged()
		{
			OnShowRelatedSummaryRowsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Layout: attributes first, then the current filter element if it is not advanced, then
		/// Items. Load relies on this order.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			SaveAttributes(writer);
			SaveElements(writer);
			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			LoadAttributes(node);
			LoadElements(node);
		}

		private void SaveAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, "showRelatedSummaryRows", ShowRelatedSummaryRows, false);
			XmlUtil.Write(writer, "currentFilterID", CurrentFilterID, -1);
		}

		private void LoadAttributes(XmlNode node)
		{
			// The current filter is cleared first so the ID read next is not paired with a
			// leftover object. An advanced filter is then resolved by ID from the loaded Items.
			CurrentFilter = null;
			ShowRelatedSummaryRows = XmlUtil.Read(node, "showRelatedSummaryRows", false);
			CurrentFilterID = XmlUtil.Read(node, "currentFilterID", -1);
		}

		private void SaveElements(XmlWriter writer)
		{
			if (_currentFilter != null && !(_currentFilter is AdvancedFilter))
				_currentFilter.Save(writer, _currentFilter.NodeName);
			Items.Save(writer, "Items");
		}

		private void LoadElements(XmlNode node)
		{
			// Only the first child is checked. Any first child not named Items is read as the
			// current filter.
			XmlNode currentFilterNode = node.FirstChild;
			if (currentFilterNode != null && !currentFilterNode.Name.Equals("Items"))
			{
				BaseTaskFilter filter = GetNewFilter(currentFilterNode.Name);
				filter.Load(currentFilterNode);
				// Assigning here replaces CurrentFilterID with the loaded filter's own ID.
				CurrentFilter = filter;
			}
			XmlNode itemNode = XmlUtil.GetSubNode(node, "Items");
			if (itemNode != null)
				Items.Load(itemNode);
		}

		/// <summary>
		/// These names must match each filter's NodeName, or a saved filter cannot be read back.
		/// </summary>
		private BaseTaskFilter GetNewFilter(string nodeName)
		{
			switch (nodeName)
			{
				case "advanced":
					return new AdvancedFilter();
				case "completedTasks":
					return new CompletedTasksFilter();
				case "dateRange":
					return new DateRangeFilter();
				case "durationOnly":
					return new DurationOnlyTasksFilter();
				case "incompleteTasks":
					return new IncompleteTasksFilter();
				case "lateTasks":
					return new LateTasksFilter();
				case "milestoneTasks":
					return new MilestoneTasksFilter();
				case "summaryTasks":
					return new SummaryTasksFilter();
				case "usingResource":
					return new UsingResourceFilter(_ganttView);
			}
			return null;
		}

		private BaseTaskFilter FindFilterByID(int id)
		{
			foreach (AdvancedFilter item in Items)
			{
				if (item.ID == id)
					return item;
			}
			return null;
		}
	}
}
