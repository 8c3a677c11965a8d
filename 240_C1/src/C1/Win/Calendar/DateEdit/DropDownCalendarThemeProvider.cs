/*
 * Builds the default drop-down calendar theme, mostly from system colors. It fills in the panel,
 * day cells by state, navigation arrows, day, week, month and today titles, Clear button states,
 * and the calendar buttons and text box. The style object is created with this provider, filled in
 * place and returned.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Calendar.UI;
using C1.Win.Themes;

using BaseStyle = C1.Win.Themes.BaseStyle;
using ButtonStyle = C1.Win.Calendar.DateEdit.ClearButtonStyle;
namespace C1.Win.Calendar.DateEdit
{
	internal class DropDownCalendarThemeProvider : CalendarThemeProvider
	{
		public DropDownCalendarThemeProvider(Control control)
			: base(control)
		{
		}

		protected override BaseStyle CreateEmptyTheme()
		{
			DropDownCalendarStyle style = new DropDownCalendarStyle(this);
			CommonStyle commonStyle = style.Common;
			{
				// Common gets a border of 1 here, but DropDownCalendarElement.ApplyStyle sets the
				// panel border to 0 and takes only BorderColor and BackColor from Common.
				commonStyle.Border = 1;
				commonStyle.BackColor = SystemColors.Window;
				commonStyle.BorderColor = SystemColors.ActiveBorder;
				commonStyle.HorizontalAlignment = Alignment.Spread;
				commonStyle.VerticalAlignment = Alignment.Spread;

				commonStyle.BackImage = null;
				commonStyle.BackImageAlignment = ImageAlignment.Manually;
				commonStyle.BackImageScaling = ImageScaling.None;
				commonStyle.Margins = Thickness.Empty;
				commonStyle.Padding = Thickness.Empty;
			}

			DayTheme theme = style.Day;
			{
				// Ordinary days are transparent with no border. The other day states set only a
				// few values: Disabled and Trail are grayed, Selected uses the highlight colors,
				// and Today adds a border of 1 in HotTrack.
				DayStyle dayStyle = theme.Ordinary;
				{
					dayStyle.BackColor = Color.Transparent;
					dayStyle.Border = 0;
					dayStyle.BorderColor = Color.Transparent;
					dayStyle.HorizontalAlignment = Alignment.Spread;
					dayStyle.VerticalAlignment = Alignment.Spread;
					dayStyle.ForeColor = SystemColors.WindowText;
					dayStyle.Margins = Thickness.Empty;
					dayStyle.Padding = new Thickness(0, 2, 1, 2);
				}

				theme.Disabled.ForeColor = SystemColors.GrayText;

				DayStyle selectedStyle = theme.Selected;
				{
					selectedStyle.BackColor = SystemColors.Highlight;
					selectedStyle.ForeColor = SystemColors.HighlightText;
				}

				DayStyle todayStyle = theme.Today;
				{
					todayStyle.Border = 1;
					todayStyle.BorderColor = SystemColors.HotTrack;
				}

				theme.Trail.ForeColor = SystemColors.GrayText;
			}

			NavigationButtonsTheme nbTheme = style.NavigationButtons;
			{
				// ArrowNext gets a full style, while ArrowPrevious is given only its hot fore
				// color here.
				nbTheme.ImageArrowNext = null;
				nbTheme.ImageArrowPrevious = null;

				ArrowStyle arrowNext = nbTheme.ArrowNext;
				{
					arrowNext.BackColor = Color.Transparent;
					arrowNext.Border = 0;
					arrowNext.BorderColor = Color.Transparent;
					arrowNext.HorizontalAlignment = Alignment.Spread;
					arrowNext.VerticalAlignment = Alignment.Spread;
					arrowNext.ForeColor = SystemColors.WindowText;
					arrowNext.BackImage = null;
					arrowNext.BackImageAlignment = ImageAlignment.Manually;
					arrowNext.BackImageScaling = ImageScaling.None;
					arrowNext.Margins = Thickness.Empty;
					arrowNext.Padding = new Thickness(2, 2, 2, 2);
					arrowNext.Hot.ForeColor = SystemColors.Highlight;
				}
				nbTheme.ArrowPrevious.Hot.ForeColor = SystemColors.Highlight;
			}

			TitleTheme tt = style.Titles;
			{
				// Day and week titles have a border of 1 in WindowText. The weekend title sets
				// only padding, the same padding as ordinary days.
				DayTitleStyle dayStyle = tt.Day;
				{
					dayStyle.BackColor = Color.Transparent;
					dayStyle.Border = 1;
					dayStyle.BorderColor = SystemColors.WindowText;
					dayStyle.HorizontalAlignment = Alignment.Spread;
					dayStyle.VerticalAlignment = Alignment.Spread;
					dayStyle.ForeColor = SystemColors.WindowText;
					dayStyle.Margins = Thickness.Empty;
					dayStyle.Padding = new Thickness(2, 2, 3, 2);
					dayStyle.BackImage = null;
					dayStyle.BackImageAlignment = ImageAlignment.Manually;
					dayStyle.BackImageScaling = ImageScaling.None;
				}
				tt.Weekend.Padding = new Thickness(0, 2, 1, 2);

				WeekTitleStyle weekStyle = tt.Week;
				{
					weekStyle.BackColor = Color.Transparent;
					weekStyle.Border = 1;
					weekStyle.BorderColor = SystemColors.WindowText;
					weekStyle.HorizontalAlignment = Alignment.Spread;
					weekStyle.VerticalAlignment = Alignment.Spread;
					weekStyle.Margins = Thickness.Empty;
					weekStyle.Padding = new Thickness(3, 3, 6, 3);
					weekStyle.ForeColor = SystemColors.WindowText;
				}

				// Month titles have no border and no trimming.
				MonthTitleStyle monthStyle = tt.Month;
				{
					monthStyle.BackColor = Color.Transparent;
					monthStyle.Border = 0;
					monthStyle.BorderColor = Color.Transparent;
					monthStyle.HorizontalAlignment = Alignment.Spread;
					monthStyle.VerticalAlignment = Alignment.Spread;
					monthStyle.ForeColor = SystemColors.WindowText;
					monthStyle.Margins = Thickness.Empty;
					monthStyle.Padding = new Thickness(1, 0, 1, 0);
					monthStyle.Trimming = StringTrimming.None;
					monthStyle.BackImage = null;
					monthStyle.BackImageAlignment = ImageAlignment.Manually;
					monthStyle.BackImageScaling = ImageScaling.None;
				}

				TodayCaptionStyle todayStyle = tt.Today;
				{
					todayStyle.BackColor = Color.Transparent;
					todayStyle.Border = 0;
					todayStyle.BorderColor = Color.Transparent;
					todayStyle.HorizontalAlignment = Alignment.Spread;
					todayStyle.VerticalAlignment = Alignment.Spread;
					todayStyle.ForeColor = SystemColors.WindowText;
					todayStyle.Margins = Thickness.Empty;
					todayStyle.Padding = Thickness.Empty;
				}
			}

			// DropDownCalendarElement.ApplyStyle passes this Clear button style to the button.
			// Normal uses control colors, hot and pressed use caption gradients with highlight
			// borders, HotPressed repeats Pressed, and Disabled is grayed.
			ButtonStyle buttonStyle = style.ClearButton;
			{
				buttonStyle.Padding = new Thickness(3, 3, 3, 3);
				buttonStyle.Margins = new Thickness(0);
				buttonStyle.Border = new Thickness(1, 1, 1, 1);
				Input.Styles.StateElementStyle normalStyle = buttonStyle.Default;
				{
					normalStyle.BackColor = SystemColors.Control;
					normalStyle.ForeColor = SystemColors.ControlText;
					normalStyle.BorderColor = SystemColors.ActiveBorder;
				}
				Input.Styles.StateElementStyle hotStyle = buttonStyle.Hot;
				{
					hotStyle.ForeColor = SystemColors.ControlText;
					hotStyle.BackColor = SystemColors.GradientInactiveCaption;
					hotStyle.BorderColor = SystemColors.Highlight;
				}
				Input.Styles.StateElementStyle pressedStyle = buttonStyle.Pressed;
				{
					pressedStyle.ForeColor = SystemColors.ControlText;
					pressedStyle.BackColor = SystemColors.GradientActiveCaption;
					pressedStyle.BorderColor = SystemColors.HotTrack;
				}
				Input.Styles.StateElementStyle hotPressedStyle = buttonStyle.HotPressed;
				{
					hotPressedStyle.ForeColor = SystemColors.ControlText;
					hotPressedStyle.BackColor = SystemColors.GradientActiveCaption;
					hotPressedStyle.BorderColor = SystemColors.HotTrack;
				}
				Input.Styles.StateElementStyle disabledStyle = buttonStyle.Disabled;
				{
					disabledStyle.ForeColor = SystemColors.ControlDark;
					disabledStyle.BackColor = SystemColors.ScrollBar;
					disabledStyle.BorderColor = SystemColors.ActiveBorder;
				}
			}

			// Calendar buttons use fixed black text and borders rather than system colors, with
			// highlight borders when hot.
			UI.ButtonStyle calendarStyle = style.Button;
			{
				calendarStyle.BackColor = SystemColors.Control;
				calendarStyle.ForeColor = Color.Black;
				calendarStyle.BorderColor = Color.Black;
				calendarStyle.Hot.BackColor = SystemColors.ButtonHighlight;
				calendarStyle.Hot.ForeColor = Color.Black;
				calendarStyle.Hot.BorderColor = SystemColors.Highlight;
				calendarStyle.HotPressed.BackColor = SystemColors.ControlDark;
				calendarStyle.HotPressed.ForeColor = Color.Black;
				calendarStyle.HotPressed.BorderColor = SystemColors.Highlight;
			}

			// The text box is white with black text and border in both normal and hot states.
			UI.TextBoxStyle editStyle = style.TextBox;
			{
				editStyle.BackColor = Color.White;
				editStyle.ForeColor = Color.Black;
				editStyle.BorderColor = Color.Black;
				editStyle.Hot.BackColor = Color.White;
				editStyle.Hot.ForeColor = Color.Black;
				editStyle.Hot.BorderColor = Color.Black;
			}

			return style;
		}
	}
}
