/*
 * Maps resource objects to fields of a bound data source and back, with a localized caption for
 * each mapping. The constructor registers the ID and index mappings, then resource ID, name,
 * notes, type, cost and unit of measure, and keeps each caption in a dictionary exposed through
 * Captions. ReadObject copies mapped fields into a resource, tracks whether any value differed,
 * and passes that flag to the base class. WriteObject calls the base first and then writes the
 * resource values to the bound object.
 */
using System.ComponentModel;
using System.Collections.Generic;

using C1.Schedule;
using C1.Schedule.Localization;
using BELVIVAN.Localization;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    /// <summary>
    /// Defines all the bindable object properties and their data names.
    /// </summary>
    [ToolboxItem(false)]
    public class ResourceMappingCollection : MappingCollectionBase<Resource>
    {
        /// <summary>
        /// Maps each MappingInfo instance registered in the constructor to its display caption.
        /// </summary>
        Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

        /// <summary>
        /// Each Add call returns its MappingInfo, which is assigned to the property and used as the
        /// caption key in the same expression, so every mapping property is set once construction
        /// ends.
        /// </summary>
        public ResourceMappingCollection() : base()
        {
            _caps.Add(IdMapping, C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "IdMapping", "I&d mapping: *"));
            _caps.Add(IndexMapping, C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "IndexMapping", "Inde&x mapping: *"));
            // ResourceID is registered with an int type, which matches the int cast ReadObject
            // applies to the bound value.
            _caps.Add(
                ResourceID = Add(typeof(Resource), typeof(int), "ResourceID", true, -1),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "ResourceID", "ResourceID")
            );
            // Name uses the Add overload without an explicit data type, unlike the other resource
            // mappings.
            _caps.Add(
                Name = Add(typeof(Resource), "Name", false, ""),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Name", "Name")
            );
            _caps.Add(
                Notes = Add(typeof(Resource), typeof(string), "Notes", false, ""),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Notes", "Notes")
            );
            _caps.Add(
                ResourceType = Add(typeof(Resource), typeof(BELVIVAN.GanttView.ResourceType), "ResourceType", false, BELVIVAN.GanttView.ResourceType.Work),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "ResourceType", "ResourceType")
            );
            _caps.Add(
                Cost = Add(typeof(Resource), typeof(decimal), "Cost", false, decimal.Zero),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Cost", "Cost")
            );
            _caps.Add(
                UnitOfMeasure = Add(typeof(Resource), typeof(string), "UnitOfMeasure", false, ""),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "UnitOfMeasure", "UnitOfMeasure")
            );
        }

        protected override bool ReadObject(Resource resource, object boundObject, bool raiseChanged)
        {
            bool changed = false;
            // Unmapped fields are skipped, and the resource keeps its current values for them.
            if (ResourceID.IsMapped)
            {
                // if resource.ID was previously auto-generated, and this property is mapped, we should reread it.
                var id = (int)ResourceID.GetPropertyValue(boundObject);
                // A source value of 0 is ignored, so the resource keeps the ID it already has. Any
                // other value replaces it and marks a change: 12 read over a current 3 sets ID to
                // 12.
                if (id != 0)
                    changed |= resource.ID != (resource.ID = id);
            }
            if (Name.IsMapped)
            {
                // Each comparison reads the old value before the assignment, so changed becomes
                // true only when the bound value differs. A name A read back as A leaves it false.
                changed |= resource.Name != (resource.Name = (string)Name.GetPropertyValue(boundObject));
            }
            if (Notes.IsMapped)
            {
                changed |= resource.Notes != (resource.Notes = (string)Notes.GetPropertyValue(boundObject));
            }
            if (ResourceType.IsMapped)
            {
                // The bound values are unboxed directly, so the source must hold a matching type.
                // For example, a boxed double in the cost field throws InvalidCastException.
                changed |= resource.ResourceType != (resource.ResourceType = (BELVIVAN.GanttView.ResourceType)ResourceType.GetPropertyValue(boundObject));
            }
            if (Cost.IsMapped)
            {
                changed |= resource.Cost != (resource.Cost = (decimal)Cost.GetPropertyValue(boundObject));
            }
            if (UnitOfMeasure.IsMapped)
            {
                changed |= resource.UnitOfMeasure != (resource.UnitOfMeasure = (string)UnitOfMeasure.GetPropertyValue(boundObject));
            }
            return base.ReadObject(resource, boundObject, raiseChanged, changed);
        }

        protected override void WriteObject(Resource resource, object boundObject)
        {
            base.WriteObject(resource, boundObject);
            // ID and name are written without checking IsMapped, while the remaining fields are
            // written only when mapped.
            ResourceID.SetPropertyValue(boundObject, resource.ID);
            Name.SetPropertyValue(boundObject, resource.Name);
            if (Notes.IsMapped)
            {
                Notes.SetPropertyValue(boundObject, resource.Notes);
            }
            if (ResourceType.IsMapped)
            {
                ResourceType.SetPropertyValue(boundObject, resource.ResourceType);
            }
            if (Cost.IsMapped)
            {
                Cost.SetPropertyValue(boundObject, resource.Cost);
            }
            if (UnitOfMeasure.IsMapped)
            {
                UnitOfMeasure.SetPropertyValue(boundObject, resource.UnitOfMeasure);
            }
        }

        /// <summary>
        /// Gets or sets the mapping for the resource id.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.ResourceID", "Allows the ID property of the resource to be bound to appropriate field in the data source.")]
        public MappingInfo ResourceID
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets or sets the mapping for the resource name.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.ResourceName", "Allows the Name property of the resource to be bound to appropriate field in the data source.")]
        public MappingInfo Name
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets or sets the mapping for the resource Notes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.ResourceNotes", "Allows the Notes property of the resource to be bound to appropriate field in the data source.")]
        public MappingInfo Notes
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets or sets the mapping for the ResourceType.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.ResourceType", "Allows the ResourceType property of the resource to be bound to appropriate field in the data source.")]
        public MappingInfo ResourceType
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets or sets the mapping for the Cost.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.ResourceCost", "Allows the Cost property of the resource to be bound to appropriate field in the data source.")]
        public MappingInfo Cost
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets or sets the mapping for the UnitOfMeasure.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.ResourceUnitOfMeasure", "Allows the UnitOfMeasure property of the resource to be bound to appropriate field in the data source.")]
        public MappingInfo UnitOfMeasure
        {
            get;
            internal set;
        }

        /// <summary>
        /// ResourceStorage returns this dictionary as its IMappingCollection captions.
        /// </summary>
        internal Dictionary<MappingInfo, string> Captions
        {
            get { return _caps; }
        }

    }
}
