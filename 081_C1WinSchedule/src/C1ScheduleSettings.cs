using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Schedule.Design;
using C1.Win.Schedule.Localization;
using C1.Schedule;

namespace C1.Win.Schedule
{
    /// <summary>
    /// Represents the settings of the C1Schedule control.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class C1ScheduleSettings : System.ComponentModel.Component
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ScheduleSettings"/> class.
        /// </summary>
        public C1ScheduleSettings()
        {
            // Editing and multi-selection are allowed by default for contacts, resources and
            // categories alike.
            AllowContactsEditing = true;
            AllowContactsMultiSelection = true;
            AllowResourcesEditing = true;
            AllowResourcesMultiSelection = true;
            AllowCategoriesEditing = true;
            AllowCategoriesMultiSelection = true;
            // Zero minutes corresponds to midnight, the "0:00:00" DefaultValue, which starts the
            // visible time at the beginning of the day.
            FirstVisibleTime = TimeSpan.FromMinutes(0.0);
            // This matches the DefaultValue of false. Because it is set explicitly, the default is
            // kept even if the property type or its initial value changes.
            AutoScrollToFirstAppointment = false;
            // Must stay equal to the "0:15:00" DefaultValue string; otherwise the designer will
            // serialize or reset this value incorrectly.
            ReminderTimeBeforeStart = TimeSpan.FromMinutes(15);
            SetReminder = true;
            // Must match the "XML" DefaultValue so that a reset in the designer restores the same
            // format that the constructor sets.
            DefaultFileFormat = FileFormatEnum.XML;
        }

        #region Behavior Section

        /// <summary>
        /// Determines whether end-user has permission to edit Contacts.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("AllowContactsEditing", "Determines whether end-user has permission to edit Contacts.")]
        [DefaultValue(true)]
        public bool AllowContactsEditing
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether multiple Contact objects might be assigned to the single Appointment object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("AllowContactsMultiSelection", "Determines whether multiple Contact objects might be assigned to the single Appointment object.")]
        [DefaultValue(true)]
        public bool AllowContactsMultiSelection
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether end-user has permission to edit Resources.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("AllowResourcesEditing", "Determines whether end-user has permission to edit Resources.")]
        [DefaultValue(true)]
        public bool AllowResourcesEditing
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether multiple Resource objects might be assigned to the single Appointment object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("AllowResourcesMultiSelection", "Determines whether multiple Resource objects might be assigned to the single Appointment object.")]
        [DefaultValue(true)]
        public bool AllowResourcesMultiSelection
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether end-user has permission to edit Categories.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("AllowCategoriesEditing", "Determines whether end-user has permission to edit Categories.")]
        [DefaultValue(true)]
        public bool AllowCategoriesEditing
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether multiple Category objects might be assigned to the single Appointment object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("AllowCategoriesMultiSelection", "Determines whether multiple Category objects might be assigned to the single Appointment object.")]
        [DefaultValue(true)]
        public bool AllowCategoriesMultiSelection
        {
            get;
            set;
        }

        /// <summary>
        /// The first visible time.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("FirstVisibleTime", "The first visible time.")]
        [DefaultValue(typeof(TimeSpan), "0:00:00")]
        public TimeSpan FirstVisibleTime
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether control scrolls itself to the first appointment in a view.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("AutoScrollToFirstAppointment", "Determines whether control scrolls itself to the first appointment in a view.")]
        public bool AutoScrollToFirstAppointment
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether reminder should be set for the newly created appointments.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("SetReminder", "Determines whether reminder should be set for the newly created appointments.")]
        [DefaultValue(true)]
        public bool SetReminder
        {
            get;
            set;
        }

        /// <summary>
        /// The default value for the Appointment.ReminderTimeBeforeStart property.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ReminderTimeBeforeStart", "The default value for the Appointment.ReminderTimeBeforeStart property.")]
        [DefaultValue(typeof(TimeSpan), "0:15:00")]
        public TimeSpan ReminderTimeBeforeStart
        {
            get;
            set;
        }

        /// <summary>
        /// The default file format for import and export operations.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("DefaultFileFormat", "The default file format for import and export operations.")]
        [DefaultValue(typeof(FileFormatEnum), "XML")]
        public FileFormatEnum DefaultFileFormat
        {
            get;
            set;
        }

        #endregion
    }
}
