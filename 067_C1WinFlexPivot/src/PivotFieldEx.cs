namespace C1.Win.FlexPivot
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using C1.PivotEngine;

    /// <summary>Provides a set of static methods for the <see cref="PivotField"/> class.</summary>
    public static class PivotFieldEx
    {
        private static Hashtable _readOnly = new Hashtable(); // do not keep PivotField objects in scope, is not GC!

        /// <summary>
        /// Gets a value that determines whether the <see cref="PivotField"/> object associated with this extension is read-only.
        /// </summary>
        /// <param name="field">The <see cref="PivotField"/> object to get a value from.</param>
        /// <returns>True if the <see cref="PivotField"/> object is read-only, otherwise returns False.</returns>
        public static bool GetReadOnly(this PivotField field)
        {
            // A null field or one with no entry reads as editable. The Hashtable indexer returns
            // null for a missing key instead of throwing, which the null check relies on.
            return ((field != null) && _readOnly[field] != null) ? ((bool)_readOnly[field]) : false;
        }
        /// <summary>
        /// Sets a value that determines whether the <see cref="PivotField"/> is read-only.
        /// </summary>
        /// <param name="field">The <see cref="PivotField"/> object to modify.</param>
        /// <param name="readOnly">A value indicating whether the field is read-only or not.</param>
        public static void SetReadOnly(this PivotField field, bool readOnly)
        {
            // A null field is ignored, matching the getter, which reports false for null.
            if (field == null)
            {
                return;
            }

            if (readOnly)
            {
                // Only true is ever stored, so any entry present means read-only.
                _readOnly[field] = readOnly;
            }
            else
            {
                // Clearing drops the entry rather than storing false, so the table holds only
                // read-only fields. Removing an absent key does nothing.
                _readOnly.Remove(field);
            }
        }
    }
}
