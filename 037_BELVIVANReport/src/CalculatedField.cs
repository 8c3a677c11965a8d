#nullable disable

using System;
using System.ComponentModel;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.ScriptEngine;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Represents the Calculated Field used in a Report
	/// </summary>
	public class CalculatedField : NamedObject, IC1Serializable
	{
		#region fields

		private Type _type;
		private string _expression;

		#endregion fields

		#region constructor

		/// <summary>
		/// Initializes a new instance of the CalculatedField class.
		/// </summary>
		public CalculatedField() : this(null, typeof(string), null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the CalculatedField class.
		/// </summary>
		/// <param name="name">The name of the calculated field.</param>
		/// <param name="type">The type of the calculated field's value.</param>
		/// <param name="expression">The expression associated with the calculated field.</param>
		public CalculatedField(string name, Type type, string expression)
		{
			Name = name;
			_type = type;
			_expression = expression;
		}

		#endregion constructor

		#region object model

		/// <summary>
		/// Determines whether the Type property should be serialized.
		/// </summary>
		/// <returns>true if the Type property should be serialized;false otherwise.</returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeType()
		{
			// String is the default type, so only other types are written. A missing Type on load
			// leaves the type at string, which the constructor sets.
			return _type != typeof(string);
		}

		/// <summary>
		/// Restores the Type property to its default value.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetType()
		{
			Type = typeof(string);
		}

		private void OnPropertyChanged()
		{
			// There is no report while the field is not attached to a data source, and then
			// changes raise no notification.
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
			return new CalculatedField();
		}

		/// <summary>
		/// Copies fields directly, so no cache reset or change notification runs. Sources of any
		/// other type are ignored.
		/// </summary>
		public override void AssignFrom(object source)
		{
			CalculatedField o = source as CalculatedField;

			if (o != null)
			{
				Name = o.Name;
				_expression = o._expression;
				_type = o._type;
			}
		}

		/// <summary>
		/// Gets an Report which owns this Calculated Field.
		/// </summary>
		/// <value>
		/// The Report which owns this Calculated Field.
		/// </value>
		[Browsable(false)]
		public FlexReport ParentReport
		{
			// The owning report is reached through the chain collection, then data source, then
			// report, and is null if any link is missing.
			get
			{
				var dataSource = DataSource;
				if (dataSource != null)
					return dataSource.ParentReport;
				return null;
			}
		}

		/// <summary>
		/// Gets an instance of the object that own this Calculated Field.
		/// </summary>
		/// <value>
		/// The instance of the <see cref="CalculatedFieldCollection"/> that own this field.
		/// </value>
		[Browsable(false)]
		public new CalculatedFieldCollection Owner
		{
			get { return (CalculatedFieldCollection)base.Owner; }
		}

		/// <summary>
		/// Gets an data source which owns this Calculated Field.
		/// </summary>
		/// <value>
		/// The instance of the <see cref="DataSource"/> 
		/// which owns the <see cref="CalculatedField"/>.
		/// </value>
		[Browsable(false)]
		public DataSource DataSource
		{
			get
			{
				if (Owner != null)
				{
					return Owner.Owner;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets the data type of a result of the calculation (see Expression property).
		/// </summary>
		public Type Type
		{
			get { return _type; }
			set
			{
				// Setting the same type does nothing, so no cache reset or change notification is
				// raised.
				if (_type == value)
					return;
				_type = value;

				// Calculated value may depend on type
				if (DataSource != null)
					DataSource.ResetCachedData();

				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the calculated formula.
		/// </summary>
		public string Expression
		{
			get { return _expression; }
			set
			{
				// Uses string equality, so assigning an equal expression does nothing.
				if (_expression == value)
					return;
				_expression = value;

				// Cached data from the data source may hold values computed from the old formula,
				// so it is reset.
				if (DataSource != null)
					DataSource.ResetCachedData();

				OnPropertyChanged();
			}
		}

		#endregion object model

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

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<CalculatedField>
		{
			private const string c_Name = "Name";
			private const string c_Expression = "Expression";
			private const string c_Type = "Type";

			public PropsTable()
			{
				RegisterProp(c_Name,
					(w, o) => w.WriteString(c_Name, o.Name),
					(r, o) => o.Name = r.ReadString());
				// An empty expression is not written, so it loads back as null.
				RegisterProp(c_Expression,
					(w, o) => w.WriteIfNotNullOrEmpty(c_Expression, o._expression),
					(r, o) => o._expression = r.ReadString());
				// ShouldSerializeType is also used by property grids to bold non-default values.
				RegisterProp(c_Type,
					(w, o) => { if (o.ShouldSerializeType()) w.WriteType(c_Type, o._type); },
					(r, o) => o._type = r.ReadType());
			}
		}
		#endregion
	}

	#region structure: CalculatedFields

	/// <summary>
	/// Represents the Calculated Field collection used in a Report
	/// </summary>
	public class CalculatedFieldCollection : ReportNamedCollection<CalculatedField>
	{
		internal CalculatedFieldCollection(DataSource owner)
		{
			base.Owner = owner;
		}

		/// <summary>
		/// Any change to the set of calculated fields invalidates the owning data source's cached
		/// data. Owner is set in the constructor and is assumed to be non-null.
		/// </summary>
		protected override void InsertItem(int index, CalculatedField item)
		{
			base.InsertItem(index, item);
			this.Owner.ResetCachedData();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			this.Owner.ResetCachedData();
		}

		protected override void SetItem(int index, CalculatedField item)
		{
			base.SetItem(index, item);
			this.Owner.ResetCachedData();
		}

		/// <summary>
		/// Gets an data source which owns this Calculated Field Collection.
		/// </summary>
		/// <value>
		/// The data source.
		/// </value>
		public new DataSource Owner
		{
			get { return (DataSource)base.Owner; }
		}

		/// <summary>
		/// Gets an Report which owns this Calculated Field Collection.
		/// </summary>
		/// <value>
		/// The Report which owns this Calculated Field Collection.
		/// </value>
		public override FlexReport Report
		{
			get
			{
				if (Owner != null)
					return Owner.ParentReport;
				return null;
			}
		}
	}

	#endregion structure: CalculatedFields
}
