using System;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Represents an action that toggles the visibility of a Reporting Services report item when the user clicks the target element of the action.
    /// </summary>
    public class SSRSToggleItemAction : C1DocumentAction
    {
        private string _toggleID;

        /// <summary>
        /// Used by the serializer; the toggle ID stays null when the "TID" property is missing.
        /// </summary>
        internal SSRSToggleItemAction() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SSRSToggleItemAction"/> class
        /// with a specified toggle ID.
        /// </summary>
        /// <param name="toggleID">
        /// A String that represents a toggle ID. Each report item that can be toggled has a toggle ID.
        /// </param>
        public SSRSToggleItemAction(string toggleID)
        {
            _toggleID = toggleID;
        }

        internal override Serialization.IC1PropsTable GetPropsTable() => s_PropsTable;

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : PropsTable<SSRSToggleItemAction>
        {
            private const string c_ToggleID = "TID";

            public PropsTable() : 
                base()
            {
                RegisterProp(c_ToggleID, (w, o) => {
                    // Null and empty IDs are both skipped, so an action built with "" reloads with
                    // a null ID and then no longer equals the one it was saved from.
                    w.WriteIfNotNullOrEmpty(c_ToggleID, o._toggleID);
                }, (r, o) => {
                    o._toggleID = r.ReadString();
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
            SSRSToggleItemAction x = obj as SSRSToggleItemAction;
            if (x == null) return false;

            // Ordinal, case-sensitive string comparison; two null IDs count as equal.
            return _toggleID == x._toggleID;
        }
        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="object"/>,</returns>
        public override int GetHashCode()
        {
            // Null maps to 0, the same hash as any other null-ID action, keeping Equals and
            // GetHashCode consistent.
            if (_toggleID != null) return _toggleID.GetHashCode();

            return 0;
        }

        /// <summary>
        /// Gets a <see cref="String"/> that contains a toggle ID of the target report item.
        /// </summary>
        public string ToggleID
        {
            get
            {
                return _toggleID;
            }
        }
    }
}
