/*
 * Models a dependency link between tasks and the per-task collection that owns these links. A
 * Predecessor refers to its predecessor task either by a direct Task reference or by a stored ID
 * resolved against the owner's project, and carries a link type and a lag in days. Changing the
 * ID, type or lag calls the owner task's RaisePropertyChanged("Predecessors"); every insert,
 * replace, remove or clear in PredecessorCollection does the same after it sets or clears each
 * link's owner. Both classes read and write XML through XmlUtil. In design mode, an ID that the
 * owner's links already use is rejected.
 */
using System;
using System.ComponentModel;
using C1.Win.GanttView.Localization;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections;
using System.Xml;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Specifies relation between a predecessor task and a successor task.
	/// </summary>
	[TypeConverter(typeof(PredecessorConverter))]
	public class Predecessor : ICloneable
	{
		#region Ctors
		public Predecessor() { }

		public Predecessor(int taskID, PredecessorType predecessorType, double lag)
		{
			_predecessorTaskID = taskID;
			_predecessorType = predecessorType;
			_lag = lag;
		}
		#endregion

		#region ICloneable

		/// <summary>
		/// The clone receives the resolved ID, the type and the lag, but not the owner or the
		/// direct task reference. It starts unowned and resolves its task by ID.
		/// </summary>
		object ICloneable.Clone()
		{
			Predecessor pred = new Predecessor()
			{
				_predecessorTaskID = this.PredecessorTaskID,
				_predecessorType = _predecessorType,
				_lag = _lag
			};
			return pred;
		}

		#endregion

		#region Serialization

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			// Load reads with the same defaults (-1, FinishToStart and 0.0), so Save and Load stay
			// in step.
			XmlUtil.Write(writer, "predecessorTaskID", this.PredecessorTaskID, -1);
			XmlUtil.WriteEnum(writer, "predecessorType", this.PredecessorType, PredecessorType.FinishToStart);
			XmlUtil.Write(writer, "lag", this.Lag, 0.0);

			writer.WriteEndElement();

		}

		internal void Load(XmlNode node)
		{
			// Values are assigned through the property setters, so the duplicate check and the
			// change notice apply while loading.
			this.PredecessorTaskID = XmlUtil.Read(node, "predecessorTaskID", -1);
			this.PredecessorType = XmlUtil.ReadEnum<PredecessorType>(node, "predecessorType", PredecessorType.FinishToStart);
			this.Lag = XmlUtil.Read(node, "lag", 0.0);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the task that is an owner of this Predecessor.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Task OwnerTask
		{
			get { return _ownerTask; }
		}

		/// <summary>
		/// Sets the Task that is an owner of this Predecessor.
		/// </summary>
		/// <remarks>IMPORTANT: When assigning the owner with this method, PredecessorCollection
		/// will see no change in the contents, and will not fire the CollectionChanged event.</remarks> 
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetOwnerTask(Task task)
		{
			_ownerTask = task;
		}

		/// <summary>
		/// Gets or sets ID of the predecessor <see cref="Task">Task</see>.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(0)]
		public int PredecessorTaskID
		{
			get
			{
				// A direct task reference takes priority over the stored ID, so the ID reported is
				// always that task's current ID.
				if (_predecessorTask != null)
					return _predecessorTask.ID;
				else
					return _predecessorTaskID;
			}
			set
			{
				// The setter also runs when a direct reference exists and the ID is unchanged. For
				// example, if the link points to task 5 by reference, setting 5 drops the
				// reference and the link falls back to lookup by ID.
				if (_predecessorTask != null || _predecessorTaskID != value)
				{
					if (!CheckForDuplicates(value))
						return;
					_predecessorTaskID = value;
					_predecessorTask = null;
					RaiseChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the predecessor <see cref="Task">task</see>.
		/// </summary>
		[C1Description("Predecessor.PredecessorTask", "Specifies the predecessor task.")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(PredecessorTaskConverter))]
		public Task PredecessorTask
		{
			get
			{
				// The task is resolved against the current owner's project.
				return GetPredecessorTask(_ownerTask);
			}
			set
			{
				// Assigning null maps to ID -1, which means no predecessor.
				int newTaskID = value == null ? -1 : value.ID;
				if (_predecessorTaskID != newTaskID)
				{
					TypeDescriptor.GetProperties(this)["PredecessorTaskID"].
						SetValue(this, newTaskID);
				}

				if (!CheckForDuplicates(newTaskID))
					return;
				_predecessorTask = value;
			}
		}

		/// <summary>
		/// Gets or sets the predecessor <see cref="PredecessorType">type</see> .
		/// </summary>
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
				if (_predecessorType != value)
				{
					_predecessorType = value;
					RaiseChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the delay between tasks, in days.
		/// </summary>
		[C1Description("Predecessor.Lag", "Specifies a delay between two tasks, in days.")]
		[DefaultValue(0.0)]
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
		#endregion

		#region Internals

		/// <summary>
		/// Returns the direct reference if there is one. Otherwise it does a linear search of
		/// ownerTask.Project.Tasks for the stored ID. It returns null when the ID is -1, there is
		/// no owner or project, or no task matches. The owner is a parameter, so callers can
		/// resolve the link against a task other than the current owner.
		/// </summary>
		internal Task GetPredecessorTask(BaseTask ownerTask)
		{
			if (_predecessorTask != null)
				return _predecessorTask;

			int id = _predecessorTaskID;
			if (id != -1 && ownerTask != null && ownerTask.Project != null)
			{
				foreach (Task task in ownerTask.Project.Tasks)
				{
					if (task.ID == id)
						return task;
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing while the link has no owner, so changes to a free-standing Predecessor
		/// raise no notice.
		/// </summary>
		internal void RaiseChanged()
		{
			if (_ownerTask != null)
			{
				_ownerTask.RaisePropertyChanged("Predecessors");
			}
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Applies only in design mode, where any owner link with the same ID causes a false
		/// result, including this link if it is already in the collection. Outside design mode it
		/// always returns true.
		/// </summary>
		private bool CheckForDuplicates(int id)
		{
			if (_ownerTask != null && _ownerTask.Project != null && _ownerTask.Project.View.IsDesignMode)
			{
				foreach (Predecessor p in _ownerTask.Predecessors)
				{
					if (p.PredecessorTaskID == id)
						return false;
				}
			}

			return true;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Compares the stored ID field, not the resolved task, together with the lag and the type.
		/// </summary>
		public override bool Equals(object obj)
		{
			Predecessor p = (Predecessor)obj;
			return _lag == p._lag && _predecessorTaskID == p._predecessorTaskID &&
				_predecessorType == p.PredecessorType;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		#region Internal Methods

		internal string GetToolTip()
		{
			// The names are indexed by the integer value of PredecessorType, so this FS, SS, FF,
			// SF order must match the enum's order. PredecessorTask and OwnerTask are
			// dereferenced, so both must resolve.
			string[] names = new string[] {
				Strings.Task.PredecessorType_FS, Strings.Task.PredecessorType_SS,
				Strings.Task.PredecessorType_FF, Strings.Task.PredecessorType_SF};
			return string.Format(Strings.Task.LinkTooltip, this.PredecessorTask.Name,
				this.OwnerTask.Name, names[(int)this.PredecessorType], this.Lag);
		}
		#endregion

		#region Fields
		private Task _ownerTask;
		private Task _predecessorTask;
		/// <summary>
		/// -1 means that no predecessor task has been set.
		/// </summary>
		private int _predecessorTaskID = -1;
		private PredecessorType _predecessorType;
		private double _lag;
		#endregion
	}

	/// <summary>
	/// Contains a collection of <see cref="Predecessor">Predecessor</see> objects.
	/// </summary>
	[ListBindable(false)]
	public class PredecessorCollection : Collection<Predecessor>
	{
		#region Ctors

		internal PredecessorCollection(Task task)
		{
			_ownerTask = task;
		}

		#endregion

		#region Serialization

		internal void Save(XmlWriter writer, string elementName)
		{
			// An empty collection writes no element at all.
			if (this.Count > 0)
			{
				writer.WriteStartElement(elementName);
				foreach (Predecessor pred in Items)
				{
					pred.Save(writer, "predecessor");
				}
				writer.WriteEndElement();
			}
		}

		internal bool Load(XmlNode node)
		{
			List<Predecessor> preds = new List<Predecessor>();
			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.NodeType == XmlNodeType.Element && n.Name == "predecessor")
				{
					Predecessor pred = new Predecessor();
					pred.Load(n);
					preds.Add(pred);
				}
			}
			// Only the count and the membership are compared, with Contains using
			// Predecessor.Equals. Loading the same three links in another order leaves the
			// collection and its order unchanged and returns false.
			bool isChanged = this.Count != preds.Count;
			if (!isChanged)
			{
				foreach (Predecessor pred in this)
				{
					if (!preds.Contains(pred))
					{
						isChanged = true;
						break;
					}
				}
			}
			if (isChanged)
			{
				// When the loaded set differs, the contents are replaced through Clear and Add, so
				// the owners are reset and change notices are raised.
				this.Clear();
				foreach (Predecessor pred in preds)
				{
					this.Add(pred);
				}
			}
			return isChanged;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Returns <see cref="Predecessor">Predecessor</see> by its value of PredecessorTaskID property.
		/// </summary>
		public Predecessor Search(int predecessorTaskID)
		{
			IList<Predecessor> list = this.Items;
			for (int i = 0; i < list.Count; ++i)
				if (list[i].PredecessorTaskID == predecessorTaskID)
					return list[i];
			return null;
		}

		/// <summary>
		/// Returns an index of <see cref="Predecessor">Predecessor</see> containing a given PredecessorTaskID value.
		/// </summary>
		public int IndexOf(int predecessorTaskID)
		{
			IList<Predecessor> list = this.Items;
			for (int i = 0; i < list.Count; ++i)
				if (list[i].PredecessorTaskID == predecessorTaskID)
					return i;
			return -1;
		}
		#endregion

		#region Protected Methods

		protected override void InsertItem(int index, Predecessor newItem)
		{
			// The owner is assigned before the link is stored, so its owner is set as soon as it
			// is in the collection.
			newItem.SetOwnerTask(_ownerTask);
			base.InsertItem(index, newItem);
			RaiseChanged();
		}

		protected override void SetItem(int index, Predecessor newItem)
		{
			Predecessor pred = Items[index];
			// Replacing a link with the same instance does nothing. Otherwise the new link takes
			// the owner and the old one is released.
			if (pred != newItem)
			{
				newItem.SetOwnerTask(_ownerTask);
				base.SetItem(index, newItem);
				pred.SetOwnerTask(null);
				RaiseChanged();
			}
		}

		protected override void RemoveItem(int index)
		{
			Predecessor pred = Items[index];
			base.RemoveItem(index);
			pred.SetOwnerTask(null);
			RaiseChanged();
		}

		protected override void ClearItems()
		{
			// The links are copied first so their owners can be cleared after the base collection
			// has been emptied.
			Predecessor[] preds = (Predecessor[])Array.CreateInstance(typeof(Predecessor), Count);
			Items.CopyTo(preds, 0);
			base.ClearItems();
			for (int i = 0; i < preds.Length; ++i)
				preds[i].SetOwnerTask(null);
			RaiseChanged();
		}
		#endregion

		#region Internal Methods

		internal void RaiseChanged()
		{
			// _ownerTask is dereferenced without a check, so the collection needs the task it was
			// created with.
			_ownerTask.RaisePropertyChanged("Predecessors");
		}

		#endregion

		#region Fields

		private Task _ownerTask;
		#endregion
	}
}
