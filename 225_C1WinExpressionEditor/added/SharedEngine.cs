// The expression engine's source (097_BELVIVAN/src/C1/ExpressionEditor) is compiled into each editor
// assembly. Its lexer names the WPF editor's namespace for TextHelper; in this assembly that helper
// is C1.Win.ExpressionEditor.Util.TextHelper.
global using TextHelper = C1.Win.ExpressionEditor.Util.TextHelper;

namespace BELVIVAN.ExpressionEditor
{
}
