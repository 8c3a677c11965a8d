// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/IMappingCollection.cs (no part of this edition holds it).
using System.Collections.Generic;
using C1.Schedule;

namespace C1.GanttView
{
    /// <summary>
    /// Gives a caption for the collection and a caption for each mapping.
    /// </summary>
    internal interface IMappingCollection
    {
        string Caption { get; }
        Dictionary<MappingInfo, string> Captions { get; }
    }
}
