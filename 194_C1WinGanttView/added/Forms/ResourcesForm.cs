// The resources dialog of the Gantt view (no part holds it): a grid of the project's resources
// (name, type, cost, unit of measure) where rows are added and removed; OK replaces the project's
// resources through a command (undoable). A removed resource is taken off the tasks that use it.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    internal class ResourcesForm : GanttDialogBase
    {
        private readonly DataGridView grid = new DataGridView();
        private readonly List<Resource> _originals = new List<Resource>();

        public ResourcesForm()
            : base(520, 320)
        {
            Text = "Resources";
            grid.SetBounds(12, 12, 496, 260);
            grid.AllowUserToAddRows = true;
            grid.AllowUserToDeleteRows = true;
            grid.Columns.Add("name", "Name");
            DataGridViewComboBoxColumn type = new DataGridViewComboBoxColumn();
            type.Name = "type";
            type.HeaderText = "Type";
            type.ValueType = typeof(ResourceType);
            foreach (ResourceType rt in Enum.GetValues(typeof(ResourceType)))
                type.Items.Add(rt);
            grid.Columns.Add(type);
            grid.Columns.Add("cost", "Cost");
            grid.Columns["cost"].ValueType = typeof(decimal);
            grid.Columns.Add("unit", "Unit of measure");
            grid.Columns[0].Width = 180;
            Controls.Add(grid);
        }

        public void AssignView(RenvaLin view)
        {
            AttachView(view);
            foreach (Resource resource in view.Resources)
            {
                _originals.Add(resource);
                int row = grid.Rows.Add(resource.Name, resource.ResourceType, resource.Cost, resource.UnitOfMeasure);
                grid.Rows[row].Tag = resource;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || DialogResult != DialogResult.OK)
                return;
            grid.EndEdit();
            ResourcesState prev = new ResourcesState(_view);
            ResourcesState next = new ResourcesState(_view.Project);
            List<Resource> kept = new List<Resource>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string name = Convert.ToString(row.Cells[0].Value);
                if (string.IsNullOrEmpty(name))
                    continue;
                Resource resource = row.Tag as Resource ?? new Resource();
                resource.Name = name;
                if (row.Cells[1].Value is ResourceType)
                    resource.ResourceType = (ResourceType)row.Cells[1].Value;
                if (row.Cells[2].Value != null)
                    resource.Cost = Convert.ToDecimal(row.Cells[2].Value);
                resource.UnitOfMeasure = Convert.ToString(row.Cells[3].Value);
                next.Resources.Add(resource);
                kept.Add(resource);
            }
            // The tasks' references to a removed resource go with it (and come back on undo).
            foreach (Task task in _view.Tasks)
            {
                foreach (ResourceRef rr in task.ResourceRefs)
                {
                    if (rr.Resource != null && !kept.Contains(rr.Resource))
                    {
                        next.Relations.Add(new TaskResourceRelation(task, rr, false));
                        prev.Relations.Add(new TaskResourceRelation(task, rr, true));
                    }
                }
            }
            new ChangeResourcesCommand(_view, prev, next).Execute();
        }
    }
}
