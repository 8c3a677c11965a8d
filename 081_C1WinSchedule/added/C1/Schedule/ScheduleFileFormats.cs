// Schedule data layer: XML and iCalendar (RFC 5545, VEVENT subset) reading/writing of appointments for
// C1ScheduleStorage.Export/Import; no part of the tree holds it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace C1.Schedule
{
    internal static partial class ScheduleFileFormats
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        internal static void WriteXml(Stream stream, C1ScheduleStorage storage, IEnumerable<Appointment> apps)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter w = XmlWriter.Create(stream, settings))
            {
                w.WriteStartElement("Appointments");
                WriteObjects(w, "Labels", "Label", storage.LabelStorage.Labels);
                WriteObjects(w, "Statuses", "Status", storage.StatusStorage.Statuses);
                WriteObjects(w, "Categories", "Category", storage.CategoryStorage.Categories);
                WriteObjects(w, "Resources", "Resource", storage.ResourceStorage.Resources);
                WriteObjects(w, "Contacts", "Contact", storage.ContactStorage.Contacts);
                WriteObjects(w, "Owners", "Contact", storage.OwnerStorage.Contacts);
                foreach (Appointment app in apps)
                {
                    w.WriteStartElement("Appointment");
                    WriteAppointment(w, app);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        private static void WriteObjects<T>(XmlWriter w, string listName, string name, IEnumerable<T> items) where T : BaseObject
        {
            w.WriteStartElement(listName);
            foreach (T item in items)
            {
                w.WriteStartElement(name);
                w.WriteAttributeString("Id", item.Id.ToString());
                w.WriteAttributeString("Text", item.Text);
                w.WriteAttributeString("MenuCaption", item.MenuCaption);
                w.WriteAttributeString("Color", item.Color.ToArgb().ToString("X8", Inv));
                Status status = item as Status;
                if (status != null)
                    w.WriteAttributeString("StatusType", status.StatusType.ToString());
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static void WriteAppointment(XmlWriter w, Appointment app)
        {
            w.WriteAttributeString("Id", app.Id.ToString());
            w.WriteElementString("Subject", app.Subject);
            w.WriteElementString("Location", app.Location);
            w.WriteElementString("Body", app.Body);
            w.WriteElementString("Start", app.Start.ToString("o", Inv));
            w.WriteElementString("Duration", app.Duration.Ticks.ToString(Inv));
            w.WriteElementString("AllDayEvent", XmlConvert.ToString(app.AllDayEvent));
            w.WriteElementString("ReminderSet", XmlConvert.ToString(app.ReminderSet));
            w.WriteElementString("ReminderTimeBeforeStart", app.ReminderTimeBeforeStart.Ticks.ToString(Inv));
            w.WriteElementString("Private", XmlConvert.ToString(app.Private));
            w.WriteElementString("Importance", app.Importance.ToString());
            if (app.Label != null)
                w.WriteElementString("Label", app.Label.Id.ToString());
            if (app.BusyStatus != null)
                w.WriteElementString("BusyStatus", app.BusyStatus.Id.ToString());
            WriteIds(w, "Categories", app.Categories);
            WriteIds(w, "Resources", app.Resources);
            WriteIds(w, "Links", app.Links);
            if (app.RecurrenceState == RecurrenceStateEnum.Master)
            {
                RecurrencePattern p = app.GetRecurrencePattern();
                w.WriteStartElement("Recurrence");
                w.WriteAttributeString("Type", p.RecurrenceType.ToString());
                w.WriteAttributeString("Interval", p.Interval.ToString(Inv));
                w.WriteAttributeString("DayOfWeekMask", ((int)p.DayOfWeekMask).ToString(Inv));
                w.WriteAttributeString("DayOfMonth", p.DayOfMonth.ToString(Inv));
                w.WriteAttributeString("Instance", p.Instance.ToString());
                w.WriteAttributeString("MonthOfYear", p.MonthOfYear.ToString(Inv));
                w.WriteAttributeString("PatternStartDate", p.PatternStartDate.ToString("yyyy-MM-dd", Inv));
                w.WriteAttributeString("PatternEndDate", p.PatternEndDate.ToString("yyyy-MM-dd", Inv));
                w.WriteAttributeString("NoEndDate", XmlConvert.ToString(p.NoEndDate));
                w.WriteAttributeString("Occurrences", p.Occurrences.ToString(Inv));
                w.WriteAttributeString("StartTime", p.StartTime.ToString("o", Inv));
                w.WriteAttributeString("Duration", p.Duration.Ticks.ToString(Inv));
                foreach (Appointment removed in p.RemovedOccurrences)
                {
                    w.WriteStartElement("Removed");
                    w.WriteAttributeString("Date", removed.OriginalDate.ToString("yyyy-MM-dd", Inv));
                    w.WriteEndElement();
                }
                foreach (Appointment exception in p.Exceptions)
                {
                    w.WriteStartElement("Exception");
                    w.WriteAttributeString("Date", exception.OriginalDate.ToString("yyyy-MM-dd", Inv));
                    WriteAppointment(w, exception);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        private static void WriteIds<T>(XmlWriter w, string name, BaseList<T> items) where T : BaseObject
        {
            if (items.Count == 0)
                return;
            w.WriteStartElement(name);
            foreach (T item in items)
                w.WriteElementString("Id", item.Id.ToString());
            w.WriteEndElement();
        }

        internal static IList<Appointment> ReadXml(Stream stream, C1ScheduleStorage storage)
        {
            List<Appointment> list = new List<Appointment>();
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            XmlElement root = doc.DocumentElement;
            C1ScheduleStorage.MergeObjects(storage.LabelStorage.Labels, ReadObjects<Label>(root, "Labels"));
            C1ScheduleStorage.MergeObjects(storage.StatusStorage.Statuses, ReadObjects<Status>(root, "Statuses"));
            C1ScheduleStorage.MergeObjects(storage.CategoryStorage.Categories, ReadObjects<Category>(root, "Categories"));
            C1ScheduleStorage.MergeObjects(storage.ResourceStorage.Resources, ReadObjects<Resource>(root, "Resources"));
            C1ScheduleStorage.MergeObjects(storage.ContactStorage.Contacts, ReadObjects<Contact>(root, "Contacts"));
            C1ScheduleStorage.MergeObjects(storage.OwnerStorage.Contacts, ReadObjects<Contact>(root, "Owners"));
            foreach (XmlElement e in root.SelectNodes("Appointment"))
            {
                Appointment app = new Appointment(
                    DateTime.Parse(Text(e, "Start"), Inv, DateTimeStyles.RoundtripKind),
                    new TimeSpan(long.Parse(Text(e, "Duration"), Inv)));
                ReadAppointment(e, app, storage);
                list.Add(app);
            }
            return list;
        }

        private static List<T> ReadObjects<T>(XmlElement root, string listName) where T : BaseObject, new()
        {
            List<T> list = new List<T>();
            XmlElement listElement = root[listName];
            if (listElement == null)
                return list;
            foreach (XmlNode node in listElement.ChildNodes)
            {
                XmlElement e = node as XmlElement;
                if (e == null)
                    continue;
                T item = new T();
                item.Id = new Guid(e.GetAttribute("Id"));
                item.Text = e.GetAttribute("Text");
                item.MenuCaption = e.GetAttribute("MenuCaption");
                item.Color = Color.FromArgb(int.Parse(e.GetAttribute("Color"), NumberStyles.HexNumber, Inv));
                Status status = item as Status;
                if (status != null && e.HasAttribute("StatusType"))
                    status.StatusType = (StatusTypeEnum)Enum.Parse(typeof(StatusTypeEnum), e.GetAttribute("StatusType"));
                list.Add(item);
            }
            return list;
        }

        private static void ReadAppointment(XmlElement e, Appointment app, C1ScheduleStorage storage)
        {
            app.Start = DateTime.Parse(Text(e, "Start"), Inv, DateTimeStyles.RoundtripKind);
            app.Duration = new TimeSpan(long.Parse(Text(e, "Duration"), Inv));
            app.Id = new Guid(e.GetAttribute("Id"));
            app.Subject = Text(e, "Subject");
            app.Location = Text(e, "Location");
            app.Body = Text(e, "Body");
            app.AllDayEvent = XmlConvert.ToBoolean(Text(e, "AllDayEvent"));
            app.ReminderSet = XmlConvert.ToBoolean(Text(e, "ReminderSet"));
            app.ReminderTimeBeforeStart = new TimeSpan(long.Parse(Text(e, "ReminderTimeBeforeStart"), Inv));
            if (e["Private"] != null)
                app.Private = XmlConvert.ToBoolean(Text(e, "Private"));
            if (e["Importance"] != null)
                app.Importance = (ImportanceEnum)Enum.Parse(typeof(ImportanceEnum), Text(e, "Importance"));
            if (e["Label"] != null)
                app.Label = storage.LabelStorage.Labels[new Guid(Text(e, "Label"))];
            if (e["BusyStatus"] != null)
                app.BusyStatus = storage.StatusStorage.Statuses[new Guid(Text(e, "BusyStatus"))];
            ReadIds(e, "Categories", storage.CategoryStorage.Categories, app.Categories);
            ReadIds(e, "Resources", storage.ResourceStorage.Resources, app.Resources);
            ReadIds(e, "Links", storage.ContactStorage.Contacts, app.Links);
            XmlElement r = e["Recurrence"];
            if (r == null)
                return;
            RecurrencePattern p = app.GetRecurrencePattern();
            p.RecurrenceType = (RecurrenceTypeEnum)Enum.Parse(typeof(RecurrenceTypeEnum), r.GetAttribute("Type"));
            p.Interval = int.Parse(r.GetAttribute("Interval"), Inv);
            p.DayOfWeekMask = (WeekDaysEnum)int.Parse(r.GetAttribute("DayOfWeekMask"), Inv);
            p.DayOfMonth = int.Parse(r.GetAttribute("DayOfMonth"), Inv);
            p.Instance = (WeekOfMonthEnum)Enum.Parse(typeof(WeekOfMonthEnum), r.GetAttribute("Instance"));
            p.MonthOfYear = int.Parse(r.GetAttribute("MonthOfYear"), Inv);
            p.PatternStartDate = DateTime.ParseExact(r.GetAttribute("PatternStartDate"), "yyyy-MM-dd", Inv);
            p.StartTime = DateTime.Parse(r.GetAttribute("StartTime"), Inv, DateTimeStyles.RoundtripKind);
            p.Duration = new TimeSpan(long.Parse(r.GetAttribute("Duration"), Inv));
            p.PatternEndDate = DateTime.ParseExact(r.GetAttribute("PatternEndDate"), "yyyy-MM-dd", Inv);
            p.Occurrences = int.Parse(r.GetAttribute("Occurrences"), Inv);
            p.NoEndDate = XmlConvert.ToBoolean(r.GetAttribute("NoEndDate"));
            foreach (XmlElement removed in r.SelectNodes("Removed"))
                p.RestoreOccurrence(DateTime.ParseExact(removed.GetAttribute("Date"), "yyyy-MM-dd", Inv), true);
            foreach (XmlElement exception in r.SelectNodes("Exception"))
            {
                // Changing the made occurrence makes it an exception of the series.
                Appointment occurrence = p.RestoreOccurrence(DateTime.ParseExact(exception.GetAttribute("Date"), "yyyy-MM-dd", Inv), false);
                ReadAppointment(exception, occurrence, storage);
            }
        }

        private static void ReadIds<T>(XmlElement e, string name, BaseObjectCollection<T> owner, BaseList<T> list) where T : BaseObject
        {
            XmlElement ids = e[name];
            if (ids == null)
                return;
            foreach (XmlElement id in ids.SelectNodes("Id"))
            {
                T item = owner[new Guid(id.InnerText)];
                if (item != null)
                    list.Add(item);
            }
        }

        private static string Text(XmlElement e, string name)
        {
            XmlNode n = e[name];
            return n == null ? string.Empty : n.InnerText;
        }

        internal static void WriteICal(Stream stream, IEnumerable<Appointment> apps)
        {
            StreamWriter w = new StreamWriter(stream, new UTF8Encoding(false));
            w.NewLine = "\r\n";
            w.WriteLine("BEGIN:VCALENDAR");
            w.WriteLine("VERSION:2.0");
            foreach (Appointment app in apps)
            {
                WriteEvent(w, app, null);
                if (app.RecurrenceState != RecurrenceStateEnum.Master)
                    continue;
                // A changed occurrence is an event of its own with the series' UID and the start it had.
                RecurrencePattern pattern = app.GetRecurrencePattern();
                foreach (Appointment exception in pattern.Exceptions)
                    WriteEvent(w, exception, app);
            }
            w.WriteLine("END:VCALENDAR");
            w.Flush();
        }

        private static void WriteEvent(StreamWriter w, Appointment app, Appointment master)
        {
            w.WriteLine("BEGIN:VEVENT");
            w.WriteLine("UID:" + (master ?? app).Id);
            if (master != null)
                w.WriteLine("RECURRENCE-ID:" + UtcText(app.OriginalDate + master.GetRecurrencePattern().StartTime.TimeOfDay));
            w.WriteLine("SUMMARY:" + Escape(app.Subject));
            w.WriteLine("LOCATION:" + Escape(app.Location));
            w.WriteLine("DESCRIPTION:" + Escape(app.Body));
            if (app.AllDayEvent)
            {
                w.WriteLine("DTSTART;VALUE=DATE:" + app.Start.ToString("yyyyMMdd", Inv));
                w.WriteLine("DTEND;VALUE=DATE:" + app.End.ToString("yyyyMMdd", Inv));
            }
            else
            {
                w.WriteLine("DTSTART:" + UtcText(app.Start));
                w.WriteLine("DTEND:" + UtcText(app.End));
            }
            if (master == null && app.RecurrenceState == RecurrenceStateEnum.Master)
            {
                RecurrencePattern p = app.GetRecurrencePattern();
                w.WriteLine("RRULE:" + GetRule(p));
                foreach (Appointment removed in p.RemovedOccurrences)
                    w.WriteLine("EXDATE:" + UtcText(removed.OriginalDate + p.StartTime.TimeOfDay));
            }
            w.WriteLine("END:VEVENT");
        }

        private static string UtcText(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", Inv);
        }

        private static readonly string[] DayCodes = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        // The pattern as an RFC 5545 recurrence rule.
        private static string GetRule(RecurrencePattern p)
        {
            StringBuilder sb = new StringBuilder();
            string setPos = p.Instance == WeekOfMonthEnum.Last ? "-1" : ((int)p.Instance).ToString(Inv);
            switch (p.RecurrenceType)
            {
                case RecurrenceTypeEnum.ByDay:
                    sb.Append("FREQ=DAILY");
                    break;
                case RecurrenceTypeEnum.Workday:
                    sb.Append("FREQ=DAILY;BYDAY=MO,TU,WE,TH,FR");
                    break;
                case RecurrenceTypeEnum.ByWeek:
                    sb.Append("FREQ=WEEKLY;BYDAY=").Append(DaysText(p));
                    break;
                case RecurrenceTypeEnum.ByMonthDay:
                    sb.Append("FREQ=MONTHLY;BYMONTHDAY=").Append(p.DayOfMonth.ToString(Inv));
                    break;
                case RecurrenceTypeEnum.ByMonthWeekday:
                    sb.Append("FREQ=MONTHLY;BYDAY=").Append(DaysText(p)).Append(";BYSETPOS=").Append(setPos);
                    break;
                case RecurrenceTypeEnum.ByYearDay:
                    sb.Append("FREQ=YEARLY;BYMONTH=").Append(p.MonthOfYear.ToString(Inv)).Append(";BYMONTHDAY=").Append(p.DayOfMonth.ToString(Inv));
                    break;
                case RecurrenceTypeEnum.ByYearWeekday:
                    sb.Append("FREQ=YEARLY;BYMONTH=").Append(p.MonthOfYear.ToString(Inv)).Append(";BYDAY=").Append(DaysText(p)).Append(";BYSETPOS=").Append(setPos);
                    break;
            }
            if (p.Interval > 1 && p.RecurrenceType != RecurrenceTypeEnum.Workday)
                sb.Append(";INTERVAL=").Append(p.Interval.ToString(Inv));
            if (!p.NoEndDate)
            {
                if (p.Occurrences > 0)
                    sb.Append(";COUNT=").Append(p.Occurrences.ToString(Inv));
                else
                    sb.Append(";UNTIL=").Append(p.PatternEndDate.ToString("yyyyMMdd", Inv));
            }
            return sb.ToString();
        }

        private static string DaysText(RecurrencePattern p)
        {
            List<string> codes = new List<string>();
            foreach (DayOfWeek day in p.GetDaysOfWeek())
                codes.Add(DayCodes[(int)day]);
            return string.Join(",", codes.ToArray());
        }

        // Gives a master the pattern of an RFC 5545 recurrence rule (the parts this pattern can hold).
        private static void SetRule(Appointment app, string rule)
        {
            Dictionary<string, string> parts = new Dictionary<string, string>();
            foreach (string part in rule.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    parts[part.Substring(0, eq).ToUpperInvariant()] = part.Substring(eq + 1);
            }
            RecurrencePattern p = app.GetRecurrencePattern();
            string s;
            WeekDaysEnum mask = WeekDaysEnum.None;
            if (parts.TryGetValue("BYDAY", out s))
            {
                foreach (string code in s.Split(','))
                {
                    // A leading ordinal (1MO, -1FR) is the instance of a monthly or yearly rule.
                    string name = code.Trim();
                    int i = Array.IndexOf(DayCodes, name.Substring(Math.Max(0, name.Length - 2)).ToUpperInvariant());
                    if (i >= 0)
                        mask |= RecurrencePattern.ToMask((DayOfWeek)i);
                    if (name.Length > 2)
                        parts["BYSETPOS"] = name.Substring(0, name.Length - 2);
                }
            }
            bool hasSetPos = parts.TryGetValue("BYSETPOS", out s);
            WeekOfMonthEnum instance = !hasSetPos ? WeekOfMonthEnum.First
                : s == "-1" ? WeekOfMonthEnum.Last : (WeekOfMonthEnum)Math.Min(4, Math.Max(1, int.Parse(s, Inv)));
            switch (parts.TryGetValue("FREQ", out s) ? s.ToUpperInvariant() : "DAILY")
            {
                case "DAILY":
                    p.RecurrenceType = mask == WeekDaysEnum.Workdays ? RecurrenceTypeEnum.Workday : RecurrenceTypeEnum.ByDay;
                    break;
                case "WEEKLY":
                    p.RecurrenceType = RecurrenceTypeEnum.ByWeek;
                    if (mask != WeekDaysEnum.None)
                        p.DayOfWeekMask = mask;
                    break;
                case "MONTHLY":
                    p.RecurrenceType = mask != WeekDaysEnum.None ? RecurrenceTypeEnum.ByMonthWeekday : RecurrenceTypeEnum.ByMonthDay;
                    break;
                default:
                    p.RecurrenceType = mask != WeekDaysEnum.None ? RecurrenceTypeEnum.ByYearWeekday : RecurrenceTypeEnum.ByYearDay;
                    break;
            }
            if (mask != WeekDaysEnum.None)
                p.DayOfWeekMask = mask;
            p.Instance = instance;
            if (parts.TryGetValue("BYMONTHDAY", out s))
                p.DayOfMonth = int.Parse(s, Inv);
            if (parts.TryGetValue("BYMONTH", out s))
                p.MonthOfYear = int.Parse(s, Inv);
            if (parts.TryGetValue("INTERVAL", out s))
                p.Interval = int.Parse(s, Inv);
            if (parts.TryGetValue("COUNT", out s))
                p.Occurrences = int.Parse(s, Inv);
            else if (parts.TryGetValue("UNTIL", out s))
                p.PatternEndDate = ParseICalTime(s).Date;
        }

        private static DateTime ParseICalTime(string s)
        {
            if (s.EndsWith("Z"))
                return DateTime.ParseExact(s, "yyyyMMdd'T'HHmmss'Z'", Inv, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal).ToLocalTime();
            if (s.Length == 8)
                return DateTime.ParseExact(s, "yyyyMMdd", Inv);
            return DateTime.ParseExact(s, "yyyyMMdd'T'HHmmss", Inv);
        }

        internal static IList<Appointment> ReadICal(Stream stream)
        {
            List<Appointment> list = new List<Appointment>();
            List<Dictionary<string, string>> events = new List<Dictionary<string, string>>();
            // Several EXDATE lines may stand in one event: their values are joined with commas.
            StreamReader r = new StreamReader(stream, Encoding.UTF8);
            Dictionary<string, string> ev = null;
            string line;
            while ((line = r.ReadLine()) != null)
            {
                if (line == "BEGIN:VEVENT")
                    ev = new Dictionary<string, string>();
                else if (line == "END:VEVENT" && ev != null)
                {
                    events.Add(ev);
                    ev = null;
                }
                else if (ev != null)
                {
                    int colon = line.IndexOf(':');
                    if (colon <= 0)
                        continue;
                    string name = line.Substring(0, colon);
                    string value = line.Substring(colon + 1);
                    string old;
                    ev[name] = name == "EXDATE" && ev.TryGetValue(name, out old) ? old + "," + value : value;
                }
            }
            Dictionary<Guid, Appointment> masters = new Dictionary<Guid, Appointment>();
            foreach (Dictionary<string, string> e in events)
            {
                if (e.ContainsKey("RECURRENCE-ID"))
                    continue;
                Appointment app = ReadEvent(e, null);
                string s;
                if (e.TryGetValue("RRULE", out s))
                {
                    SetRule(app, s);
                    masters[app.Id] = app;
                    if (e.TryGetValue("EXDATE", out s))
                    {
                        foreach (string date in s.Split(','))
                            app.GetRecurrencePattern().RestoreOccurrence(ParseICalTime(date.Trim()).Date, true);
                    }
                }
                list.Add(app);
            }
            foreach (Dictionary<string, string> e in events)
            {
                Guid id;
                Appointment master;
                if (!e.ContainsKey("RECURRENCE-ID") || !Guid.TryParse(e["UID"], out id) || !masters.TryGetValue(id, out master))
                    continue;
                Appointment occurrence = master.GetRecurrencePattern().RestoreOccurrence(ParseICalTime(e["RECURRENCE-ID"]).Date, false);
                ReadEvent(e, occurrence);
            }
            return list;
        }

        // Reads an event into a new appointment, or into the given occurrence (which becomes an exception).
        private static Appointment ReadEvent(Dictionary<string, string> ev, Appointment app)
        {
            bool allDay;
            DateTime start = ParseDate(ev, "DTSTART", out allDay);
            DateTime end = ev.ContainsKey("DTEND") || ev.ContainsKey("DTEND;VALUE=DATE") ? ParseDate(ev, "DTEND", out allDay) : start;
            if (app == null)
                app = new Appointment(start, end - start);
            else
            {
                app.Start = start;
                app.Duration = end - start;
            }
            string s;
            if (app.RecurrenceState == RecurrenceStateEnum.NotRecurring && ev.TryGetValue("UID", out s)) { Guid g; if (Guid.TryParse(s, out g)) app.Id = g; }
            if (ev.TryGetValue("SUMMARY", out s)) app.Subject = Unescape(s);
            if (ev.TryGetValue("LOCATION", out s)) app.Location = Unescape(s);
            if (ev.TryGetValue("DESCRIPTION", out s)) app.Body = Unescape(s);
            if (allDay) app.AllDayEvent = true;
            return app;
        }

        private static DateTime ParseDate(Dictionary<string, string> ev, string name, out bool allDay)
        {
            string s;
            allDay = ev.TryGetValue(name + ";VALUE=DATE", out s);
            if (allDay)
                return DateTime.ParseExact(s, "yyyyMMdd", Inv);
            s = ev[name];
            if (s.EndsWith("Z"))
                return DateTime.ParseExact(s, "yyyyMMdd'T'HHmmss'Z'", Inv, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal).ToLocalTime();
            return DateTime.ParseExact(s, "yyyyMMdd'T'HHmmss", Inv);
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' || c == 'N' ? '\n' : c);
                }
                else
                    sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }
}
