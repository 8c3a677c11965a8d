// The schedule's theme system, which no part holds, written from its callers (BaseTheme,
// ScheduleTheme, CalendarTheme, ThemesCollection): a named, keyed set of styles that reads and
// writes itself as XML, with the theme's own data read and written by the derived class.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using C1.Framework;

namespace C1.Win.Schedule
{
    /// <summary>
    /// How the tabs of a grouped schedule are drawn.
    /// </summary>
    public enum GroupTabStyle
    {
        /// <summary>Plain tabs.</summary>
        Default,
        /// <summary>Office 2007 tabs.</summary>
        Office2007,
        /// <summary>Office 2016 tabs.</summary>
        Office2016,
        /// <summary>Tabs over the full width of the group.</summary>
        FullWidth,
        /// <summary>Large tabs for touch input.</summary>
        Touch
    }

    /// <summary>
    /// How the week tabs of the month view are drawn.
    /// </summary>
    public enum WeekTabStyle
    {
        /// <summary>Office 2007 week tabs.</summary>
        Office2007,
        /// <summary>Office 2016 week tabs.</summary>
        Office2016
    }
}

namespace C1.Win.Schedule.UI
{
    /// <summary>
    /// The visual styles of the schedule's themes.
    /// </summary>
    public enum VisualStyle
    {
        /// <summary>A theme made by the user.</summary>
        Custom,
        /// <summary>The system colours.</summary>
        System,
        /// <summary>The default look.</summary>
        Default
    }

    /// <summary>
    /// The colour sets a schedule theme's palette is built from.
    /// </summary>
    public enum PaletteType
    {
        /// <summary>Office 2007 colours.</summary>
        Office2007,
        /// <summary>Office 2010 colours.</summary>
        Office2010,
        /// <summary>Office 2016 colours.</summary>
        Office2016,
        /// <summary>Office 2016 dark colours.</summary>
        Office2016Dark
    }

    /// <summary>
    /// A named set of styles, keyed by style name, that reads and writes itself as XML.
    /// </summary>
    public abstract class Theme : KeyedCollection<string, Style>
    {
        private string _name = string.Empty;

        /// <summary>Creates an empty theme whose style names are compared ordinally.</summary>
        protected Theme() : base(StringComparer.Ordinal)
        {
        }

        /// <summary>The theme's name.</summary>
        public string Name
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        /// <summary>The type name of the component the theme is meant for (by default the theme's type name).</summary>
        protected virtual string ComponentType
        {
            get { return GetType().Name; }
        }

        /// <summary>Reads the theme's own data from its XML node.</summary>
        protected virtual void ReadCustomData(XmlNode node)
        {
        }

        /// <summary>Writes the theme's own data.</summary>
        protected virtual void WriteCustomData(XmlWriter writer)
        {
        }

        /// <inheritdoc/>
        protected override string GetKeyForItem(Style item)
        {
            return item.Name;
        }

