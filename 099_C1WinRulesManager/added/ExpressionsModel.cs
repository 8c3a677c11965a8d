// The rules model's link to the expression editor (IExpressionsModel); no part holds it. Written from
// its callers (RulesModel, View/ExpressionEditorElement.cs). Engine and Lexer are the rules' own
// ExpressionsEngine, which Update points at the attached views' fields; the editor dialog is out of
// this build, so ShowDialog answers Cancel.
using System.Windows.Forms;
using C1.ExpressionEditor.Engine;
using C1.Win.RulesManager.Model.Engine;

namespace C1.Win.RulesManager.Model
{
    internal class ExpressionsModel : IExpressionsModel
    {
        public ExpressionsModel(IRulesModel owner)
        {
            Owner = owner;
            var engine = new ExpressionsEngine(owner);
            Engine = engine;
            Lexer = engine;
        }

        public IEngine Engine { get; private set; }
        public IExpressionLexer Lexer { get; private set; }
        public IRulesModel Owner { get; }
        public bool RightToLeft { get; set; }

        public void Update()
        {
            ((ExpressionsEngine)Engine).Update();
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
