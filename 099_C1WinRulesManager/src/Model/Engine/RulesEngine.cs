/*
 * Specializes the calc expression engine to read data from an ISource. Field names, item counts
 * and values come from the assigned source, with values read at CurrentIndex. Identifiers the base
 * parser cannot resolve become field references.
 */
using System.Collections.Generic;
using CE = C1.CalcEngine;
using C1.CalcEngine.ExpressionEngine;

using C1.CalcEngine.VBAEngine;

using System.Linq;

namespace C1.Win.RulesManager.Model.Engine
{
    internal class RulesEngine : CE.ExpressionEngine.ExpressionEngine, C1.CalcEngine.IEngine
    {
        private ISource _dataSource;

        public RulesEngine() : base()
        {
            // Passes the engine's Syntax to a VBA semantic dictionary's Load method; the
            // dictionary object itself is not kept.
            var dic = new VBASemanticDictionary();
            dic.Load(Syntax);
        }

        #region IEngine implementation
        public override object DataSource
        {
            get { return _dataSource; }
            set
            {
                // Assigning the same instance, null, or any object that is not an ISource leaves
                // the current source in place.
                if (_dataSource != value)
                {
                    var dataSource = value as ISource;
                    if (dataSource != null)
                    {
                        _dataSource = dataSource;
                        // Fields are registered before the reparse, so an expression that is
                        // already set can resolve names against the new source.
                        Syntax.RegisterFields();
                        if (!string.IsNullOrEmpty(Expression))
                        {
                            Parse();
                        }
                    }
                }
            }
        }
        public override int CurrentIndex { get; set; }
        public override IEnumerable<string> GetFieldNames()
        {
            return _dataSource?.GetFieldNames();
        }
        public override int GetItemsCount(IExpression expression)
        {
            return _dataSource.GetItemCount();
        }
        public override object GetValue(IEnumerable<object> bindingPath)
        {
            // Only the first element of the binding path is used, as a field name, and the value
            // is read at the row given by CurrentIndex.
            return _dataSource.GetValue(CurrentIndex, bindingPath.Cast<string>().First());
        }
        #endregion

        protected override IExpression ParseIdentifier(string id)
        {
            IExpression expr = base.ParseIdentifier(id);
			if (expr == null)
            {
                // Field lookup is a fallback. A field reference is made only when a data source
                // exists and Syntax maps the id to a non-empty name; otherwise the base result,
                // possibly null, is returned.
                var name = Syntax.GetFieldName(id);
                if (DataSource != null && !string.IsNullOrEmpty(name))
                {
                    return new SourceExpression(this, name);
                }
            }
            return expr;
        }
    }
}
