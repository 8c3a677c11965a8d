/*
 * Holds a named set of visual styles plus display options for the schedule control, and keeps a
 * static registry of themes shared by every instance and keyed by name. The defaults come from the
 * constructors and CreateDefaultTheme. XML definitions are applied through the XmlDefinition
 * setter, and the ReadCustomData and WriteCustomData overrides carry the theme-specific elements.
 * Most property setters end in OnThemeChanged, which also registers the theme through AddTheme;
 * AddTheme gives a conflicting custom theme a numeric suffix. Palettes are built lazily from
 * PaletteType, and UpdatePalette pushes the current palette's colours into the styles. GetTheme
 * returns a fresh clone, never the registered instance.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;

using System.Drawing;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Drawing.Drawing2D;
using SmartAssembly.Attributes;
using C1.Win.SuperTooltip;
using C1.Win.Schedule.Localization;
using C1.Framework;

namespace C1.Win.Schedule.UI 
{
    /// <summary>
    /// Specifies a schedule theme.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    public class ScheduleTheme : BaseTheme
	{
		/// <summary>
		/// Registry of themes for the whole type. AddTheme, RemoveTheme, SetName, Dispose, GetTheme
		/// and the XmlDefinition setter lock its SyncRoot around their access.
		/// </summary>
		private static ThemesCollection _themes;
		/// <summary>
		/// Runs once, before the type is first used, so static members such as LoadThemes and
		/// GetTheme always find the registry created.
		/// </summary>
		static ScheduleTheme()
		{
			_themes = new ThemesCollection();
		}

		private Image _titleImage;
		private Font _timeRulerMinutesFont;
		/// <summary>
		/// Lazily built list for the current PaletteType. When it is null or empty, the next
		/// Palettes read rebuilds it.
		/// </summary>
		private Palettes _palettes;
		/// <summary>
		/// Current palette. When it is null, the Palette getter creates a new one from
		/// _paletteType.
		/// </summary>
		private Palette _palette;
		
		/// <summary>
		/// An empty title makes WriteCustomData leave out the TitleText element.
		/// </summary>
		private string _title = "";
		private PaletteType _paletteType = PaletteType.Office2010;
		private bool _showTodayBorder = true;
		private bool _showWeekTabs = true;
		private GroupTabStyle _groupTabStyle = GroupTabStyle.Office2007;
		/// <summary>
		/// No initializer, so this starts at the enum's zero value until a setter, ReadCustomData
		/// or CreateClone assigns it.
		/// </summary>
		private WeekTabStyle _weekTabStyle;
		private bool _highlightDayStatus = true;
		private bool _showNavPanes = true;
		private bool _showButtons = true;
		private bool _roundButtons = true;
		private bool _showEndTimeWeekView = true;
		private bool _showEndTimeMonthView = true;
		private bool _showTimeMonthView = true;
		private bool _showMinuteLine;
		private int _appointmentCornerRadius = 3;
		/// <summary>
		/// Empty means WriteCustomData writes no TimeRulerFormat2 element.
		/// </summary>
		private string _timeRulerFormat2 = string.Empty;
		private string _shortMonthDayFormat = string.Empty;

		
		/// <summary>
		/// Raised by OnThemeChanging at the start of the XmlDefinition setter, before the current
		/// content is removed and replaced.
		/// </summary>
		internal event PropertyChangedEventHandler ThemeChanging;

		/// <summary>
		/// Builds the baseline style set. Derived styles are cloned only after their source is
		/// fully configured, so they inherit those settings before their own overrides.
		/// </summary>
		internal ScheduleTheme()
		{
			// These tooltip fields are inherited. ReadCustomData and WriteCustomData round-trip
			// them.
			_toolTipRoundedCorners = true;
			_toolTipBackgroundGradient = BackgroundGradient.Color;
			Common.Border = new Thickness(0, 0, 1, 1);
			Common.HorizontalAlignment = Alignment.Stretch;
			// Assigning a typed style property stores the style under that name through SetStyle,
			// and the getter reads it back by the same name.
			Header = new C1.Framework.Style();
			Header.ChildSpacing = new Size(2,2);
			Header.HorizontalAlignment = Alignment.Stretch;
			Header.VerticalAlignment = Alignment.Center;
			Header.Border = new Thickness(0);
			Header.Padding = new Thickness(0,0,0,4);
			Header.GradientMode = GradientMode.None;
			Title = new C1.Framework.Style();
			Title.ChildSpacing = new Size(2,2);
			Title.HorizontalAlignment = Alignment.Stretch;
			Title.VerticalAlignment = Alignment.Center;
			Title.ForeColor = Color.Black;
			Info = new C1.Framework.Style();
			Info.VerticalAlignment = Alignment.Center;
			Info.ForeColor = Color.Black;
			Info.HorizontalAlignment = Alignment.Left;
			Info.Format = "D";
			WeekDayHeader = new C1.Framework.Style();
			// The chained assignment sets both the vertical and horizontal alignment to Left.
			WeekDayHeader.VerticalAlignment = WeekDayHeader.HorizontalAlignment = Alignment.Left;
			WeekDayHeader.Padding = new Thickness(3, 0);
			WeekDayHeader.WordWrap = false;
			WeekDayHeader.Format = "M";
			// The selected variant starts with all of WeekDayHeader's settings as they stand at
			// this point.
			WeekDayHeaderSelected = WeekDayHeader.Clone();
			MonthViewGridHeader = new C1.Framework.Style();
			MonthViewGridHeader.Format = "dddd";
			MonthViewGridHeader.HorizontalAlignment = Alignment.Center;
			MonthViewGridHeader.VerticalAlignment = Alignment.Center;
			MonthViewGridHeader.Padding = new Thickness(2, 2, 2, 4);
			MonthViewGridHeader.WordWrap = false;
			MonthViewGridHeader.Border = new Thickness(0, 0, 1, 0);
			MonthDayHeader = new C1.Framework.Style();
			// Set through the property rather than the field, so this one goes through
			// OnThemeChanged, and therefore AddTheme, while the constructor is still running.
			ShortMonthDayFormat = "%d";
			MonthDayHeader.Format = "M";
			MonthDayHeader.HorizontalAlignment = Alignment.Left;
			MonthDayHeader.Padding = new Thickness(2, 0, 0, 2);
			Today = new C1.Framework.Style();
			Today.Border = new Thickness(1, 1, 1, 0);
			Today.Padding = new Thickness(2, 0, 0, 2);
			MonthDayHeaderSelected = new C1.Framework.Style();
			Appointment = new C1.Framework.Style();
			Appointment.Shadow = true;
			Appointment.Cursor = Cursors.Arrow;
			Appointment.ForeColor = SystemColors.WindowText;
			// Hot is cloned before BackBrush is set, so only the hover state gets the white brush.
			Appointment.Hot = Appointment.Clone();
			Appointment.Hot.BackBrush = Brushes.White;
			DayViewHeader = new C1.Framework.Style();
			DayViewHeader.HorizontalAlignment = Alignment.Stretch;
			DayViewHeader.VerticalAlignment = Alignment.Left;
			DayViewHeaderSelected = DayViewHeader.Clone();
			TimeRuler = new C1.Framework.Style();
			TimeRuler.Format = "h mm tt";
			TimeRuler.ForeColor = SystemColors.ControlText;
			TimeRuler.BackColor = SystemColors.Control;
			TimeRuler.HorizontalAlignment = Alignment.Right;
			TimeRuler.VerticalAlignment = Alignment.Bottom;
			TimeRuler.BorderBrush = SystemBrushes.ControlDark;
			TimeRuler.Border = new Thickness(0,0,0,1);
			TimeRuler.Padding = new Thickness(4, 2);
			TimeRuler.Font = new Font("Tahoma", 12, FontStyle.Regular);
			TimeRuler.WordWrap = false;
			// TimeLine inherits TimeRuler's font, colours, format and padding, then overrides
			// alignment, border and padding.
			TimeLine = TimeRuler.Clone();
			TimeLine.HorizontalAlignment = Alignment.Left;
			TimeLine.VerticalAlignment = Alignment.Left;
			TimeLine.BorderBrush = SystemBrushes.ControlDark;
			TimeLine.Border = new Thickness(1, 0, 0, 1);
			TimeLine.Padding = new Thickness(2, 10, 2, 12);
			// TimeLineRuler is cloned before TimeLine.Format is changed to "D", so it keeps
			// TimeRuler's "h mm tt" format.
			TimeLineRuler = TimeLine.Clone();
			TimeLineRuler.BorderColor = Color.Black;
			TimeLineRuler.BackColor = Color.Transparent;
			TimeLineRuler.BackImage = null;
			TimeLineRuler.GradientMode = GradientMode.None;
			TimeLine.Format = "D";
			// The current-time style is added under an explicit Name instead of through a property
			// setter. The CurrentTime getter then finds it by that name.
			C1.Framework.Style currentTime = TimeRuler.Clone();
			currentTime.Name = "CurrentTime";
			currentTime.BorderColor = Color.FromArgb(10, 36, 106);
			currentTime.BackColor = Color.Transparent;
			this.Add(currentTime);
			// Starts as a copy of CurrentTime, which has TimeRuler's bottom-only border, and moves
			// the one-pixel border to the right edge for vertical layouts.
			CurrentTimeVertical = CurrentTime.Clone();
			CurrentTimeVertical.Border = new Thickness(0, 0, 1, 0);
			DayViewDayName = new C1.Framework.Style();
			DayViewDayName.HorizontalAlignment = Alignment.Center;
			DayViewDayName.VerticalAlignment = Alignment.Left;
			DayViewDayName.Format = "M";
			DayViewDayName.WordWrap = false;
			WorkHour = new C1.Framework.Style();
			WorkHour.BackColor = Color.White;
			FreeHour = new C1.Framework.Style();
			// WorkHour and FreeHour get the same left, right and bottom border thickness.
			FreeHour.Border = WorkHour.Border = new Thickness(1, 0, 1, 1);
			// The BaseFont setter recomputes the TimeRuler, TimeLineRuler and Title fonts from
			// this font and replaces the minutes font. With 8.25pt, the time ruler becomes 8.25 ×
			// 1.5 = 12.375pt, which replaces the 12pt font set above.
			this.BaseFont = new Font("Segoe UI", 8.25f);
            // Title and Info fonts are assigned after BaseFont so they override the sizes the
            // BaseFont setter derived.
            this.Title.Font = new Font("Segoe UI", 12f, FontStyle.Bold);
            this.Info.Font = new Font("Segoe UI", 12f);
        }

		/// <summary>
		/// Builds the default styles first, then overlays the XML through the XmlDefinition setter,
		/// which also handles locking and registration.
		/// </summary>
		internal ScheduleTheme(string xmlDefinition) : this()
		{
			this.XmlDefinition = xmlDefinition;
		}

		/// <summary>
		/// Updates palette. 
		/// </summary>
		public void UpdatePalette()
		{
			// Reading Palette creates a palette if none exists. The palette then writes its
			// colours into this theme's styles.
			Palette.UpdateStyles(this);
		}

		#region Serialization
		/// <summary>
		/// Reads theme-specific data from the XML node.
		/// </summary>
		protected override void ReadCustomData(XmlNode node)
		{
			// Resets part of the state before reading, so a definition without these elements does
			// not inherit values from an earlier one. Fields that are not reset here, such as
			// _showTodayBorder, keep their current value when the element is missing.
			if (_palettes != null)
			{
				_palettes.Clear();
				_palettes = null;
			}
			_palette = null;
			_titleImage = null;
			_title = "";
			_timeRulerFormat2 = "";
			_shortMonthDayFormat = "%d";
			// Reset to false, unlike the constructor default of true. A definition without
			// RoundBrowseButtons therefore gives square buttons.
			_roundButtons = false;

			XmlNode child = node.SelectSingleNode("TitleImage");
			if (child != null)
				_titleImage = LoadImage(child);
			child = node.SelectSingleNode("ShowMinuteLine");
			// bool.Parse accepts "True" or "False" in any letter case and throws FormatException
			// otherwise. The exception leaves this method, and LoadThemes catches it.
			if (child != null)
				_showMinuteLine = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("HighlightDayStatus");
			if (child != null)
				_highlightDayStatus = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("TitleText");
			if (child != null)
				_title = child.InnerText;
			child = node.SelectSingleNode("TimeRulerMinutesFont");
			if (child != null)
			{
				TypeConverter fontConverter = TypeDescriptor.GetConverter(typeof(Font));
				// The font is parsed with the invariant-culture converter, which matches how
				// WriteCustomData formats it.
				_timeRulerMinutesFont = (Font)fontConverter.ConvertFromInvariantString(child.InnerText);
			}
			child = node.SelectSingleNode("TimeRulerFormat2");
			if (child != null)
				_timeRulerFormat2 = child.InnerText;
			child = node.SelectSingleNode("ShortMonthDayFormat");
			if (child != null)
				_shortMonthDayFormat = child.InnerText;
			child = node.SelectSingleNode("ToolTipRoundedCorners");
			if (child != null)
				_toolTipRoundedCorners = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ToolTipBackgroundGradient");
			// Stored as the enum's integer value, matching the int cast in WriteCustomData.
			if (child != null)
				_toolTipBackgroundGradient = (BackgroundGradient)int.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowTodayBorder");
			if (child != null)
				_showTodayBorder = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowWeekTabs");
			if (child != null)
				_showWeekTabs = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowBrowseButtons");
			if (child != null)
				_showButtons = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("RoundBrowseButtons");
			if (child != null)
				_roundButtons = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowNavigationPanels");
			if (child != null)
				_showNavPanes = bool.Parse(child.InnerText);
			// The boolean element is read first and a parseable GroupTabStyle name then overrides
			// it. Enum.TryParse also accepts numeric text, and an unknown name leaves the earlier
			// value. For example, Office2007GroupTabs=false together with GroupTabStyle=FullWidth
			// gives FullWidth.
			child = node.SelectSingleNode("Office2007GroupTabs");
			if (child != null)
				_groupTabStyle = bool.Parse(child.InnerText) ? GroupTabStyle.Office2007 : GroupTabStyle.Default;
			child = node.SelectSingleNode("GroupTabStyle");
			GroupTabStyle groupTabStyle;
			if (child != null && Enum.TryParse(child.InnerText, out groupTabStyle))
				_groupTabStyle = groupTabStyle;
			child = node.SelectSingleNode("WeekTabStyle");
			WeekTabStyle weekTabStyle;
			if (child != null && Enum.TryParse(child.InnerText, out weekTabStyle))
				_weekTabStyle = weekTabStyle;
			child = node.SelectSingleNode("PaletteType");
			// PaletteType must be read before the Palette access below, because _palette was
			// cleared above and the getter builds the new palette from _paletteType.
			if (child != null)
				_paletteType = (PaletteType)int.Parse(child.InnerText);
			// The Palette getter first runs InitializePaletteType, so a theme name containing
			// "2010" or "2007" can still override the type read above before the palette loads its
			// data.
			Palette.FromXml(node);
			// Reading Palettes rebuilds the list, because it was cleared above. Each palette in
			// the list then receives the loaded Office2016 data.
			if (_palette is PaletteOffice2016)
			{
				foreach (PaletteOffice2016 p in this.Palettes)
				{
					p.CopyFrom(_palette);
				}
			}
			child = node.SelectSingleNode("ShowEndTimeMonthView");
			if (child != null)
				_showEndTimeMonthView = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowTimeMonthView");
			if (child != null)
				_showTimeMonthView = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("AppointmentCornerRadius");
			if (child != null)
				_appointmentCornerRadius = int.Parse(child.InnerText);
			child = node.SelectSingleNode("ShowEndTimeWeekView");
			if (child != null)
				_showEndTimeWeekView = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ImageNext");
			if (child != null)
				_nextImage = LoadImage(child);
			child = node.SelectSingleNode("PrevImage");
			if (child != null)
				_prevImage = LoadImage(child);
			child = node.SelectSingleNode("PrevChar");
			// Only the first character is used. An empty element throws IndexOutOfRangeException.
			if (child != null)
				_prevChar = child.InnerText[0];
			child = node.SelectSingleNode("NextChar");
			if (child != null)
				_nextChar = child.InnerText[0];
			TypeConverter colorConverter = TypeDescriptor.GetConverter(typeof(Color));
			child = node.SelectSingleNode("CurrentPalette");
			// The CurrentPalette setter switches only when the list has a palette with this key
			// colour. Any other colour is ignored.
			if (child != null)
				CurrentPalette = (Color)colorConverter.ConvertFromInvariantString(child.InnerText);
		}

		/// <summary>
		/// Writes theme-specific data to the XML writer.
		/// </summary>
		protected override void WriteCustomData(XmlWriter writer)
		{
			// Element names match those ReadCustomData looks for. Images, title, formats, minutes
			// font and CurrentPalette are written only when set, and the other values are always
			// written.
			if (_titleImage != null)
				SaveImage(writer, "TitleImage", _titleImage);
			if (!string.IsNullOrEmpty(_title))
				writer.WriteElementString("TitleText", _title);
			// bool.ToString gives "True" or "False", which bool.Parse reads back.
			writer.WriteElementString("HighlightDayStatus", _highlightDayStatus.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowMinuteLine", _showMinuteLine.ToString(CultureInfo.InvariantCulture));
			if (TimeRulerMinutesFont != null)
			{
				TypeConverter fontConverter = TypeDescriptor.GetConverter(typeof(Font));
				writer.WriteElementString("TimeRulerMinutesFont", fontConverter.ConvertToInvariantString(TimeRulerMinutesFont));
			}
			if (!string.IsNullOrEmpty(_timeRulerFormat2))
				writer.WriteElementString("TimeRulerFormat2", _timeRulerFormat2);
			if (!string.IsNullOrEmpty(_shortMonthDayFormat))
				writer.WriteElementString("ShortMonthDayFormat", _shortMonthDayFormat);
			writer.WriteElementString("ToolTipRoundedCorners", ToolTipRoundedCorners.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ToolTipBackgroundGradient", ((int)ToolTipBackgroundGradient).ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowTodayBorder", ShowTodayBorder.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowWeekTabs", ShowWeekTabs.ToString(CultureInfo.InvariantCulture));
			// Written as the enum name, which Enum.TryParse reads back. The older
			// Office2007GroupTabs element is never written.
			writer.WriteElementString("GroupTabStyle", this.GroupTabStyle.ToString());
			writer.WriteElementString("WeekTabStyle", this.WeekTabStyle.ToString());
			writer.WriteElementString("PaletteType", ((int)this.PaletteType).ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowBrowseButtons", ShowBrowseButtons.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("RoundBrowseButtons", RoundBrowseButtons.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowNavigationPanels", ShowNavigationPanels.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowEndTimeMonthView", ShowEndTimeMonthView.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowTimeMonthView", ShowTimeMonthView.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("AppointmentCornerRadius", AppointmentCornerRadius.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ShowEndTimeWeekView", ShowEndTimeWeekView.ToString(CultureInfo.InvariantCulture));
			if (_nextImage != null)
				SaveImage(writer, "ImageNext", _nextImage);
			if (_prevImage != null)
				SaveImage(writer, "PrevImage", _prevImage);
			writer.WriteElementString("PrevChar", _prevChar.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("NextChar", _nextChar.ToString(CultureInfo.InvariantCulture));
			// Reading Palette here can create a palette if none exists yet, so its data is always
			// written.
			Palette.ToXml(writer);
			TypeConverter colorConverter = TypeDescriptor.GetConverter(typeof(Color));
			// Color.Empty is treated as "no palette selected" and leaves the element out.
			if (CurrentPalette != Color.Empty)
				writer.WriteElementString("CurrentPalette", colorConverter.ConvertToInvariantString(CurrentPalette));
		}
		#endregion

		#region Definition
		/// <summary>
		/// Gets or sets the current theme definition.
		/// </summary>
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Theme.Definition", "The current theme definition.")]
		public string XmlDefinition
		{
			// Serializes the whole theme into a new string on every read. Nothing is cached.
			get
			{
				StringBuilder sb = new StringBuilder();
				using (StringWriter writer = new StringWriter(sb))
				{
					WriteXml(new XmlTextWriter(writer));
				}
				return sb.ToString();
			}
			set
			{
				// Listeners are notified before anything is torn down, while the old styles still
				// exist.
				OnThemeChanging();
				// The lock is re-entrant for the same thread, so setters reached during ReadXml
				// can call AddTheme without blocking.
				lock(_themes.SyncRoot)
				{
					// Takes this instance out of the registry and disposes its styles and palettes
					// before the new definition is read.
					RemoveTheme(this);
					StringReader reader = new StringReader(value);
					XmlTextReader xmlReader = new XmlTextReader(reader);
					// With no resolver, external DTDs and entities in the definition are not
					// fetched.
					xmlReader.XmlResolver = null;
					ReadXml(xmlReader);
					// Drops whatever is registered under the name just read, including entries
					// added by setters during ReadXml. The AddTheme in OnThemeChanged then
					// registers this instance under the plain name instead of taking the suffix
					// path.
					_themes.Remove(this.Name);
					_themeStyle = VisualStyle.Custom;
					Locked = false;
					// A definition whose Name equals one of the default theme names takes on that
					// VisualStyle and is locked. Any other name stays Custom and unlocked.
					if (!string.IsNullOrEmpty(this.Name))
					{
						foreach (VisualStyle s in DefaultThemeNames.Keys)
						{
							if (this.Name == DefaultThemeNames[s])
							{
								this.VisualStyle = s;
								Locked = true;
								break;
							}
						}
					}
					// Applies the palette just read to the styles, which were replaced by ReadXml.
					UpdatePalette();
				}
				OnThemeChanged();
			}
		}
		#endregion

		#region Fonts
		/// <summary>
		/// Gets or sets the base font for all theme fonts.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font BaseFont
		{
			// Setting BaseFont also replaces TimeRulerMinutesFont. Assign the minutes font after
			// BaseFont, or it is overwritten.
			get { return base.BaseFont; }
			set
			{
				base.BaseFont = value;
				if (value != null)
				{
					// Assigned to the field directly, so only the single OnThemeChanged at the end
					// fires.
					_timeRulerMinutesFont = value;
					try
					{
						// For a 9pt base font, TimeRuler and TimeLineRuler become 13.5pt and Title
						// becomes 10.8pt bold.
						TimeLineRuler.Font = TimeRuler.Font = new Font(value.Name, value.Size * 1.5f);
						Title.Font = new Font(value.Name, value.Size * 1.2f, FontStyle.Bold);
					}
					catch // throws exception sometimes
					{
						// The retry uses the base font's own style, for font families where the
						// Font constructor rejects Regular or Bold with ArgumentException.
						TimeLineRuler.Font = TimeRuler.Font = new Font(value.Name, value.Size * 1.5f,
							value.Style);
						Title.Font = new Font(value.Name, value.Size * 1.2f, value.Style);
					}
				}
				else
				{
					// With a null font, the derived fonts are based on SystemFonts.DefaultFont and
					// the minutes font keeps its previous value.
					TimeLineRuler.Font = TimeRuler.Font = new Font(SystemFonts.DefaultFont.Name,
						SystemFonts.DefaultFont.Size * 1.5f);
					Title.Font = new Font(SystemFonts.DefaultFont.Name, SystemFonts.DefaultFont.Size * 1.2f,
						FontStyle.Bold);
				}
				OnThemeChanged();
			}
		}

		/// <summary>
		/// Gets or sets the font of the time ruler's minutes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Font TimeRulerMinutesFont
		{
			get { return _timeRulerMinutesFont; }
			set
			{
				// Like the other setters here, this raises OnThemeChanged, and so re-registers the
				// theme, only when the value differs. Assigning the current value does nothing.
				if (_timeRulerMinutesFont != value)
				{
					_timeRulerMinutesFont = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the second format string used to customize schedule header time ruler display in MonthView.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string TimeRulerFormat2
		{
			get { return _timeRulerFormat2; }
			set
			{
				if (_timeRulerFormat2 != value)
				{
					_timeRulerFormat2 = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the short format string used to customize schedule header month day name display in MonthView.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ShortMonthDayFormat
		{
			get { return _shortMonthDayFormat; }
			set
			{
				if (_shortMonthDayFormat != value)
				{
					_shortMonthDayFormat = value;
					OnThemeChanged();
				}
			}
		}

        #endregion

        #region Common properties

        /// <summary>
        /// Gets or sets the title image.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image TitleImage
		{
			get { return _titleImage; }
			set
			{
				if (_titleImage != value)
				{
					_titleImage = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the string to display in the title.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue("Calendar")]
		[C1Category("Layout")]
		[C1Description("Theme.TitleText", "The string to display in the title.")]
		public string TitleText
		{
			get { return _title; }
			set
			{
				if (_title != value)
				{
					_title = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the low row (3-min):with hours for the best appointment displaying in Day, Planner and Timeline View.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowMinuteLine
		{
			get { return _showMinuteLine; }
			set
			{
				if (_showMinuteLine != value)
				{
					_showMinuteLine = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines whether the Ending Time for Appointments is shown for Month View.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowEndTimeMonthView
		{
			get { return _showEndTimeMonthView; }
			set
			{
				if (_showEndTimeMonthView != value)
				{
					_showEndTimeMonthView = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines whether the Time Part for Appointments is shown for Month View.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowTimeMonthView
		{
			get { return _showTimeMonthView; }
			set
			{
				if (_showTimeMonthView != value)
				{
					_showTimeMonthView = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines radius of appointment control corner.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int AppointmentCornerRadius
		{
			get { return _appointmentCornerRadius; }
			set
			{
				// Any int is stored. No range is enforced here.
				if (_appointmentCornerRadius != value)
				{
					_appointmentCornerRadius = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines whether the Ending Time for Appointments is shown for Week View.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowEndTimeWeekView
		{
			get { return _showEndTimeWeekView; }
			set
			{
				if (_showEndTimeWeekView != value)
				{
					_showEndTimeWeekView = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines whether to show navigation panels.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowNavigationPanels
		{
			get { return _showNavPanes; }
			set
			{
				if (_showNavPanes != value)
				{
					_showNavPanes = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines whether to show browse buttons.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowBrowseButtons
		{
			get { return _showButtons; }
			set
			{
				if (_showButtons != value)
				{
					_showButtons = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines whether browse buttons are rounded.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RoundBrowseButtons
		{
			get { return _roundButtons; }
			set
			{
				if (_roundButtons != value)
				{
					_roundButtons = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines whether the day view/planner view display the different background for non-working hours
		/// in days with work status other than wsWork.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HighlightDayStatus
		{
			get { return _highlightDayStatus; }
			set
			{
				if (_highlightDayStatus != value)
				{
					_highlightDayStatus = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines palette provider type.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PaletteType PaletteType
		{
			get { return _paletteType; }
			set
			{
				// Changing the type discards the palette list and the current palette so both are
				// rebuilt from the new type. The styles are not recoloured until UpdatePalette
				// runs, for example through a Palettes rebuild.
				if (_paletteType != value)
				{
					_paletteType = value;
					if (_palettes != null)
					{
						_palettes.Clear();
						_palettes = null;
					}
					_palette = null;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines whether to show today border.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowTodayBorder
		{
			get { return _showTodayBorder; }
			set
			{
				if (_showTodayBorder != value)
				{
					_showTodayBorder = value;
					OnThemeChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the value that determines whether to show week tabs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowWeekTabs
		{
			get { return _showWeekTabs; }
			set
			{
				if (_showWeekTabs != value)
				{
					_showWeekTabs = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines tab style for DayView group tabs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GroupTabStyle GroupTabStyle
		{
			get { return _groupTabStyle; }
			set
			{
				if (_groupTabStyle != value)
				{
					_groupTabStyle = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines tab style for DayView week tabs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WeekTabStyle WeekTabStyle
		{
			get { return _weekTabStyle; }
			set
			{
				if (_weekTabStyle != value)
				{
					_weekTabStyle = value;
					OnThemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that determines current palette.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Color CurrentPalette
		{
			// Reading the key colour creates a palette if none exists yet.
			get { return Palette.KeyColor; }
			set
			{
				// A colour that no palette in the list uses is ignored, and no change notification
				// is raised.
				if (Palettes.Contains(value))
				{
					_palette = Palettes[value];
					UpdatePalette();
					OnThemeChanged();
				}
			}
		}

		#endregion
		#region Palette

		/// <summary>
		/// Gets the current palette.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Palette Palette
		{
			get
			{
				if (_palette == null)
				{
					// The theme name can override _paletteType before the palette is created.
					InitializePaletteType();

					// Office2016 and Office2016Dark get the PaletteOffice2016 subclass. Every
					// other type gets a plain Palette.
					_palette = _paletteType == PaletteType.Office2016 || _paletteType == PaletteType.Office2016Dark
						? new PaletteOffice2016(_paletteType)
						: new Palette(_paletteType);
				}
				return _palette;
			}
		}

		/// <summary>
		/// Gets <see cref="Palettes"/> available for theme.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Palettes Palettes
		{
			get
			{
				// Rebuilds when the list is missing or empty. The rebuild always ends with the
				// first list entry as the current palette and the styles recoloured.
				if (_palettes == null || _palettes.Count == 0)
				{
					InitializePaletteType();

					_palettes = new Palettes();
					// Types without a case, including Office2007, fall back to the Office2007 set.
					switch (_paletteType)
					{
						case PaletteType.Office2010:
							_palettes.FillOffice2010Palettes();
							break;
						case PaletteType.Office2016:
							_palettes.FillOffice2016Palettes();
							break;
						case PaletteType.Office2016Dark:
							_palettes.FillOffice2016DarkPalettes();
							break;
						default:
							_palettes.FillOffice2007Palettes();
							break;
					}
					// An existing current palette is kept as the selection. Office2016 data is
					// first copied into every entry, any entry with the same key colour is
					// removed, and the current instance is inserted at index 0. If the fill put
					// that colour at index 3, the count stays the same and the current palette
					// moves to index 0.
					if (_palette != null)
					{
						if (_palette is PaletteOffice2016)
						{
							foreach (PaletteOffice2016 p in this.Palettes)
							{
								p.CopyFrom(_palette);
							}
						}
						if (this._palettes.Contains(this._palette.KeyColor))
						{
							this._palettes.Remove(this._palette.KeyColor);
						}
						this._palettes.Insert(0, this._palette);
					}
					// With no earlier current palette, the first filled palette becomes current.
					_palette = _palettes[0];
					UpdatePalette();
				}
				return _palettes;
			}
		}

		/// <summary>
		/// A name containing "2010" selects Office2010, and otherwise one containing "2007" selects
		/// Office2007. A name with both gives Office2010. Any other name leaves _paletteType
		/// unchanged. This runs on every lazy palette creation, so the name can override an
		/// explicitly set type.
		/// </summary>
		private void InitializePaletteType()
		{
			if (!string.IsNullOrEmpty(Name))
			{
				if (Name.Contains("2010"))
				{
					_paletteType = PaletteType.Office2010;
					return;
				}
				if (Name.Contains("2007"))
				{
					_paletteType = PaletteType.Office2007;
				}
			}
		}

		#endregion

		#region Disposition
		/// <summary>
		/// Releases the unmanaged resources used by the object and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>True</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The name is read before disposal starts. The entry under that name is removed from
			// the registry, when it is this instance, before the palettes and base resources are
			// released.
			string name = this.Name;
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(name) && ReferenceEquals(_themes[name], this))
					_themes.Remove(name);
			}
			// These are only dereferenced here. The palettes are disposed by DisposePalettes.
			_titleImage = null;
			_timeRulerMinutesFont = null;
			DisposePalettes();
			base.Dispose(disposing);
		}
		#endregion

		#region Internal members

		/// <summary>
		/// Renaming re-registers through AddTheme. If another custom theme already uses newName,
		/// this theme can end up with a suffixed name such as "Blue_1" instead of newName.
		/// </summary>
		internal override void SetName(string newName)
		{
			if (Name != newName)
			{
				lock (_themes.SyncRoot)
				{
					_themes.Remove(this);
				}
				Name = newName;
				AddTheme(this);
			}
		}

		/// <summary>
		/// Gets the type name of the component the theme is intended for.
		/// </summary>
		protected override string ComponentType
		{
			get { return "C1Schedule"; }
		}

		/// <summary>
		/// Raises the theme changed notification.
		/// </summary>
		protected override void OnThemeChanged()
		{
			// Every change notification also (re)registers the theme. AddTheme skips themes that
			// are still being cloned.
			AddTheme(this);
			base.OnThemeChanged();
		}

		/// <summary>
		/// Raises the <see cref="ThemeChanging"/> event.
		/// </summary>
		protected void OnThemeChanging()
		{
			if (ThemeChanging != null)
			{
				// The event arguments are null, so handlers must not dereference them.
				ThemeChanging(this, null);
			}
		}

		#region Private members

		private static void AddTheme(ScheduleTheme item)
		{
			// CreateClone sets this flag so that property writes during cloning do not register
			// the partially built copy.
			if (item._cloning)
				return;
			string key = item.Name;
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(key))
				{
					// For some reason some themes are referred multiple times
					// with different instanced Theme.
					// if previously defined theme is equals with the given one then exit.
					// do not overwrite system and default returned themes.
					if (_themes[key].Equals(item) || item._themeStyle != VisualStyle.Custom)
						return;

					// The suffix always grows from the original key, so names never compound. With
					// "Blue" and "Blue_1" taken, the loop tries "Blue_1", then renames the item to
					// "Blue_2".
					int i = 1;
					while (_themes.Contains(item.Name))
					{
						item.Name = key + "_" + i.ToString();
						i++;
					}
				}
				// Added under item.Name, which is the suffixed name when the loop above renamed
				// it.
				_themes.Add(item);
			}
		}

		/// <summary>
		/// Besides leaving the registry, the instance loses its styles and palettes. It stays
		/// usable only once new content is read in, as the XmlDefinition setter does next.
		/// </summary>
		private static void RemoveTheme(ScheduleTheme item)
		{
			lock (_themes.SyncRoot)
			{
				_themes.Remove(item);
				item.DisposeStyles();
				item.DisposePalettes();
			}
		}

		/// <summary>
		/// Each palette in the list is disposed and the list is dropped. The next Palette or
		/// Palettes access builds new ones.
		/// </summary>
		private void DisposePalettes()
		{
			_palette = null;
			if (_palettes != null)
			{
				foreach (Palette p in _palettes)
				{
					p.Dispose();
				}
				_palettes.Clear();
				_palettes = null;
			}
		}

		/// <summary>
		/// Averages each RGB channel of the pixels with color2 and keeps each pixel's alpha. Pixel
		/// (200,100,0) with color2 (0,100,200) becomes (100,100,100). The work is done on a new
		/// Bitmap, so img itself is not modified.
		/// </summary>
		internal Bitmap ConvertImage(Image img, Color color2)
		{
			Bitmap btMap = new Bitmap(img);
			for (int y = 0; y < btMap.Width; y++)
			{
				for (int x = 0; x < btMap.Height - 1; x++)
				{
					Color color1 = btMap.GetPixel(y, x);
					// potential colors for result image
					int redMask = (color1.R + color2.R) / 2;
					int greenMask = (color1.G + color2.G) / 2;
					int blueMask = (color1.B + color2.B) / 2;
					// apply mask
					btMap.SetPixel(y, x, Color.FromArgb(color1.A, redMask, greenMask, blueMask));
				}
			}
			return btMap;
		}

		/// <summary>
		/// Produces an unlocked Custom copy and registers it. AddTheme may give it a suffixed name
		/// when a different custom theme already holds the source's name.
		/// </summary>
		internal ScheduleTheme Clone()
		{
			ScheduleTheme item = CreateClone();
			item._locked = false;
			item.VisualStyle = VisualStyle.Custom;
			AddTheme(item);
			return item;
		}

		private bool _cloning;
		/// <summary>
		/// Styles are cloned under their own names. Scalar settings are written to fields directly,
		/// so no change notifications or registrations happen. The palette list is not copied and
		/// is rebuilt lazily on first access.
		/// </summary>
		private ScheduleTheme CreateClone()
		{
			ScheduleTheme item = new ScheduleTheme();
			item._cloning = true;
			item.VisualStyle = this.VisualStyle;
			item.Name = Name;
			item._locked = _locked;
			foreach (C1.Framework.Style s in this)
			{
				item.SetStyle(s.Clone(), s.Name);
			}
			// copy other properties
			item._timeRulerMinutesFont = TimeRulerMinutesFont;
			item._titleImage = TitleImage;
			item._title = TitleText;
			item._timeRulerFormat2 = TimeRulerFormat2;
			item._shortMonthDayFormat = ShortMonthDayFormat;
			item._highlightDayStatus = HighlightDayStatus;
			item._showMinuteLine = ShowMinuteLine;
			item._showNavPanes = ShowNavigationPanels;
			item._showButtons = ShowBrowseButtons;
			item._roundButtons = RoundBrowseButtons;
			item._showEndTimeMonthView = ShowEndTimeMonthView;
			item._showTimeMonthView = ShowTimeMonthView;
			item._appointmentCornerRadius = AppointmentCornerRadius;
			item._showEndTimeWeekView = ShowEndTimeWeekView;
			item._toolTipRoundedCorners = ToolTipRoundedCorners;
			item._toolTipBackgroundGradient = ToolTipBackgroundGradient;
			item._showTodayBorder = ShowTodayBorder;
			item._paletteType = PaletteType;
			item._showWeekTabs = ShowWeekTabs;
			item._groupTabStyle = GroupTabStyle;
			item._weekTabStyle = WeekTabStyle;
			item.SymbolNext = SymbolNext;
			item.SymbolPrevious = SymbolPrevious;
			item.ImageNext = ImageNext;
			item.ImagePrevious = ImagePrevious;
			item._paletteType = PaletteType;
			// A disposed or missing palette leaves the clone with null, and its Palette getter
			// recreates one from the copied type.
			item._palette = ( _palette != null && !_palette.IsDisposed ) ? _palette.CreateClone() : null;
			// Recolours the cloned styles from the clone's own palette before the cloning flag is
			// cleared.
			item.UpdatePalette();
			item._cloning = false;
			return item;
		}

		#endregion Private members

		#endregion Internal members

		#region Static Members

		/// <summary>
		/// Loads themes from the specified XML file.
		/// </summary>
		/// <param name="fileName">The name of the file to load themes from.</param>
		/// <returns>The number of loaded themes.</returns>
		public static int LoadThemes(string fileName)
		{
			// A root with Theme children loads each child as a separate theme. Otherwise the whole
			// document is treated as one theme. A theme that fails to parse is skipped and not
			// counted, so three Theme nodes with one malformed give 2. Errors from doc.Load itself
			// are not caught.
			int count = 0;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fileName);
			XmlNodeList nodes = doc.DocumentElement.SelectNodes("Theme");
			if (nodes.Count == 0)
			{
				try
				{
					// The instance is not kept here. It is registered by the OnThemeChanged call
					// at the end of the XmlDefinition setter.
					new ScheduleTheme(doc.OuterXml);
					count++;
				}
				catch
				{
				}
			}
			else
			{
				foreach (XmlNode node in nodes)
				{
					try
					{
						// If the constructor already registered this instance, the entry under its
						// name is the same object, so AddTheme returns at its Equals check.
						AddTheme(new ScheduleTheme(node.OuterXml));
						count++;
					}
					catch
					{
					}
				}
			}
			return count;
		}

		internal static ThemesCollection Themes
		{
			// Returns the live registry, not a copy.
			get { return _themes; }
		}

		/// <summary>
		/// Removes all registered themes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void ClearThemes()
		{
			// Removes every entry without locking SyncRoot and without disposing the themes.
			Themes.Clear();
		}

		internal static ScheduleTheme GetTheme(string name)
		{
			// A registered name yields a clone of the stored theme. CreateClone does not call
			// AddTheme, so the caller gets an unregistered copy.
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(name))
				{
					return ((ScheduleTheme)_themes[name]).CreateClone();
				}
			}
			ScheduleTheme theme;
			switch (name)
			{
				case "System":
					theme = System;
					break;
				case "Default":
					theme = Default;
					break;
				// A name that is neither registered nor "System" or "Default" gets a new default
				// theme carrying that name.
				default:
					theme = CreateDefaultTheme(VisualStyle.Custom);
					theme.Name = name;
					break;
			}
			return theme.CreateClone();
		}

		internal static ScheduleTheme GetTheme(VisualStyle style)
		{
			return GetTheme(DefaultThemeNames[style]);
		}

		#region Defaults Themes

		/// <summary>
		/// Returns a theme with the System style.
		/// </summary>
		public static ScheduleTheme System
		{
			get
			{
                // Each read builds a new instance rather than returning a cached one.
                ScheduleTheme theme = CreateDefaultTheme( VisualStyle.System);
				// BaseFont is set first so the Title font is derived from it, and Info then shares
				// that Title font. For a 9pt message-box font, Title and Info get 10.8pt bold and
				// TimeRuler gets 13.5pt.
				theme.BaseFont = new Font(SystemFonts.MenuFont.FontFamily, SystemFonts.MessageBoxFont.Size);
				theme.Info.Font = theme.Title.Font;
				theme.Common.ForeColor = SystemColors.WindowText;
				theme.Common.BackColor = SystemColors.Window;
				theme.DayViewDayName.ForeColor =
					theme.WeekDayHeader.ForeColor =
					theme.Info.ForeColor =
					theme.Today.ForeColor =
					theme.MonthDayHeader.ForeColor =
					theme.Header.ForeColor =
					theme.TimeRuler.ForeColor =
					theme.MonthViewGridHeader.ForeColor =
					theme.WeekTab.ForeColor =
					theme.TimeLine.ForeColor =
					theme.TimeLineRuler.ForeColor = SystemColors.ControlText;
				theme.DayViewDayName.BackColor =
					theme.WeekDayHeader.BackColor =
					theme.Info.BackColor =
					theme.Today.BackColor =
					theme.MonthDayHeader.BackColor =
					theme.Header.BackColor =
					theme.TimeRuler.BackColor =
					theme.MonthViewGridHeader.BackColor =
					theme.TimeLine.BackColor =
					theme.TimeLineRuler.BackColor = SystemColors.Window;
				theme.MonthViewGridHeader.BorderColor =
					theme.TimeRuler.BorderColor =
					theme.TimeLine.BorderColor =
					theme.TimeLineRuler.BorderColor = SystemColors.ActiveBorder;
					
				theme.Button.BackColor = SystemColors.Window;
				theme.Button.BorderColor = SystemColors.ActiveBorder;
				theme.Button.Padding = new Thickness(2, 1);
				theme.Button.ForeColor = SystemColors.ControlText;
				// Hot is cloned after the base button settings, so the hover state differs from
				// the normal state only in border colour.
				theme.Button.Hot = theme.Button.Clone();
				theme.Button.Hot.BorderColor = SystemColors.Highlight;
				
				// change events
				theme.SubscribeOnStyleEvents();
				// Can not change for stock themes
				theme.Locked = true;
				AddTheme(theme);
				return theme;
			}
		}

		/// <summary>
		/// Returns a default theme.
		/// </summary>
		public static ScheduleTheme Default
		{
			get
			{
                // Built from the same base as System but without the system-colour overrides. Like
                // System, it creates and registers a new instance on every read.
                ScheduleTheme theme = CreateDefaultTheme( VisualStyle.System );
				theme.Locked = true;
				AddTheme(theme);
				theme.SubscribeOnStyleEvents();
				return theme;
			}
		}

		#endregion Defaults Themes

		private static ScheduleTheme CreateDefaultTheme(VisualStyle visualStyle)
		{
			Color disabledColor = Color.FromArgb(87, 86, 85);

			ScheduleTheme theme = new ScheduleTheme();
			// A 12pt base gives an 18pt time ruler and a 14.4pt bold title, and Info then shares
			// the title font.
			theme.BaseFont = new Font(new FontFamily("Segoe UI"), 12);
			theme.Info.Font = theme.Title.Font;
            theme.GroupTabStyle = GroupTabStyle.FullWidth;
			theme.PaletteType = PaletteType.Office2016;
			// Assigned after PaletteType, because that setter clears _palette. Palette then
			// returns this instance, and a Palettes rebuild keeps it at index 0.
			theme._palette = Palettes.Office365Default;
            theme.WeekTabStyle = WeekTabStyle.Office2016;
			theme.ShowTodayBorder = true;
			theme.ShowWeekTabs = false;

            // The settings below are applied after SetVisualStyle, so they take precedence over
            // anything it sets on these styles.
            theme.SetVisualStyle(visualStyle);

            // Color Scheme
            theme._appointmentCornerRadius = 0;
			// Corner radius and round buttons are set through fields, which bypasses the setters'
			// notifications.
			theme.Appointment.Shadow = false;
			theme._roundButtons = false;            

			// Background
			theme.MonthViewGridHeader.BorderColor = theme.Common.BorderColor =
				theme.MonthDayHeader.BorderColor =
				theme.WeekDayHeader.BorderColor = Color.LightGray;          
			theme.FreeHour.BackColor = Color.FromArgb(245, 245, 245);

			theme.CurrentTimeVertical.BorderColor = theme.CurrentTime.BorderColor = Color.FromArgb(0, 120, 212);
			theme.CurrentTime.Border = new Thickness(0, 0, 0, 2);
			theme.CurrentTimeVertical.Border = new Thickness(0, 0, 2, 0);

			theme.Today.Font = new Font(new FontFamily("Segoe UI"), 12, FontStyle.Bold);
			theme.Today.Border = new Thickness(1);
			theme.Today.BackColor = Color.Transparent;
			theme.Today.BorderColor = Color.FromArgb(0, 120, 212);

			// remove intersection of cell borders
			theme.WeekDayHeader.Border= theme.MonthDayHeader.Border = new Thickness(0, 1, 1, 0);
			theme.DayViewDayName.Border = new Thickness(1, 1, 1, 0);
			theme.DayViewDayName.Padding = new Thickness(0, 0, 0, 2);
			theme.DayViewHeader.BorderColor= theme.WeekTab.BorderColor =
				theme.DayViewHeaderSelected.BorderColor = Color.LightGray;
			theme.DayViewHeader.Border= theme.DayViewHeaderSelected.Border = new Thickness(1, 0, 1, 0);

			theme.NavigationPane.ForeColor = theme.WeekTab.ForeColor = disabledColor;
			theme.NavigationPane.Padding = new Thickness(0, 0, 0, 2);
			// The hover style copies the pane after its colour and padding are set, so the two
			// start out identical.
			theme.NavigationPane.Hot = theme.NavigationPane.Clone();

			// Replaces the Button style entirely instead of adjusting the constructor's one.
			// Padding is assigned twice, and (3, 2) is the value that remains.
			theme.Button = new C1.Framework.Style();
			theme.Button.HorizontalAlignment = Alignment.Center;
			theme.Button.VerticalAlignment = Alignment.Center;
			theme.Button.Padding = new Thickness(1, 0, 0, 0);
			theme.Button.Font = new Font(new FontFamily("Segoe UI Symbol"), 11);
			theme.Button.Border = new Thickness(1);
			theme.Button.Padding = new Thickness(3, 2);
			theme.Button.BorderColor = Color.FromArgb(179, 176, 173);
			theme.Button.ForeColor = disabledColor;
			theme.Button.GradientBlend = null;
			theme._nextChar = '❯';
			theme._prevChar = '❮';

			theme.TimeRuler.BackColor = 
				theme.TimeLine.BackColor = 
				theme.Header.BackColor = 
				theme.MonthViewGridHeader.BackColor = Color.White;

			theme.DayViewDayName.ForeColor =
				theme.WeekDayHeader.ForeColor =
				theme.Info.ForeColor =
				theme.Today.ForeColor =
				theme.MonthDayHeader.ForeColor =
				theme.Header.ForeColor =
				theme.TimeRuler.ForeColor =
				theme.MonthViewGridHeader.ForeColor =
				theme.TimeLine.ForeColor =
				theme.TimeLineRuler.ForeColor = theme.WeekTab.ForeColor = disabledColor;

			// Cloned after every Button setting, so hover keeps the font, border and padding and
			// changes only the back and border colours.
			theme.Button.Hot = theme.Button.Clone();
			theme.Button.Hot.BackColor = Color.FromArgb(239, 246, 252);
			theme.Button.Hot.BorderColor = Color.FromArgb(0, 120, 212);

			return theme;
		}

		#endregion 	Static Members

	    #region Styles
		
        /// <summary>
        /// Each typed style property reads and writes the style entry with its own name, through
        /// the theme's indexer and SetStyle.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style Header
		{
			get { return this["Header"]; }
			set { SetStyle(value, "Header"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style Title
		{
			get { return this["Title"]; }
			set { SetStyle(value, "Title"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style Info
		{
			get { return this["Info"]; }
			set { SetStyle(value, "Info"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style Today
		{
			get { return this["Today"]; }
			set { SetStyle(value, "Today"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style CurrentTime
		{
			get { return this["CurrentTime"]; }
			set { SetStyle(value, "CurrentTime"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style CurrentTimeVertical
		{
			get
			{
				// Created on first read when the name is missing, for example after loading a
				// definition without it. The getter then stores the new style, so the read changes
				// the collection.
				if (!this.Contains("CurrentTimeVertical"))
				{
					C1.Framework.Style s = CurrentTime.Clone();
					s.Border = new Thickness(0, 0, 1, 0);
					SetStyle(s, "CurrentTimeVertical");
				}
				return this["CurrentTimeVertical"];
			}
			set { SetStyle(value, "CurrentTimeVertical"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style TimeRuler
		{
			get { return this["TimeRuler"]; }
			set { SetStyle(value, "TimeRuler"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style TimeLine
		{
			get
			{
				// When missing, this is derived from TimeRuler with the same overrides as the
				// constructor, except that Format stays TimeRuler's.
				if (!Contains("TimeLine"))
				{
					C1.Framework.Style s = TimeRuler.Clone();
					s.HorizontalAlignment = Alignment.Left;
					s.VerticalAlignment = Alignment.Left;
					s.BorderBrush = SystemBrushes.ControlDark;
					s.Border = new Thickness(1, 0, 0, 1);
					s.Padding = new Thickness(2, 10, 2, 12);
					SetStyle(s, "TimeLine");
				}
				return this["TimeLine"];
			}
			set { SetStyle(value, "TimeLine"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style TimeLineRuler
		{
			get
			{
				// When missing, this is derived from TimeLine and keeps its back colour and
				// gradient. The constructor instead makes both transparent and flat.
				if (!Contains("TimeLineRuler"))
				{
					C1.Framework.Style s = TimeLine.Clone();
					s.BorderColor = Color.Black;
					SetStyle(s, "TimeLineRuler");
				}
				return this["TimeLineRuler"];
			}
			set { SetStyle(value, "TimeLineRuler"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style Appointment
		{
			get { return this["Appointment"]; }
			set { SetStyle(value, "Appointment"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style MonthDayHeader
		{
			get { return this["MonthDayHeader"]; }
			set { SetStyle(value, "MonthDayHeader"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style MonthDayHeaderSelected
		{
			get { return this["MonthDayHeaderSelected"]; }
			set { SetStyle(value, "MonthDayHeaderSelected"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style WeekDayHeader
		{
			get { return this["WeekDayHeader"]; }
			set { SetStyle(value, "WeekDayHeader"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style WeekDayHeaderSelected
		{
			get { return this["WeekDayHeaderSelected"]; }
			set { SetStyle(value, "WeekDayHeaderSelected"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style WeekTab
		{
			get
			{
				// When missing, this is derived from DayViewDayName with an 8pt font of the same
				// family and style, centred and with no right border. The hover state, if present,
				// mirrors those settings but always gets a vertical gradient.
				if (!Contains("WeekTab"))
				{
					C1.Framework.Style s = DayViewDayName.Clone();
					s.Font = new Font(s.Font.Name, 8f, s.Font.Style);
					s.HorizontalAlignment = Alignment.Center;
					s.VerticalAlignment = Alignment.Center;
					if (Equals(s.GradientMode ?? GradientMode.None, GradientMode.Vertical)) // Style.GradientMode is an Enum; unset means None
						s.GradientMode = GradientMode.Horizontal;
					s.Border = new Thickness(1, 1, 0, 1);
					if (s.Hot != null)
					{
						s.Hot.Font = s.Font;
						s.Hot.HorizontalAlignment = s.HorizontalAlignment;
						s.Hot.VerticalAlignment = s.VerticalAlignment;
						s.Hot.GradientMode = GradientMode.Vertical;
						s.Hot.Border = s.Border;
					}
					SetStyle(s, "WeekTab");
				}
				return this["WeekTab"];
			}
			set { SetStyle(value, "WeekTab"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style NavigationPane
		{
			get
			{
				// When missing, this is derived from DayViewDayName with a full border. A new
				// hover copy is made only when there is none. If that copy has no gradient, it
				// gets a vertical one, and the base style gets a blend of factors 0.1, 1.0, 0.1 at
				// positions 0, 0.5 and 1.
				if (!Contains("NavigationPane"))
				{
					C1.Framework.Style s = DayViewDayName.Clone();
					s.Border = new Thickness(1);
					if (s.Hot == null)
					{
						s.Hot = s.Clone();
						if (Equals(s.Hot.GradientMode ?? GradientMode.None, GradientMode.None))
						{
							s.Hot.GradientMode = GradientMode.Vertical;
							s.GradientBlend = new Blend(3);
							s.GradientBlend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
							s.GradientBlend.Factors = new float[] { 0.1f, 1.0f, 0.1f };
						}
					}					
					SetStyle(s, "NavigationPane");
				}
				return this["NavigationPane"];
			}
			set { SetStyle(value, "NavigationPane"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style DayViewHeader
		{
			get { return this["DayViewHeader"]; }
			set { SetStyle(value, "DayViewHeader"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style DayViewDayName
		{
			get { return this["DayViewDayName"]; }
			set { SetStyle(value, "DayViewDayName"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style DayViewHeaderSelected
		{
			get { return this["DayViewHeaderSelected"]; }
			set { SetStyle(value, "DayViewHeaderSelected"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style MonthViewGridHeader
		{
			get { return this["MonthViewGridHeader"]; }
			set { SetStyle(value, "MonthViewGridHeader"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style WorkHour
		{
			get { return this["WorkHour"]; }
			set { SetStyle(value, "WorkHour"); }
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style FreeHour
		{
			get { return this["FreeHour"]; }
			set { SetStyle(value, "FreeHour"); }
		}
		#endregion

		/// <summary>
		/// Tints a style's background, and optionally its bottom border edge, with a status brush
		/// colour, then replaces the style's BackBrush with a solid or hatched brush.
		/// </summary>
		internal static void CombineBackground(C1.Framework.Style style, C1.Schedule.Status status, bool useBorderEdges)
		{
			Color backColor;
			// Solid status brushes supply their BackColor. Patterned ones supply their ForeColor,
			// the colour of the pattern lines.
			if (status.Brush.Style == C1.Schedule.C1BrushStyleEnum.Solid)
				backColor = status.Brush.BackColor;
			else
				backColor = status.Brush.ForeColor;

			//blend backcolors
			Color xc = style.BackColor;
			// Weighted 3:1 toward the style's own colour. White (255,255,255) with a status colour
			// of (0,0,255) gives (191,191,255). The result is opaque, whatever the alpha values
			// were.
			int r = (int)((xc.R * 3 + backColor.R) * 0.25);
			int g = (int)((xc.G * 3 + backColor.G) * 0.25);
			int b = (int)((xc.B * 3 + backColor.B) * 0.25);
			backColor = Color.FromArgb(r, g, b);
			// The bottom edge is blended 3:1 toward its own colour, using the already blended
			// background as the second colour. This happens only when edges exist and the bottom
			// colour is set.
			if (useBorderEdges && style.BorderEdges != null)
			{
				if (!style.BorderEdges.Bottom.IsEmpty)
				{
					xc = style.BorderEdges.Bottom;
					r = (int)((xc.R * 3 + backColor.R) * 0.25);
					g = (int)((xc.G * 3 + backColor.G) * 0.25);
					b = (int)((xc.B * 3 + backColor.B) * 0.25);
					style.BorderEdges.Bottom = Color.FromArgb(r, g, b);
				}
			}

			Brush backBrush;
			// Hatched brushes draw the blended colour over the style's original BackColor. Solid
			// and any unlisted status style fall through to a solid blended brush.
			switch (status.Brush.Style)
			{
				case C1.Schedule.C1BrushStyleEnum.BackwardDiagonal:
					backBrush = new HatchBrush(HatchStyle.BackwardDiagonal, backColor, style.BackColor);
					break;
				case C1.Schedule.C1BrushStyleEnum.Cross:
					backBrush = new HatchBrush(HatchStyle.Cross, backColor, style.BackColor);
					break;
				case C1.Schedule.C1BrushStyleEnum.DiagonalCross:
					backBrush = new HatchBrush(HatchStyle.DiagonalCross, backColor, style.BackColor);
					break;
				case C1.Schedule.C1BrushStyleEnum.ForwardDiagonal:
					backBrush = new HatchBrush(HatchStyle.ForwardDiagonal, backColor, style.BackColor);
					break;
				case C1.Schedule.C1BrushStyleEnum.Horizontal:
					backBrush = new HatchBrush(HatchStyle.Horizontal, backColor, style.BackColor);
					break;
				case C1.Schedule.C1BrushStyleEnum.Vertical:
					backBrush = new HatchBrush(HatchStyle.Vertical, backColor, style.BackColor);
					break;
				case C1.Schedule.C1BrushStyleEnum.Wave:
					backBrush = new HatchBrush(HatchStyle.Wave, backColor, style.BackColor);
					break;
				case C1.Schedule.C1BrushStyleEnum.ZigZag:
					backBrush = new HatchBrush(HatchStyle.ZigZag, backColor, style.BackColor);
					break;
				case C1.Schedule.C1BrushStyleEnum.Percent20:
					backBrush = new HatchBrush(HatchStyle.Percent20, backColor, style.BackColor);
					break;
				default:
					backBrush = new SolidBrush(backColor);
					break;
			}
			style.BackBrush = backBrush;
		}
	}
}
