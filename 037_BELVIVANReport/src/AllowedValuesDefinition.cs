/*
 * Holds the allowed values of a report parameter, either as a static list of labeled script values
 * or as a binding to a data source with value and label expressions. Resolve turns them into a
 * plain list of LabeledValue. The static list wins whenever it has items, and the binding is used
 * only when the list is empty and the binding has a data source and both expressions. Every
 * candidate value is checked against the owning parameter's MultiValue, Nullable, AllowBlank and
 * DataType settings before it is kept. Serialization goes through one shared static props table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELVIVAN.Report.ScriptEngine;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents serializable definition of allowed values for report parameter.
    /// </summary>
    public class AllowedValuesDefinition : IC1Serializable
    {
        /// <summary>
        /// One table is shared by every instance and maps each property name to a writer and a
        /// reader delegate, which receive the instance as o.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<AllowedValuesDefinition>
        {
            private const string c_Binding = "Binding";
            private const string c_Values = "Values";


            public PropsTable()
            {
                // The binding is written only when its own ShouldSerialize says so, so an unset
                // binding leaves no entry. On read, the existing binding object is filled in place
                // rather than replaced.
                RegisterProp(c_Binding,
                    (w, o) =>
                    {
                        if (o._binding.ShouldSerialize())
                        {
                            w.WriteObject(c_Binding, o._binding, false, false);
                        }
                    },
                    (r, o) => r.ReadObject(o._binding));

                // The values collection goes to WriteCollection without a check of its own and is
                // read back into the existing _values instance.
                RegisterProp(c_Values,
                    (w, o) => w.WriteCollection(c_Values, o._values, false, false, false, true),
                    (r, o) => r.ReadCollection(o._values));
            }
        }

        private ReportParameter _owner;
        private BoundLabeledValues _binding;
        private ReportLabeledValues _values;

        /// <summary>
        /// Both child objects get this definition as their owner and are assigned only here, so
        /// they are not replaced during the definition's life.
        /// </summary>
        internal AllowedValuesDefinition(ReportParameter owner)
        {
            _owner = owner;
            _binding = new BoundLabeledValues(this);
            _values = new ReportLabeledValues(this);
        }

        /// <summary>
        /// True if either source holds data: a binding that wants saving, or at least one static
        /// item.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return _binding.ShouldSerialize() || _values.Count > 0;
        }

        /// <summary>
        /// Clears both sources: the binding through its own Reset and the static list by removing
        /// all items.
        /// </summary>
        internal void Reset()
        {
            _binding.Reset();
            _values.Clear();
        }

        /// <summary>
        /// An empty value is kept only for a nullable parameter, and a multi-value parameter
        /// accepts anything before that check. A string parameter that forbids blanks drops a value
        /// whose script-context string form is null or empty. Everything else passes.
        /// </summary>
        private bool CheckAllowedValue(ReportParameter rp, object value)
        {
            if (rp.MultiValue)
                return true;
            if (Utils.IsEmpty(value))
                return rp.Nullable;
            if (rp.DataType == ParameterType.String && !rp.AllowBlank && string.IsNullOrEmpty(rp.ParentReport.ScriptContext.ValueToString(value)))
                return false;
            return true;
        }

        /// <summary>
        /// Returns the filtered static list when it has items, null when the binding is incomplete,
        /// and an empty array when the bound data has no rows. Otherwise it returns one entry per
        /// row whose value passes CheckAllowedValue.
        /// </summary>
        internal IList<LabeledValue> Resolve()
        {
            ReportParameter rp = Owner;
            // first, check static list
            if (_values.Count > 0)
            {
                List<LabeledValue> res = new List<LabeledValue>();
                for (int i = 0; i < _values.Count; i++)
                {
                    var item = _values[i];
                    // Deinit then ResetValue drop any cached result and compiled expression, so an
                    // expression item is evaluated afresh on the Value read below.
                    item.Value.Deinit();
                    item.Value.ResetValue();
                    var value = item.Value.Value;
                    if (CheckAllowedValue(rp, value))
                    {
                        // The label is refreshed the same way, but only for items whose value
                        // passed, so a rejected item never evaluates its label.
                        item.Label.Deinit();
                        item.Label.ResetValue();
                        res.Add(new LabeledValue(value, item.Label.Value));
                    }
                }
                return res;
            }
            // then, use binding
            DataSource binding = _binding.DataSource;
            // An incomplete binding returns null here, whereas a complete binding over no rows
            // returns an empty array.
            if (binding == null
                || string.IsNullOrEmpty(_binding.ValueExpression)
                || string.IsNullOrEmpty(_binding.LabelExpression))
                return null;

            // The source is closed in the outer finally on every path out, including the early
            // return for no rows and any exception from parsing or evaluation.
            binding.Open(null);
            try
            {
                var dh = binding.DataHandler;
                dh.MoveFirst();
                if (dh.EOF())
                    return new LabeledValue[0];
                var sc = rp.ParentReport.ScriptContext;
                // The data scope lets the expressions read the current row and is pushed only once
                // rows exist. The inner finally pops it before the source closes.
                sc.PushDataScope(new DataHandlerDataScope(dh, binding, binding.Name));
                try
                {
                    // Both expressions are parsed once and then evaluated for each row as the
                    // handler moves.
                    ExpressionInfo e1 = sc.Parse(_binding.ValueExpression);
                    ExpressionInfo e2 = sc.Parse(_binding.LabelExpression);
                    List<LabeledValue> lv = new List<LabeledValue>();
                    while (!dh.EOF())
                    {
                        object value;
                        // The value is evaluated first, and the label only when the value is kept.
                        // The label is stored as its script-context string form.
                        sc.Evaluate(e1.Expression, null, out value);
                        if (CheckAllowedValue(rp, value))
                        {
                            object label;
                            sc.Evaluate(e2.Expression, null, out label);
                            lv.Add(new LabeledValue(value, sc.ValueToString(label)));
                        }
                        // MoveNext also runs for rejected rows, so skipping a row does not stall
                        // the loop.
                        dh.MoveNext();
                    }
                    return lv;
                }
                finally
                {
                    sc.PopDataScope();
                }
            }
            finally
            {
                binding.Close();
            }
        }

        #region IC1Serialize
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            s_PropsTable.Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            s_PropsTable.Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
        #endregion // IC1Serializable

        /// <summary>
        /// Assigns properties of another instance to this one.
        /// </summary>
        /// <param name="source">Source instance</param>
        public void AssignFrom(AllowedValuesDefinition source)
        {
            // Copies both sources, while the owner stays unchanged, so the copy still belongs to
            // this definition's parameter.
            _binding.AssignFrom(source._binding);
            _values.AssignFrom(source._values);
        }

        /// <summary>
        /// Gets parameter to which this definition belongs to.
        /// </summary>
        public ReportParameter Owner
        {
            get { return _owner; }
        }
        /// <summary>
        /// Gets whether definition is empty.
        /// </summary>
        public bool Empty
        {
            // Matches the condition under which Resolve returns null: no static items, and a
            // binding without a data source or without either expression.
            get { return _values.Count <= 0 && (_binding.DataSource == null || string.IsNullOrEmpty(_binding.LabelExpression) || string.IsNullOrEmpty(_binding.ValueExpression)); }
        }
        /// <summary>
        /// Gets binding used to populate allowed values.
        /// </summary>
        public BoundLabeledValues Binding
        {
            get { return _binding; }
        }
        /// <summary>
        /// Gets a list of allowed values and corresponding labels. Static version.
        /// </summary>
        public ReportLabeledValues Values
        {
            get { return _values; }
        }
    }
}
