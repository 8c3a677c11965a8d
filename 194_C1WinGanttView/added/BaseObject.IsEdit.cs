// The edit bracket of the Gantt view's objects (no part holds it): while IsEdit is set, a property
// change raises no PropertyChanged (BaseObject.RaisePropertyChanged tests it).
namespace C1.Win.GanttView
{
    public partial class BaseObject
    {
        /// <summary>
        /// Gets or sets whether the object is being edited (its changes are not reported).
        /// </summary>
        internal bool IsEdit { get; set; }
    }
}
