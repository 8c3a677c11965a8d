/*
 * Describes the expression service of a rules model: engine, lexer, layout direction, refresh and
 * theming.
 */
using System.Windows.Forms;
using C1RM = C1.Win.RulesManager;
using C1.ExpressionEditor.Engine;

namespace C1.Win.RulesManager.Model
{
    internal interface IExpressionsModel
    {
        IEngine Engine { get; }
        IExpressionLexer Lexer { get; }
        IRulesModel Owner { get; }

        bool RightToLeft { get; set; }

        void Update();
        /// <summary>
        /// The expression is passed by ref so the edited text can be written back to the caller's
        /// variable.
        /// </summary>
        DialogResult ShowDialog(ref string expression);
        void ThemeChanged(object theme);
    }
}
