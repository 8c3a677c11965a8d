using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using C1.Framework;

namespace C1.Win.Schedule.UI
{
    /// <summary>
    /// This class represents the color schemes in Outlook. You can access predefined palettes via 
    /// <see cref="Style.PaletteOffice2007"/> or <see cref="Style.PaletteOffice2010"/>.
    /// You can also create your own palettes via static methods
    /// <see cref="CreateOffice2007Palette"/> and
    /// <see cref="CreateOffice2010Palette"/>.
    /// Please note, that each <see cref="ScheduleStyle"/> object can only use one palette, so if you
    /// want to use your custom palette, don't forget to assign it to <see cref="ScheduleStyle.Palette"/> property.
    /// </summary>
    public class Palette
    {
        [CLSCompliant(false)]
        protected ScheduleTheme _theme;
        private Dictionary<string, Style> _styles;

        internal bool IsDisposed { get; private set; }

        private PaletteType _type = C1.Win.Schedule.UI.PaletteType.Office2007;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="type">New palette <see cref="PaletteType"/></param>
        public Palette( PaletteType type)
        {
            this._type = type;
            // The Office2016 subclass also runs this, so it gets a white WorkHour whenever it is
            // given one of these two types.
            if ( this._type == PaletteType.Office2007 || this._type == PaletteType.Office2010 )
            {
                // to mimic the work hour slot look
                this.WorkHour = Color.White;
            }
        }

        /// <summary>
        /// Function to create an Office 2007 palette based on various color provided
        /// </summary>
        /// <param name="freeHour">Free Hour Slot color</param>
        /// <param name="freeHourBorder">Free Hour Border color</param>
        /// <param name="freeHourLightBorder">Free Hour Ligth Border color, for the half hour line</param>               
        /// <param name="dayHeaderBorder">Day Header Border color, for day header and week-of-year or month header</param>
        /// <param name="dayHeaderBack">Day Header Background color</param>
        /// <param name="dayHeaderBack2">Day Header Background end color for gradient</param>
        /// <param name="border">Border Color</param>
        /// <param name="selectedSlot">Selected Slot color</param>
        /// <param name="monthGridBorder">Month Grid Border color</param>
        /// <param name="monthGridText">Month Grid Text color</param>
        /// <returns>A palette for Office 2007</returns>
        /// <remarks>
        /// To obtain the outlook look, set the WorkHour color to Color.White
        ///
        /// To obtain a complete transparent color for any of the part, use the Color.Empty        /// </remarks>
        public static Palette CreateOffice2007Palette(Color freeHour, Color freeHourBorder, Color freeHourLightBorder, Color dayHeaderBorder, Color dayHeaderBack, Color dayHeaderBack2, Color border, Color selectedSlot, Color monthGridBorder, Color monthGridText)
        {
            Palette result = new Palette(PaletteType.Office2007);

            // One argument fills several fields, so the selected day and the work-hour half-hour
            // line share the free-hour colour.
            result.SelectedDay = result.FreeHour = result.WorkHourLightBorder = freeHour;
            result.FreeHourBorder = result.AlternateMonth = result.WorkHourBorder = freeHourBorder;
            result.FreeHourLightBorder = freeHourLightBorder;


            result.DayHeaderBorder = dayHeaderBorder;
            result.DayHeaderBackground = dayHeaderBack;
            result.DayHeaderBackground2 = dayHeaderBack2;
            result.Border = border;
            result.SelectedSlot = selectedSlot;
            result.MonthGridBorder = monthGridBorder;
            result.MonthGridText = monthGridText;
            return result;
        }

