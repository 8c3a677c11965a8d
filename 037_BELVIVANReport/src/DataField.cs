#nullable disable

using System;
using System.Collections.Generic;
using BELVIVAN.Report.ScriptEngine;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Represents the data field in the DataSource.
	/// </summary>
	public abstract class DataField : IReadonlyScriptValue
	{
		/// <summary>
		/// Gets the name of this data field.
		/// </summary>
		/// <value>
		/// Returns the name of this data field.
		/// </value>
		public abstract string Name { get; }

		/// <summary>
		/// Gets a value indicating whether this data field is calculated.
		/// </summary>
		/// <value>
		/// True if this data field is calculated (think CalculatedField), False otherwise.
		/// </value>
		public abstract bool Calculated { get; }

		/// <summary>
		/// Gets the type of the value of this data field.
		/// </summary>
		/// <value>
		/// The type of the value of this data field.
		/// </value>
		/// <remarks>
		/// This property can return one of next values: String, Bool, Int32, DateTime, Double, Object.
		/// </remarks>
		public abstract Type Type { get; }

		/// <summary>
		/// Gets the value of this data field on the current data record position.
		/// </summary>
		/// <value>
		/// The value of this data field.
		/// </value>
		public abstract object Value { get; }

		/// <summary>
		/// Scripts read the field through this, which gives them its value at the current record.
		/// </summary>
		object IReadonlyScriptValue.GetValue()
		{
			return this.Value;
		}
	}

	/// <summary>
	/// Represents read-only collection of the data fields <see cref="DataField"/>.
	/// </summary>
	public class DataFieldCollection : System.Collections.ObjectModel.ReadOnlyCollection<DataField>
	{
		internal readonly Dictionary<string, DataField> m_FieldByName;

		internal DataFieldCollection(IList<DataField> list)
			: base(list)
		{
			// Name lookup ignores case. A duplicate name, differing only in case or not at all,
			// makes the constructor throw.
			m_FieldByName = new Dictionary<string, DataField>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < list.Count; ++i)
				m_FieldByName.Add(list[i].Name, list[i]);
		}

		/// <summary>
		/// Linear search using the script engine's identifier comparison, unlike the indexer, which
		/// uses the dictionary. Returns -1 when no field matches.
		/// </summary>
		public int IndexByName(string name)
		{
			for (int i = 0; i < this.Count; ++i)
			{
				if (ScriptEngine.ScriptEngine.CompareIdent(this[i].Name, name) == 0)
					return i;
			}
			return -1;
		}

		public DataField this[string name]
		{
			get
			{
				// An unknown name throws an exception instead of returning null.
				if (!m_FieldByName.TryGetValue(name, out DataField item))
				{
					throw new Exception(string.Format(Strings.FieldNotFound, name));
				}
				return item;
			}
		}
	}
}
