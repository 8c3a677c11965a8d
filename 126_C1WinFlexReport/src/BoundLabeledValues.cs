using System.Reflection;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

using SmartAssembly.Attributes;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents the allowed values of <see cref="ReportParameter"/> controlled by the underlying query.
	/// </summary>
	public class BoundLabeledValues : IC1Serializable
	{
		#region initialization
		internal BoundLabeledValues(AllowedValuesDefinition owner)
		{
			_owner = owner;
		}
		#endregion

		#region private, internal
		private AllowedValuesDefinition _owner;
		private string _dataSourceName;
		private string _valueExpression;
		private string _labelExpression;

		/// <summary>
		/// Looked up by name, so the name is excluded from renaming and must stay exactly as it is.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerialize()
		{
			// Any one non-empty setting is enough to save the block. When all three are empty,
			// nothing is written.
			return !string.IsNullOrEmpty(_dataSourceName) || 
				!string.IsNullOrEmpty(_valueExpression) || 
				!string.IsNullOrEmpty(_labelExpression);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void Reset()
		{
			_dataSourceName = null;
			_valueExpression = null;
			_labelExpression = null;
		}

		internal void OnPropertyChanged()
		{
			C1FlexReport report = ParentReport;
			if (report != null)
				report.OnReportDefinitionChanged();
		}

		#region query parameters

		/// <summary>
		/// A parameter is referenced only when the binding is complete (data source, value
		/// expression and label expression all set) and the data source can be resolved. In that
		/// case it checks the data source first, then the two expressions for the parameter name.
		/// </summary>
		internal bool IsParameterReferenced(ReportParameter rp)
		{
			if (string.IsNullOrEmpty(_dataSourceName))
				return false;

			if (string.IsNullOrEmpty(_valueExpression) || string.IsNullOrEmpty(_labelExpression))
				return false;

			DataSource ds = DataSource;
			if (ds == null)
				return false;

			if (ds.IsParameterReferenced(rp))
				return true;

			return
				StringParser.ContainsIdent(_valueExpression, rp.Name) ||
				StringParser.ContainsIdent(_labelExpression, rp.Name);
		}
		#endregion
		/// <summary>
		/// Copies only the three settings. The owner is not copied and stays with this instance.
		/// </summary>
		public void AssignFrom(BoundLabeledValues source)
		{
			_dataSourceName = source._dataSourceName;
			_valueExpression = source._valueExpression;
			_labelExpression = source._labelExpression;
		}
		#endregion

		#region public
		/// <summary>
		/// Returns the <see cref="AllowedValuesDefinition"/> object that contains the allowed values. 
		/// </summary>
		public AllowedValuesDefinition Owner
		{
			get
			{
				return _owner;
			}
		}
		/// <summary>
		/// Returns the <see cref="ReportParameter"/> object whose collection contains the allowed value. 
		/// </summary>
		public ReportParameter Parameter
		{
			get
			{
				return _owner.Owner;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1FlexReport"/> object whose collection contains the allowed value. 
		/// </summary>
		public C1FlexReport ParentReport
		{
			get
			{
				if (Parameter != null)
					return Parameter.ParentReport;
				return null;
			}
		}
		/// <summary>
		/// Gets the data source selected for the parameter.
		/// </summary>
		public DataSource DataSource
		{
			get
			{
				// The binding is by name, resolved on every access. A missing or renamed data
				// source yields null.
				if (string.IsNullOrEmpty(_dataSourceName) || ParentReport == null)
					return null;

				return ParentReport.DataSources.FindByName(_dataSourceName);
			}
		}
		/// <summary>
		/// Gets the name of the query object that controls the parameter's allowed values.
		/// </summary>
		public string DataSourceName
		{
			get
			{
				return _dataSourceName;
			}
			set
			{
				// Assigning the same value raises no change notification.
				if (_dataSourceName == value)
					return;
				_dataSourceName = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets an expression based on which the parameter's values are set.
		/// </summary>
		public string ValueExpression
		{
			get
			{
				return _valueExpression;
			}
			set
			{
				if (_valueExpression == value)
					return;
				_valueExpression = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets an expression based on which the parameter's labels are set.
		/// </summary>
		public string LabelExpression
		{
			get
			{
				return _labelExpression;
			}
			set
			{
				if (_labelExpression == value)
					return;
				_labelExpression = value;
				OnPropertyChanged();
			}
		}
		#endregion

		#region IC1Serializable

		private static readonly PropsTable s_PropsTable = new PropsTable();

		void IC1Serializable.Serialize(C1.Win.C1Document.Serialization.C1WriterBase writer)
		{
			s_PropsTable.Serialize(writer, this);
		}
		void IC1Serializable.Deserialize(C1.Win.C1Document.Serialization.C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}
		void IC1Serializable.ReadProp(C1.Win.C1Document.Serialization.C1ReaderBase reader)
		{
		}

		private class PropsTable : C1PropsTable<BoundLabeledValues>
		{
			private const string c_DataSourceName = "DataSourceName";
			private const string c_ValueExpression = "ValueExpression";
			private const string c_LabelExpression = "LabelExpression";

			public PropsTable()
			{
				// The data source name is omitted when it is null or empty. The two expressions
				// are always written.
				RegisterProp(c_DataSourceName,
					(C1.Win.C1Document.Serialization.C1WriterBase w, BoundLabeledValues o) =>
						w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName),
					(C1.Win.C1Document.Serialization.C1ReaderBase r, BoundLabeledValues o) =>
						o._dataSourceName = r.ReadString());
				RegisterProp(c_ValueExpression,
					(C1.Win.C1Document.Serialization.C1WriterBase w, BoundLabeledValues o) =>
						w.WriteString(c_ValueExpression, o._valueExpression),
					(C1.Win.C1Document.Serialization.C1ReaderBase r, BoundLabeledValues o) =>
						o._valueExpression = r.ReadString());
				RegisterProp(c_LabelExpression,
					(C1.Win.C1Document.Serialization.C1WriterBase w, BoundLabeledValues o) =>
						w.WriteString(c_LabelExpression, o._labelExpression),
					(C1.Win.C1Document.Serialization.C1ReaderBase r, BoundLabeledValues o) =>
						o._labelExpression = r.ReadString());
			}
		}
		#endregion
	}
}
