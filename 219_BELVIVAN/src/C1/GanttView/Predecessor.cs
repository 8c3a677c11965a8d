/*
 * Models a dependency between tasks as a link to a predecessor task, a dependency type and a lag
 * in days, together with a collection that holds these links for one owner task. A link can name
 * its predecessor by ID alone or hold the resolved Task object. When it holds only an ID, the task
 * is found by scanning the owner task's project. A change to any link property, and any add,
 * replace, remove or clear in the collection, raises a "Predecessors" property change on the owner
 * task. Links are saved to and loaded from XML, and the collection's Load replaces its contents
 * only when the loaded set differs from the current one.
 */
using C1.Schedule;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using C1.Schedule.Localization;
using BELVIVAN.GanttView;
using C1Localizer = BELVIVAN.Localization.C1Localizer;

namespace C1.GanttView
{
    /// <summary>
    /// Represents a dependency between GanttView tasks.
    /// </summary>
    [TypeConverter(typeof(PredecessorConverter))]
    public class Predecessor : ICloneable
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Predecessor"/> class.
        /// </summary>
        public Predecessor()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Predecessor"/> class.
        /// </summary>
        /// <param name="taskID">The task ID.</param>
        /// <param name="predecessorType">Type of the predecessor.</param>
        /// <param name="lag">The lag.</param>
        public Predecessor(int taskID, PredecessorType predecessorType, double lag)
        {
            // The fields are set directly, so this constructor raises no change and runs no
            // duplicate check.
            _predecessorTaskID = taskID;
            _predecessorType = predecessorType;
            _lag = lag;
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// The ID is copied through PredecessorTaskID, so if a task object is resolved, the clone
        /// takes that task's current ID. The clone has no owner task and no task object.
        /// </summary>
        object ICloneable.Clone()
        {
            Predecessor p = new Predecessor();
            p._predecessorTaskID = this.PredecessorTaskID;
            p._predecessorType = this._predecessorType;
            p._lag = this._lag;
            return p;
        }
        #endregion ICloneable Members

        #region internal
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            // Each value is written with the same default that Load falls back to: -1,
            // FinishToStart and 0.
            XmlUtil.Write(writer, "predecessorTaskID", this.PredecessorTaskID, -1);
            XmlUtil.WriteEnum<PredecessorType>(writer, "predecessorType", this.PredecessorType, PredecessorType.FinishToStart);
            XmlUtil.Write(writer, "lag", this.Lag, 0d);
            writer.WriteEndElement();
        }
        internal void Load(XmlNode node)
        {
            // The values go through the property setters. With an owner attached, each one can
            // raise a change, and in design mode the ID can be refused by the duplicate check.
            this.PredecessorTaskID = XmlUtil.Read(node, "predecessorTaskID", -1);
            this.PredecessorType = XmlUtil.ReadEnum<PredecessorType>(node, "predecessorType", PredecessorType.FinishToStart);
            this.Lag = XmlUtil.Read(node, "lag", 0d);
        }
        #endregion internal

        #region Public Properties
        /// <summary>
        /// Task under which address this object placed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Task OwnerTask
        {
            get
            {
                return _ownerTask;
            }
        }
        /// <summary>
        /// PredecessorCollection calls this when an item is inserted, replaced or removed. Setting
        /// the owner raises no change.
        /// </summary>
        internal void SetOwnerTask(Task task)
        {
            _ownerTask = task;
        }

