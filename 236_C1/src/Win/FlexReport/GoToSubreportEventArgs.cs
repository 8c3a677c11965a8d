/*
 * Declares designer-facing types in the report namespace. There are delegates for field-creation
 * and values-changed events. FieldAlignOperation lists commands that order, align, size or space
 * selected fields, or format them as a table row. GridUnits picks automatic, metric, English or
 * custom grid units.
 */
using C1.Win.FlexReport.Json;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport
{
    public delegate void CreateFieldEventHandler(object sender, CreateFieldEventArgs e);

    public enum FieldAlignOperation
    {
        BringToFront,
        SendToBack,
        AlignToGrid,
        SizeToGrid,
        AlignCenter,
        AlignMiddle,
        AlignLeft,
        AlignRight,
        AlignTop,
        AlignBottom,
        HeightToTallest,
        HeightToShortest,
        WidthToWidest,
        WidthToNarrowest,
        EqualHorizontalSpacing,
        IncreaseHorizontalSpacing,
        DecreaseHorizontalSpacing,
        EqualVerticalSpacing,
        IncreaseVerticalSpacing,
        DecreaseVerticalSpacing,
        FormatAsTableRow,
    }

    public enum GridUnits
    {
        Auto,
        Metric,
        English,
        Custom
    }

    public delegate void ValuesChangedEventHandler(object sender, ValuesChangedEventArgs e);
}
