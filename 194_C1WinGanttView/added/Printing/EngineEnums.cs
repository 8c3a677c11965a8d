// The document engine's enums the Gantt view's printer names, written from their callers; the
// printing helper passes them to the engine's properties by member name.
namespace C1.Win.GanttView.Printing
{
    internal enum AlignHorzEnum { Left, Center, Right, Justify }

    internal enum AlignVertEnum { Top, Center, Bottom, Justify }

    internal enum ImageAlignHorzEnum { Left, Center, Right }

    internal enum ImageAlignVertEnum { Top, Center, Bottom }

    internal enum SplitBehaviorEnum { Never, SplitIfNeeded, KeepTogether, SplitIfLarge }

    internal enum CellSplitBehaviorEnum { Split, Copy, Never }

    internal enum StackingRulesEnum { BlockTopToBottom, BlockLeftToRight, InlineLeftToRight }

    internal enum TableHeaderEnum { None, Page, All }

    internal enum TableSizingModeEnum { Default, Fixed, Auto }

    internal enum UnitTypeEnum { Document, Inch, Mm, Cm, Point, Pica, Pixel, Twip }

    internal enum MeasurementDeviceEnum { Printer, Screen }

    internal enum DimensionEnum { Width, Height }

    internal enum BordersSplitMode { Square, Open }
}
