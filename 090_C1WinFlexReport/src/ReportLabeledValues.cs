using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents item in a collection of label-value pairs.
	/// </summary>
	public class ReportLabeledValue : IOwnedObject, ICloneableObject, IC1Serializable, IScriptContextProvider
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ReportLabeledValue "/> class.
		/// </summary>
		public ReportLabeledValue()
		{
			// Each expression is owned by this pair so that edits reach OnChanged and script
			// context lookups resolve through the parent report.
			_value = new ScriptObjectValue();
            _value.Owner = this;
			_label = new ScriptStringValue();
            _label.Owner = this;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportLabeledValue "/> class with specified value and label.
        /// </summary>
        /// <param name="value">Expression defining value.</param>
        /// <param name="label">Expression defining label.</param>
        public ReportLabeledValue(object value, string label) : this ()
        {
            // Assigns the contained expression values directly; OnPropertyChanged is not called.
            _value.Value = value;
            _label.Value = label;
        }
        #endregion constructors

        #region internal methods
        /// <summary>
        /// Does nothing while the pair is detached from a collection or report.
        /// </summary>
        internal void OnPropertyChanged()
        {
            C1FlexReport rep = ParentReport;
            if (rep != null)
                rep.OnReportDefinitionChanged();
        }

        #endregion internal methods

        #region public methods

        /// <summary>
        /// Assigns values from source to this <see cref="ReportLabeledValue"/>.
        /// </summary>
        /// <param name="source">Source to assign from.</param>
        public void AssignFrom(ReportLabeledValue source)
        {
            // Copies into the existing expression objects instead of replacing them, so their
            // Owner links to this pair stay intact.
            _value.AssignFrom(source._value);
            _label.AssignFrom(source._label);
        }
        #endregion public methods

        #region public properties

        #region explicit interface realization
        object IOwnedObject.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				// Throws InvalidCastException if the owner is anything other than
				// ReportLabeledValues.
				_owner = (ReportLabeledValues)value;
			}
		}
		#endregion explicit interface realization

		/// <summary>
		/// Gets the <see cref="ReportLabeledValues"/> collection.
		/// </summary>
		public ReportLabeledValues Owner
		{
			get { return _owner; }
		}
		/// <summary>
		/// Gets the <see cref="ReportParameter"/> related to the this <see cref="ReportLabeledValue"/>.
		/// </summary>
		public ReportParameter Parameter
		{
            // Throws NullReferenceException if the pair has no owning collection; ParentReport
            // checks for null, this does not.
            get { return _owner.Owner.Owner; }
		}

		/// <summary>
		/// Gets the <see cref="C1FlexReport"/> related to this parameter.
		/// </summary>
		public C1FlexReport ParentReport
		{
			get
			{
                if (_owner != null)
                    return _owner.Report;
				return null;
			}
		}
        /// <summary>
        /// Gets or sets an expression to calculate value.
        /// </summary>
        public ScriptObjectValue Value
		{
			get { return _value; }
			set
			{
				// Raises a change notification only when SetProp reports the value actually
				// changed.
				if (_value.SetProp(value))
					OnPropertyChanged();
			}
		}
        /// <summary>
        /// Gets or sets an expression to calculate label.
        /// </summary>
        public ScriptStringValue Label
		{
			get { return _label; }
			set
			{
				if (_label.SetProp(value))
					OnPropertyChanged();
			}
		}
        #endregion public properties

        #region non public members
        private ReportLabeledValues _owner;
		private ScriptObjectValue _value;
		private ScriptStringValue _label;
		#endregion non public members

		#region ICloneableObject
		/// <summary>
		/// Returns an empty pair; ICloneableObject.AssignFrom fills it in afterwards.
		/// </summary>
		object ICloneableObject.CreateSame()
		{
			return new ReportLabeledValue();
		}

		void ICloneableObject.AssignFrom(object source)
		{
			AssignFrom((ReportLabeledValue)source);
		}
		#endregion ICloneableObject

		#region IC1Serializable

		/// <summary>
		/// Property names written here must match those registered in PropsTable for loading to
		/// work.
		/// </summary>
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
            // empty, but still here to comply with IC1Serializable
        }
        #endregion IC1Serializable

        #region IScriptContextProvider
        ReportScriptContextBase IScriptContextProvider.ScriptContext 
        { 
            get 
            {
                // Null when the pair is detached, so expressions cannot be evaluated before the
                // pair is attached to a report.
                return ParentReport != null ? ParentReport.ScriptContext : null; 
            } 
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }
        #endregion IScriptContextProvider

        private static PropsTable s_PropsTable = new PropsTable();
		private class PropsTable : C1PropsTable<ReportLabeledValue>
		{
			const string c_Value			= "Value";
			const string c_Label			= "Label";

			public PropsTable()
			{
				// Reads fill the existing _value and _label objects rather than creating new ones,
				// keeping their owners.
				RegisterProp(c_Value,
					(C1WriterBase w, ReportLabeledValue o)		=> { w.WriteObject(c_Value, o._value, false, false); },
					(C1ReaderBase r, ReportLabeledValue o)		=> { r.ReadObject(o._value, null); });

				RegisterProp(c_Label,
					(C1WriterBase w, ReportLabeledValue o)		=> { w.WriteObject(c_Label, o._label, false, false); },
					(C1ReaderBase r, ReportLabeledValue o)		=> { r.ReadObject(o._label, null); });

			}
		}
	}

	/// <summary>
	/// Specifies collection of the <see cref="ReportLabeledValue"/> values.
	/// </summary>
	public class ReportLabeledValues : ReportOwnedCollection<ReportLabeledValue>
	{
        #region constructors

        /// <summary>
        /// The owner is set through the interface because the public Owner property has no setter.
        /// </summary>
        internal ReportLabeledValues(AllowedValuesDefinition owner)
		{
			((IOwnedObject)this).Owner = owner;
		}
        #endregion constructors

        #region public properties

        /// <summary>
        /// Gets the <see cref="AllowedValuesDefinition"/> related to this collection of the <see cref="ReportLabeledValue"/> collection.
        /// </summary>
        public AllowedValuesDefinition Owner
		{
			get { return (AllowedValuesDefinition)base.Owner; }
		}

        /// <summary>
        /// Gets the <see cref="C1FlexReport"/> related to the parameter that owns this collection.
        /// </summary>
        public override C1FlexReport Report
		{
			get
			{
				if (this.Owner != null)
                    return this.Owner.Owner.ParentReport;
				return null;
			}
		}
		#endregion public properties
	}

    /// <summary>
    /// Contains information about values and labels for a report parameter taken from a database.
    /// </summary>
    public class BoundLabeledValues : IC1Serializable
    {
        #region constructors

        internal BoundLabeledValues(AllowedValuesDefinition owner)
        {
            _owner = owner;
        }

        #endregion constructors

        #region internal methods
        /// <summary>
        /// The framework finds this method by name to decide whether to save the object, so the
        /// name must be kept.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerialize()
		{
			// The object is saved if any one of the three strings is set.
			return !string.IsNullOrEmpty(_dataSourceName) ||
                !string.IsNullOrEmpty(_valueExpression) ||
                !string.IsNullOrEmpty(_labelExpression);
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void Reset()
        {
            this._dataSourceName = null;
            this._valueExpression = null;
            this._labelExpression = null;
        }

        internal void OnPropertyChanged()
        {
            C1FlexReport rep = ParentReport;
            if (rep != null)
                rep.OnReportDefinitionChanged();
        }

        internal bool IsParameterReferenced(ReportParameter rp)
		{
			// A binding needs a data source name and both expressions; otherwise no parameter is
			// reported as used.
			if (string.IsNullOrEmpty(_dataSourceName)) return false;
            if (string.IsNullOrEmpty(_valueExpression) || string.IsNullOrEmpty(_labelExpression)) return false;
			// check the data source
			DataSource ds = DataSource;
			if (ds == null)
				return false;
			// Checks the data source first, then the value and label expressions for rp.Name as an
			// identifier.
			if (ds.IsParameterReferenced(rp))
				return true;
			// check the value
			if(StringParser.ContainsIdent(_valueExpression, rp.Name))
                return true;
            // check the label
            if (StringParser.ContainsIdent(_labelExpression, rp.Name))
                return true;

            return false;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Assigns values from the source to this <see cref="BoundLabeledValues"/>.
        /// </summary>
        /// <param name="source"><see cref="BoundLabeledValues"/> to assign values from.</param>
		public void AssignFrom(BoundLabeledValues source)
		{
            // Copies the strings only; no change notification is raised.
            _dataSourceName = source._dataSourceName;
            _valueExpression = source._valueExpression;
            _labelExpression = source._labelExpression;
        }
        #endregion public methods

        #region public properties
        /// <summary>
        /// Gets the <see cref="AllowedValuesDefinition"/> that owns this <see cref="BoundLabeledValues"/>.
        /// </summary>
        public AllowedValuesDefinition Owner
		{
			get { return _owner; }
		}
        /// <summary>
        /// Gets the <see cref="ReportParameter"/> related to this <see cref="AllowedValuesDefinition"/>.
        /// </summary>
        public ReportParameter Parameter
		{
			// Throws NullReferenceException if there is no owner; ParentReport depends on this.
			get { return _owner.Owner; }
		}

        /// <summary>
        /// Gets the <see cref="C1FlexReport"/> related to this collection of <see cref="ReportLabeledValues"/>.
        /// </summary>
        public C1FlexReport ParentReport
		{
			get
			{
				if (this.Parameter != null)
					return Parameter.ParentReport;
				return null;
			}
		}

        /// <summary>
        /// Gets the <see cref="DataSource"/> used to filter data to compile the report.
        /// </summary>
        public DataSource DataSource
		{
			get 
            {
                // Null when no name is set, no report is attached, or the report has no data
                // source with that name.
                return string.IsNullOrEmpty(_dataSourceName) || ParentReport == null
                    ? null
                    : ParentReport.DataSources.FindByName(_dataSourceName);
            }
		}

		/// <summary>
		/// Gets or sets the name of the data source. 
		/// </summary>
        public string DataSourceName
		{
			get { return _dataSourceName; }
			set 
			{
                // Setting the same value again raises no change notification.
                if (_dataSourceName == value) return;
                _dataSourceName = value;
                OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the value of the select expression attribute.
		/// </summary>
        public string ValueExpression
		{
			get { return _valueExpression; }
			set
            {
                if (_valueExpression == value) return;
                _valueExpression = value;
                OnPropertyChanged();
            }
		}

        /// <summary>
        /// Gets or sets the value of the select expression attribute.
        /// </summary>
        public string LabelExpression
        {
            get { return _labelExpression; }
            set
            {
                if (_labelExpression == value) return;
                _labelExpression = value;
                OnPropertyChanged();
            }
        }
        #endregion public properties

        #region non public members
        private AllowedValuesDefinition _owner;
        private string _dataSourceName;
        private string _valueExpression;
        private string _labelExpression;
        #endregion non public members

        #region Serialization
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
            // empty, but still here to comply with IC1Serializable
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<BoundLabeledValues>
        {
            const string c_DataSourceName = "DataSourceName";
            const string c_ValueExpression = "ValueExpression";
            const string c_LabelExpression = "LabelExpression";

            public PropsTable()
            {
                // The data source name is written only when it is non-empty. The two expressions
                // are always written, even when null or empty.
                RegisterProp(c_DataSourceName,
                    (C1WriterBase w, BoundLabeledValues o) => 
                        { w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName); },
                    (C1ReaderBase r, BoundLabeledValues o) => 
                        { o._dataSourceName = r.ReadString(); });

                RegisterProp(c_ValueExpression,
                    (C1WriterBase w, BoundLabeledValues o) 
                        => { w.WriteString(c_ValueExpression, o._valueExpression); },
                    (C1ReaderBase r, BoundLabeledValues o) 
                        => { o._valueExpression = r.ReadString(); });

                RegisterProp(c_LabelExpression,
                    (C1WriterBase w, BoundLabeledValues o) => { w.WriteString(c_LabelExpression, o._labelExpression); },
                    (C1ReaderBase r, BoundLabeledValues o) => { o._labelExpression = r.ReadString(); });
            }
        }

        #endregion Serialization
    }
}
