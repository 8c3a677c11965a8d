using System;
using System.ComponentModel;
using System.Reflection;

using C1.Win.Document;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a calculated field within a <see cref="C1FlexReport"/>.
	/// </summary>
	public class CalculatedField : NamedObject, IC1Serializable
	{
		/// <summary>
		/// One shared table holds how each property is written and read; every instance uses it.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<CalculatedField>
		{
			private const string c_Name = "Name";
			private const string c_Expression = "Expression";
			private const string c_Type = "Type";
		
			public PropsTable()
			{
				// Name is always written. Expression is written only when it is not null or empty,
				// and Type only when it differs from string.
				RegisterProp(c_Name, delegate(C1WriterBase w, CalculatedField o) { w.WriteString(c_Name, o.Name);         }, delegate(C1ReaderBase r, CalculatedField o) { o.Name = r.ReadString(); });
				RegisterProp(c_Expression, delegate(C1WriterBase w, CalculatedField o) { w.WriteIfNotNullOrEmpty(c_Expression, o._expression);       }, delegate(C1ReaderBase r, CalculatedField o) { o._expression = r.ReadString(); });
				RegisterProp(c_Type, delegate(C1WriterBase w, CalculatedField o) { if (o.ShouldSerializeType()) w.WriteType(c_Type, o._type, null); }, delegate(C1ReaderBase r, CalculatedField o) { o._type = r.ReadType(); });
			}
		}

		private Type _type;
		private string _expression;

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculatedField"/> class.
		/// </summary>
		public CalculatedField()
			: this(null, typeof(string), null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculatedField"/> class.
		/// </summary>
		/// <param name="name">The name of the field.</param>
		/// <param name="type">The type of the field.</param>
		/// <param name="expression">The expression for the field.</param>
		public CalculatedField(string name, Type type, string expression)
		{
			this.Name = name;
			this._type = type;
			this._expression = expression;
		}
		#region Serialization

		/// <summary>
		/// Found by name through the ShouldSerialize/Reset convention, so the method names must
		/// stay as they are.
		/// </summary>
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeType()
		{
			// String is the default type, so a field of type string writes no Type entry.
			return (_type != typeof(string));
		}

		[Obfuscation(Exclude = true)]
		private void ResetType()
		{
			this.Type = typeof(string);
		}

		#endregion

		/// <summary>
		/// Notifies the report only when this field is reachable through a collection and a data
		/// source; a detached field changes silently.
		/// </summary>
		private void OnPropertyChanged()
		{
			C1FlexReport report = this.ParentReport;
			if (report != null)
			{
				report.OnReportDefinitionChanged();
			}
		}

		/// <summary>
		/// Sets the field name.
		/// </summary>
		/// <param name="value">The field name to set.</param>
		protected override void SetName(string value)
		{
			base.SetName(value);
			OnPropertyChanged();
		}

		#region Base class implementation

		/// <summary>
		/// Creates a copy of type CalculatedField.
		/// </summary>
		/// <returns>The cloned field - a copy of type CalculatedField.</returns>
		public override object CreateSame()
		{
			return new CalculatedField();
		}

		/// <summary>
		/// Copy one field (<paramref name="source"/>) to current field.
		/// </summary>
		/// <param name="source">The source NamedObject.</param>
		public override void AssignFrom(object source)
		{
			// A source that is not a CalculatedField leaves this field unchanged. The backing
			// fields are copied directly, so no cache reset happens for expression or type.
			CalculatedField src = source as CalculatedField;
			if (src != null)
			{
				this.Name = src.Name;
				this._expression = src._expression;
				this._type = src._type;
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets the <see cref="C1FlexReport"/> this field belongs to.
		/// </summary>
		[Browsable(false)]
		public C1FlexReport ParentReport
		{
			get
			{
				DataSource ds = this.DataSource;
				if (ds != null)
				{
					return ds.ParentReport;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns the owner collection if one exists or null otherwise.
		/// </summary>
		[Browsable(false)]
		public CalculatedFieldCollection Owner
		{
			get
			{
				return (CalculatedFieldCollection)base.Owner;
			}
		}

		/// <summary>
		/// Gets the <see cref="DataSource"/> this calculated field belongs to.
		/// </summary>
		[Browsable(false)]
		public DataSource DataSource
		{
			get
			{
				if (this.Owner != null)
				{
					return this.Owner.Owner;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of this calculated field.
		/// </summary>
		[C1Category("Data")]
		[C1Description("CalculatedField.Type", "The data type of the current field.")]
		public Type Type
		{
			get { return this._type; }
			set
			{
				// Setting the same type does nothing, so cached data is not reset for free.
				if (this._type == value)
				{
					return;
				}

				this._type = value;
				// The cached data of the data source is reset before the report is notified, so
				// any rebuild that follows sees the new type.
				if (this.DataSource != null)
				{
					this.DataSource.ResetCachedData();
				}
				
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the expression of this calculated field.
		/// </summary>
		[C1Category("Data")]
		[C1Description("CalculatedField.Expression", "The expression used to calcualte the field's value.")]
		public string Expression
		{
			get { return this._expression; }
			set
			{
				// Strings are compared by value here, so setting the same text again raises
				// nothing.
				if (this._expression == value)
				{
					return;
				}

				this._expression = value;
				if (this.DataSource != null)
				{
					this.DataSource.ResetCachedData();
				}
				
				OnPropertyChanged();
			}
		}
		#endregion

		#region IC1Serializable overrides

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			s_PropsTable.Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}

		/// <summary>
		/// Left empty on purpose; every property goes through the shared table.
		/// </summary>
		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
		#endregion
	}
}
