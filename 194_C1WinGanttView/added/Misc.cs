// Small types of the Gantt view that stand in no part, written from their callers.
using System;

namespace C1.Win.GanttView
{
    /// <summary>
    /// The visual styles the Gantt view draws with.
    /// </summary>
    public enum VisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Black,
        Office2007Silver,
        Office2010Blue,
        Office2010Black,
        Office2010Silver,
        Windows7
    }
}
