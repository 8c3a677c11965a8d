using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using C1.Schedule;
using System.Xml;
using System.Text;
using System.ComponentModel;
using C1.Schedule.Localization;
using BELVIVAN.GanttView;
using BELVIVAN.Localization;

namespace C1.GanttView
{
	/// <summary>
	/// <para>Collection of mappings used to bind task properties to data source fields.</para>
	/// </summary>
	[ToolboxItem(false)]
	public class TasksMappingCollection : MappingCollectionBase<Task>
    {
		/// <summary>
		/// Maps each mapping to its display caption; insertion order follows the constructor, which
		/// also fixes the order callers enumerate.
		/// </summary>
		private Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TasksMappingCollection()
		{
			_caps.Add(IdMapping, C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "IdMapping", "I&d mapping: *"));
			_caps.Add(IndexMapping, C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "IndexMapping", "Inde&x mapping: *"));
			// Each line both creates the mapping, storing it in its property, and registers its
			// caption, so a new mapping needs both parts here.
			_caps.Add(Initialized = Add(typeof(Task), "Initialized", true, false), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Initialized", "Initialized"));
			// TaskID is declared as int with default -1, which the read side casts directly to
			// int.
			_caps.Add(TaskID = Add(typeof(Task), typeof(int), "TaskID", false, -1), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "TaskID", "TaskID"));
			_caps.Add(NextID = Add(typeof(Task), "NextID", false, -1), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "NextID", "NextID"));
			_caps.Add(OutlineParentID = Add(typeof(Task), "OutlineParentID", false, -1), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "OutlineParentID", "OutlineParentID"));
			_caps.Add(Summary = Add(typeof(Task), "Summary", true, false), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Summary", "Summary"));
			_caps.Add(Name = Add(typeof(Task), "Name", false, ""), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Name", "Name"));
			_caps.Add(Start = Add(typeof(Task), "Start", false, null), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Start", "Start"));
			_caps.Add(Finish = Add(typeof(Task), "Finish", false, null), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Finish", "Finish"));
			// NaN defaults for Duration and PercentComplete are what ReadObject checks to detect
			// an absent value.
			_caps.Add(Duration = Add(typeof(Task), "Duration", false, double.NaN), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Duration", "Duration"));
			_caps.Add(Mode = Add(typeof(Task), "Mode", false, -1), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Mode", "Mode"));
			_caps.Add(CalendarID = Add(typeof(Task), "CalendarID", false, -1), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "CalendarID", "CalendarID"));
			_caps.Add(DurationUnits = Add(typeof(Task), "DurationUnits", false, -1), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "DurationUnits", "DurationUnits"));
			_caps.Add(PercentComplete = Add(typeof(Task), "PercentComplete", false, double.NaN), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "PercentComplete", "PercentComplete"));
			_caps.Add(Deadline = Add(typeof(Task), "Deadline", false, null), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Deadline", "Deadline"));
			_caps.Add(ConstraintType = Add(typeof(Task), "ConstraintType", false, -1), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "ConstraintType", "ConstraintType"));
			_caps.Add(ConstraintDate = Add(typeof(Task), "ConstraintDate", false, null), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "ConstraintDate", "ConstraintDate"));
			_caps.Add(HideBar = Add(typeof(Task), "HideBar", false, false), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "HideBar", "HideBar"));
			_caps.Add(Predecessors = Add(typeof(Task), typeof(string), "Predecessors", false, ""), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Predecessors", "Predecessors"));
			_caps.Add(Resources = Add(typeof(Task), typeof(string), "Resources", false, ""), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Resources", "Resources"));
			_caps.Add(CustomFields = Add(typeof(Task), typeof(string), "CustomFields", false, ""), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "CustomFields", "CustomFields"));
			_caps.Add(Parts = Add(typeof(Task), typeof(string), "Parts", false, ""), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Parts", "&Parts: *"));
			_caps.Add(Notes = Add(typeof(Task), typeof(string), "Notes", false, ""), C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Notes", "Notes"));
		}

		/// <summary>
		/// Allows the Initialized property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Initialized", "Allows the Initialized property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Initialized { get; internal set; }

		/// <summary>
		/// Allows the Name property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Name", "Allows the Name property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Name { get; internal set; }

		/// <summary>
		/// Allows the Finish property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Finish", "Allows the Finish property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Finish { get; internal set; }

		/// <summary>
		/// Allows the Start property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Start", "Allows the Start property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Start { get; internal set; }

		/// <summary>
		/// Allows the Duration property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Duration", "Allows the Duration property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Duration { get; internal set; }

		/// <summary>
		/// Allows the Summary property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Summary", "Allows the Summary property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Summary { get; internal set; }

		/// <summary>
		/// Allows the ID property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.TaskID", "Allows the ID property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo TaskID { get; internal set; }

		/// <summary>
		/// Allows the NextID property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.NextID", "Allows the NextID property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo NextID { get; internal set; }

		/// <summary>
		/// Allows the OutlineParentID property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.OutlineParentID", "Allows the OutlineParentID property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo OutlineParentID { get; internal set; }

		/// <summary>
		/// Allows the Mode property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Mode", "Allows the Mode property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Mode { get; internal set; }

		/// <summary>
		/// Allows the CalendarID property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.CalendarID", "Allows the CalendarID property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo CalendarID { get; internal set; }

		/// <summary>
		/// Allows the DurationUnits property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.DurationUnits", "Allows the DurationUnits property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo DurationUnits { get; internal set; }

		/// <summary>
		/// Allows the PercentComplete property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.PercentComplete", "Allows the PercentComplete property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo PercentComplete { get; internal set; }

		/// <summary>
		/// Allows the Deadline property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Deadline", "Allows the Deadline property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Deadline { get; internal set; }

		/// <summary>
		/// Allows the ConstraintType property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ConstraintType", "Allows the ConstraintType property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo ConstraintType { get; internal set; }

		/// <summary>
		/// Allows the ConstraintDate property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ConstraintDate", "Allows the ConstraintDate property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo ConstraintDate { get; internal set; }

		/// <summary>
		/// Allows the HideBar property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.HideBar", "Allows the HideBar property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo HideBar { get; internal set; }

		/// <summary>
		/// Allows the Predecessors property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Predecessors", "Allows the Predecessors property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Predecessors { get; internal set; }

		/// <summary>
		/// Allows the Resources property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Resources", "Allows the Resources property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Resources { get; internal set; }

		/// <summary>
		/// Allows the CustomFields property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.CustomFields", "Allows the CustomFields property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo CustomFields { get; internal set; }

		/// <summary>
		/// Allows the Notes property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.Notes", "Allows the Notes property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Notes { get; internal set; }

		/// <summary>
		/// Allows the Parts property of the data object to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]

		[C1Description("Mapping.Parts", "Allows the Parts property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Parts { get; internal set; }

		/// <summary>
		/// Exposed through IMappingCollection so the storage can present the captions.
		/// </summary>
		internal Dictionary<MappingInfo, string> Captions
		{
			get { return _caps; }
		}
		
		/// <summary>
		/// Reads the item object properties from the bound data object.
		/// </summary>
		/// <param name="task">The data object.</param>
		/// <param name="boundObject">The bound object to read the data from.</param>
		/// <param name="raiseChanged">Value indicating whether the ItemChanged event should be raised.</param>
		/// <returns>True if the item was changed, false otherwise.</returns>
		protected override bool ReadObject(Task task, object boundObject, bool raiseChanged)
		{
			bool changed = false;

			var project = task.Project;
			if (TaskID.IsMapped)
			{
				int id = (int)TaskID.GetPropertyValue(boundObject);
				if (id != 0)
				{
					// The assignment runs inside the comparison, so the task is always updated
					// while the old ID is compared with the new one; a zero ID from the row leaves
					// the current ID in place.
					changed = (task.ID != (task.ID = id)) || changed;
				}
			}
			
			if (NextID.IsMapped)
			{
				// Zero is treated as "no value" here, so a row without a NextID never resets the
				// task's counter.
				int nextId = (int)NextID.GetPropertyValue(boundObject);
				if (nextId != 0)
				{
					changed = (task.NextID != (task.NextID = nextId)) || changed;
				}
			}

			// Initialized is read without an IsMapped check, so its mapping must resolve a bool
			// for every row.
			changed = (task.Initialized != (task.Initialized = (bool)Initialized.GetPropertyValue(boundObject))) || changed;

			// An uninitialized task keeps only its ID, NextID and Initialized flag; every other
			// mapped field is skipped, and the base call still receives the change flag gathered
			// so far.
			if (!task.Initialized)
				return base.ReadObject(task, boundObject, raiseChanged, changed);

			if (Name.IsMapped)
			{
				string name = Name.GetPropertyValue(boundObject) as string;
				changed = task.SetName(name) || changed;
			}

			if (OutlineParentID.IsMapped)
			{
				int outlineID = (int)OutlineParentID.GetPropertyValue(boundObject);
				// Only positive parent IDs are applied; zero or a negative value leaves the task's
				// current outline parent as it is.
				if (outlineID > 0)
				{
					changed = task.SetOutlineParentID(outlineID) || changed;
				}
			}

			if (Mode.IsMapped)
			{
				changed = (task.Mode != (task.Mode = (TaskMode)Mode.GetPropertyValue(boundObject))) || changed;
			}

			if (CalendarID.IsMapped)
			{
				changed = (task.CalendarID != (task.CalendarID = (int)CalendarID.GetPropertyValue(boundObject))) || changed;
			}

			if (Summary.IsMapped)
			{
				changed = (task.Summary != (task.Summary = (bool)Summary.GetPropertyValue(boundObject))) || changed;
			}

			if (Start.IsMapped)
			{
				DateTime? value = (DateTime?)Start.GetPropertyValue(boundObject);
				if (value != null)
				{
					var oldValue = task.Start;
					// A null Start in the row never clears the task's Start; only a non-null value
					// is compared and assigned, and any differing value marks the task changed.
					changed = (oldValue == null && value != null || oldValue != null && (value == null || oldValue.Value != value.Value)) || changed;
					task.Start = value;
				}
			}

			if (Finish.IsMapped)
			{
				DateTime? value = (DateTime?)Finish.GetPropertyValue(boundObject);
				if (value != null)
				{
					var oldValue = task.Finish;
					changed = (oldValue == null && value != null || oldValue != null && (value == null || oldValue.Value != value.Value)) || changed;
					task.Finish = value;
				}
			}

			if (DurationUnits.IsMapped)
			{
				// DurationUnits is applied before Duration so the duration value is assigned under
				// the units read from the same row.
				changed = (task.DurationUnits != (task.DurationUnits = (DurationUnits)DurationUnits.GetPropertyValue(boundObject))) || changed;
			}

			if (Duration.IsMapped)
			{
				double value = (double)Duration.GetPropertyValue(boundObject);
				// NaN is the unmapped default for Duration, so a NaN value leaves the task's
				// duration untouched rather than overwriting it.
				if (!double.NaN.Equals(value))
				{
					double oldValue = task.Duration;
					// The old value is captured before assignment so the comparison sees what the
					// task held, e.g. 3 days replaced by 5 reports a change while 5 replaced by 5
					// does not.
					changed = oldValue != (task.Duration = value) || changed;
				}
			}

			if (PercentComplete.IsMapped)
			{
				double value = (double)PercentComplete.GetPropertyValue(boundObject);
				if (!double.NaN.Equals(value))
				{
					double oldValue = task.PercentComplete;
					changed = oldValue != (task.PercentComplete = value) || changed;
				}
			}

			if (Deadline.IsMapped)
			{
				// Unlike Start, Finish and ConstraintDate, a null Deadline is applied, so an empty
				// field in the row clears the task's deadline and counts as a change when one was
				// set.
				DateTime? value = (DateTime?)Deadline.GetPropertyValue(boundObject);

				var oldValue = task.Deadline;
				changed = (oldValue == null && value != null || oldValue != null && (value == null || oldValue.Value != value.Value)) || changed;
				task.Deadline = value;
			}

			if (ConstraintType.IsMapped)
			{
				int constraintType = (int)ConstraintType.GetPropertyValue(boundObject);
				// Minus one is the mapping default and also what WriteObject stores when the
				// constraint type is not serialized, so it round-trips as "leave unchanged".
				if (constraintType != -1)
				{
					var value = task.ConstraintType;
					changed = (value != (task.ConstraintType = (ConstraintType)constraintType)) || changed;
				}
			}

			if (ConstraintDate.IsMapped)
			{
				DateTime? value = (DateTime?)ConstraintDate.GetPropertyValue(boundObject);
				if (value != null)
				{
					var oldValue = task.ConstraintDate;
					changed = (oldValue == null && value != null || oldValue != null && (value == null || oldValue.Value != value.Value)) || changed;
					task.ConstraintDate = value;
				}
			}

			if (HideBar.IsMapped)
			{
				var value = (bool)HideBar.GetPropertyValue(boundObject);
				changed = (task.HideBar != (task.HideBar = value)) || changed;
			}

			if (Predecessors.IsMapped)
			{
				string xml = Predecessors.GetPropertyValue(boundObject) as string;
				// An empty or null string skips loading, so existing predecessor links stay in
				// place; malformed XML throws from LoadXml and stops the read.
				if (!string.IsNullOrEmpty(xml))
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(xml);
					changed = task.Predecessors.Load(doc.DocumentElement) || changed;
				}
			}

			if (Resources.IsMapped)
			{
				string xml = Resources.GetPropertyValue(boundObject) as string;
				// Same rule as predecessors: empty text keeps the current resource references, and
				// the collection's Load reports whether anything differed.
				if (!string.IsNullOrEmpty(xml))
				{
					{
						XmlDocument doc = new XmlDocument();
						doc.LoadXml(xml);
						changed = task.ResourceRefs.Load(doc.DocumentElement) || changed;
					}
				}
			}

			if (CustomFields.IsMapped)
			{
				string xml = CustomFields.GetPropertyValue(boundObject) as string;
				// Empty text keeps the current custom fields untouched.
				if (!string.IsNullOrEmpty(xml))
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(xml);
					changed = task.LoadCustomFields(doc) || changed;
				}
			}

			if (Parts.IsMapped)
			{
				string xml = (string)Parts.GetPropertyValue(boundObject);
				// This is a direct cast, so a non-string value in the mapped field throws instead
				// of being treated as empty.
				if (!string.IsNullOrEmpty(xml))
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(xml);
					changed = task.LoadParts(doc) || changed;
				}
			}

			if (Notes.IsMapped)
			{
				// A null value is assigned as is, so an empty Notes field clears the task's notes.
				var value = (string)Notes.GetPropertyValue(boundObject);
				var oldvalue = task.Notes;
				changed = (oldvalue != (task.Notes = value)) || changed;
			}
			// The accumulated flag is handed to the base class, which decides whether to raise the
			// change notification according to raiseChanged.
			return base.ReadObject(task, boundObject, raiseChanged, changed);
		}

		/// <summary>
		/// Writes the item object properties to the bound data object.
		/// </summary>
		/// <param name="task">The data object.</param>
		/// <param name="boundObject">The bound object to write the data to.</param>
		protected override void WriteObject(Task task, object boundObject)
		{
			// ID, NextID and Initialized are written unconditionally, even for an uninitialized
			// task, so the row always carries enough to rebuild it on the next read.
			base.WriteObject(task, boundObject);
			TaskID.SetPropertyValue(boundObject, task.ID);
			NextID.SetPropertyValue(boundObject, task.NextID);
			Initialized.SetPropertyValue(boundObject, task.Initialized);

			// Uninitialized tasks write nothing beyond those three fields; the other columns keep
			// whatever the row already held.
			if (!task.Initialized) return;

			if (Name.IsMapped)
				Name.SetPropertyValue(boundObject, task.Name);

			if (Mode.IsMapped)
				Mode.SetPropertyValue(boundObject, task.Mode);

			if (CalendarID.IsMapped)
				CalendarID.SetPropertyValue(boundObject, task.CalendarID);

			if (Start.IsMapped)
				Start.SetPropertyValue(boundObject, task.ShouldSerializeStart() ? task.Start : null);

			if (Finish.IsMapped)
				Finish.SetPropertyValue(boundObject, task.ShouldSerializeFinish() ? task.Finish : null);

			if (DurationUnits.IsMapped)
				DurationUnits.SetPropertyValue(boundObject, task.DurationUnits);

			if (Duration.IsMapped)
				Duration.SetPropertyValue(boundObject, task.ShouldSerializeDurationForBinding() ? task.Duration : (double?)null);

			if (PercentComplete.IsMapped)
				PercentComplete.SetPropertyValue(boundObject, !task.Summary ? task.PercentComplete : (double?)null);

			if (Deadline.IsMapped)
				Deadline.SetPropertyValue(boundObject, task.Deadline);

			if (ConstraintType.IsMapped)
				ConstraintType.SetPropertyValue(boundObject, task.ShouldSerializeConstraintType() ? (int)task.ConstraintType : -1);

			if (ConstraintDate.IsMapped)
				ConstraintDate.SetPropertyValue(boundObject, task.ShouldSerializeConstraintDate() ? task.ConstraintDate : null);

			if (HideBar.IsMapped)
				HideBar.SetPropertyValue(boundObject, task.HideBar);

			if (OutlineParentID.IsMapped)
				OutlineParentID.SetPropertyValue(boundObject, task.OutlineParentID);

			if (Summary.IsMapped)
				Summary.SetPropertyValue(boundObject, task.Summary);

			if (Predecessors.IsMapped)
			{
				StringBuilder sb = new StringBuilder();
				// The XmlWriter must be disposed before ToString so all buffered output is flushed
				// into the builder.
				using (XmlWriter wr = XmlWriter.Create(sb))
					task.Predecessors.Save(wr, "Predecessors");
				Predecessors.SetPropertyValue(boundObject, sb.ToString());
			}

			if (Resources.IsMapped)
			{
				StringBuilder sb = new StringBuilder();
				using (XmlWriter wr = XmlWriter.Create(sb))
					task.ResourceRefs.Save(wr, "Resources");
				Resources.SetPropertyValue(boundObject, sb.ToString());
			}

			if (CustomFields.IsMapped)
			{
				StringBuilder sb = new StringBuilder();
				using (XmlWriter wr = XmlWriter.Create(sb))
					task.SaveCustomFields(wr);
				CustomFields.SetPropertyValue(boundObject, sb.ToString());
			}

			if (Parts.IsMapped)
			{
				StringBuilder sb = new StringBuilder();
				using (XmlWriter wr = XmlWriter.Create(sb))
					task.SaveParts(wr);
				Parts.SetPropertyValue(boundObject, sb.ToString());
			}

			if (Notes.IsMapped)
				Notes.SetPropertyValue(boundObject, task.Notes);
		}
	}


	/// <summary>
	/// Represents a collection of <see cref="Task"/> in a <see cref="RenvaLin"/> control.
	/// </summary>
	public class TasksStorage : BaseStorage<Task, TasksMappingCollection>, IMappingCollection
	{
		Project _project;

		/// <summary>
		/// Objects is pointed at the project's own task list, so data binding fills the same
		/// collection the control shows.
		/// </summary>
		protected internal TasksStorage(StorageComponent storage, RenvaLin control)
			: base(storage)
		{
			_project = control.Project;
			Objects = _project.Tasks;
		}

		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged(e);
			// The reset is wrapped in BeginUpdate/EndUpdate so the view redraws once after all
			// tasks are rebound rather than for each task.
			_project.View.BeginUpdate();
			_project.Tasks.ResetBindings();
			_project.View.EndUpdate();
		}

		protected override void OnDataMemberChanged(EventArgs e)
		{
			base.OnDataMemberChanged(e);
			// A data member change rebinds the tasks without the update bracket used for a data
			// source change.
			_project.Tasks.ResetBindings();
		}

		Dictionary<MappingInfo, string> IMappingCollection.Captions
		{
			get { return Mappings.Captions; }
		}

		string IMappingCollection.Caption
		{
			// This caption is a fixed string and is not localized like the mapping captions.
			get { return "Task"; }
		}
	}
}
