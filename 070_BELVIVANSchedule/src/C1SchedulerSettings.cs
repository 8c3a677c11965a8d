using System;
using System.Windows;
using System.ComponentModel;

#pragma warning disable 1591
namespace BELVIVAN.Schedule
{
#region Appointment Settings
/// <summary>
/// <see cref="C1Scheduler"/> settings.
/// </summary>
public class C1SchedulerSettings : DependencyObject
{
	/// <summary>
	/// Initializes a new instance of the <see cref="C1SchedulerSettings"/> class.
	/// </summary>
	public C1SchedulerSettings()
	{
		// DefaultValue attributes only inform designers and serializers and assign nothing, so
		// these assignments are what a new instance actually holds. The properties are plain CLR
		// properties, not dependency properties, so later changes raise no property-change
		// notification.
		this.AllowContactsEditing = true;
		this.AllowContactsMultiSelection = true;
		this.AllowResourcesEditing = true;
		this.AllowResourcesMultiSelection = true;
		this.AllowCategoriesEditing = true;
		this.AllowCategoriesMultiSelection = true;
		// Zero means the view starts at midnight, the beginning of the day.
		this.FirstVisibleTime = TimeSpan.FromMinutes(0);
		// When false, the Day and Week views keep FirstVisibleTime instead of scrolling to the
		// earliest appointment.
		this.AutoScrollToFirstAppointment = false;
		// This only decides whether new appointments start with a reminder; existing appointments
		// keep their own setting.
		this.SetReminder = true;
		// This is the default lead time copied into new appointments. For example, an appointment
		// starting at 10:00 would be reminded at 9:45.
		this.ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);
		// The default size is larger than the minimum on both axes (580 > 512 wide, 480 > 400
		// high). Keep the size at or above AppointmentDialogMinSize when changing either value.
		this.AppointmentDialogSize = new Size(580, 480);
		// This is a lower bound on the appointment dialog's size. It should not exceed
		// AppointmentDialogSize in either dimension.
		this.AppointmentDialogMinSize = new Size(512, 400);
		// When false, the mouse wheel in the TimeLine view keeps its ordinary scrolling behavior
		// instead of moving between groups.
		this.UseMouseWheelForGroupNavigation = false;
		// This is independent of SetReminder: reminders can be attached to appointments while the
		// notification dialog stays suppressed, or the reverse.
		this.ShowReminderDialog = true;
	}

	/// <summary>
	/// Gets or sets a value indicating whether it is allowed to make reminder notification.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[DefaultValue(true)]
	public bool ShowReminderDialog { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether it is allowed to make contacts editing.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.AllowContactsEditing", "Determines whether end-user has permission to edit Contacts.")]
	[DefaultValue(true)]
	public bool AllowContactsEditing { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether it is allowed to make contacts multi selection.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.AllowContactsMultiSelection", "Determines whether multiple Contact objects might be assigned to the single Appointment object.")]
	[DefaultValue(true)]
	public bool AllowContactsMultiSelection { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether it is allowed to make resources editing.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.AllowResourcesEditing", "Determines whether end-user has permission to edit Resources.")]
	[DefaultValue(true)]
	public bool AllowResourcesEditing { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether it is allowed to make resources multi selection.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.AllowResourcesMultiSelection", "Determines whether multiple Resource objects might be assigned to the single Appointment object.")]
	[DefaultValue(true)]
	public bool AllowResourcesMultiSelection { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether it is allowed to make categories editing.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.AllowCategoriesEditing", "Determines whether end-user has permission to edit Categories.")]
	[DefaultValue(true)]
	public bool AllowCategoriesEditing { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether it is allowed to make categories multi selection.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.AllowCategoriesMultiSelection", "Determines whether multiple Category objects might be assigned to the single Appointment object.")]
	[DefaultValue(true)]
	public bool AllowCategoriesMultiSelection { get; set; }

	/// <summary>
	/// Sets or gets the size of the appointment dialog.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.AppointmentDialogSize", "Gets or sets the size of the Appointment dialog.")]
	[DefaultValue(typeof(Size), "540, 420")]
	public Size AppointmentDialogSize { get; set; }

	/// <summary>
	/// Sets or gets the minimum size of the appointment dialog.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.AppointmentDialogMinSize", "Gets or sets the minimum size of the Appointment dialog.")]
	[DefaultValue(typeof(Size), "512, 400")]
	public Size AppointmentDialogMinSize { get; set; }

	/// <summary>
	/// Sets or gets the first visible time.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	[C1.Util.Localization.C1Description("C1Scheduler.FirstVisibleTime", "The first visible time.")]
	public TimeSpan FirstVisibleTime { get; set; }

	/// <summary>
	/// Gets or sets the value indicating whether Time in the Day view or WeekView should be scrolled to the first appointment in the view.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	[C1.Util.Localization.C1Description("C1Scheduler.AutoScrollToFirstAppointment", "Determines whether control scrolls itself to the first appointment in a view.")]
	[DefaultValue(false)]
	public bool AutoScrollToFirstAppointment { get; set; }

	/// <summary>
	/// Gets or sets the value indicating whether the reminder should be set for new appointments by default.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.SetReminder", "Determines whether reminder should be set for the newly created appointments.")]
	[DefaultValue(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public bool SetReminder { get; set; }

	/// <summary>
	/// Gets or sets the value indicating the default reminder time for newly created appointments.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.ReminderTimeBeforeStart", "The default value for the Appointment.ReminderTimeBeforeStart property.")]
	[DefaultValue(typeof(TimeSpan), "0:15:00")]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public TimeSpan ReminderTimeBeforeStart { get; set; }

	/// <summary>
	/// Gets or sets the value indicating whether mouse wheel in the TimeLine view should be used for group navigation.
	/// </summary>
	[C1.Util.Localization.C1Category("Behavior")]
	[C1.Util.Localization.C1Description("C1Scheduler.UseMouseWheelForGroupNavigation", "Determines whether mouse wheel in the TimeLine view should be used for group navigation.")]
	[DefaultValue(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public bool UseMouseWheelForGroupNavigation { get; set; }


} // C1SchedulerSettings
#endregion Appointment Settings
} // namespace BELVIVAN.Schedule
