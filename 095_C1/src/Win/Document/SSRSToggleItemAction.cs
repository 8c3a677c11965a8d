/*
 * Defines a document action that toggles an SSRS report item identified by a toggle ID. Equality
 * and hashing depend on that ID alone, and the ID is serialized under the key TID through a static
 * property table.
 */
using C1.Win.Document.Serialization;

namespace C1.Win.Document
{
	public class SSRSToggleItemAction : C1DocumentAction
	{
		private string _toggleID;

		#region Construction
		public SSRSToggleItemAction(string toggleID)
		{
			_toggleID = toggleID;
		}
		/// <summary>
		/// Leaves the toggle ID null until the read delegate in PropsTable assigns it.
		/// </summary>
		internal SSRSToggleItemAction()
		{
		}
		#endregion

		#region Private Helpers
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion

		#region Inherited public methods
		public override bool Equals(object obj)
		{
			SSRSToggleItemAction rhs = obj as SSRSToggleItemAction;
			if (rhs == null)
			{
				return false;
			}

			// Uses an ordinal, case-sensitive comparison in which two null IDs count as equal.
			return
				_toggleID == rhs._toggleID;
		}
		public override int GetHashCode()
		{
			if (_toggleID != null)
				return _toggleID.GetHashCode();
			// A null ID hashes to 0, which stays consistent with Equals treating two nulls as
			// equal.
			return 0;
		}
		#endregion

		#region public GETs
		public string ToggleID
		{
			get
			{
				return _toggleID;
			}
		}
		#endregion

		#region Inherited serialization properties
		static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : C1DocumentAction.PropsTable<SSRSToggleItemAction>
		{
			// we use tiny property names to minimize the serialized size
			const string c_ToggleID = "TID";

			public PropsTable()
			{
				RegisterProp(c_ToggleID,
					     delegate(C1WriterBase w, SSRSToggleItemAction o)
					     {
						     // A null or empty toggle ID writes no TID entry.
						     w.WriteIfNotNullOrEmpty(c_ToggleID, o._toggleID);
					     },
					     delegate(C1ReaderBase r, SSRSToggleItemAction o)
					     {
						     // The toggle ID is replaced by whatever string the reader returns.
						     o._toggleID = r.ReadString();
					     });

			}
		}

		#endregion
	}
}
