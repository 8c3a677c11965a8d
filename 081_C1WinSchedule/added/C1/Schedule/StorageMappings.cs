// The mappings of the schedule's storages (no part holds them), written from their callers: the schedule's
// design server (208) binds the appointment, label, status, category, resource, contact and owner storages to
// data sources; the WPF designer's binding command (135) maps the appointments' Subject, Body, Location, Start,
// End, AppointmentProperties and IdMapping; 081's design strings name the Text, Caption and Color mappings of the
// other objects. Each storage reads its objects from the data source's rows and writes edits back
// (StorageBinding.cs).
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;

namespace C1.Schedule
{
    /// <summary>
    /// The mappings of labels, statuses, categories, resources and contacts: identifier, text, menu caption and color.
    /// </summary>
    public class BaseObjectMappingCollection<T> : MappingCollectionBase<T> where T : BaseObject
    {
        public BaseObjectMappingCollection()
        {
            TextMapping = Add(typeof(T), typeof(string), "Text", false, string.Empty);
            CaptionMapping = Add(typeof(T), typeof(string), "MenuCaption", false, string.Empty);
            // Read as stored: a number (ARGB) or a color name.
            ColorMapping = Add(typeof(T), typeof(object), "Color", false, null);
        }

        /// <summary>Binds the object's text.</summary>
        public MappingInfo TextMapping { get; private set; }

        /// <summary>Binds the object's menu caption.</summary>
        public MappingInfo CaptionMapping { get; private set; }

        /// <summary>Binds the object's color, kept in the data source as its ARGB value.</summary>
        public MappingInfo ColorMapping { get; private set; }

        protected override bool ReadObject(T obj, object boundObject, bool raiseChanged)
        {
            bool changed = false;
            if (IdMapping.IsMapped)
            {
                Guid id = (Guid)IdMapping.GetPropertyValue(boundObject);
                if (id != Guid.Empty && id != obj.Id)
                {
                    obj.Id = id;
                    changed = true;
                }
            }
            if (TextMapping.IsMapped)
                changed |= obj.Text != (obj.Text = (string)TextMapping.GetPropertyValue(boundObject));
            if (CaptionMapping.IsMapped)
                changed |= obj.MenuCaption != (obj.MenuCaption = (string)CaptionMapping.GetPropertyValue(boundObject));
            if (ColorMapping.IsMapped)
            {
                Color color = ToColor(ColorMapping.GetPropertyValue(boundObject));
                changed |= obj.Color != (obj.Color = color);
            }
            return ReadObject(obj, boundObject, raiseChanged, changed);
        }

        protected override void WriteObject(T obj, object boundObject)
        {
            base.WriteObject(obj, boundObject);
            IdMapping.SetPropertyValue(boundObject, obj.Id);
            TextMapping.SetPropertyValue(boundObject, obj.Text);
            CaptionMapping.SetPropertyValue(boundObject, obj.MenuCaption);
            ColorMapping.SetPropertyValue(boundObject, obj.Color.ToArgb());
        }

