using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a single element of a collection of report parameter allowed values.
	/// </summary>
	public class ReportLabeledValue : IOwnedObject, ICloneableObject, IC1Serializable, IScriptContextProvider
	{
		private ReportLabeledValues _owner;
		private ScriptObjectValue _value;
		private ScriptStringValue _label;

		#region initialization
		/// <summary>
		/// Both script values are owned by this element so that their changes come back through
		/// IScriptContextProvider.OnChanged.
		/// </summary>
		public ReportLabeledValue()
		{
			_value = new ScriptObjectValue();
			_value.Owner = this;
			_label = new ScriptStringValue();
			_label.Owner = this;
		}
		public ReportLabeledValue(object value, string label) : this()
		{
			_value.Value = value;
			_label.Value = label;
		}
		#endregion

		#region private, internal
		/// <summary>
		/// Notifies the report only while this value belongs to a collection that is attached to a
		/// report.
		/// </summary>
		internal void OnPropertyChanged()
		{
			C1FlexReport report = ParentReport;
			if (report != null)
				report.OnReportDefinitionChanged();
		}
		/// <summary>
		/// Copies the contents of the script values, not the references, so the two elements stay
		/// independent.
		/// </summary>
		public void AssignFrom(ReportLabeledValue source)
		{
			_value.AssignFrom(source._value);
			_label.AssignFrom(source._label);
		}
		#endregion

		#region public
		/// <summary>
		/// Gets the collection that contains the report value.
		/// </summary>
		public ReportLabeledValues Owner
		{
			get
			{
				return _owner;
			}
		}
		/// <summary>
		/// Returns the <see cref="ReportParameter"/> object whose values collection owns the element of collection. 
		/// </summary>
		public ReportParameter Parameter
		{
			// Unlike ParentReport, this throws if the element has not been added to a collection.
			get { return _owner.Owner.Owner; }
		}

		/// <summary>
		/// Returns the <see cref="C1FlexReport"/> object whose collection contains the parameter whose values collection owns the element of collection. 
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
		/// Gets the property describing allowed values of a parameter.
		/// </summary>
		public ScriptObjectValue Value
		{
			get
			{
				return _value;
			}
			set
			{
				// The report is notified only when SetProp reports an actual change.
				if (_value.SetProp(value))
					OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets the property describing label for a parameter allowed value.
		/// </summary>
		public ScriptStringValue Label
		{
			get
			{
				return _label;
			}
			set
			{
				if (_label.SetProp(value))
					OnPropertyChanged();
			}
		}
		#endregion

		#region IOwnedObject
		object IOwnedObject.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				// Set by the owning collection. The cast throws if anything other than a
				// ReportLabeledValues is passed.
				_owner = (ReportLabeledValues)value;
			}
		}
		#endregion

		#region ICloneableObject
		object ICloneableObject.CreateSame()
		{
			return new ReportLabeledValue();
		}
		void ICloneableObject.AssignFrom(object source)
		{
			AssignFrom((ReportLabeledValue)source);
		}
		#endregion

		#region IC1Serializable

		/// <summary>
		/// One table is shared by all instances; it maps the "Value" and "Label" property names to
		/// their readers and writers.
		/// </summary>
		private static PropsTable s_PropsTable = new PropsTable();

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

		private class PropsTable : C1PropsTable<ReportLabeledValue>
		{
			private const string c_Value = "Value";
			private const string c_Label = "Label";

			public PropsTable()
			{
				RegisterProp(c_Value,
					(C1.Win.C1Document.Serialization.C1WriterBase w, ReportLabeledValue o) =>
						w.WriteObject(c_Value, o._value, false, false),
					(C1.Win.C1Document.Serialization.C1ReaderBase r, ReportLabeledValue o) =>
						r.ReadObject(o._value));
				RegisterProp(c_Label,
					(C1.Win.C1Document.Serialization.C1WriterBase w, ReportLabeledValue o) =>
						w.WriteObject(c_Label, o._label, false, false),
					(C1.Win.C1Document.Serialization.C1ReaderBase r, ReportLabeledValue o) =>
						r.ReadObject(o._label));
			}
		}
		#endregion

		#region IScriptContextProvider

		/// <summary>
		/// With no report attached there is no script context, so expressions cannot be evaluated
		/// yet.
		/// </summary>
		ReportScriptContextBase IScriptContextProvider.ScriptContext =>
			(ParentReport != null) ? ParentReport.ScriptContext : null;

		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
		}
		#endregion
	}

	/// <summary>
	/// Represents the collection of report parameter allowed values.
	/// </summary>
	public class ReportLabeledValues : ReportOwnedCollection<ReportLabeledValue>
	{
		#region initialization
		/// <summary>
		/// Ownership is set at construction, so the Report chain is available from the start.
		/// </summary>
		internal ReportLabeledValues(AllowedValuesDefinition owner)
		{
			((IOwnedObject)this).Owner = owner;
		}
		#endregion

		#region public
		/// <summary>
		/// Returns the <see cref="AllowedValuesDefinition"/> object whose collection contains the report value. 
		/// </summary>
		public AllowedValuesDefinition Owner
		{
			get
			{
				return (AllowedValuesDefinition)base.Owner;
			}
		}

		/// <summary>
		/// Returns the <see cref="C1FlexReport"/> object whose collection contains the allowed value. 
		/// </summary>
		override public C1FlexReport Report
		{
			get
			{
				// Goes through the allowed-values definition to its parameter and from there to
				// the report.
				if (Owner != null)
					return Owner.Owner.ParentReport;
				return null;
			}
		}
		#endregion
	}
}
