/*
 * Maps custom calendar objects to fields of a bound data source and back, and keeps a localized
 * caption for each mapping. The constructor registers the ID and index mappings, then the calendar
 * ID, name and data mappings, and records each one with its caption in a dictionary that Captions
 * exposes. ReadObject copies bound values into a calendar and reports whether anything changed.
 * WriteObject pushes calendar values out and stores the whole calendar as an XML string in the
 * data field.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.Text;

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
    public class CalendarMappingCollection : MappingCollectionBase<CustomCalendar>
    {
        /// <summary>
        /// Holds the caption for each registered mapping, keyed by the MappingInfo instances
        /// themselves; the constructor fills it and Captions returns it.
        /// </summary>
        Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

        /// <summary>
        /// Initializes a new instance of the CalendarMappingCollection class.
        /// </summary>
        public CalendarMappingCollection() : base()
        {
            _caps.Add(IdMapping, C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "IdMapping", "I&d mapping: *"));
            _caps.Add(IndexMapping, C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "IndexMapping", "Inde&x mapping: *"));
            // Add returns the new MappingInfo, so this one expression both sets CalendarID and
            // supplies the dictionary key for its caption.
            _caps.Add(
                CalendarID = Add(typeof(CustomCalendar), typeof(int), "CalendarID", true, -1),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "CalendarID", "CalendarID")
            );
            _caps.Add(
                Name = Add(typeof(CustomCalendar), "Name", false, ""),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Name", "Name")
            );
            _caps.Add(
                Data = Add(typeof(CustomCalendar), typeof(string), "Data", false, ""),
                C1Localizer.GetString(RenvaLin.resourceAssemblyName, "DesignStrings", "Data", "Data"));
        }

        protected override bool ReadObject(CustomCalendar calendar, object boundObject, bool raiseChanged)
        {
            bool changed = false;
            // The left operand reads the old ID before the assignment runs, so a stored ID of 5
            // read back as 7 sets changed and leaves ID at 7. The ID is read whether or not the
            // mapping reports IsMapped.
            changed |= calendar.ID != (calendar.ID = (int)CalendarID.GetPropertyValue(boundObject));
            if (Name.IsMapped)
            {
                changed |= calendar.Name != (calendar.Name = (string)Name.GetPropertyValue(boundObject));
            }
            if (Data.IsMapped)
            {
                XmlDocument xmlDocument = new XmlDocument();
                string data = Data.GetPropertyValue(boundObject) as string;
                // A null or empty field leaves the calendar untouched. Any non-empty XML reloads
                // the calendar and counts as a change, even when its content is the same as
                // before.
                if (!string.IsNullOrEmpty(data))
                {
                    xmlDocument.LoadXml(data);
                    calendar.Load(xmlDocument.DocumentElement);
                    changed = true;
                }
            }
            return base.ReadObject(calendar, boundObject, raiseChanged, changed);
        }

        protected override void WriteObject(CustomCalendar calendar, object boundObject)
        {
            base.WriteObject(calendar, boundObject);
            CalendarID.SetPropertyValue(boundObject, calendar.ID);
            Name.SetPropertyValue(boundObject, calendar.Name);
            if (Data.IsMapped)
            {
                StringBuilder stringBuilder = new StringBuilder();
                using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder))
                {
                    // Disposing the writer at the end of the using block flushes the XML into the
                    // builder before its text is stored.
                    calendar.Save(xmlWriter, "Calendars");
                }
                Data.SetPropertyValue(boundObject, stringBuilder.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the mapping for the calendar id.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.CalendarID", "Allows the ID property of the calendar to be bound to appropriate field in the data source.")]
        public MappingInfo CalendarID { get; internal set; }
        /// <summary>
        ///  Gets or sets the mapping for the calendar name.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.CalendarName", "Allows the Name property of the calendar to be bound to appropriate field in the data source.")]
        public MappingInfo Name { get; internal set; }
        /// <summary>
        /// Gets or sets the mapping for the calendar data.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Mapping")]
        [C1Description("Mapping.CalendarData", "Allows the calendar's data to be bound to appropriate field in the data source.")]
        public MappingInfo Data { get; internal set; }


        internal Dictionary<MappingInfo, string> Captions
        {
            get { return _caps; }
        }
    }
}
