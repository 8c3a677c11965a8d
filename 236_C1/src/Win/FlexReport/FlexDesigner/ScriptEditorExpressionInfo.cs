/*
 * Holds a property name, its text, and whether that text is an expression.
 */
namespace C1.Win.FlexReport.FlexDesigner
{
    public class ScriptEditorExpressionInfo
    {
        public string PropertyName { get; set; }
        public string Text { get; set; }
        public bool IsExpression { get; set; }
    }
}
