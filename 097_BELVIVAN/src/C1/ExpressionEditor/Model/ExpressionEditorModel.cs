/*
 * Keeps the editor's expression, item context and data source on an engine and lexer pair, and
 * tells listeners when they change. The constructor builds a default ScriptEngine with a
 * ScriptLexer over it. Every read and call is forwarded through the wrapping EngineModel, and each
 * change made here raises its own event after the forward. SetEngine and ResetEngine swap in a new
 * pair while keeping the current values.
 */
namespace C1.ExpressionEditor.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using C1.ExpressionEditor.Engine;

    internal class ExpressionEditorModel
    {
        private EngineModel _engine;

        public ExpressionEditorModel()
        {
            var engine = new Engine.Lexer.ScriptEngine();
            var lexer = new Engine.Lexer.ScriptLexer(engine);
            _engine = new EngineModel(engine, lexer);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public event EventHandler AliasAdded;

        protected void OnAliasAdded()
        {
            AliasAdded?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler EngineChanged;

        protected void OnEngineChanged(EventArgs e)
        {
            EngineChanged?.Invoke(this, e);
        }

        public event EventHandler FunctionAdded;

        protected void OnFunctionAdded()
        {
            FunctionAdded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsValid
        {
            get
            {
                return _engine.IsValid;
            }
        }

        public string Expression
        {
            get
            {
                return _engine.Expression;
            }

            set
            {
                // For string the comparison is by value, so assigning the same text raises no
                // PropertyChanged.
                if (_engine.Expression != value)
                {
                    _engine.Expression = value;
                    OnPropertyChanged("Expression");
                }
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
                // Here and in DataSource the operands are object, so != compares references: an
                // equal but distinct object still counts as a change.
                if (_engine.ItemContext != value)
                {
                    _engine.ItemContext = value;
                    OnPropertyChanged("ItemContext");
                }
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
                if (_engine.DataSource != value)
                {
                    _engine.DataSource = value;
                    OnPropertyChanged("DataSource");
                }
            }
        }

        public List<ExpressionItem> GetExpressionItems()
        {
            return _engine.GetExpressionItems();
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
            // The event fires only after the engine call returns, so if AddAlias throws, no
            // AliasAdded is raised.
            _engine.AddAlias(field, alias);
            OnAliasAdded();
        }

        public void AddFunction(ExpressionItem item, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            // A single item is wrapped in a one-element list, so both overloads share one path and
            // raise FunctionAdded once.
            this.AddFunction(new List<ExpressionItem>(1) { item }, function, minArgsCount, maxArgsCount);
        }

        public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            _engine.AddFunction(items, function, minArgsCount, maxArgsCount);
            OnFunctionAdded();
        }

        public void SetEngine(IEngine engine, IExpressionLexer lexer)
        {
            // The initializer reads Expression, ItemContext and DataSource from the old engine,
            // because _engine is replaced only afterwards. Aliases and added functions are not
            // re-applied here, and listeners get EngineChanged but no PropertyChanged.
            var eng = new EngineModel(engine, lexer)
            {
                Expression = this.Expression,
                ItemContext = this.ItemContext,
                DataSource = this.DataSource,
            };
            _engine = eng;
            OnEngineChanged(EventArgs.Empty);
        }

        public void ResetEngine()
        {
            // Builds the same default pair as the constructor, but goes through SetEngine so the
            // current values carry over and EngineChanged fires.
            var engine = new Engine.Lexer.ScriptEngine();
            var lexer = new Engine.Lexer.ScriptLexer(engine);
            SetEngine(engine, lexer);
        }
    }
}
