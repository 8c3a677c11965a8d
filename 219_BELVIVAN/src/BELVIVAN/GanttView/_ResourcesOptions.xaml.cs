/*
 * Lets the user review resources and drop task assignments in a dialog, then writes the result
 * back to the Gantt view. The control's constructor creates a ResourcesDialogViewModel, which
 * wraps every resource of view.TaskList.Resources in a local ResourceItem collection, and
 * unchecking an assignment removes it only from that local copy. Applying replaces the view's
 * resource list and each resource's assignments with the local state, in collection order, and
 * then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.Input;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Interaction logic for ResourcesOptions.xaml
    /// </summary>
    public partial class ResourcesOptions : UserControl, IThemeDialogContent
    {
        private ResourcesOptions() {
            InitializeComponent();
        }

        /// <summary>
        /// The view model is the DataContext, so the XAML bindings read and write its local
        /// collection rather than the view's own resource list.
        /// </summary>
        internal ResourcesOptions(RenvaLin ganttView) : this() {
            DataContext = new ResourcesDialogViewModel(ganttView);
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme) {
            // A null theme is ignored; a non-null one is merged into Root so the dialog's controls
            // pick up its resources.
            if (theme != null) {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }

    internal class ResourcesDialogViewModel : GanttViewDialogViewModel
    {

		#region Private Fields
        // Resource
        private ObservableCollection<ResourceItem> resourceCollection;
        #endregion
		
		#region Public Properties
        public ObservableCollection<ResourceItem> ResourceCollection
        {
            get => resourceCollection;
            set {
                // Change notification is raised only when a different collection instance is
                // assigned.
                if (resourceCollection != value) {
                    resourceCollection = value;
                    RaisePropertyChanged("ResourceCollection");
                }
            }
        }
        #endregion

		#region Ctor
        public ResourcesDialogViewModel(RenvaLin ganttView) : base(ganttView) 
        {
            // used by ResourceOptions
            InitResourcesData();
        }
        #endregion
        
		#region Initialization

        private void InitResourcesData() {
            ResourceCollection = new ObservableCollection<ResourceItem>();

            // Add all resources
            foreach (Resource tr in view.TaskList.Resources)
            {
                // Each resource is wrapped together with the view's Text, and the wrapper's
                // TaskAssignments is the list the dialog edits.
                ResourceItem ri = new ResourceItem(tr, view.Text);

                foreach (TaskAssignment ta in ri.TaskAssignments)
                {
                    // The command looks up ri by its current index each time it runs, then removes
                    // the one assignment whose Unit and Task equal this ta's; Single throws if no
                    // entry or more than one entry matches.
                    ta.UncheckCommand = new GanttViewCommand(() => {
                        // populate main collection
                        ResourceCollection[ResourceCollection.IndexOf(ri)].TaskAssignments.Remove(
                        ResourceCollection[ResourceCollection.IndexOf(ri)].TaskAssignments.Where(ts => ts.Unit == ta.Unit && ts.Task == ta.Task).Single());

                        // fire property changed for Overallocated/Used
                        ResourceCollection[ResourceCollection.IndexOf(ri)].TaskAssignments_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, ta));
                    });
                }

                ResourceCollection.Add(ri);
            }
        }
        #endregion
		
		#region Execute
        /// <summary>
        /// Transite re-ordered resources from local temp collection to the main TaskList.Resources.
        /// Once apply, the resource data.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            // Transit to main collection the ordered resources
            view.TaskList.Resources.Clear();
            // Resources are rebuilt first so the view's list follows the dialog's order, e.g. a
            // local collection holding B then A leaves Resources as B, A.
            for (int i = 0; i < ResourceCollection.Count; i++)
            {
                view.TaskList.Resources.Add(ResourceCollection[i].Resource);
            }

            // Transit to main collection the ordered task assignments
            for (int i = 0; i < ResourceCollection.Count; i++)
            {
                var resource = ResourceCollection[i];

                // Each resource's assignments are cleared and recreated from the edited list, so
                // assignments removed in the dialog are gone and the rest keep their Task, Unit,
                // Start and Finish.
                resource.Resource.Assignments.Clear();
                for (int j = 0; j < resource.TaskAssignments.Count; j++)
                {
                    var taskAssign = resource.TaskAssignments[j];
                    resource.Resource.Assignments.Add(new TaskAssignment(-1, taskAssign.Task, resource.Resource, taskAssign.Unit, taskAssign.Start, taskAssign.Finish));
                }
            }
            // Closing happens only after both copy passes have finished.
            CloseCommand.Execute(dialog);
        }
        #endregion
    }
}