        /// <summary>
        /// Function to create an Office 2010 palette based on various color provided
        /// </summary>
        /// <param name="freeHour">Free Hour Slot color</param>
        /// <param name="freeHourBorder">Free Hour Border color</param>
        /// <param name="freeHourLightBorder">Free Hour Ligth Border color, for the half hour line</param>               
        /// <param name="dayHeaderBorder">Day Header Border color, for day header and week-of-year or month header</param>
        /// <param name="dayHeaderBack">Day Header Background color</param>
        /// <param name="selectedSlot">Selected Slot color</param>
        /// <returns>A palette for Office 2010</returns>
        /// <remarks>
        /// To obtain the outlook look, set the WorkHour color to Color.White
        ///
        /// To obtain a complete transparent color for any of the part, use the Color.Empty
        /// </remarks>
        public static Palette CreateOffice2010Palette(Color freeHour, Color freeHourBorder, Color freeHourLightBorder, Color dayHeaderBorder, Color dayHeaderBack, Color selectedSlot)
        {
            Palette result = new Palette(PaletteType.Office2010);

            result.SelectedDay = result.FreeHour = result.WorkHourLightBorder = freeHour;
            result.FreeHourBorder = result.AlternateMonth = result.WorkHourBorder = freeHourBorder;
            result.FreeHourLightBorder = freeHourLightBorder;
            // Office 2010 has no separate gradient end or outer border argument. The header border
            // colour fills all three, and the month grid colours are fixed.
            result.Border = result.DayHeaderBackground2 = result.DayHeaderBorder = dayHeaderBorder;
            result.DayHeaderBackground = dayHeaderBack;
            result.SelectedSlot = selectedSlot;
            result.MonthGridBorder = Color.FromArgb(49, 97, 156);
            result.MonthGridText = Color.FromArgb(82, 97, 165);
            return result;
        }

        /// <summary>
        /// Gets the type of this specified palette
        /// </summary>
        public PaletteType PaletteType
        {
            get { return _type; }
            internal set { _type = value; }
        }

        /// <summary>
        /// Gets the key color of this palette.
        /// </summary>
        public virtual Color KeyColor
        {
            get
            {
                // The 2007 and 2010 palettes are identified by their odd-month colour. Any other
                // type falls back to WorkHour.
                switch ( this.PaletteType )
                {
                    case PaletteType.Office2007:
                    case PaletteType.Office2010:
                        return this.AlternateMonth;
                }

                return this.WorkHour;
            }
        }

        /// <summary>
        /// The month background for the odd month. If set to <see cref="Color.Empty"/>, the background is transparent
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color AlternateMonth = Color.Empty;

        /// <summary>
        /// The work hour background. If set to <see cref="Color.Empty"/>, the background is transparent
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color WorkHour = Color.Empty;

        /// <summary>
        /// The free hour background. If set to <see cref="Color.Empty"/>, the background is transparent
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color FreeHour = Color.Empty;

        /// <summary>
        /// The free hour border. If set to <see cref="Color.Empty"/>, a light border line with baseline equal to the <see cref="Border"/> color is used
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color FreeHourBorder = Color.Empty;

        /// <summary>
        /// The free hour border inside the half hour. If set to <see cref="Color.Empty"/>, the border color for the full hour is used
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color FreeHourLightBorder = Color.Empty;

        /// <summary>
        /// The work hour border. If set to <see cref="Color.Empty"/>, the border color for the free hour border is used
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color WorkHourBorder = Color.Empty;

        /// <summary>
        /// The work hour border inside the half hour. If set to <see cref="Color.Empty"/>, the border color for the full hour is used
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color WorkHourLightBorder = Color.Empty;

        /// <summary>
        /// The baseline for header of day, week-of-year, month and navigation header. If set to <see cref="Color.Empty"/>, no border is visible
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color DayHeaderBorder = Color.Empty;

        /// <summary>
        /// The background color for the day and month (day) header. If set to <see cref="Color.Empty"/>, the background is transparent
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color DayHeaderBackground = Color.Empty;

        /// <summary>
        /// The background color for the day and month(day) header. If set to <see cref="Color.Empty"/>, the background is transparent
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color DayHeaderBackground2 = Color.Empty;

        /// <summary>
        /// The color for the inner border of the schedule. If set to <see cref="Color.Empty"/>, no border is visible
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color Border = Color.Empty;

        /// <summary>
        /// The border color of the currently selected slot(s). If set to <see cref="Color.Empty"/>, no border is visible.
        /// The Selected slot is visible when <see cref="ScheduleStyle.Selectable"/> is set to true (by default)
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color SelectedSlot = Color.Empty;

        /// <summary>
        /// The border color of the month grid. If set to <see cref="Color.Empty"/>, no border is visible
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color MonthGridBorder = Color.Empty;

        /// <summary>
        /// The month grid text that names the day of the week. If set to <see cref="Color.Empty"/>, no text is visible
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color MonthGridText = Color.Empty;

        /// <summary>
        /// The border color of the currently selected day in the month and navigation bar. If set to <see cref="Color.Empty"/>, no border is visible.
        /// The Selected slot is visible when <see cref="ScheduleStyle.Selectable"/> is set to true (by default)
        /// </summary>
        /// <remarks>
        /// Specific to the Office 2007 and 2010 palette
        /// </remarks>
        public Color SelectedDay = Color.Empty;

