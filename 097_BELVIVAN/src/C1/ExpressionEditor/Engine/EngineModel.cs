/*
 * Puts one engine and one lexer behind a single object, so callers hold one reference. Expression
 * text, item context, data source, culture, validity, errors, evaluation and aliases go straight
 * to the engine. The list of expression items and newly added functions go to the lexer. The class
 * keeps no state beyond the two references, so whatever the engine and lexer share depends on how
 * they were built.
 */
namespace C1.ExpressionEditor.Engine
{
    using System.Collections.Generic;
    using System.Globalization;
    using C1.ExpressionEditor.Localization;

    internal class EngineModel
    {
        /// <summary>
        /// Both fields are set once in the constructor and never replaced; swapping engines means
        /// building a new EngineModel.
        /// </summary>
        private IEngine _engine;
        private IExpressionLexer _expressionLexer;

        public EngineModel(IEngine engine, IExpressionLexer expressionLexer)
        {
            this._engine = engine;
            this._expressionLexer = expressionLexer;
        }

        public string Expression
        {
            get
            {
                return _engine.Expression;
            }

            set
            {
                _engine.Expression = value;
            }
        }

        public object ItemContext
        {
            get
            {
                return _engine.ItemContext;
            }

            set
            {
                _engine.ItemContext = value;
            }
        }

        public bool IsValid
        {
            get
            {
                return _engine.IsValid;
            }
        }

        public object DataSource
        {
            get
            {
                return _engine.DataSource;
            }

            set
            {
                _engine.DataSource = value;
            }
        }

        public CultureInfo CultureInfo
        {
            get
            {
                return _engine.CultureInfo;
            }

            set
            {
                _engine.CultureInfo = value;
            }
        }

        public List<ExpressionItem> GetExpressionItems()
        {
            return _expressionLexer.GetExpressionItems();
        }

        public List<ErrorInfo> GetErrors()
        {
            return _engine.GetErrors();
        }

        public object Evaluate()
        {
            return _engine.Evaluate();
        }

        public bool TryEvaluate(out object result)
        {
            return _engine.TryEvaluate(out result);
        }

        public void AddAlias(string field, string alias)
        {
            _engine.AddAlias(field, alias);
        }

        /// <summary>
        /// Functions are registered with the lexer, the same object that supplies
        /// GetExpressionItems, not with the engine.
        /// </summary>
        public void AddFunction(List<ExpressionItem> items, System.Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            _expressionLexer.AddFunction(items, function, minArgsCount, maxArgsCount);
        }
    }
}
