/*
 * Backs the resources dialog. It edits a working list of resources made with Clone from the view's
 * resources, not the view's own list. Add, remove and move commands change that list and the
 * selection. Each change of selection refreshes the move commands' enabled state and the name,
 * notes and unit-of-measure properties. IDs of removed resources are collected so that, on apply,
 * every task link to them is recorded in both the before and the after state. Apply first checks
 * that every resource has a name, then runs one change command from the view's current state to
 * the edited list and closes the dialog.
 */
using BELVIVAN.Core;
using BELVIVAN.Grid;
using BELVIVAN.Input;
using BELVIVAN.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    class ResourcesDialogViewModel : GanttViewDialogViewModel
    {
        #region Fields
        /// <summary>
        /// Static because the static predicate IsNewResourceNameExisted must read the candidate
        /// name. As a result, the value is shared by every instance of this model.
        /// </summary>
        private static string targetName;
        /// <summary>
        /// IDs of resources removed in this dialog; ExcuteApplyCommand matches them against the
        /// ResourceID of each task link.
        /// </summary>
        private List<int> removeResourceID = new List<int>();
        private C1.GanttView.Resource selectedResource;

        private GanttViewCommand addResource, removeResource, moveUpResource, moveDownResource;

        private C1.GanttView.ResourceCollection resourceItems;
        #endregion // end of ** fields **.

        #region Command
        public GanttViewCommand AddResourceCommand => addResource;

        public GanttViewCommand RemoveResourceCommand => removeResource;

        public GanttViewCommand MoveUpResourceCommand => moveUpResource;

        public GanttViewCommand MoveDownResourceCommand => moveDownResource;
        #endregion // end of ** command **.

        #region Properties
        public List<GanttViewEnumItem> ResourceTypeItemsSource =>
            CreateResourceTypeItems();

        public C1.GanttView.Resource SelectedResource
        {
            get { return selectedResource; }
            set
            {
                if (selectedResource != value)
                {
                    selectedResource = value;
                    UpdateMoveCommands();
                    RaisePropertyChanged("ResourceUnitOfMeasure");
                    RaisePropertyChanged("ResourceNotes");
                    RaisePropertyChanged("SelectedResource");
                    RaisePropertyChanged("ResourceName");                 
                }
            }
        }

        public string ResourceUnitOfMeasure
        {
            get
            {
                // Without a selection the text properties read as empty strings, so bound fields
                // show nothing.
                if (selectedResource == null)
                {
                    return "";
                }
                else
                {
                    return selectedResource.UnitOfMeasure;
                }
            }
            set
            {
                selectedResource.UnitOfMeasure = value;
                RaisePropertyChanged("ResourceUnitOfMeasure");
            }
        }

        public string ResourceNotes
        {
            get
            {
                if (selectedResource == null)
                {
                    return "";
                }
                else
                {
                    return selectedResource.Notes;
                }
            }
            set
            {
                selectedResource.Notes = value;
                RaisePropertyChanged("ResourceNotes");
            }
        }

        public string ResourceName
        {
            get
            {
                if (selectedResource == null)
                {
                    return "";
                }
                else
                {
                    return selectedResource.Name;
                }
            }
            set
            {
                // The resource is removed and reinserted at its old index, so it keeps its place
                // in the list. Reassigning the same reference to SelectedResource then raises
                // nothing, because of the setter's reference check.
                int index = resourceItems.IndexOf(selectedResource);
                selectedResource.Name = value;
                var res = selectedResource;
                resourceItems.Remove(selectedResource);
                resourceItems.Insert(index, res);
                SelectedResource = res;
            }
        }
        public C1.GanttView.ResourceCollection TaskResourceItemsSource
        {
            get { return resourceItems; }
        }
        #endregion // end of ** property **.

        public ResourcesDialogViewModel(RenvaLin ganttView) : base(ganttView)
        {
            // Each view resource is added as its Clone with its ID set explicitly. This keeps the
            // IDs stored in removeResourceID equal to the ResourceID of the view's task links.
            resourceItems = new C1.GanttView.ResourceCollection(view.Project);
            foreach (var item in view.TaskResources)
            {
                C1.GanttView.Resource res = item.Clone() as C1.GanttView.Resource;
                res.ID = item.ID;
                resourceItems.Add(res);
            }

            // The field is set directly, so no change notifications are raised before the view
            // binds; an empty list leaves no selection.
            selectedResource = resourceItems.Count > 0 ? resourceItems[0] : null;

            addResource = new GanttViewCommand(ExcuteAddResourceCommand);

            removeResource = new GanttViewCommand(ExcuteRemoveResouceCommand);

            moveUpResource = new GanttViewCommand(ExcuteMoveUpResourceCommand);

            moveDownResource = new GanttViewCommand(ExcuteMoveDownResourceCommand);

            // Must run after the commands are created, since it sets their CanExecute.
            UpdateMoveCommands();
        }
        private List<GanttViewEnumItem> CreateResourceTypeItems()
        {
            return new List<GanttViewEnumItem>() {
                new GanttViewEnumItem(){Value = ResourceType.Cost, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ResourceType_Cost", "Cost") },
                new GanttViewEnumItem(){Value = ResourceType.Material, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ResourceType_Material", "Material") },
                new GanttViewEnumItem(){Value = ResourceType.Work, Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ResourceType_Work", "Work") }
            };
        }
        private string GenerateNewResouce()
        {
            var itemName = C1Localizer.GetString("BELVIVAN.GanttView", "ResourceDialog", "Text_ResourceDefaultName", "Resource {0}");
            if (resourceItems.Count < 1)
            {
                return string.Format(itemName, 1);
            }
            var index = 1;

            // Counts up from 1 until the formatted name matches no resource; First throws when
            // nothing matches, and that ends the loop. Example: with "Resource 1" and "Resource 3"
            // present, index 1 matches, index 2 does not, so the result is "Resource 2".
            while (true)
            {
                targetName = string.Format(itemName, index);
                try
                {
                    resourceItems.First(IsNewResourceNameExisted);
                    index++;
                }
                catch (Exception)
                {
                    break;
                }
            }
            return targetName;
        }
        static bool IsNewResourceNameExisted(C1.GanttView.Resource resouce)
        {
            return resouce.Name.Equals(targetName);
        }
        private void ExcuteAddResourceCommand()
        {
            var res = new C1.GanttView.Resource();
            res.Name = GenerateNewResouce();
            resourceItems.Add(res);
            SelectedResource = res;
            RaisePropertyChanged("TaskResourceItemsSource");
        }
        private void ExcuteRemoveResouceCommand()
        {
            if (selectedResource == null)
            {
                return;
            }
            // The ID is recorded before removal so that apply can also drop the tasks' links to
            // this resource.
            removeResourceID.Add(selectedResource.ID);
            var index = resourceItems.IndexOf(selectedResource);
            // The selection moves to the previous item, or to the new first item when index 0 was
            // removed. Example with three items: removing index 2 selects index 1, and removing
            // index 0 selects the former index 1, now at 0.
            var newIndex = (index - 1 < 0) ? 0 : index - 1;
            resourceItems.Remove(selectedResource);
            SelectedResource = resourceItems.Count < 1 ? null : resourceItems[newIndex];
            RaisePropertyChanged("TaskResourceItemsSource");
        }
        /// <summary>
        /// Relies on UpdateMoveCommands disabling each move at the matching end of the list, so the
        /// new index stays within the collection.
        /// </summary>
        private void MoveResourceItem(bool up)
        {
            int index = resourceItems.IndexOf(selectedResource);
            var tmp = selectedResource;
            resourceItems.RemoveAt(index);
            index = up ? index - 1 : index + 1;
            resourceItems.Insert(index, tmp);
            SelectedResource = tmp;
            // Needed because SelectedResource was given the same reference, so its setter skipped
            // its own UpdateMoveCommands call.
            UpdateMoveCommands();
            RaisePropertyChanged("TaskResourceItemsSource");
        }
        private void UpdateMoveCommands()
        {
            // Example with three items: index 0 disables only move up, index 2 disables only move
            // down, and index 1 enables both.
            moveUpResource.CanExecute = resourceItems.IndexOf(selectedResource) > 0;
            moveDownResource.CanExecute = resourceItems.IndexOf(selectedResource) < resourceItems.Count - 1;
        }
        private void ExcuteMoveUpResourceCommand()
        {
            MoveResourceItem(true);
        }
        private void ExcuteMoveDownResourceCommand()
        {
            MoveResourceItem(false);
        }
        private bool VerifyResourceItems()
        {
            foreach (var item in resourceItems)
            {
                // Stops at the first resource with an empty name, so each apply attempt shows at
                // most one error box and closes nothing.
                if (item.Name.Length < 1)
                {
                    System.Windows.MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "ResourceDialog", "Error_SpecifyResourceName", "Please specify the Name of the selected resource."),
                        C1Localizer.GetString("Resources", "Title_Resources", "Resources"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            return true;
        }
        internal override void ExcuteApplyCommand(object dialog)
        {
            if (VerifyResourceItems())
            {
                var currentState = new C1.GanttView.ResourcesState(view);
                var nextState = new C1.GanttView.ResourcesState(view.Project);

                // Each link from a task to a removed resource goes into the before state with true
                // and into the after state with false. Links to resources that were kept are not
                // listed.
                foreach (var task in view.Tasks)
                {
                    foreach (var resource in task.ResourceRefs)
                    {
                        if (removeResourceID.Contains(resource.ResourceID))
                        {
                            currentState.Relations.Add(new C1.GanttView.TaskResourceRelation(task, resource, true));
                            nextState.Relations.Add(new C1.GanttView.TaskResourceRelation(task, resource, false));
                        }
                    }
                }
                // The edited working list itself becomes the resource list of the after state.
                nextState.Resources = resourceItems;

                new C1.GanttView.ChangeResourcesCommand(view, currentState, nextState).Execute();
                this.CloseCommand.Execute(dialog);
            }
        }

        internal override bool CanBeClosed(UserControl dialog)
        {
            var point = dialog as ResourcesOptions;
            // Closing is refused while any C1ComboBox drop-down is open. Each request closes only
            // the first open drop-down it finds.
            List<C1ComboBox> comboxCollection = point.GetChildren<C1ComboBox>().Where(comboxBox => comboxBox.IsDropDownOpen == true).ToList<C1ComboBox>();
            foreach (C1ComboBox item in comboxCollection)
            {
                item.IsDropDownOpen = false;
                return false;
            }
            return true;
        }

    }
}
