/*
 * Defines report parameters whose list of allowed values comes either from fixed value/label pairs
 * or from two expressions evaluated on every row of a bound data source. It also defines the
 * parameter collections, which turn edits into report-definition-changed notices, and a family of
 * script values that hold either a literal or an expression. A script value evaluates its
 * expression lazily on first read, through the script context of its owner, and keeps the result
 * until ResetValue, Deinit or Clear discards it. Owners implement IScriptContextProvider, so a
 * value can reach the report's context and report its own edits back. After rendering, the render
 * hooks call Deinit so that the next run evaluates again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Holds a parameter's allowed values as both a fixed list and a data binding; the fixed list
	/// wins whenever it has any entry.
	/// </summary>
	public class AllowedValuesDefinition : IC1Serializable
	{
	    /// <summary>
	    /// One table shared by all instances, recording how Binding and Values are written and
	    /// read.
	    /// </summary>
	    private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<AllowedValuesDefinition>
		{
			private const string c_Binding = "Binding";
			private const string c_Values = "Values";

			public PropsTable()
			{
				// Binding is written only when it has content; reading passes the existing
				// _binding to the reader, so the instance created in the constructor stays in
				// place.
				RegisterProp(c_Binding,
					(w, o) => { if (o._binding.ShouldSerialize()) w.WriteObject(c_Binding, o._binding, false, false); },
					(r, o) => r.ReadObject(o._binding));
				RegisterProp(c_Values,
					(w, o) => w.WriteCollection(c_Values, o._values, false, false, false, true),
					(r, o) => r.ReadCollection(o._values));
			}
		}

	    private ReportParameter _owner;
		private BoundLabeledValues _binding;
		private ReportLabeledValues _values;

		/// <summary>
		/// Both children are created here with this object as owner and are never reassigned, so
		/// Binding and Values never return null.
		/// </summary>
		internal AllowedValuesDefinition(ReportParameter owner)
		{
			_owner = owner;
			_binding = new BoundLabeledValues(this);
			_values = new ReportLabeledValues(this);
		}

		/// <summary>
		/// For example, a binding with no content and two fixed pairs still returns true, because
		/// the pair count is greater than zero.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return _binding.ShouldSerialize() || _values.Count > 0;
		}

		internal void Reset()
		{
			_binding.Reset();
			_values.Clear();
		}

		/// <summary>
		/// Multi-value parameters accept every value. Empty values pass only when the parameter is
		/// nullable. A string parameter with AllowBlank false drops any value whose text, as
		/// formatted by the script context, is empty.
		/// </summary>
		private bool CheckAllowedValue(ReportParameter rp, object value)
		{
			if (rp.MultiValue)
				return true;
			if (C1Document.Utils.IsEmpty(value))
				return rp.Nullable;
			if (rp.DataType == ParameterType.String && rp.AllowBlank == false && string.IsNullOrEmpty(rp.ParentReport.ScriptContext.ValueToString(value)))
				return false;
			return true;
		}

		// resolve values - create list of LabeledValues
		internal IList<LabeledValue> Resolve()
		{
			// If at least one fixed pair exists, the pairs are used and the binding is never
			// consulted, even if it is fully set.
			ReportParameter rp = Owner;

			// check if fixed pairs of <Value, Label> are defined
			if (_values.Count > 0)
			{
                List<LabeledValue> resolved = new List<LabeledValue>();
                for (int i = 0; i < _values.Count; i++)
                {
                    var item = _values[i];
                    // Clearing the cache before reading forces each expression to be evaluated
                    // again, so a pair whose value refers to another parameter sees that
                    // parameter's current value. A label is evaluated only for a value that passes
                    // the check.
                    item.Value.Deinit();
                    item.Value.ResetValue();
                    object val = item.Value.Value;
                    if (CheckAllowedValue(rp, val))
                    {
                        item.Label.Deinit();
                        item.Label.ResetValue();
                        resolved.Add(new LabeledValue(val, item.Label.Value));
                    }
                }
                return resolved;
			}

			// With no data source or a missing expression, the result is null, meaning no list is
			// defined; a data source with no rows instead returns the empty array below.
			DataSource ds = _binding.DataSource;
			if (null == ds || string.IsNullOrEmpty(_binding.ValueExpression) || string.IsNullOrEmpty(_binding.LabelExpression))
				return null;

			// The try/finally ensures the data source is closed on every path, including the early
			// return at EOF and exceptions thrown during evaluation.
			ds.Open(null);
			try
			{
                DataHandler dh = ds.DataHandler;
                dh.MoveFirst();
				if (dh.EOF())
					return new LabeledValue[0];

                var scriptContext   = Owner.ParentReport.ScriptContext;
				// The pushed scope lets identifiers in the expressions resolve against the current
				// row of dh; popping it in finally keeps the scope stack balanced.
				scriptContext.PushDataScope(new DataHandlerDataScope(dh, ds, ds.Name));
				try
				{
                    var valueExpr       = scriptContext.Parse(_binding.ValueExpression);
					var labelExpr       = scriptContext.Parse(_binding.LabelExpression);

					List<LabeledValue> resolved = new List<LabeledValue>();
					while (dh.EOF() == false)
					{
						object val;
						// Each row gives one candidate. For example, with rows valued "A", empty
						// and "B" on a non-nullable parameter, two entries result. Labels are
						// turned into text through the script context, whereas fixed pairs use the
						// label value as it is.
						scriptContext.Evaluate(valueExpr.Expression, null, out val);
						if (CheckAllowedValue(rp, val))
						{
							object lbl;
							scriptContext.Evaluate(labelExpr.Expression, null, out lbl);
							resolved.Add(new LabeledValue(val, scriptContext.ValueToString(lbl)));
						}
						dh.MoveNext();
					}
					return resolved;
				}
				finally
				{
					scriptContext.PopDataScope();
				}
			}
			finally
			{
				ds.Close();
			}
		}

		/// <summary>
		/// Copies the binding and the fixed pairs into this instance's own children; _owner is left
		/// unchanged, so the copy stays tied to this parameter.
		/// </summary>
		public void AssignFrom(AllowedValuesDefinition source)
		{
			_binding.AssignFrom(source._binding);
			_values.AssignFrom(source._values);
		}

		public ReportParameter Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Matches the case where Resolve returns null: no fixed pairs, and a binding lacking
		/// either its data source or one of its expressions.
		/// </summary>
		public bool Empty
		{
			get
			{
				return _values.Count <= 0 && (null == _binding.DataSource || string.IsNullOrEmpty(_binding.LabelExpression) || string.IsNullOrEmpty(_binding.ValueExpression));
			}
		}

		public BoundLabeledValues Binding
		{
			get { return _binding; }
		}

		public ReportLabeledValues Values
		{
			get { return _values; }
		}

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			// All properties go through the shared table, which is why ReadProp below has nothing
			// to do.
			s_PropsTable.Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
	}

	/// <summary>
	/// Adds an allowed-values definition to the base parameter and forwards name changes to the
	/// owning collection's notification.
	/// </summary>
	public class ReportParameter : Parameter, IC1Serializable
	{
	    private AllowedValuesDefinition _allowedValuesDefinition;

		private class PropsTable : Parameter.PropsTable<ReportParameter>
		{
			private const string c_AllowedValuesDefinition = "AllowedValuesDefinition";

			public PropsTable()
			{
				RegisterProp(c_AllowedValuesDefinition,
					(w, o) => w.WriteObject(c_AllowedValuesDefinition, o.AllowedValuesDefinition),
					(r, o) => r.ReadObject(o.AllowedValuesDefinition));
			}
		}

	    private static readonly PropsTable s_PropsTable = new PropsTable();

		public ReportParameter()
		{
			// Created once and never replaced; AssignFrom copies into this instance instead of
			// swapping it.
			_allowedValuesDefinition = new AllowedValuesDefinition(this);
		}

		/// <summary>
		/// These follow the ShouldSerializeXxx/ResetXxx naming pattern that the component model
		/// finds by reflection for the AllowedValuesDefinition property.
		/// </summary>
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeAllowedValuesDefinition()
		{
			return _allowedValuesDefinition.ShouldSerialize();
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private void ResetAllowedValuesDefinition()
		{
			_allowedValuesDefinition.Reset();
		}

		protected override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		protected override void SetName(string value)
		{
			base.SetName(value);
			OnPropertyChanged();
		}

		/// <summary>
		/// Notifies only when owned by a ReportParameterCollection, which itself stays silent while
		/// an update is in progress.
		/// </summary>
		protected override void OnPropertyChanged()
		{
			if (Owner is ReportParameterCollection)
				((ReportParameterCollection)Owner).OnCollectionChanged();
		}

		internal void BeforeRender()
		{
		}

		internal void AfterRender()
		{
			// Discards the cached values and compiled expressions of the fixed pairs so the next
			// render evaluates them again; the binding is not touched here.
			foreach (ReportLabeledValue lv in _allowedValuesDefinition.Values)
			{
				lv.Label.Deinit();
				lv.Value.Deinit();
			}
		}

		/// <summary>
		/// This is a text check: it looks for rp.Name as an identifier inside expressions. Literal
		/// values never count, because ScriptValue.IsParameterReferenced returns false for
		/// non-expressions.
		/// </summary>
		internal bool IsParameterReferenced(ReportParameter rp)
		{
			if (_allowedValuesDefinition.Binding.IsParameterReferenced(rp))
				return true;
			foreach (ReportLabeledValue lv in _allowedValuesDefinition.Values)
			{
				if (lv.Value.IsParameterReferenced(rp))
					return true;
				if (lv.Label.IsParameterReferenced(rp))
					return true;
			}
			return false;
		}

	    /// <summary>
	    /// Returns the other parameters of the parent report that this parameter's allowed values
	    /// refer to, excluding itself. A parent report is required, since its Parameters are
	    /// enumerated.
	    /// </summary>
	    internal List<ReportParameter> GetDependentParameters()
		{
			C1FlexReport rep = ParentReport;
			List<ReportParameter> list = new List<ReportParameter>();
			foreach (ReportParameter prm in rep.Parameters)
			{
				if (prm != this && IsParameterReferenced(prm))
					list.Add(prm);
			}
			return list;
		}

		public override object CreateSame()
		{
			return new ReportParameter();
		}

		public override void AssignFrom(object source)
		{
			base.AssignFrom(source);
			ReportParameter rp = source as ReportParameter;
			if (rp != null)
			{
				_allowedValuesDefinition.AssignFrom(rp._allowedValuesDefinition);
			}
		}

		public C1FlexReport ParentReport
		{
			get
			{
				// Null whenever the document source is not a C1FlexReport.
				return DocumentSource as C1FlexReport;
			}
		}

		[
		C1Category("Behavior"),
		C1Description("ReportParameter.AllowedValuesDefinition", "Specifies the list of available values of the report parameter .")
		]
		public AllowedValuesDefinition AllowedValuesDefinition
		{
			get { return _allowedValuesDefinition; }
		}

		public string DisplayText
		{
		    get;
		    internal set;
		}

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
	}

	/// <summary>
	/// A nesting counter blocks change notifications between BeginUpdate and EndUpdate; every
	/// insert, remove, set and clear otherwise raises OnReportDefinitionChanged on the report.
	/// </summary>
	public class ReportParameterCollection : ParameterCollection
	{
        private int _updateCounter;
		private bool Updating
		{
			get { return _updateCounter != 0; }
		}

		internal void OnCollectionChanged()
		{
            if (Updating)
                return;

			if (Report != null)
				Report.OnReportDefinitionChanged();
		}

		internal void BeginUpdate()
		{
			this._updateCounter++;
		}

		/// <summary>
		/// Decrementing back to zero raises no notification, so changes made during the update are
		/// never announced on their own.
		/// </summary>
		internal void EndUpdate()
		{
			this._updateCounter--;
		}

		/// <summary>
		/// Clears without notifying, because ClearItems runs while the counter is non-zero.
		/// </summary>
		internal void ClearInt()
		{
			BeginUpdate();
			Clear();
			EndUpdate();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnCollectionChanged();
		}

		protected override void InsertItem(int index, Parameter item)
		{
			base.InsertItem(index, item);
			OnCollectionChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnCollectionChanged();
		}

		protected override void SetItem(int index, Parameter item)
		{
			base.SetItem(index, item);
			OnCollectionChanged();
		}

		public C1FlexReport Report
		{
		    get { return Owner as C1FlexReport; }
		}

	    /// <summary>
	    /// Both indexers cast the stored item, so an item that is not a ReportParameter throws
	    /// InvalidCastException.
	    /// </summary>
	    public new ReportParameter this[int index]
			{
				get { return (ReportParameter)base[index]; }
				set { base[index] = value; }
			}

			new public ReportParameter this[string name]
			{
				get { return (ReportParameter)base[name]; }
			}
	}

	/// <summary>
	/// Pairs a name with a ScriptObjectValue. It acts as that value's script-context provider, so
	/// the value's expression is evaluated in the parent report's context and its edits notify the
	/// report.
	/// </summary>
	public class ReportParameterValue : NamedObject, IC1Serializable, IScriptContextProvider
	{
		private ScriptObjectValue _value;

		private const string c_Name = "Name";
		private const string c_Value = "Value";

		public ReportParameterValue()
		{
			// Setting Owner lets Calculate reach the report's ScriptContext and lets OnChanged
			// callbacks reach this object.
			_value = new ScriptObjectValue {Owner = this};
		}

		/// <summary>
		/// With null as the default, a literal null value is not saved.
		/// </summary>
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeValue()
		{
			return _value.ShouldSerialize(null);
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private void ResetValue()
		{
			_value.Clear();
		}

		private void OnPropertyChanged()
		{
			var report = ParentReport;
			if (report != null)
				report.OnReportDefinitionChanged();
		}

		protected override void SetName(string value)
		{
			base.SetName(value);
			OnPropertyChanged();
		}

		public override object CreateSame()
		{
			return new ReportParameterValue();
		}

		/// <summary>
		/// Does not call the base implementation; it copies Name through the setter, which raises a
		/// change notification, and then copies the value state.
		/// </summary>
		public override void AssignFrom(object source)
		{
			ReportParameterValue rp = source as ReportParameterValue;
			if (rp != null)
			{
				Name = rp.Name;
				_value.AssignFrom(rp._value);
			}
		}

		[Browsable(false)]
		public C1FlexReport ParentReport
		{
			get
			{
				// Walks value, then collection, then the collection's owner, then the report; the
				// result is null if any link is missing.
				return Owner != null && Owner.Owner != null ? Owner.Owner.Report : null;
			}
		}

		[Browsable(false)]
		public new ReportParameterValues Owner
		{
			get { return (ReportParameterValues) base.Owner; }
		}

		public ScriptObjectValue Value
		{
			get { return _value; }
			// SetProp throws on null and treats only the same instance as equal, since ScriptValue
			// does not override Equals; any other instance is copied in by AssignFrom, and the
			// Owner of _value is kept.
			set
			{
				if (!_value.SetProp(value))
					return;
				OnPropertyChanged();
			}
		}

		ScriptEngine.ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get
			{
				C1FlexReport fr = ParentReport;
				// Null when detached from a report.
				return fr == null ? null : fr.ScriptContext;
			}
		}

		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
		}

		/// <summary>
		/// Name is written only when non-empty, and Value only when it differs from null or is a
		/// non-empty expression.
		/// </summary>
		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			writer.WriteIfNotNullOrEmpty(c_Name, Name);
			if (_value.ShouldSerialize(null))
				writer.WriteObject(c_Value, _value);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			// Property names other than Name and Value are ignored by this switch.
			while (reader.ReadProp())
			{
				switch (reader.PropName)
				{
				case c_Name:
					Name = reader.ReadString();
					break;
				case c_Value:
					reader.ReadObject(_value);
					break;
				}
			}
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
	}

	public class ReportParameterValues : ReportNamedCollection<ReportParameterValue>
	{
        public IReportParameterValuesOwner Owner
        {
            get {return (IReportParameterValuesOwner)base.Owner;}
            internal set {base.Owner = value;}
        }

	    public override C1FlexReport Report
		{
			get { return Owner == null ? null : Owner.Report; }
		}

		/// <summary>
		/// Deinit also drops the compiled expression and the failure flag, while ResetState only
		/// clears the cached results and keeps the compiled form, except for two-pass expressions.
		/// </summary>
		internal void AfterRender()
		{
            foreach (ReportParameterValue v in this)
			{
				v.Value.Deinit();
			}
		}

        internal void ResetState()
        {
            foreach (ReportParameterValue v in this)
            {
                v.Value.ResetValue();
            }
        }
	}

	/// <summary>
	/// A value is either a literal or expression text. _hasValue marks whether _value is current,
	/// the Value getter computes it on demand, and every edit calls the owner's OnChanged.
	/// </summary>
	public abstract class ScriptValue<T> : IC1Serializable, ScriptEngine.IScriptValue, ScriptEngine.IReadonlyScriptValue
	{
		/// <summary>
		/// The "=" prefix marks an expression in text form; "'" placed before "=" marks a literal
		/// that merely starts with "=".
		/// </summary>
		internal static string s_ExpressionPrefix = "=";
		internal static string s_SpecialPrefix = "'";

		private IScriptContextProvider _owner;
		private bool _isExpression;
		private bool _hasValue;
		private string _expression;
		private ScriptEngine.ExpressionInfo _compiledExpression;
		/// <summary>
		/// Once parsing fails, Calculate returns default(T) without parsing again until Expression
		/// is set or Deinit, Clear or deserialization resets the flag.
		/// </summary>
		private bool _compilationFailed;

		internal T _value;

		internal const string c_propExpression = "Expression";
		internal const string c_propValue = "Value";

		internal ScriptValue()
		{
			_isExpression = false;
			_hasValue = true;
			_value = default(T);
		}

		private void OnChanged()
		{
			if (_owner != null)
				_owner.OnChanged(this);
		}

		internal virtual T ObjectToValue(object value)
		{
			return (T)value;
		}

		internal bool IsParameterReferenced(ReportParameter rp)
		{
			return _isExpression && StringParser.ContainsIdent(_expression, rp.Name);
		}

		internal void Deinit()
		{
			ResetValue();
			_compiledExpression = null;
			_compilationFailed = false;
		}

		/// <summary>
		/// Has no effect on literals. For an expression, it marks the result stale, and a two-pass
		/// expression also loses its compiled form so it is parsed again.
		/// </summary>
		internal void ResetValue()
		{
			if (_isExpression)
			{
				_hasValue = false;
				_value = default(T);
                if (DependOnTwoPassIdentifiers)
				{
					_compiledExpression = null;
				}
			}
		}

		internal void Clear()
		{
			_expression = null;
			_compiledExpression = null;
			_compilationFailed = false;
			_isExpression = false;
			_hasValue = true;
			_value = default(T);
		}

		internal bool SetProp(ScriptValue<T> value)
		{
			if (value == null)
				throw new ArgumentException();

			if (Equals(value))
				return false;

			AssignFrom(value);
			return true;
		}

		/// <summary>
		/// A literal is compared with defValue by the subclass; an expression is saved whenever its
		/// text is non-empty, so an expression with null text is not saved.
		/// </summary>
		internal bool ShouldSerialize(T defValue)
		{
            if (_isExpression == false)
				return ShouldSerializeValue(defValue);

			return string.IsNullOrEmpty(_expression) == false;
		}

		/// <summary>
		/// Every branch ends with _hasValue true, so failures are cached too. For example, if a
		/// parse returns null, the value stays default(T) and later reads do not parse again.
		/// </summary>
		internal void Calculate()
		{
			if (_owner == null || string.IsNullOrEmpty(_expression))
			{
				_value = default(T);
			}
			else if (_compilationFailed)
			{
				_value = default(T);
			}
			else
			{
                // Two-pass expressions are parsed again on every calculation; others are parsed
                // once and reused.
                if (_compiledExpression == null || _compiledExpression.DependOnTwoPassIdentifiers)
				{
					_compiledExpression = _owner.ScriptContext.Parse(_expression);
					if (_compiledExpression == null)
					{
						_compilationFailed = true;
						_value = default(T);
						_hasValue = true;
						return;
					}
				}

				object val;
				// default(T) is given to Evaluate as the fallback; the result is then converted by
				// ObjectToValue, which throws in ScriptEnumValue for values that cannot be
				// converted.
				_owner.ScriptContext.Evaluate(_compiledExpression.Expression, default(T), out val);
				_value = ObjectToValue(val);
			}
			_hasValue = true;
		}

		internal IScriptContextProvider Owner
		{
			set { _owner = value; }
			get { return _owner; }
		}

        internal bool DependOnTwoPassIdentifiers
		{
			get { return _compiledExpression != null && _compiledExpression.DependOnTwoPassIdentifiers; }
		}

		internal ScriptEngine.Expression CompiledExpression
		{
			get
			{
				// Valid only after Calculate has compiled the expression; _compiledExpression is
				// null before that and after Deinit, Clear or a change to Expression.
				return _compiledExpression.Expression;
			}
		}

		internal abstract string ValueToString(T value);
		internal abstract bool ShouldSerializeValue(T defValue);
		internal abstract void SerializeValue(C1WriterBase writer);
		internal abstract T DeserializeValue(C1ReaderBase reader);

		/// <summary>
		/// The owner and the compiled expression are not copied, so the target parses the
		/// expression again in its own owner's context.
		/// </summary>
		public void AssignFrom(ScriptValue<T> source)
		{
			_isExpression = source._isExpression;
			_hasValue = source._hasValue;
			_expression = source._expression;
			_compilationFailed = source._compilationFailed;
			_value = source._value;
			_compiledExpression = null;
		}

		/// <summary>
		/// Produces the text form. For example, the expression "A+1" gives "=A+1", and for
		/// ScriptStringValue the literal "=x" gives "'=x".
		/// </summary>
		public override string ToString()
		{
			if (_isExpression == false)
			{
				return ValueToString(_value);
			}
			else
			{
				return s_ExpressionPrefix + _expression;
			}
		}

		public bool IsExpression
		{
			get { return _isExpression; }
			// Turning expression mode on discards the cached value but keeps _expression; turning
			// it off changes only the flag.
			set
			{
				if(_isExpression == value)
					return;

				_isExpression = value;
				if (_isExpression)
				{
					_value = default(T);
					_hasValue = false;
				}
				OnChanged();
			}
		}

		public string Expression
		{
			get { return _expression; }
			set
			{
				// Assigning the same text while already in expression mode is ignored; any other
				// assignment switches to expression mode and invalidates the cache.
				if(_isExpression && _expression == value)
					return;

				_expression = value;
				_compiledExpression = null;
				_compilationFailed = false;
				_hasValue = false;
				_isExpression = true;
				_value = default(T);
				OnChanged();
			}
		}

		/// <summary>
		/// Reading may trigger Calculate, and with it a parse and an evaluation through the owner's
		/// script context.
		/// </summary>
		public T Value
		{
			get
			{
				if (_hasValue == false)
				{
					Calculate();
				}
				return _value;
			}
			set
			{
				// Assigning a literal equal to the current one does nothing. Otherwise the value
				// switches to literal mode; the old expression text is kept but no longer used.
				if(_isExpression == false && C1Document.Utils.AreObjectsEqual(_value, value))
					return;

				_hasValue = true;
				_isExpression = false;
				_value = value;
				OnChanged();
			}
		}
		
		public string ValueAsString
		{
			get { return ValueToString(Value); }
		}

		public static implicit operator string(ScriptValue<T> value)
		{
			return value.ToString();
		}

		// IC1Serializable implementation

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			if (_isExpression)
			{
				writer.WriteString(c_propExpression, _expression);
			}
			else
			{
				SerializeValue(writer);
			}
		}

		/// <summary>
		/// Reads a single property: "Expression" sets expression mode, and any other name is
		/// treated as the serialized literal.
		/// </summary>
		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			if (reader.ReadProp() == false)
				return;
			if (reader.PropName == c_propExpression)
			{
				_expression = reader.ReadString();
				_isExpression = true;
				_hasValue = false;
				_value = default(T);
			}
			else
			{
				_value = DeserializeValue(reader);
				_isExpression = false;
				_hasValue = true;
				_expression = null;
			}
			_compiledExpression = null;
			_compilationFailed = false;
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}

		// ScriptEngine.IScriptValue & ScriptEngine.IReadonlyScriptValue

		#region IScriptValue implementation

		void ScriptEngine.IScriptValue.SetValue(object value, ScriptEngine.ScriptEngine scriptEngine)
		{
			// A string starting with "=" becomes an expression, so "=A+1" gives Expression "A+1";
			// the "'" escape is not handled here, so "'=x" becomes a literal through
			// ObjectToValue.
			string s = value as string;
			if (string.IsNullOrEmpty(s) == false && s.StartsWith(s_ExpressionPrefix))
			{
				Expression = s.Substring(1);
			}
			else
			{
				Value = ObjectToValue(value);
			}
		}

		object ScriptEngine.IReadonlyScriptValue.GetValue()
		{
			return Value;
		}
		#endregion
	}

	public class ScriptStringValue : ScriptValue<string>
	{
		/// <summary>
		/// Escapes a leading "=", so the literal "=5" is shown as "'=5" and is read back as a
		/// literal, not as an expression.
		/// </summary>
		internal override string ValueToString(string value)
		{
			if (string.IsNullOrEmpty(value))
				return value;
			if (value.StartsWith(s_ExpressionPrefix))
				return s_SpecialPrefix + value;
			return value;
		}

		internal override string ObjectToValue(object value)
		{
			if (value == null)
				return null;
			return value.ToString();
		}

		/// <summary>
		/// With an empty default, any non-empty value is saved; otherwise a value is saved only
		/// when it differs, so "Arial" against the default "Arial" is skipped.
		/// </summary>
		internal override bool ShouldSerializeValue(string defValue)
		{
			return string.IsNullOrEmpty(defValue)
				? string.IsNullOrEmpty(_value) == false
				: _value != defValue;
		}

		internal override void SerializeValue(C1WriterBase writer)
		{
			writer.WriteString(c_propValue, _value);
		}

		internal override string DeserializeValue(C1ReaderBase reader)
		{
			return reader.ReadString();
		}

		/// <summary>
		/// "" gives an empty literal, "=A" gives the expression "A", "'=A" gives the literal "=A",
		/// and any other text gives a plain literal.
		/// </summary>
		public static implicit operator ScriptStringValue(string value)
		{
			if (string.IsNullOrEmpty(value))
				return new ScriptStringValue();
			if (value.StartsWith(s_ExpressionPrefix))
				return new ScriptStringValue {Expression = value.Substring(1)};
			if (value.StartsWith(s_SpecialPrefix + s_ExpressionPrefix))
				return new ScriptStringValue {Value = value.Substring(1)};
			return new ScriptStringValue {Value = value};
		}
	}

	public class ScriptObjectValue : ScriptValue<object>
	{
		/// <summary>
		/// Formats with the invariant culture, so the text does not depend on the machine's
		/// regional settings.
		/// </summary>
		internal override string ValueToString(object value)
		{
			if (value == null)
				return null;
			return ScriptEngine.ScriptEngineContext.ValueToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal override object ObjectToValue(object value)
		{
			return value;
		}

		internal override bool ShouldSerializeValue(object defValue)
		{
			return C1Document.Utils.AreObjectsEqual(_value, defValue) == false;
		}

		internal override void SerializeValue(C1WriterBase writer)
		{
			writer.WriteObject(c_propValue, _value, false, true, false);
		}

		internal override object DeserializeValue(C1ReaderBase reader)
		{
			return reader.ReadObject();
		}

		public static implicit operator ScriptObjectValue(string value)
		{
			if (string.IsNullOrEmpty(value))
				return new ScriptObjectValue();
			if (value.StartsWith(s_ExpressionPrefix))
				return new ScriptObjectValue {Expression = value.Substring(1)};
			if (value.StartsWith(s_SpecialPrefix + s_ExpressionPrefix))
				return new ScriptObjectValue {Value = value.Substring(1)};
			return new ScriptObjectValue {Value = value};
		}
	}

	public class ScriptEnumValue<T> : ScriptValue<T> where T: struct
	{
		internal override string ValueToString(T value)
		{
			return value.ToString();
		}

		/// <summary>
		/// Tries three conversions in order: an existing T, a case-insensitive member name, and a
		/// number truncated to int that must be a defined member. For example, 2.7 becomes 2 when 2
		/// is defined; anything else throws.
		/// </summary>
		internal override T ObjectToValue(object value)
		{
			if (value is T)
				return (T)value;
			string s = value as string;
			if (s != null)
			{
				T val;
				if (Enum.TryParse(s, true, out val))
					return val;
				throw new Exception(string.Format(C1Document.Strings.InvalidString, s, typeof(T)));
			}
			double d;
			if (C1Document.Utils.TryAsNumber(value, out d))
			{
				int code = (int)d;
				if (Enum.IsDefined(typeof(T), code))
					return (T)Enum.ToObject(typeof(T), code);
			}
			throw new Exception(string.Format(Strings.InvalidValue, C1Document.Utils.ValueToString(value), typeof(T)));
		}

		internal override bool ShouldSerializeValue(T defValue)
		{
			return _value.Equals(defValue) == false;
		}

		internal override void SerializeValue(C1WriterBase writer)
		{
			writer.WriteObject(c_propValue, _value, false, true, false);
		}

		internal override T DeserializeValue(C1ReaderBase reader)
		{
			return (T)reader.ReadObject();
		}

		/// <summary>
		/// Empty text throws. Unlike ObjectToValue, the name is parsed case-sensitively; a numeric
		/// string is still accepted by Enum.TryParse.
		/// </summary>
		public static implicit operator ScriptEnumValue<T>(string value)
		{
			if (string.IsNullOrEmpty(value))
				throw new Exception(string.Format(C1Document.Strings.InvalidString, value, typeof(T)));

			if (value.StartsWith(s_ExpressionPrefix))
				return new ScriptEnumValue<T> { Expression = value.Substring(1) };

			T val;
			if (Enum.TryParse(value, out val))
				return new ScriptEnumValue<T> { Value = val };

			throw new Exception(string.Format(C1Document.Strings.InvalidString, value, typeof(T)));
		}

		public static implicit operator ScriptEnumValue<T>(T value)
		{
			return new ScriptEnumValue<T> { Value = value };
		}
	}
}
