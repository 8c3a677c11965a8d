using System;
using BELVIVAN.ImportServices.ReportExecutionWPF;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Defines an action that performs a sort operation on the target element when the user clicks it.
    /// </summary>
    public class SSRSSortAction : C1DocumentAction
    {
        private string _sortItemID;
        private SortDirectionEnum _direction;

        /// <summary>
        /// Used by the serializer; a missing "D" property leaves the direction at the enum's
        /// default value.
        /// </summary>
        internal SSRSSortAction() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SSRSSortAction"/> class
        /// with a specified sort item ID and a sort direction.
        /// </summary>
        /// <param name="sortItemID">
        /// A String that contains the ID of the sort item target of this action.
        /// </param>
        /// <param name="direction">
        /// A <see cref="SortDirectionEnum"/> that specifies the sort direction
        /// (whether ascending or descending).
        /// </param>
        public SSRSSortAction(string sortItemID, SortDirectionEnum direction)
        {
            _sortItemID = sortItemID;
            _direction = direction;
        }

        internal override Serialization.IC1PropsTable GetPropsTable() => s_PropsTable;

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : PropsTable<SSRSSortAction>
        {
            private const string c_SortItemID = "SID";
            private const string c_Direction = "D";

            public PropsTable() : 
                base()
            {
                RegisterProp(c_SortItemID, (w, o) => {
                    // As with the toggle ID, an empty sort ID is not written and comes back as
                    // null, so "" and null do not survive a round trip as distinct values.
                    w.WriteIfNotNullOrEmpty(c_SortItemID, o._sortItemID);
                }, (r, o) => {
                    o._sortItemID = r.ReadString();
                });
                // The direction is written unconditionally, so even the default value is kept in
                // the saved form.
                RegisterProp(c_Direction, (w, o) => {
                    w.WriteEnum<SortDirectionEnum>(c_Direction, o._direction);
                }, (r, o) => {
                    o._direction = r.ReadEnum<SortDirectionEnum>();
                });
            }
        }


        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            SSRSSortAction x = obj as SSRSSortAction;
            if (x == null) return false;

            // Both fields must match: the same item sorted in the other direction is a different
            // action.
            return _sortItemID == x._sortItemID && _direction == x._direction;
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="object"/>,</returns>
        public override int GetHashCode()
        {
            // XOR of the ID hash and the enum's integer value; for a null ID the hash is just the
            // direction value, so with two directions a null-ID action hashes to one of two small
            // integers.
            return (_sortItemID == null ? 0 : _sortItemID.GetHashCode()) ^ (int)_direction;
        }

        /// <summary>
        /// Gets the ID of the sort item that is the target of this action.
        /// </summary>
        public string SortItemID
        {
            get
            {
                return _sortItemID;
            }
        }

        /// <summary>
        /// Gets a sort direction (whether ascending or descending).
        /// </summary>
        public SortDirectionEnum Direction
        {
            get
            {
                return _direction;
            }
        }
    }
}
