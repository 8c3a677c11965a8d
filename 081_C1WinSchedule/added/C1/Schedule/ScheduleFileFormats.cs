// Schedule data layer: XML and iCalendar (RFC 5545, VEVENT subset) reading/writing of appointments for
// C1ScheduleStorage.Export/Import; no part of the tree holds it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace C1.Schedule
{
    internal static class ScheduleFileFormats
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        internal static void WriteXml(Stream stream, IEnumerable<Appointment> apps)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter w = XmlWriter.Create(stream, settings))
            {
                w.WriteStartElement("Appointments");
                foreach (Appointment app in apps)
                {
                    w.WriteStartElement("Appointment");
                    w.WriteAttributeString("Id", app.Id.ToString());
                    w.WriteElementString("Subject", app.Subject);
                    w.WriteElementString("Location", app.Location);
                    w.WriteElementString("Body", app.Body);
                    w.WriteElementString("Start", app.Start.ToString("o", Inv));
                    w.WriteElementString("Duration", app.Duration.Ticks.ToString(Inv));
                    w.WriteElementString("AllDayEvent", XmlConvert.ToString(app.AllDayEvent));
                    w.WriteElementString("ReminderSet", XmlConvert.ToString(app.ReminderSet));
                    w.WriteElementString("ReminderTimeBeforeStart", app.ReminderTimeBeforeStart.Ticks.ToString(Inv));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        internal static IList<Appointment> ReadXml(Stream stream)
        {
            List<Appointment> list = new List<Appointment>();
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Appointment"))
            {
                Appointment app = new Appointment(
                    DateTime.Parse(Text(e, "Start"), Inv, DateTimeStyles.RoundtripKind),
                    new TimeSpan(long.Parse(Text(e, "Duration"), Inv)));
                app.Id = new Guid(e.GetAttribute("Id"));
                app.Subject = Text(e, "Subject");
                app.Location = Text(e, "Location");
                app.Body = Text(e, "Body");
                app.AllDayEvent = XmlConvert.ToBoolean(Text(e, "AllDayEvent"));
                app.ReminderSet = XmlConvert.ToBoolean(Text(e, "ReminderSet"));
                app.ReminderTimeBeforeStart = new TimeSpan(long.Parse(Text(e, "ReminderTimeBeforeStart"), Inv));
                list.Add(app);
            }
            return list;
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
                w.WriteLine("BEGIN:VEVENT");
                w.WriteLine("UID:" + app.Id);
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
                    w.WriteLine("DTSTART:" + app.Start.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", Inv));
                    w.WriteLine("DTEND:" + app.End.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", Inv));
                }
                w.WriteLine("END:VEVENT");
            }
            w.WriteLine("END:VCALENDAR");
            w.Flush();
        }

        internal static IList<Appointment> ReadICal(Stream stream)
        {
            List<Appointment> list = new List<Appointment>();
            StreamReader r = new StreamReader(stream, Encoding.UTF8);
            Dictionary<string, string> ev = null;
            string line;
            while ((line = r.ReadLine()) != null)
            {
                if (line == "BEGIN:VEVENT")
                    ev = new Dictionary<string, string>();
                else if (line == "END:VEVENT" && ev != null)
                {
                    bool allDay;
                    DateTime start = ParseDate(ev, "DTSTART", out allDay);
                    DateTime end = ev.ContainsKey("DTEND") ? ParseDate(ev, "DTEND", out allDay) : start;
                    Appointment app = new Appointment(start, end - start);
                    string s;
                    if (ev.TryGetValue("UID", out s)) { Guid g; if (Guid.TryParse(s, out g)) app.Id = g; }
                    if (ev.TryGetValue("SUMMARY", out s)) app.Subject = Unescape(s);
                    if (ev.TryGetValue("LOCATION", out s)) app.Location = Unescape(s);
                    if (ev.TryGetValue("DESCRIPTION", out s)) app.Body = Unescape(s);
                    if (allDay) app.AllDayEvent = true;
                    list.Add(app);
                    ev = null;
                }
                else if (ev != null)
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                        ev[line.Substring(0, colon)] = line.Substring(colon + 1);
                }
            }
            return list;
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
