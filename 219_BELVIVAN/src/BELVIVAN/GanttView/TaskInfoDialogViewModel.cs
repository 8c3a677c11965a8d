/*
 * Backs the task information dialog of a Gantt view. It takes a working TaskState copy of the
 * view's selected task and exposes its dates, duration, mode, constraints, calendar, notes,
 * predecessors and resource assignments as bindable properties. Predecessor and resource rows are
 * edited in separate BindingLists and are copied into the state only after VerifyNextState accepts
 * them. Apply runs a ChangeTaskCommand, adjusts the task by its predecessors, and reverses both if
 * the view's after-edit event rejects the edit. The cancel flag that apply leaves behind is read
 * on close, where an Add-mode dialog without a successful apply calls Undo on the view.
 */
using C1.GanttView;
using BELVIVAN;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using BELVIVAN.GanttView;
using BELVIVAN.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Selection indexes use -1 for no selection. The first entry of the task and resource pick
    /// lists is an "(Undefined)" placeholder with ID -1, which verification refuses.
    /// </summary>
    internal class TaskInfoDialogViewModel : GanttViewDialogViewModel
    {
        #region fileds
        /// <summary>
        /// Starts true and becomes false only when apply changes the task and the after-edit event
        /// accepts it. OnClose reads it to decide whether to undo in Add mode.
        /// </summary>
        private bool cancel;
        /// <summary>
        /// Each flag records whether an optional value is in use, starting from whether the state
        /// had that value. VerifyNextState clears unchecked values, because the date getters fill a
        /// null date with today.
        /// </summary>
        private bool startChecked, finishChecked, durationChecked, constraintDateChecked, deadlineChecked;

        private GanttViewCommand barStyle;
        private int tabIndex;
        /// <summary>
        /// The mode the dialog opened in. It picks the first tab shown and enables the undo in
        /// OnClose for Add.
        /// </summary>
        private EditTaskMode editTaskMode;
        #region Tabs: Predecessor
        private int selectedPredecessorIndex;
        private PredecessorItem selectedPredecessor;
        /// <summary>
        /// Choices for a predecessor's task: the placeholder, plus each other named task that is
        /// neither an ancestor nor a descendant of the selected task.
        /// </summary>
        private List<GanttViewEnumItem> currentProjectTasks;
        /// <summary>
        /// Predecessor rows being edited. They are copied into nextState.Predecessors only on a
        /// successful apply.
        /// </summary>
        private BindingList<PredecessorItem> currentProjectPredecessors;
        private GanttViewCommand addPredecessor, removePredecessor;
        #endregion

        #region Tabs: Resources
        private int selectedResourceIndex;
        private C1.GanttView.Resource selectedResource;
        private ResourceRef selectedResourceItem;
        /// <summary>
        /// Resource assignment rows being edited. At the start they are the same ResourceRef
        /// objects as nextState.ResourceRefs, and on apply they replace that list.
        /// </summary>
        private BindingList<ResourceRef> selectedTaskResource;
        /// <summary>
        /// Resources offered for assignment. The placeholder with ID -1 is added first, so index 0
        /// is the placeholder.
        /// </summary>
        private List<C1.GanttView.Resource> currentProjectResource;
        private GanttViewCommand addResource, removeResource;
        #endregion

        /// <summary>
        /// Working copy of the selected task's values. Edits land here and reach the task only
        /// through the ChangeTaskCommand in apply.
        /// </summary>
        private TaskState nextState;
        /// <summary>
        /// Builds a new localized list on each read, as does ConstraintTypeItemsSource.
        /// </summary>
        public List<GanttViewEnumItem> DurationUnitsItemsSource
        {
            get
            {
                return CreateDurationUnitsItems();
            }
        }

        public List<GanttViewEnumItem> ConstraintTypeItemsSource
        {
            get
            {
                return CreateConstraintTypeItems();
            }
        }

        #endregion

        #region ctor
        /// <summary>
        /// All setup happens only when the view has a selected task; otherwise the fields keep
        /// their default values.
        /// </summary>
        private TaskInfoDialogViewModel(RenvaLin ganttView) : base(ganttView)
        {
            if (view.SelectedTask != null)
            {
                // Starting at -1 means that assigning 0 at the end counts as a change, so the
                // setters run and fill the selected row objects.
                selectedResourceIndex = -1;
                selectedPredecessorIndex = -1;
                nextState = view.SelectedTask.CreateTaskState();
                // A missing value leaves its box unchecked. Duration uses NaN rather than null as
                // its missing marker.
                startChecked = nextState.Start != null;
                finishChecked = nextState.Finish != null;
                deadlineChecked = nextState.Deadline != null;
                constraintDateChecked = nextState.ConstraintDate != null;
                durationChecked = !double.IsNaN(nextState.Duration);
                currentProjectTasks = new List<GanttViewEnumItem>()
                {
                    new GanttViewEnumItem()
                    {
                        Name = C1Localizer.GetString("BELVIVAN.GanttView","TaskInfoDialog", "Text_UndefinedName", "(Undefined)"),
                        Value= -1
                    }
                };

                currentProjectResource = new List<C1.GanttView.Resource>();
                currentProjectPredecessors = new BindingList<PredecessorItem>();
                currentProjectResource.Add(new Resource()
                {
                    ID = -1,
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Text_UndefinedName", "(Undefined)")
                });

                selectedTaskResource = new BindingList<ResourceRef>();

                // Gives each copied assignment the same Resource object as the task's assignment
                // at the same index, so both lists must match in order and count. The rows placed
                // in selectedTaskResource are the state's own objects, so edits to amount or
                // resource show in nextState as well.
                for (int i = 0; i < nextState.ResourceRefs.Count; i++)
                {
                    nextState.ResourceRefs[i].Resource = view.SelectedTask.ResourceRefs[i].Resource;
                    selectedTaskResource.Add(nextState.ResourceRefs[i]);
                }

                foreach (C1.GanttView.Resource ganttResource in view.TaskResources)
                {
                    currentProjectResource.Add(ganttResource);
                }
                // Predecessors whose task can't be resolved are left out here, so they are dropped
                // when apply rebuilds the list.
                foreach (Predecessor preTask in view.SelectedTask.Predecessors)
                {
                    if (preTask.PredecessorTask != null)
                    {
                        currentProjectPredecessors.Add(new PredecessorItem(preTask.PredecessorTask.Name, preTask.PredecessorTaskID, preTask.Lag, preTask.PredecessorType));
                    }
                }
                // The task itself, unnamed tasks, and tasks above or below it in the hierarchy are
                // not offered as predecessor choices.
                foreach (C1.GanttView.Task task in view.Tasks)
                {
                    if (task.ID != view.SelectedTask.ID
                        && task.Name.Length > 0
                        && !task.IsAncestorOf(view.SelectedTask)
                        && !view.SelectedTask.IsAncestorOf(task))
                    {
                        currentProjectTasks.Add(new GanttViewEnumItem()
                        {
                            Name = task.Name,
                            Value = task.ID
                        });
                    }
                }

                // Selecting the first row fills selectedPredecessor and selectedResourceItem
                // through the setters. An empty list stays at -1.
                SelectedPredecessorIndex = currentProjectPredecessors.Count > 0 ? 0 : -1;
                SelectedResourceIndex = nextState.ResourceRefs.Count > 0 ? 0 : -1;
            }
        }


        public TaskInfoDialogViewModel(RenvaLin ganttView, EditTaskMode editMode) : this(ganttView)
        {
            editTaskMode = editMode;
            cancel = true;
            // Add and Default open the first tab. Any other mode opens the tab one below its enum
            // value; for example, a mode with value 3 opens tab 2.
            tabIndex = editTaskMode.Equals(EditTaskMode.Add) || editTaskMode.Equals(EditTaskMode.Default) ? 0 : (int)editTaskMode - 1;
            barStyle = new GanttViewCommand(ExcuteShowBarStyleDialogCommand);
            addResource = new GanttViewCommand(ExcuteAddResourceCommand);
            removeResource = new GanttViewCommand(ExcuteRemoveResourceCommand);
            addPredecessor = new GanttViewCommand(ExcuteAddPredecessorCommand);
            removePredecessor = new GanttViewCommand(ExcuteRemovePredecessorCommand);
        }

        #endregion

        #region Create Items for ItemsSource
        /// <summary>
        /// Returns a fresh list with localized names on each call. Value holds the DurationUnits
        /// member itself.
        /// </summary>
        private List<GanttViewEnumItem> CreateDurationUnitsItems()
        {
            return new List<GanttViewEnumItem>()
            {
                new GanttViewEnumItem()
                {
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames","DurationUnits_Minutes", "Minutes"),
                    Value = DurationUnits.Minutes
                },
                new GanttViewEnumItem()
                {
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "DurationUnits_Hours", "Hours"),
                    Value = DurationUnits.Hours
                },
                new GanttViewEnumItem()
                {
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "DurationUnits_Days", "Days"),
                    Value = DurationUnits.Days
                },
                new GanttViewEnumItem()
                {
                    Name =C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "DurationUnits_Weeks", "Weeks"),
                    Value = DurationUnits.Weeks
                },
                new GanttViewEnumItem()
                {
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "DurationUnits_Months", "Months"),
                    Value = DurationUnits.Months
                }
            };
        }
        /// <summary>
        /// The order here is the order shown. FinishToStart is also the type given to a newly added
        /// predecessor row.
        /// </summary>
        private List<GanttViewEnumItem> CreatePredecessorTypeItems()
        {
            return new List<GanttViewEnumItem>()
            {
                new  GanttViewEnumItem()
                {
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "PredecessorType_FF", "Finish-to-Finish (FF)"),
                    Value = PredecessorType.FinishToFinish
                },
                new GanttViewEnumItem()
                {
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames","PredecessorType_FS", "Finish-to-Start (FS)"),
                    Value = PredecessorType.FinishToStart
                },
                new GanttViewEnumItem()
                {
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "PredecessorType_SF", "Start-to-Finish (SF)"),
                    Value = PredecessorType.StartToFinish
                },
                new GanttViewEnumItem()
                {
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "PredecessorType_SS", "Start-to-Start (SS)"),
                    Value = PredecessorType.StartToStart
                }
            };
        }
        private List<GanttViewEnumItem> CreateConstraintTypeItems()
        {
            return new List<GanttViewEnumItem>()
            {
                new GanttViewEnumItem()
                {
                    Value = ConstraintType.Default,
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "ConstraintType_Default", "Default")
                },
                new GanttViewEnumItem()
                {
                    Value = ConstraintType.FinishNoEarlierThan,
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "ConstraintType_FinishNoEarlierThan", "Finish No Earlier Than")
                },
                new GanttViewEnumItem()
                {
                    Value = ConstraintType.FinishNoLaterThan,
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames","ConstraintType_FinishNoLaterThan", "Finish No Later Than")
                },
                new GanttViewEnumItem()
                {
                    Value = ConstraintType.MustFinishOn,
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "ConstraintType_MustFinishOn", "Must Finish On")
                },
                new GanttViewEnumItem()
                {
                    Value = ConstraintType.MustStartOn,
                    Name = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames","ConstraintType_MustStartOn", "Must Start On")
                },
                new GanttViewEnumItem()
                {
                    Value = ConstraintType.StartNoEarlierThan,
                    Name = C1Localizer.GetString("BELVIVAN.GanttView","EnumNames", "ConstraintType_StartNoEarlierThan", "Start No Earlier Than")
                },
                new GanttViewEnumItem()
                {
                    Value = ConstraintType.StartNoLaterThan,
                    Name =C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames","ConstraintType_StartNoLaterThan", "Start No Later Than")
                }
            };
        }
        /// <summary>
        /// The default entry with ID -1 comes first, followed by each custom calendar of the view
        /// by name and ID.
        /// </summary>
        private List<GanttViewEnumItem> CreateCalendarItems()
        {
            List<GanttViewEnumItem> use = new List<GanttViewEnumItem>();
            use.Add(new GanttViewEnumItem()
            {
                Name = C1Localizer.GetString("BELVIVAN.GanttView", "WorkingTimeDialog", "Text_DefaultCalendar", "(Default)"),
                Value = -1
            });
            foreach (C1.GanttView.CustomCalendar customCalendar in view.CustomCalendars)
            {
                use.Add(new GanttViewEnumItem()
                {
                    Name = customCalendar.Name,
                    Value = customCalendar.ID
                });
            }
            return use;
        }
        #endregion

        #region Verification
        /// <summary>
        /// Normalizes nextState for the chosen mode, then checks the predecessor and resource rows.
        /// On the first problem it shows a message, moves to the tab and row at fault, and returns
        /// false, leaving nextState already normalized.
        /// </summary>
        private bool VerifyNextState()
        {
            // Read before the duration is changed below. A NaN duration that is kept becomes 0.
            bool isZero = double.IsNaN(nextState.Duration);
            if (IsManually)
            {
                bool start = IsManually && IsStartChecked;
                bool finish = IsManually && IsFinishChecked;
                // The order check needs both dates in use. With either one unchecked, no order is
                // enforced.
                if (start && finish && nextState.Start > nextState.Finish)
                {
                    string detail = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Error_StartGreaterThanFinish", "The Start date must be less than or equal to the Finish date.");
                    string header = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Text_MessageTitle", "Task Info");
                    MessageBox.Show(detail, header, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                // Unchecked dates must be cleared here, because reading TaskStartDate or
                // TaskFinishDate writes today into a null date.
                if (!start)
                {
                    nextState.Start = null;
                }
                if (!finish)
                {
                    nextState.Finish = null;
                }
                nextState.Mode = TaskMode.Manual;
                bool isStartFinishNull = nextState.Start == null || nextState.Finish == null;
                // In manual mode the duration is kept only when its box is checked and at least
                // one date is missing. For example, Start checked, Finish unchecked and Duration
                // NaN gives Duration 0. With both dates set, the duration becomes NaN.
                nextState.Duration = IsDurationChecked && isStartFinishNull ? (isZero ? 0 : nextState.Duration) : double.NaN;
                // Manual tasks are saved with no constraint type or date.
                nextState.ConstraintType = ConstraintType.Default;
                nextState.ConstraintDate = null;
            }
            else
            {
                // Automatic tasks keep no start or finish. ConstraintDate survives only when its
                // type isn't Default and its box is checked.
                nextState.Start = null;
                nextState.Finish = null;
                if (!IsConstraintDateEnalbe || !IsConstaintDateChecked)
                {
                    nextState.ConstraintDate = null;
                }
                nextState.Duration = IsDurationChecked ? (isZero ? 0 : nextState.Duration) : double.NaN;
            }
            if (!IsDeadlineChecked)
            {
                nextState.Deadline = null;
            }

            // A row with an ID below zero still holds the placeholder task. Rows are compared
            // pairwise by ID, and on a duplicate the later row is selected. These errors switch to
            // tab 0.
            for (int i = 0; i < currentProjectPredecessors.Count; i++)
            {
                if (currentProjectPredecessors[i].ID < 0)
                {
                    TabSelectedIndex = 0;
                    SelectedPredecessorIndex = i;
                    string detail = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Error_SelectPredecessorTaskName", "Please select the Task Name for a Predecessor.");
                    string header = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Text_MessageTitle", "Task Info");
                    MessageBox.Show(detail, header, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                for (int j = i + 1; j < currentProjectPredecessors.Count; j++)
                {
                    if (currentProjectPredecessors[i].ID.Equals(currentProjectPredecessors[j].ID))
                    {
                        TabSelectedIndex = 0;
                        SelectedPredecessorIndex = j;
                        string detail = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Error_PredecessorTaskDuplicated", "The specified Predecessor Task Name is duplicated.");
                        string header = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Text_MessageTitle", "Task Info");
                        MessageBox.Show(detail, header, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
            }
            // The same checks apply to resources. A negative ResourceID means the placeholder is
            // still chosen, rows are compared with ResourceRef.Equals, and errors switch to tab 1.
            for (int i = 0; i < selectedTaskResource.Count; i++)
            {
                if (selectedTaskResource[i].ResourceID < 0)
                {
                    TabSelectedIndex = 1;
                    SelectedResourceIndex = i;
                    string detail = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Error_SpecifyResourceName", "Please specify the Resource Name.");
                    string header = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Text_MessageTitle", "Task Info");
                    MessageBox.Show(detail, header, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                for (int j = i + 1; j < selectedTaskResource.Count; j++)
                {
                    if (selectedTaskResource[i].Equals(selectedTaskResource[j]))
                    {
                        TabSelectedIndex = 1;
                        SelectedResourceIndex = j;
                        string detail = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Error_ResourceNameDuplicated", "The specified Resource Name is duplicated.");
                        string header = C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Text_MessageTitle", "Task Info");
                        MessageBox.Show(detail, header, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion

        #region Properties
        #region CommonTab
        public TaskState NextState
        {
            get
            {
                return nextState;
            }
        }
        /// <summary>
        /// Reading a null start writes today into nextState, so the picker never shows an empty
        /// date. VerifyNextState clears the start again when its box is unchecked.
        /// </summary>
        public DateTime TaskStartDate
        {
            get
            {
                if (nextState.Start == null)
                {
                    nextState.Start = DateTime.Today;
                }
                return nextState.Start.Value;
            }
            set
            {
                // This is a nullable comparison, so a null start always counts as different and
                // gets replaced.
                if (nextState.Start != value)
                {
                    nextState.Start = value;
                    RaisePropertyChanged(nameof(TaskStartDate));
                }
            }
        }
        /// <summary>
        /// Behaves like TaskStartDate for the finish date, including filling a null finish with
        /// today on read.
        /// </summary>
        public DateTime TaskFinishDate
        {
            get
            {
                if (nextState.Finish == null)
                {
                    nextState.Finish = DateTime.Today;
                }
                return nextState.Finish.Value;
            }
            set
            {
                if (nextState.Finish != value)
                {
                    nextState.Finish = value;
                    RaisePropertyChanged(nameof(TaskFinishDate));
                }
            }

        }
        /// <summary>
        /// In both modes, VerifyNextState keeps the duration only while this is true.
        /// </summary>
        public bool IsDurationChecked
        {
            get { return durationChecked; }
            set
            {
                if (durationChecked != value)
                {
                    durationChecked = value;
                    RaisePropertyChanged(nameof(IsDurationChecked));
                }
            }
        }
        /// <summary>
        /// Also refreshes IsDurationUnitsPanelEnable, which depends on both date boxes.
        /// </summary>
        public bool IsStartChecked
        {
            get { return startChecked; }
            set
            {
                if (startChecked != value)
                {
                    startChecked = value;
                    RaisePropertyChanged(nameof(IsStartChecked));
                    RaisePropertyChanged(nameof(IsDurationUnitsPanelEnable));
                }
            }
        }
        public bool IsFinishChecked
        {
            get { return finishChecked; }
            set
            {
                if (finishChecked != value)
                {
                    finishChecked = value;
                    RaisePropertyChanged(nameof(IsFinishChecked));
                    RaisePropertyChanged(nameof(IsDurationUnitsPanelEnable));
                }
            }
        }

        /// <summary>
        /// Reads the live task rather than nextState.
        /// </summary>
        public bool IsPercentCompleteEnable
        {
            get
            {
                return !view.SelectedTask.Inactive;
            }
        }

        /// <summary>
        /// Off only for a manual task with both dates checked, which is the case where
        /// VerifyNextState discards the duration.
        /// </summary>
        public bool IsDurationUnitsPanelEnable
        {
            get
            {
                return !IsManually || (!IsStartChecked || !IsFinishChecked);
            }

        }


        /// <summary>
        /// Setting this refreshes every property that depends on the mode. The value is not
        /// compared first, so each set raises the events.
        /// </summary>
        public bool IsManually
        {
            get
            {
                return nextState.Mode.Equals(TaskMode.Manual);
            }
            set
            {
                nextState.Mode = value ? TaskMode.Manual : TaskMode.Automatic;
                RaisePropertyChanged(nameof(IsManually));
                RaisePropertyChanged(nameof(IsDurationUnitsPanelEnable));
                RaisePropertyChanged(nameof(IsConstraintDateEnalbe));
            }

        }


        #endregion

        /// <summary>
        /// Verification errors set this to bring the tab with the faulty row forward.
        /// </summary>
        public int TabSelectedIndex
        {
            get
            {
                return tabIndex;
            }
            set
            {
                if (tabIndex != value)
                {
                    tabIndex = value;
                    RaisePropertyChanged(nameof(TabSelectedIndex));
                }
            }
        }

        public GanttViewCommand ShowBarStyleDialogCommand
        {
            get { return barStyle; }
        }

        #region ItemsSource of Tabs

        #region Tab: Predecessors

        /// <summary>
        /// False when no row is selected, or while the row still points at placeholder ID -1.
        /// </summary>
        public bool PredecessorTypeAndLagEnable
        {
            get
            {
                if (currentProjectPredecessors.Count <= 0 || selectedPredecessor == null)
                {
                    return false;
                }
                return !selectedPredecessor.ID.Equals(-1);
            }
        }
        /// <summary>
        /// Setting the index reloads selectedPredecessor from the list and refreshes every property
        /// derived from it; -1 clears the selection.
        /// </summary>
        public int SelectedPredecessorIndex
        {
            get { return selectedPredecessorIndex; }
            set
            {
                if (selectedPredecessorIndex != value)
                {
                    selectedPredecessorIndex = value;
                    selectedPredecessor = selectedPredecessorIndex >= 0 ? currentProjectPredecessors[selectedPredecessorIndex] : null;
                    RaisePropertyChanged(nameof(SelectedPredecessorIndex));
                    RaisePropertyChanged(nameof(TaskPredecessorItem));
                    RaisePropertyChanged("SelectedTaskID");
                    RaisePropertyChanged(nameof(SelectedPredecessorType));
                    RaisePropertyChanged(nameof(SelectedPredecessorLag));
                    RaisePropertyChanged(nameof(PredecessorTypeAndLagEnable));
                }
            }
        }
        /// <summary>
        /// Lag of the selected row, or 0 with none selected. The setter writes straight into the
        /// row.
        /// </summary>
        public double SelectedPredecessorLag
        {
            get
            {
                if (selectedPredecessor == null)
                {
                    return 0;
                }
                return selectedPredecessor.Lag;
            }
            set
            {
                if (selectedPredecessor.Lag != value)
                {
                    selectedPredecessor.Lag = value;
                    RaisePropertyChanged(nameof(SelectedPredecessorLag));
                }
            }
        }

        /// <summary>
        /// The getter builds a new item from the selected row on each read. The setter copies the
        /// chosen task's name and ID into the row, and ignores null.
        /// </summary>
        public GanttViewEnumItem TaskPredecessorItem
        {
            get
            {
                if (selectedPredecessor == null)
                {
                    return null;
                }
                return new GanttViewEnumItem()
                {
                    Name = selectedPredecessor.TaskName,
                    Value = selectedPredecessor.ID
                };
            }
            set
            {

                if (value != null)
                {
                    selectedPredecessor.TaskName = value.Name;
                    // Value is unboxed as an int, matching how the entries of currentProjectTasks
                    // are built.
                    selectedPredecessor.ID = (Int32)value.Value;
                    RaisePropertyChanged(nameof(TaskPredecessorItem));
                    RaisePropertyChanged(nameof(PredecessorTypeAndLagEnable));
                }
            }
        }
        /// <summary>
        /// Nullable so that no selection reads as null. Setting null is ignored.
        /// </summary>
        public PredecessorType? SelectedPredecessorType
        {
            get
            {
                if (selectedPredecessor != null)
                {
                    return selectedPredecessor.PredecessorType;
                }
                return null;
            }
            set
            {
                if (value != null && selectedPredecessor.PredecessorType != value)
                {
                    selectedPredecessor.PredecessorType = (PredecessorType)value;
                    RaisePropertyChanged(nameof(SelectedPredecessorType));
                }
            }
        }
        public List<GanttViewEnumItem> PredecessorTypeItemsSource
        {
            get
            {
                return CreatePredecessorTypeItems();
            }
        }

        /// <summary>
        /// Returns the same list instance each time; it is built once in the constructor.
        /// </summary>
        public List<GanttViewEnumItem> PredecessorTaskItemsSource
        {
            get
            {
                return currentProjectTasks;
            }
        }

        public GanttViewCommand AddPredecessorCommand
        {
            get
            {
                return addPredecessor;
            }
        }

        public GanttViewCommand RemovePredecessorCommand
        {
            get
            {
                return removePredecessor;
            }
        }

        public BindingList<PredecessorItem> CurrentTaskPredecessorItemsSource
        {
            get
            {
                return currentProjectPredecessors;
            }
        }

        #endregion

        #region Tab: Resources
        /// <summary>
        /// Setting the index reloads selectedResourceItem and passes its resource through
        /// SelectedResource. It then refreshes the amount, unit and cost text.
        /// </summary>
        public int SelectedResourceIndex
        {
            get
            {
                return selectedResourceIndex;
            }
            set
            {
                if (selectedResourceIndex != value)
                {
                    selectedResourceIndex = value;
                    selectedResourceItem = selectedResourceIndex >= 0 ? selectedTaskResource[selectedResourceIndex] : null;
                    SelectedResource = selectedResourceItem != null ? selectedResourceItem.Resource : null;
                    RaisePropertyChanged(nameof(SelectedAmount));
                    RaisePropertyChanged(nameof(UnitMessage));
                    RaisePropertyChanged(nameof(CostMessage));
                    RaisePropertyChanged(nameof(SelectedResourceIndex));
                }
            }

        }
        /// <summary>
        /// Amount of the selected row, or 0 with none. The setter ignores writes while nothing is
        /// selected.
        /// </summary>
        public double SelectedAmount
        {
            get
            {
                if (selectedResourceItem == null)
                {
                    return 0;
                }
                return selectedResourceItem.Amount;
            }
            set
            {
                if (selectedResourceItem != null && selectedResourceItem.Amount != value)
                {
                    selectedResourceItem.Amount = value;
                    RaisePropertyChanged(nameof(SelectedAmount));
                }
            }

        }
        /// <summary>
        /// Wraps the unit of measure in parentheses, so "h" gives "(h)". Empty when nothing is
        /// selected or the resource has no unit.
        /// </summary>
        public string UnitMessage
        {
            get
            {
                if (selectedResourceItem == null)
                {
                    return "";
                }
                if (selectedResourceItem.Resource.UnitOfMeasure.Length > 0)
                {
                    return "(" + selectedResourceItem.Resource.UnitOfMeasure + ")";
                }
                return "";
            }
        }
        /// <summary>
        /// Amount times the resource's cost, formatted with two decimals in the view's culture. For
        /// example, Amount 1.5 and Cost 20 give "30.00". Empty with no selection.
        /// </summary>
        public string CostMessage
        {
            get
            {
                if (selectedResourceItem == null)
                {
                    return "";
                }
                return (selectedResourceItem.Amount * (double)selectedResourceItem.Resource.Cost).ToString("#0.00", view.CultureInfo);
            }
        }
        /// <summary>
        /// Setting a different resource reassigns it on the selected row, so choosing a resource
        /// edits that row in place.
        /// </summary>
        public C1.GanttView.Resource SelectedResource
        {
            get
            {
                return selectedResource;
            }
            set
            {
                if (!ReferenceEquals(selectedResource, value))
                {
                    if (selectedResourceItem != null)
                    {
                        selectedResourceItem.Resource = value;
                        int selectedIndex = SelectedResourceIndex;
                        // Emptying and refilling the list makes controls bound to it show the
                        // row's new resource. The index is saved first and set again afterwards so
                        // the same row stays selected.
                        List<ResourceRef> temp = new List<ResourceRef>();
                        foreach (ResourceRef resource in selectedTaskResource)
                        {
                            temp.Add(resource);
                        }
                        selectedTaskResource.Clear();
                        foreach (ResourceRef resource in temp)
                        {
                            selectedTaskResource.Add(resource);
                        }
                        SelectedResourceIndex = selectedIndex;
                    }
                    selectedResource = value;
                    RaisePropertyChanged(nameof(SelectedResource));
                }
            }
        }
        public BindingList<ResourceRef> TaskResourceForTaskItemSource
        {
            get
            {
                return selectedTaskResource;
            }
        }
        public List<C1.GanttView.Resource> ProjectResoucesItemSource
        {
            get
            {
                return currentProjectResource;
            }
        }
        public GanttViewCommand AddResourceCommand
        {
            get
            {
                return addResource;
            }
        }

        public GanttViewCommand RemoveResourceCommand
        {
            get
            {
                return removeResource;
            }
        }
        #endregion

        #region Tab: Advanced

        /// <summary>
        /// No equality check here, so each set raises the change event; IsConstaintDateChecked
        /// works the same way.
        /// </summary>
        public bool IsDeadlineChecked
        {
            get { return deadlineChecked; }
            set
            {
                deadlineChecked = value;
                RaisePropertyChanged(nameof(IsDeadlineChecked));
            }
        }

        public bool IsConstaintDateChecked
        {
            get { return constraintDateChecked; }
            set
            {
                constraintDateChecked = value;
                RaisePropertyChanged(nameof(IsConstaintDateChecked));
            }
        }

        /// <summary>
        /// Calendar ID of the state. The default entry in TaskCalendarItemsSource has ID -1.
        /// </summary>
        public int TaskCalendarID
        {
            get
            {
                return nextState.CalendarID;
            }
            set
            {
                if (nextState.CalendarID != value)
                {
                    nextState.CalendarID = value;
                    RaisePropertyChanged(nameof(TaskCalendarID));
                }
            }
        }

        /// <summary>
        /// Reading a null constraint date fills it with today. VerifyNextState drops the date
        /// unless it is enabled and checked.
        /// </summary>
        public DateTime TaskConstraintDate
        {
            get
            {
                if (nextState.ConstraintDate == null)
                {
                    nextState.ConstraintDate = DateTime.Today;
                }
                return nextState.ConstraintDate.Value;
            }
            set
            {
                if (nextState.ConstraintDate != value)
                {
                    nextState.ConstraintDate = value;
                    RaisePropertyChanged(nameof(TaskConstraintDate));
                }
            }
        }
        /// <summary>
        /// Reading a null deadline fills it with today. VerifyNextState drops the deadline when
        /// IsDeadlineChecked is false.
        /// </summary>
        public DateTime TaskDeadline
        {
            get
            {
                if (nextState.Deadline == null)
                {
                    nextState.Deadline = DateTime.Today;
                }
                return nextState.Deadline.Value;
            }
            set
            {
                if (nextState.Deadline != value)
                {
                    nextState.Deadline = value;
                    RaisePropertyChanged(nameof(TaskDeadline));
                }
            }
        }

        /// <summary>
        /// Also refreshes IsConstraintDateEnalbe, since a Default type disables the date.
        /// </summary>
        public ConstraintType TaskConstraintType
        {
            get { return nextState.ConstraintType; }
            set
            {
                if (nextState.ConstraintType != value)
                {
                    nextState.ConstraintType = value;
                    RaisePropertyChanged(nameof(TaskConstraintType));
                    RaisePropertyChanged(nameof(IsConstraintDateEnalbe));
                }
            }
        }

        /// <summary>
        /// A constraint date applies only to an automatic task whose constraint type isn't Default.
        /// </summary>
        public bool IsConstraintDateEnalbe
        {
            get { return !IsManually && !TaskConstraintType.Equals(ConstraintType.Default); }
        }

        public List<GanttViewEnumItem> TaskCalendarItemsSource
        {
            get
            {
                return CreateCalendarItems();
            }
        }

        #endregion

        #region Tab: Notes

        /// <summary>
        /// Adds an asterisk when notes are non-empty. NotesText refreshes this header on each
        /// change.
        /// </summary>
        public string NotesTabHeader
        {
            get
            {
                if (nextState.Notes.Length > 0)
                {
                    return C1Localizer.GetString("BELVIVAN.GanttView","TaskInfoDialog", "Header_NotesNotEmpty", "Notes*");
                }
                return C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Header_Notes", "Notes");
            }
        }

        public string NotesText
        {
            get
            {
                return nextState.Notes;
            }
            set
            {
                nextState.Notes = value;
                RaisePropertyChanged(nameof(NotesText));
                RaisePropertyChanged(nameof(NotesTabHeader));
            }
        }



        #endregion

        #endregion

        #endregion

        #region Commands

        /// <summary>
        /// A new row starts with the placeholder resource at index 0 and Amount 1, and becomes the
        /// selection. Verification rejects it until a real resource is picked.
        /// </summary>
        private void ExcuteAddResourceCommand()
        {
            ResourceRef resourceRef = new ResourceRef()
            {
                Resource = currentProjectResource[0],
                Amount = 1
            };
            selectedTaskResource.Add(resourceRef);
            SelectedResourceIndex = selectedTaskResource.Count - 1;
        }

        /// <summary>
        /// Passing through -1 forces the setter to reload even when the new index equals the old
        /// one. For example, removing row 2 of 3 selects row 1, removing row 0 of 3 selects the new
        /// row 0, and removing the only row leaves -1.
        /// </summary>
        private void ExcuteRemoveResourceCommand()
        {
            if (selectedResourceItem != null)
            {
                int index = selectedTaskResource.IndexOf(selectedResourceItem);
                selectedTaskResource.Remove(selectedResourceItem);
                SelectedResourceIndex = -1;
                SelectedResourceIndex = index < selectedTaskResource.Count - 1 ? index : selectedTaskResource.Count - 1;
            }
        }

        /// <summary>
        /// A new row gets the placeholder name, ID -1, lag 0 and Finish-to-Start, and becomes the
        /// selection.
        /// </summary>
        private void ExcuteAddPredecessorCommand()
        {
            PredecessorItem predecessor = new PredecessorItem(C1Localizer.GetString("BELVIVAN.GanttView", "TaskInfoDialog", "Text_UndefinedName", "(Undefined)"),
            -1, 0, PredecessorType.FinishToStart);
            currentProjectPredecessors.Add(predecessor);
            SelectedPredecessorIndex = currentProjectPredecessors.Count - 1;
        }
        /// <summary>
        /// Uses the same reselection rule as removing a resource.
        /// </summary>
        private void ExcuteRemovePredecessorCommand()
        {
            if (selectedPredecessor != null)
            {
                int index = currentProjectPredecessors.IndexOf(selectedPredecessor);
                currentProjectPredecessors.Remove(selectedPredecessor);
                SelectedPredecessorIndex = -1;
                SelectedPredecessorIndex = index < currentProjectPredecessors.Count - 1 ? index : currentProjectPredecessors.Count - 1;
            }
        }

        /// <summary>
        /// Opens a 600 by 440 bar style dialog over the passed dialog, cast to TaskInfoOptions.
        /// </summary>
        private void ExcuteShowBarStyleDialogCommand(object dialog)
        {
            view.CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_BarStyle", "Bar Styles"),
                              new Size(600, 440),
                              dialog as TaskInfoOptions,
                              new BarStyleOptions(view, false));
        }

        /// <summary>
        /// Does nothing when verification fails, so the dialog stays open with the error shown.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            if (VerifyNextState())
            {
                // The editing rows replace the state's lists only at this point. Predecessors are
                // rebuilt as new Predecessor objects from each row's ID, type and lag.
                nextState.ResourceRefs.Clear();
                foreach (ResourceRef resourceRef in selectedTaskResource)
                {
                    nextState.ResourceRefs.Add(resourceRef);
                }
                nextState.Predecessors.Clear();
                foreach (PredecessorItem item in currentProjectPredecessors)
                {
                    nextState.Predecessors.Add(new Predecessor(item.ID, item.PredecessorType, item.Lag));
                }
                C1.GanttView.Task editTask = view.SelectedTask;
                ChangeTaskCommand command = new ChangeTaskCommand(view, editTask, nextState);
                // Execute's result decides the flag, so a failed change leaves cancel true.
                cancel = !command.Execute(true);
                if (!cancel)
                {
                    // Kept so the move can be reversed, and it may be null when nothing moved.
                    MoveTaskCommand moveCommand = editTask.AdjustByPredecessors();
                    // If the after-edit handler rejects the edit, the move is reverted before the
                    // change, the reverse of the order in which they were applied.
                    if (!view.RaiseAfterEditTask(editTask))
                    {
                        if (moveCommand != null)
                        {
                            moveCommand.Unexecute(false);
                        }
                        command.Unexecute(false);
                        cancel = true;
                    }
                    else
                    {
                        cancel = false;
                    }
                }
                // Once verification passes, the dialog closes whether or not the change went
                // through.
                CloseCommand.Execute(dialog);
            }
        }

        /// <summary>
        /// While a date picker or combo box drop-down is open, a close request only closes the
        /// first one found, date pickers first, and refuses. A later request can then close the
        /// dialog.
        /// </summary>
        internal override bool CanBeClosed(UserControl dialog)
        {
            TaskInfoOptions taskInfoOptions = dialog as TaskInfoOptions;
            IEnumerable<C1DatePicker> openDatePickers = taskInfoOptions.GetChildren<C1DatePicker>().Where(datePicker => datePicker.IsDropDownOpen);
            IEnumerable<C1ComboBox> openComboBoxes = taskInfoOptions.GetChildren<C1ComboBox>().Where(comBox => comBox.IsDropDownOpen);
            foreach (C1DatePicker openDatePicker in openDatePickers)
            {
                openDatePicker.IsDropDownOpen = false;
                return false;
            }
            foreach (C1ComboBox openComboBox in openComboBoxes)
            {
                openComboBox.IsDropDownOpen = false;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Because cancel starts true, an Add-mode dialog closed without a successful apply calls
        /// Undo on the view.
        /// </summary>
        internal override void OnClose()
        {
            if (editTaskMode.Equals(EditTaskMode.Add) && cancel)
            {
                view.Undo();
            }
        }
        #endregion
    }
}
