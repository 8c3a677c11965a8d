using C1.Framework;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>An element of the expression editor panel that is styled from the panel's theme.</summary>
    internal interface IStyledPanelElement
    {
        ExpressionEditorPanelTheme Theme { get; }
    }

    /// <summary>A pane of the operands panel (category tree or item list) that takes the width it is given.</summary>
    internal interface IOperandPanel
    {
        void AdjustWidth(int available);
    }
}
