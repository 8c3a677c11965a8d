/*
 * Shows a dialog that edits or deletes one predecessor link between two tasks. The view model
 * copies the link's type and lag for editing. Apply and Delete both run ExcuteChanges, which
 * builds a state of the owner task without the old link, adds a replacement unless deleting, and
 * executes it as a ChangeTaskCommand. The dialog closes afterwards in both cases.
 */
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.Input;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    [SuppressMessage("SpellChecker", "CS1591:XML-Comment missing for publicly visible type or member")]
    public partial class LinkEditor : UserControl, IThemeDialogContent
    {
        private LinkEditor()
        {
            InitializeComponent();
        }

        internal LinkEditor(RenvaLin ganttview, Predecessor predecessor)
            : this()
        {
            DataContext = new LinkDialogViewModel(ganttview, predecessor);
        }

        void IThemeDialogContent.OnApplyDialogTheme(System.Windows.ResourceDictionary theme)
        {
            if (theme != null)
            {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
    }

    internal class LinkDialogViewModel : GanttViewDialogViewModel
    {
        private double _lag;
        private GanttViewCommand _delete;
        private Predecessor _predecessor;
        private PredecessorType _predecessorType;

        public GanttViewCommand DeleteCommand
        {
            get { return _delete; }
        }

        /// <summary>
        /// Rebuilt on every read; the keys are localized display names mapped to the link types.
        /// </summary>
        public Dictionary<string, PredecessorType> PredecessorTypeItems
        {
            get { return CreatePredecessorTypeItems(); }
        }

        /// <summary>
        /// The "from" side is the task that owns the link, and the "to" side is its predecessor
        /// task.
        /// </summary>
        public string FromTaskName
        {
            get { return _predecessor.OwnerTask.Name; }
        }

        public string ToTaskName
        {
            get { return _predecessor.PredecessorTask.Name; }
        }

        public PredecessorType LinkType
        {
            get { return _predecessorType; }
            set
            {
                if (_predecessorType != value)
                {
                    _predecessorType = value;
                    RaisePropertyChanged("LinkType");
                }
            }
        }

        public double LinkLag
        {
            get { return _lag; }
            set
            {
                if (_lag != value)
                {
                    _lag = value;
                    RaisePropertyChanged("LinkLag");
                }
            }
        }

        /// <summary>
        /// The delete command must exist before bindings read DeleteCommand. Type and lag are
        /// loaded through the setters, which raise notifications only when the value differs from
        /// the default.
        /// </summary>
        public LinkDialogViewModel(RenvaLin ganttView, Predecessor predecessor)
          : base(ganttView)
        {
            _delete = new GanttViewCommand(ExcuteDeleteCommand);
            _predecessor = predecessor;
            LinkType = predecessor.PredecessorType;
            LinkLag = predecessor.Lag;
        }

        private void ExcuteChanges(bool delete = false)
        {
            _predecessor.OwnerTask.CreateTaskState();
            var taskState = _predecessor.OwnerTask.CreateTaskState();
            // The original link instance is removed from the state. An edit then adds a new link
            // to the same predecessor task ID with the dialog's type and lag, so the edit is done
            // as remove plus add.
            taskState.Predecessors.Remove(_predecessor);

            var task = _predecessor.OwnerTask;
            if (!delete)
                taskState.Predecessors.Add(new Predecessor(_predecessor.PredecessorTaskID, _predecessorType, _lag));

            // Runs the owner task's change as a command against the view, built from the edited
            // state.
            var command = new ChangeTaskCommand(view, task, taskState);

            // The new task state is always applied; a manual task is then moved to fit its
            // changed links.
            if (command.Execute(true))
            {
                task.AdjustByPredecessors();
            }
        }

        /// <summary>
        /// Deletes by running the same change path without the replacement link, then closes.
        /// </summary>
        private void ExcuteDeleteCommand(object dialog)
        {
            ExcuteChanges(true);
            CloseCommand.Execute(dialog);
        }

        internal override bool CanBeClosed(UserControl dialog)
        {
            // The dialog's own children are searched for open drop-downs.
            var combo = dialog.GetChildren<C1ComboBox>().Where(comBox => comBox.IsDropDownOpen);

            // Like the print options check, only the first open drop-down is shut per attempt.
            foreach (var item in combo)
            {
                item.IsDropDownOpen = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the link even when type and lag are unchanged.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            ExcuteChanges();
            CloseCommand.Execute(dialog);
        }

        /// <summary>
        /// Four link types. If two localized names were equal, the collection initializer would
        /// throw on the duplicate key.
        /// </summary>
        private Dictionary<string, PredecessorType> CreatePredecessorTypeItems()
        {
            var items = new Dictionary<string, PredecessorType>()
            {
                {Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "PredecessorType_FF", "Finish-to-Finish (FF)", null), PredecessorType.FinishToFinish},
                {Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "PredecessorType_FS", "Finish-to-Start (FS)", null), PredecessorType.FinishToStart},
                {Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "PredecessorType_SF", "Start-to-Finish (SF)", null), PredecessorType.StartToFinish},
                {Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "PredecessorType_SS", "Start-to-Start (SS)", null), PredecessorType.StartToStart}
            };
            return items;
        }
    }
}