        /// <summary>
        /// Writes the theme: a Theme element with its name and component, its styles, then its own data.
        /// </summary>
        protected void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Theme");
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("Component", ComponentType);
            writer.WriteStartElement("Styles");
            foreach (Style style in this)
            {
                WriteStyle(writer, "Style", style);
            }
            writer.WriteEndElement();
            WriteCustomData(writer);
            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// Reads a theme written by <see cref="WriteXml"/>: its name, its styles (replacing those of the same
        /// name) and its own data. A definition for another component is refused.
        /// </summary>
        protected void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(reader);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "Theme")
                throw new XmlException("The theme definition has no Theme element.");
            string component = root.GetAttribute("Component");
            if (!string.IsNullOrEmpty(component) && component != ComponentType)
                throw new XmlException(string.Format(CultureInfo.InvariantCulture,
                    "The theme is meant for {0}, not {1}.", component, ComponentType));
            Name = root.GetAttribute("Name");
            XmlNodeList styles = root.SelectNodes("Styles/Style");
            foreach (XmlNode node in styles)
            {
                Style style = ReadStyle(node);
                if (Contains(style.Name))
                    SetItem(IndexOf(this[style.Name]), style);
                else
                    Add(style);
            }
            ReadCustomData(root);
        }

        /// <summary>Reads an image written by <see cref="SaveImage"/> (base64 PNG).</summary>
        protected static Image LoadImage(XmlNode node)
        {
            if (string.IsNullOrEmpty(node.InnerText))
                return null;
            byte[] bytes = Convert.FromBase64String(node.InnerText);
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return new Bitmap(Image.FromStream(ms));
            }
        }

        /// <summary>Writes an image as a base64 PNG element.</summary>
        protected static void SaveImage(XmlWriter writer, string name, Image image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                writer.WriteElementString(name, Convert.ToBase64String(ms.ToArray()));
            }
        }

        private static void WriteStyle(XmlWriter writer, string element, Style style)
        {
            writer.WriteStartElement(element);
            if (!string.IsNullOrEmpty(style.Name))
                writer.WriteAttributeString("Name", style.Name);
            TypeConverter colors = TypeDescriptor.GetConverter(typeof(Color));
            if (!style.BackColor.IsEmpty)
                writer.WriteElementString("BackColor", colors.ConvertToInvariantString(style.BackColor));
            if (!style.BackColor2.IsEmpty)
                writer.WriteElementString("BackColor2", colors.ConvertToInvariantString(style.BackColor2));
            if (!style.ForeColor.IsEmpty)
                writer.WriteElementString("ForeColor", colors.ConvertToInvariantString(style.ForeColor));
            if (!style.BorderColor.IsEmpty)
                writer.WriteElementString("BorderColor", colors.ConvertToInvariantString(style.BorderColor));
            if (style.Font != null)
                writer.WriteElementString("Font", TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(style.Font));
            writer.WriteElementString("Border", ThicknessToString(style.Border));
            writer.WriteElementString("Padding", ThicknessToString(style.Padding));
            if (style.HasHorizontalAlignment)
                writer.WriteElementString("HorizontalAlignment", style.HorizontalAlignment.ToString());
            if (style.HasVerticalAlignment)
                writer.WriteElementString("VerticalAlignment", style.VerticalAlignment.ToString());
            if (style.HasWordWrap)
                writer.WriteElementString("WordWrap", style.WordWrap.ToString(CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(style.Format))
                writer.WriteElementString("Format", style.Format);
            if (style.Hot != null)
                WriteStyle(writer, "Hot", style.Hot);
            writer.WriteEndElement();
        }

        private static Style ReadStyle(XmlNode node)
        {
            Style style = new Style();
            XmlAttribute name = node.Attributes["Name"];
            if (name != null)
                style.Name = name.Value;
            TypeConverter colors = TypeDescriptor.GetConverter(typeof(Color));
            XmlNode child = node.SelectSingleNode("BackColor");
            if (child != null)
                style.BackColor = (Color)colors.ConvertFromInvariantString(child.InnerText);
            child = node.SelectSingleNode("BackColor2");
            if (child != null)
                style.BackColor2 = (Color)colors.ConvertFromInvariantString(child.InnerText);
            child = node.SelectSingleNode("ForeColor");
            if (child != null)
                style.ForeColor = (Color)colors.ConvertFromInvariantString(child.InnerText);
            child = node.SelectSingleNode("BorderColor");
            if (child != null)
                style.BorderColor = (Color)colors.ConvertFromInvariantString(child.InnerText);
            child = node.SelectSingleNode("Font");
            if (child != null)
                style.Font = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(child.InnerText);
            child = node.SelectSingleNode("Border");
            if (child != null)
                style.Border = ThicknessFromString(child.InnerText);
            child = node.SelectSingleNode("Padding");
            if (child != null)
                style.Padding = ThicknessFromString(child.InnerText);
            child = node.SelectSingleNode("HorizontalAlignment");
            if (child != null)
                style.HorizontalAlignment = (Alignment)Enum.Parse(typeof(Alignment), child.InnerText);
            child = node.SelectSingleNode("VerticalAlignment");
            if (child != null)
                style.VerticalAlignment = (Alignment)Enum.Parse(typeof(Alignment), child.InnerText);
            child = node.SelectSingleNode("WordWrap");
            if (child != null)
                style.WordWrap = bool.Parse(child.InnerText);
            child = node.SelectSingleNode("Format");
            if (child != null)
                style.Format = child.InnerText;
            child = node.SelectSingleNode("Hot");
            if (child != null)
                style.Hot = ReadStyle(child);
            return style;
        }

        private static string ThicknessToString(Thickness t)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", t.Left, t.Top, t.Right, t.Bottom);
        }

        private static Thickness ThicknessFromString(string s)
        {
            string[] parts = s.Split(',');
            if (parts.Length != 4)
                throw new FormatException("A thickness is written as left,top,right,bottom.");
            return new Thickness(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture),
                int.Parse(parts[2], CultureInfo.InvariantCulture), int.Parse(parts[3], CultureInfo.InvariantCulture));
        }
    }
}
