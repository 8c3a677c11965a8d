/*
 * Keeps the ordered sub-sections of one section and keeps field membership consistent with that
 * order. Fields record a section type and a sub-section index rather than a reference, so moving
 * or removing a sub-section rewrites SubSectionIndex values across the report's whole FieldList.
 * Public Add, RemoveAt and Remove go through InternalAdd and InternalRemoveAt, which refuse a
 * sub-section that already has a parent and never let the collection become empty.
 * SubSectionFields is a per-sub-section view that selects fields by the same type and index pair.
 */
namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a collection of banner sub sections for the report.
    /// </summary>
    public class SubSectionCollection : ReportObjectList<SubSection>
    {
        private Section _owner;

        /// <summary>
        /// Initializes a new instance of the SubSectionCollection class.
        /// </summary>
        /// <param name="owner">Owner section object.</param>
        internal SubSectionCollection(Section owner)
        {
            _owner = owner;
        }

        // remove all
        internal override void ClearInt()
        {
            foreach (SubSection s in Items)
            {
                // Each removed sub-section is detached, so its Index becomes -1 and its
                // ParentReport null.
                s.ParentSection = null;
            }
            Items.Clear();
        }
        
        // insert new
        internal override void AddInt(SubSection item)
        {
            // Setting the parent first makes Index and ParentReport usable as soon as the item is
            // in the list.
            item.ParentSection = _owner;
            Items.Add(item);
        }
        
        // remove at
        internal override void RemoveAtInt(int index)
        {
            Items[index].ParentSection = null;
            Items.RemoveAt(index);
        }

        /// <summary>
        /// Renumbers fields before moving the item, so each field follows its own sub-section.
        /// Moving 0 to 2 makes indices 0, 1, 2 become 2, 0, 1; moving 2 to 0 makes them 1, 2, 0.
        /// </summary>
        internal override void MoveInt(int index, int newIndex)
        {
            C1FlexReport report = Report;
            for (int i = 0; i < report.FieldList.Count; i++)
            {
                FieldBase _f = report.FieldList[i];
                if (_f.Section == _owner.Type)
                {
                    if (_f.SubSectionIndex == index)
                    {
                        _f._subSectionIndex = newIndex;
                    }
                    else if (_f.SubSectionIndex > index &&
                             _f.SubSectionIndex <= newIndex)
                    {
                        _f.SubSectionIndex = _f.SubSectionIndex - 1;
                    }
                    else if (_f.SubSectionIndex < index &&
                             _f.SubSectionIndex >= newIndex)
                    {
                        _f.SubSectionIndex = _f.SubSectionIndex + 1;
                    }
                }
            }

            MoveItem(index, newIndex);
        }

        internal override void InternalAdd(SubSection item)
        {
            if (item.ParentSection != null)
            {
                throw new System.Exception(Strings.SubSectionAlreadyHasParentSection);
            }
            base.InternalAdd(item);
        }

        internal override void InternalRemoveAt(int index)
        {
            // At least one sub-section must remain, so removing the only one throws.
            if (Items.Count <= 1)
            {
                throw new System.Exception(Strings.SubSectionCollectionCanNotBeEmpty);
            }
            C1FlexReport report = Report;
            // The loop runs backwards because matching fields are removed from FieldList; a
            // forward loop would skip the element after each removal. Removing index 1 of 3 drops
            // fields at 1 and renumbers fields at 2 to 1.
            for (int i = report.FieldList.Count - 1; i >= 0; i--)
            {
                FieldBase f = report.FieldList[i];
                if (f.Section == _owner.Type)
                {
                    if (f.SubSectionIndex == index)
                    {
                        f.ParentReport = null;
                        report.FieldList.RemoveAt(i);
                    }
                    else if (f.SubSectionIndex > index)
                    {
                        f.SubSectionIndex = f.SubSectionIndex - 1;
                    }
                }
            }
            base.InternalRemoveAt(index);
        }

        internal override void InternalClear()
        {
            // Clearing would leave the section with no sub-sections, so it always throws.
            throw new System.Exception(Strings.SubSectionCollectionCanNotBeEmpty);
        }

        /// <summary>
        /// Adds a Subsection to the end of the <see cref="SubSectionCollection"/>.
        /// </summary>
        /// <returns>Added banner object.</returns>
        public SubSection Add()
        {
            SubSection subSection = new SubSection();
            InternalAdd(subSection);
            return subSection;
        }

        /// <summary>
        /// Removes a SubSection object from the SubSectionCollection at a specified index.
        /// </summary>
        /// <param name="index">Index of the SubSection to remove.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes a specific item from the <see cref="SubSectionCollection"/>.
        /// </summary>
        /// <param name="item">The object to remove from the System.Collections.Generic.ICollection&lt;SubSection&gt;.</param>
        public void Remove(SubSection item)
        {
            // An item not in the collection is ignored without error.
            int i = IndexOf(item);
            if (i >= 0) 
            {
                InternalRemoveAt(i);
            }
        }

        
        /// <summary>
        /// Gets the report that owns this SubSection collection.
        /// </summary>
        public override C1FlexReport Report
        {
            get { return _owner == null ? null : _owner.ParentReport; }
        }
    }

    internal class SubSectionFields : VirtualFieldCollection
    {
        private SubSection _owner;

        internal SubSectionFields(SubSection owner)
        {
            _owner = owner;
        }

        internal override void AddInt(FieldBase field)
        {
            base.AddInt(field);
            // The field is stamped with the section type and the sub-section's current index; this
            // needs the sub-section to already be in a section.
            field._section = _owner.ParentSection.Type;
            field._subSectionIndex = _owner.Index;
        }

        internal override bool IsFieldBelongsToCollection(FieldBase field)
        {
            // A field counts as a member only while both its section type and its index still
            // match.
            return field.Section == _owner.ParentSection.Type &&
                field.SubSectionIndex == _owner.Index;
        }

        public override C1FlexReport Report
        {
            get
            {
                return _owner == null ? null : _owner.ParentReport;
            }
        }

    }
}