        /// <summary>
        /// Gets or sets the <see cref="Task.ID"/> of a <b>predecessor task</b>.
        /// </summary>
        /// <value>
        /// An integer value that indicates the <see cref="Task.ID"/> of a <b>Predecessor</b> task.
        /// </value>
        [DefaultValue(0)]
        [Browsable(false)]
        public int PredecessorTaskID
        {
            get
            {
                // A resolved task object takes priority over the stored number, so the ID returned
                // follows that task's current ID.
                if (_predecessorTask != null)
                {
                    return _predecessorTask.ID;
                }
                return _predecessorTaskID;
            }
            set
            {
                // The setter also runs when a task object is held with the same ID, and in that
                // case it drops the object so that later reads go back to lookup by ID. Example
                // outside design mode: with a held task of ID 5, setting 5 clears the object and
                // raises a change; with no object and a stored 5, setting 5 does nothing.
                if (_predecessorTask != null || _predecessorTaskID != value)
                {
                    if (!CheckForDuplicates(value))
                    {
                        return;
                    }
                    _predecessorTaskID = value;
                    _predecessorTask = null;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <b>Task</b> that stands earlier in a dependency relationship.
        /// </summary>
        /// <value>
        /// The <see cref="Task"/> that is the <b>Predecessor</b> of the given dependency.
        /// </value>
        [C1Description("Predecessor.PredecessorTask", "Specifies the predecessor task.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(PredecessorTaskConverter))]
        [DefaultValue(null)]
        public Task PredecessorTask
        {
            get
            {
                // Resolution goes through GetPredecessorTask with the current owner. A link with
                // no owner and no held object returns null.
                return GetPredecessorTask(this._ownerTask);
            }
            set
            {
                // A null task maps to -1, which GetPredecessorTask treats as having no
                // predecessor.
                int taskID = (value != null) ? value.ID : -1;
                if (_predecessorTaskID != taskID)
                {
                    // The new ID is set through the PredecessorTaskID setter by way of
                    // TypeDescriptor, so the duplicate check and the change notification in that
                    // setter apply.
                    PropertyDescriptor prop = TypeDescriptor.GetProperties(this).Find("PredecessorTaskID", false);
                    prop.SetValue(this, taskID);
                }
                // The task object is stored only if the duplicate check passes for its ID.
                if (!CheckForDuplicates(taskID))
                {
                    return;
                }
                _predecessorTask = value;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="PredecessorType"/>, which specifies the type of dependency between tasks.
        /// </summary>
        /// <value>
        /// One of the <see cref="PredecessorType"/> values.
        /// </value>
        [C1Description("Predecessor.PredecessorType", "Specifies the type of dependency between tasks.")]
        [DefaultValue(PredecessorType.FinishToStart)]
        public PredecessorType PredecessorType
        {
            get
            {
                return _predecessorType;
            }
            set
            {
                // Only an actual change raises a notification. The same guard is used for Lag,
                // where the double values are compared exactly.
                if (this._predecessorType != value)
                {
                    _predecessorType = value;
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets time lag between the two dependent tasks of a relationship.
        /// </summary>
        /// <value>
        /// A double value that defines the time interval between two tasks.
        /// </value>
        /// <remarks>
        /// Positive values for this property indicate a delay between two dependent tasks, whereas negative values indicates lead time.
        /// The value of the property is a time interval in days.
        /// </remarks>
        [C1Description("Predecessor.Lag", "Specifies a delay between two tasks, in days.")]
        [DefaultValue(0d)]
        public double Lag
        {
            get
            {
                return _lag;
            }
            set
            {
                if (_lag != value)
                {
                    _lag = value;
                    RaiseChanged();
                }
            }
        }
        #endregion //Public Properties

        #region Private/Protected
        /// <summary>
        /// The owner is passed in, so the lookup uses that task's project whatever _ownerTask
        /// holds. The search is a linear scan of the project's tasks that returns the first task
        /// with a matching ID. ID -1, a null owner or a null project gives null.
        /// </summary>
        internal Task GetPredecessorTask(BaseTask ownerTask)
        {
            if (this._predecessorTask != null)
            {
                return this._predecessorTask;
            }
            int taskID = this._predecessorTaskID;
            if (taskID != -1 && ownerTask != null && ownerTask.Project != null)
            {
                foreach (Task t in ownerTask.Project.Tasks)
                {
                    if (t.ID == taskID)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        internal void RaiseChanged()
        {
            // Nothing is raised while the link is unattached. Changes to a link that is not yet in
            // a collection are not reported.
            if (_ownerTask != null)
            {
                _ownerTask.RaisePropertyChanged("Predecessors");
            }
        }

        /// <summary>
        /// Returns false, which refuses the value, only in design mode and only when the owner's
        /// predecessor list already holds a link whose PredecessorTaskID equals id. With no owner,
        /// no project, or outside design mode, every ID passes.
        /// </summary>
        private bool CheckForDuplicates(int id)
        {
            if (_ownerTask != null && _ownerTask.Project != null && _ownerTask.Project.View.IsDesignMode)
            {
                foreach (Predecessor p in _ownerTask.Predecessors)
                {
                    if (p.PredecessorTaskID == id)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            Predecessor p = (Predecessor)obj;
            // Equality uses the stored ID field rather than the resolved task's ID, together with
            // lag and type. PredecessorCollection.Load relies on this comparison through Contains.
            return this._lag == p._lag && this._predecessorTaskID == p._predecessorTaskID && this._predecessorType == p.PredecessorType;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal string GetToolTip()
        {
            // The type name is chosen by using the numeric value of PredecessorType as an index
            // into these four strings, so their order must follow the enum's values. A value
            // outside 0 to 3 throws IndexOutOfRangeException.
            string typeStr = new string[]
                {
                    C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Task_PredecessorType_FS", "Finish-to-Start (FS)"),
                    C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Task_PredecessorType_SS", "Start-to-Start (SS)"),
                    C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Task_PredecessorType_FF", "Finish-to-Finish (FF)"),
                    C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Task_PredecessorType_SF", "Start-to-Finish (SF)"),
                }[(int)PredecessorType];

            // Both PredecessorTask and OwnerTask must be non-null here, because their Name values
            // are read for the text.
            return string.Format(
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "Resources", "Task_LinkTooltip", "From task: {0}\nTo task: {1}\nLink type: {2}\nLag: {3}"),
                PredecessorTask.Name,
                OwnerTask.Name,
                typeStr,
                Lag);
        }

        /// <summary>
        /// -1 means the link has no predecessor, and GetPredecessorTask skips the project search
        /// for it.
        /// </summary>
        private int _predecessorTaskID = -1;
        private Task _ownerTask = null;
        /// <summary>
        /// When this is set, it overrides _predecessorTaskID for every read.
        /// </summary>
        private Task _predecessorTask = null;
        private PredecessorType _predecessorType = PredecessorType.FinishToStart;
        private double _lag = 0;
        #endregion // Private
    }

    #region PredecessorCollection
    /// <summary>
    /// Collection of <see cref="Predecessor"/> objects.
    /// </summary>
    [ListBindable(false)]
    public class PredecessorCollection : Collection<Predecessor>
    {
        /// <summary>
        /// Every item inserted into this collection gets this task as its owner.
        /// </summary>
        internal PredecessorCollection(Task task)
        {
            _ownerTask = task;
        }

        internal void Save(XmlWriter writer, string elementName)
        {
            // An empty collection writes no element at all, not even an empty wrapper element.
            if (Count > 0)
            {

                writer.WriteStartElement(elementName);
                foreach (Predecessor p in Items)
                {
                    p.Save(writer, "predecessor");
                }
                writer.WriteEndElement();
            }
        }

        internal bool Load(XmlNode node)
        {
            // The loaded links have no owner yet, so loading them raises no change and runs no
            // duplicate check.
            List<Predecessor> list = new List<Predecessor>();
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.NodeType == XmlNodeType.Element && n.Name == "predecessor")
                {
                    Predecessor p = new Predecessor();
                    p.Load(n);
                    list.Add(p);
                }
            }

            // The set counts as changed if the counts differ or if any current link has no equal
            // in the loaded list. Example: current {ID 5, FS, lag 0} and loaded {ID 5, FS, lag 1}
            // have the same count but differ in lag, so the contents are replaced and Load returns
            // true.
            bool dirty = this.Count != list.Count;
            if (!dirty)
            {
                foreach (Predecessor p in this)
                {
                    if (!list.Contains(p))
                    {
                        dirty = true;
                        break;
                    }
                }
            }

            if (dirty)
            {
                // Clear and Add run through ClearItems and InsertItem. These detach the old links,
                // attach the new ones and raise a change at each step.
                this.Clear();
                foreach (Predecessor p in list)
                {
                    this.Add(p);
                }
            }
            return dirty;
        }

        /// <summary>
        /// Searches for a <see cref="Predecessor"/> with a given <i>predecessorTaskID</i> .
        /// </summary>
        /// <param name="predecessorTaskID"></param>
        /// <returns>
        /// If successful, returns a <see cref="Predecessor"/> with a matching
        /// <see cref="Predecessor.PredecessorTaskID"/> property; otherwise, <b>null</b>.
        /// </returns>
        public Predecessor Search(int predecessorTaskID)
        {
            // Matches on each item's PredecessorTaskID, which reflects a resolved task's current
            // ID, and returns the first match in list order.
            IList<Predecessor> items = Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].PredecessorTaskID == predecessorTaskID)
                {
                    return items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Searches for a <see cref="Predecessor"/> with a given <i>predecessorTaskID</i> .
        /// </summary>
        /// <param name="predecessorTaskID"></param>
        /// <returns>
        /// If successful, returns an index of the <see cref="Predecessor"/> with a matching
        /// <see cref="Predecessor.PredecessorTaskID"/> property; otherwise, -1.
        /// </returns>
        public int IndexOf(int predecessorTaskID)
        {
            // Uses the same scan as Search but returns the position instead. Returns -1 when no
            // link matches.
            IList<Predecessor> items = Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].PredecessorTaskID == predecessorTaskID)
                {
                    return i;
                }
            }
            return -1;
        }

        #region Overrides
        protected override void InsertItem(int index, Predecessor newItem)
        {
            // The owner is set before the base insert, so the item is already attached when the
            // change is raised.
            newItem.SetOwnerTask(_ownerTask);
            base.InsertItem(index, newItem);
            RaiseChanged();
        }
        protected override void SetItem(int index, Predecessor newItem)
        {
            Predecessor p = Items[index];
            // Assigning the same instance again does nothing: the owner is not reset and no change
            // is raised. Otherwise the new item is attached before it is stored, and the old item
            // is detached afterward.
            if (p != newItem)
            {
                newItem.SetOwnerTask(_ownerTask);
                base.SetItem(index, newItem);
                p.SetOwnerTask(null);
                RaiseChanged();
            }
        }
        protected override void RemoveItem(int index)
        {
            // The item is read before removal so that it can still be detached after the base
            // call.
            Predecessor temp = Items[index];
            base.RemoveItem(index);
            temp.SetOwnerTask(null);
            RaiseChanged();
        }
        protected override void ClearItems()
        {
            // A copy is taken before base.ClearItems empties the list, so each old link can still
            // be detached. The whole clear raises a single change.
            Predecessor[] temp = (Predecessor[])Array.CreateInstance(typeof(Predecessor), Count);
            Items.CopyTo(temp, 0);
            base.ClearItems();
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i].SetOwnerTask(null);
            }
            RaiseChanged();
        }
        #endregion //Overrides

        internal void RaiseChanged()
        {
            // Raises the same "Predecessors" change that a single link raises, on the task given
            // to the constructor.
            _ownerTask.RaisePropertyChanged("Predecessors");
        }

        private Task _ownerTask;
    }
    #endregion //PredecessorCollection
}
