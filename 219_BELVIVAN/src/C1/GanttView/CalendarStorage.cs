using System.Collections.Generic;

using C1.Schedule;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Allows customization of calendar bindings, if source is not generic database
    /// enough to use <see cref="C1.GanttView.StorageComponent.CustomCalendars"/> directly
    /// and it does not provide easy filtering capabilities without data source modification.
    /// </summary>
    public class CalendarStorage : BaseStorage<CustomCalendar, CalendarMappingCollection>, IMappingCollection
    {
        /// <summary>
        /// The storage binds straight to the schedule's own CustomCalendars collection, so items
        /// loaded from the source are the ones the control uses.
        /// </summary>
        internal CalendarStorage(StorageComponent storage, RenvaLin control) : base(storage)
        {
            Objects = control.Schedule.CustomCalendars;
        }

        #region IMappingCollection Members
        Dictionary<MappingInfo, string> IMappingCollection.Captions
        {
            get { return Mappings.Captions; }
        }
        string IMappingCollection.Caption
        {
            // This fixed caption is not localized, unlike the field captions.
            get { return "Custom Calendar"; }
        }
        #endregion
    }
}
