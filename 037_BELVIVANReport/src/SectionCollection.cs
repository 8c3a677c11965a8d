/*
 * Holds a report's sections in an order where each section's position equals its SectionTypeEnum
 * value, so lookups cast the type to an int index. The public InternalAdd, InternalRemoveAt and
 * InternalClear paths throw, so the contents change only through the Int methods, Normalize and
 * AssignFrom. AddInt, RemoveAtInt and ClearInt keep each Section's ParentReport in step with
 * whether it is in the list.
 */
using System;
using System.Globalization;

namespace BELVIVAN.Report
{
    #region SectionCollection

    /// <summary>
    /// Collection of Section
    /// </summary>
    public class SectionCollection : ReportObjectList<Section>
    {
        FlexReport _owner;

        internal SectionCollection(FlexReport owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Detaches every section from the report before emptying the list, so that removed
        /// sections no longer point at this report.
        /// </summary>
        internal override void ClearInt()
        {
            foreach (var item in Items)
                item.ParentReport = null;

            Items.Clear();
        }

        internal override void AddInt(Section item)
        {
            item.ParentReport = _owner;
            Items.Add(item);
        }

        internal override void RemoveAtInt(int index)
        {
            Items[index].ParentReport = null;
            Items.RemoveAt(index);
        }

        /// <summary>
        /// External callers may not add, remove or clear sections; these throw
        /// InvalidOperationException unconditionally.
        /// </summary>
        internal override void InternalAdd(Section item)
        {
            throw new InvalidOperationException();
        }

        internal override void InternalRemoveAt(int index)
        {
            throw new InvalidOperationException();
        }

        internal override void InternalClear()
        {
            throw new InvalidOperationException();
        }

       

        /// <summary>
        /// Appends the sections missing between the current count and 5 + 2 * groupCount, giving
        /// five standard sections followed by a header and a footer per group. For example, with 5
        /// existing sections and groupCount 2, n is 9: i 5 gives GroupHeader0, i 6 gives
        /// GroupFooter0, i 7 gives GroupHeader1 and i 8 gives GroupFooter1. Existing sections are
        /// left untouched, and if the count already reaches n nothing is added or removed.
        /// </summary>
        internal void Normalize(int groupCount)
        {
            var standardNames = new string[]
			{
				"Detail",
				"Header",
				"Footer",
				"PageHeader",
				"PageFooter"
			};

            var len = Items.Count;
            for (int i = len, n = 5 + 2 * groupCount; i < n; i++)
            {

                // Odd positions past the five standard ones are headers and even positions are
                // footers, and (i - 5) / 2 is the group number shared by each pair.
                var name = i < 5
                               ? standardNames[i]
                               : string.Format(CultureInfo.CurrentCulture, "Group{0}{1}", i % 2 != 0 ? "Header" : "Footer", ((i - 5) / 2));

                // The new section's type is its position, which keeps the rule that the index
                // equals the section type.
                var section = new Section(_owner, (SectionTypeEnum)i, name, false);
                Items.Add(section);
            }
        }

        /// <summary>
        /// Replaces the contents with copies of the source's sections in the same order, detaching
        /// the old ones first through ClearInt.
        /// </summary>
        internal override void AssignFrom(ReportObjectCollection<Section> source)
        {
            ClearInt();

            foreach (var item in source)
            {
                var newSection = (Section)item.CreateSame();
                newSection.AssignFrom(item, assignName: true);
                // Copies the source's type as well, so the copy's type matches the position it
                // takes in this list.
                newSection.Type = item.Type;
                AddInt(newSection);
            }
        }


        /// <summary>
        /// Unlike the type indexer, this returns null for a type outside the current list instead
        /// of throwing.
        /// </summary>
        public Section FindSection(SectionTypeEnum sectionType)
        {
            if ((int)sectionType >= 0 && (int)sectionType < Items.Count)
                return Items[(int)sectionType];

            return null;
        }

        #region Public
        ///<summary>
        /// Owner FlexReport
        ///</summary>
        public override FlexReport Report
        {
            get { return _owner; }
        }


        /// <summary>
        /// Returns section by the specified type
        /// </summary>
        public Section this[SectionTypeEnum index]
        {
            // Throws if the list is shorter than the type's value, for example a group section
            // type before Normalize has added it.
            get { return Items[(int)index]; }
        }

        /// <summary>
        /// Returns the Detail section
        /// </summary>
        public Section Detail
        {
            get { return this[SectionTypeEnum.Detail]; }
        }

        /// <summary>
        /// Returns the Header section
        /// </summary>
        public Section Header
        {
            get { return this[SectionTypeEnum.Header]; }
        }

        /// <summary>
        /// Returns the Footer section
        /// </summary>
        public Section Footer
        {
            get { return this[SectionTypeEnum.Footer]; }
        }

        /// <summary>
        /// Returns the PageHeader section
        /// </summary>
        public Section PageHeader
        {
            get { return this[SectionTypeEnum.PageHeader]; }
        }

        /// <summary>
        /// Returns the PageFooter section
        /// </summary>
        public Section PageFooter
        {
            get { return this[SectionTypeEnum.PageFooter]; }
        }
        #endregion
    }
    #endregion

}
