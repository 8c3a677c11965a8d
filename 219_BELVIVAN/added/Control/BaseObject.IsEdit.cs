// The edit flag the data objects' property notifications check: while it is set, RaisePropertyChanged stays quiet.
using System.ComponentModel;

namespace C1.GanttView
{
    public partial class BaseObject
    {
        /// <summary>
        /// Whether the object is being edited; property change notifications are held back while it is.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEdit { get; set; }
    }
}
