/*
 * Chooses the drawing style for one calendar day from the current theme's day styles. Days outside
 * the view model's first-to-last range get the trail look; otherwise GetDayStyle branches on the
 * day's state. Ordinary and bolded days pass through GetWeekendStyleOrDefault, which uses the
 * work-day settings, and then through MergeStyleWithToday, which adds today's highlight.
 */
using System;
using System.Drawing;
using C1.CalendarView;
using C1.Framework;
using C1.Win.Calendar.Exceptions;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
    internal class DayViewModel
    {
        private ICalendarProperties _propModel;
        private ICalendarViewModel _viewModel;
        private CalendarThemeProvider _provider;

        public DayViewModel(ICalendarViewModel viewModel, ICalendarProperties model, CalendarThemeProvider provider)
        {
            this._propModel = model;
            this._viewModel = viewModel;
            this._provider = provider;
        }

        public ICalendarViewModel ViewModel
        {
            get { return this._viewModel; }
        }

        public DayTheme Theme
        {
            // Read from the provider on every access, so a theme switch affects the next style
            // request without rebuilding this model.
            get { return this._provider.CurrentTheme.Day; }
        }

        /// <summary>
        /// Example: in a view from March 1 to 31, February 28 is a trail day. It gets the Trail
        /// style even when bolded or selected, borrowing only Bolded's font or Selected's back
        /// color. It never gets weekend or today styling.
        /// </summary>
        public Style GetDayStyle(IDay day)
        {
            var result = new Style();
            var theme = this.Theme;
            if (IsDayTrail(day))
            {
                theme.Trail.ApplyToStyle(result);
                if (day.State == DayState.Bolded)
                {
                    result.Font = theme.Bolded.Font;
                    result.Name = "Bolded";
                }
                else
                {
                    result.Name = "Trail";
                }
                if (day.Selected)
                {
                    result.BackColor = theme.Selected.BackColor;
                }

                return result;
            }

            // Selected days skip the weekend check, so a selected Saturday looks like any selected
            // day, apart from the today border.
            switch (day.State)
            {
                case DayState.Ordinary:
                    if (day.Selected)
                    {
                        result = MergeStyleWithToday(day, theme.Selected);
                        result.Name = "Selected";
                    }
                    else
                    {
                        result = GetWeekendStyleOrDefault(day, theme.Ordinary);
                        result.Name = "Ordinary";
                    }
                    break;
                case DayState.Bolded:
                    if (day.Selected)
                    {
                        result = MergeStyleWithToday(day, theme.Selected);
                    }
                    else
                    {
                        result = GetWeekendStyleOrDefault(day, theme.Bolded);
                    }

                    // The font is overwritten after merging, so bolded days keep the bolded font
                    // over Selected or Weekend styles. Selected bolded days are also named Bolded.
                    result.Font = theme.Bolded.Font;
                    result.Name = "Bolded";
                    break;
                case DayState.Disabled:
                    theme.Disabled.ApplyToStyle(result);
                    result.Name = "Disabled";
                    return result;
                default:
                    throw new UnsupportedValueException<DayState>(day.State, Strings.Errors.UnknownDayState);
            }
            return result;
        }

        private bool IsDayTrail(IDay day)
        {
            var date = day.Date;
            // Strict comparisons keep FirstDay and LastDay themselves out of the trail range.
            return date > this._viewModel.LastDay.Date || date < this._viewModel.FirstDay.Date;
        }

        private Framework.Style GetWeekendStyleOrDefault(IDay day, DayStyle defaultStyle)
        {
            var wd = this._propModel.WorkDays;
            var theme = this.Theme;
            // A weekday not selected in WorkDays counts as weekend. Weekend is skipped when it
            // equals Ordinary, so an ordinary weekend day dated today still gets the full Today
            // style.
            if (!wd.IsSelected(day.Date.DayOfWeek) && !theme.Weekend.Equals(theme.Ordinary))
            {
                return MergeStyleWithToday(day, theme.Weekend);
            }
            return MergeStyleWithToday(day, defaultStyle);
        }

        private Framework.Style MergeStyleWithToday(IDay day, DayStyle style)
        {
            var result = new Framework.Style();
            var theme = this.Theme;
            // Exact DateTime equality, so a Date carrying a time other than midnight never counts
            // as today.
            if (day.Date == DateTime.Today)
            {
                // Only a style equal to Ordinary is swapped for the whole Today style. Any other
                // style keeps its own look and takes just Today's border and border color; for
                // example, a selected today keeps the selected colors with the today outline.
                if (style.Equals(theme.Ordinary))
                {
                    theme.Today.ApplyToStyle(result);
                }
                else
                {
                    style.ApplyToStyle(result);
                    result.Border = theme.Today.Border;
                    result.BorderColor = theme.Today.BorderColor;
                }
            }
            else
            {
                style.ApplyToStyle(result);
            }
            return result;
        }
    }
}
