/*
 * Builds the calendar control's default theme and lets callers assign another one.
 * CreateEmptyTheme fills a new CalendarTheme with system colors, centered alignment, no background
 * images and small paddings. It covers the common area, each day state, the navigation arrows, the
 * titles, and the button and text box styles. Assigning CurrentTheme either copies the new theme
 * into the theme the base provider already holds or, for null, passes null to ApplyTheme.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Ensures the proper theme (from Themes property) is applied to the control.
	/// </summary>
	internal class CalendarThemeProvider : BaseThemeProvider
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarThemeProvider"/> class.
		/// </summary>
		public CalendarThemeProvider(Control control)
			: base(control)
		{
		}

		/// <summary>
		/// Gets or sets the of applied theme to the provider target.
		/// </summary>
		/// <remarks>
		/// This <see cref="CurrentTheme"/> is shallow cloned to applied <see cref="CurrentTheme"/>.
		/// </remarks>
		public CalendarTheme CurrentTheme
		{
			get { return (CalendarTheme)base.CurrentTheme; }
			set
			{
				// A non-null theme goes to Copy on the existing base theme instead of replacing
				// the reference, so the provider keeps the same theme object. Assigning the object
				// it already holds does nothing.
				if (value != null)
				{
					if (base.CurrentTheme != value)
						base.CurrentTheme.Copy(value);
				}
				else
					ApplyTheme(null);
			}
		}

		/// <summary>
		/// Creates an empty theme of this theme provider type.
		/// </summary>
		/// <returns>Empty theme.</returns>
		protected override C1.Win.Themes.BaseStyle CreateEmptyTheme()
		{
			// The theme is created with this provider. Each style below is a sub-object taken from
			// it and edited in place, and the filled theme is the only output.
			CalendarTheme theme = new CalendarTheme(this);

			CommonStyle cs = theme.Common;
			// The common area gets a one-unit border in window colors, with empty margins and
			// padding.
			cs.Border = 1;

			cs.BackColor = SystemColors.Window;
			cs.BorderColor = SystemColors.ActiveBorder;

			cs.HorizontalAlignment = Alignment.Center;
			cs.VerticalAlignment = Alignment.Center;
			cs.BackImage = null;
			cs.BackImageAlignment = ImageAlignment.TopLeft;
			cs.BackImageScaling = ImageScaling.None;
			cs.Margins = Thickness.Empty;
			cs.Padding = Thickness.Empty;

			DayTheme dayTheme = theme.Day;
			DayStyle dayStyle = dayTheme.Ordinary;
			dayStyle.BackColor = Color.Transparent;
			dayStyle.Border = 0;
			dayStyle.BorderColor = Color.Transparent;
			dayStyle.HorizontalAlignment = Alignment.Center;
			dayStyle.VerticalAlignment = Alignment.Center;
			dayStyle.ForeColor = SystemColors.WindowText;
			dayStyle.Margins = Thickness.Empty;
			// Ordinary days set the full group of properties. The other day states below set only
			// what distinguishes them: gray text for disabled and trailing days, highlight colors
			// for selected days, and a one-unit border for today.
			dayStyle.Padding = new Thickness(0, 2, 1, 2);


			DayStyle disDayStyle = dayTheme.Disabled;
			disDayStyle.ForeColor = SystemColors.GrayText;

			DayStyle selectedDayStyle = dayTheme.Selected;
			selectedDayStyle.BackColor = SystemColors.Highlight;
			selectedDayStyle.ForeColor = SystemColors.HighlightText;

			DayStyle todayDayStyle = dayTheme.Today;
			todayDayStyle.Border = 1;
			todayDayStyle.BorderColor = SystemColors.HotTrack;

			DayStyle trailDayStyle = dayTheme.Trail;
			trailDayStyle.ForeColor = SystemColors.GrayText;

			NavigationButtonsTheme navTheme = theme.NavigationButtons;
			navTheme.ImageArrowNext = null;
			navTheme.ImageArrowPrevious = null;

			ArrowStyle navNextStyle = navTheme.ArrowNext;
			navNextStyle.BackColor = Color.Transparent;
			navNextStyle.Border = 0;
			navNextStyle.BorderColor = Color.Transparent;
			navNextStyle.HorizontalAlignment = Alignment.Center;
			navNextStyle.VerticalAlignment = Alignment.Center;
			navNextStyle.ForeColor = SystemColors.WindowText;
			navNextStyle.BackImage = null;
			navNextStyle.BackImageAlignment = ImageAlignment.TopLeft;
			navNextStyle.BackImageScaling = ImageScaling.None;
			navNextStyle.Margins = Thickness.Empty;
			navNextStyle.Padding = new Thickness(2);


			// Only the next arrow gets a full style, but both arrows use the highlight color as
			// their hot text color.
			navNextStyle.Hot.ForeColor = SystemColors.Highlight;
			navTheme.ArrowPrevious.Hot.ForeColor = SystemColors.Highlight;

			TitleTheme titleTheme = theme.Titles;
			DayTitleStyle dayTitle = titleTheme.Day;
			dayTitle.BackColor = Color.Transparent;
			dayTitle.Border = 1;
			dayTitle.BorderColor = SystemColors.WindowText;
			dayTitle.HorizontalAlignment = Alignment.Center;
			dayTitle.VerticalAlignment = Alignment.Center;
			dayTitle.ForeColor = SystemColors.WindowText;
			dayTitle.Margins = Thickness.Empty;
			dayTitle.Padding = new Thickness(2, 2, 3, 2);
			dayTitle.BackImage = null;
			dayTitle.BackImageAlignment = ImageAlignment.TopLeft;
			dayTitle.BackImageScaling = ImageScaling.None;


			// The weekend title only overrides padding, reusing the ordinary day padding.
			titleTheme.Weekend.Padding = new Thickness(0, 2, 1, 2);

			WeekTitleStyle weekTitle = titleTheme.Week;
			weekTitle.BackColor = Color.Transparent;
			weekTitle.Border = 1;
			weekTitle.BorderColor = SystemColors.WindowText;
			weekTitle.HorizontalAlignment = Alignment.Center;
			weekTitle.VerticalAlignment = Alignment.Center;
			weekTitle.Margins = Thickness.Empty;
			weekTitle.Padding = new Thickness(3, 3, 6, 3);
			weekTitle.ForeColor = SystemColors.WindowText;
			

			MonthTitleStyle monthTitle = titleTheme.Month;
			monthTitle.BackColor = Color.Transparent;
			monthTitle.Border = 0;
			monthTitle.BorderColor = Color.Transparent;
			monthTitle.HorizontalAlignment = Alignment.Center;
			monthTitle.VerticalAlignment = Alignment.Center;
			monthTitle.ForeColor = SystemColors.WindowText;
			monthTitle.Margins = Thickness.Empty;
			monthTitle.Padding = new Thickness(1, 0);
			monthTitle.Trimming = StringTrimming.None;
			monthTitle.BackImage = null;
			monthTitle.BackImageAlignment = ImageAlignment.TopLeft;
			monthTitle.BackImageScaling = ImageScaling.None;


			TodayCaptionStyle todayCaption = titleTheme.Today;
			todayCaption.BackColor = Color.Transparent;
			todayCaption.Border = 0;
			todayCaption.BorderColor = Color.Transparent;
			todayCaption.HorizontalAlignment = Alignment.Center;
			todayCaption.VerticalAlignment = Alignment.Center;
			todayCaption.ForeColor = SystemColors.WindowText;
			todayCaption.Margins = Thickness.Empty;
			todayCaption.Padding = Thickness.Empty;


			// Button and text box styles use fixed Black and White for most colors, so they do not
			// follow the system color scheme. Only the button back colors and hot borders use
			// system colors.
			ButtonStyle buttonStyle = theme.Button;
			buttonStyle.BackColor = SystemColors.Control;
			buttonStyle.ForeColor = Color.Black;
			buttonStyle.BorderColor = Color.Black;
			
			buttonStyle.Hot.BackColor = SystemColors.ButtonHighlight;
			buttonStyle.Hot.ForeColor = Color.Black;
			buttonStyle.Hot.BorderColor = SystemColors.Highlight;

			buttonStyle.HotPressed.BackColor = SystemColors.ControlDark;
			buttonStyle.HotPressed.ForeColor = Color.Black;
			buttonStyle.HotPressed.BorderColor = SystemColors.Highlight;

			TextBoxStyle textBoxStyle = theme.TextBox;
			textBoxStyle.BackColor = Color.White;
			textBoxStyle.ForeColor = Color.Black;
			textBoxStyle.BorderColor = Color.Black;

			textBoxStyle.Hot.BackColor = Color.White;
			textBoxStyle.Hot.ForeColor = Color.Black;
			textBoxStyle.Hot.BorderColor = Color.Black;

			return theme;
		}
	}
}
