/*
 * Gathers a view's task resources into a new ResourceCollection built for the view's project,
 * alongside a list of task-to-resource relations. The view constructor fills only the resources.
 * Relations starts empty and is filled or replaced by callers. TaskResourceRelation pairs a task
 * with a resource reference and an Exist flag.
 */
using System.Collections.Generic;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class ResourcesState
    {
        private ResourceCollection _resources;
        public ResourceCollection Resources
        {
            get { return _resources; }
            set { _resources = value; }
        }

        private List<TaskResourceRelation> _relations;
        public List<TaskResourceRelation> Relations
        {
            get { return _relations; }
            set { _relations = value; }
        }

        public ResourcesState(Project prj)
        {
            _resources = new ResourceCollection(prj);
            // Relations starts as an empty list, so callers can add to it straight away unless the
            // setter has replaced it.
            _relations = new List<TaskResourceRelation>();
        }

        public ResourcesState(RenvaLin view) :
            this(view.Project)
        {
            // The resources are added one by one in view.TaskResources order.
            foreach (Resource r in view.TaskResources)
            {
                _resources.Add(r);
            }
        }
    }

    internal class TaskResourceRelation
    {
        private Task _task;
        public Task Task
        {
            get { return _task; }
            set { _task = value; }
        }

        private ResourceRef _resRef;
        public ResourceRef ResRef
        {
            get { return _resRef; }
            set { _resRef = value; }
        }

        private bool _exist;
        public bool Exist
        {
            get { return _exist; }
            set { _exist = value; }
        }

        /// <summary>
        /// All three values are kept as passed, and nothing here sets Exist from the task or the
        /// reference.
        /// </summary>
        public TaskResourceRelation(Task task, ResourceRef resRef, bool exist)
        {
            _task = task;
            _resRef = resRef;
            _exist = exist;
        }
    }
}
