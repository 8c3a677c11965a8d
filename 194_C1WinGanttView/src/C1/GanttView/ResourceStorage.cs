/*
 * Binds the gantt project's resources to rows of an external data source.
 * ResourceMappingCollection declares one mapping per resource field. ReadObject copies each mapped
 * column into a Resource and tracks whether anything changed, and WriteObject writes the fields
 * back. ResourceStorage attaches that mapping collection to the project's Resources and exposes
 * each mapping's caption through IMappingCollection.
 */
using System.Collections.Generic;
using C1.Schedule;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Win.GanttView;
using Resource = C1.Win.GanttView.Resource; // C1.Schedule has a Resource too
using C1.Win.GanttView.Localization;

namespace C1.GanttView
{
  [ToolboxItem(false), SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  public class ResourceMappingCollection : MappingCollectionBase<Resource>
  {
    /// <summary>
    /// Holds a caption for each mapping. The constructor fills it as the mappings are added, and
    /// Captions reads it.
    /// </summary>
    Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

    public ResourceMappingCollection()
    {
      _caps.Add(IdMapping, DesignStrings.IdMapping);
      _caps.Add(IndexMapping, DesignStrings.IndexMapping);
      // ResourceID is the only required mapping added here, and it defaults to -1. The others are
      // optional, with empty strings, ResourceType.Work or a zero decimal as defaults.
      _caps.Add(ResourceID = Add(typeof(Resource), typeof(int), "ResourceID", true, -1), DesignStrings.ResourceID);
      _caps.Add(Name = Add(typeof(Resource), "Name", false, ""), DesignStrings.Name);
      _caps.Add(Notes = Add(typeof(Resource), typeof(string), "Notes", false, ""), DesignStrings.Notes);
      // The enum value is fully qualified because, inside this class, the simple name ResourceType
      // refers to the mapping property. That property is a MappingInfo and has no Work member.
      _caps.Add(ResourceType = Add(typeof(Resource), typeof(ResourceType), "ResourceType", false, C1.Win.GanttView.ResourceType.Work), DesignStrings.ResourceType);
      // The default is a boxed decimal, which matches the declared typeof(decimal).
      _caps.Add(Cost = Add(typeof(Resource), typeof(decimal), "Cost", false, (decimal)0.0), DesignStrings.Cost);
      _caps.Add(UnitOfMeasure = Add(typeof(Resource), typeof(string), "UnitOfMeasure", false, ""), DesignStrings.UnitOfMeasure);
    }

    protected override bool ReadObject(Resource resource, object boundObject, bool raiseChanged)
    {
      bool changed = false;
      if (ResourceID.IsMapped)
      {
        int id = (int)ResourceID.GetPropertyValue(boundObject);
        // An ID of 0 from the source is ignored, and the resource keeps its current ID; any other
        // value is applied.
        if (id != 0)
        {
          // The left operand reads the old ID before the assignment. For example, an old ID of 3
          // and a source value of 8 set the ID to 8 and mark a change. Across the method the flag
          // can only go from false to true.
          changed = resource.ID != (resource.ID = id) || changed;
        }
      }
      if (Name.IsMapped)
      {
        changed = resource.Name != (resource.Name = (string)Name.GetPropertyValue(boundObject)) || changed;
      }
      if (Notes.IsMapped)
      {
        changed = resource.Notes != (resource.Notes = (string)Notes.GetPropertyValue(boundObject)) || changed;
      }
      if (ResourceType.IsMapped)
      {
        changed = resource.ResourceType != (resource.ResourceType = (ResourceType)ResourceType.GetPropertyValue(boundObject)) || changed;
      }
      if (Cost.IsMapped)
      {
        // Unboxing with (decimal) succeeds only when GetPropertyValue returns a boxed decimal. A
        // boxed double or int throws InvalidCastException.
        changed = resource.Cost != (resource.Cost = (decimal)Cost.GetPropertyValue(boundObject)) || changed;
      }
      if (UnitOfMeasure.IsMapped)
      {
        changed = resource.UnitOfMeasure != (resource.UnitOfMeasure = (string)UnitOfMeasure.GetPropertyValue(boundObject)) || changed;
      }
      return ReadObject(resource, boundObject, raiseChanged, changed);
    }

    protected override void WriteObject(Resource resource, object boundObject)
    {
      // The base fields are written first. ID and Name are then always written, while Notes,
      // ResourceType, Cost and UnitOfMeasure are written only when mapped.
      base.WriteObject(resource, boundObject);
      ResourceID.SetPropertyValue(boundObject, resource.ID);
      Name.SetPropertyValue(boundObject, resource.Name);
      if (Notes.IsMapped)
        Notes.SetPropertyValue(boundObject, resource.Notes);
      if (ResourceType.IsMapped)
        ResourceType.SetPropertyValue(boundObject, resource.ResourceType);
      if (Cost.IsMapped)
        Cost.SetPropertyValue(boundObject, resource.Cost);
      if (UnitOfMeasure.IsMapped)
        UnitOfMeasure.SetPropertyValue(boundObject, resource.UnitOfMeasure);
    }

    /// <summary>
    /// Identifies the field in the data source that specifies the resource's ResourceID.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.ResourceID", "Allows the ID property of the resource to be bound to appropriate field in the data source."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MappingInfo ResourceID { get; internal set; }
    /// <summary>
    /// Identifies the field in the data source that specifies the resource's name.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.ResourceName", "Allows the Name property of the resource to be bound to appropriate field in the data source."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MappingInfo Name { get; internal set; }
    /// <summary>
    /// Identifies the field in the data source that specifies the resource's notes.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.ResourceNotes", "Allows the Notes property of the resource to be bound to appropriate field in the data source."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MappingInfo Notes { get; internal set; }
    /// <summary>
    /// Identifies the field in the data source that specifies the resource type.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.ResourceType", "Allows the ResourceType property of the resource to be bound to appropriate field in the data source."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MappingInfo ResourceType { get; internal set; }
    /// <summary>
    /// Identifies the field in the data source that specifies the resource's cost.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.ResourceCost", "Allows the Cost property of the resource to be bound to appropriate field in the data source."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MappingInfo Cost { get; internal set; }
    /// <summary>
    /// Identifies the field in the data source that specifies the resource's unit of measure.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.ResourceUnitOfMeasure", "Allows the UnitOfMeasure property of the resource to be bound to appropriate field in the data source."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MappingInfo UnitOfMeasure { get; internal set; }

    internal Dictionary<MappingInfo, string> Captions
    {
      get { return _caps; }
    }
  }

  public class ResourceStorage : BaseStorage<Resource, ResourceMappingCollection>, IMappingCollection
  {
    protected internal ResourceStorage(StorageComponent storage, RenvaLin control)
      : base(storage)
    {
      // The storage's items are the project's Resources collection itself.
      Objects = control.Project.Resources;
    }

    Dictionary<MappingInfo, string> IMappingCollection.Captions
    {
      // The captions come from the mapping collection, so they list exactly the mappings its
      // constructor registered.
      get { return Mappings.Captions; }
    }

    string IMappingCollection.Caption
    {
      get { return "Resource"; }
    }
  }
}
