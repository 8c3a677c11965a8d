using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Schedule;
using C1.Win.Schedule;
using Xunit;

// The schedule and calendar controls on a form, as a user's program has them: five appointments of the schedule's
// storage (one recurring weekly, one with a label and a resource, one all-day event).
public class ScheduleControlTests
{
    static readonly DateTime Monday = new DateTime(2026, 12, 14);

    static T Create<T>(Func<T> create)
    {
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { return create(); }
        catch (System.ComponentModel.LicenseException) { return create(); }
    }

    static C1Schedule CreateSchedule(Form form)
    {
        var schedule = Create(() => new C1Schedule());
        var storage = schedule.DataStorage;
        var apps = storage.AppointmentStorage.Appointments;
        var standup = apps.Add(Monday.AddHours(9), TimeSpan.FromMinutes(30));
        standup.Subject = "Stand-up";
        var pattern = standup.GetRecurrencePattern();
        pattern.RecurrenceType = RecurrenceTypeEnum.ByWeek;
        pattern.DayOfWeekMask = WeekDaysEnum.Monday | WeekDaysEnum.Wednesday;
        var room = new Resource("Room 2");
        storage.ResourceStorage.Resources.Add(room);
        var review = apps.Add(Monday.AddDays(1).AddHours(14), TimeSpan.FromMinutes(90));
        review.Subject = "Design review";
        review.Label = storage.LabelStorage.Labels.FindByText("Important");
        review.Resources.Add(room);
        apps.Add(Monday.AddDays(2).AddHours(12), TimeSpan.FromHours(1)).Subject = "Lunch";
        apps.Add(Monday.AddDays(3).AddHours(16), TimeSpan.FromHours(2)).Subject = "Release";
        var conference = apps.Add(Monday.AddDays(4), TimeSpan.FromDays(1));
        conference.Subject = "Conference";
        conference.AllDayEvent = true;
        schedule.Dock = DockStyle.Fill;
        form.ClientSize = new System.Drawing.Size(900, 600);
        form.Controls.Add(schedule);
        return schedule;
    }

    // A calendar bound to the schedule beside it, on the shown form.
    static C1Calendar CreateCalendar(Form form, C1Schedule schedule)
    {
        var calendar = Create(() => new C1Calendar());
        calendar.Dock = DockStyle.Left;
        calendar.Schedule = schedule;
        form.Controls.Add(calendar);
        form.Show();
        Application.DoEvents();
        return calendar;
    }

    // A window message to the control, as the message loop hands it on.
    static void Send(Control control, int msg, int wParam, int lParam) =>
        typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(control, new object[] { Message.Create(control.Handle, msg, (IntPtr)wParam, (IntPtr)lParam) });

    // The view that draws the schedule's days.
    static XView ScheduleView(C1Schedule schedule) => schedule.Controls.OfType<XView>().Single(c => c.GetType().Name == "ScheduleView");

    // The day of the design review, its only appointment, from 8:00 on the shown form; the view that draws it.
    static XView ShowDesignReviewDay(Form form, C1Schedule schedule)
    {
        form.Show();
        schedule.ViewType = ScheduleViewEnum.DayView;
        schedule.Settings.FirstVisibleTime = TimeSpan.FromHours(8);
        schedule.GoToDate(Monday.AddDays(1));
        Application.DoEvents();
        return ScheduleView(schedule);
    }

    // The month view around the design review's week, on the shown form; the view that draws it.
    static XView ShowDesignReviewMonth(Form form, C1Schedule schedule)
    {
        form.Show();
        schedule.ViewType = ScheduleViewEnum.MonthView;
        schedule.GoToDate(Monday.AddDays(1));
        Application.DoEvents();
        return ScheduleView(schedule);
    }

