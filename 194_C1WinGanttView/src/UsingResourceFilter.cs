using System.Xml;
using System.ComponentModel;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Displays only the tasks that the specified resource is assigned to. 
	/// </summary>
	[TypeConverter(typeof(UsingResourceFilterConverter))]
	public class UsingResourceFilter : BaseTaskFilter
	{
		private RenvaLin _ganttView;

		private Resource _resource;

		/// <summary>
		/// -1 means no resource was chosen.
		/// </summary>
		private int _resourceID = -1;

		private UsingResourceFilterEditor _editor;

		/// <summary>
		/// Gets or Sets the specified resource.
		/// </summary>
		public Resource Resource
		{
			get
			{
				// The resource is looked up by ID in the view's resources and cached once found.
				// With no match it stays null, and the lookup runs again on each read.
				if (_resource == null && _resourceID != -1)
					foreach (Resource item in _ganttView.Resources)
						if (_resourceID == item.ID)
						{
							_resource = item;
							break;
						}
				return _resource;
			}
			set
			{
				if (_resource != value)
				{
					_resource = value;
					// Keeps the ID in step with the object, since only the ID is saved.
					if (_resource != null)
						_resourceID = _resource.ID;
					else
						_resourceID = -1;
				}
			}
		}

		internal override string NodeName
		{
			get
			{
				return "usingResource";
			}
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate] 
		internal RenvaLin View
		{
			get
			{
				return _ganttView;
			}
		}

		#region ** constructor

		internal UsingResourceFilter(RenvaLin ganttView)
		{
			_ganttView = ganttView;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UsingResourceFilter"/> class 
		/// with the specified resource identifier value.
		/// </summary>
		/// <param name="ganttView"></param>
		/// <param name="resourceID"></param>
		public UsingResourceFilter(RenvaLin ganttView, int resourceID)
			: this(ganttView)
		{
			_resourceID = resourceID;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UsingResourceFilter"/> class 
		/// with the specified resource.
		/// </summary>
		/// <param name="ganttView"></param>
		/// <param name="resource"></param>
		public UsingResourceFilter(RenvaLin ganttView, Resource resource)
			: this(ganttView)
		{
			Resource = resource;
		}
		#endregion

		/// <summary>
		/// Create a clone of UsingResourceFilter object.
		/// </summary>
		/// <returns>Clone version of UsingResourceFilter object.</returns>
		public override object Clone()
		{
			// The clone shares the view and the Resource object, and keeps the same ID.
			return new UsingResourceFilter(_ganttView)
			{
				ID = ID,
				_resource = _resource,
				_resourceID = _resourceID
			};
		}

		/// <summary>
		/// Applies filter on specified task.
		/// </summary>
		/// <param name="task">The task which is applied filter on.</param>
		/// <returns>True if task's resource is equal to specified resource, otherwise False.</returns>
		public override bool ApplyFilter(BaseTask task)
		{
			// With no resource, only tasks with no assignments match, and only when no resource ID
			// was given. An ID with no matching resource matches nothing.
			if (Resource == null)
				return task.ResourceRefs.Count == 0 && _resourceID == -1;
			else
			{
				int resourceID = Resource.ID;
				foreach (ResourceRef resourceRef in task.ResourceRefs)
				{
					// References without a resolved Resource are skipped.
					if (resourceRef.Resource != null && resourceRef.Resource.ID == resourceID)
						return true;
				}
			}
			return false;
		}

		internal override ITaskFilterEditor GetEditor()
		{
			if (_editor == null)
				_editor = new UsingResourceFilterEditor();
			return _editor;
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlUtil.Write(writer, "resourceID", _resourceID, -1);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			// Only the ID is restored. The Resource object is looked up from it the next time
			// Resource is read.
			int resourceID = XmlUtil.Read(node, "resourceID", -1);
			_resourceID = resourceID;
		}
	}
}
