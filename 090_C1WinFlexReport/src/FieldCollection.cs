using System;
using System.Collections.Generic;

using C1.Win.Interop;

namespace C1.Win.FlexReport
{
	#region FieldCollection
    
    /// <summary>
    /// Base class for field collection classes.
    /// </summary>
    public abstract class FieldCollection : ReportObjectCollection<FieldBase>
	{
        internal override bool InternalIsReadOnly()
        {
            return false;
        }


        #region Add methods

        /// <summary>
        /// Creates and adds a new field of the legacy 'anything goes' Field type.
        /// </summary>
        [Obsolete("This method adds a field of the legacy 'do-it-all' Field type, "+
            "which usually is sub-optimal. In most situations it is better to create a suitable specialized field type " +
            "(such as TextField) and add it to the Fields collection instead.")]
        public Field Add(string name, string text,
            double left, double top, double width, double height )
		{
            // Zero width or height is allowed; only negative sizes are rejected.
            if (width < 0 || height < 0)
                throw new ArgumentException(Strings.InvalidFieldDimensions);

            Field field = new Field();

            field.Name = name;
            field.Text = text;
            field.Left = left;
            field.Top = top;
            field.Width = width;
            field.Height = height;

            InternalAdd(field);

            return field;
		}

        /// <summary>
        /// Creates and adds a new field of the legacy 'anything goes' Field type.
        /// </summary>
        [Obsolete]
        public Field Add(string name, string text, Rect rc)
		{
            return Add(name, text, rc.Left, rc.Top, rc.Width, rc.Height);
		}

        /// <summary>
        /// Adds the specified field into current collection.
        /// </summary>
        /// <returns>A field that was inserted.</returns>
        public FieldBase Add(FieldBase field)
        {
            // A field that already has a ParentReport is cloned, so the caller's instance stays
            // with its own report and the returned object may differ from the argument.
            FieldBase f;
            if (field.ParentReport != null)
                f = (FieldBase)field.Clone();
            else
                f = field;

            InternalAdd(f);
            
         
            return f;
        }
        #endregion

        #region Remove methods
        /// <summary>
        /// Removes the field at the specified index.
        /// </summary>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }
        /// <summary>
        /// Removes the field at the specified index.
        /// </summary>
        public void Remove(int index)
        {
            InternalRemoveAt(index);
        }
        /// <summary>
        /// Removes the field with the specified name.
        /// </summary>
        public void Remove(string name)
        {
            // A name that is not found is ignored without an error.
            int index = IndexByName(name);
            if (index >= 0)
                InternalRemoveAt(index);
        }
        /// <summary>
        /// Removes the specified field.
        /// </summary>
        public void Remove(FieldBase item)
        {
            // Removing a field that is not in this collection does nothing.
            int index = base.IndexOf(item);
            if (index >= 0)
                InternalRemoveAt(index);
            
        }
        #endregion
    }
	
	#endregion

	#region VirtualFieldCollection
	/// <summary>
	/// A virtual collection of fields that represents a filtered view of the fields from
	/// the report's real collection of fields. Derived classes determine which fields
	/// belong to the view. The real field collection is kept in the report class.
	/// </summary>
	internal abstract class VirtualFieldCollection : FieldCollection
	{
        #region Serialization methods
        internal override void SerializeAdd(object obj)
        {
            // A virtual view holds no fields of its own, so adding through serialization is
            // rejected; fields live in the report's FieldList.
            throw new InvalidOperationException();
        }
        #endregion

        #region Overridden methods
		// add the field into the main collection
		internal override void AddInt( FieldBase field)
		{
			C1FlexReport report = this.Report;
            // ParentReport is set even when there is no report; the field then stays with
            // ParentReport null and is not stored anywhere, so Count does not include it.
            field.ParentReport = report;
            if (report != null)
                report.FieldList.Add(field);
		}

		// remove one field from the underlying report's collection
		internal override void RemoveAtInt(int index )
		{
			C1FlexReport report = this.Report;
			if( report != null )
			{
				// The index is a position within this filtered view, not within report.FieldList,
				// so it is mapped through the indexer before removal.
				FieldBase field = this[index];
                if (field != null)
                {
                    // ParentReport is cleared before removal so the detached field can be added
                    // again later without being cloned.
                    field.ParentReport = null;
                    report.FieldList.Remove(field);
                }
			}
		}

		// clear all contents of virtual collection from the underlying report
		internal override void ClearInt()
		{
			C1FlexReport report = this.Report;
			if (report == null)
				return;

			// have to go backwards, 'cause RemoveAt will change the index
			for( int i=report.FieldList.Count - 1; i>=0; i-- )
			{
                // Only fields that pass the view's filter are removed; fields of other views stay
                // in the report's list.
                if (IsFieldBelongsToCollection(report.FieldList[i]))
                {
                    report.FieldList[i].ParentReport = null;
                    report.FieldList.RemoveAt(i);
                }
			}
		}
        #endregion

        #region Abstract methods
        /// <summary>
        /// When overridden in derived class determines whether field passed as argument belongs to this field collection.
        /// </summary>
        internal abstract bool IsFieldBelongsToCollection(FieldBase field);
        #endregion

        #region Properties
		/// <summary>
		/// Gets the field at the specified index among the fields of the report's FieldList collection
		/// that belong to this collection.
		/// </summary>
        public override FieldBase this[int index]
        {
            get
            {
                if (index < 0)
                    throw new ArgumentException(string.Format(Strings.IndexOutOfRange, index));

                C1FlexReport report = this.Report;
                if (report == null)
                    throw new ArgumentException(string.Format(Strings.IndexOutOfRange, index));

                // Starts at -1 so the first matching field gets position 0; e.g. with matches at
                // list positions 2 and 5, index 1 returns the field at position 5.
                int count = -1;
                foreach (FieldBase field in report.FieldList)
                {
                    if (IsFieldBelongsToCollection(field))
                    {
                        count++;
                        if (count == index)
                            return field;
                    }   
                }

                // An index past the last matching field is reported as an ArgumentException, as a
                // negative index or a missing report is, rather than ArgumentOutOfRangeException.
                throw new ArgumentException(string.Format(Strings.IndexOutOfRange, index));
            }
        }

        /// <summary>
        /// Gets the number of fields of the report's FieldList collection
        /// that belong to this collection.
        /// </summary>
        public override int Count
		{
			// Recounted on each call by scanning the whole FieldList, so a loop over this[i] up to
			// Count rescans the list on every step.
			get
			{
                int count = 0;
                C1FlexReport report = this.Report;
                // Without a report the view is empty, which is consistent with the indexer
                // throwing for every index.
                if (report == null)
                    return 0;

                foreach (FieldBase @field in report.FieldList)
                {
                    if (IsFieldBelongsToCollection(@field))
                        count++;
                }                
                
                return count;
			}
		}
        #endregion
    } 
	#endregion
}
