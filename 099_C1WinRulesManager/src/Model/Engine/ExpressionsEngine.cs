/*
 * Adapts the rules engine to the expression editor's IEngine and IExpressionLexer interfaces.
 * Update builds the editor's item list from the engine's own expression items, converted to editor
 * item kinds, and then adds one column item for each field the model reports. GetExpressionItems
 * builds that list lazily and returns the cached list until Update runs again. Errors and added
 * functions cross between the calc-engine and editor types through the same pair of item-kind
 * mappings.
 */
using System;
using System.Collections.Generic;
using C1.ExpressionEditor.Engine;
using CE = C1.CalcEngine;
using EX = C1.ExpressionEditor.Engine;

namespace C1.Win.RulesManager.Model.Engine
{
    internal class ExpressionsEngine : RulesEngine, EX.IEngine, EX.IExpressionLexer
    {
        /// <summary>
        /// Provides the field names and the data source that Update copies into the item list and
        /// into the engine.
        /// </summary>
        private IRulesModel _model;
        private System.Data.DataTable _table;
        private List<EX.ExpressionItem> _eeItems;

        public ExpressionsEngine(IRulesModel model)
        {
            _model = model;
        }

        private System.Data.DataTable Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new System.Data.DataTable();
                    _table.Rows.Add(_table.NewRow());
                }
                return _table;
            }
        }

        /// <summary>
        /// Replaces the whole list, so Update must be called again after the model's fields change.
        /// Each field becomes an item whose name, syntax and description are all the field name.
        /// </summary>
        public void Update()
        {
            _eeItems = new List<EX.ExpressionItem>();
            foreach(var item in GetExpressionItems())
            {
                _eeItems.Add(ItemToEEItem(item));
            }
            var fields = _model.Fields;
            if (fields != null)
            {
                foreach (var field in fields)
                {
                    _eeItems.Add(new EX.ExpressionItem(field, field, field, EX.ItemType.Column));
                }
                // An unqualified DataSource here is the RulesEngine property, not the explicit
                // IEngine one. Assigning it triggers field registration and a reparse, and the
                // assignment happens only when the model has fields.
                DataSource = _model.DataSource;
            }
        }

        #region Implementation IEngine

        /// <summary>
        /// These explicit interface members are plain stored values, separate from the engine's own
        /// DataSource. Setting them through IEngine does not change what expressions read.
        /// </summary>
        object EX.IEngine.DataSource { get; set; }
        object EX.IEngine.ItemContext { get; set; }

        List<EX.ErrorInfo> EX.IEngine.GetErrors()
        {
            var errors = new List<EX.ErrorInfo>();
            foreach (var error in GetErrors())
            {
                // Only the position and length carry over. Every error reaches the editor typed as
                // AggregateErr, whatever its kind was in the engine.
                errors.Add(new ScriptErrorInfo(error.Position, error.Length, EX.ErrorType.AggregateErr));
            }
            return errors;
        }

        #endregion Implementation IEngine

        #region Implementation IExpressionLexer

        List<EX.ExpressionItem> EX.IExpressionLexer.GetExpressionItems()
        {
            // The first call builds the list, and later calls return the same cached instance.
            if (_eeItems == null)
            {
                Update();
            }
            return _eeItems;
        }

        /// <summary>
        /// Converts the editor's item descriptors back into calc-engine items before registering
        /// the function. The minimum and maximum argument counts pass through unchanged.
        /// </summary>
        void EX.IExpressionLexer.AddFunction(List<EX.ExpressionItem> eeItems, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            var items = new List<CE.ExpressionItem>();
            foreach (var item in eeItems)
            {
                items.Add(EEItemToItem(item));
            }
            AddFunction(items, function, minArgsCount, maxArgsCount);
        }

        private EX.ExpressionItem ItemToEEItem(CE.ExpressionItem item)
        {
            EX.ItemType type;
            switch (item.ItemType)
            {
                case CE.ItemType.Function: type = EX.ItemType.Function; break;
                case CE.ItemType.Operator: type = EX.ItemType.Operator; break;
                case CE.ItemType.Method: type = EX.ItemType.Method; break;
                case CE.ItemType.Number: type = EX.ItemType.Number; break;
                case CE.ItemType.Column: type = EX.ItemType.Column; break;
                case CE.ItemType.DateTime: type = EX.ItemType.DateTime; break;
                case CE.ItemType.String: type = EX.ItemType.String; break;
                case CE.ItemType.Constant: type = EX.ItemType.Constant; break;
                case CE.ItemType.KeyWord: type = EX.ItemType.KeyWord; break;
                // Any calc-engine kind not matched above reaches the editor as None. EEItemToItem
                // below does the same in the other direction.
                default: type = EX.ItemType.None; break;
            }
            return new EX.ExpressionItem(item.Name, item.Syntax, item.Description, type);
        }

        private CE.ExpressionItem EEItemToItem(EX.ExpressionItem item)
        {
            CE.ItemType type;
            switch (item.ItemType)
            {
                case EX.ItemType.Function: type = CE.ItemType.Function; break;
                case EX.ItemType.Operator: type = CE.ItemType.Operator; break;
                case EX.ItemType.Method: type = CE.ItemType.Method; break;
                case EX.ItemType.Number: type = CE.ItemType.Number; break;
                case EX.ItemType.Column: type = CE.ItemType.Column; break;
                case EX.ItemType.DateTime: type = CE.ItemType.DateTime; break;
                case EX.ItemType.String: type = CE.ItemType.String; break;
                case EX.ItemType.Constant: type = CE.ItemType.Constant; break;
                case EX.ItemType.KeyWord: type = CE.ItemType.KeyWord; break;
                default: type = CE.ItemType.None; break;
            }
            return new CE.ExpressionItem(item.Name, item.Syntax, item.Description, type);
        }

        #endregion Implementation IExpressionLexer
    }
}
