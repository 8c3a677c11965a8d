using System;
using System.Collections.Generic;

using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a single field from a <see cref="DataFieldCollection"/>.
	/// </summary>
	public abstract class DataField : IReadonlyScriptValue
	{
		/// <summary>
		/// Returns the name of the field.
		/// </summary>
		public abstract string Name { get;}

		/// <summary>
		/// Returns a value indicating whether the field is a calculated field or not.
		/// </summary>
		public abstract bool Calculated { get;}

		/// <summary>
		/// Returns the type of the field.
		/// </summary>
		public abstract Type Type { get;}

		/// <summary>
		/// Returns the value of the data field.
		/// </summary>
		public abstract object Value { get;}

		object IReadonlyScriptValue.GetValue()
		{
			return this.Value;
		}
    }

	/// <summary>
	/// Represents a read-only collection of <see cref="DataField"/> objects. For more information please see
	/// the base class, <see cref="System.Collections.ObjectModel.ReadOnlyCollection{T}"/>.
	/// </summary>
	/// <remarks>
	/// This class extends <see cref="System.Collections.ObjectModel.ReadOnlyCollection{T}"/> to provide a method named IndexByName().
	/// </remarks>
	public class DataFieldCollection : System.Collections.ObjectModel.ReadOnlyCollection<DataField>
	{
		internal readonly Dictionary<string, DataField> m_FieldByName;

		internal DataFieldCollection(IList<DataField> list)
			: base(list)
		{
			// Names are looked up without regard to case. Two fields whose names differ only by
			// case make Add throw, so construction fails.
			m_FieldByName = new Dictionary<string, DataField>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < list.Count; i++)
			{
				m_FieldByName.Add(list[i].Name, list[i]);
			}
		}

		/// <summary>
		/// Returns the index of the <see cref="DataField"/> with the specified name, or -1 if such a field is not
		/// found.
		/// </summary>
		/// <param name="name">The name of the <see cref="DataField"/> to search for.</param>
		/// <returns>The index of the <see cref="DataField"/> with the specified name, or -1 if such a field is not
		/// found.</returns>
		public int IndexByName(string name)
		{
			// This is a linear scan using the script engine's identifier comparison, which may
			// differ from the case-insensitive dictionary used by the indexer.
			for (int i = 0; i < this.Count; i++)
			{
				if (ScriptEngine.ScriptEngine.CompareIdent(this[i].Name, name) == 0)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns a <see cref="DataField"/> with the specified name.
		/// If such a field is not found, an exception is thrown.
		/// </summary>
		/// <param name="name">The name of the field to search for.</param>
		/// <returns>The <see cref="DataField"/> with the specified name.</returns>
		public DataField this[string name]
		{
			get
			{
				DataField dataField;
				if (!m_FieldByName.TryGetValue(name, out dataField))
				{
					// A missing name throws rather than returning null; use IndexByName to test
					// for a field first.
					throw new Exception(string.Format(Strings.FieldNotFound, name));
				}
				return dataField;
			}
		}
	}
}
