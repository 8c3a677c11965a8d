/*
 * Names the glyph images the data filter can draw. These cover check boxes and radio buttons in
 * normal, hot, pressed and disabled variants, check boxes also in an indeterminate state, collapse
 * and expand arrows in normal, hot and pressed variants, spin arrows, and buttons for clearing
 * filters and for adding, removing and dragging expressions.
 */
namespace C1.Win.DataFilter
{
    internal enum Glyphs
    {
        CheckBoxChecked,
        CheckBoxCheckedHot,
        CheckBoxCheckedPressed,
        CheckBoxCheckedDisabled,
        CheckBoxUnchecked,
        CheckBoxUncheckedHot,
        CheckBoxUncheckedPressed,
        CheckBoxUncheckedDisabled,
        CheckBoxIndeterminate,
        CheckBoxIndeterminateHot,
        CheckBoxIndeterminatePressed,
        CheckBoxIndeterminateDisabled,
        RadioChecked,
        RadioCheckedHot,
        RadioCheckedPressed,
        RadioCheckedDisabled,
        RadioUnchecked,
        RadioUncheckedHot,
        RadioUncheckedPressed,
        RadioUncheckedDisabled,
        Collapsed,
        CollapsedHot,
        CollapsedPressed,
        Expanded,
        ExpandedHot,
        ExpandedPressed,
        SpinArrowDown,
        SpinArrowUp,
        ClearFilter,
        RemoveExpression,
        DragExpression,
        AddExpression,

        /// <summary>
        /// These members name the comparison operators an expression can show, each as its own
        /// glyph.
        /// </summary>
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        EqualText,
        NotEqualText,
        Contains,
        StartsWith,
        EndsWith,
        IsOneOf,
    }
}
