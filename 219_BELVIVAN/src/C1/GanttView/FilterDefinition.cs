/*
 * Holds a gantt view's filter state: the saved advanced filters, the filter currently applied, and
 * whether related summary rows are shown. The current filter is known by ID and by object. An ID
 * alone is resolved lazily by searching the saved advanced filters, while a built-in filter exists
 * only as the object and is saved as its own XML element. Assigning an advanced filter as current
 * also adds it to the view's saved list. Loading reads attributes first, then the optional
 * standalone filter element, then the Items list.
 */
using System;
using System.ComponentModel;
using System.Xml;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    public class FilterDefinition
    {
        RenvaLin _ganttView;
        AdvancedFilterCollection _items;
        bool _showRelatedSummaryRows = false;
        /// <summary>
        /// -1 means no current filter.
        /// </summary>
        int _currentFilterID = -1;
        /// <summary>
        /// Cached object for the current filter. It is null when there is no current filter, and
        /// also when only the ID is known and has not been looked up yet.
        /// </summary>
        BaseTaskFilter _currentFilter;

        public FilterDefinition(RenvaLin ganttView)
        {
            _ganttView = ganttView;
            _items = new AdvancedFilterCollection();
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AdvancedFilterCollection Items
        {
            get { return _items; }
        }

        bool ShouldSerializeItems()
        {
            return this._items.Count > 0;
        }


        [DefaultValue(-1)]
        public int CurrentFilterID
        {
            get { return this._currentFilterID; }
            set
            {
                if (_currentFilterID != value)
                {
                    _currentFilterID = value;
                    _currentFilter = null;
                }
            }
        }

        public BaseTaskFilter CurrentFilter
        {
            get
            {
                // The lookup only searches Items, so an ID resolves only to an advanced filter. An
                // ID with no match leaves the result null, and the lookup is retried on each read.
                if (_currentFilter == null && _currentFilterID != -1)
                {
                    _currentFilter = FindFilterByID(_currentFilterID);
                }
                return _currentFilter;
            }
            set
            {
                if (_currentFilter != value)
                {
                    int id = (value != null ? value.ID : -1);
                    _currentFilterID = id;
                    _currentFilter = value;

                    AdvancedFilter newFilter = _currentFilter as AdvancedFilter;
                    if (newFilter != null)
                    {
                        // Adding can change the filter's ID to keep the IDs in Items unique, so
                        // the ID is read back afterwards. A filter already in the view's
                        // FilterDefinition list is left as it is.
                        _ganttView.FilterDefinition.Items.Add(newFilter);
                        _currentFilterID = newFilter.ID;
                    }
                }
            }
        }

        bool ShouldSerializeCurrentFilter()
        {
            BaseTaskFilter currentFilter = CurrentFilter;
            // Only built-in filters need their own content persisted. An advanced filter is
            // already kept in Items and found again by ID.
            return currentFilter != null && !(currentFilter is AdvancedFilter);
        }

        [DefaultValue(false)]
        public bool ShowRelatedSummaryRows
        {
            get { return this._showRelatedSummaryRows; }
            set
            {
                if (_showRelatedSummaryRows != value)
                {
                    _showRelatedSummaryRows = value;
                    // Raised only when the value actually changes.
                    RaiseShowRelatedSummaryRowsChanged();
                }
            }
        }

        internal event EventHandler ShowRelatedSummaryRowsChanged;
        protected virtual void OnShowRelatedSummaryRowsChanged(EventArgs e)
        {
            if (this.ShowRelatedSummaryRowsChanged != null)
            {
                this.ShowRelatedSummaryRowsChanged(this, e);
            }
        }
        private void RaiseShowRelatedSummaryRowsChanged()
        {
            this.OnShowRelatedSummaryRowsChanged(EventArgs.Empty);
        }

        #region serialization
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            this.SaveAttributes(writer);
            this.SaveElements(writer);

            writer.WriteEndElement();
        }

        internal void Load(XmlNode node)
        {
            this.LoadAttributes(node);
            this.LoadElements(node);
        }

        void SaveAttributes(XmlWriter writer)
        {
            XmlUtil.Write(writer, "showRelatedSummaryRows", this.ShowRelatedSummaryRows, false);
            XmlUtil.Write(writer, "currentFilterID", this.CurrentFilterID, -1);
        }

        void LoadAttributes(XmlNode node)
        {
            // Clears the current filter first, so that without a currentFilterID attribute no
            // earlier filter survives the load.
            CurrentFilter = null;
            ShowRelatedSummaryRows = XmlUtil.Read(node, "showRelatedSummaryRows", false);
            // Read after the flag. A standalone filter loaded later in LoadElements replaces this
            // ID with its own.
            CurrentFilterID = XmlUtil.Read(node, "currentFilterID", -1);
        }

        void SaveElements(XmlWriter writer)
        {
            // Uses the cached field, so a current filter known only by ID is not written here.
            // Such a filter is recorded through currentFilterID and Items instead.
            if (_currentFilter != null && !(_currentFilter is AdvancedFilter))
            {
                _currentFilter.Save(writer, _currentFilter.NodeName);
            }

            this.Items.Save(writer, "Items");
        }

        void LoadElements(XmlNode node)
        {
            XmlNode subNode = node.FirstChild;
            // Only the first child is checked. When it is not Items, it names a built-in filter,
            // which GetNewFilter creates from that element name before its content is loaded.
            if (subNode != null && !subNode.Name.Equals("Items"))
            {
                BaseTaskFilter filter = this.GetNewFilter(subNode.Name);
                filter.Load(subNode);
                this.CurrentFilter = filter;
            }
            // Items is found by name, so it may come either first or after the standalone filter.
            subNode = XmlUtil.GetSubNode(node, "Items");
            if (subNode != null)
            {
                this.Items.Load(subNode);
            }
        }

        #endregion


        #region Helpers

        /// <summary>
        /// Maps each element name to a new instance of the filter whose NodeName writes that name.
        /// The using-resource filter also gets the view so it can look up its resource. Unknown
        /// names give null.
        /// </summary>
        BaseTaskFilter GetNewFilter(String nodeName)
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
                    return new UsingResourceFilter(this._ganttView);
                default:
                    return null;
            }
        }

        BaseTaskFilter FindFilterByID(int id)
        {
            foreach (AdvancedFilter item in Items)
            {
                if (item.ID == id)
                {
                    return item;
                }
            }
            return null;
        }

        #endregion
    }
}