        /// <summary>
        /// MemberwiseClone would share the style dictionary and theme with the source. They are
        /// reset so that disposing or updating the clone never affects the original's cached
        /// styles, and the clone must be given its own UpdateStyles call.
        /// </summary>
        internal Palette CreateClone()
        {
            var clone = (Palette)MemberwiseClone();
            clone._theme = null;
            clone._styles = null;
            clone.IsDisposed = false;
            return clone;
        }

        /// <summary>
        /// Rebuilds every cached style from the theme and the palette colours. UpdateSlotStyles
        /// must run first because it stores the theme and throws on null before any style is
        /// written.
        /// </summary>
        internal virtual void UpdateStyles(ScheduleTheme theme)
        {
            UpdateSlotStyles(theme);

            TodayHeader = theme.Today.Clone();

            Common = GetPaletteStyle(theme.Common, FreeHour, Color.Empty, Border);
            DayViewDayName = GetPaletteStyle(theme.DayViewDayName, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
            // Header backgrounds come from the palette, so the foreground is rechecked against
            // them. The theme's own forecolor may have been chosen for a different background.
            ContrastStyleForeground(DayViewDayName);
            MonthDayHeader = GetPaletteStyle(theme.MonthDayHeader, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
            WeekDayHeader = GetPaletteStyle(theme.WeekDayHeader, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
            ContrastStyleForeground(MonthDayHeader);
            ContrastStyleForeground(WeekDayHeader);
            DayViewHeader = GetPaletteStyle(theme.DayViewHeader, AlternateMonth, Color.Empty, Border);
            DayViewHeaderSelected = GetPaletteStyle(theme.DayViewHeaderSelected, SelectedSlot, Color.Empty, Border);

            // Only Office 2007 draws the week tab and navigation pane with the header gradient.
            // Every other type uses the slot colours.
            if (_type == PaletteType.Office2007)
            {
                WeekTab = GetPaletteStyle(theme.WeekTab, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
                NavigationPane = GetPaletteStyle(theme.NavigationPane, DayHeaderBackground, DayHeaderBackground2, DayHeaderBorder);
            }
            else
            {
                WeekTab = GetPaletteStyle(theme.WeekTab, FreeHour, Color.Empty, DayHeaderBorder);
                NavigationPane = GetPaletteStyle(theme.NavigationPane, FreeHourLightBorder, DayHeaderBackground2, DayHeaderBorder);
            }
            ContrastStyleForeground(WeekTab);
            ContrastStyleForeground(NavigationPane);
            // The selected headers are cloned after the contrast pass, so they start out identical
            // to the unselected ones, including the adjusted forecolor.
            MonthDayHeaderSelected = MonthDayHeader.Clone();
            WeekDayHeaderSelected = WeekDayHeader.Clone();

        }

        /// <summary>
        /// Update the free and work slot styles based on the existing palette parameters
        /// </summary>
        protected void UpdateSlotStyles(ScheduleTheme theme)
        {
            if (theme == null)
            {
                throw new ArgumentException("Theme can't be null.");
            }
            // Kept so that later calls such as GetTodayColor and the 2016 GetDayStyle can read the
            // theme.
            _theme = theme;
            FreeSlot = GetPaletteStyle(theme.FreeHour, FreeHour, Color.Empty, Border);
            WorkSlot = GetPaletteStyle(theme.WorkHour, WorkHour, Color.Empty, Border);

            // Empty keeps the theme's bottom border. Only an explicit colour replaces it.
            if (WorkHourBorder != Color.Empty)
            {
                WorkSlot.BorderEdges.Bottom = WorkHourBorder;
            }
            if (FreeHourBorder != Color.Empty)
            {
                FreeSlot.BorderEdges.Bottom = FreeHourBorder;
            }
            MonthViewGridHeader = theme.MonthViewGridHeader.Clone();
        }


        internal Style TodayHeader
        {
            get { return GetStyle("TodayHeader"); }
            set { SetStyle("TodayHeader", value); }
        }

        internal Style Common
        {
            get { return GetStyle("Common"); }
            set { SetStyle("Common", value); }
        }

        internal Style MonthDayHeader
        {
            get { return GetStyle("MonthDayHeader"); }
            set { SetStyle("MonthDayHeader", value); }
        }

        internal Style MonthDayHeaderSelected
        {
            get { return GetStyle("MonthDayHeaderSelected"); }
            set { SetStyle("MonthDayHeaderSelected", value); }
        }

        internal Style WeekDayHeader
        {
            get { return GetStyle("WeekDayHeader"); }
            set { SetStyle("WeekDayHeader", value); }
        }

        internal Style WeekDayHeaderSelected
        {
            get { return GetStyle("WeekDayHeaderSelected"); }
            set { SetStyle("WeekDayHeaderSelected", value); }
        }

        internal Style WeekTab
        {
            get { return GetStyle("WeekTab"); }
            set { SetStyle("WeekTab", value); }
        }

        internal Style NavigationPane
        {
            get { return GetStyle("NavigationPane"); }
            set { SetStyle("NavigationPane", value); }
        }

        internal Style DayViewHeader
        {
            get { return GetStyle("DayViewHeader"); }
            set { SetStyle("DayViewHeader", value); }
        }

        internal Style DayViewDayName
        {
            get { return GetStyle("DayViewDayName"); }
            set { SetStyle("DayViewDayName", value); }
        }

        internal Style CalendarTitle
        {
            // Only the Office 2016 palette sets its own title style. Other palettes reuse the
            // day-name style.
            get { return GetStyle("CalendarTitle") ?? GetStyle("DayViewDayName"); }
            set { SetStyle("CalendarTitle", value); }
        }

        internal Style DayViewHeaderSelected
        {
            get { return GetStyle("DayViewHeaderSelected"); }
            set { SetStyle("DayViewHeaderSelected", value); }
        }

        internal Style MonthViewGridHeader
        {
            get { return GetStyle("MonthViewGridHeader"); }
            set { SetStyle("MonthViewGridHeader", value); }
        }

        internal Style WorkSlot
        {
            get { return GetStyle("WorkSlot"); }
            set { SetStyle("WorkSlot", value); }
        }

        internal Style FreeSlot
        {
            get { return GetStyle("FreeSlot"); }
            set { SetStyle("FreeSlot", value); }
        }

        internal virtual Style GetDayStyle()
        {
            var result = GetPaletteStyle(Common, WorkHour, Color.Empty, Border);
            ContrastStyleForeground(result);
            return result;
        }

        internal virtual Color GetTodayColor()
        {
            return _theme.Today.BorderColor;
        }

        internal virtual Color GetTitleBorder()
        {
            return Border;
        }

        internal virtual Color GetTitleBackground()
        {
            return DayHeaderBorder;
        }

        /// <summary>
        /// Idempotent. After this call, every internal style getter throws ObjectDisposedException.
        /// </summary>
        internal void Dispose()
        {
            if (IsDisposed)
                return;

            if (_styles != null)
            {
                // Iterates over a copy, so Style.Dispose cannot disturb the enumeration of the
                // live dictionary.
                foreach (var style in _styles.Values.ToList())
                {
                    style.Dispose();
                }
                _styles.Clear();
                _styles = null;
            }

            _theme = null;

            IsDisposed = true;
        }

        /// <summary>
        /// The cached style takes the key as its Name, so the same object always reports the slot
        /// it is stored under. If the stored style equals the new one, the stored instance is kept.
        /// </summary>
        private void SetStyle(string name, Style value)
        {
            if (_styles == null)
            {
                _styles = new Dictionary<string, Style>();
            }

            value.Name = name;

            if (_styles.ContainsKey(name))
            {
                if (_styles[name].Equals(value))
                    return;

                _styles[name] = value;
            }
            else
            {
                _styles.Add(name, value);
            }
        }

        /// <summary>
        /// Returns null for a style that has not been built yet, for example before UpdateStyles
        /// has run.
        /// </summary>
        private Style GetStyle(string name)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("palette");
            }

            Style result = null;

            if (_styles != null && _styles.ContainsKey(name))
            {
                result = _styles[name];
            }
            return result;
        }

        /// <summary>
        /// Every colour element that is absent resets its field to Color.Empty, matching ToXml,
        /// which omits empty colours. A load therefore replaces the whole palette and does not
        /// merge into it. Malformed text throws from Int32.Parse or from the converter.
        /// </summary>
        internal virtual void FromXml(XmlNode node)
        {

            XmlNode nd = node.SelectSingleNode("PaletteType");
            if (nd != null)
            {
                // Written as an invariant integer by ToXml. The cast does not check that the value
                // is a defined PaletteType.
                int pal = Int32.Parse(nd.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                if (_type != (PaletteType)pal)
                {
                    _type = (PaletteType)pal;
                }
            }

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));

            nd = node.SelectSingleNode("FreeHourLightBorder");
            FreeHourLightBorder = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("WorkHourLightBorder");
            WorkHourLightBorder = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("SelectedSlot");
            SelectedSlot = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("MonthGridBorder");
            MonthGridBorder = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("SelectedDay");
            SelectedDay = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("MonthGridText");
            MonthGridText = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("AlternateMonth");
            AlternateMonth = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("WorkHour");
            WorkHour = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("FreeHour");
            FreeHour = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("FreeHourBorder");
            FreeHourBorder = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("WorkHourBorder");
            WorkHourBorder = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("DayHeaderBorder");
            DayHeaderBorder = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("DayHeaderBackground");
            DayHeaderBackground = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("DayHeaderBackground2");
            DayHeaderBackground2 = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));

