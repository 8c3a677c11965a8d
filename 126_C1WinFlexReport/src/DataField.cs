using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents base class for classes providing access to fields in report data properties.
    /// </summary>
    public abstract class DataField : IReadonlyScriptValue
	{
		/// <summary>
		/// Gets field name.
		/// </summary>
		public abstract string Name
		{
			get;
		}

		/// <summary>
		/// Gets value indicating whether this field has calculated value.
		/// </summary>
		public abstract bool Calculated
		{
			get;
		}

		/// <summary>
		/// Gets the data type of the field.
		/// </summary>
		public abstract Type Type
		{
			get;
		}

		#region IReadonlyScriptValue Members

		/// <summary>
		/// Gets the value of the field.
		/// </summary>
		/// <returns>The value of the field.</returns>
		object IReadonlyScriptValue.GetValue()
		{
			// Script expressions read the field through this; each read goes to the abstract Value
			// getter with no caching at this level.
			return Value;
		}

		/// <summary>
		/// Gets the value of the field.
		/// </summary>
		public abstract object Value
		{
			get;
		}

		#endregion
	}

    /// <summary>
    /// Represents the collection of <see cref="DataField"/> objects representing fields in report data properties.
    /// </summary>
    public class DataFieldCollection : ReadOnlyCollection<DataField>
    {
        internal readonly Dictionary<string, DataField> m_FieldByName;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFieldCollection"/> class.
        /// </summary>
        /// <param name="list">List to fill the collection.</param>
        internal DataFieldCollection(IList<DataField> list)
            : base(list)
        {
            // Lookup by name ignores case under ordinal rules. Add throws if two fields have names
            // that differ only in case or are equal, and also on a null name.
            m_FieldByName = new Dictionary<string, DataField>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < list.Count; i++)
            {
                m_FieldByName.Add(list[i].Name, list[i]);
            }
        }

        /// <summary>
        /// Gets index of the field given by specified name.
        /// </summary>
        /// <param name="name">The name of the field to get index of.</param>
        public int IndexByName(string name)
        {
            // This is a linear scan using the script engine's identifier comparison, not the
            // dictionary used by the indexer. It returns -1 when nothing matches.
            for (int i = 0; i < Count; i++)
            {
                if (ScriptEngine.ScriptEngine.CompareIdent(this[i].Name, name) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets the <see cref="DataField"/> instance representing the field given by specified name.
        /// </summary>
        public DataField this[string name]
        {
            get
            {
                DataField field;
                // An unknown name throws instead of returning null.
                if (!m_FieldByName.TryGetValue(name, out field))
                {
                    throw new Exception(string.Format(Strings.FieldNotFound, name));
                }
                return field;
            }
        }
    }
}