        private static Color ToColor(object value)
        {
            if (value == null)
                return Color.Empty;
            if (value is Color)
                return (Color)value;
            string s = value as string;
            if (s == null)
                return Color.FromArgb(Convert.ToInt32(value, CultureInfo.InvariantCulture));
            int argb;
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out argb))
                return Color.FromArgb(argb);
            return s.Length == 0 ? Color.Empty : ColorTranslator.FromHtml(s);
        }
    }

    public class LabelMappingCollection : BaseObjectMappingCollection<Label>
    {
    }

    public class StatusMappingCollection : BaseObjectMappingCollection<Status>
    {
    }

    public class CategoryMappingCollection : BaseObjectMappingCollection<Category>
    {
    }

    public class ResourceMappingCollection : BaseObjectMappingCollection<Resource>
    {
    }

    public class ContactMappingCollection : BaseObjectMappingCollection<Contact>
    {
    }

    /// <summary>
    /// The mappings of appointments: identifier, subject, body, location, start, end, and the other properties
    /// (label, status, categories, resources, links, reminder, recurrence) kept together in one text field.
    /// </summary>
    public class AppointmentMappingCollection : MappingCollectionBase<Appointment>
    {
        public AppointmentMappingCollection()
        {
            Subject = Add(typeof(Appointment), "Subject", false, string.Empty);
            Body = Add(typeof(Appointment), "Body", false, string.Empty);
            Location = Add(typeof(Appointment), "Location", false, string.Empty);
            Start = Add(typeof(Appointment), "Start", true, DateTime.Today);
            End = Add(typeof(Appointment), "End", false, null);
            AppointmentProperties = Add(typeof(Appointment), typeof(string), "AppointmentProperties", false, string.Empty);
        }

        public MappingInfo Subject { get; private set; }
        public MappingInfo Body { get; private set; }
        public MappingInfo Location { get; private set; }
        public MappingInfo Start { get; private set; }
        public MappingInfo End { get; private set; }

        /// <summary>Binds the appointment's other properties, kept as one XML text.</summary>
        public MappingInfo AppointmentProperties { get; private set; }

        /// <summary>The collection the appointments are read into (its storage resolves labels, statuses and the like).</summary>
        internal AppointmentCollection Appointments { get; set; }

        protected override bool ReadObject(Appointment app, object boundObject, bool raiseChanged)
        {
            // The other properties first: the mapped fields below take precedence over the values kept with them.
            C1ScheduleStorage storage = Appointments != null ? Appointments.Storage : null;
            string properties = AppointmentProperties.IsMapped ? (string)AppointmentProperties.GetPropertyValue(boundObject) : null;
            if (!string.IsNullOrEmpty(properties) && storage != null)
                ScheduleFileFormats.ReadAppointmentXml(properties, app, storage);
            if (IdMapping.IsMapped)
            {
                Guid id = (Guid)IdMapping.GetPropertyValue(boundObject);
                if (id != Guid.Empty)
                    app.Id = id;
            }
            // Start before End: setting the end keeps the start and changes the duration.
            if (Start.IsMapped)
                app.Start = (DateTime)Start.GetPropertyValue(boundObject);
            if (End.IsMapped)
            {
                object end = End.GetPropertyValue(boundObject);
                if (end != null)
                    app.End = (DateTime)end;
            }
            if (Subject.IsMapped)
                app.Subject = (string)Subject.GetPropertyValue(boundObject);
            if (Body.IsMapped)
                app.Body = (string)Body.GetPropertyValue(boundObject);
            if (Location.IsMapped)
                app.Location = (string)Location.GetPropertyValue(boundObject);
            return ReadObject(app, boundObject, raiseChanged, true);
        }

        protected override void WriteObject(Appointment app, object boundObject)
        {
            base.WriteObject(app, boundObject);
            IdMapping.SetPropertyValue(boundObject, app.Id);
            Subject.SetPropertyValue(boundObject, app.Subject);
            Body.SetPropertyValue(boundObject, app.Body);
            Location.SetPropertyValue(boundObject, app.Location);
            Start.SetPropertyValue(boundObject, app.Start);
            End.SetPropertyValue(boundObject, app.End);
            if (AppointmentProperties.IsMapped)
                AppointmentProperties.SetPropertyValue(boundObject, ScheduleFileFormats.WriteAppointmentXml(app));
        }
    }

    /// <summary>
    /// The appointment storage reads its appointments from the data source and writes the added, changed and
    /// removed ones back.
    /// </summary>
    public partial class AppointmentStorage
    {
        public AppointmentStorage()
        {
            Items = _appointments;
            Mappings.Appointments = _appointments;
            _appointments.AppointmentAdded += (sender, e) => OnObjectAdded(e.Appointment);
            _appointments.AppointmentChanged += (sender, e) => OnObjectChanged(e.Appointment);
            _appointments.AppointmentRemoved += (sender, e) => OnObjectRemoved(e.Appointment);
        }
    }

    internal static partial class ScheduleFileFormats
    {
        /// <summary>One appointment as the XML of the export file's appointment element.</summary>
        internal static string WriteAppointmentXml(Appointment app)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("Appointment");
                WriteAppointment(w, app);
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>Reads an appointment from the XML <see cref="WriteAppointmentXml"/> made.</summary>
        internal static void ReadAppointmentXml(string xml, Appointment app, C1ScheduleStorage storage)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            ReadAppointment(doc.DocumentElement, app, storage);
        }
    }
}