            nd = node.SelectSingleNode("Border");
            Border = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));
        }

        /// <summary>
        /// Colours are written with the invariant converter, so the output reads back the same
        /// under any culture. Empty colours are skipped and come back as Empty in FromXml.
        /// </summary>
        internal virtual void ToXml(XmlWriter writer)
        {
            writer.WriteElementString("PaletteType", ((int)_type).ToString(CultureInfo.InvariantCulture));

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));

            if (FreeHourLightBorder != Color.Empty)
            {
                writer.WriteElementString("FreeHourLightBorder", converter.ConvertToInvariantString(FreeHourLightBorder));
            }

            if (WorkHourLightBorder != Color.Empty)
            {
                writer.WriteElementString("WorkHourLightBorder", converter.ConvertToInvariantString(WorkHourLightBorder));
            }

            if (SelectedSlot != Color.Empty)
            {
                writer.WriteElementString("SelectedSlot", converter.ConvertToInvariantString(SelectedSlot));
            }

            if (MonthGridBorder != Color.Empty)
            {
                writer.WriteElementString("MonthGridBorder", converter.ConvertToInvariantString(MonthGridBorder));
            }

            if (SelectedDay != Color.Empty)
            {
                writer.WriteElementString("SelectedDay", converter.ConvertToInvariantString(SelectedDay));
            }

            if (MonthGridText != Color.Empty)
            {
                writer.WriteElementString("MonthGridText", converter.ConvertToInvariantString(MonthGridText));
            }

            if (AlternateMonth != Color.Empty)
            {
                writer.WriteElementString("AlternateMonth", converter.ConvertToInvariantString(AlternateMonth));
            }

            if (WorkHour != Color.Empty)
            {
                writer.WriteElementString("WorkHour", converter.ConvertToInvariantString(WorkHour));
            }

            if (FreeHour != Color.Empty)
            {
                writer.WriteElementString("FreeHour", converter.ConvertToInvariantString(FreeHour));
            }

            if (FreeHourBorder != Color.Empty)
            {
                writer.WriteElementString("FreeHourBorder", converter.ConvertToInvariantString(FreeHourBorder));
            }

            if (WorkHourBorder != Color.Empty)
            {
                writer.WriteElementString("WorkHourBorder", converter.ConvertToInvariantString(WorkHourBorder));
            }

            if (DayHeaderBorder != Color.Empty)
            {
                writer.WriteElementString("DayHeaderBorder", converter.ConvertToInvariantString(DayHeaderBorder));
            }

            if (DayHeaderBackground != Color.Empty)
            {
                writer.WriteElementString("DayHeaderBackground", converter.ConvertToInvariantString(DayHeaderBackground));
            }

            if (DayHeaderBackground2 != Color.Empty)
            {
                writer.WriteElementString("DayHeaderBackground2", converter.ConvertToInvariantString(DayHeaderBackground2));
            }

            if (Border != Color.Empty)
            {
                writer.WriteElementString("Border", converter.ConvertToInvariantString(Border));
            }
        }

        /// <summary>
        /// Builds a style from a theme style without touching the theme. The source is cloned, or a
        /// new Style is used when it is null. Any colour argument passed as Color.Empty keeps the
        /// value from the source, so only non-empty colours override.
        /// </summary>
        internal static Style GetPaletteStyle(Style sourceStyle, Color backColor, Color backColor2, Color borderColor)
        {
            Style result = sourceStyle == null ? new Style() : sourceStyle.Clone();

            if (backColor != Color.Empty)
            {
                result.BackColor = backColor;
            }

            if (backColor2 != Color.Empty)
            {
                result.BackColor2 = backColor2;
            }

            // Interpolation colours from the theme would override the new BackColor/BackColor2 in
            // a gradient, so they are dropped whenever a gradient is active.
            if (!Equals(result.GradientMode ?? GradientMode.None, GradientMode.None) && result.GradientInterpolationColors != null) // Style.GradientMode is an Enum; unset means None
            {
                result.GradientInterpolationColors = null;
            }

            if (borderColor != Color.Empty)
            {
                result.BorderColor = borderColor;
            }

            // The hot state copies the final colours, including ones kept from the source, so
            // hovering changes no colour set by the palette.
            if (result.Hot != null)
            {
                result.Hot.BorderColor = result.BorderColor;
                result.Hot.BackColor = result.BackColor;
                result.Hot.BackColor2 = result.BackColor2;
                if (!Equals(result.Hot.GradientMode ?? GradientMode.None, GradientMode.None) && result.Hot.GradientInterpolationColors != null)
                {
                    result.Hot.GradientInterpolationColors = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Adjusts ForeColor in place so that text stays readable on the style's background.
        /// Brightness is the average metric of BackColor and, only when a gradient is active,
        /// BackColor2. Empty or Transparent back colours are ignored, and if none count the style
        /// is left untouched. Hot is then processed the same way.
        /// </summary>
        internal static void ContrastStyleForeground(Style style)
        {
            double backColorMetric = 0;
            int metricCounter = 0;

            if (!style.BackColor.IsEmpty && style.BackColor != Color.Transparent)
            {
                backColorMetric += GetColorMetric(style.BackColor);
                metricCounter++;
            }

            if (!Equals(style.GradientMode ?? GradientMode.None, GradientMode.None))
            {
                if (!style.BackColor2.IsEmpty && style.BackColor2 != Color.Transparent)
                {
                    backColorMetric += GetColorMetric(style.BackColor2);
                    metricCounter++;
                }
            }

            // No usable background means there is nothing to contrast against, and this also keeps
            // the division below from dividing by zero.
            if (metricCounter == 0)
                return;

            backColorMetric /= metricCounter;

            Color foreColor = style.ForeColor;

            if (foreColor.IsEmpty || foreColor == Color.Transparent)
            {
                // With no usable foreground colour, pick pure black or white. A metric of exactly
                // 128 counts as bright and gets black.
                foreColor = backColorMetric >= 128 ? Color.Black : Color.White;
            }
            else
            {
                double foreMetric = GetColorMetric(foreColor);

                // if it's a bright background
                if (backColorMetric >= 127)
                {
                    // and foreground is too bright...
                    if (foreMetric >= 128)
                    {
                        // make it darker
                        int decrease = Math.Max((byte)80, Math.Min(Math.Min((byte)128, foreColor.G), Math.Min(foreColor.R, foreColor.B)));
                        // Shift all channels by the same amount, clamped at 0. Example: fore
                        // (200,200,200) on a bright back gives decrease = max(80,
                        // min(128,200,200)) = 128, so the result is (72,72,72) with metric 72.
                        foreColor = Color.FromArgb(Math.Max(0, foreColor.R - decrease), Math.Max(0, foreColor.G - decrease), Math.Max(0, foreColor.B - decrease));
                        // Recompute the metric so the gap check below sees the darkened colour.
                        foreMetric = GetColorMetric(foreColor);
                    }

                    // make the forecolor brighter or darker so we have at least 128 difference
                    if (Math.Abs(backColorMetric - foreMetric) < 128)
                    {
                        // Push the colour at least 60 further so that a small gap still moves
                        // visibly. Clamping at 0 can leave the final gap under 128.
                        int decrease = Math.Max(60, 128 - (int)Math.Abs(backColorMetric - foreMetric));
                        foreColor = Color.FromArgb(Math.Max(0, foreColor.R - decrease), Math.Max(0, foreColor.G - decrease), Math.Max(0, foreColor.B - decrease));
                    }
                }
                else
                {
                    // and forecolor is too dark...
                    if (foreMetric < 128)
                    {
                        // make it brighter
                        int increase = Math.Max(80, Math.Min(Math.Min(128, 255 - foreColor.G), Math.Min(255 - foreColor.R, 255 - foreColor.B)));
                        // Mirror of the darkening step. Example: (40,40,40) gives increase =
                        // max(80, min(128,215,215,215)) = 128, so the result is (168,168,168).
                        foreColor = Color.FromArgb(Math.Min(255, foreColor.R + increase), Math.Min(255, foreColor.G + increase), Math.Min(255, foreColor.B + increase));
                        foreMetric = GetColorMetric(foreColor);
                    }

                    // make the forecolor brighter or darker so we have at least 128 difference
                    if (Math.Abs(backColorMetric - foreMetric) < 128)
                    {
                        // Clamping at 255 can leave the gap under 128, so this is a best effort
                        // and not a guarantee.
                        int increase = Math.Max(60, 128 - (int)Math.Abs(backColorMetric - foreMetric));
                        foreColor = Color.FromArgb(Math.Min(255, foreColor.R + increase), Math.Min(255, foreColor.G + increase), Math.Min(255, foreColor.B + increase));
                    }
                }
            }

            // Assign only on a real change, so an unchanged ForeColor is never written back.
            if (foreColor != style.ForeColor)
            {
                style.ForeColor = foreColor;
            }

            if (style.Hot != null)
            {
                ContrastStyleForeground(style.Hot);
            }

        }

        private static double GetColorMetric(Color color)
        {
            // Weighted luma with weights summing to 1000, so the result stays in 0..255. The
            // division is integer and truncates before widening to double. Example: (100,150,200)
            // gives 29900+88050+22800 = 140750, and 140750/1000 = 140.
            return (color.R * 299 + color.G * 587 + color.B * 114) / 1000;
        }
    }


    /// <summary>
    /// A customized version of the <see cref="Palette"/> for the Office 2016 schedule
    /// </summary>
    public class PaletteOffice2016 : Palette
    {
        /// <summary>
        /// Constructor with the palette type to be used
        /// </summary>
        /// <param name="type">Type of Palette</param>
        public PaletteOffice2016(PaletteType type) : base(type)
        {

        }

        /// <summary>
        /// Constructor with customized parameters to be used for the Office 2016 look
        /// </summary>
        /// <param name="type">Palette type</param>
        /// <param name="accentColor">The Accent color. </param>
        /// <param name="headerColor">The color used as the background for the yearly schedule, week-of-year header and month header.</param>
        /// <param name="todayColor">The color for today's day.</param>
        /// <param name="selection">The color for the selection</param>
        /// <remarks>
        /// The border color will be set to LightGray
        /// The off-monthdisplay color will be set to a light color defined as (245,245,245)
        /// </remarks>
        public PaletteOffice2016(PaletteType type, Color accentColor, Color headerColor, Color todayColor, Color selection) : base(type)
        {
            AccentColor = accentColor;
            TodayColor = todayColor;
            DayHeaderBackground = headerColor;
            SelectedDay = SelectedSlot = selection;
        }

        /// <summary>
        /// Accent color used for various schedule component
        /// </summary>
        public Color AccentColor = Color.Empty;

        /// <summary>
        /// Tooday color 
        /// </summary>
        public Color TodayColor = Color.Empty;


        /// <summary>
        /// Gets the key color of this palette.
        /// </summary>
        public override Color KeyColor
        {
            get
            { return AccentColor; }
        }


        /// <summary>
        /// The fields are overwritten before UpdateSlotStyles so that slots get no palette bottom
        /// borders and a LightGray border. These assignments persist on the palette, so a later
        /// ToXml writes LightGray and the 245 grey instead of the caller's values.
        /// </summary>
        internal override void UpdateStyles(ScheduleTheme theme)
        {
            WorkHourBorder = WorkHourLightBorder = FreeHourBorder = FreeHourLightBorder = Color.Empty;
            Border = Color.LightGray;
            AlternateMonth = Color.FromArgb(245, 245, 245);
            UpdateSlotStyles(theme);

            Common = GetPaletteStyle(theme.Common, AlternateMonth, Color.Empty, Border);
            NavigationPane = GetPaletteStyle(theme.NavigationPane, AccentColor, Color.Empty, TodayColor);
            // The hot state is set after GetPaletteStyle, which had copied AccentColor into Hot.
            // Hovering therefore shows TodayColor, and the contrast pass below recurses into Hot
            // to cover it.
            NavigationPane.Hot.BackColor = TodayColor;
            ContrastStyleForeground(NavigationPane);

            DayViewDayName = GetPaletteStyle(theme.DayViewDayName, Color.Empty, Color.Empty, Border);
            // This is built from the day-name theme style but stored separately, so the title can
            // carry the accent colour while the day names stay transparent.
            CalendarTitle = GetPaletteStyle(theme.DayViewDayName, AccentColor, Color.Empty, TodayColor);
            // Only the bottom edge is drawn, as an underline in TodayColor.
            CalendarTitle.Border = new Thickness(0, 0, 0, 1);
            MonthDayHeader = GetPaletteStyle(theme.MonthDayHeader, Color.Empty, Color.Empty, Color.Empty);
            MonthDayHeaderSelected = GetPaletteStyle(theme.MonthDayHeader, SelectedDay, Color.Empty, Color.Empty);
            ContrastStyleForeground(MonthDayHeaderSelected);

            // the dates are drawn at different position and therefore require a different background
            WeekDayHeader = GetPaletteStyle(theme.WeekDayHeader, Color.Empty, Color.Empty, Color.Empty);
            WeekDayHeaderSelected = GetPaletteStyle(theme.WeekDayHeader, SelectedDay, Color.Empty, Color.Empty);
            ContrastStyleForeground(WeekDayHeaderSelected);
                       
            WeekTab = GetPaletteStyle(theme.WeekTab, Color.Empty, Color.Empty, Color.Empty);
            ContrastStyleForeground(WeekTab);
            
            DayViewHeader = GetPaletteStyle(theme.DayViewHeader, Color.Empty, Color.Empty, Color.Empty);            
            DayViewHeaderSelected = GetPaletteStyle(theme.DayViewHeader, SelectedDay, Color.Empty, Color.Empty);
                        
            // Replaces the base class's plain clone of theme.Today, so today's border follows
            // TodayColor.
            TodayHeader = GetPaletteStyle(theme.Today, Color.Empty, Color.Empty, TodayColor);
        }

        /// <summary>
        /// Copies only the slot, border and month colours. AccentColor, TodayColor, SelectedDay,
        /// SelectedSlot, DayHeaderBackground and the type are left as set by the constructor.
        /// </summary>
        internal void CopyFrom(Palette pal)
        {
            AlternateMonth = pal.AlternateMonth;
            Border = pal.Border;
            DayHeaderBackground2 = pal.DayHeaderBackground2;
            DayHeaderBorder = pal.DayHeaderBorder;            
            MonthGridBorder = pal.MonthGridBorder;
            MonthGridText = pal.MonthGridText;            

            FreeHour = pal.FreeHour;
            WorkHour = pal.WorkHour;
            WorkHourBorder = pal.WorkHourBorder;
            WorkHourLightBorder = pal.WorkHourLightBorder;
            FreeHourBorder = pal.FreeHourBorder;
            FreeHourLightBorder = pal.FreeHourLightBorder;
        }
                
        internal override Style GetDayStyle()
        {            
            // Returns the theme's own style object and not a copy, unlike the base version.
            return _theme.Common;
        }

        internal override Color GetTodayColor()
        {
            return TodayColor;
        }

        internal override Color GetTitleBorder()
        {
            return TodayColor;
        }

        internal override Color GetTitleBackground()
        {
            return AccentColor;
        }

        /// <summary>
        /// The base method runs first, so the shared colours and the type are reset before the
        /// 2016-only colours are read. An absent element also resets its colour to Empty.
        /// </summary>
        internal override void FromXml(XmlNode node)
        {
            base.FromXml(node);

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
            XmlNode nd = node.SelectSingleNode("AccentColor");
            AccentColor = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));
            nd = node.SelectSingleNode("TodayColor");
            TodayColor = (Color)(nd == null ? Color.Empty : converter.ConvertFromInvariantString(nd.InnerText));
        }

        internal override void ToXml(XmlWriter writer)
        {
            base.ToXml(writer);

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));

            if (AccentColor != Color.Empty)
            {
                writer.WriteElementString("AccentColor", converter.ConvertToInvariantString(AccentColor));
            }

            if (TodayColor != Color.Empty)
            {
                writer.WriteElementString("TodayColor", converter.ConvertToInvariantString(TodayColor));
            }
        }
    }
}
