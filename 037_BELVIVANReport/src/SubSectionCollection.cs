/*
 * Holds a section's subsections and keeps each one's ParentSection link in step with membership.
 * Fields refer to a subsection only by its position, so moving or removing a subsection rewrites
 * the SubSectionIndex of every report field in the owning section. The collection may not become
 * empty: removing the last subsection or clearing throws.
 */
using System;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    #region SubSectionCollection

    /// <summary>
    /// Collection of SubSection
    /// </summary>
    public class SubSectionCollection : ReportObjectList<SubSection>
    {
        Section _owner;

        internal SubSectionCollection(Section owner)
        {
            _owner = owner;
        }

        #region helpers
        internal override void ClearInt()
        {
            foreach (var item in Items)
                item.ParentSection = null;

            Items.Clear();
        }

        internal override void AddInt(SubSection item)
        {
            item.ParentSection = _owner;
            Items.Add(item);
        }

        internal override void RemoveAtInt(int index)
        {
            Items[index].ParentSection = null;
            Items.RemoveAt(index);
        }

        /// <summary>
        /// Rewrites field indexes before moving the item. For example, moving index 1 to 3 sends
        /// fields at 1 to 3 and shifts fields at 2 and 3 down to 1 and 2; moving 3 to 1 sends 3 to
        /// 1 and shifts 1 and 2 up to 2 and 3.
        /// </summary>
        internal override void MoveInt(int index, int newIndex)
        {

            var report = Report;
            for (int i = 0; i < report.FieldList.Count; i++)
            {
                var field = report.FieldList[i];
                if (field.Section == _owner.Type)
                {
                    if (field.SubSectionIndex == index)
                        field._subSectionIndex = newIndex;
                    else if (field.SubSectionIndex > index && field.SubSectionIndex <= newIndex)
                        field.SubSectionIndex--;
                    else if (field.SubSectionIndex < index && field.SubSectionIndex >= newIndex)
                        field.SubSectionIndex++;
                }
            }
            MoveItem(index, newIndex);
        }


        /// <summary>
        /// A subsection that already belongs to a section must be removed there before it can be
        /// added here.
        /// </summary>
        internal override void InternalAdd(SubSection item)
        {
            if (item.ParentSection != null)
                throw new Exception(Strings.SubSectionAlreadyHasParentSection);
            base.InternalAdd(item);
        }

        internal override void InternalRemoveAt(int index)
        {
            // At least one subsection must remain, so removal from a list of one or none throws.
            if (Items.Count <= 1)
                throw new Exception(Strings.SubSectionCollectionCanNotBeEmpty);

            //remove the subsection's fields and shift the fields of the following subsections

            var report = Report;
            // Walks backwards so RemoveAt(i) does not skip the next field. For example, removing
            // subsection 1 of 3 deletes the fields at 1 from the report and moves the fields at 2
            // down to 1.
            for (int i = report.FieldList.Count - 1; i >= 0; i--)
            {
                var field = report.FieldList[i];
                if (field.Section == _owner.Type)
                {
                    if (field.SubSectionIndex == index)
                    {
                        field.ParentReport = null;
                        report.FieldList.RemoveAt(i);
                    }
                    else if (field.SubSectionIndex > index)
                        field.SubSectionIndex -= 1;
                }
            }

            // The subsection itself is removed only after its fields are gone and the later
            // indexes are shifted.
            base.InternalRemoveAt(index);
        }


        internal override void InternalClear()
        {
            throw new Exception(Strings.SubSectionCollectionCanNotBeEmpty);
        }
        #endregion

        #region Public

        /// <summary>
        /// Add new item to collection
        /// </summary>
        public SubSection Add()
        {
            // The new subsection is created detached, so it passes the InternalAdd check and gets
            // its ParentSection through AddInt.
            var item = new SubSection();
            InternalAdd(item);
            return item;
        }

        ///<summary>
        ///removes a subsection at the specified index from the collection.
        ///</summary>
        ///<param name="index">index of the subsection to remove from the collection</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        ///<summary>
        /// removes the specified item from the collection.
        ///</summary>
        public void Remove(SubSection item)
        {
            // Items not in the collection are ignored rather than raising an error.
            var index = IndexOf(item);
            if (index >= 0)
                InternalRemoveAt(index);
        }


        ///<summary>
        /// Owner FlexReport
        ///</summary>
        public override FlexReport Report
        {
            get
            {
                return _owner != null ? _owner.ParentReport : null;
            }
        }

        #endregion
    }
    #endregion
}
