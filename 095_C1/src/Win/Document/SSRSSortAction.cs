/*
 * Defines a document action that asks an SSRS report to sort by one sort item in a given
 * direction. Two actions are equal only when both the item ID and the direction match, and the
 * hash code mixes the same two values. The pair is serialized through a static property table
 * under the short keys SID and D.
 */
using C1.Win.Document.Serialization;
using C1.Win.ImportServices.ReportExecution4;

namespace C1.Win.Document
{
	public class SSRSSortAction : C1DocumentAction
	{
		private string _sortItemID;
		private SortDirectionEnum _direction;

		#region Construction
		public SSRSSortAction(string sortItemID, SortDirectionEnum direction)
		{
			_sortItemID = sortItemID;
			_direction = direction;
		}
		/// <summary>
		/// Leaves the item ID null and the direction at default(SortDirectionEnum) until the read
		/// delegates assign them.
		/// </summary>
		internal SSRSSortAction()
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
			SSRSSortAction rhs = obj as SSRSSortAction;
			if (rhs == null)
			{
				return false;
			}

			// String == is an ordinal, case-sensitive comparison in which null equals only null.
			return
				_sortItemID == rhs._sortItemID &&
				_direction == rhs._direction;
		}
		public override int GetHashCode()
		{
			// XORs the ID hash with the enum's integer value; for example, a null ID gives just
			// (int)_direction.
			return (_sortItemID == null ? 0 : _sortItemID.GetHashCode()) ^ (int)_direction;
		}
		#endregion

		#region public GETs
		public string SortItemID
		{
			get
			{
				return _sortItemID;
			}
		}
		public SortDirectionEnum Direction
		{
			get
			{
				return _direction;
			}
		}
		#endregion

		#region Inherited serialization properties
		static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : C1DocumentAction.PropsTable<SSRSSortAction>
		{
			// we use tiny property names to minimize the serialized size
			const string c_SortItemID = "SID";
			const string c_Direction = "D";

			public PropsTable()
			{
				RegisterProp(c_SortItemID,
					     delegate(C1WriterBase w, SSRSSortAction o)
					     {
						     // A null or empty item ID writes no SID entry.
						     w.WriteIfNotNullOrEmpty(c_SortItemID, o._sortItemID);
					     },
					     delegate(C1ReaderBase r, SSRSSortAction o)
					     {
						     o._sortItemID = r.ReadString();
					     });
				RegisterProp(c_Direction,
					     delegate(C1WriterBase w, SSRSSortAction o)
					     {
						     // The direction is written whenever this delegate runs, even when it
						     // holds the default value.
						     w.WriteEnum(c_Direction, o._direction);
					     },
					     delegate(C1ReaderBase r, SSRSSortAction o)
					     {
						     // The direction is read back through the generic enum reader into
						     // SortDirectionEnum.
						     o._direction = r.ReadEnum<SortDirectionEnum>();
					     });

			}
		}

		#endregion
	}
}
