/*
 * An abstract date field made of a DateEditor and a drop-down button that opens a C1CalendarView
 * in a DropDownCalendarHost. Subclasses supply calendar settings, minimum and maximum dates, and
 * theme reapplication. Opening creates the calendar on first use, copies settings, range and
 * current date into it, and shows it below the element. DropDownClosed writes the chosen date back
 * and stamps the close time, which ClickDropDown uses to ignore clicks that arrive right after a
 * close. Value updates the editor and raises ValueChanged only when the date changes.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.DataFilter;
using C1.Win.Calendar;
using C1.Win.DataFilter.View.DatePicker;
using C1.Win.Themes;
using System.Drawing;

namespace C1.Win.DataFilter.View;

internal abstract class DatePickerElement : DockPanel
{
    DateTime _value;
    private DropDownButtonElement _dropDownButton;
    private bool _droppedDown;
    private DropDownCalendarHost _dropDownHost;
    /// <summary>
    /// UTC ticks of the most recent DropDownClosed call; zero until the first close.
    /// </summary>
    private long _closeUpTick;

    protected abstract CalendarSettings GetCalendarSettings();
    protected abstract DateTime GetMinDate();
    protected abstract DateTime GetMaxDate();
    protected abstract void ReapplyTheme();

    public DatePickerElement(string customFormat = "")
    {
        Style = new Framework.Style();
        Editor = new DateEditor(this)
        {
            Style = new Framework.Style()
            {
                WordWrap = false,
            },
        };
        Editor.UpdateFormat(customFormat);
        _dropDownButton = new DropDownButtonElement(this)
        {
            Style = new Framework.Style(this)
            {
                Name = "DropDownButton",
                BackImageAlignment = ImageAlignment.MiddleCenter,
                BackImageScaling = ImageScaling.Uniform,
            },
        };
        ButtonWidth = HDPIService.Scale(15);

        AddChild(_dropDownButton, DockStyle.Right);
        AddChild(Editor, DockStyle.Fill);

        _dropDownHost = new DropDownCalendarHost(this);
        // Shows the initial default date in the editor; ValueChanged is not raised.
        UpdateEditor(Value);
    }

    public void Dispose()
    {
        // Disposes the host only if it has not already been disposed.
        if (!_dropDownHost.IsDisposed)
            _dropDownHost.Dispose();
    }  

    public DateEditor Editor { get; }

    public int ButtonWidth
    {
        get => _dropDownButton.Width;
        set => _dropDownButton.Width = value;
    }

    public DateTime Value
    {
        get => _value;
        set
        {
            // The equality guard means assigning the same date neither refreshes the editor nor
            // raises ValueChanged.
            if (_value != value)
            {
                _value = value;
                UpdateEditor(value);
                OnValueChanged();
            }
        }
    }

    public bool IsDroppedDown
    {
        get => _droppedDown;
        set
        {
            if (_droppedDown != value)
            {
                _droppedDown = value;
                if (value)
                {
                    // The calendar is created only on the first open and then reused.
                    if (_dropDownHost.Calendar == null)
                    {
                        _dropDownHost.Calendar = InitializeCalendar();
                    }

                    // Settings are copied on every open, so changes made by a subclass take effect
                    // the next time the drop-down opens.
                    UpdateCalendarSettings();
                    ShowDropDown();
                }
                else
                {
                    _dropDownHost.Close();
                }
            }
        }
    }

    public bool EditorFocused => Editor.Control.Focused;

    private void UpdateCalendarSettings()
    {
        C1CalendarView calendarView = _dropDownHost.Calendar;
        CalendarSettings settings = GetCalendarSettings();
        calendarView.FirstDayOfWeek = settings.FirstDayOfWeek;
        calendarView.Calendar = settings.Calendar;
        calendarView.CurrentCulture = settings.CurrentCulture;
        calendarView.CalendarWeekRule = settings.CalendarWeekRule;
        calendarView.ShowToday = settings.ShowToday;
        calendarView.ShowArrowButtons = settings.ShowArrowButtons;
        calendarView.ShowWeekNumbers = settings.ShowWeekNumbers;
        calendarView.VerticalOrientationLayout = settings.VerticalOrientationLayout;
    }

    public void UpdateEditor(DateTime value) => Editor.Value = value;

    private void ShowDropDown()
    {
        var calendar = _dropDownHost.Calendar;
        calendar.MaxDate = GetMaxDate();
        calendar.MinDate = GetMinDate();
        _dropDownHost.CurrentDate = Value;
        // HostControl must be an XView. The popup is anchored below the element, at its left edge
        // going right, or in right-to-left mode at its right edge going left.
        Rectangle r = (HostControl as XView)!.GetBounds(this);

        // Calculate position and flow direction
        bool rtl = RightToLeft;
        ToolStripDropDownDirection toolStripDropDownDirection = rtl ? ToolStripDropDownDirection.BelowLeft : ToolStripDropDownDirection.BelowRight;
        Point location = r.Location;
        if (rtl)
        {
            location.X = r.Right;
        }
        location.Y += r.Height;

        ReapplyTheme();
        calendar.GetPreferredSize(System.Drawing.Size.Empty);

        _dropDownHost.Show(HostControl, location, toolStripDropDownDirection);
    }

    public void ClickDropDown()
    {
        if (IsDroppedDown)
        {
            IsDroppedDown = false;
            return;
        }

        // 200 ms is 2,000,000 ticks; for example, a click 150 ms after the last close is ignored
        // and the calendar stays closed.
        if (DateTime.UtcNow.Ticks - _closeUpTick > TimeSpan.TicksPerMillisecond * 200)
        {
            IsDroppedDown = true;
        }
    }

    public void DropDownClosed()
    {
        // The Value setter refreshes the editor only on change, so the explicit update also
        // refreshes it when the same date was picked.
        Value = _dropDownHost.CurrentDate;
        UpdateEditor(Value);
        IsDroppedDown = false;
        _closeUpTick = DateTime.UtcNow.Ticks;
    }

    private C1CalendarView InitializeCalendar()
    {
        var cal = new C1CalendarView()
        {
            AutoSize = true,
            MaxSelectionCount = 1,
            ShowWeekNumbers = false
        };
        ReapplyTheme();
        return cal;
    }

    public virtual void ApplyStyle(BaseStyle baseTheme)
    {
    }

    public void ApplyTheme(BaseThemeProvider provider)
    {
        // Does nothing until the calendar has been created; the calendar then takes the editor's
        // font and the provider's inner theme.
        var calendar = _dropDownHost?.Calendar;
        if (calendar != null)
        {
            calendar.Font = GetFont(Editor);
            calendar.ThemeChanged(provider.InnerTheme);
        }
    }

    public event EventHandler? ValueChanged;
    protected void OnValueChanged() => this.ValueChanged?.Invoke(this, EventArgs.Empty);
}
