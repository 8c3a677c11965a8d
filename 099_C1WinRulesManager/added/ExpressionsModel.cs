// The rules model's link to the expression editor (IExpressionsModel); no part holds it. Written from
// its callers (RulesModel, View/ExpressionEditorElement.cs). Its engine, ExpressionsEngine, and the
// editor dialog are out of this build (the expression editor in the build is an older edition of
// C1.ExpressionEditor.Engine), so Engine and Lexer stay null and ShowDialog answers Cancel.
using System.Windows.Forms;
using C1.ExpressionEditor.Engine;

namespace C1.Win.RulesManager.Model
{
    internal class ExpressionsModel : IExpressionsModel
    {
        public ExpressionsModel(IRulesModel owner)
        {
            Owner = owner;
        }

        public IEngine Engine { get; private set; }
        public IExpressionLexer Lexer { get; private set; }
        public IRulesModel Owner { get; }
        public bool RightToLeft { get; set; }

        public void Update()
        {
        }

        public DialogResult ShowDialog(ref string expression)
        {
            return DialogResult.Cancel;
        }

        public void ThemeChanged(object theme)
        {
        }
    }
}
