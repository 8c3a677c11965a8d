using System;
using System.ComponentModel;
using System.Drawing.Design;

using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// <see cref="SortDefinition"/> encapsulates sort expression and sort direction.
	/// </summary>
	public class SortDefinition : IOwnedObject, ICloneableObject, IC1Serializable, IScriptContextProvider
	{
		#region Fields
		internal const SortDirection c_DefDirection = SortDirection.Ascending;

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private SortDefinitionCollection _owner;
		private ScriptStringValue _expression;
		private ScriptEnumValue<SortDirection> _direction;
		#endregion Fields

		#region Constructors
		/// <summary>
		/// Creates a new instance of <see cref="SortDefinition"/>.
		/// </summary>
		public SortDefinition()
		{
			// Each value gets this object as its Owner before use, so it can reach the script
			// context and report changes through it.
			_expression = new ScriptStringValue() { Owner = this };
			_direction = new ScriptEnumValue<SortDirection>() { Owner = this, Value = c_DefDirection };
		}
		/// <summary>
		/// Creates a new instance of <see cref="SortDefinition"/>.
		/// </summary>
		/// <param name="expression">The value for <see cref="Expression"/> property.</param>
		/// <param name="direction">The value for <see cref="Direction"/> property.</param>
		public SortDefinition(string expression, SortDirection direction)
			: this()
		{
			_expression.Value = expression;
			_direction.Value = direction;
		}
		#endregion Constructors

		#region Other
		#region Notifications
		/// <summary>
		/// Changes only mark the report definition changed when the definition sits in a collection
		/// owned by a report.
		/// </summary>
		private void OnPropertyChanged()
		{
			C1FlexReport rpt = ParentReport;
			if (rpt != null)
				rpt.OnReportDefinitionChanged();
		}
		#endregion Notifications

		internal void AfterRender()
		{
			_expression.Deinit();
			_direction.Deinit();
		}
		/// <summary>
		/// Resets any value left over from a previous run before releasing cached state, so each
		/// render starts from the stored values.
		/// </summary>
		internal void BeforeRender()
		{
			_expression.ResetValue();
			_direction.ResetValue();
			_expression.Deinit();
			_direction.Deinit();
		}

		/// <summary>
		/// Performs the sort definition copying from a specified <see cref="SortDefinition"/>.
		/// </summary>
		/// <param name="source">The source <see cref="SortDefinition"/>.</param>
		public void AssignFrom(SortDefinition source)
		{
			// Copies both values from source; owner is not copied, so the copy stays in its own
			// collection.
			_expression.AssignFrom(source._expression);
			_direction.AssignFrom(source._direction);
		}
		#endregion Other

		#region Object Model
		/// <summary>
		/// Gets the report the <see cref="SortDefinition"/> belongs to.
		/// </summary>
		[Browsable(false)]
		public C1FlexReport ParentReport
		{
			// Null when the definition is in no collection, or when its collection has no report.
			get { return (Owner != null) ? Owner.Report : null; }
		}

		/// <summary>
		/// Gets <see cref="SortDefinitionCollection"/> the <see cref="SortDefinition"/> belogs to.
		/// </summary>
		/// <remarks>
		/// It is null when <see cref="SortDefinition"/> is not added to any collection.
		/// </remarks>
		[Browsable(false)]
		public SortDefinitionCollection Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Gets or sets the sort expression.
		/// </summary>
		/// <remarks>
		/// Expression must be of <i>String</i> type.
		/// </remarks>
		public ScriptStringValue Expression
		{
			get { return _expression; }
			set { if (_expression.SetProp(value)) OnPropertyChanged(); }
		}

		/// <summary>
		/// Gets or sets the record sort direction.
		/// </summary>
		public ScriptEnumValue<SortDirection> Direction
		{
			get { return _direction; }
			set { if (_direction.SetProp(value)) OnPropertyChanged(); }
		}
		#endregion Object Model

		#region IOwnedObject implementation
		object IOwnedObject.Owner
		{
			get { return _owner; }
			// The cast throws if the owner set here is not a SortDefinitionCollection.
			set { _owner = (SortDefinitionCollection)value; }
		}
		#endregion IOwnedObject implementation

		#region ICloneableObject
		/// <summary>
		/// Cloning makes a blank definition and then copies into it through AssignFrom.
		/// </summary>
		object ICloneableObject.CreateSame()
		{
			return new SortDefinition();
		}

		void ICloneableObject.AssignFrom(object source)
		{
			AssignFrom((SortDefinition)source);
		}
		#endregion ICloneableObject

		#region IC1Serializable implementation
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

		#region IScriptContextProvider implementation
		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			// Throws when ParentReport is null, so script values can be evaluated only once the
			// definition belongs to a report.
			get { return ParentReport.ScriptContext; }
		}

		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
		}
		#endregion IScriptContextProvider implementation

		#region PropsTable
		private sealed class PropsTable : C1PropsTable<SortDefinition>
		{
			private const string c_Expression = "Expression";
			private const string c_Direction = "Direction";

			public PropsTable()
			{
				RegisterProp(c_Expression,
					delegate(C1WriterBase w, SortDefinition o)
					{
						// The expression is written only when ShouldSerialize says so, which keeps
						// saved reports free of unset values.
						if (o._expression.ShouldSerialize(null))
							w.WriteObject(c_Expression, o._expression, false, false);
					},
					delegate(C1ReaderBase r, SortDefinition o)
					{
						r.ReadObject(o._expression, null);
					}
					);
				RegisterProp(c_Direction,
					delegate(C1WriterBase w, SortDefinition o)
					{
						// Direction is written only when it differs from the default Ascending; on
						// load a missing entry leaves the default set in the constructor.
						if (o._direction.ShouldSerialize(c_DefDirection))
							w.WriteObject(c_Direction, o._direction, false, false);
					},
					delegate(C1ReaderBase r, SortDefinition o)
					{
						r.ReadObject(o._direction, null);
					}
					);
			}
		}
		#endregion PropsTable
	}
}
