/*
 * The Filter setter treats blank text as no filter and parses non-blank text once into an
 * expression. PassesFilter stores the item on the engine's Object property and then evaluates that
 * expression. Property references in the expression are resolved against that item through the
 * supplied getter or a reflection default. The item is shared state on the engine, so evaluating
 * one item must finish before the next one is set.
 */
using System;
using System.Linq;
using C1.Silverlight.Data;

namespace C1.LiveLinq.Utils.DataBinding
{
    // the getPropertyValue function arguments are (object item, string path)

    // this class supports a mini-expression language used for binding filtering.
    // It uses the shared Expression engine from "C1.(Silverlight.|WinRT.XAML)Data".

    class StringFilter
    {
        private Expression _expression;
        private Engine _engine;
        private string _filter;

        public StringFilter(Func<object, string, object> getPropertyValue)
        {
            // The default getter looks up a public property by name on the item's runtime type. A
            // null item, a missing property or an indexer each yield null.
            if (getPropertyValue == null)
                getPropertyValue = (obj, prop) =>
                {
                    if (obj == null)
                        return null;

                    var property = obj.GetType().GetProperty(prop);
                    if (property == null || property.GetIndexParameters().Any())
                        return null;

                    return property.GetValue(obj, null);
                };

            _engine = new Engine(getPropertyValue);
        }

        public string Filter
        {
            get { return _filter; }
            set
            {
                // Whitespace-only text such as "  " is stored as null and clears the expression,
                // so every item passes.
                if (string.IsNullOrWhiteSpace(value))
                    value = null;

                _filter = value;
                _expression = value != null ? _engine.ParseExpression(value) : null;
            }
        }

        public bool PassesFilter(object item)
        {
            if (_expression == null)
                return true;

            _engine.Object = item;
            // Only a result equal to boxed true passes. For example, false, null or the number 1
            // all reject the item.
            return object.Equals(true, _expression.Evaluate());
        }

        private class Engine : ExpressionEngine
        {
            private readonly Func<object, string, object> _getPropertyValue;
            public object Object { get; set; }

            public Engine(Func<object, string, object> getPropertyValue)
            {
                _getPropertyValue = getPropertyValue;
            }

            /// <summary>
            /// Names are not resolved here. Values are fetched later in GetObjectValue from the
            /// current Object, using the text of the expression's UserObject as the path.
            /// </summary>
            internal override object GetObjectByName(string name)
            {
                return name;
            }

            internal override object GetObjectValue(UserExpression expr)
            {
                return _getPropertyValue(Object, expr.UserObject.ToString());
            }
        }
    }
}
