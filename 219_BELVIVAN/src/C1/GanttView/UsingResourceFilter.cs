/*
 * Keeps tasks assigned to one resource, which the filter knows by ID and resolves on demand from
 * the view's task resources. The ID is what gets saved. The Resource object is only a cache,
 * filled by the getter or set directly. With no resource chosen, the filter matches tasks that
 * have no resource assignments at all.
 */
using System.ComponentModel;
using System.Xml;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    [TypeConverter(typeof(UsingResourceFilterConverter))]
    public class UsingResourceFilter : BaseTaskFilter
    {
        /// <summary>
        /// Needed to look up the resource by ID, so every constructor takes the view.
        /// </summary>
        RenvaLin _ganttView;

        /// <summary>
        /// -1 means no resource chosen.
        /// </summary>
        int _resourceID = -1;
        Resource _resource;
        UsingResourceFilterEditor _editor;

        public Resource Resource
        {
            get
            {
                // Looks up the ID in the view's resources on first read. When nothing matches, the
                // cache stays null and the search repeats on the next read.
                if (_resource == null && _resourceID != -1)
                {
                    foreach (Resource resource in _ganttView.TaskResources)
                    {
                        if (_resourceID == resource.ID)
                        {
                            _resource = resource;
                            break;
                        }
                    }
                }

                return _resource;
            }
            // Setting null clears the ID too, so the filter no longer names a resource.
            set
            {
                // Assigning the same object again does nothing. A different object also replaces
                // the stored ID.
                if (_resource != value)
                {
                    _resource = value;
                    if (_resource != null)
                    {
                        _resourceID = _resource.ID;
                    }
                    else
                    {
                        _resourceID = -1;
                    }
                }
            }
        }

        internal override string NodeName
        {
            get { return "usingResource"; }
        }

        internal RenvaLin View
        {
            get { return this._ganttView; }
        }
        
        internal UsingResourceFilter(RenvaLin ganttView)
        {
            this._ganttView = ganttView;
        }

        public UsingResourceFilter(RenvaLin ganttView, int resourceID)
            : this(ganttView)
        {
            // Only the ID is stored here; the getter finds the Resource object later.
            this._resourceID = resourceID;
        }

        /// <summary>
        /// The ID is copied from the resource through the property, so saving writes the
        /// resource's ID.
        /// </summary>
        public UsingResourceFilter(RenvaLin ganttView, Resource resource)
            : this(ganttView)
        {
            this.Resource = resource;
        }

        public override object Clone()
        {
            // Both the ID and any resolved Resource are copied, so the clone refers to the same
            // Resource object.
            return new UsingResourceFilter(this._ganttView)
            {
                ID = this.ID,
                _resourceID = this._resourceID,
                _resource = this._resource
            };
        }

        public override bool ApplyFilter(BaseTask task)
        {
            // With no resolved resource, a task matches only when it has no assignments and no ID
            // was set. An ID that matches no resource makes every task fail. Example: with ID -1,
            // an unassigned task gives true. With ID 7 and no resource 7 in the view, every task
            // gives false.
            if (this.Resource == null)
            {
                return task.ResourceRefs.Count == 0 && _resourceID == -1;
            }
            int resourceID = this.Resource.ID;
            foreach (ResourceRef resourceRef in task.ResourceRefs)
            {
                // Assignments are compared by resource ID, and assignments without a resource
                // object are skipped.
                if (resourceRef.Resource != null && resourceRef.Resource.ID == resourceID)
                {
                    return true;
                }
            }
            return false;
        }

        internal override ITaskFilterEditor GetEditor()
        {
            if (_editor == null)
            {
                _editor = new UsingResourceFilterEditor();
            }

            return _editor;
        }

        #region serialization

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            XmlUtil.Write(writer, "resourceID", _resourceID, -1);
        }

        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            // Only the ID is restored; the getter resolves the Resource object on first use.
            int resourceID = XmlUtil.Read(node, "resourceID", -1);
            _resourceID = resourceID;
        }

        #endregion
    }
}
