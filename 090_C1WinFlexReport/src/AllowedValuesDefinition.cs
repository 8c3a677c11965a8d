/*
 * Produces the list of value/label pairs a report parameter may take, either from a static list of
 * script values or by walking a data source with a value expression and a label expression.
 * Resolve uses the static list whenever it has any items and falls back to the binding only when
 * it is empty. Every candidate value passes through CheckAllowedValue, which reads the owning
 * parameter's MultiValue, Nullable, DataType and AllowBlank settings. Serialization goes through
 * one shared props table that writes the binding only when it has something to save.
 */
using System;
using System.Collections.Generic;
using SmartAssembly.Attributes;
using C1.Win.Document;
using C1.Win.Document.DocGen;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Defines the list of the avaiable values of the <see cref="ReportParameter"/>.
    /// </summary>
    public class AllowedValuesDefinition : IC1Serializable
    {
        #region Properties

        /// <summary>
        /// The parameter whose settings decide which resolved values are kept; Resolve also reaches
        /// the report's script context through it.
        /// </summary>
        private ReportParameter _owner;
        private BoundLabeledValues _binding;
        private ReportLabeledValues _values;

        /// <summary>
        /// Both child objects are created with this instance as their owner, so they can reach the
        /// parameter and its report.
        /// </summary>
        internal AllowedValuesDefinition(ReportParameter owner)
        {
            _owner = owner;
            _binding = new BoundLabeledValues(this);
            _values = new ReportLabeledValues(this);
        }

        #endregion
        #region Serialization

        /// <summary>
        /// True when either source is set: a binding that wants saving or at least one static
        /// value.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return _binding.ShouldSerialize()
                || _values.Count > 0;
        }

        internal void Reset()
        {
            _binding.Reset();
            _values.Clear();
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();        

        private class PropsTable : C1PropsTable<AllowedValuesDefinition>
        {
            private const string c_Binding = "Binding";
            private const string c_Values = "Values";

            public PropsTable()
            {
                RegisterProp(
                    c_Binding,
                    (w, o) =>
                    {
                        // Mirrors ShouldSerialize so an unset binding leaves no entry in the
                        // output.
                        if (o._binding.ShouldSerialize())
                        {
                            w.WriteObject(c_Binding, o._binding);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._binding);
                    });
                RegisterProp(
                    c_Values,
                    (w, o) =>
                    {
                        w.WriteCollection(c_Values, o._values, false, false, false, true);
                    },
                    (r, o) =>
                    {
                        r.ReadCollection(o._values);
                    });
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Multi-value parameters accept anything, including null. For a single-value parameter an
        /// empty value is accepted only when it is Nullable. A non-empty value of a String
        /// parameter with AllowBlank off is still rejected when its script-context string form is
        /// null or empty. Anything else passes.
        /// </summary>
        private bool CheckAllowedValue(ReportParameter rp, object value)
        {
            if (rp.MultiValue)
            {
                // for multi-value parameters last selected value can be "null" as far as there are other "non-null" selected
                return true;
            }
            else
            {
                if (Utils.IsEmpty(value))
                {
                    // for "null" values allowed values list can be empty only if current parameter is "Nullable"
                    return rp.Nullable;
                }
            }

            // Parameter can't be "" if AllowBlank is false.
            if (rp.DataType == ParameterType.String && !rp.AllowBlank && string.IsNullOrEmpty(rp.ParentReport.ScriptContext.ValueToString(value)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when neither the static list nor a complete binding defines values, an
        /// empty array when the bound source has no rows, and otherwise the accepted pairs in
        /// source order.
        /// </summary>
        internal IList<C1.Win.Document.LabeledValue> Resolve()
        {
            ReportParameter rp = Owner;
            
            if (_values.Count > 0)
            {
                List<C1.Win.Document.LabeledValue> list = new List<C1.Win.Document.LabeledValue>();
                for (int i = 0; i < _values.Count; i++)
                {
                    var item = _values[i];
                    // Deinit then ResetValue drop the cached result and compiled form, so an
                    // expression item is evaluated again against the current script state when
                    // Value is read below; literal items keep their value.
                    item.Value.Deinit();
                    item.Value.ResetValue();
                    object value = item.Value.Value;
                    
                    if (CheckAllowedValue(rp, value))
                    {
                        // The label is evaluated only for values that pass the check.
                        item.Label.Deinit();
                        item.Label.ResetValue();
                        list.Add(new C1.Win.Document.LabeledValue(value, item.Label.Value));
                    }
                }

                return list;
            }

            DataSource ds = _binding.DataSource;

            // These are the same conditions under which Empty reports true, so Empty predicts a
            // null result here.
            if (ds == null || string.IsNullOrEmpty(_binding.ValueExpression) || string.IsNullOrEmpty(_binding.LabelExpression))
            {
                return null;
            }

            // Closed in the outer finally, after the data scope has been popped in the inner one.
            ds.Open(null);

            try
            {
                DataHandler dh = ds.DataHandler;
                dh.MoveFirst();
                if (dh.EOF())
                {
                    // Distinguishes a bound source with no rows from the null returned when no
                    // binding is configured.
                    return new C1.Win.Document.LabeledValue[0];
                }

                ReportScriptContextBase sc = Owner.ParentReport.ScriptContext; ;
                // Makes the expressions read fields of the handler's current row; each MoveNext
                // below shifts what they see.
                sc.PushDataScope(new DataHandlerDataScope(dh, ds, ds.Name));
                try
                {
                    // Both expressions are parsed once and then evaluated for every row.
                    ExpressionInfo vexpr = sc.Parse(_binding.ValueExpression);
                    ExpressionInfo lexpr = sc.Parse(_binding.LabelExpression);

                    List<C1.Win.Document.LabeledValue> list = new List<C1.Win.Document.LabeledValue>();
                    while (!dh.EOF())
                    {
                        sc.Evaluate(vexpr.Expression, null, out object value);
                        if (CheckAllowedValue(rp, value))
                        {
                            sc.Evaluate(lexpr.Expression, null, out object label);
                            // Labels of any type are turned into strings through the script
                            // context.
                            list.Add(new C1.Win.Document.LabeledValue(value, sc.ValueToString(label)));
                        }

                        dh.MoveNext();
                    }

                    return list;
                }
                finally
                {
                    sc.PopDataScope();
                }
            }
            finally
            {
                ds.Close();
            }
        }

        #endregion
        #region Object Model
        
        /// <summary>
        /// Assigns properties from another object to this object.
        /// </summary>
        public void AssignFrom(AllowedValuesDefinition source)
        {
            // Only the contents are copied; this instance keeps its own owner.
            _binding.AssignFrom(source._binding);
            _values.AssignFrom(source._values);
        }
        

        /// <summary>
        /// Gets the owner parameter.
        /// </summary>
        public ReportParameter Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the list of available parameter values is empty.
        /// </summary>
        public bool Empty
        {
            get 
            { 
                return _values.Count <= 0
                    && (_binding.DataSource == null 
                    || string.IsNullOrEmpty(_binding.LabelExpression) 
                    || string.IsNullOrEmpty(_binding.ValueExpression));
            }
        }

        /// <summary>
        /// Binds data values to the parameter values and labels.
        /// </summary>
        public BoundLabeledValues Binding
        {
            get
            {
                return _binding;
            }
        }

        /// <summary>
        /// Provides the static list of the available values of the parameter.
        /// </summary>
        public ReportLabeledValues Values
        {
            get
            {
                return _values;
            }
        }

        #endregion

        #region IC1Serializable Members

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

        #endregion
    }
}