    // The left button's press and release at the point, as the mouse gives them to the view: once a click count (1, 2 is a double-click).
    static void Press(XView view, System.Drawing.Point at, params int[] clicks)
    {
        foreach (var count in clicks)
            foreach (var name in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(XViewLight).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, count, at.X, at.Y, 0) });
    }

    // A point where the pointer finds the day's title as the view draws it (searched every 5 px of the client area).
    static System.Drawing.Point DayTitleAt(XView view, DateTime day) =>
        Enumerable.Range(0, view.Height / 5).SelectMany(y => Enumerable.Range(0, view.Width / 5).Select(x => new System.Drawing.Point(x * 5, y * 5)))
            .First(p => view.HitTest(p) is Element e && e.GetType().Name == "DayTitle" && (DateTime)e.GetType().GetProperty("Date").GetValue(e) == day);

    // The subjects and days the view formats for display after it is shown at the date.
    static List<string> Shown(C1Schedule schedule, ScheduleViewEnum view, DateTime date)
    {
        var shown = new List<string>();
        EventHandler<BeforeAppointmentFormatEventArgs> collect = (s, e) => shown.Add(e.Appointment.Subject + " " + e.Appointment.Start.ToString("MM-dd"));
        schedule.BeforeAppointmentFormat += collect;
        schedule.ViewType = view;
        schedule.GoToDate(date);
        Application.DoEvents();
        schedule.BeforeAppointmentFormat -= collect;
        return shown.Distinct().ToList();
    }

    [Fact]
    public void DayWeekAndMonthViewsShowTheAppointmentsOfTheirDays()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            Assert.Equal(new[] { "Design review 12-15" }, Shown(schedule, ScheduleViewEnum.DayView, Monday.AddDays(1)));
            var week = Shown(schedule, ScheduleViewEnum.WeekView, Monday.AddDays(1));
            Assert.Equal(new[] { "Conference 12-18", "Design review 12-15", "Lunch 12-16", "Release 12-17", "Stand-up 12-14", "Stand-up 12-16" },
                week.OrderBy(s => s).ToArray());
            var month = Shown(schedule, ScheduleViewEnum.MonthView, Monday.AddDays(1));
            // The month view shows the weeks of December: the series goes on every Monday and Wednesday.
            Assert.Contains("Stand-up 12-28", month);
            Assert.Contains("Stand-up 12-30", month);
            Assert.Contains("Conference 12-18", month);
        }
    }

    [Fact]
    public void CalendarBoundToTheScheduleBoldsAppointmentDaysAndMovesTheSchedule()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var calendar = CreateCalendar(form, schedule);
            var bolded = calendar.BoldedDates.Where(d => d >= Monday && d < Monday.AddDays(7)).ToArray();
            Assert.Equal(new[] { Monday, Monday.AddDays(1), Monday.AddDays(2), Monday.AddDays(3), Monday.AddDays(4) }, bolded);
            Assert.DoesNotContain(Monday.AddDays(8), calendar.BoldedDates);   // no appointment on the next Tuesday

            calendar.SelectedDates = new[] { Monday.AddDays(3) };
            Application.DoEvents();
            Assert.Equal(new[] { Monday.AddDays(3) }, schedule.SelectedDates);
        }
    }

    [Fact]
    public void MouseWheelOverTheCalendarScrollsItByAMonth()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var calendar = CreateCalendar(form, schedule);
            var formatted = new List<DateTime>();
            calendar.BeforeDayFormat += (s, e) => formatted.Add(e.Date);
            // A wheel turn down over the calendar as Mono's window system sends it (at a point of the control), which
            // Mono hands on in a plain MouseEventArgs.
            var at = new System.Drawing.Point(calendar.Width / 2, calendar.Height / 2);
            Send(calendar, 0x020A, -120 << 16, (at.Y << 16) | at.X);
            calendar.Refresh();
            Assert.Contains(new DateTime(2027, 1, 20), formatted);
        }
    }

    [Fact]
    public void MouseWheelOverTheDaysSlotsOrTimeRulerScrollsItOneStepANotch()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);
            int top = schedule.ScrollPosition.Y;
            // A wheel turn down over the slots, then one over the time ruler at the view's left edge.
            void WheelAt(int x)
            {
                Cursor.Position = view.PointToScreen(new System.Drawing.Point(x, view.Height / 2));
                Send(view, 0x020A, -120 << 16, ((view.Height / 2) << 16) | x);
            }
            WheelAt(view.Width / 2);
            int step = top - schedule.ScrollPosition.Y;
            WheelAt(10);
            Assert.True(step > 0);
            Assert.Equal(top - 2 * step, schedule.ScrollPosition.Y);
        }
    }

    [Fact]
    public void AppointmentCreatedThroughTheScheduleGoesToItsStorage()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            schedule.ViewType = ScheduleViewEnum.DayView;
            schedule.GoToDate(Monday.AddDays(2));
            var added = new List<Appointment>();
            schedule.DataStorage.AppointmentStorage.Appointments.AppointmentAdded += (s, e) => added.Add(e.Appointment);

            // The schedule opens its appointment form for the selected time; the user types the subject and saves.
            schedule.CreateAppointment();
            var dialog = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "AppointmentForm");
            dialog.Controls.Find("txtSubject", true).Single().Text = "Dentist";
            var save = dialog.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == "btnSave");
            save.PerformClick();
            Application.DoEvents();

            var dentist = Assert.Single(added);
            Assert.Equal("Dentist", dentist.Subject);
            Assert.Equal(Monday.AddDays(2), dentist.Start.Date);
            Assert.Contains(dentist, schedule.DataStorage.AppointmentStorage.Appointments);
            Assert.False(dialog.Visible);
        }
    }

    static Form OpenAppointmentForm(C1Schedule schedule)
    {
        schedule.ViewType = ScheduleViewEnum.DayView;
        schedule.GoToDate(Monday.AddDays(2));
        schedule.CreateAppointment();
        return Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "AppointmentForm");
    }

    [Fact]
    public void AppointmentFormLaysOutItsFields()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            var dialog = OpenAppointmentForm(schedule);
            Application.DoEvents();
            // Its layout resources place the fields apart inside the form (they all sat at one point before).
            var fields = new[] { "txtSubject", "tpStart", "tpEnd", "cmbReminder", "txtBody" }
                .Select(n => dialog.Controls.Find(n, true).Single()).Select(c => dialog.RectangleToClient(c.RectangleToScreen(c.ClientRectangle))).ToList();
            Assert.Equal(fields.Count, fields.Select(r => r.Location).Distinct().Count());
            Assert.All(fields, r => Assert.True(dialog.ClientRectangle.Contains(r)));
            dialog.Close();
        }
    }

    [Fact]
    public void DoubleClickedTimeSlotOpensTheAppointmentFormWithTheFocus()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            schedule.ViewType = ScheduleViewEnum.DayView;
            schedule.GoToDate(Monday.AddDays(8));   // a day with no appointment
            Application.DoEvents();
            var view = ScheduleView(schedule);
            // A press and a double-click press in the middle of the day's time slots, as the mouse gives them.
            Press(view, new System.Drawing.Point(view.Width / 2, view.Height / 2), 1, 2);
            Application.DoEvents();
            var dialog = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "AppointmentForm");
            // The view's press no longer takes the focus back from the form the double-click opened.
            Assert.True(dialog.ContainsFocus);
            dialog.Close();
        }
    }

    [Fact]
    public void ClickOnTheDaysPreviousAppointmentPanelGoesToThatAppointment()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            schedule.ViewType = ScheduleViewEnum.DayView;
            schedule.GoToDate(Monday.AddDays(8));   // a day with no appointment: the panels to the nearest ones show at its sides
            Application.DoEvents();
            var view = ScheduleView(schedule);
            var at = Enumerable.Range(0, view.Width / 2).Select(x => new System.Drawing.Point(x, view.Height / 2))
                .First(p => view.HitTest(p)?.GetType().Name == "NavigateLeftPanel");
            Press(view, at, 1);
            Assert.Equal(new[] { Monday.AddDays(7) }, schedule.SelectedDates);
        }
    }

    [Fact]
    public void LabelAndShowTimeAsChosenInAnAppointmentsContextMenuGoToTheAppointment()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            schedule.Settings.FirstVisibleTime = TimeSpan.FromHours(8);   // as the example opens the day
            form.Show();
            schedule.ViewType = ScheduleViewEnum.DayView;
            schedule.GoToDate(Monday.AddDays(2));
            Application.DoEvents();
            var view = ScheduleView(schedule);
            var lunch = schedule.DataStorage.AppointmentStorage.Appointments.Single(a => a.Subject == "Lunch");
            var at = Enumerable.Range(0, view.Height / 5).Select(y => view.PointToScreen(new System.Drawing.Point(view.Width / 2, y * 5)))
                .First(p => schedule.GetAppointmentAtPoint(p) == lunch);
            view.Focus();
            Action<string, string> choose = (menu, choice) =>
            {
                // The appointment's menu opens at the pointer over it; the pointer moves onto the sub-menu's item and clicks it.
                Cursor.Position = at;
                schedule.ContextMenuStrip.Show(at);
                var item = (ToolStripMenuItem)schedule.ContextMenuStrip.Items[menu];
                item.ShowDropDown();
                var bounds = item.DropDown.Items.Cast<ToolStripItem>().Single(i => i.Text == choice).Bounds;
                var lParam = (bounds.Y + bounds.Height / 2) << 16 | (bounds.X + bounds.Width / 2);
                foreach (var msg in new[] { 0x200, 0x201, 0x202 })
                    Send(item.DropDown, msg, msg == 0x201 ? 1 : 0, lParam);
                Application.DoEvents();
            };
            choose("Label", "Personal");
            choose("ShowTimeAs", "Busy");
            Assert.Same(schedule.DataStorage.LabelStorage.Labels.FindByText("Personal"), lunch.Label);
            Assert.Same(schedule.DataStorage.StatusStorage.Statuses[StatusTypeEnum.Busy], lunch.BusyStatus);
        }
    }

    [Fact]
    public void DoubleClickedAppointmentOpensItsFormAndIsNotEditedInPlace()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);
            // A press and a double-click press on the appointment, as the mouse gives them.
            Press(view, AppointmentText(view), 1, 2);
            Application.DoEvents();
            Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "AppointmentForm").Close();
            Assert.False(EditedInPlace(view));
        }
    }

    // The topmost point of the view's middle column on an appointment's text.
    static System.Drawing.Point AppointmentText(XView view) => Enumerable.Range(0, view.Height).Select(y => new System.Drawing.Point(view.Width / 2, y))
        .First(p => view.HitTest(p)?.GetType().Name == "AppText");

    // Whether an appointment's in-place editor is over it once the double-click time has passed (a click on a selected
    // appointment puts it there then).
    static bool EditedInPlace(XView view)
    {
        var wait = System.Diagnostics.Stopwatch.StartNew();
        while (wait.ElapsedMilliseconds < SystemInformation.DoubleClickTime + 500)
            Application.DoEvents();
        Func<Element, bool> editing = null;
        editing = e => e.GetType().Name == "AppointmentEditor" || e.HasChildren && e.Children.Cast<Element>().Any(editing);
        return editing(view.Element);
    }

    [Fact]
    public void TheViewHasTheFocusBackWhenTheAppointmentFormCloses()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            var view = ScheduleView(schedule);
            view.Focus();
            var dialog = OpenAppointmentForm(schedule);
            dialog.Controls.Find("txtSubject", true).Single().Focus();
            dialog.Close();
            Application.DoEvents();
            // The schedule's context menu opens only while the view has the focus.
            Assert.True(view.Focused);
        }
    }

    [Fact]
    public void EscapeClosesTheAppointmentFormButNotFromADropDownList()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            var dialog = OpenAppointmentForm(schedule);
            Action<string> escape = name =>
            {
                dialog.Controls.Find(name, true).Single().Focus();
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { new KeyPressEventArgs('\x1b') });
                Application.DoEvents();
            };
            // No form is active without a window manager: the one holding the focus tells the focused field.
            escape("cmbLabel");
            Assert.True(dialog.Visible);
            // Escape in the open list of the editable end time, as the keyboard gives it (key down, key press), closes only the list.
            var end = (ComboBox)dialog.Controls.Find("tpEnd", true).Single();
            end.Focus();
            end.DroppedDown = true;
            foreach (var msg in new[] { 0x100, 0x102 })
                Send(end, msg, 27, 0);
            Application.DoEvents();
            Assert.True(dialog.Visible);
            Assert.False(end.DroppedDown);
            escape("txtSubject");
            Assert.False(dialog.Visible);
        }
    }

    [Fact]
    public void CancelledAppointmentFormReportsNoAppointmentChanged()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            var changed = new List<Appointment>();
            schedule.DataStorage.AppointmentStorage.Appointments.AppointmentChanged += (s, e) => changed.Add(e.Appointment);
            // The new appointment is not in the storage until saved: the view showed it, and kept it after a cancel.
            OpenAppointmentForm(schedule).Close();
            Application.DoEvents();
            Assert.Empty(changed);
        }
    }

    [Fact]
    public void RecurringAppointmentSavedInTheFormGoesToItsStorage()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            var dialog = OpenAppointmentForm(schedule);
            var items = dialog.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).ToList();
            // The recurrence editor opens modally; its OK is pressed once it shows.
            dialog.BeginInvoke((MethodInvoker)(() => ((Button)Application.OpenForms.OfType<C1.Win.Schedule.Forms.RecurrenceForm>().Single().Controls.Find("btnOk", true).Single()).PerformClick()));
            items.Single(i => i.Name == "btnRecurrence").PerformClick();
            dialog.Controls.Find("txtSubject", true).Single().Text = "Weekly sync";
            items.Single(i => i.Name == "btnSave").PerformClick();

            var series = Assert.Single(schedule.DataStorage.AppointmentStorage.Appointments, a => a.Subject == "Weekly sync");
            Assert.Equal(RecurrenceStateEnum.Master, series.RecurrenceState);
        }
    }

    [Fact]
    public void KeysTypedAfterASecondClickOnAnAppointmentGoIntoItsSubject()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);
            var at = AppointmentText(view);
            // A click selects the appointment, a second one opens its editor once the double-click time has passed.
            Press(view, at, 1);
            Assert.False(EditedInPlace(view));
            Press(view, at, 1);
            Assert.True(EditedInPlace(view));
            // The keys go to the control holding the focus, as the keyboard gives them: key down and character, Enter's key down.
            Func<Control, Control> focused = null;
            focused = c => c.Focused ? c : c.Controls.Cast<Control>().Select(focused).FirstOrDefault(f => f != null);
            var keys = "New ".SelectMany(k => new[] { (0x100, (int)char.ToUpperInvariant(k)), (0x102, (int)k) }).Concat(new[] { (0x100, 13) });
            foreach (var (msg, key) in keys)
            {
                Send(focused(form), msg, key, 0);
                Application.DoEvents();
            }
            Assert.Single(schedule.DataStorage.AppointmentStorage.Appointments, a => a.Subject == "New Design review");
        }
    }

    [Fact]
    public void AClickInAnAppointmentWhoseEditorIsOpenEndsThatEditorAndOpensOneAnew()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);
            var at = AppointmentText(view);
            // The pointer stays where it clicks: the window system's moves of a pointer elsewhere end a click-to-edit.
            Cursor.Position = view.PointToScreen(at);
            Press(view, at, 1);
            Press(view, at, 1);
            Assert.True(EditedInPlace(view));
            // A click in the box below the editor's line; the keys then go to the control holding the focus.
            Cursor.Position = view.PointToScreen(new System.Drawing.Point(at.X, at.Y + 30));
            Press(view, new System.Drawing.Point(at.X, at.Y + 30), 1);
            Assert.True(EditedInPlace(view));
            Func<Control, Control> focused = null;
            focused = c => c.Focused ? c : c.Controls.Cast<Control>().Select(focused).FirstOrDefault(f => f != null);
            foreach (var (msg, key) in "Zz ".SelectMany(k => new[] { (0x100, (int)char.ToUpperInvariant(k)), (0x102, (int)k) }).Concat(new[] { (0x100, 13) }))
                Send(focused(form), msg, key, 0);
            Assert.Single(schedule.DataStorage.AppointmentStorage.Appointments, a => a.Subject == "Zz Design review");
            // A click on an empty slot leaves no editor's box on the view.
            Press(view, new System.Drawing.Point(at.X, at.Y - 100), 1);
            Assert.DoesNotContain(view.Controls.OfType<TextBox>(), t => t.Visible);
        }
    }

    [Fact]
    public void DroppedAppointmentMovesAndIsNotEditedInPlace()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);
            var review = schedule.DataStorage.AppointmentStorage.Appointments.Single(a => a.Subject == "Design review");
            var at = AppointmentText(view);
            at.Y += 15;
            view.Focus();
            // The left button goes down on the appointment, drags it up and lets it go, as the mouse gives it (the drag reads
            // the pressed buttons, which Mono's X11 driver keeps in MouseState).
            var buttons = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MouseState", BindingFlags.NonPublic | BindingFlags.Static);
            Action<string, int> mouse = (name, y) => typeof(XViewLight).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, y, 0) });
            buttons.SetValue(null, MouseButtons.Left);
            mouse("OnMouseDown", at.Y);
            for (int y = at.Y - 10; y >= at.Y - 120; y -= 10)
                mouse("OnMouseMove", y);
            buttons.SetValue(null, MouseButtons.None);
            mouse("OnMouseUp", at.Y - 120);
            Assert.True(review.Start < Monday.AddDays(1).AddHours(13));
            Assert.False(EditedInPlace(view));
            // A click on the dropped appointment, selected, still edits it in place.
            Press(view, AppointmentText(view), 1);
            Assert.True(EditedInPlace(view));
        }
    }

    [Fact]
    public void TheStatusStripShowsTheAppointmentsStatus()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);   // the design review has a label
            var review = schedule.DataStorage.AppointmentStorage.Appointments.Single(a => a.Subject == "Design review");
            foreach (var type in new[] { StatusTypeEnum.Busy, StatusTypeEnum.OutOfOffice, StatusTypeEnum.Free })
            {
                var status = schedule.DataStorage.StatusStorage.Statuses[type];
                review.BusyStatus = status;
                Application.DoEvents();
                // The middle of the strip the pointer finds at the appointment's left, as the view draws it.
                var ys = Enumerable.Range(0, view.Height).Where(y => view.HitTest(new System.Drawing.Point(view.Width / 2, y))?.GetType().Name == "AppText").ToList();
                var xs = Enumerable.Range(0, view.Width).Where(x => view.HitTest(new System.Drawing.Point(x, ys[ys.Count / 2]))?.GetType().Name == "AppointmentStatus").ToList();
                using (var bmp = new System.Drawing.Bitmap(view.Width, view.Height))
                {
                    view.DrawToBitmap(bmp, view.ClientRectangle);
                    Assert.Equal(status.Color.ToArgb(), bmp.GetPixel(xs[xs.Count / 2], ys[ys.Count / 2]).ToArgb());
                }
            }
        }
    }

    [Fact]
    public void TheStatusStripShowsAStatusSetBeforeTheViewIsBuilt()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var status = schedule.DataStorage.StatusStorage.Statuses[StatusTypeEnum.OutOfOffice];
            schedule.DataStorage.AppointmentStorage.Appointments.Single(a => a.Subject == "Design review").BusyStatus = status;
            var view = ShowDesignReviewDay(form, schedule);   // builds the view and the appointment's box
            int y = AppointmentText(view).Y + 10;
            var xs = Enumerable.Range(0, view.Width).Where(x => view.HitTest(new System.Drawing.Point(x, y))?.GetType().Name == "AppointmentStatus").ToList();
            using (var bmp = new System.Drawing.Bitmap(view.Width, view.Height))
            {
                view.DrawToBitmap(bmp, view.ClientRectangle);
                Assert.Equal(status.Color.ToArgb(), bmp.GetPixel(xs[xs.Count / 2], y).ToArgb());
            }
        }
    }

    [Fact]
    public void AnAppointmentBoxBuiltAgainPlacesItsTextAsTheFirstBuildDoes()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);
            Func<System.Drawing.Rectangle> text = () => view.HitTest(AppointmentText(view)).Children.Cast<Element>()
                .Single(e => e.GetType().Name == "HtmlElement").GetBounds(null);
            var first = text();
            // Another day and back: the box is built again, and laid out once only (the view keeps its scroll).
            schedule.GoToDate(Monday.AddDays(2));
            Application.DoEvents();
            schedule.GoToDate(Monday.AddDays(1));
            Application.DoEvents();
            Assert.Equal(first, text());
        }
    }

    [Fact]
    public void TheMonthViewShowsTheAppointmentsTimes()
    {
        using (var form = new Form())
        {
            var view = ShowDesignReviewMonth(form, CreateSchedule(form));
            // The time labels at the boxes' left (the all-day conference's is blank) take room for their text.
            var times = Descendants(view.Element).OfType<ValueElement>()
                .Where(v => v.Parent.GetType().Name == "AppElement" && v.Text.Trim() != "").ToList();
            Assert.NotEmpty(times);
            Assert.All(times, t => Assert.True(t.Width > 0, t.Text));
        }
    }

    [Fact]
    public void AMonthViewSubjectIsDrawnOnlyInsideItsBoxAfterAResize()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.ClientSize = new System.Drawing.Size(700, 600);
            var view = ShowDesignReviewMonth(form, schedule);
            // Wider and back: the times take the narrow boxes' width, and the subjects keep their wider layout.
            foreach (var width in new[] { 1050, 700 })
            {
                form.ClientSize = new System.Drawing.Size(width, 600);
                Application.DoEvents();
            }
            var boxes = Descendants(view.Element).Where(e => e.GetType().Name == "AppElement").Select(e => e.GetBounds(null)).ToList();
            using (var bmp = new System.Drawing.Bitmap(view.Width, view.Height))
            {
                view.DrawToBitmap(bmp, view.ClientRectangle);
                // Beside each box, in the day cells to its right, no text is drawn outside a box.
                foreach (var b in boxes)
                    for (int x = b.Right + 1; x < Math.Min(b.Right + 50, view.Width); x++)
                        for (int y = b.Top + 1; y < b.Bottom - 1; y++)
                        {
                            var c = bmp.GetPixel(x, y);
                            Assert.True(boxes.Any(o => o.Contains(x, y)) || c.R + c.G + c.B > 200, $"text at {x},{y}");
                        }
            }
        }
    }

    [Fact]
    public void AClickOnADayOfTheScrolledMonthViewSelectsThatDay()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewMonth(form, schedule);
            // The month view opens scrolled weeks into its range; the pointer finds Thursday 17's title where the view draws it
            // and presses in the day below it. The selected day is the one New Appointment and Go to Date take.
            Assert.True(view.ScrollPosition.Y < 0);
            var title = DayTitleAt(view, Monday.AddDays(3));
            Press(view, new System.Drawing.Point(title.X, title.Y + 70), 1);
            Assert.Equal(Monday.AddDays(3), schedule.SelectedInterval.Start);
            Assert.Equal(Monday.AddDays(4), schedule.SelectedInterval.End);
        }
    }

    [Fact]
    public void TheMonthViewScrollsToTheLastWeeksOfItsRangeAndAClickThereSelectsTheDay()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewMonth(form, schedule);
            // The range ends on 31 Dec 2027; Go to Date there shows the week of Monday 20 Dec, whose title the pointer finds
            // where the view draws it, and a press in the day below it selects that day.
            var last = new DateTime(2027, 12, 20);
            schedule.GoToDate(last);
            Application.DoEvents();
            var title = DayTitleAt(view, last);
            Press(view, new System.Drawing.Point(title.X, title.Y + 40), 1);
            Assert.Equal(last, schedule.SelectedInterval.Start);
        }
    }

    [Fact]
    public void TheMonthViewMadeTallerDrawsTheFirstWeekOfItsPage()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewMonth(form, schedule);
            // The page begins on Sunday 29 Nov 2026; the taller form lays the week rows out higher, and that week's title
            // stays where the view drew it, at the top of the page.
            var first = new DateTime(2026, 11, 29);
            var title = DayTitleAt(view, first);
            form.ClientSize = new System.Drawing.Size(1250, 900);
            Application.DoEvents();
            Assert.Equal(title, DayTitleAt(view, first));
        }
    }

    [Fact]
    public void AMonthViewAllDayEventOnTheLastDayOfTheYearEndsInItsDaysCell()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var eve = schedule.DataStorage.AppointmentStorage.Appointments.Add(new DateTime(2026, 12, 31), TimeSpan.FromDays(1));
            eve.AllDayEvent = true;
            var view = ShowDesignReviewMonth(form, schedule);
            // 31 Dec 2026 is a Thursday in week 53 and the event ends at 1 Jan 00:00 in week 1: its box ends before Friday's cell.
            var box = Descendants(view.Element).Single(e => e.GetType().Name == "AppElement" &&
                e.GetType().GetProperty("Appointment").GetValue(e) == eve).GetBounds(null);
            Assert.True(box.Right <= DayTitleAt(view, new DateTime(2027, 1, 1)).X, box.ToString());
        }
    }

    // The week view in its older style (WeekViewStyle Office2003) on the design review's week, on the shown form; the view
    // that draws it.
    static XView ShowDesignReviewOffice2003Week(Form form, C1Schedule schedule)
    {
        schedule.WeekViewStyle = WeekViewStyleEnum.Office2003;
        form.Show();
        schedule.ViewType = ScheduleViewEnum.WeekView;
        schedule.GoToDate(Monday.AddDays(1));
        Application.DoEvents();
        return ScheduleView(schedule);
    }

    [Fact]
    public void TheOffice2003WeekViewDrawsTheDaysOfItsWeek()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            // The view is built once (it rebuilt itself without end) and draws the week of Tuesday 15 Dec 2026: the pointer
            // finds each day's title, Sunday 13 to Saturday 19, where the view draws it.
            var view = ShowDesignReviewOffice2003Week(form, schedule);
            foreach (var day in Enumerable.Range(-1, 7).Select(d => Monday.AddDays(d)))
                DayTitleAt(view, day);
            // Friday 18 (the conference's day) has the upper half of the cell it shares with Saturday 19: a press below its
            // title selects it.
            var friday = DayTitleAt(view, Monday.AddDays(4));
            Press(view, new System.Drawing.Point(friday.X, friday.Y + 30), 1);
            Assert.Equal(Monday.AddDays(4), schedule.SelectedInterval.Start);
        }
    }

    [Fact]
    public void TheOffice2003WeekViewMadeTallerDrawsTheWeekOfItsTitle()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewOffice2003Week(form, schedule);
            // The taller form lays the week's rows out higher; Sunday 13's title stays where the view drew it, at the top.
            var title = DayTitleAt(view, Monday.AddDays(-1));
            form.ClientSize = new System.Drawing.Size(1250, 900);
            Application.DoEvents();
            Assert.Equal(title, DayTitleAt(view, Monday.AddDays(-1)));
        }
    }

    [Fact]
    public void KeysMoveTheMonthViewsSelectionOnAfterTheyMovedItsPage()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewMonth(form, schedule);
            // A press selects Thursday 31 Dec 2026 in the page's last week; Down, as the keyboard gives it to the view,
            // selects 7 Jan and moves the page to show it, and the next Down does the same for 14 Jan.
            var last = new DateTime(2026, 12, 31);
            var title = DayTitleAt(view, last);
            Press(view, new System.Drawing.Point(title.X, title.Y + 40), 1);
            foreach (var day in new[] { 7, 14 })
            {
                Send(view, 0x100, (int)Keys.Down, 0);
                Application.DoEvents();
                Assert.Equal(new DateTime(2027, 1, day), schedule.SelectedInterval.Start);
                Assert.Contains(new DateTime(2027, 1, day), schedule.SelectedDates);
            }
        }
    }

    [Fact]
    public void AMonthViewDayWithMoreItemsThanFitDrawsItsArrowWhichShowsThatDay()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.ClientSize = new System.Drawing.Size(900, 400);
            var view = ShowDesignReviewMonth(form, schedule);
            // Wednesday 16 holds the stand-up and lunch, and its cell has room for one: its arrow is drawn inside the cell
            // (darker than the day's white), and a press on it shows that day in the day view.
            var arrow = Descendants(view.Element).Single(e => e.GetType().Name == "ArrowElement" && e.Visible).GetBounds(null);
            Assert.Contains(Descendants(view.Element), e => e.GetType().Name == "DayElement" && e.GetBounds(null).Contains(arrow));
            using (var bmp = new System.Drawing.Bitmap(view.Width, view.Height))
            {
                view.DrawToBitmap(bmp, view.ClientRectangle);
                Assert.Contains(Enumerable.Range(arrow.X, arrow.Width).SelectMany(x => Enumerable.Range(arrow.Y, arrow.Height)
                    .Select(y => bmp.GetPixel(x, y))), c => c.R + c.G + c.B < 600);
            }
            Press(view, new System.Drawing.Point(arrow.X + arrow.Width / 2, arrow.Y + arrow.Height / 2), 1);
            Assert.Equal(ScheduleViewEnum.DayView, schedule.ViewType);
            Assert.Equal(new[] { Monday.AddDays(2) }, schedule.SelectedDates);
        }
    }

    [Fact]
    public void KeysMoveTheNewViewsSelectionAfterTheViewTypeChanges()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);
            // A press on a slot of Tuesday 15 gives the day view the focus; the month view that replaces it takes it, so
            // Down, as the keyboard gives it to the view, selects a week later there (the day view's grid moves half an hour).
            Press(view, new System.Drawing.Point(view.Width / 2, view.Height / 3), 1);
            schedule.ViewType = ScheduleViewEnum.MonthView;
            Application.DoEvents();
            Send(view, 0x100, (int)Keys.Down, 0);
            Assert.Equal(Monday.AddDays(8), schedule.SelectedInterval.Start.Date);
            // Where the bound calendar holds the focus, the week view its choice of a week opens leaves it there.
            var calendar = CreateCalendar(form, schedule);
            calendar.Focus();
            calendar.SelectedDates = Enumerable.Range(6, 7).Select(d => Monday.AddDays(d)).ToArray();
            Application.DoEvents();
            Assert.Equal(ScheduleViewEnum.WeekView, schedule.ViewType);
            Assert.True(calendar.Focused);
        }
    }

    [Fact]
    public void PageDownMovesTheDayViewsSelectionThePageThatPageUpMovesBack()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);
            // A press selects a morning slot; PageDown selects the slot a page of rows later, and PageUp goes back to it.
            Press(view, new System.Drawing.Point(view.Width / 2, view.Height / 3), 1);
            var start = schedule.SelectedInterval.Start;
            Send(view, 0x100, (int)Keys.PageDown, 0);
            var down = schedule.SelectedInterval.Start;
            Send(view, 0x100, (int)Keys.PageUp, 0);
            Assert.True(down > start);
            Assert.Equal(start, schedule.SelectedInterval.Start);
        }
    }

    [Fact]
    public void CalendarGivenADayTwiceSelectsEachDayOnce()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var calendar = CreateCalendar(form, schedule);
            calendar.SelectedDates = new[] { Monday, Monday, Monday.AddDays(1) };
            Assert.Equal(new[] { Monday, Monday.AddDays(1) }, calendar.SelectedDates);
        }
    }

    [Fact]
    public void AppointmentOfAnotherScheduleKeepsItsPlaceWhenItsDropOnTheCalendarIsCancelled()
    {
        using (var form = new Form())
        using (var other = Create(() => new C1Schedule()))
        {
            var schedule = CreateSchedule(form);
            var calendar = CreateCalendar(form, schedule);
            var visit = other.DataStorage.AppointmentStorage.Appointments.Add(Monday.AddHours(10), TimeSpan.FromHours(1));
            schedule.BeforeAppointmentDrop += (s, e) => e.Cancel = true;
            // Dropped, as a move, on a day of the calendar.
            var at = calendar.PointToScreen(Enumerable.Range(0, calendar.Height / 3).Select(y => new System.Drawing.Point(calendar.Width / 2, y * 3))
                .First(p => calendar.HitTest(p) is Element e && e.GetType().Name == "CalendarDayElement" && e.Focusable));
            var drop = new DragEventArgs(new DataObject(visit), 0, at.X, at.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.Move);
            typeof(C1Calendar).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(calendar, new object[] { drop });
            Assert.Equal(DragDropEffects.None, drop.Effect);
            Assert.Contains(visit, other.DataStorage.AppointmentStorage.Appointments);
        }
    }

    [Fact]
    public void APointerMovedAwayAfterASecondClickOnAnAppointmentEndsItsClickToEdit()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            var view = ShowDesignReviewDay(form, schedule);
            var at = AppointmentText(view);
            Cursor.Position = view.PointToScreen(at);
            Press(view, at, 1);
            Press(view, at, 1);
            // The pointer then moves 20 px along the appointment's text, out of the double-click rectangle.
            typeof(XViewLight).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.None, 0, at.X + 20, at.Y, 0) });
            Assert.False(EditedInPlace(view));
        }
    }

    [Fact]
    public void GoToDateInTheShownWeekSelectsThatDay()
    {
        using (var form = new Form())
        {
            var schedule = CreateSchedule(form);
            form.Show();
            schedule.ViewType = ScheduleViewEnum.WeekView;
            schedule.GoToDate(Monday);
            Application.DoEvents();
            schedule.GoToDate(Monday.AddDays(3));
            Assert.Equal(Monday.AddDays(3), schedule.SelectedInterval.Start.Date);
        }
    }

    static IEnumerable<Element> Descendants(Element e) => new[] { e }.Concat(e.HasChildren ? e.Children.Cast<Element>().SelectMany(Descendants) : new Element[0]);
}
