/*
 * Binds the gantt control's custom calendars to rows of an external data source.
 * CalendarMappingCollection names the columns for the ID, the name and the calendar data.
 * ReadObject copies those columns from a bound row into a CustomCalendar, and WriteObject copies
 * them back; the whole calendar travels in one column as an XML string. CalendarStorage attaches
 * the mapping collection to the schedule's CustomCalendars and exposes each mapping's display
 * caption through IMappingCollection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Schedule;
using System.ComponentModel;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using C1.Win.GanttView;
using C1.Win.GanttView.Localization;
namespace C1.GanttView
{
  internal class MappingInfoEx : MappingInfo
  {
    internal MappingInfoEx(Type dataType, string propName, bool required, object defaultValue)
      : base(null, dataType, propName, required, defaultValue)
    {
    }
  }

  [ToolboxItem(false), SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  public class CalendarMappingCollection : MappingCollectionBase<CustomCalendar>
  {
    /// <summary>
    /// Holds the display caption for each mapping. The constructor fills it and Captions hands it
    /// out, so callers can label every mapping by its MappingInfo key.
    /// </summary>
    Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

    public CalendarMappingCollection()
    {
      _caps.Add(IdMapping, DesignStrings.IdMapping);
      _caps.Add(IndexMapping, DesignStrings.IndexMapping);
      // Each Add stores the MappingInfo in its property and also registers that mapping with a
      // caption. CalendarID is required and defaults to -1, while Name and Data are optional and
      // default to empty strings.
      _caps.Add(CalendarID = Add(typeof(CustomCalendar), typeof(int), "CalendarID", true, -1), DesignStrings.CalendarID);
      _caps.Add(Name = Add(typeof(CustomCalendar), "Name", false, ""), DesignStrings.Name);
      _caps.Add(Data = Add(typeof(CustomCalendar), typeof(string), "Data", false, ""), DesignStrings.Data);
    }

    protected override bool ReadObject(CustomCalendar calendar, object boundObject, bool raiseChanged)
    {
      bool changed = false;
      // The left operand reads the old ID before the assignment runs, so the comparison is old
      // against new. For example, an ID of 5 read back as 7 yields true. Unlike the other fields,
      // the ID is read with no IsMapped check.
      changed = calendar.ID != (calendar.ID = (int)CalendarID.GetPropertyValue(boundObject)) || changed;
      if (Name.IsMapped)
      {
        changed = calendar.Name != (calendar.Name = (string)Name.GetPropertyValue(boundObject)) || changed;
      }
      if (Data.IsMapped)
      {
        var doc = new XmlDocument();
        var s = Data.GetPropertyValue(boundObject) as string;
        // A null or empty column leaves the calendar's current data untouched. Otherwise the XML
        // is parsed and loaded, and this always counts as a change, with no comparison of content.
        if (!string.IsNullOrEmpty(s))
        {
          doc.LoadXml(s);
          calendar.Load(doc.DocumentElement);
          changed = true;
        }
      }
      return ReadObject(calendar, boundObject, raiseChanged, changed);
    }

    protected override void WriteObject(CustomCalendar calendar, object boundObject)
    {
      // base.WriteObject runs first. ID and Name are then written with no IsMapped check, while
      // Data is serialized only when it is mapped.
      base.WriteObject(calendar, boundObject);
      CalendarID.SetPropertyValue(boundObject, calendar.ID);
      Name.SetPropertyValue(boundObject, calendar.Name);
      if (Data.IsMapped)
      {
        var sb = new StringBuilder();
        // Disposing the writer flushes it, so the StringBuilder is read only after the using block
        // has ended.
        using (var writer = XmlWriter.Create(sb))
        {
          calendar.Save(writer, "Calendars");
        }
        Data.SetPropertyValue(boundObject, sb.ToString());
      }
    }

    /// <summary>
    /// Identifies the field in the data source that specifies the custom calendar's CalendarID.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.CalendarID", "Allows the ID property of the calendar to be bound to appropriate field in the data source."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MappingInfo CalendarID { get; internal set; }
    /// <summary>
    /// Identifies the field in the data source that specifies the custom calendar's name.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.CalendarName", "Allows the Name property of the calendar to be bound to appropriate field in the data source."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MappingInfo Name { get; internal set; }
    /// <summary>
    /// Identifies the field in the data source that specifies the custom calendar's info.
    /// </summary>
    [C1Category("Mapping"), C1Description("Mapping.CalendarData", "Allows the calendar's data to be bound to appropriate field in the data source."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MappingInfo Data { get; internal set; }

    internal Dictionary<MappingInfo, string> Captions
    {
      get { return _caps; }
    }
  }

  public class CalendarStorage : BaseStorage<CustomCalendar, CalendarMappingCollection>, IMappingCollection
  {
    internal CalendarStorage(C1.Schedule.StorageComponent storage, RenvaLin control)
      : base(storage)
    {
      Objects = control.Schedule.CustomCalendars;
    }

    Dictionary<MappingInfo, string> IMappingCollection.Captions
    {
      get { return Mappings.Captions; }
    }

    string IMappingCollection.Caption
    {
      get { return "Custom Calendar"; }
    }
  }
}
