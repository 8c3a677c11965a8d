/*
 * Hosts a C1CalendarView control inside an element that edits a CalendarFilter. The constructor
 * builds the calendar from the filter's date limits, selection, selection count and
 * CalendarSettings, and puts it in a CalendarHostElement. It also subscribes to the
 * PropertyChanged events of both the filter and the settings, so each later change is copied onto
 * the control by property name. A date selection in the calendar is written back to the filter
 * through SetValue. Layout sizes the panel from the calendar's preferred size. The host element
 * stops the view from scrolling on the mouse wheel while the calendar has focus, and it passes
 * focus on to the calendar's first child control.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win;

namespace C1.Win.DataFilter.View
{
  internal class CalendarFilterElement : ColumnPanel, IElementWithTheme, IFocusContainer
  {
    private CalendarFilter _filter;
    private C1.Win.Calendar.C1CalendarView _calendar;
    private ControlHostElement _calendarHost;
    public CalendarFilterElement(CalendarFilter filter)
    {
      _calendarHost = new CalendarHostElement();
      _filter = filter;
      _filter.PropertyChanged += Filter_PropertyChanged;
      _filter.CalendarSettings.PropertyChanged += CalendarSettings_PropertyChanged;
      // The same calendar instance is kept in _calendar and set as the hosted control, so the
      // change handlers update exactly what is shown.
      _calendarHost.Control = _calendar = InitializeCalendar();
      this.Style = new Style();
      // Stretch lets the panel take the parent's width, and Layout only widens it further when the
      // calendar needs more room.
      this.Style.HorizontalAlignment = Alignment.Stretch;
      _calendarHost.HitTestable = true;
      _calendarHost.Focusable = true;
      _calendarHost.Style = new Style();
      this.Children.Add(_calendarHost);
    }

    private void CalendarSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Each case copies only the one setting that changed. Names not listed are ignored.
      switch(e.PropertyName)
      {
        case "FirstDayOfWeek":
          _calendar.FirstDayOfWeek = _filter.CalendarSettings.FirstDayOfWeek;
          break;
        case "Calendar":
          _calendar.Calendar = _filter.CalendarSettings.Calendar;
          break;
        case "CurrentCulture":
          _calendar.CurrentCulture = _filter.CalendarSettings.CurrentCulture;
          break;
        case "CalendarWeekRule":
          _calendar.CalendarWeekRule = _filter.CalendarSettings.CalendarWeekRule;
          break;
        case "ShowToday":
          _calendar.ShowToday = _filter.CalendarSettings.ShowToday;
          break;
        case "ShowArrowButtons":
          _calendar.ShowArrowButtons = _filter.CalendarSettings.ShowArrowButtons;
          break;
        case "ShowWeekNumbers":
          _calendar.ShowWeekNumbers = _filter.CalendarSettings.ShowWeekNumbers;
          break;
        case "VerticalOrientationLayout":
          _calendar.VerticalOrientationLayout = _filter.CalendarSettings.VerticalOrientationLayout;
          break;
        default:
          break;
      }
    }

    private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The nameof labels stay in step with the CalendarFilter property names. Other properties
      // are ignored.
      switch (e.PropertyName)
      {
        case nameof(CalendarFilter.MaxDate):
          _calendar.MaxDate = _filter.MaxDate;
          break;
        case nameof(CalendarFilter.MinDate):
          _calendar.MinDate = _filter.MinDate;
          break;
        case nameof(CalendarFilter.SelectedDates):
          _calendar.SelectedDates = _filter.SelectedDates;
          break;
        case nameof(CalendarFilter.MaxSelectionCount):
          _calendar.MaxSelectionCount = _filter.MaxSelectionCount;
          break;
        default:
          break;
      }
    }

    private void Calendar_SelectionChanged(object sender, EventArgs e)
    {
      // The whole current selection is pushed to the filter each time it changes.
      _filter.SetValue(_calendar.SelectedDates, true);
    }

    public void ApplyTheme(C1.Win.Themes.BaseThemeProvider provider)
    {
      // GetPreferredSize runs while AutoSize is on and its result is discarded. AutoSize is then
      // switched off, so size is left to Layout.
      _calendar.Font = GetFont(this);
      _calendar.ThemeChanged(provider.InnerTheme);
      _calendar.Styles.Common.Border = new Thickness(0);
      _calendar.AutoSize = true;
      _calendar.GetPreferredSize(_calendar.Size);
      _calendar.AutoSize = false;
    }

    private C1.Win.Calendar.C1CalendarView InitializeCalendar()
    {
      C1.Win.Calendar.C1CalendarView result = new C1.Win.Calendar.C1CalendarView
      {
        MaxDate = _filter.MaxDate,
        MinDate = _filter.MinDate,
        SelectedDates = _filter.SelectedDates,
        MaxSelectionCount = _filter.MaxSelectionCount,
        FirstDayOfWeek = _filter.CalendarSettings.FirstDayOfWeek,
        Calendar = _filter.CalendarSettings.Calendar,
        CurrentCulture = _filter.CalendarSettings.CurrentCulture,
        CalendarWeekRule = _filter.CalendarSettings.CalendarWeekRule,
        ShowToday = _filter.CalendarSettings.ShowToday,
        ShowArrowButtons = _filter.CalendarSettings.ShowArrowButtons,
        ShowWeekNumbers = _filter.CalendarSettings.ShowWeekNumbers,
        VerticalOrientationLayout = _filter.CalendarSettings.VerticalOrientationLayout
      };      
      // The handler is attached only after the initializer has set SelectedDates, so building the
      // calendar does not call back into the filter.
      result.SelectionChanged += Calendar_SelectionChanged;
      return result;
    }

    public override void Layout(Graphics g)
    {
      // Height always follows the calendar. Width only grows: for a preferred width of 220 with
      // padding plus margins of 10, the needed width is 230, so a width of 200 becomes 230 and a
      // width of 300 stays 300.
      if (IsDirty)
      {
        this.Height = _calendar.Height + Style.Padding.Height + Style.Margins.Height;
        int width = Width;
        Size size = _calendar.GetPreferredSize(Size.Empty);
        _calendarHost.Size = size;
        int neededWidth = size.Width + Style.Padding.Width + Style.Margins.Width;
        if (neededWidth > Width)
        {
          this.Width = neededWidth;
        }
        else
        {
          this.Width = width;
        }
      }
      base.Layout(g);
    }

    protected override void OnRightToLeftChanged()
    {
      base.OnRightToLeftChanged();
      // The panel's right-to-left setting is mirrored onto the calendar's layout.
      _calendar.RightToLeftLayout = RightToLeft;
    }

    public List<Element> GetFocusableElements()
    {
      return new List<Element>() { _calendarHost };
    }
  }

  internal class CalendarHostElement : ControlHostElement
  {
    public override bool OnMouseWheel(MouseEventArgs e)
    {
      if(this.Control != null)
      {
        // While the calendar holds focus, the wheel is marked handled and true is returned, so the
        // wheel stays with the calendar. This only works when the args are HandledMouseEventArgs.
        if (this.Control.Focused || this.Control.ContainsFocus)
        {
          HandledMouseEventArgs hme = e as HandledMouseEventArgs;
          if(hme != null)
          {
            hme.Handled = true;
            return true;
          }
        }
      }
      return base.OnMouseWheel(e);
    }

    public override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      XView view = (XView)HostControl;
      view.ScrollIntoView(this);
      // Focus goes to the first child of the hosted control, so that control needs at least one
      // child control.
      Control.Controls[0].Focus();
    }
  }
}
