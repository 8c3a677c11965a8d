/*
 * Records a view's resources together with a list of task-to-resource relations. Each relation
 * pairs a task with a ResourceRef and a flag.
 */
using System.Collections.Generic;

namespace C1.Win.GanttView
{
	internal class ResourcesState
	{
		#region Ctors

		public ResourcesState(Project prj)
		{
			// The new collection is created for the given project, and Relations starts empty;
			// nothing here fills it.
			_resources = new ResourceCollection(prj);
			_relations = new List<TaskResourceRelation>();
		}

		/// <summary>
		/// Adds each of the view's resource objects to a new collection tied to the view's project.
		/// </summary>
		public ResourcesState(RenvaLin view) : this(view.Project)
		{
			foreach (Resource resource in view.Resources)
				_resources.Add(resource);
		}
		#endregion

		#region Properties
		public ResourceCollection Resources
		{
			get { return _resources; }
			set { _resources = value; }
		}

		public List<TaskResourceRelation> Relations
		{
			get { return _relations; }
			set { _relations = value; }
		}
		#endregion

		#region Fields
		private ResourceCollection _resources;
		private List<TaskResourceRelation> _relations;
		#endregion
	}

	/// <summary>
	/// Describes the relation of Task and either Resource or ResourceGroup.
	/// </summary>
	internal class TaskResourceRelation
	{
		/// <summary>
		/// Stores the three values as given, and each can be replaced later through its property.
		/// </summary>
		public TaskResourceRelation(Task task, ResourceRef resRef, bool exist)
		{
			_task = task;
			_resRef = resRef;
			_exist = exist;
		}

		#region Properties

		public Task Task
		{
			get { return _task; }
			set { _task = value; }
		}

		public ResourceRef ResRef
		{
			get { return _resRef; }
			set { _resRef = value; }
		}

		public bool Exist
		{
			get { return _exist; }
			set { _exist = value; }
		}
		#endregion

		#region Fields
		private Task _task;
		private ResourceRef _resRef;
		private bool _exist;
		#endregion
	}
}
