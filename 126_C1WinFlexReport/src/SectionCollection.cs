using C1.Win.FlexReport.Rendering;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a collection of sections in the report.
    /// </summary>
    public class SectionCollection : ReportObjectList<Section>
    {
        private C1FlexReport _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="SectionCollection"/> class.
        /// </summary>
        /// <param name="owner">Report that will contain the collection.</param>
        internal SectionCollection(C1FlexReport owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Detaches every section from the report before dropping it, so no removed section still
        /// reports a parent.
        /// </summary>
        internal override void ClearInt()
        {
            foreach (Section s in Items)
            {
                s.ParentReport = null;
            }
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

        internal override void InternalAdd(Section item)
        {
            // The section list is fixed by type index, so the public add, remove and clear paths
            // always refuse; only the *Int members change it.
            throw new System.InvalidOperationException();
        }

        internal override void InternalRemoveAt(int index)
        {
            throw new System.InvalidOperationException();
        }

        internal override void InternalClear()
        {
            throw new System.InvalidOperationException();
        }

        
        /// <summary>
        /// Pads the list up to 5 fixed sections plus a header/footer pair per group, so index
        /// always equals (int)SectionTypeEnum. Example: groupCount 2 gives 9 items, with
        /// Group0Header at 5, Group0Footer at 6, Group1Header at 7 and Group1Footer at 8. Existing
        /// sections are kept; extra ones are never removed.
        /// </summary>
        internal void Normalize(int groupCount)
        {
            string[] names = new string[]{"Detail", "Header", "Footer", "PageHeader", "PageFooter"};
            int n = Items.Count;
            for (int i = n; i < 5+2*groupCount; i++)
            {
                string name = i < 5 ? names[i] : 
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, "Group{0}{1}", 
                        i % 2 == 0 ? "Footer" : "Header", (i-5)/2);
                Section s = new Section(_owner, (SectionTypeEnum)i, name, false);
                Items.Add(s);
            }
        }

        internal override void AssignFrom(ReportObjectCollection<Section> source)
        {
            ClearInt();
            foreach (Section oldSection in source)
            {
                Section newSection = (Section)oldSection.CreateSame();
                newSection.AssignFrom(oldSection, true);
                // Type is copied after AssignFrom so the copy keeps the source's slot; AddInt then
                // reparents it to this report.
                newSection.Type = oldSection.Type;
                AddInt(newSection);
            }
        }

        /// <summary>
        /// Finds a section by its type.
        /// <para>Returns null if the section is not found in the collection.</para>
        /// </summary>
        /// <param name="sectionType">Section type.</param>
        /// <returns>The section found.</returns>
        public Section FindSection(SectionTypeEnum sectionType)
        {
            // Lookup is by position, so it depends on Normalize having kept index equal to type;
            // out-of-range types give null instead of throwing.
            if (sectionType < 0 || (int)sectionType >= Items.Count)
            {
                return null;
            }
            return Items[(int)sectionType];
        }

        /// <summary>
        /// Gets the report that this collection belongs to.
        /// </summary>
        public override C1FlexReport Report
        {
            get { return _owner; }
        }

        #region Section fast access properties

        /// <summary>
        /// Gets the section at the specified position.
        /// </summary>
        /// <param name="index">Section type.</param>
        /// <returns>The section found.</returns>
        public Section this[SectionTypeEnum index]
        {
            get
            {
                // Unlike FindSection, this throws when the type's index is beyond the collection.
                return Items[(int)index];
            }
        }
        /// <summary>
        /// Gets the Detail section.
        /// </summary>
        public Section Detail
        {
            get
            {
                return this[SectionTypeEnum.Detail];
            }
        }

        /// <summary>
        /// Gets the Header section.
        /// </summary>
        public Section Header
        {
            get
            {
                return this[SectionTypeEnum.Header];
            }
        }

        /// <summary>
        /// Gets the Footer section.
        /// </summary>
        public Section Footer
        {
            get
            {
                return this[SectionTypeEnum.Footer];
            }
        }

        /// <summary>
        /// Gets the Page header section.
        /// </summary>
        public Section PageHeader
        {
            get
            {
                return this[SectionTypeEnum.PageHeader];
            }
        }

        /// <summary>
        /// Gets the Page footer section.
        /// </summary>
        public Section PageFooter
        {
            get
            {
                return this[SectionTypeEnum.PageFooter];
            }
        }
        #endregion
    }

    internal class SectionFields : VirtualFieldCollection
    {
        private Section _owner;

        internal SectionFields(Section owner)
        {
            _owner = owner;
        }

        internal override void AddInt(FieldBase field)
        {
            base.AddInt(field);
            // Membership is derived from the field's section type, so stamping it here is what
            // makes the field show up in this collection.
            field._section = _owner.Type;
        }

        internal override bool IsFieldBelongsToCollection(FieldBase field)
        {
            // A field belongs here only by matching section type; nothing else is stored in this
            // collection.
            return field.Section == _owner.Type;
        }

        public override C1FlexReport Report
        {
            get
            {
                // Returns null for a detached section instead of throwing.
                return _owner == null ? null : _owner.ParentReport;
            }
        }
    }
}
