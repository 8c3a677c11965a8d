/*
 * Hosts a docked C1Schedule set to a work-week view from 06:00 to 18:00 with 30-minute slots, and
 * seeds it on load with a one-hour appointment and an all-day event. The wrapper properties map
 * simple values onto schedule settings: grouping switches GroupBy between "Category" and empty,
 * and the week view switches between the Office2003Calendar and Regular styles.
 */
namespace GardeRel.Controls.PreviewPrimitives
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	using C1.Win.C1Themes;
	using C1.Win.C1Schedule;

	public class C1SchedulePrimitive : GardeRel.Controls.PreviewPrimitives.PreviewPrimitiveUserControl
	{
		public C1SchedulePrimitive()
			: base()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			csMain.ShowReminderForm = false;

			DateTime now = DateTime.Now;

			// The start is cut to the whole hour, so at 14:37 the appointment runs from 14:00 to
			// 15:00.
			C1.C1Schedule.Appointment appointment = csMain.DataStorage.AppointmentStorage.Appointments.Add(
				new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0), // start time
				TimeSpan.FromHours(1.0)); // duration
			appointment.Subject = Strings.C1SchedulePrimitive.TestAppointmentSubject;
			appointment.Location = Strings.C1SchedulePrimitive.TestAppointmentLocation;
			// Indexing Categories[0] assumes the category storage holds at least one category.
			appointment.Categories.Add(csMain.DataStorage.CategoryStorage.Categories[0]);
			// Starts at midnight tomorrow and lasts 24 hours, matching the all-day flag set below.
			C1.C1Schedule.Appointment eventAppointment = csMain.DataStorage.AppointmentStorage.Appointments.Add(
				new DateTime(now.Year, now.Month, now.Day).AddDays(1.0), // start time
				TimeSpan.FromHours(24)); // duration
			eventAppointment.Subject = Strings.C1SchedulePrimitive.TestAppointmentEventSubject;
			eventAppointment.AllDayEvent = true;
			eventAppointment.Location = Strings.C1SchedulePrimitive.TestAppointmentEventLocation;
			eventAppointment.Categories.Add(csMain.DataStorage.CategoryStorage.Categories[0]);

			// Seeding runs before base.OnLoad, so Load event handlers already see both
			// appointments.
			base.OnLoad(e);
		}

		public override void ApplyTheme(C1.Win.C1Themes.C1Theme theme)
		{
			base.ApplyTheme(theme);

			// The base class gets the theme first, then the schedule.
			csMain.ThemeChanged(theme);
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public C1.Win.C1Schedule.C1Schedule Schedule
		{
			get { return csMain; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public C1.Win.C1Schedule.ScheduleViewEnum ViewType
		{
			get { return csMain.ViewType; }
			set { csMain.ViewType = value; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool EnableGrouping
		{
			// Any non-empty GroupBy reads as enabled, not only "Category".
			get { return !string.IsNullOrEmpty(csMain.GroupBy); }
			set { csMain.GroupBy = value ? "Category" : string.Empty; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool Office2003WeekView
		{
			get { return csMain.WeekViewStyle == WeekViewStyleEnum.Office2003Calendar; }
			set { csMain.WeekViewStyle = value ? WeekViewStyleEnum.Office2003Calendar : WeekViewStyleEnum.Regular; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool ShowWeekTabs
		{
			get { return csMain.Theme.ShowWeekTabs; }
			set { csMain.Theme.ShowWeekTabs = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components;
		private C1.Win.C1Schedule.C1Schedule csMain;

		/// <summary>
		/// Each storage's EndInit runs before the schedule's own EndInit, closing the BeginInit
		/// calls in reverse nesting.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			C1.C1Schedule.Printing.PrintStyle printStyle1 = new C1.C1Schedule.Printing.PrintStyle();
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(C1SchedulePrimitive));
			C1.C1Schedule.Printing.PrintStyle printStyle2 = new C1.C1Schedule.Printing.PrintStyle();
			C1.C1Schedule.Printing.PrintStyle printStyle3 = new C1.C1Schedule.Printing.PrintStyle();
			C1.C1Schedule.Printing.PrintStyle printStyle4 = new C1.C1Schedule.Printing.PrintStyle();
			C1.C1Schedule.Printing.PrintStyle printStyle5 = new C1.C1Schedule.Printing.PrintStyle();
			csMain = new C1.Win.C1Schedule.C1Schedule();
			((System.ComponentModel.ISupportInitialize)(csMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.AppointmentStorage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.CategoryStorage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.ContactStorage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.LabelStorage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.OwnerStorage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.ResourceStorage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.StatusStorage)).BeginInit();
			this.SuspendLayout();
			//
			// csMain
			//
			this.csMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.csMain.CalendarInfo.DateFormatString = "M/d/yyyy";
			this.csMain.CalendarInfo.EndDayTime = System.TimeSpan.Parse("18:00:00");
			this.csMain.CalendarInfo.StartDayTime = System.TimeSpan.Parse("06:00:00");
			this.csMain.CalendarInfo.TimeScale = System.TimeSpan.Parse("00:30:00");
			this.csMain.CalendarInfo.WeekStart = System.DayOfWeek.Monday;
			this.csMain.CalendarInfo.WorkDays.AddRange(new System.DayOfWeek[] {
				System.DayOfWeek.Monday,
				System.DayOfWeek.Tuesday,
				System.DayOfWeek.Wednesday,
				System.DayOfWeek.Thursday,
				System.DayOfWeek.Friday});
			this.csMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.csMain.GroupPageSize = 2;
			this.csMain.Location = new System.Drawing.Point(0, 0);
			this.csMain.Margin = new System.Windows.Forms.Padding(2);
			this.csMain.Name = "csMain";
			this.csMain.PrintInfo.IsPrintingEnabled = false;
			this.csMain.PrintInfo.PrintStyles.AddRange(new C1.C1Schedule.Printing.PrintStyle[] {
				printStyle1,
				printStyle2,
				printStyle3,
				printStyle4,
				printStyle5});
			this.csMain.Settings.AllowCategoriesEditing = false;
			this.csMain.Settings.AllowCategoriesMultiSelection = false;
			this.csMain.Settings.AllowContactsEditing = false;
			this.csMain.Settings.AllowContactsMultiSelection = false;
			this.csMain.Settings.FirstVisibleTime = System.TimeSpan.Parse("06:00:00");
			this.csMain.Size = new System.Drawing.Size(794, 532);
			this.csMain.TabIndex = 4;
			this.csMain.ViewType = C1.Win.C1Schedule.ScheduleViewEnum.WorkWeekView;
			this.csMain.VisualStyle = C1.Win.C1Schedule.UI.VisualStyle.C1;
			//
			// printStyle1
			//
			printStyle1.Description = "Daily Style";
			printStyle1.PreviewImage = ((System.Drawing.Image)(resources.GetObject("printStyle1.PreviewImage")));
			printStyle1.StyleName = "Daily";
			printStyle1.StyleSource = "day.c1d";
			//
			// printStyle2
			//
			printStyle2.Description = "Weekly Style";
			printStyle2.PreviewImage = ((System.Drawing.Image)(resources.GetObject("printStyle2.PreviewImage")));
			printStyle2.StyleName = "Week";
			printStyle2.StyleSource = "week.c1d";
			//
			// printStyle3
			//
			printStyle3.Description = "Monthly Style";
			printStyle3.PreviewImage = ((System.Drawing.Image)(resources.GetObject("printStyle3.PreviewImage")));
			printStyle3.StyleName = "Month";
			printStyle3.StyleSource = "month.c1d";
			//
			// printStyle4
			//
			printStyle4.Description = "Details Style";
			printStyle4.PreviewImage = ((System.Drawing.Image)(resources.GetObject("printStyle4.PreviewImage")));
			printStyle4.StyleName = "Details";
			printStyle4.StyleSource = "details.c1d";
			//
			// printStyle5
			//
			printStyle5.Context = C1.C1Schedule.Printing.PrintContextType.ScheduleNotes;
			printStyle5.Description = "Memo Style";
			printStyle5.PreviewImage = ((System.Drawing.Image)(resources.GetObject("printStyle5.PreviewImage")));
			printStyle5.StyleName = "Memo";
			printStyle5.StyleSource = "memo.c1d";
			//
			// C1SchedulePrimitive
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.csMain);
			this.Name = "C1SchedulePrimitive";
			this.Size = new System.Drawing.Size(794, 532);
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.AppointmentStorage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.CategoryStorage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.ContactStorage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.LabelStorage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.OwnerStorage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.ResourceStorage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(csMain.DataStorage.StatusStorage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(csMain)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
