/*
 * Builds and registers calendar visual themes made of named styles for days, headers and
 * navigation buttons, and serializes them to and from XML. One static registry, `_themes`, holds
 * every registered theme by name; constructors, `LoadThemes`, the `Default` and `System` getters,
 * `Clone`, `SetName` and `OnThemeChanged` add to it through `AddTheme`, while `XmlDefinition`'s
 * setter and `Dispose` take entries out. `GetTheme` hands out copies made by `CreateClone`, so
 * callers never edit a registered instance. Access to the registry is guarded by its `SyncRoot` in
 * most methods that touch it.
 */
namespace C1.Win.Schedule.UI
{
	#region Using directives ...
	using System;
	using System.Globalization;
	using System.Drawing;
	using System.Xml;
	using System.IO;
	using System.Text;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using C1.Framework;
	using C1.Schedule;
	using C1.Win.SuperTooltip;
  using System.ComponentModel.Design.Serialization;
	#endregion Using directives ...

	[
	SmartAssembly.Attributes.DoNotObfuscateType
	]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class CalendarTheme : BaseTheme
	{
		/// <summary>
		/// While true, `AddTheme` ignores this instance, so a copy under construction in
		/// `CreateClone` is not registered half-built.
		/// </summary>
		private bool _cloning;

		static CalendarTheme()
		{
			_themes = new ThemesCollection();
		}
		#region componds with C1Calendar
		/// <summary>
		/// Builds every day style by cloning `Day` before changing it, so later edits to one
		/// derived style leave `Day` and the others untouched.
		/// </summary>
		internal CalendarTheme(VisualStyle style,
			Font font, Font headerFont,
			Thickness padding, Brush brHeaderBack,
			Brush brHeaderFore, Brush brHeaderBorder,
			Brush brFore, Brush brTrailFore,
			Brush brBackSelected, Brush brForeSelected)
		{
			SetVisualStyle(style);

			// Null fonts fall back to system fonts so the `Day`, `DayBold` and `Header` fonts are
			// always set.
			font = font ?? SystemFonts.DefaultFont;
			headerFont = headerFont ?? SystemFonts.MenuFont;

			// Common
			Common.Padding = padding;
			Common.BackBrush = SystemBrushes.Window;
			Common.ForeBrush = brFore;
			Common.Border = new Thickness(1);
			Common.BorderBrush = brHeaderBorder;

			// Day
			Day = new Framework.Style();
			Day.Padding = new Thickness(4, 1);
			Day.HorizontalAlignment = Day.VerticalAlignment = Alignment.Center;
			Day.WordWrap = false;
			// `brFore` is cast to `SolidBrush`, so callers must pass a solid brush here or the
			// cast throws.
			Day.ForeColor = ((SolidBrush)brFore).Color;
			Day.Font = font;
			Day.Format = "%d";

			// DayWeekend
			DayWeekend = Day.Clone();

			// DayToday
			DayToday = Day.Clone();
			DayToday.Border = new Thickness(2, 1);
			DayToday.BorderColor = SystemColors.Highlight;
			DayToday.Padding = new Thickness(2, 1);

			// DayTrail
			DayTrail = Day.Clone();
			DayTrail.ForeBrush = brTrailFore;

			// DaySelected
			DaySelected = Day.Clone();
			DaySelected.BackBrush = brBackSelected;
			DaySelected.ForeBrush = brForeSelected;

			// DayBold
			DayBold = Day.Clone();
			DayBold.Font = new Font(font, FontStyle.Bold);

			// DaySelectedBold
			DaySelectedBold = DayBold.Clone();
			DaySelectedBold.BackBrush = brBackSelected;

			// DayHeader
			DayHeader = Day.Clone();
			DayHeader.Format = "dd";
			DayHeader.Border = new Thickness(0, 0, 0, 1);
			DayHeader.BorderBrush = brHeaderBorder;

			// Header
			Header = Day.Clone();
			Header.Font = headerFont;
			Header.Padding = new Thickness(2);
			Header.HorizontalAlignment = Alignment.Center;
			Header.VerticalAlignment = Alignment.Center;
			Header.BackBrush = brHeaderBack;
			Header.ForeBrush = brHeaderFore;
			Header.Format = "MMMM yyy";

			// Button
			Button = Header.Clone();
			Button.Padding = new Thickness(0);
			Button.BackColor = Color.Transparent;
			Button.Font = new Font("Webdings",12);
		}

		/// <summary>
		/// Parameterless form fills every style from current system brushes and fonts.
		/// </summary>
		internal CalendarTheme()
			: this(VisualStyle.System,
				SystemFonts.DefaultFont, SystemFonts.MenuFont,
				new Thickness(1), SystemBrushes.Control,
				SystemBrushes.WindowText, SystemBrushes.ControlDark,
				SystemBrushes.WindowText, SystemBrushes.GrayText,
				SystemBrushes.ControlLight, SystemBrushes.WindowText)
		{
		}

		/// <summary>
		/// Runs the system-based constructor first, so any style the XML leaves out keeps its
		/// system default.
		/// </summary>
		internal CalendarTheme(string xmlDefinition) :
			this()
		{
			this.XmlDefinition = xmlDefinition;
		}

		/// <summary>
		/// Returns how many themes were read successfully; a theme whose XML fails to parse is
		/// skipped silently and not counted. The loaded document may hold several `Theme` elements
		/// under its root, or be a single theme by itself.
		/// </summary>
		public static int LoadThemes(string fileName)
		{
			int res = 0;
			// With no resolver, the document cannot pull in external resources while loading.
			XmlDocument doc = new XmlDocument { XmlResolver = null };
			doc.Load(fileName);
			XmlNodeList nodeThemes = doc.DocumentElement.SelectNodes("Theme");
			if (nodeThemes.Count == 0)
			{
				try
				{
					// old style theme
					new CalendarTheme(doc.OuterXml);
					res++;
				}
				catch
				{
				}
			}
			else
			{
				foreach (XmlNode nodeTheme in nodeThemes)
				{
					try
					{
						CalendarTheme theme = new CalendarTheme(nodeTheme.OuterXml);
						AddTheme(theme);
						res++;
					}
					catch
					{
					}
				}
			}
			return res;
		}

		private static ThemesCollection _themes;
		internal static ThemesCollection Themes
		{
			get
			{
				return _themes;
			}
		}

		[ EditorBrowsable( EditorBrowsableState.Never)]
		public static void ClearThemes()
		{
			Themes.Clear();
		}

		/// <summary>
		/// A registered theme of that name is copied; otherwise "System" and "Default" are built
		/// fresh (which also registers them), and any other name gets a blank system-based theme
		/// marked `Custom`. The caller always receives an unregistered copy.
		/// </summary>
		internal static CalendarTheme GetTheme(string name)
		{
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(name))
					return ((CalendarTheme)_themes[name]).CreateClone();
			}
			CalendarTheme calendarTheme;
			switch (name)
			{
				case "System":
					calendarTheme = System;
					break;
				case "Default":
					calendarTheme = Default;
					break;
				default:
					calendarTheme = new CalendarTheme();
					calendarTheme.Name = name;
					calendarTheme.VisualStyle = VisualStyle.Custom;
					break;
			}
			return calendarTheme.CreateClone();
		}

		internal static CalendarTheme GetTheme(VisualStyle style)
		{
			return GetTheme(DefaultThemeNames[style]);
		}

		/// <summary>
		/// Starts from a fresh `Default` theme and swaps its colors for current system colors,
		/// giving the hover state of `Button` its own style so it can differ from the normal
		/// button.
		/// </summary>
		public static CalendarTheme System
		{
			get
			{
				CalendarTheme calendarTheme = Default;

				calendarTheme.Common.BackColor = SystemColors.Window;

				Color color = calendarTheme.DayHeader.ForeColor =
					calendarTheme.Button.ForeColor = SystemColors.WindowText;

				calendarTheme.Header.ForeColor =
					calendarTheme.DaySelectedBold.ForeColor =
					calendarTheme.DaySelected.ForeColor =
					calendarTheme.DayWeekend.ForeColor =
					calendarTheme.DayBold.ForeColor =
					calendarTheme.Day.ForeColor = color;

				calendarTheme.DayToday.BackColor = SystemColors.Highlight;
				calendarTheme.DayToday.ForeColor = SystemColors.HighlightText;

				calendarTheme.DaySelected.BackColor = calendarTheme.DaySelectedBold.BackColor =
					SystemColors.GradientActiveCaption;

				calendarTheme.Button.Hot = calendarTheme.Button.Clone();
				calendarTheme.Button.Hot.ForeColor = SystemColors.InactiveCaptionText;
				calendarTheme.Button.Hot.BackColor = SystemColors.GradientInactiveCaption;

				calendarTheme.SubscribeOnStyleEvents();
				
				calendarTheme.Locked = true;
				AddTheme(calendarTheme);
				return calendarTheme;
			}
		}

		/// <summary>
		/// Builds a new instance on every access, locks it and registers it; `AddTheme` drops the
		/// new one when an equal or non-custom theme of that name is already stored.
		/// </summary>
		public static CalendarTheme Default
		{
			get
			{
				// create Default
				Color flatBtnColor = Color.FromArgb(87, 86, 85);
				CalendarTheme calendarTheme = CreateDefaultTheme(VisualStyle.System);
				calendarTheme.Common.BackColor = Color.FromArgb(250, 249, 248);
				calendarTheme.Common.GradientMode = GradientMode.None;

				calendarTheme.Day.Padding =
					calendarTheme.DaySelected.Padding =
					calendarTheme.DaySelectedBold.Padding =
					calendarTheme.DayBold.Padding = new Thickness(4);
				// Assigned a plain number rather than a `Thickness`.
				calendarTheme.DayToday.Padding = 2;
				calendarTheme.DayToday.BackColor = Color.FromArgb(0, 114, 198);
				calendarTheme.DayToday.ForeColor = Color.White;
				calendarTheme.DayHeader.Border =
					calendarTheme.DayToday.Border = new Thickness(0);
				calendarTheme.DayHeader.BorderColor = Color.Transparent;

				calendarTheme.BaseFont = new Font(new FontFamily("Segoe UI"), 10);

				calendarTheme.Header.BackColor = Color.Transparent;
				calendarTheme.Header.Font = new Font(new FontFamily("Segoe UI"), 11, FontStyle.Bold);

				calendarTheme.Button.Font = new Font(new FontFamily("Segoe UI Symbol"), 11);
				calendarTheme.Button.ForeColor = flatBtnColor;
				calendarTheme.Button.Padding = new Thickness(8, 2);
				// Navigation glyphs for the next and previous buttons, drawn with the `Segoe UI
				// Symbol` button font.
				calendarTheme._nextChar = '\u276f';
				calendarTheme._prevChar = '\u276e';

				calendarTheme.Button.Hot = calendarTheme.Button.Clone();
				calendarTheme.DaySelected.BackColor =
					calendarTheme.DaySelectedBold.BackColor = calendarTheme.Button.Hot.BackColor =
					Color.FromArgb(222, 236, 249);

				calendarTheme.Locked = true;

				calendarTheme.SubscribeOnStyleEvents();
				
				AddTheme(calendarTheme);
				return calendarTheme;
			}
		}

		/// <summary>
		/// The object initializer edits the `Common`, `DayHeader` and `DayToday` styles the
		/// constructor has just created, rather than replacing them.
		/// </summary>
		private static CalendarTheme CreateDefaultTheme(VisualStyle visualStyle)
		{
			return new CalendarTheme(visualStyle,
				new Font("Segoe UI", 8.25f), new Font("Segoe UI", 9.75f),
				new Thickness(1), Brushes.Transparent,
				Brushes.Black, new SolidBrush(Color.FromArgb(154, 198, 255)),
				Brushes.Black,
				new SolidBrush(Color.FromArgb(163, 171, 181)),
				new SolidBrush(Color.FromArgb(169, 193, 222)),
				Brushes.Black)
			{
				Common = { BackColor = Color.FromArgb(207, 221, 238),
					BackColor2 = Color.FromArgb(196, 214, 233),
					GradientMode = GradientMode.Vertical },
				DayHeader = { Padding = new Thickness(2) },
				DayToday = { BorderColor = Color.FromArgb(201, 92, 5) }
			};
		}

		/// <summary>
		/// Removes the theme, renames it and adds it back; `AddTheme` may append a numeric suffix
		/// when the new name is already taken.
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

		protected override string ComponentType
		{
			get
			{
				return "C1Calendar";
			}
		}

		/// <summary>
		/// Re-registers before the base class raises the change, so handlers find the theme in the
		/// registry.
		/// </summary>
		protected override void OnThemeChanged()
		{
			AddTheme(this);
			base.OnThemeChanged();
		}
		#endregion

		#region arrows
		/// <summary>
		/// Every element is optional, and only elements present override the current values.
		/// `PrevChar` and `NextChar` keep just the first character of their text, and the boolean
		/// and integer parses throw on malformed text. The element names must stay in step with
		/// `WriteCustomData`.
		/// </summary>
		protected override void ReadCustomData(XmlNode node)
		{
			XmlNode child = node.SelectSingleNode("ImageNext");
			if (child != null)
				_nextImage = LoadImage(child);
			child = node.SelectSingleNode("PrevImage");
			if (child != null)
				_prevImage = LoadImage(child);
			child = node.SelectSingleNode("PrevChar");
			if (child != null)
				_prevChar = child.InnerText[0];
			child = node.SelectSingleNode("NextChar");
			if (child != null)
				_nextChar = child.InnerText[0];
			#region ToolTips
			child = node.SelectSingleNode("ToolTipRoundedCorners");
			if (child != null)
				_toolTipRoundedCorners = bool.Parse(child.InnerText);
			child = node.SelectSingleNode("ToolTipBackgroundGradient");
			if (child != null)
				_toolTipBackgroundGradient = (BackgroundGradient)int.Parse(child.InnerText);
			#endregion ToolTips
		}

		/// <summary>
		/// Images are written only when set, while the glyphs and tooltip settings are always
		/// written; the gradient is stored as its integer value.
		/// </summary>
		protected override void WriteCustomData(XmlWriter writer)
		{
			if (_nextImage != null)
			{
				SaveImage(writer, "ImageNext", _nextImage);
			}
			if (_prevImage != null)
			{
				SaveImage(writer, "PrevImage", _prevImage);
			}
			writer.WriteElementString("PrevChar", _prevChar.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("NextChar", _nextChar.ToString(CultureInfo.InvariantCulture));
			#region ToolTips
			writer.WriteElementString("ToolTipRoundedCorners", ToolTipRoundedCorners.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("ToolTipBackgroundGradient", ((int)ToolTipBackgroundGradient).ToString(CultureInfo.InvariantCulture));
			#endregion ToolTips

		}

		[Browsable(false), RefreshProperties(RefreshProperties.Repaint)]
		[Localization.C1Description("Theme.Definition", "The current theme definition.")]
		public string XmlDefinition
		{
			get
			{
				StringBuilder theme = new StringBuilder();
				using (StringWriter textWriter = new StringWriter(theme))
				{
					base.WriteXml(new XmlTextWriter(textWriter));
				}
				return theme.ToString();
			}
			// Unregisters the theme and disposes its styles, reads the new definition, and drops
			// any other theme registered under the incoming name. The result is treated as an
			// unlocked custom theme unless its name matches a built-in name in
			// `DefaultThemeNames`; in that case it takes that visual style and is locked.
			// `OnThemeChanged` then registers it again.
			set
			{
				RemoveTheme(this);
				StringReader textReader = new StringReader(value);
				base.ReadXml(new XmlTextReader(textReader) { XmlResolver = null });
				_themes.Remove(Name);
				_themeStyle = VisualStyle.Custom;
				Locked = false;

				if (!string.IsNullOrEmpty(Name))
				{
					foreach (VisualStyle vsStyle in DefaultThemeNames.Keys)
					{
						if (Name == DefaultThemeNames[vsStyle])
						{
							VisualStyle = vsStyle;
							Locked = true;
							break;
						}
					}
				}

				OnThemeChanged();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font BaseFont
		{
			get
			{
				return base.BaseFont;
			}
			set
			{
				// A font change counts as a theme change, so the theme is re-registered and
				// listeners are notified.
				base.BaseFont = value;
				OnThemeChanged();
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			string name = Name;
			lock (_themes.SyncRoot)
			{
				// Removes the entry only when it is this exact instance, so a different theme
				// sharing the name stays registered.
				if (_themes.Contains(name) && ReferenceEquals(_themes[name], this))
					_themes.Remove(name);
			}
			base.Dispose(disposing);
		}

		private static void AddTheme(CalendarTheme item)
		{
			if (item._cloning)
				return;

			string name = item.Name;
			lock (_themes.SyncRoot)
			{
				if (_themes.Contains(name))
				{
					// An equal entry, or a non-custom (built-in) theme, is not added again under a
					// second name.
					if (_themes[name].Equals(item) ||
						item._themeStyle != VisualStyle.Custom)
						return;

					// Custom themes get the first free suffix: with "Blue" and "Blue_1" already
					// stored, the new item becomes "Blue_2".
					int i = 1;
					while (_themes.Contains(item.Name))
					{
						item.Name = name + "_" + i;
						i++;
					}
				}
				_themes.Add(item);
			}
		}

		private static void RemoveTheme(CalendarTheme item)
		{
			lock (_themes.SyncRoot)
			{
				_themes.Remove(item);
			}
			item.DisposeStyles();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Framework.Style Day
		{
			get
			{
				return this["Day"];
			}
			set
			{
				SetStyle(value, "Day");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Framework.Style DaySelected
		{
			get
			{
				return this["DaySelected"];
			}
			set
			{
				SetStyle(value, "DaySelected");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Framework.Style DaySelectedBold
		{
			get
			{
				return this["DaySelectedBold"];
			}
			set
			{
				SetStyle(value, "DaySelectedBold");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Framework.Style DayWeekend
		{
			// Creates the weekend style on demand from `Day` when a theme, for example one read
			// from XML, has none.
			get
			{
				if (!Contains("DayWeekend"))
				{
					SetStyle(Day.Clone(), "DayWeekend");
				}
				return this["DayWeekend"];
			}
			set
			{
				SetStyle(value, "DayWeekend");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Framework.Style DayBold
		{
			get
			{
				return this["DayBold"];
			}
			set
			{
				SetStyle(value, "DayBold");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Framework.Style DayTrail
		{
			get
			{
				return this["DayTrail"];
			}
			set
			{
				SetStyle(value, "DayTrail");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Framework.Style DayHeader
		{
			get
			{
				return this["DayHeader"];
			}
			set
			{
				SetStyle(value, "DayHeader");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Framework.Style DayToday
		{
			get
			{
				return this["DayToday"];
			}
			set
			{
				SetStyle(value, "DayToday");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Framework.Style Header
		{
			get
			{
				return this["Header"];
			}
			set
			{
				SetStyle(value, "Header");
			}
		}

		/// <summary>
		/// Unlike `CreateClone`, the copy becomes an unlocked custom theme and is registered,
		/// possibly under a suffixed name.
		/// </summary>
		internal CalendarTheme Clone()
		{
			CalendarTheme theme = CreateClone();
			theme._themeStyle = VisualStyle.Custom;
			theme._locked = false;

			AddTheme(theme);

			return theme;
		}

		/// <summary>
		/// Copies every named style by value, plus the tooltip settings, glyphs and images, while
		/// `_cloning` keeps the half-built copy out of the registry.
		/// </summary>
		private CalendarTheme CreateClone()
		{
			CalendarTheme theme = new CalendarTheme();
			theme._cloning = true;

			theme.VisualStyle = VisualStyle;
			theme.Name = Name;
			theme._locked = this._locked;

			foreach (Framework.Style style in Items)
			{
				theme.SetStyle(style.Clone(), style.Name);
			}

			#region ToolTips
			theme._toolTipRoundedCorners = ToolTipRoundedCorners;
			theme._toolTipBackgroundGradient = ToolTipBackgroundGradient;
			#endregion ToolTips

			theme.SymbolNext = SymbolNext;
			theme.SymbolPrevious = SymbolPrevious;
			theme.ImageNext = ImageNext;
			theme.ImagePrevious = ImagePrevious;

			theme._cloning = false;
			return theme;
		}

	}
}
