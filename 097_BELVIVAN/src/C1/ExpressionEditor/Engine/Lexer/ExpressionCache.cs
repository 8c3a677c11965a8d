using System;

namespace C1.ExpressionEditor.Engine.Lexer
{
    /// <summary>
    /// Keeps the last expression tree the engine parsed, so evaluating the same text again
    /// skips parsing. A tree is reused only for the data source it was parsed against; texts
    /// that fail to parse are not kept, so their errors are found again on the next parse.
    /// </summary>
    internal class ExpressionCache
    {
        private readonly ScriptEngine _engine;
        private string _text;
        private Expression _expr;
        private object _dataSource;

        public ExpressionCache(ScriptEngine engine)
        {
            _engine = engine;
        }

        public Expression this[string expression]
        {
            get
            {
                if (_expr == null || _text != expression || _dataSource != _engine.DataSource)
                {
                    _expr = _engine.Parse(expression);
                    _text = expression;
                    _dataSource = _engine.DataSource;
                }
                return _expr;
            }
        }

        public void RemoveExpression(string expression)
        {
            if (_text == expression)
            {
                _expr = null;
            }
        }
    }
}
