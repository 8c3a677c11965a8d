/*
 * Hosts an appointment calendar built from two child controls: an InfoPanel docked at the top and
 * a ScheduleView filling the rest. Both point back to this control and read its state. A
 * C1ScheduleStorage holds the data (appointments, reminders, contacts, owners, categories,
 * resources, labels, statuses and CalendarInfo). Its events flow into private handlers that update
 * the view, the appointment selection and the recent-locations list, then re-raise public events.
 * User actions from the context menu, drag and drop and the dialogs pass through cancelable
 * Before* events before they reach the storage. Shared flags gate most refreshes: _initialized,
 * _isInBatch, _fullRefresh and the two group-updating flags. BeginInit or BeginUpdate suspends
 * updates, and EndInit or EndUpdate rebuilds groups, reloads data and repaints. EndInit must run
 * once, which OnHandleCreated ensures, before any appointment or reminder event is subscribed.
 */
using System;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;
using C1.Schedule;
using C1.Win.Schedule.Localization;

namespace C1.Win.Schedule
{
    /// <summary>
    /// C1Schedule control.
    /// </summary>
    /// <remarks>
    /// <para>C1Schedule control represents a fully-functional Outlook-style schedule.</para>
    /// </remarks>
    [ToolboxItem(true)]
    [Docking(DockingBehavior.Ask)]
    [LicenseProvider(typeof(LicenseProvider))]
    [ToolboxBitmap(typeof(C1Schedule), "C1Schedule.png")]
    [Designer("C1.Win.Schedule.Design.C1ScheduleDesigner, C1.Win.Schedule.6.Design, Version=6.0.20223.584")]
    [C1Description("C1Schedule", "Represents a fully-functional Outlook-style schedule.")]
    public class C1Schedule : UserControl, ISite, IServiceProvider, ISupportInitialize, C1.Win.Themes.Shared.IC1ThemeControl
    {
        /// <summary>
        /// Starts true, so instances created in code react at once. ISupportInitialize.BeginInit
        /// clears it until EndInit, and setters check it so they skip view refreshes while the
        /// designer is still assigning properties.
        /// </summary>
        bool _initialized = true;
        bool _showAllDayArea = true;
        bool _showWeekends = true;
        bool _showAppointmentStatus = true;
        List<string> _locations = new List<string>();

        /// <summary>
        /// Layout values start at -1, matching the DefaultValue attribute on each property. Each
        /// setter refreshes the view only when the value actually changes.
        /// </summary>
        int _appHeight = -1;
        int _minSlotWidth = -1;
        int _minAppointmentWidth = -1;
        int _minDaySlotWidth = -1;
        bool _showTitle = true;

        /// <summary>
        /// When false, RemoveFromSelection suppresses SelectedAppointmentsChanged.
        /// RemoveAppointment and RemoveSelectedAppointments clear it so that removing several
        /// appointments raises the event once, at the end, instead of once per appointment.
        /// </summary>
        bool _needAppsChangedEvent = true;

        private C1ScheduleStorage _dataStorage;
        /// <summary>
        /// Makes the one-time part of EndInit (event subscriptions, localized print style names)
        /// run only once. EndInit can be reached twice: once from the designer and once from
        /// OnHandleCreated.
        /// </summary>
        private bool _endInitCalled;
        private System.ComponentModel.IContainer components;
        private ScheduleView _view;
        private InfoPanel _panel;
        private Font _curFont;
        private C1.Win.Schedule.UI.VisualStyle _themeStyle;
        private C1.Win.Schedule.UI.ScheduleTheme _theme;
        private bool _showWorkTimeOnly;
        private C1.Win.Schedule.Forms.ReminderForm _reminderForm;
        private C1.Schedule.AppointmentCollection _appointments;
        private C1.Schedule.ReminderCollection _reminders;
        /// <summary>
        /// Kept sorted and free of duplicates by OnSelectionChanged. The SelectedDates property
        /// hands out a copy of it.
        /// </summary>
        internal List<DateTime> _selectedDates;
        /// <summary>
        /// _currentDate and _selectionEnd are the two ends of the selection, in no particular
        /// order. UpdateSelectedInterval orders them into _selectedInterval.
        /// </summary>
        private DateTime _currentDate;
        private DateTime _selectionEnd;
        private bool _useLargeIcons;
        private ToolStripDropDownMenu _statusMenu;
        private ToolStripDropDownMenu _labelMenu;
        private bool _showContextMenu;
        private bool _showReminderForm;
        /// <summary>
        /// Set by BeginUpdate and BeginInit. While true, the appointment, selection and group
        /// handlers skip view work and several events are not raised; EndUpdate then does one full
        /// refresh.
        /// </summary>
        internal bool _isInBatch;
        /// <summary>
        /// The strip the constructor created. ClearContextMenu and ContextMenuStrip_Opening compare
        /// the current strip with it to tell whether a user-supplied strip is in use. If so, only
        /// the items this control added are removed and a separator is placed before the built-in
        /// items.
        /// </summary>
        private ContextMenuStrip _internalStrip;
        private C1.Schedule.AppointmentList _selectedApps;
        private TimeInterval _selectedInterval;
        private C1.Schedule.Printing.PrintInfo _printInfo;
        private static object _licInfo;
        /// <summary>
        /// True once a non-null Cursor has been assigned. SetChildCursor uses it to decide whether
        /// child controls should inherit that cursor.
        /// </summary>
        private bool _customCursor;
        /// <summary>
        /// Set while the theme was built from a theme-controller object in ThemeChanged.
        /// ShouldSerializeTheme then returns false, so that generated theme is not written into
        /// designer code.
        /// </summary>
        private bool _themeControllerTheme;
        /// <summary>
        /// Holds every group item. Index 0 is always the ownerless item created in the constructor,
        /// and UpdateGroups keeps it while rebuilding the rest.
        /// </summary>
        private ScheduleGroupItemCollection _groupItems;
        /// <summary>
        /// The page of group items currently shown: at most GroupPageSize checked items, taken from
        /// _groupItems in order. After every update it holds at least item 0.
        /// </summary>
        private ScheduleGroupItemCollection _visibleGroupItems;
        /// <summary>
        /// Reentrancy and suppression flags. While any of these is set,
        /// _visibleGroups_CollectionChanged skips repainting. The update methods then call it once
        /// at the end.
        /// </summary>
        private bool _fullRefresh;
        private bool _updatingGroups;
        private bool _updatingVisibleGroups;
        private ScheduleGroupItem _selectedGroup;

        #region globals
 
        private string _groupBy = string.Empty;
        private int _groupPageSize = 2;
        private bool _showGroupNavigation = true;

        /// <summary>
        /// Names (keys) of every menu item this control adds. ClearContextMenu removes exactly
        /// these from a user-supplied strip. The numeric keys are minute counts that
        /// ContextMenuStrip_ItemClicked parses back with int.TryParse: "1440" switches the TimeLine
        /// to day style, and each other number becomes CalendarInfo.TimeScale in minutes.
        /// </summary>
        private static readonly string[] ContextMenuKeys = new string[] { "NewRecurringAppointment",
                                                                  "NewRecurringEvent",
                                                                  "NewAppointment",
                                                                  "NewEvent",
                                                                  "1440",
                                                                  "120", "60", "30", "20", "15", "10", "6", "5",
                                                                  "GoToThisDate", "Today", "Next7Days",
                                                                  "GoToDate",
                                                                  "BackgroundColor",
                                                                  "Import",
                                                                  "Export",
                                                                  "Open",
                                                                  "SaveAs",
                                                                  "ShowTimeAs",
                                                                  "Label",
                                                                  "Remove"
                                                                  ,"Categories",
                                                                  "Contacts",
                                                                  "Resources",
                                                                  "Print",
                                                                  "PrintPreview"};
        #endregion

        /// <summary>
        /// Holds default reminder options used for new appointments, and the default file format
        /// picked first in the import and export dialogs.
        /// </summary>
        C1ScheduleSettings _settings = new C1ScheduleSettings();


        /// <summary>
        /// Initializes a new instance of the <see cref="C1Schedule"/> class.
        /// </summary>
		public C1Schedule()
		{
			// The license check result is cached in a static field, so validation runs only for
			// the first instance created in the process. Later instances reuse the stored result.
			if (_licInfo == null)
			{
				// Locking on the type object makes concurrent first constructions wait while the
				// shared result is written.
				lock (typeof(C1Schedule))
				{
					_licInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Schedule), this);
				}
			}            

            // A temporary size. InitializeComponent sets the final 640x480 size further down.
            this.Size = new System.Drawing.Size(300, 300);
            this.BorderStyle = BorderStyle.FixedSingle;
            _selectedApps = new C1.Schedule.AppointmentList(_appointments);
            _printInfo = new C1.Schedule.Printing.PrintInfo(this);

            _showContextMenu = true;
            _showReminderForm = true;

            // Loads the System theme and subscribes to its change events before the child controls
            // exist. Refresh inside RefreshVisualStyle only repaints when _view is non-null, so at
            // this point it just resolves BackColor.
            _themeStyle = C1.Win.Schedule.UI.VisualStyle.System;
            RefreshVisualStyle(_themeStyle);

            // This call is required by the Windows Form Designer.
            InitializeComponent();
            _showWorkTimeOnly = false;

            // Must follow InitializeComponent, because that call creates _dataStorage.
            _dataStorage.Days.BoldedDatesChanged += new EventHandler(Days_BoldedDatesChanged);
            
            // Caches the storage collections. Later handlers and methods work on these two fields
            // rather than going back through _dataStorage each time.
            _appointments = _dataStorage.AppointmentStorage.Appointments;
            _reminders = _dataStorage.Reminders;

            _selectedDates = new List<DateTime>();
            // The Show Time As and Label submenus are created once and reused. FillAppointmentMenu
            // clears and refills them each time the menu opens. Both share one Closing handler
            // that keeps a clicked submenu open until its MouseClick handler has read the item.
            _statusMenu = new ToolStripDropDownMenu();
            _statusMenu.Closing += new ToolStripDropDownClosingEventHandler(_labelMenu_Closing);
            _statusMenu.MouseClick += new MouseEventHandler(_statusMenu_MouseClick);

            _labelMenu = new ToolStripDropDownMenu();
            _labelMenu.Closing += new ToolStripDropDownClosingEventHandler(_labelMenu_Closing);
            _labelMenu.MouseClick += new MouseEventHandler(_labelMenu_MouseClick);

            // Assigning through the overridden property attaches the Opening and ItemClicked
            // handlers. _internalStrip remembers this strip as the control's own.
            _internalStrip = ContextMenuStrip = new ContextMenuStrip();
            // A strip with no items has its Opening event pre-cancelled by WinForms, so this
            // placeholder keeps the strip non-empty until ContextMenuStrip_Opening rebuilds it.
            ContextMenuStrip.Items.Add(new ToolStripSeparator());
            
            // The initial selection is today as a whole day: from today at 00:00 to the next day
            // at 00:00.
            _currentDate = DateTime.Today;
            _selectionEnd = _currentDate.AddDays(1);
            _selectedInterval = new TimeInterval(_currentDate, _selectionEnd);
            
            CalendarInfo.SelectedDaysChanged += new EventHandler(CalendarInfo_SelectedDaysChanged);
            CalendarInfo.PropertyChanged += new PropertyChangedEventHandler(CalendarInfo_PropertyChanged);
            DataStorage.SystemTimeChanged += new EventHandler(DataStorage_SystemTimeChanged);

            // The ownerless group item sits at index 0 of both collections. With no GroupBy it is
            // the only group, and UpdateGroups and UpdateVisibleGroups fall back to it whenever
            // nothing else is visible.
            _groupItems = new ScheduleGroupItemCollection();
            ScheduleGroupItem item = new ScheduleGroupItem(this, null);
            _groupItems.Add(item);
            _visibleGroupItems = new ScheduleGroupItemCollection();
            _visibleGroupItems.Add(item);
            // Remembers the font size so that OnFontChanged can scale the theme's base font by the
            // ratio from old size to new size.
            _curFont = this.Font;

            _visibleGroupItems.CollectionChanged += new NotifyCollectionChangedEventHandler(_visibleGroups_CollectionChanged);
            // Each handler reruns UpdateGroups only when GroupBy names the storage whose
            // collection changed.
            _dataStorage.ContactStorage.Contacts.CollectionChanged += new NotifyCollectionChangedEventHandler(Contacts_CollectionChanged);
            _dataStorage.OwnerStorage.Contacts.CollectionChanged += new NotifyCollectionChangedEventHandler(Owners_CollectionChanged);
            _dataStorage.CategoryStorage.Categories.CollectionChanged += new NotifyCollectionChangedEventHandler(Categories_CollectionChanged);
            _dataStorage.ResourceStorage.Resources.CollectionChanged += new NotifyCollectionChangedEventHandler(Resources_CollectionChanged);
		}

        internal bool IsInitialized
        {
            get { return _initialized; }
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent, which the constructor always calls, so
            // the cleanup branch runs on any explicit dispose.
            if (disposing && components != null)
            {
                DataStorage.ContactStorage.Contacts.CollectionChanged -= new NotifyCollectionChangedEventHandler(Contacts_CollectionChanged);
                DataStorage.OwnerStorage.Contacts.CollectionChanged -= new NotifyCollectionChangedEventHandler(Owners_CollectionChanged);
                DataStorage.CategoryStorage.Categories.CollectionChanged -= new NotifyCollectionChangedEventHandler(Categories_CollectionChanged);
                DataStorage.ResourceStorage.Resources.CollectionChanged -= new NotifyCollectionChangedEventHandler(Resources_CollectionChanged);
                _visibleGroupItems.CollectionChanged -= new NotifyCollectionChangedEventHandler(_visibleGroups_CollectionChanged);

                // Closes and releases the reminder window this control owns, so it does not
                // outlive the control.
                if (_reminderForm != null)
                {
                    _reminderForm.Close();
                    _reminderForm.Dispose();
                    _reminderForm = null;
                }

                // Walks Application.OpenForms backwards, because closing a form removes it from
                // that collection. Only appointment forms bound to this schedule are closed.
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                {
                    Forms.AppointmentForm form = Application.OpenForms[i] as Forms.AppointmentForm;
                    if (form != null && form.Schedule == this)
                        form.Close();
                }

                // Writes null to the base property directly. The overridden setter would replace a
                // null with a new strip.
                if (base.ContextMenuStrip != null)
                {
                    base.ContextMenuStrip.Opening -= new CancelEventHandler(ContextMenuStrip_Opening);
                    base.ContextMenuStrip.ItemClicked -= new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                    base.ContextMenuStrip = null;
                }

                if (_theme != null)
                {
                    _theme.ThemeChanged -= new PropertyChangedEventHandler(_theme_ThemeChanged);
                    _theme.ThemeChanging -= new PropertyChangedEventHandler(_theme_ThemeChanging);
                }

                CalendarInfo.SelectedDaysChanged -= new EventHandler(CalendarInfo_SelectedDaysChanged);
                CalendarInfo.PropertyChanged -= new PropertyChangedEventHandler(CalendarInfo_PropertyChanged);

                // These handlers were attached in EndInit. If EndInit never ran, removing them
                // does nothing.
                _dataStorage.LabelStorage.Labels.ItemChanged -= new EventHandler<C1.Schedule.BaseCollectionEventArgs<C1.Schedule.Label>>(Labels_ItemChanged);

                _dataStorage.AppointmentStorage.Appointments.AppointmentAdded -= new EventHandler<AppointmentEventArgs>(Appointments_AppointmentAdded);
                _dataStorage.AppointmentStorage.Appointments.AppointmentChanged -= new EventHandler<AppointmentEventArgs>(Appointments_AppointmentChanged);
                _dataStorage.AppointmentStorage.Appointments.AppointmentCustomAction -= new CancelAppointmentEventHandler(Appointments_AppointmentCustomAction);
                _dataStorage.AppointmentStorage.Appointments.AppointmentRecurrenceStateChanged -= new EventHandler<AppointmentEventArgs>(Appointments_AppointmentRecurrenceStateChanged);
                _dataStorage.AppointmentStorage.Appointments.AppointmentRemoved -= new EventHandler<AppointmentEventArgs>(Appointments_AppointmentRemoved);

                _dataStorage.Reminders.ReminderAdd -= new EventHandler<ReminderEventArgs>(Reminders_ReminderAdd);
                _dataStorage.Reminders.ReminderChange -= new EventHandler<ReminderEventArgs>(Reminders_ReminderChange);
                _dataStorage.Reminders.ReminderFire -= new EventHandler<ReminderEventArgs>(Reminders_ReminderFire);
                _dataStorage.Reminders.ReminderRemove -= new EventHandler<ReminderEventArgs>(Reminders_ReminderRemove);
                _dataStorage.Reminders.ReminderSnooze -= new EventHandler<ReminderEventArgs>(Reminders_ReminderSnooze);

                // In design mode the storage is not disposed; everywhere else this control
                // disposes the storage it created.
                if (!IsDesignMode)
                    _dataStorage.Dispose();

                _printInfo.PreviewHelper.Dispose();
                _printInfo.PrintDocumentHelper.Dispose();

                // Empties the visible list first because it holds the same item instances that are
                // disposed in the next loop.
                _visibleGroupItems.Clear();
                foreach (ScheduleGroupItem groupItem in _groupItems)
                    groupItem.Dispose();
                _groupItems.Clear();

                _theme = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls. The storage gets this control as its ISite, so it sees the
        /// control's DesignMode and Container. The view is added before the panel. WinForms docks
        /// controls from the back of the z-order, so the panel (added last) claims the top 30
        /// pixels first and the view then fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _dataStorage = new C1ScheduleStorage();
            _dataStorage.Site = this;
            _dataStorage.AppointmentsLoaded += new EventHandler(OnAppointmentsLoaded);
            this.SuspendLayout();

            _panel = new InfoPanel();
            _panel.Location = new Point(0, 0);
            _panel.Size = new Size(300, 30);
            _panel.BorderStyle = BorderStyle.None;
            _panel.Dock = DockStyle.Top;
            _panel.Schedule = this;

            _view = new ScheduleView();
            _view.BorderStyle = BorderStyle.None;
            _view.Schedule = this;
            _view.Location = new Point(0, 30);
            _view.Size = new Size(300, 600);
            _view.Dock = DockStyle.Fill;

            this.Controls.Add(_view);
            this.Controls.Add(_panel);
            InitializeEvents(_view);
            InitializeEvents(_panel);

            this.Size = new Size(640, 480);
            this.Name = "C1Schedule";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The storage can raise SystemTimeChanged on another thread. Invoke re-enters this handler
        /// on the UI thread before the view reloads its data.
        /// </summary>
        private void DataStorage_SystemTimeChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new EventHandler(DataStorage_SystemTimeChanged), sender, e);
                return;
            }
            _view.RefreshData(true);
        }

        /// <summary>
        /// Transparent marks the back color as unresolved. After the theme change,
        /// InvalidateBackColor replaces it with the new theme's month-view header color.
        /// </summary>
        private void _theme_ThemeChanging(object sender, PropertyChangedEventArgs e)
        {
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// A locked theme is not edited in place. RefreshVisualStyle(Custom) swaps in a clone of
        /// it, and _themeStyle is then synced to whatever style the current theme reports before
        /// repainting.
        /// </summary>
        private void _theme_ThemeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_theme.Locked)
            {
                RefreshVisualStyle(C1.Win.Schedule.UI.VisualStyle.Custom);
            }

            if (VisualStyle != _theme.VisualStyle)
            {
                _themeStyle = _theme.VisualStyle;
            }

            Refresh();
        }

        /// <summary>
        /// Gets or sets the <see cref="Theme"/> object that defines the visual appearance of the control.
        /// </summary>
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Theme", "The Theme object determining the control appearance.")]
        [ParenthesizePropertyName(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Schedule.UI.ScheduleTheme Theme
        {
            get 
            {
                return _theme;
            }
            set 
            {
                // Swapping themes moves the change subscriptions from the old object to the new
                // one, so only one theme notifies this control at a time. Setting null falls back
                // to the System theme through ResetVisualStyle.
                if (_theme != value)
                {
                    _theme.ThemeChanged -= new PropertyChangedEventHandler(_theme_ThemeChanged);
                    _theme.ThemeChanging -= new PropertyChangedEventHandler(_theme_ThemeChanging);

                    // Resets the back color to the Transparent marker so the next
                    // InvalidateBackColor takes the color from the new theme.
                    BackColor = Color.Transparent;

                    if (value != null)
                    {
                        _theme = value;
                        _themeStyle = _theme.VisualStyle;
                        _theme.ThemeChanged += new PropertyChangedEventHandler(_theme_ThemeChanged);
                        _theme.ThemeChanging += new PropertyChangedEventHandler(_theme_ThemeChanging);
                        Refresh();
                    }
                    else
                    {
                        ResetVisualStyle();
                    }
                }
            }
        }

        /// <summary>
        /// WinForms designer serialization finds this method by its name pattern. The Theme content
        /// is persisted only for a Custom style that the user built, not for one generated from a
        /// theme-controller object.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected internal bool ShouldSerializeTheme()
        {
            return (VisualStyle == C1.Win.Schedule.UI.VisualStyle.Custom && !_themeControllerTheme);
        }

        internal C1.Win.Schedule.UI.VisualStyle VisualStyle
        {
            get 
            {
                return _themeStyle;
            }
            
            set 
            {
                // After RefreshVisualStyle replaces _theme, the stored style is read back from the
                // new theme rather than taken from the requested value.
                if (_themeStyle != value)
                {
                    RefreshVisualStyle(value);
                    if (IsDisposed)
                        return;

                    _themeStyle = _theme.VisualStyle;
                }

                // For any predefined style, scroll-bar styling left by a theme controller is reset
                // and the element styles are cleared, then the now-empty styles are reapplied to
                // the view.
                if (value != C1.Win.Schedule.UI.VisualStyle.Custom)
                {
                    if (((C1.Framework.ScrollableControl)View).ThemeScrollBars != null)
                        ((C1.Framework.ScrollableControl)View).ThemeScrollBars.ResetScrollBarsStyle();
                    View.ScrollBarElementStyles.ClearScrollBarElementStyles();
                    View.ApplyScrollBarElementsStyles();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1.Win.Schedule.UI.VisualStyle GetVisualStyle()
        {
            return _themeStyle;
        }

        /// <summary>
        /// Returns to the System style: loads its predefined theme, rewires the change handlers and
        /// repaints.
        /// </summary>
        public void ResetVisualStyle()
        {
            _themeStyle = C1.Win.Schedule.UI.VisualStyle.System;
            RefreshVisualStyle(_themeStyle);
        }

        /// <summary>
        /// Gives the designer a Reset action for Theme, matching the ShouldSerializeTheme naming
        /// pattern.
        /// </summary>
        public void ResetTheme()
        {
            ResetVisualStyle();
        }

        /// <summary>
        /// Detaches from the previous theme first, then chooses the replacement. Custom works on a
        /// clone of the current theme, assigned through the Theme setter, so edits do not alter the
        /// object it was copied from. Every other style fetches the predefined theme for that
        /// value. Handlers are then attached and the control repaints.
        /// </summary>
        private void RefreshVisualStyle(C1.Win.Schedule.UI.VisualStyle value)
        {
            BackColor = Color.Transparent;

            C1.Win.Schedule.UI.ScheduleTheme prev = _theme;
            if (prev != null)
            {
                prev.ThemeChanged -= new PropertyChangedEventHandler(_theme_ThemeChanged);
                prev.ThemeChanging -= new PropertyChangedEventHandler(_theme_ThemeChanging);
            }

            if (value == C1.Win.Schedule.UI.VisualStyle.Custom)
                Theme = _theme.Clone();
            else
                _theme = Schedule.UI.ScheduleTheme.GetTheme(value);

            _theme.ThemeChanged += new PropertyChangedEventHandler(_theme_ThemeChanged);
            _theme.ThemeChanging += new PropertyChangedEventHandler(_theme_ThemeChanging);

            Refresh();
        }
        
        /// <summary>
        /// Gets or sets a value determining whether the control and embedded dialogs should use large icons and buttons.
        /// </summary>
        [C1Description("LargeButtons", "Determines whether control and embedded dialogs should use large icons and buttons.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        [C1Category("Layout")]
        public bool LargeButtons
        {
            get { return _useLargeIcons; }
            set { _useLargeIcons = value; }
        }

        /// <summary>
        /// Gets or sets a value determining appointment height in Month, TimeLine and Office 2003 Week View modes.
        /// </summary>
        [C1Description("AppointmentHeight", "Determines appointment height in Month, TimeLine and Office 2003 Week View modes.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(-1)]
        [C1Category("Layout")]
        public int AppointmentHeight
        {
            get { return _appHeight; }
            set
            {
                // AppointmentHeight repaints only after initialization. During designer loading,
                // EndInit builds the view later with the final value.
                if (_appHeight != value)
                {
                    _appHeight = value;
                    if (_initialized)
                        View.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining the minimal width of appointments in TimeLine view.
        /// </summary>
        [C1Description("MinAppointmentWidth", "Determines the minimal width of appointments in TimeLine view.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(-1)]
        [C1Category("Layout")]
        public int MinAppointmentWidth
        {
            get { return _minAppointmentWidth; }
            set
            {
                if (_minAppointmentWidth != value)
                {
                    _minAppointmentWidth = value;
                    // This width applies only to the TimeLine view, so other views are not
                    // repainted when it changes.
                    if (_initialized && (_view.ViewType == ScheduleViewEnum.TimeLineView))
                        View.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining the minimal width of slots in TimeLine view.
        /// </summary>
        [C1Description("MinSlotWidth", "Determines the minimal width of slots in TimeLine view.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(-1)]
        [C1Category("Layout")]
        public int MinSlotWidth
        {
            get { return _minSlotWidth; }
            set
            {
                if (_minSlotWidth != value)
                {
                    _minSlotWidth = value;
                    if (_initialized && (_view.ViewType == ScheduleViewEnum.TimeLineView))
                        View.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining the minimal width of day slots in TimeLine view when TimeLineStyle is TimeLineStyleEnum.Days.
        /// </summary>
        [C1Description("MinDaySlotWidth", "Determines the minimal width of day slots in TimeLine view when TimeLineStyle is TimeLineStyleEnum.Days.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(-1)]
        [C1Category("Layout")]
        public int MinDaySlotWidth
        {
            get { return _minDaySlotWidth; }
            set
            {
                if (_minDaySlotWidth != value)
                {
                    _minDaySlotWidth = value;
                    if (_initialized && (_view.ViewType == ScheduleViewEnum.TimeLineView))
                        View.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining Week View style.
        /// </summary>
        [C1Description("WeekViewStyle", "Determines Week View style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(WeekViewStyleEnum.Office2007)]
        [C1Category("Layout")]
        public WeekViewStyleEnum WeekViewStyle
        {
            get { return _view.WeekViewStyle; }
            set { _view.WeekViewStyle = value; }
        }

        /// <summary>
        /// Gets or sets a value determining Time Line style.
        /// </summary>
        [C1Description("TimeLineStyle", "Determines Time Line style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(TimeLineStyleEnum.Hours)]
        [C1Category("Layout")]
        public TimeLineStyleEnum TimeLineStyle
        {
            get { return _view.TimeLineStyle; }
            set { _view.TimeLineStyle = value; }
        }

        /// <summary>
        /// Gets or sets a value determining whether control shows the title panel.
        /// </summary>
        [C1Description("ShowTitle", "Determines whether control shows the title panel.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Layout")]
        public bool ShowTitle
        {
            get { return _showTitle; }
            set
            {
                if (_showTitle != value)
                {
                    // The field and the panel's visibility are set together, so the title panel
                    // shows or hides at once.
                    _panel.Visible = _showTitle = value;
                    _panel.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining currently displayed view.
        /// </summary>
        [C1Description("ViewType", "Determines currently displayed view.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(ScheduleViewEnum.DayView)]
        [C1Category("Layout")]
        public ScheduleViewEnum ViewType
        {
            get
            {
                return _view.ViewType;
            }
            set
            {
                _view.ViewType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether the control shows only working hours in Day and TimeLine views.
        /// </summary>
        [C1Description("ShowWorkTimeOnly", "Determines whether the control shows only working hours in Day and TimeLine views.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        [C1Category("Layout")]
        public bool ShowWorkTimeOnly
        {
            get { return _showWorkTimeOnly; }
            set
            {
                // The value is stored here and also pushed to the view, which draws only working
                // hours when it is set.
                _showWorkTimeOnly = value;
                View.ShowWorkTimeOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether the control shows All-Day area in a Day View.
        /// </summary>
        [C1Description("ShowAllDayArea", "Determines whether the control shows All-Day area in a Day View.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Layout")]
        public bool ShowAllDayArea
        {
            get { return _showAllDayArea; }
            set
            {
                _showAllDayArea = value;
                View.ShowAllDayArea = value;
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether the control shows weekends in a Month View.
        /// </summary>
        [C1Description("ShowWeekends", "Determines whether the control shows weekends in a Month View.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Layout")]
        public bool ShowWeekends
        {
            get {return _showWeekends; }
            set 
            {
                _showWeekends = value;
                View.ShowWeekends = value;
            }
        }

        /// <summary>
        /// Floating is the initial content of month-view week tabs. The setter passes each new
        /// value straight to the view.
        /// </summary>
        private WeekTabFormat _weekTabFormat = WeekTabFormat.Floating;
        /// <summary>
        /// Gets or sets a value determining the content of week tabs in the month view mode.
        /// </summary>
        [C1Description("WeekTabFormat", "Determines the content of week tabs in the month view mode.")]
        [DefaultValue(typeof(WeekTabFormat), "Floating")]
        [C1Category("Layout")]
        public WeekTabFormat WeekTabFormat
        {
            get { return _weekTabFormat; }
            set 
            {
                _weekTabFormat = value;
                View.WeekTabFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets a value determining which actions are allowed to the end-user.
        /// </summary>
        [C1Description("EditOptions", "Determines which actions are allowed to the end-user.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(EditOptions.All)]
        [C1Category("Behavior")]
        [Editor("C1.Win.Design.FlagEditor, C1.Win.6.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public EditOptions EditOptions
        {
            get { return View.EditOptions; }
            set { View.EditOptions = value; }
        }
        /// <summary>
        /// Gets or sets a value determining whether the control shows context menu.
        /// </summary>
        [C1Description("ShowContextMenu", "Determines whether the control shows context menu.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool ShowContextMenu
        {
            get { return _showContextMenu; }
            set
            {
                // Turning the menu off strips its items at once. ContextMenuStrip_Opening also
                // checks the flag and cancels the menu while it is off.
                if (_showContextMenu != value)
                {
                    _showContextMenu = value;
                    if (!value)
                        ClearContextMenu();
                }
            }
        }

        /// <summary>
        /// Gets or sets the context menu.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return base.ContextMenuStrip;
            }
            set
            {
                // A null value is detached and replaced by a new, empty ContextMenuStrip, so the
                // base property never stays null after this setter.
                if (value == null)
                {
                    base.ContextMenuStrip.Opening -= new CancelEventHandler(ContextMenuStrip_Opening);
                    base.ContextMenuStrip.ItemClicked -= new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);

                    value = new ContextMenuStrip();
                }

                base.ContextMenuStrip = value;

                if (base.ContextMenuStrip != null)
                {
                    // Whatever strip is assigned gets the Opening and ItemClicked handlers. A user
                    // strip therefore keeps its own items, and the built-in items are appended
                    // each time it opens.
                    base.ContextMenuStrip.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
                    base.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether the control shows appointment tooltips.
        /// </summary>
        [C1Description("ShowAppointmentToolTip", "Determines whether the control shows appointment tooltips.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool ShowAppointmentToolTip
        {
            get
            {
                return View.ShowToolTips;
            }
            set
            {
                View.ShowToolTips = value;
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether the control shows appointment status in Day, WorkingWeek, Week and TimeLine views.
        /// </summary>
        [C1Description("ShowAppointmentStatus", "Determines whether the control shows appointment status in Day, WorkingWeek, Week and TimeLine views.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool ShowAppointmentStatus
        {
            get { return _showAppointmentStatus; }
            // Only stored. Other code reads it when drawing status, so changing it does not
            // trigger a repaint here.
            set { _showAppointmentStatus = value; }
        }

        /// <summary>
        /// Gets or sets a value determining whether the control shows the reminder form.
        /// </summary>
        [C1Description("ShowReminderForm", "Determines whether the control shows the reminder form.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool ShowReminderForm
        {
            get { return _showReminderForm; }
            set
            {
                // Turning the form on creates it only after initialization; before that,
                // OnHandleCreated creates it. Turning it off closes and disposes the form.
                if (_showReminderForm != value)
                {
                    _showReminderForm = value;
                    if (value && _initialized)
                        CreateReminderForm();
                    if (!value && _reminderForm != null)
                    {
                        _reminderForm.Close();
                        _reminderForm.Dispose();
                        _reminderForm = null;
                    }
                }
                else if (value && _reminderForm != null)
                {
                    if (!_reminderForm.IsDisposed && _reminderForm._reminders.Count > 0)
                        _reminderForm.Show();
                }
            }
        }

        /// <summary>
        /// Determines the <see cref="CalendarInfo"/> object.
        /// </summary>
		[C1Description("CalendarInfo", "The CalendarInfo object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Behavior")]
		public CalendarInfo CalendarInfo
		{
			get
			{
				// Calendar settings live in the storage, so CalendarInfo and DataStorage always
				// describe the same data.
				return _dataStorage.Info;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="C1ScheduleStorage"/> object.
		/// </summary>
		[C1Description("DataStorage", "The C1ScheduleStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Data")]
        public C1ScheduleStorage DataStorage
		{
			get
			{
				return _dataStorage;
			}
		}

        /// <summary>
        /// Gets a value determining the list of bolded dates.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DateList BoldedDates
        {
            get { return _dataStorage.Days.BoldedDates; }
        }

        /// <summary>
        /// Gets a value determining the list of recent locations.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<string> Locations
        {
            // Filled by AddLocation with distinct non-empty strings in the order they were first
            // seen. Nothing in this control removes entries.
            get { return _locations; }
        }

        /// <summary>
        /// Gets a value determining the list of selected dates.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DateTime[] SelectedDates
        {
            get
            {
                // Returns a copy, so callers cannot change the internal sorted list.
                return _selectedDates.ToArray();
            }
        }

        /// <summary>
        /// Gets or sets a value determining the currently selected date.
        /// </summary>
        [C1Description("CurrentDate", "The currently selected date.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DateTime CurrentDate 
        {
            get 
            {
                return _currentDate;
            }
            // Only internal code can move the anchor. Each change recomputes _selectedInterval and
            // may raise SelectedIntervalChanged.
            internal set 
            {
                if (_currentDate != value)
                {
                    _currentDate = value;
                    UpdateSelectedInterval();
                }
            }
        }

        internal DateTime SelectionEnd 
        { 
            get 
            {
                return _selectionEnd;
            }
            set 
            {
                if (_selectionEnd != value)
                {
                    _selectionEnd = value;
                    UpdateSelectedInterval();
                }
            }
        }
        
        /// <summary>
        /// Orders the two anchors into _selectedInterval. When _selectionEnd is later, they are
        /// used as they are. Otherwise the anchor cell itself must be included: in non-slot views,
        /// or for whole distinct days, one day is added; in slot views one TimeScale is added.
        /// Example: current 10:00, end 9:00, TimeScale 30 minutes in a day view gives 9:00 to
        /// 10:30. Equal times 9:00 and 9:00 give 9:00 to 9:15 with a 15-minute scale.
        /// </summary>
        void UpdateSelectedInterval()
        {
            DateTime start, end;
            if (_selectionEnd > _currentDate)
            {
                start = _currentDate;
                end = _selectionEnd;
            }
            else
            {
                start = _selectionEnd;
                end = _currentDate;
                if (!View.IsNoView)
                {
                    // Two distinct midnights count as whole days even in a slot view, so a
                    // reversed two-day pick from day 5 back to day 3 covers day 3 at 00:00 to day
                    // 6 at 00:00.
                    if (!View.IsSlotsView || ((start.Date == start) && (end.Date == end) && (end != start)))
                        end = end.AddDays(1);
                    else
                        end = end.Add(CalendarInfo.TimeScale);
                }
            }

            // The interval object is changed in place rather than replaced, so the TimeInterval
            // that SelectedInterval returns always shows the current values.
            if (_selectedInterval.Start != start || _selectedInterval.End != end)
            {
                _selectedInterval.Start = start;
                _selectedInterval.End = end;

                // No event fires during initialization or a batch update. EndUpdate does not raise
                // a missed event afterwards.
                if (_initialized && !_isInBatch)
                    OnSelectedIntervalChanged(new SelectedIntervalChangedEventArgs(_selectedInterval));
            }
        }

        /// <summary>
        /// Clamps a requested range to the calendar, then recomputes the interval. A start before
        /// FirstDate moves to FirstDate, and an end that then falls before it becomes one slot or
        /// one day later. Otherwise an end past LastTime moves to LastTime, and a start beyond it
        /// becomes one slot earlier, or LastDate in day-based views. Only one side is clamped per
        /// call.
        /// </summary>
        internal void UpdateSelectedInterval(DateTime start, DateTime end)
        {
            if (start < CalendarInfo.FirstDate)
            {
                start = CalendarInfo.FirstDate;
                if (end < start)
                    end = View.IsSlotsView ? start.Add(CalendarInfo.TimeScale) : start.AddDays(1);
            }
            else if (end > CalendarInfo.LastTime)
            {
                end = CalendarInfo.LastTime;
                if (end < start)
                    start = View.IsSlotsView ? end.Add(-CalendarInfo.TimeScale) : CalendarInfo.LastDate;
            }

            // Writes the fields directly instead of using the properties, so the interval is
            // recomputed and the event raised once rather than twice.
            _currentDate = start;
            _selectionEnd = end;
            UpdateSelectedInterval();
        }

        /// <summary>
        /// Gets a value determining the currently selected time interval. 
        /// </summary>
        [C1Description("SelectedInterval", "The currently selected time interval.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TimeInterval SelectedInterval 
        {
            get {return _selectedInterval;}
        }

        /// <summary>
        /// Gets a value determining the list of currently selected appointments.
        /// </summary>
        [C1Description("SelectedAppointments", "The list of currently selected appointments.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1.Schedule.AppointmentList SelectedAppointments
        {
            get
            {
                return _selectedApps;
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether the control accepts dropped data.
        /// </summary>
        [C1Description("AllowDrop", "Determines whether the control accepts dropped data.")]
        [C1Category("Behavior")]
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            // Drops land on the child view, so the view must accept them as well as this control.
            set { View.AllowDrop = base.AllowDrop = value; }
        }

        /// <summary>
		/// Determines the <see cref="C1.Schedule.Printing.PrintInfo"/> object.
		/// </summary>
		[C1Description("Printing.PrintInfo", "Information related to printing the schedule.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Printing")]
        public C1.Schedule.Printing.PrintInfo PrintInfo
		{
			get { return _printInfo; }
		}

        internal ScheduleView View
        {
            get { return _view; }
        }
        
        /// <summary>
        /// Returns the date and time at a given point.
        /// </summary>
        /// <param name="location">The position of interest on the screen.</param>
        public DateTime GetDateTimeAtPoint(Point location)
        {
            // Falls back to CurrentDate when the screen point is outside the view, so this public
            // method never returns the MinValue sentinel.
            DateTime date = GetDateTimeAtPointInternal(location);
            if (date != DateTime.MinValue)
                return date;
            return CurrentDate;
        }

        /// <summary>
        /// The point is in screen coordinates. A 1x1 rectangle tests whether it lies inside the
        /// view's bounds. It is then converted to view client coordinates, and Y is adjusted by the
        /// view's vertical ScrollPosition before the view resolves the date-time. DateTime.MinValue
        /// means outside the view; PerformDragDrop checks for it.
        /// </summary>
        internal DateTime GetDateTimeAtPointInternal(Point location)
        {
            Point loc = PointToClient(location);
            if (View.Bounds.IntersectsWith(new Rectangle(loc, new Size(1, 1))))
            {
                loc = View.PointToClient(location);
                loc.Y -= View.ScrollPosition.Y;
                return View.GetDateTime(loc);
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Returns the <see cref="Appointment"/> object at a given point.
        /// </summary>
        /// <param name="location">The position of interest on the screen.</param>
        public C1.Schedule.Appointment GetAppointmentAtPoint(Point location)
        {
            // GetCurrentElement already promotes text or icons inside an appointment to their
            // AppElement, so any point over an appointment returns it.
            C1.Framework.Element element = GetCurrentElement(location);
            if (element is C1.Win.Schedule.UI.AppElement)
                return ((C1.Win.Schedule.UI.AppElement)element).Appointment;
            return null;
        }

        /// <summary>
        /// Navigates the control to a given date.
        /// </summary>
        /// <param name="date">Date to be selected.</param>
        public void GoToDate(DateTime date)
        {
            // Before initialization the view is not built yet, so navigation is ignored.
            if (!_initialized)
                return;

            // Dates past LastTime go to LastDate and dates before FirstDate go to FirstDate. An
            // in-range date keeps only its day part, so 14:30 on some day navigates to that day at
            // 00:00.
            if (date > CalendarInfo.LastTime) 
            {
                date = CalendarInfo.LastDate;
            }
            else if (date < CalendarInfo.FirstDate) 
            {
                date = CalendarInfo.FirstDate;
            } 
            else 
            {
                date = date.Date;
            }

            _view.GoToDate(date);
            _panel.Refresh();
        }

        /// <summary>
        /// Scrolls to the given time.
        /// </summary>
        /// <param name="time">Time to scroll to.</param>
        public void EnsureVisibleTime(TimeSpan time) 
        {
            _view.EnsureVisibleTime(time);
        }

        /// <summary>
        /// Displays appropriate date interval.
        /// </summary>
        /// <param name="dates">Array of dates defining desired date range.</param>
		public void ShowDates(params DateTime[] dates)
		{
			// Passes no view type, leaving the choice to InitializeView.
			ShowDates(dates, null);
		}

        /// <summary>
        /// Displays appropriate date interval.
        /// </summary>
        /// <param name="dates">Array of dates defining desired date range.</param>
        /// <param name="view">ScheduleViewEnum member defining desired view.</param>
		public void ShowDates(DateTime[] dates, ScheduleViewEnum? view)
		{
			if (!_initialized)
				return;

            _view.InitializeView(dates, view, true);
		}

        /// <summary>
        /// Exports all appointments or a single appointment to a file.
        /// </summary>
        /// <param name="parameter">Appointment to be exported or null.</param>
        /// <param name="dialogTitle">SaveFileDialog title.</param>
        public void Export(object parameter, string dialogTitle) 
        {
            // The filter lists XML, iCal and Binary as indexes 1 to 3. The preselected index
            // follows Settings.DefaultFileFormat, and XML is the fallback.
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.DereferenceLinks = true;
                saveFileDialog.Title = dialogTitle;
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.FileName = "C1Schedule";
                Appointment app = parameter as Appointment;
                if (app != null)
                    saveFileDialog.FileName = app.GetFileName();
                saveFileDialog.AddExtension = true;
                saveFileDialog.Filter = "Xml (*.xml)|*.xml|iCal (*.ics)|*.ics|Binary (*.dat)|*.dat";
                switch (Settings.DefaultFileFormat) 
                {
                    case C1.Schedule.FileFormatEnum.ICAL:
                        saveFileDialog.FilterIndex = 2;
                        break;
                    case C1.Schedule.FileFormatEnum.Binary:
                        saveFileDialog.FilterIndex = 3;
                        break;
                    default:
                        saveFileDialog.FilterIndex = 1;
                        break;
                }
                saveFileDialog.SupportMultiDottedExtensions = true;

                // A known extension decides the format regardless of the filter. Any other
                // extension takes the format of the chosen filter and gets that extension
                // appended. Example: "plan.txt" saved with the first filter becomes "plan.txt.xml"
                // in XML.
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                C1.Schedule.FileFormatEnum format = C1.Schedule.FileFormatEnum.XML;
                string ext = Path.GetExtension(saveFileDialog.FileName).ToLower();
                string fileName = saveFileDialog.FileName;
                switch (ext)
                {
                    case ".xml":
                        format = C1.Schedule.FileFormatEnum.XML;
                        break;
                    case ".ics":
                        format = C1.Schedule.FileFormatEnum.ICAL;
                        break;
                    case ".dat":
                        format = C1.Schedule.FileFormatEnum.Binary;
                        break;
                    default:
                        switch (saveFileDialog.FilterIndex)
                        {
                            case 1:
                                format = C1.Schedule.FileFormatEnum.XML;
                                if (!fileName.EndsWith(".xml")) fileName += ".xml";
                                break;
                            case 2:
                                format = C1.Schedule.FileFormatEnum.ICAL;
                                if (!fileName.EndsWith(".ics")) fileName += ".ics";
                                break;
                            case 3:
                                format = C1.Schedule.FileFormatEnum.Binary;
                                if (!fileName.EndsWith(".dat")) fileName += ".dat";
                                break;
                        }
                        break;
                }

                // BeforeExport may cancel the export or replace Data; the code below reads the
                // replacement.
                ExchangeEventArgs args = new ExchangeEventArgs(parameter, format);
                OnBeforeExport(this, args);
                if (args.Cancel)
                    return;
                
                // A single appointment is wrapped in a one-item list. Any IList of appointments
                // exports only those. Anything else, including null from the menu's Export item,
                // exports the whole storage.
                app = args.Data as Appointment;
                if (app != null) 
                {
                    List<Appointment> list = new List<Appointment>();
                    list.Add(app);
                    args.Data = list;
                }
                IList<Appointment> data = args.Data as IList<Appointment>;
                if (data != null)
                    _dataStorage.Export(fileName, data, format);
                else
                    _dataStorage.Export(fileName, format);
            }
        }

        /// <summary>
        /// Imports appointments from a file.
        /// </summary>
        /// <param name="dialogTitle">OpenFileDialog title.</param>
        public void Import(string dialogTitle)
        {
            // The format comes from the file extension alone. Files with other extensions, picked
            // through All Files, are read as XML.
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.RestoreDirectory = true;
                openFileDialog.DereferenceLinks = true;
                openFileDialog.Title = dialogTitle;
                openFileDialog.Filter = "Xml (*.xml)|*.xml|iCal (*.ics)|*.ics|Binary (*.dat)|*.dat|All Files (*.*)|*.*";
                switch (Settings.DefaultFileFormat)
                {
                    case C1.Schedule.FileFormatEnum.ICAL:
                        openFileDialog.FilterIndex = 2;
                        break;
                    case C1.Schedule.FileFormatEnum.Binary:
                        openFileDialog.FilterIndex = 3;
                        break;
                    default:
                        openFileDialog.FilterIndex = 1;
                        break;
                }

                if (openFileDialog.ShowDialog() != DialogResult.OK)
                    return;

                string ext = Path.GetExtension(openFileDialog.FileName).ToLower();
                C1.Schedule.FileFormatEnum format = C1.Schedule.FileFormatEnum.XML;
                switch (ext)
                {
                    case ".xml":
                        format = C1.Schedule.FileFormatEnum.XML;
                        break;
                    case ".ics":
                        format = C1.Schedule.FileFormatEnum.ICAL;
                        break;
                    case ".dat":
                        format = C1.Schedule.FileFormatEnum.Binary;
                        break;
                }
                // BeginUpdate stops per-appointment handlers during the load. The finally block
                // always ends the batch with a full refresh, even when the import failed. Any
                // exception is replaced by a localized warning box.
                try
                {
                    BeginUpdate();
                    _dataStorage.Import(openFileDialog.FileName, format);
                }
                catch
                {
                    MessageBox.Show(Strings.MiscStrings.Item("ImportError", CalendarInfo.CultureInfo),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Without in-place editing a new appointment goes through the dialog instead. Otherwise it
        /// is added straight to the collection, selected alone, and opened for in-place editing if
        /// BeforeAppointmentCreate allows.
        /// </summary>
        internal void CreateDefaultAppointment(bool allDay)
        {
            if ((EditOptions & EditOptions.AllowInplaceEdit) == 0)
            {
                ShowNewAppointmentForm(allDay, false);
                return;
            }
            C1.Schedule.Appointment app = new C1.Schedule.Appointment();

            InitializeAppointment(app, allDay);

            if (OnBeforeAppointmentCreate(app))
            {
                // Adding raises AppointmentAdded, which puts the appointment's element into the
                // view before it is selected and put into edit mode.
                _appointments.Add(app);
                SelectAppointment(app, false);
                View.EnterEditMode(app);
            }
        }

        /// <summary>
        /// Takes the selected interval as the time range. In day-based views a selection of at most
        /// one day becomes a single slot at the configured day start. Example: a month cell from
        /// 00:00 to 00:00 the next day, with StartDayTime 8:00 and TimeScale 30 minutes, gives 8:00
        /// to 8:30. Longer selections are kept as they are.
        /// </summary>
        void InitializeAppointment(Appointment app, bool allDay)
        {
            app.Start = _selectedInterval.Start;
            app.End = _selectedInterval.End;
            if (allDay)
            {
                app.AllDayEvent = true;
            }
            else if (!View.IsNoView && !View.IsSlotsView)
            {
                if (app.Duration.TotalDays <= 1)
                {
                    app.Start = app.Start.Date.Add(CalendarInfo.StartDayTime);
                    app.Duration = CalendarInfo.TimeScale;
                }
            }

            // The appointment is linked to this collection but not added to it. Adding is left to
            // the caller.
            app.ParentCollection = _appointments;

            // In grouped mode the new appointment gets the selected group's owner under the
            // current GroupBy, so it shows in that group.
            if (SelectedGroupItem != null)
                app.SetOwner(SelectedGroupItem.Owner, null, GroupBy);

            // Reminder defaults come from Settings, the same values PerformDragDrop uses for
            // dropped text.
            app.ReminderSet = _settings.SetReminder;
            app.ReminderTimeBeforeStart = _settings.ReminderTimeBeforeStart;
        }

        /// <summary>
        /// Creates and opens dialog for custom Appointment.
        /// </summary>
        public void CreateAppointment()
        {
            ShowNewAppointmentForm(false, false);
        }

        /// <summary>
        /// Creates and opens dialog for custom all-day event.
        /// </summary>
        public void CreateAllDayEvent()
        {
            ShowNewAppointmentForm(true, false);
        }

        /// <summary>
        /// Creates and opens dialog for custom reccuring all day event.
        /// </summary>
        public void CreateReccuringAllDayEvent()
        {
            ShowNewAppointmentForm(true, true);
        }

        /// <summary>
        /// Creates and opens dialog for custom reccuring appointment.
        /// </summary>
        public void CreateReccuringAppointment()
        {
            ShowNewAppointmentForm(false, true);
        }

        /// <summary>
        /// Both the create check and the show check must pass. Either one also returns false when
        /// EditOptions lacks the matching flag. The dialog opens modeless.
        /// </summary>
        void ShowNewAppointmentForm(bool allDay, bool editRecurrence)
        {
            C1.Schedule.Appointment app = new C1.Schedule.Appointment();
            InitializeAppointment(app, allDay);

            if (OnBeforeAppointmentCreate(app) && OnBeforeAppointmentShow(this, app))
            {
                new C1.Win.Schedule.Forms.AppointmentForm(this, app, editRecurrence, true).Show();
            }
        }

        /// <summary>
        /// Searches every open form, not only those of this schedule, for an appointment form whose
        /// initial appointment is this very instance. If one is found it is brought to the front
        /// and no second editor opens.
        /// </summary>
        internal bool ActivateOpenedAppointmentForm(C1.Schedule.Appointment appointment)
        {
            foreach (Form c in Application.OpenForms)
            {
                if (c is C1.Win.Schedule.Forms.AppointmentForm)
                {
                    if (((C1.Win.Schedule.Forms.AppointmentForm)c)._initialAppointment == appointment)
                    {
                        c.BringToFront();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Creates and opens dialog for changing recurrences.
        /// </summary>
        /// <param name="appointment">Appointment to be edited - should have RecurrenceState that is Master or Skeleton, or will be replaced with the Master.</param>
        public void EditRecurrence(C1.Schedule.Appointment appointment)
        {
            // Recurrence can only be edited on the series, so an occurrence or exception is
            // replaced by its master before any search or check.
            if (appointment.RecurrenceState == C1.Schedule.RecurrenceStateEnum.Occurrence ||
                appointment.RecurrenceState == C1.Schedule.RecurrenceStateEnum.Exception)
                appointment = appointment.ParentRecurrence;
            if (ActivateOpenedAppointmentForm(appointment)) return;
            if (!OnBeforeAppointmentShow(this, appointment)) return;
            System.Windows.Forms.Control form = new C1.Win.Schedule.Forms.AppointmentForm(this, appointment, true);
            form.Show();
            form.BringToFront();
        }


        /// <summary>
        /// Creates and opens dialog for editing appointment properties.
        /// </summary>
        /// <param name="app">Appointment object to be edited.</param>
		public void EditAppointment(Appointment app) 
        {
            // Occurrences and exceptions first ask whether to open the whole series. Cancelling
            // the question aborts. Choosing the series switches to the master and reuses its
            // editor if one is open. The subject is shortened for the question: more than 10
            // characters keeps the first 7 plus "...", so "Team planning" becomes "Team pl...".
            if (ActivateOpenedAppointmentForm(app)) return;
            if (!OnBeforeAppointmentShow(this, app)) return;
            if (app.RecurrenceState == RecurrenceStateEnum.Occurrence ||
                app.RecurrenceState == RecurrenceStateEnum.Exception)
            {
                string subject = (app.Subject.Length > 10) ? app.Subject.Substring(0, 7) + "..." : app.Subject;
                Forms.QEditForm dialog = new C1.Win.Schedule.Forms.QEditForm(this, string.Format(Strings.MiscStrings.Item("OpenSeries", CalendarInfo.CultureInfo), subject));
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (dialog.All)
                    {
                        app = app.ParentRecurrence;
                        if (ActivateOpenedAppointmentForm(app)) return;
                    }
                }
                else
                    return;
            }
            System.Windows.Forms.Control form = new C1.Win.Schedule.Forms.AppointmentForm(this, app);
            form.Show();
            form.BringToFront();
        }

        /// <summary>
        /// Deletes an occurrence or all occurrrences of a recurring appointment 
        /// </summary>
        /// <param name="app">Appointment object to be removed.</param>
        public void RemoveAppointment(C1.Schedule.Appointment app)
        {
            // Removal handlers would each raise SelectedAppointmentsChanged. Suppressing them
            // yields exactly one event afterwards, raised even if the user cancelled.
            _needAppsChangedEvent = false;
            RemoveAppointmentInternal(app);
            OnSelectedAppointmentsChanged(new SelectedAppointmentsChangedEventArgs(_selectedApps));
            _needAppsChangedEvent = true;
        }

        /// <summary>
        /// BeforeAppointmentDelete and EditOptions can veto the removal. For an occurrence or
        /// exception the user picks one item or the series, and cancelling the question aborts.
        /// Editors showing the item or its master are closed before Delete.
        /// </summary>
        internal void RemoveAppointmentInternal(Appointment app) 
        {
            if (!OnBeforeAppointmentDelete(this, app))
                return;

            if (app.RecurrenceState == RecurrenceStateEnum.Occurrence ||
                app.RecurrenceState == RecurrenceStateEnum.Exception)
            {
                string subject = (app.Subject.Length > 10) ? app.Subject.Substring(0, 7) + "..." : app.Subject;
                Forms.QRemoveForm dialog = new C1.Win.Schedule.Forms.QRemoveForm(this, string.Format(Strings.MiscStrings.Item("RemoveSeries", CalendarInfo.CultureInfo), subject));
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (dialog.All)
                    {
                        app = app.ParentRecurrence;
                    }
                }
                else
                    return;
            }

            CloseAppointmentForms(app);
            app.Delete();
        }

        /// <summary>
        /// Walks OpenForms backwards, because Close removes entries. Only this schedule's forms
        /// whose initial appointment is the item or its master are closed.
        /// </summary>
        private void CloseAppointmentForms(Appointment app)
        {
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                Form form = Application.OpenForms[i] as Forms.AppointmentForm;
                if (form != null && ((Forms.AppointmentForm) form).Schedule == this)
                {
                    Appointment appointment = ((Forms.AppointmentForm)form)._initialAppointment;
                    if (appointment != null)
                        if (appointment == app || appointment == app.ParentRecurrence)
                            form.Close();
                }
            }
        }

        /// <summary>
        /// Iterates backwards because each deletion also takes the item out of _selectedApps
        /// through RemoveFromSelection. The final event carries null args data instead of the
        /// emptied list.
        /// </summary>
        internal void RemoveSelectedAppointments()
        {
            _needAppsChangedEvent = false;
            for (int i = _selectedApps.Count - 1; i >= 0; i--)
            {
                RemoveAppointmentInternal(_selectedApps[i]);
            }
            OnSelectedAppointmentsChanged(new SelectedAppointmentsChangedEventArgs(null));
            _needAppsChangedEvent = true;
        }

        /// <summary>
        /// Selects appointment or selects next/previous appointment relatively to previously selected one.
        /// </summary>
        /// <param name="appointment">Appointment to be selected.</param>
        /// <param name="extendSelection">Determines whether it should extend the current selection.</param>
        public void SelectAppointment(Appointment appointment, bool extendSelection)
        {
            SelectAppointment(appointment, true, extendSelection);
        }

        /// <summary>
        /// Moves the selection to the next or previous appointment. The search window spans the
        /// selected dates, from the first date to the day after the last. Moving forward, the
        /// window starts at the current appointment's start (or the interval start). Moving back,
        /// it ends at the current appointment's end (or one slot after the interval start).
        /// </summary>
        internal void SelectAppointment(bool next)
        {
            Appointment current = SelectedAppointments.Count > 0 ? SelectedAppointments[0] : null;
            
            DateTime start = SelectedDates[0];
            DateTime end = SelectedDates[SelectedDates.Length - 1].AddDays(1);

            if (next)
                start = current == null ? _selectedInterval.Start : current.Start;
            else
                end = current == null ? _selectedInterval.Start.Add(CalendarInfo.TimeScale) : current.End;

            C1.Schedule.Appointment appToSelect = null;
            // With no group selected the first visible group is chosen, so the occurrence query
            // below always has a group owner.
            if (_selectedGroup == null)
                SelectedGroupItem = VisibleGroupItems[0];

            C1.Schedule.AppointmentList list = _appointments.GetOccurrences(_selectedGroup.Owner, _groupBy, start, end, true);

            if (list.Count > 0)
            {
                if (View.IsSlotsView)
                {
                    // In slot views only appointments that start inside the window count. Ones
                    // that merely overlap it from outside are dropped.
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        if (list[i].Start < start || list[i].Start > end)
                            list.RemoveAt(i);
                    }
                }
                if (list.Count == 0)
                    return;

                // Sorting with AppointmentComparison fixes the order. Example: list A 9:00, B
                // 10:00, C 11:00 with B current moves to C (next) or A (previous); with C current
                // and next, nothing is picked.
                list.Sort(AppointmentComparison);
                if (current == null)
                {
                    appToSelect = next ? list[0] : list[list.Count - 1];
                }
                else if (list.Count > 1)
                {
                    if (next)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == current && i < list.Count - 1)
                            {
                                appToSelect = list[i + 1];
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = list.Count - 1; i >= 0; i--)
                        {
                            if (list[i] == current && i > 0)
                            {
                                appToSelect = list[i - 1];
                                break;
                            }
                        }
                    }
                }
            }
            if (appToSelect != null)
            {
                View.ClearSelectedSlots();
                View.ScrollAppointmentIntoView(appToSelect);
                SelectAppointment(appToSelect, true, false);
            }
            else if (current != null)
            {
                View.MoveSelectionToSlots(null, current);
            }
        }

        /// <summary>
        /// Updates _selectedApps and raises SelectedAppointmentsChanged only when the set really
        /// changed. Example: with A and B selected, a plain click on A leaves only A and raises the
        /// event because the count was above one. Clicking A again while only A is selected changes
        /// nothing and raises nothing.
        /// </summary>
        internal void SelectAppointment(Appointment appointment, bool select, bool extendSelection)
        {
            // The view's selection is cleared first, then synced from _selectedApps, so view
            // highlighting never keeps stale items.
            View.ClearSelectedAppointments();
            bool changed = false;
            if (select)
            {
                if (extendSelection)
                {
                    if (!_selectedApps.Contains(appointment))
                    {
                        changed = true;
                        _selectedApps.Add(appointment);
                    }
                }
                else
                {
                    if (!_selectedApps.Contains(appointment))
                        changed = true;
                    else if (_selectedApps.Count > 1)
                        changed = true;

                    _selectedApps.Clear();
                    _selectedApps.Add(appointment);
                }
            }
            else
            {
                if (_selectedApps.Contains(appointment))
                {
                    changed = true;
                    _selectedApps.Remove(appointment);
                }
            }

            View.UpdateSelectedAppointments();

            if (changed)
                OnSelectedAppointmentsChanged(new SelectedAppointmentsChangedEventArgs(_selectedApps));
        }

        #region Events

        internal event EventHandler BoldedDatesChanged;

        /// <summary>
        /// Not raised during initialization or a batch; EndUpdate does not replay it.
        /// </summary>
        void OnBoldedDatesChanged()
        {
            if (_initialized && !_isInBatch && BoldedDatesChanged != null)
                BoldedDatesChanged(this, null);
        }

        /// <summary>
        /// Occurs before the view type is changed.
        /// </summary>
        [C1Description("BeforeViewChange", "Fired before the view type is changed.")]
        [C1Category("UI")]
        public event EventHandler<BeforeViewChangeEventArgs> BeforeViewChange;

        internal void OnBeforeViewChange(BeforeViewChangeEventArgs args)
        {
            if (BeforeViewChange != null)
                BeforeViewChange(this, args);
        }

        /// <summary>
        /// Occurs before the appointment tooltip is shown.
        /// </summary>
        [C1Description("BeforeAppointmentTooltipShow", "Fired before the appointment tooltip is shown.")]
        [C1Category("UI")]
        public event EventHandler<BeforeAppointmentTooltipShowEventArgs> BeforeAppointmentTooltipShow;

        internal void OnBeforeAppointmentTooltipShow(BeforeAppointmentTooltipShowEventArgs args)
        {
            if (BeforeAppointmentTooltipShow != null)
                BeforeAppointmentTooltipShow(this, args);
        }

        /// <summary>
        /// Occurs before the appointment content is formatted.
        /// </summary>
        [C1Description("BeforeAppointmentFormat", "Fired before the appointment content is formatted.")]
        [C1Category("UI")]
        public event EventHandler<BeforeAppointmentFormatEventArgs> BeforeAppointmentFormat;

        internal void OnBeforeAppointmentFormat(BeforeAppointmentFormatEventArgs args)
        {
            // Skipped while the appointment is being edited in place, so handlers do not restyle
            // the text being typed.
            if (!args.Appointment.IsEdit && BeforeAppointmentFormat != null)
                BeforeAppointmentFormat(this, args);
        }

        /// <summary>
        /// Occurs before the time interval is formatted.
        /// </summary>
        [C1Description("BeforeTimeFormat", "Fired before the time interval is formatted.")]
        [C1Category("UI")]
        public event EventHandler<BeforeTimeFormatEventArgs> BeforeTimeFormat;

        internal void OnBeforeTimeFormat(BeforeTimeFormatEventArgs args)
        {
            if (BeforeTimeFormat != null)
                BeforeTimeFormat(this, args);
        }

        /// <summary>
        /// Occurs before the group header is formatted.
        /// </summary>
        [C1Description("BeforeGroupHeaderFormat", "Fired before the group header is formatted.")]
        [C1Category("UI")]
        public event EventHandler<BeforeGroupHeaderFormatEventArgs> BeforeGroupHeaderFormat;

        internal void OnBeforeGroupHeaderFormat(BeforeGroupHeaderFormatEventArgs args)
        {
            if (BeforeGroupHeaderFormat != null)
                BeforeGroupHeaderFormat(this, args);
        }

        /// <summary>
        /// Occurs when user clicks hyperlink within the appointment element.
        /// </summary>
        [C1Description("AppointmentLinkClicked", "Fired when user clicks hyperlink within the appointment element.")]
        [C1Category("UI")]
        public event EventHandler<AppointmentLinkClickedEventArgs> AppointmentLinkClicked;

        internal void OnAppointmentLinkClicked(AppointmentLinkClickedEventArgs args)
        {
            if (AppointmentLinkClicked != null)
                AppointmentLinkClicked(this, args);
        }

        /// <summary>
        /// Occurs before the context menu is shown.
        /// </summary>
        [C1Description("BeforeContextMenuShow", "Fired before the context menu is shown.")]
        [C1Category("UI")]
        public event EventHandler<BeforeContextMenuShowEventArgs> BeforeContextMenuShow;

        internal void OnBeforeContextMenuShow(BeforeContextMenuShowEventArgs args)
        {
            if (BeforeContextMenuShow != null)
                BeforeContextMenuShow(this, args);
        }

        /// <summary>
        /// Occurs when the range of visible days is changed.
        /// </summary>
        [C1Description("SelectionChanged", "Fired when the range of visible days is changed.")]
        [C1Category("Selection")]
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Stores the new day selection sorted and free of duplicates. If the count differs, the
        /// list is rebuilt, skipping repeats of the previous value. If the count is equal, entries
        /// are compared position by position by date. Example: old list days 1, 2, 3 and new
        /// selection 3, 2, 4 sorts to 2, 3, 4; every position differs, so the list is replaced and
        /// SelectionChanged fires.
        /// </summary>
        internal void OnSelectionChanged(SelectionChangedEventArgs args)
        {
            bool changed = false;
            if (args.Selection == null || args.Selection.Length == 0)
            {
                changed = _selectedDates.Count > 0;
                _selectedDates.Clear();
            }
            else
            {
                List<DateTime> dates = new List<DateTime>(args.Selection);
                dates.Sort();
                if (_selectedDates.Count != dates.Count)
                {
                    changed = true;
                    _selectedDates.Clear();
                    _selectedDates.Add(dates[0]);
                    for (int i = 1; i < dates.Count; i++)
                    {
                        if (_selectedDates[_selectedDates.Count - 1] != dates[i])
                            _selectedDates.Add(dates[i]);
                    }
                }
                else
                {
                    _selectedDates.Sort();
                    for (int i = _selectedDates.Count - 1; i >= 0; i--)
                    {
                        if (_selectedDates[i] != dates[i].Date)
                        {
                            _selectedDates[i] = dates[i].Date;
                            changed = true;
                        }
                    }
                }
            }

            if (changed && SelectionChanged != null)
                SelectionChanged(this, args);
            // The title panel is redrawn even when nothing changed.
            _panel.Refresh();
        }

        /// <summary>
        /// Occurs when selected time interval is changed.
        /// </summary>
        [C1Description("SelectedIntervalChanged", "Fired when selected time interval is changed.")]
        [C1Category("Selection")]
        public event EventHandler<SelectedIntervalChangedEventArgs> SelectedIntervalChanged;

        internal void OnSelectedIntervalChanged(SelectedIntervalChangedEventArgs args)
        {
            if (SelectedIntervalChanged != null)
                SelectedIntervalChanged(this, args);
        }

        /// <summary>
        /// Occurs when the list of selected appointments is changed.
        /// </summary>
        [C1Description("SelectedAppointmentsChanged", "Fired when the list of selected appointments is changed.")]
        [C1Category("Selection")]
        public event EventHandler<SelectedAppointmentsChangedEventArgs> SelectedAppointmentsChanged;

        internal void OnSelectedAppointmentsChanged(SelectedAppointmentsChangedEventArgs args)
        {
            if (SelectedAppointmentsChanged != null)
                SelectedAppointmentsChanged(this, args);
        }

        /// <summary>
        /// Occurs when the range of available days is changed.
        /// </summary>
        [C1Description("SelectedDaysChanged", "Fired when the range of available days is changed.")]
        [C1Category("Selection")]
        public event EventHandler SelectedDaysChanged;

        /// <summary>
        /// Keeps CurrentDate inside the new range while preserving its time of day. A current 14:00
        /// beyond LastTime becomes LastDate at 14:00. Outside a batch, appointments, locations and
        /// the view are then fully reloaded for the new range.
        /// </summary>
        void OnSelectedDaysChanged()
        {
            if (CurrentDate > CalendarInfo.LastTime)
                CurrentDate = CalendarInfo.LastDate.Add(CurrentDate.TimeOfDay);
            else if (CurrentDate < CalendarInfo.FirstDate)
                CurrentDate = CalendarInfo.FirstDate.Add(CurrentDate.TimeOfDay);

            if (!_isInBatch)
            {
                _appointments.RefreshData(true);
                UpdateLocations();
                _view.RefreshData(true);
                _view.InitializeView(null, _view.ViewType, true);
            }

            if (SelectedDaysChanged != null)
                SelectedDaysChanged(this, null);
        }

        /// <summary>
        /// Occurs before the Reminder dialog box is displayed.
        /// </summary>
        [C1Description("BeforeReminderShow", "Fired before the Reminder dialog box is displayed.")]
        [C1Category("UI")]
        public event CancelReminderEventHandler BeforeReminderShow;

        /// <summary>
        /// Reminders can fire off the UI thread. Invoke runs handlers synchronously on the UI
        /// thread, so a Cancel they set is still seen by OnReminderFire.
        /// </summary>
        void OnBeforeReminderShow(object sender, CancelReminderEventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new CancelReminderEventHandler(OnBeforeReminderShow), sender, e);
                return;
            }
            if (BeforeReminderShow != null)
                BeforeReminderShow(sender, e);
        }

        /// <summary>
        /// Occurs before the Appointment dialog box is displayed.
        /// </summary>
        [C1Description("BeforeAppointmentShow", "Fired before the Appointment dialog box is displayed.")]
        [C1Category("UI")]
        public event CancelAppointmentEventHandler BeforeAppointmentShow;

        /// <summary>
        /// Handlers always run, but the result is false when they cancel or when
        /// AllowAppointmentEdit is absent.
        /// </summary>
        internal bool OnBeforeAppointmentShow(object sender, Appointment appointment)
        {
            CancelAppointmentEventArgs args = new CancelAppointmentEventArgs(appointment);
            if (BeforeAppointmentShow != null)
                BeforeAppointmentShow(sender, args);
            return !args.Cancel && (EditOptions & EditOptions.AllowAppointmentEdit) != 0;
        }

        /// <summary>
        /// Occurs before the new Appointment object is created.
        /// </summary>
        [C1Description("BeforeAppointmentCreate", "Fired before the new Appointment object is created.")]
        [C1Category("UI")]
        public event CancelAppointmentEventHandler BeforeAppointmentCreate;

        /// <summary>
        /// As with the show check, handlers run first, and AllowAppointmentCreate must also be
        /// present for creation to proceed.
        /// </summary>
        bool OnBeforeAppointmentCreate(Appointment app)
        {
            CancelAppointmentEventArgs args = new CancelAppointmentEventArgs(app);
            if (BeforeAppointmentCreate != null)
                BeforeAppointmentCreate(this, args);
            return !args.Cancel && (EditOptions & EditOptions.AllowAppointmentCreate) != 0;
        }

        /// <summary>
        /// Occurs before Appointment is deleted.
        /// </summary>
        [C1Description("BeforeAppointmentDelete", "Fired before Appointment is deleted.")]
        [C1Category("UI")]
        public event CancelAppointmentEventHandler BeforeAppointmentDelete;

        internal bool OnBeforeAppointmentDelete(object sender, Appointment app)
        {
            CancelAppointmentEventArgs args = new CancelAppointmentEventArgs(app);
            if (BeforeAppointmentDelete != null)
                BeforeAppointmentDelete(sender, args);
            return !args.Cancel && (EditOptions & EditOptions.AllowAppointmentDelete) != 0;
        }

        /// <summary>
        /// Occurs before Appointment is dropped.
        /// </summary>
        [C1Description("BeforeAppointmentDrop", "Fired before Appointment is dropped.")]
        [C1Category("UI")]
        public event CancelAppointmentEventHandler BeforeAppointmentDrop;

        /// <summary>
        /// In grouped mode the appointment is moved between owners before the event. It leaves the
        /// first group it belongs to and then joins newGroupOwner, so handlers see the new owner.
        /// If the drop is not cancelled, the target group becomes the selected one.
        /// </summary>
        internal void OnBeforeAppointmentDrop(object sender, CancelAppointmentEventArgs e, BaseObject newGroupOwner, bool keepGroupOwner, bool setAppOwner)
        {
            if (IsGrouped && setAppOwner && !keepGroupOwner)
            {
                Appointment app = e.Appointment;
                foreach (ScheduleGroupItem groupItem in GroupItems)
                {
                    if (app.IsGroupMember(groupItem.Owner, _groupBy))
                    {
                        app.SetOwner(null, groupItem.Owner, _groupBy);
                        break;
                    }
                }
                app.SetOwner(newGroupOwner, null, _groupBy);
            }

            if (BeforeAppointmentDrop != null)
                BeforeAppointmentDrop(sender, e);

            if (IsGrouped && !keepGroupOwner && !e.Cancel)
                GroupItems[newGroupOwner].IsSelected = true;
        }

        /// <summary>
        /// Occurs before Appointment is resized by end-user.
        /// </summary>
        [C1Description("BeforeAppointmentResize", "Fired before Appointment is resized by end-user.")]
        [C1Category("UI")]
        public event CancelAppointmentEventHandler BeforeAppointmentResize;

        internal void OnBeforeAppointmentResize(object sender, CancelAppointmentEventArgs e)
        {
            if (BeforeAppointmentResize != null)
                BeforeAppointmentResize(sender, e);
        }

        /// <summary>
        /// Occurs before Appointment is edited in-place.
        /// </summary>
        [C1Description("BeforeAppointmentEdit", "Fired before Appointment is edited in-place.")]
        [C1Category("UI")]
        public event CancelAppointmentEventHandler BeforeAppointmentEdit;

        /// <summary>
        /// Without AllowInplaceEdit the result is false and BeforeAppointmentEdit is never raised.
        /// </summary>
        internal bool OnBeforeAppointmentEdit(Appointment app)
        {
            if ((EditOptions & EditOptions.AllowInplaceEdit) == 0)
                return false;
            CancelAppointmentEventArgs args = new CancelAppointmentEventArgs(app);
            if (BeforeAppointmentEdit != null)
                BeforeAppointmentEdit(this, args);
            return !args.Cancel;
        }

        /// <summary>
        /// Occurs when AppointmentCollection has been loaded.
        /// </summary>
        [C1Description("AppointmentsLoaded", "Fired when AppointmentCollection has been loaded.")]
        [C1Category("Data")]
        public event EventHandler AppointmentsLoaded;

        /// <summary>
        /// Re-raised with this control as sender and null args, whatever the storage passed.
        /// </summary>
        internal void OnAppointmentsLoaded(object sender, EventArgs args)
        {
            if (AppointmentsLoaded != null)
                AppointmentsLoaded(this, null);
        }

        /// <summary>
        /// Occurs before performing export operation.
        /// </summary>
        [C1Description("BeforeExport", "Fired before performing export operation.")]
        [C1Category("Data")]
        public event EventHandler<ExchangeEventArgs> BeforeExport;

        internal void OnBeforeExport(object sender, ExchangeEventArgs args)
        {
            if (BeforeExport != null)
                BeforeExport(this, args);
        }

        /// <summary>
        /// Occurs before Appointment is saved by end-user.
        /// </summary>
        [C1Description("BeforeAppointmentSave", "Fired before Appointment is saved by end-user.")]
        [C1Category("UI")]
        public event CancelAppointmentEventHandler BeforeAppointmentSave;

        internal bool OnBeforeAppointmentSave(Appointment app)
        {
            // Saving counts as editing, so AllowAppointmentEdit gates it before handlers run.
            if ((EditOptions & EditOptions.AllowAppointmentEdit) == 0)
                return false;
            CancelAppointmentEventArgs args = new CancelAppointmentEventArgs(app);
            if (BeforeAppointmentSave != null)
                BeforeAppointmentSave(this, args);
            return !args.Cancel;
        }

        /// <summary>
        /// Occurs when Appointment.RecurrenceState is changed.
        /// </summary>
        [C1Description("AppointmentRecurrenceStateChanged", "Fired when Appointment.RecurrenceState is changed.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentEventArgs> AppointmentRecurrenceStateChanged;

        /// <summary>
        /// Outside a batch the appointment's old elements and selection entries go first. A single
        /// element is added back only when it is no longer recurring.
        /// </summary>
        void OnAppointmentRecurrenceStateChanged(object sender, AppointmentEventArgs e)
        {
            if (!_isInBatch)
            {
                Appointment app = e.Appointment;
                RemoveFromSelection(app);
                _view.RemoveAppointment(app);
                if (!app.IsRecurring)
                    _view.AddAppointment(app);
            }
            if (AppointmentRecurrenceStateChanged != null)
                AppointmentRecurrenceStateChanged(sender, e);
        }

        /// <summary>
        /// For a recurring master, every selected occurrence whose ParentRecurrence is it is
        /// removed. For any other appointment, the changed flag is set without a membership check,
        /// so the event follows whenever it is not suppressed.
        /// </summary>
        void RemoveFromSelection(Appointment app)
        {
            bool changed = false;
            if (app.IsRecurring)
            {
                for (int i = _selectedApps.Count - 1; i >= 0; i--)
                {
                    if (_selectedApps[i].ParentRecurrence == app)
                    {
                        changed = true;
                        _selectedApps.RemoveAt(i);
                    }
                }
            }
            else
            {
                changed = true;
                _selectedApps.Remove(app);
            }

            if (changed && _needAppsChangedEvent)
                OnSelectedAppointmentsChanged(new SelectedAppointmentsChangedEventArgs(_selectedApps));
        }

        /// <summary>
        /// Occurs when a custom action of an Appointment executes.
        /// </summary>
        [C1Category("Appointment")]
        [C1Description("AppointmentCustomAction", "Fired when a custom action of an Appointment executes.")]
        public event CancelAppointmentEventHandler AppointmentCustomAction;

        /// <summary>
        /// Marshalled with BeginInvoke, which returns at once, so a Cancel set on the UI thread is
        /// not seen by the thread that raised the action. If no handler cancels and the action has
        /// a command, it is started as a process.
        /// </summary>
        void OnAppointmentCustomAction(object sender, CancelAppointmentEventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new CancelAppointmentEventHandler(OnAppointmentCustomAction), sender, e);
                return;
            }
            if (AppointmentCustomAction != null)
                AppointmentCustomAction(sender, e);
            if (e.Cancel)
                return;

            C1.Schedule.Action action = e.Appointment.Action;
            string command = action.Command;
            if (string.IsNullOrEmpty(command))
                return;

            string arguments = string.Empty;
            // Parameters are passed as arguments only for the enum's zero-value action type; for
            // any other type the command starts with no arguments.
            if (action.Type == default(ActionTypeEnum) && !string.IsNullOrEmpty(action.Parameters))
                arguments = action.Parameters;

            // Failures to start the process are swallowed, so a bad command leaves the schedule
            // unaffected.
            try
            {
                Process.Start(new ProcessStartInfo(command, arguments));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Occurs when Appointment is added.
        /// </summary>
        [C1Description("AppointmentAdded", "Fired when Appointment is added.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentEventArgs> AppointmentAdded;

        void OnAppointmentAdded(object sender, AppointmentEventArgs e)
        {
            if (!_isInBatch)
            {
                // Adds an element for every occurrence the collection reports inside the calendar
                // range, recording each occurrence's location for the Locations list.
                foreach (Appointment app in _appointments.GetOccurrences(e.Appointment, CalendarInfo.FirstDate, CalendarInfo.LastTime))
                {
                    AddLocation(app.Location);
                    _view.AddAppointment(app);
                }
            }
            if (AppointmentAdded != null)
                AppointmentAdded(sender, e);
        }

        /// <summary>
        /// Occurs when Appointment is removed.
        /// </summary>
        [C1Description("AppointmentDeleted", "Fired when Appointment is removed.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentEventArgs> AppointmentDeleted;

        void OnAppointmentDeleted(object sender, AppointmentEventArgs e)
        {
            if (!_isInBatch)
            {
                RemoveFromSelection(e.Appointment);
                _view.RemoveAppointment(e.Appointment);
            }
            if (AppointmentDeleted != null)
                AppointmentDeleted(sender, e);
        }

        /// <summary>
        /// Occurs when Appointment is changed.
        /// </summary>
        [C1Description("AppointmentChanged", "Fired when Appointment is changed.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentEventArgs> AppointmentChanged;

        void OnAppointmentChanged(object sender, AppointmentEventArgs e)
        {
            if (!_isInBatch)
                InternalOnAppointmentChanged(sender, e);
            if (AppointmentChanged != null)
                AppointmentChanged(sender, e);
        }

        /// <summary>
        /// A recurring master's occurrences are all removed and re-created, since its rule may have
        /// changed. A plain appointment's element is just refreshed. PerformDragDrop also calls
        /// this to redraw an existing appointment after a cancelled drop.
        /// </summary>
        internal void InternalOnAppointmentChanged(object sender, AppointmentEventArgs e)
        {
            if (e.Appointment.IsRecurring)
            {
                RemoveFromSelection(e.Appointment);
                _view.RemoveAppointment(e.Appointment);
                foreach (Appointment app in _appointments.GetOccurrences(e.Appointment, CalendarInfo.FirstDate, CalendarInfo.LastTime))
                {
                    AddLocation(app.Location);
                    _view.AddAppointment(app);
                }
            }
            else
            {
                AddLocation(e.Appointment.Location);
                _view.RefreshAppointment(e.Appointment);
            }
        }

        /// <summary>
        /// Occurs after Reminder is added.
        /// </summary>
        [C1Description("ReminderAdd", "Fired after Reminder is added.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderEventArgs> ReminderAdd;

        /// <summary>
        /// Invoke keeps reminder events on the UI thread and blocks the raising thread until
        /// handlers finish.
        /// </summary>
        void OnReminderAdd(object sender, ReminderEventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new EventHandler<ReminderEventArgs>(OnReminderAdd), sender, e);
                return;
            }
            if (ReminderAdd != null)
                ReminderAdd(sender, e);
        }

        /// <summary>
        /// Occurs after Reminder has been modified.
        /// </summary>
        [C1Description("ReminderChange", "Fired after Reminder has been modified.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderEventArgs> ReminderChange;

        void OnReminderChange(object sender, ReminderEventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new EventHandler<ReminderEventArgs>(OnReminderChange), sender, e);
                return;
            }
            if (ReminderChange != null)
                ReminderChange(sender, e);
        }

        /// <summary>
        /// Occurs before the Reminder is executed.
        /// </summary>
        [C1Description("ReminderFire", "Fired before the Reminder is executed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderEventArgs> ReminderFire;

        void OnReminderFire(object sender, ReminderEventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new EventHandler<ReminderEventArgs>(OnReminderFire), sender, e);
                return;
            }
            // BeforeReminderShow can veto the reminder. If it is not vetoed, it is marked active,
            // ReminderFire is raised, and the reminder form is shown when enabled.
            CancelReminderEventArgs args = new CancelReminderEventArgs(e.Reminder);
            OnBeforeReminderShow(this, args);
            if (args.Cancel)
                return;

            e.Reminder.IsActive = true;
            if (ReminderFire != null)
                ReminderFire(sender, e);
            if (_showReminderForm && _reminderForm != null)
                _reminderForm.ReminderFire(e.Reminder);
        }

        /// <summary>
        /// Occurs when Reminder is dismissed using the Snooze button.
        /// </summary>
        [C1Description("ReminderSnooze", "Fired when Reminder is dismissed using the Snooze button.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderEventArgs> ReminderSnooze;

        void OnReminderSnooze(object sender, ReminderEventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new EventHandler<ReminderEventArgs>(OnReminderSnooze), sender, e);
                return;
            }
            if (ReminderSnooze != null)
                ReminderSnooze(sender, e);
        }

        /// <summary>
        /// Occurs when Reminder has been removed.
        /// </summary>
        [C1Description("ReminderRemove", "Fired when Reminder has been removed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderEventArgs> ReminderRemove;

        void OnReminderRemove(object sender, ReminderEventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new EventHandler<ReminderEventArgs>(OnReminderRemove), sender, e);
                return;
            }
            if (ReminderRemove != null)
                ReminderRemove(sender, e);
        }

        /// <summary>
        /// Occurs before showing print options form.
        /// </summary>
        [C1Description("Printing.BeforeOptionsFormShow", "Fired before showing print options form.")]
        [C1Category("Printing")]
        public event EventHandler<CancelEventArgs> BeforeOptionsFormShow;

        /// <summary>
        /// Occurs before printing.
        /// </summary>
        [C1Description("Printing.BeforePrint", "Fired before printing.")]
        [C1Category("Printing")]
        public event EventHandler<CancelEventArgs> BeforePrint;

        /// <summary>
        /// Occurs before showing print preview.
        /// </summary>
        [C1Description("Printing.BeforePrintPreview", "Fired before showing print preview.")]
        [C1Category("Printing")]
        public event EventHandler<CancelEventArgs> BeforePrintPreview;

        /// <summary>
        /// Occurs when the print document building is started.
        /// </summary>
        [C1Description("Printing.PrintDocumentStarting", "Fired when the print document building is started.")]
        [C1Category("Printing")]
        public event EventHandler PrintDocumentStarting;

        internal void OnBeforeOptionsFormShow(object sender, CancelEventArgs args)
        {
            if (BeforeOptionsFormShow != null)
                BeforeOptionsFormShow(sender, args);
        }

        internal void OnBeforePrint(object sender, CancelEventArgs args)
        {
            if (BeforePrint != null)
                BeforePrint(sender, args);
        }

        internal void OnBeforePrintPreview(object sender, CancelEventArgs args)
        {
            if (BeforePrintPreview != null)
                BeforePrintPreview(sender, args);
        }

        internal void OnPrintDocumentStarting(object sender, EventArgs args)
        {
            if (PrintDocumentStarting != null)
                PrintDocumentStarting(sender, args);
        }

        #endregion

        #region ISupportInitialize Members
        /// <summary>
        /// Suspends the control and every sub-storage while the designer assigns properties. Each
        /// sub-storage has its own BeginInit/EndInit pair, matched in EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
            _initialized = false;

            _dataStorage.AppointmentStorage.BeginInit();
            _dataStorage.CategoryStorage.BeginInit();
            _dataStorage.ContactStorage.BeginInit();
            _dataStorage.LabelStorage.BeginInit();
            _dataStorage.OwnerStorage.BeginInit();
            _dataStorage.ResourceStorage.BeginInit();
            _dataStorage.StatusStorage.BeginInit();

            BeginUpdate();
        }

        /// <summary>
        /// Ends initialization of the sub-storages. On the first call it also localizes print
        /// styles and subscribes to appointment, reminder and label events; later calls skip that
        /// part. Every call then ends the batch directly, rebuilds groups, reloads data, clamps
        /// CurrentDate to the calendar range and builds the view.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            _dataStorage.AppointmentStorage.EndInit();
            _dataStorage.CategoryStorage.EndInit();
            _dataStorage.ContactStorage.EndInit();
            _dataStorage.LabelStorage.EndInit();
            _dataStorage.OwnerStorage.EndInit();
            _dataStorage.ResourceStorage.EndInit();
            _dataStorage.StatusStorage.EndInit();

            // Resolves a Transparent back color to the theme's month-view header color before the
            // first paint.
            InvalidateBackColor();

            if (!_endInitCalled)
            {
                _initialized = true;
                _endInitCalled = true;
                foreach (C1.Schedule.Printing.PrintStyle pStyle in PrintInfo.PrintStyles)
                {
                    // Print style names are localized from their Description for the calendar's
                    // culture.
                    pStyle.DisplayName = C1.Win.Schedule.Localization.Strings.PrintingStrings.TryFindValue(pStyle.Description, CalendarInfo.CultureInfo);
                }

                _appointments.AppointmentAdded += new EventHandler<AppointmentEventArgs>(Appointments_AppointmentAdded);
                _appointments.AppointmentChanged += new EventHandler<AppointmentEventArgs>(Appointments_AppointmentChanged);
                _appointments.AppointmentCustomAction += new CancelAppointmentEventHandler(Appointments_AppointmentCustomAction);
                _appointments.AppointmentRecurrenceStateChanged += new EventHandler<AppointmentEventArgs>(Appointments_AppointmentRecurrenceStateChanged);
                _appointments.AppointmentRemoved += new EventHandler<AppointmentEventArgs>(Appointments_AppointmentRemoved);

                _reminders.ReminderAdd += new EventHandler<ReminderEventArgs>(Reminders_ReminderAdd);
                _reminders.ReminderChange += new EventHandler<ReminderEventArgs>(Reminders_ReminderChange);
                _reminders.ReminderFire += new EventHandler<ReminderEventArgs>(Reminders_ReminderFire);
                _reminders.ReminderRemove += new EventHandler<ReminderEventArgs>(Reminders_ReminderRemove);
                _reminders.ReminderSnooze += new EventHandler<ReminderEventArgs>(Reminders_ReminderSnooze);

                _dataStorage.LabelStorage.Labels.ItemChanged += new EventHandler<C1.Schedule.BaseCollectionEventArgs<C1.Schedule.Label>>(Labels_ItemChanged);
            }

            // Clears the flag directly instead of calling EndUpdate, so no extra full refresh runs
            // before the steps below.
            _isInBatch = false;
            UpdateGroups();

            _appointments.RefreshData(true);
            UpdateLocations();

            if (CurrentDate > CalendarInfo.LastTime)
                CurrentDate = CalendarInfo.LastDate.Add(CurrentDate.TimeOfDay);
            else if (CurrentDate < CalendarInfo.FirstDate)
                CurrentDate = CalendarInfo.FirstDate.Add(CurrentDate.TimeOfDay);
            // CurrentDate is clamped first so the view builds around a date inside the calendar
            // range.
            _view.InitializeView(null, ViewType, false);
            _panel.Refresh();
        }

        /// <summary>
        /// Transparent serves as a marker for "use the theme color": the theme paths set it, and
        /// this method swaps in MonthViewGridHeader.BackColor. Any other color is kept.
        /// </summary>
        void InvalidateBackColor()
        {
            if (BackColor == Color.Transparent)
            {
                BackColor = _theme.MonthViewGridHeader.BackColor;
            }
        }

        /// <summary>
        /// Suspends refreshing of the control until <see cref="EndUpdate"/> is called.
        /// </summary>
        public void BeginUpdate()
        {
            // Not counted: nested BeginUpdate calls are ended by the first EndUpdate.
            _isInBatch = true;
        }

        /// <summary>
        /// Resumes refreshing of the control and refreshes its data.
        /// </summary>
        public void EndUpdate()
        {
            // Always does a full refresh (groups, appointments, locations and view), even if
            // nothing changed during the batch.
            _isInBatch = false;
            RefreshData(true);
        }

        /// <summary>
        /// Prepares the control for display.
        /// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			// Instances created in code never get a designer EndInit, so it runs here when the
			// handle appears. Until then no appointment or reminder events are subscribed. The
			// reminder form is created at the same moment.
			if (!_endInitCalled)
				((ISupportInitialize)this).EndInit();

            if (ShowReminderForm)
                CreateReminderForm();

			base.OnHandleCreated(e);
		}
		#endregion
        /// <summary>
        /// Gets or sets the border style for the control.
        /// </summary>
        [C1Description("BorderStyle", "Gets or sets the type of border around the control.")]
        [C1Category("Appearance")]
        [DefaultValue(BorderStyle.FixedSingle)]
        public new BorderStyle BorderStyle
        {
            // Redeclared to give it FixedSingle as its designer default, matching the constructor;
            // the value goes straight to the base.
            get { return base.BorderStyle; }
            set
            {
                base.BorderStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
        /// </summary>
        public override Cursor Cursor
        {
            // A new cursor is also pushed to the view and the title panel. _customCursor records
            // whether it is non-null, so later child controls can copy it through SetChildCursor.
            get { return base.Cursor; }
            set 
            {
                if (base.Cursor != value)
                {
                    _customCursor = value != null;
                    base.Cursor = value;
                    View.Cursor = value;
                    _panel.Cursor = value;
                }
            }
        }

        internal void SetChildCursor(Control control)
        {
            if (_customCursor)
                control.Cursor = Cursor;
        }

        /// <summary>
        /// Raises the FontChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            // Scales the theme's base font by the ratio between the previous and the new control
            // font size, for example from 9 to 12 points. The new font is then remembered as the
            // reference for the next change.
            if (_curFont != null && Font != null)
                Theme.ScaleBaseFont(_curFont.Size, Font.Size);
            _curFont = Font;
            base.OnFontChanged(e);
            Refresh();
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			// Hidden from the property grid and from designer code; the value passes straight to
			// the base. The theme supplies the colors instead.
			get { return base.BackColor; }
            set 
            {
                base.BackColor = value;
            }
		}

        /// <summary>
        /// Gets or sets the background image displayed in the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
            set 
            {
                base.BackgroundImage = value;
            }
		}

        /// <summary>
        /// Gets or sets the background image layout as defined in the System.Windows.Forms.ImageLayout enumeration.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set 
            {
                base.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// Gets or sets the font of the text displayed by the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font Font
        {
            get { return base.Font; }
            set 
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set 
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// The storage's ISite is this control, so the storage's component is the schedule itself.
        /// </summary>
        [Browsable(false)]
        IComponent ISite.Component
        {
            get { return this; }
        }

        IContainer ISite.Container
        {
            get { return base.Container; }
        }

        /// <summary>
        /// Passes the control's own design-time state, so the storage can tell designer use from
        /// runtime.
        /// </summary>
        bool ISite.DesignMode
        {
            get { return base.DesignMode; }
        }

        internal bool IsDesignMode
        {
            get { return DesignMode; }
        }

        /// <summary>
        /// The site reports no name, and names assigned through it are ignored.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        string ISite.Name
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// No services are offered through this site; every request returns null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }

        /// <summary>
        /// Causes the control to redraw itself.
        /// </summary>
        public override void Refresh()
        {
            // Resolves a pending Transparent back color every time. Children are repainted only
            // after initialization and outside a batch, and base.Refresh is never called.
            InvalidateBackColor();

            if (_initialized && !_isInBatch && _view != null)
            {
                _view.Refresh();
                _panel.Refresh();
            }
        }

        /// <summary>
        /// On a user-supplied strip, only items named in ContextMenuKeys are removed, then any
        /// separators left at the end, so the user's own items stay intact. On the control's own
        /// strip every item is cleared.
        /// </summary>
        private void ClearContextMenu()
        {
            if (_internalStrip != ContextMenuStrip)
            {
                ToolStripItemCollection items = ContextMenuStrip.Items;
                foreach (string key in ContextMenuKeys)
                    items.RemoveByKey(key);
                while (items.Count > 0)
                {
                    if (items[items.Count - 1] is ToolStripSeparator)
                        items.RemoveAt(items.Count - 1);
                    else
                        break;
                }
            }
            else
                ContextMenuStrip.Items.Clear();
        }

        /// <summary>
        /// Builds the menu on each opening. It is shown only when the view has focus and an element
        /// lies under the mouse. The hit element decides which items appear and which SelectionType
        /// is reported to BeforeContextMenuShow.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (!_view.Focused)
            {
                e.Cancel = true;
                return;
            }

            C1.Framework.Element element = GetCurrentElement(System.Windows.Forms.Control.MousePosition);
            if (element == null)
            {
                e.Cancel = true;
                return;
            }
            C1.Win.Schedule.UI.AppElement appElement = element as C1.Win.Schedule.UI.AppElement;
            C1.Schedule.Appointment app = appElement == null ? null : appElement.Appointment;

            // Right-clicking an unselected appointment selects it alone; right-clicking a selected
            // one keeps the current multi-selection for the menu's actions.
            if (app != null && !_selectedApps.Contains(app))
                SelectAppointment(app, false);

            Schedule.BeforeContextMenuShowEventArgs args = new Schedule.BeforeContextMenuShowEventArgs(app);
            if (app == null)
            {
                if (element is C1.Win.Schedule.UI.CoveredElement)
                    args.SelectionType = SelectionType.TimeInterval;
                else if (element is C1.Win.Schedule.UI.TimeRulerBase)
                    args.SelectionType = SelectionType.TimeRuler;
                else if (element is C1.Win.Schedule.UI.DayTitle)
                    args.SelectionType = SelectionType.DayTitle;
                else
                {
                    // Other elements cancel by default. Group headers still report their type, so
                    // a handler can clear Cancel and show a menu of its own.
                    args.Cancel = true;
                    if (element is C1.Win.Schedule.UI.CalendarTitle)
                        args.SelectionType = SelectionType.GroupHeader;
                }
            }

            OnBeforeContextMenuShow(args);

            if (!_showContextMenu || args.Cancel)
            {
                e.Cancel = true;
                return;
            }

            // Tag carries the appointment when FillAppointmentMenu runs. ItemClicked reads it to
            // route clicks, so it is reset here first.
            ContextMenuStrip.Tag = null;
            ClearContextMenu();

            // Separates the user's own items from the ones added below.
            if (_internalStrip != ContextMenuStrip)
            {
                if (ContextMenuStrip.Items.Count > 0)
                    ContextMenuStrip.Items.Add(new ToolStripSeparator());
            }

            if (app != null)
            {
                FillAppointmentMenu(app);
            }
            else
            {
                CultureInfo culture = CalendarInfo.CultureInfo;

                if ((EditOptions & EditOptions.AllowAppointmentCreate) != 0)
                {
                    AddToolStripItem(Strings.ContextMenu.Item("NewAppointment", culture), "NewAppointment", Utils.GetImage("newApp.png"));
                    AddToolStripItem(Strings.ContextMenu.Item("NewEvent", culture), "NewEvent", null);

                    ContextMenuStrip.Items.Add(new ToolStripSeparator());

                    AddToolStripItem(Strings.ContextMenu.Item("NewRecurringAppointment", culture), "NewRecurringAppointment", Utils.GetImage("cycling.png"));
                    AddToolStripItem(Strings.ContextMenu.Item("NewRecurringEvent", culture), "NewRecurringEvent", null);

                    ContextMenuStrip.Items.Add(new ToolStripSeparator());
                }

                if (element is C1.Win.Schedule.UI.TimeRulerBase)
                {
                    // The one-day scale item is offered only on a horizontal ruler.
                    if (element is C1.Win.Schedule.UI.HorizontalRuler)
                        AddToolStripItem(string.Format(Strings.TimeSpanStrings.Item("OneDay", culture), 1440), "1440", null);
                    AddToolStripItem(string.Format(Strings.TimeSpanStrings.Item("NHours", culture), 2), "120", null);
                    AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", culture), 60), "60", null);
                    AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", culture), 30), "30", null);
                    AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", culture), 20), "20", null);
                    AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", culture), 15), "15", null);
                    AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", culture), 10), "10", null);
                    AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", culture), 6), "6", null);
                    AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", culture), 5), "5", null);
                    // Marks the item that matches the current scale. TimeScale 30 minutes marks
                    // "30", and a day-style TimeLine marks "1440". A scale with no matching item,
                    // such as 45 minutes, leaves nothing marked.
                    int minutes = (int)CalendarInfo.TimeScale.TotalMinutes;
                    if (ViewType == ScheduleViewEnum.TimeLineView && TimeLineStyle == TimeLineStyleEnum.Days)
                        minutes = 1440;
                    ToolStripItem[] items = ContextMenuStrip.Items.Find(minutes.ToString(), false);
                    if (items.Length != 0)
                        items[0].Image = Utils.GetImage("v.png");
                }
                else
                {
                    // Go to this date is offered only in day-based views over a day cell or title,
                    // with that day stored in the item's Tag.
                    if (!_view.IsSlotsView)
                    {
                        if (element is C1.Win.Schedule.UI.DayElement || element is C1.Win.Schedule.UI.DayTitle)
                        {
                            DateTime day = (element is C1.Win.Schedule.UI.DayElement) ? ((C1.Win.Schedule.UI.DayElement)element).Start : ((C1.Win.Schedule.UI.DayTitle)element).Date;
                            AddToolStripItem(Strings.ContextMenu.Item("GoToThisDate", culture), "GoToThisDate", Utils.GetImage("dayview.png"), day);
                        }
                    }
                    AddToolStripItem(Strings.ContextMenu.Item("Today", culture), "Today", Utils.GetImage("today.png"));
                    AddToolStripItem(Strings.ContextMenu.Item("GoToDate", culture), "GoToDate", null);
                    AddToolStripItem(Strings.ContextMenu.Item("Next7Days", culture), "Next7Days", Utils.GetImage("NextSevenDays.png"));

                    ContextMenuStrip.Items.Add(new ToolStripSeparator());

                    AddToolStripItem(Strings.ContextMenu.Item("BackgroundColor", culture), "BackgroundColor", Utils.GetImage("color.png"));
                }

                ContextMenuStrip.Items.Add(new ToolStripSeparator());

                // Print items appear only when printing is enabled, and Preview additionally needs
                // preview support.
                if (_printInfo.IsPrintingEnabled)
                {
                    AddToolStripItem(Strings.ContextMenu.Item("Print", culture), "Print", Utils.GetImage("print.png"));
                    if (_printInfo.IsPreviewEnabled)
                    {
                        AddToolStripItem(Strings.ContextMenu.Item("PrintPreview", culture), "PrintPreview", Utils.GetImage("Preview.png"));
                    }
                    ContextMenuStrip.Items.Add(new ToolStripSeparator());
                }
                AddToolStripItem(Strings.ContextMenu.Item("Import", culture), "Import", null);
                AddToolStripItem(Strings.ContextMenu.Item("Export", culture), "Export", null);
            }
        }

        /// <summary>
        /// The key becomes the item's Name, which ClearContextMenu removes by and
        /// ContextMenuStrip_ItemClicked switches on. Tag carries any extra value, such as a date.
        /// </summary>
        private void AddToolStripItem(string text, string key, Image image, object tag)
        {
            ToolStripItem item;
            if (image != null)
                item = new ToolStripMenuItem(text, image);
            else
                item = new ToolStripMenuItem(text);
            item.Name = key;
            item.Tag = tag;
            ContextMenuStrip.Items.Add(item);
        }

        private void AddToolStripItem(string text, string key, Image image)
        {
            AddToolStripItem(text, key, image, null);
        }

        /// <summary>
        /// Clicks on items that own a non-empty submenu are ignored, so Show Time As and Label stay
        /// open for a choice. Clicks from an appointment menu (the owner's Tag holds an
        /// appointment) go to AppointmentMenu_ItemClicked; everything else is handled by name
        /// below.
        /// </summary>
        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripItem clickedItem = e.ClickedItem;
            if (clickedItem is ToolStripMenuItem && ((ToolStripMenuItem)clickedItem).DropDown != null && ((ToolStripMenuItem)clickedItem).DropDown.Items.Count > 0)
                return;

            ContextMenuStrip.Close();
            if (clickedItem.Owner.Tag != null && clickedItem.Owner.Tag is C1.Schedule.Appointment)
            {
                C1.Schedule.Appointment app = (C1.Schedule.Appointment)clickedItem.Owner.Tag;
                AppointmentMenu_ItemClicked(app, clickedItem);
                return;
            }

            switch (clickedItem.Name)
            {
                case "NewAppointment":
                    CreateAppointment();
                    break;
                case "NewEvent":
                    CreateAllDayEvent();
                    break;
                case "NewRecurringAppointment":
                    CreateReccuringAppointment();
                    break;
                case "NewRecurringEvent":
                    CreateReccuringAllDayEvent();
                    break;
                case "GoToThisDate":
                    if (clickedItem.Tag != null)
                        ShowDates(new DateTime[] { (DateTime)clickedItem.Tag });
                    else
                        ShowDates(new DateTime[] { _currentDate });
                    break;
                case "Today":
                    DateTime currentDate = DateTime.Today;
                    GoToDate(currentDate.Date);
                    break;
                case "Next7Days":
                    List<DateTime> dates = new List<DateTime>();
                    for (int i = 0; i < 7; i++)
                        dates.Add(DateTime.Today.AddDays(i));
                    // Shows today and the following six days, staying in TimeLine if that view is
                    // active and otherwise switching to the Day view.
                    ShowDates(dates.ToArray(), ViewType == ScheduleViewEnum.TimeLineView ? ScheduleViewEnum.TimeLineView : ScheduleViewEnum.DayView);
                    break;
                case "GoToDate":
                    // The dialog is limited to the calendar range and can also change the view
                    // type before navigation.
                    Forms.GoToDate gotoDialog = new C1.Win.Schedule.Forms.GoToDate(this, CalendarInfo.DateFormatString, _currentDate);
                    gotoDialog.ViewType = ViewType;
                    gotoDialog.MinDate = CalendarInfo.FirstDate;
                    gotoDialog.MaxDate = CalendarInfo.LastDate;

                    if (gotoDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        ViewType = gotoDialog.ViewType;
                        GoToDate(gotoDialog.Date);
                    }
                    break;
                case "Print":
                    _printInfo.Print();
                    break;
                case "PrintPreview":
                    _printInfo.Preview();
                    break;
                case "BackgroundColor":
                    (new C1.Win.Schedule.Forms.PaletteForm(this)).ShowDialog(this);
                    break;
                case "Import":
                    this.Import(Strings.MiscStrings.Item("Import", CalendarInfo.CultureInfo));
                    break;
                case "Export":
                    this.Export(null, Strings.MiscStrings.Item("Export", CalendarInfo.CultureInfo));
                    break;
                default:
                    int delta;
                    // Numeric names are minute scales. "1440" only switches TimeLine to day style
                    // and leaves TimeScale as it is. Any other number, such as "15", sets a
                    // 15-minute TimeScale, returns TimeLine to hour style and refreshes the view.
                    if (int.TryParse(clickedItem.Name, out delta))
                    {
                        if (delta == 1440)
                            TimeLineStyle = TimeLineStyleEnum.Days;
                        else
                        {
                            CalendarInfo.TimeScale = TimeSpan.FromMinutes(delta);
                            if (ViewType == ScheduleViewEnum.TimeLineView)
                                TimeLineStyle = TimeLineStyleEnum.Hours;
                            View.RefreshData(false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Stores the appointment in the strip's Tag so clicks are routed to the appointment
        /// actions. Open depends on edit rights and Save As is always present. The status, label,
        /// category, contact and resource items appear only with edit rights and exactly one
        /// selected appointment.
        /// </summary>
        private void FillAppointmentMenu(Appointment app)
        {
            ContextMenuStrip.Tag = app;
            CultureInfo culture = CalendarInfo.CultureInfo;
            if ((EditOptions & EditOptions.AllowAppointmentEdit) != 0)
                AddToolStripItem(Strings.ContextMenu.Item("Open", culture), "Open", Utils.GetImage("Open.png"));
            AddToolStripItem(Strings.ContextMenu.Item("SaveAs", culture), "SaveAs", Utils.GetImage("save.png"));

            if ((EditOptions & EditOptions.AllowAppointmentEdit) != 0 && _selectedApps.Count == 1)
            {
                ToolStripMenuItem toolItem;
                ToolStripMenuItem toolShowAsItem;
                ContextMenuStrip.Items.Add(new ToolStripSeparator());
                toolItem = new ToolStripMenuItem();
                toolItem.Text = Strings.ContextMenu.Item("ShowTimeAs", culture);
                toolItem.Name = "ShowTimeAs";
                toolItem.DropDown = _statusMenu;
                // The submenu's Tag holds the appointment; the submenu click handler reads it back
                // through item.Owner.Tag.
                toolItem.DropDown.Tag = app;
                // The shared submenu is emptied before being refilled for this appointment.
                toolItem.DropDown.Items.Clear();

                foreach (Status aStatus in _dataStorage.StatusStorage.Statuses)
                {
                    ToolStripItem item = toolItem.DropDown.Items.Add(aStatus.Text);
                    item.Tag = aStatus;
                    if (app.BusyStatus == aStatus)
                        item.Image = Utils.GetImage("v.png");
                }
                ContextMenuStrip.Items.Add(toolItem);

                toolShowAsItem = new ToolStripMenuItem();
                toolShowAsItem.Text = Strings.ContextMenu.Item("Label", culture);
                toolShowAsItem.Name = "Label";
                toolShowAsItem.DropDown = _labelMenu;
                toolShowAsItem.DropDown.Tag = app;
                toolShowAsItem.DropDown.Items.Clear();
                foreach (C1.Schedule.Label label in _dataStorage.LabelStorage.Labels)
                {
                    // An 18x18 swatch: the fill covers pixels 0 to 16 and the 17x17 outline
                    // reaches pixel 17, so both fit inside the bitmap.
                    Bitmap bmp = new Bitmap(18, 18);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        // The label's brush is cast to C1Brush to get a GDI+ brush for the swatch.
                        g.FillRectangle(((C1Brush)label.Brush).Brush, 0, 0, 17, 17);
                        g.DrawRectangle(SystemPens.Highlight, 0, 0, 17, 17);
                    }

                    ToolStripItem item = toolShowAsItem.DropDown.Items.Add(label.Text, bmp);
                    item.Tag = label;
                    if (app.Label == label)
                        item.Select();
                }
                ContextMenuStrip.Items.Add(toolShowAsItem);

                ContextMenuStrip.Items.Add(new ToolStripSeparator());

                AddToolStripItem(Strings.ContextMenu.Item("Categories", culture), "Categories", null);
                AddToolStripItem(Strings.ContextMenu.Item("Contacts", culture), "Contacts", null);
                AddToolStripItem(Strings.ContextMenu.Item("Resources", culture), "Resources", null);
            }

            if ((EditOptions & EditOptions.AllowAppointmentDelete) != 0)
            {
                ContextMenuStrip.Items.Add(new ToolStripSeparator());
                AddToolStripItem(Strings.ContextMenu.Item("Remove", culture), "Remove", Utils.GetImage("delete.png"));
            }

            if (_printInfo.IsPrintingEnabled)
            {
                ContextMenuStrip.Items.Add(new ToolStripSeparator());
                AddToolStripItem(Strings.ContextMenu.Item("Print", culture), "Print", Utils.GetImage("print.png"));
                if (_printInfo.IsPreviewEnabled)
                {
                    AddToolStripItem(Strings.ContextMenu.Item("PrintPreview", culture), "PrintPreview", Utils.GetImage("Preview.png"));
                }
            }
        }

        /// <summary>
        /// Keeps a submenu open when an item is clicked, so the MouseClick handler can still find
        /// the item under the pointer before it closes the menus itself.
        /// </summary>
        private void _labelMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
                e.Cancel = true;
        }

        /// <summary>
        /// Finds the item under the left click, closes both menus, then assigns that label to the
        /// appointment stored in the submenu's Tag. A click on empty space just closes them.
        /// </summary>
        private void _labelMenu_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ToolStripItem item = _labelMenu.GetItemAt(e.Location);
                _labelMenu.Close();
                ContextMenuStrip.Close();
                if (item != null)
                    ((C1.Schedule.Appointment)item.Owner.Tag).Label = (C1.Schedule.Label)item.Tag;
            }
        }

        /// <summary>
        /// Same flow as the label submenu, but sets the appointment's BusyStatus.
        /// </summary>
        private void _statusMenu_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ToolStripItem item = _statusMenu.GetItemAt(e.Location);
                _statusMenu.Close();
                ContextMenuStrip.Close();
                if (item != null)
                    ((C1.Schedule.Appointment)item.Owner.Tag).BusyStatus = (C1.Schedule.Status)item.Tag;
            }
        }

        private void AppointmentMenu_ItemClicked(C1.Schedule.Appointment app, ToolStripItem item)
        {
            switch (item.Name)
            {
                // Opens an editor for every selected appointment, not only the one clicked.
                case "Open":
                    for (int i = _selectedApps.Count - 1; i >= 0; i--)
                        EditAppointment(_selectedApps[i]);
                    break;
                case "Print":
                    _printInfo.Print();
                    break;
                case "PrintPreview":
                    _printInfo.Preview();
                    break;
                case "SaveAs":
                    Export(app, Strings.AppointmentFormStrings.Item("SaveAppointment", CalendarInfo.CultureInfo));
                    break;
                case "Remove":
                    RemoveSelectedAppointments();
                    break;
                case "Categories":
                    EditApplicationCategories(app);
                    break;
                case "Contacts":
                    EditApplicationContacts(app);
                    break;
                case "Resources":
                    EditApplicationResources(app);
                    break;

            }
        }

        /// <summary>
        /// The resource dialog edits the appointment's list between BeginEdit and EndEdit. Only OK
        /// marks the appointment dirty.
        /// </summary>
        internal void EditApplicationResources(C1.Schedule.Appointment app)
        {
            app.BeginEdit();
            Forms.ResourceListForm form = new C1.Win.Schedule.Forms.ResourceListForm(this, app.Resources);
            if (form.ShowDialog() == DialogResult.OK)
                app.SetDirty();
            app.EndEdit();
        }

        internal void EditApplicationContacts(C1.Schedule.Appointment app)
        {
            app.BeginEdit();
            Forms.ContactListForm form = new C1.Win.Schedule.Forms.ContactListForm(this, app.Links);
            if (form.ShowDialog() == DialogResult.OK)
                app.SetDirty();
            app.EndEdit();
        }

        internal void EditApplicationCategories(C1.Schedule.Appointment app)
        {
            app.BeginEdit();
            Forms.CategoryListForm form = new C1.Win.Schedule.Forms.CategoryListForm(this, app.Categories);
            if (form.ShowDialog() == DialogResult.OK)
                app.SetDirty();
            app.EndEdit();
        }

        /// <summary>
        /// True over a day element or day title, or over anything nested inside one.
        /// PerformDragDrop uses it to create day-long, all-day appointments.
        /// </summary>
        bool IsAllDayArea(Point location) 
        {
            C1.Framework.Element element = GetCurrentElement(location);
            if (element != null)
            {
                if (element is C1.Win.Schedule.UI.DayElement || element is C1.Win.Schedule.UI.DayTitle)
                    return true;
                C1.Framework.Element cElem = element.GetParentOfType(typeof(C1.Win.Schedule.UI.DayElement));
                if (cElem == null)
                    cElem = element.GetParentOfType(typeof(C1.Win.Schedule.UI.DayTitle));
                return cElem != null;
            }
            return false;
        }

        /// <summary>
        /// Accepts copy or move drops of text, appointments or files, in that order of precedence.
        /// Files are imported one by one, each failure showing its own warning, and then the base
        /// DragDrop is raised with the original args. Text and appointments are placed at the drop
        /// point's date-time and go through BeforeAppointmentDrop.
        /// </summary>
        internal void PerformDragDrop(DragEventArgs drgevent)
        {
            IDataObject data = drgevent.Data;
            if ((drgevent.Effect != DragDropEffects.Copy && drgevent.Effect != DragDropEffects.Move) || !IsValidData(data))
            {
                drgevent.Effect = DragDropEffects.None;
                return;
            }
            String body = "";
            C1.Schedule.Appointment app = null;
            if (data.GetDataPresent(typeof(string)))
            {
                body = (string)data.GetData(typeof(string));
            }
            else if (data.GetDataPresent(typeof(C1.Schedule.Appointment)))
            {
                app = (C1.Schedule.Appointment)data.GetData(typeof(C1.Schedule.Appointment));
            }
            else if (data.GetDataPresent(DataFormats.FileDrop))
            {
                foreach (string fileName in (string[])data.GetData(DataFormats.FileDrop))
                {
                    string ext = Path.GetExtension(fileName).ToLower();
                    C1.Schedule.FileFormatEnum format = C1.Schedule.FileFormatEnum.XML;
                    switch (ext)
                    {
                        case ".ics":
                            format = C1.Schedule.FileFormatEnum.ICAL;
                            break;
                        case ".dat":
                            format = C1.Schedule.FileFormatEnum.Binary;
                            break;
                    }
                    try
                    {
                        _dataStorage.Import(fileName, format);
                    }
                    catch
                    {
                        MessageBox.Show(Strings.MiscStrings.Item("ImportError", CalendarInfo.CultureInfo),
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                base.OnDragDrop(drgevent);//Handle external drop event
                return;
            }

            Point loc = new Point(drgevent.X, drgevent.Y);
            DateTime start = GetDateTimeAtPointInternal(loc);
            // A drop outside the view rejects the operation.
            if (start == DateTime.MinValue)
            {
                drgevent.Effect = DragDropEffects.None;
                return;
            }
            TimeSpan duration = CalendarInfo.TimeScale;
            bool allDay = false;

            // In the all-day area the new item lasts one day and is flagged all-day; elsewhere it
            // lasts one TimeScale slot.
            if (IsAllDayArea(loc))
            {
                duration = TimeSpan.FromDays(1);
                allDay = true;
            }

            bool isNew = true;
            if (app == null)
            {
                // Dropped text becomes the body of a new appointment that uses the reminder
                // defaults from Settings.
                app = new Appointment(start, duration);
                app.ReminderSet = _settings.SetReminder;
                app.ReminderTimeBeforeStart = _settings.ReminderTimeBeforeStart;
                app.Body = body;
                app.AllDayEvent = allDay;
            }
            else
            {
                // An appointment counts as new when it comes from another collection. An
                // occurrence whose master is in this collection is treated as existing.
                isNew = !_appointments.Contains(app);
                if (app.ParentRecurrence != null && _appointments.Contains(app.ParentRecurrence))
                    isNew = false;

                app.BeginEdit();
                // In slot views the drop point becomes the new start, and crossing between timed
                // and all-day areas resets the duration to one slot or one day. In day-based views
                // the original time of day is added to the drop point's date-time instead.
                if (!View.IsNoView && View.IsSlotsView)
                {
                    if (app.AllDayEvent != allDay)
                    {
                        app.Duration = duration;
                        app.AllDayEvent = allDay;
                    }
                    app.Start = start;
                }
                else
                    app.Start = start.Add(app.Start.TimeOfDay);
            }
            // Records the group owner under the drop point and the source collection, so a
            // cancelled drop can put the collection back.
            BaseObject owner = View.GetOwner(loc);
            AppointmentCollection srcCollection = app.ParentCollection;

            if (app.ParentCollection != null)
            {
                app.InvalidateProperties();
            }
            app.ParentCollection = _appointments;

            CancelAppointmentEventArgs args = new CancelAppointmentEventArgs(app);
            OnBeforeAppointmentDrop(this, args, owner, false, true);
            // On cancel the collection link and the edit are rolled back, and an existing
            // appointment is redrawn in its original place.
            if (args.Cancel)
            {
                app.ParentCollection = srcCollection;
                app.CancelEdit();
                if (!isNew)
                    InternalOnAppointmentChanged(this, new AppointmentEventArgs(app));
                drgevent.Effect = DragDropEffects.None;
            }
            else
            {
                // A new appointment leaves its source collection before it is added here, so it
                // never sits in both at once.
                if (isNew)
                {
                    if (srcCollection != null)
                        srcCollection.Remove(app);
                    app.EndEdit();
                    _appointments.Add(app);
                }
                else
                {
                    app.EndEdit();
                    View.FinishDraggingAppointment(app);
                }
                // Raises the control's DragDrop with a fresh data object that carries the
                // resulting appointment plus any dropped text.
                drgevent = new DragEventArgs(new DataObject(app), drgevent.KeyState, drgevent.X, drgevent.Y, drgevent.AllowedEffect, drgevent.Effect);
                drgevent.Data.SetData(body);
                base.OnDragDrop(drgevent);//perform internal drop
            }
        }

        internal bool IsValidData(IDataObject data) 
        {
            if (data.GetDataPresent(typeof(string)) || data.GetDataPresent(DataFormats.FileDrop))
                return true;

            return IsValidAppointment(data);
        }

        /// <summary>
        /// Rejects recurring appointments that belong to another collection; non-recurring ones
        /// from anywhere are accepted.
        /// </summary>
        internal bool IsValidAppointment(IDataObject data)
        {
            if (data.GetDataPresent(typeof(C1.Schedule.Appointment)))
            {
                C1.Schedule.Appointment app = (C1.Schedule.Appointment)data.GetData(typeof(C1.Schedule.Appointment));
                if (app.RecurrenceState != RecurrenceStateEnum.NotRecurring && app.ParentCollection != _appointments)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same time rules as InitializeAppointment, returned as a start and end pair: a selection
        /// of at most a day in a day-based view becomes one slot at StartDayTime, such as 8:00 to
        /// 8:15 with a 15-minute scale.
        /// </summary>
        void InitializeNewAppointmentTimes(out DateTime start, out DateTime end)
        {
            start = _selectedInterval.Start;
            end = _selectedInterval.End;
            if (!View.IsNoView && !View.IsSlotsView)
            {
                if (end.Subtract(start).TotalDays <= 1)
                {
                    start = start.Date.Add(CalendarInfo.StartDayTime);
                    end = start.Add(CalendarInfo.TimeScale);
                }
            }
        }

        /// <summary>
        /// No reminder window is created in the designer, so reminders never pop up at design time.
        /// </summary>
        void CreateReminderForm()
        {
            if (!DesignMode)
            {
                _reminderForm = new C1.Win.Schedule.Forms.ReminderForm(this);
                _reminderForm.Initialize();
            }
        }

        #region Data Storage event handlers

        /// <summary>
        /// Each storage event has its own small handler that forwards to an On method. Dispose
        /// detaches these same methods by name.
        /// </summary>
        void Reminders_ReminderSnooze(object sender, ReminderEventArgs e)
        {
            OnReminderSnooze(sender, e);
        }

        void Reminders_ReminderRemove(object sender, ReminderEventArgs e)
        {
            OnReminderRemove(sender, e);
        }

        void Reminders_ReminderFire(object sender, ReminderEventArgs e)
        {
            OnReminderFire(sender, e);
        }

        void Reminders_ReminderChange(object sender, ReminderEventArgs e)
        {
            OnReminderChange(sender, e);
        }

        void Reminders_ReminderAdd(object sender, ReminderEventArgs e)
        {
            OnReminderAdd(sender, e);
        }

        void Appointments_AppointmentRemoved(object sender, AppointmentEventArgs e)
        {
            OnAppointmentDeleted(sender, e);
        }

        void Appointments_AppointmentRecurrenceStateChanged(object sender, AppointmentEventArgs e)
        {
            OnAppointmentRecurrenceStateChanged(sender, e);
        }

        void Appointments_AppointmentCustomAction(object sender, CancelAppointmentEventArgs e)
        {
            OnAppointmentCustomAction(sender, e);
        }

        void Appointments_AppointmentChanged(object sender, AppointmentEventArgs e)
        {
            OnAppointmentChanged(sender, e);
        }

        void Appointments_AppointmentAdded(object sender, AppointmentEventArgs e)
        {
            OnAppointmentAdded(sender, e);
        }

        void CalendarInfo_SelectedDaysChanged(object sender, EventArgs e)
        {
            OnSelectedDaysChanged();
        }

        /// <summary>
        /// Scans every appointment and redraws those using the changed label; the cost grows with
        /// the size of the collection.
        /// </summary>
        void Labels_ItemChanged(object sender, C1.Schedule.BaseCollectionEventArgs<C1.Schedule.Label> e)
        {
            foreach (C1.Schedule.Appointment ap in _appointments)
            {
                if (ap.Label == e.Item)
                    _view.RefreshAppointment(ap);
            }
        }

        /// <summary>
        /// A culture change refreshes the default category, label and status texts and then falls
        /// through to a data refresh. TimeScale and TimeInterval changes refresh only slot views.
        /// FirstDate and LastDate are not handled here.
        /// </summary>
        void CalendarInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CultureInfo")
            {
                _dataStorage.CategoryStorage.Categories.RefreshDefaults();
                _dataStorage.LabelStorage.Labels.RefreshDefaults();
                _dataStorage.StatusStorage.Statuses.RefreshDefaults();
            }
            if (e.PropertyName == "TimeScale" || e.PropertyName == "TimeInterval")
            {
                if (View.IsSlotsView)
                    RefreshData(false);
            }
            else if (e.PropertyName != "FirstDate" && e.PropertyName != "LastDate")
                RefreshData(false);
        }

        void Days_BoldedDatesChanged(object sender, EventArgs e)
        {
            OnBoldedDatesChanged();
        }

        /// <summary>
        /// A full refresh rebuilds the groups with _fullRefresh set, so the visible-group handler
        /// does not repaint in the middle. Appointments and locations are then reloaded and the
        /// view refreshed. Nothing happens during a batch.
        /// </summary>
        void RefreshData(bool full)
        {
            if (!_isInBatch)
            {
                if (full)
                {
                    _fullRefresh = true;
                    UpdateGroups();
                    _fullRefresh = false;
                }
                _appointments.RefreshData(full);
                UpdateLocations();
                _view.RefreshData(true);
            }
        }

        /// <summary>
        /// Only adds locations, so places from deleted appointments stay in the list.
        /// </summary>
        void UpdateLocations()
        {
            foreach (C1.Schedule.Appointment ap in _appointments)
                AddLocation(ap.Location);
        }

        internal void AddLocation(string location) 
        {
            if (!string.IsNullOrEmpty(location) && !_locations.Contains(location))
            {
                _locations.Add(location);
            }
        }
        #endregion

        /// <summary>
        /// Lets the view raise this control's DragOver event, so handlers attached to the schedule
        /// see drags over the child view.
        /// </summary>
        internal void FireDragOver(Control sender, DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
        }

        /// <summary>
        /// Forwards the child's mouse and keyboard events as this control's own, so handlers
        /// attached to the schedule receive input that lands on the view or the panel.
        /// </summary>
        void InitializeEvents(C1.Framework.XView child)
        {
            //Passing of Events from the common part of the control to each of the views
            child.MouseHover += new EventHandler(child_MouseHover);
            child.MouseEnter += new EventHandler(child_MouseEnter);
            child.Click += new EventHandler(child_Click);
            child.DoubleClick += new EventHandler(child_DoubleClick);
            child.KeyDown += new System.Windows.Forms.KeyEventHandler(child_KeyDown);
            child.KeyPress += new KeyPressEventHandler(child_KeyPress);
            child.KeyUp += new KeyEventHandler(child_KeyUp);
            child.MouseWheel += new MouseEventHandler(child_MouseWheel);
            child.MouseMove += new MouseEventHandler(child_MouseMove);
            child.MouseDown += new MouseEventHandler(child_MouseDown);
            child.MouseUp += new MouseEventHandler(child_MouseUp);
            child.MouseClick += new MouseEventHandler(child_MouseClick);
            child.MouseDoubleClick += new MouseEventHandler(child_MouseDoubleClick);
        }

        #region Host events
        void child_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            base.OnMouseDoubleClick(GetAdjustedMouseArgs(sender, e));
        }

        void child_MouseClick(object sender, MouseEventArgs e)
        {
            base.OnMouseClick(GetAdjustedMouseArgs(sender, e));
        }

        void child_MouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(GetAdjustedMouseArgs(sender, e));
        }

        void child_MouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(GetAdjustedMouseArgs(sender, e));
        }

        void child_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(GetAdjustedMouseArgs(sender, e));
        }        

        /// <summary>
        /// A time ruler under the pointer gets the wheel first, then the event is forwarded to this
        /// control's handlers with adjusted coordinates.
        /// </summary>
        internal void child_MouseWheel(object sender, MouseEventArgs e)
        {
            C1.Framework.Element element = GetCurrentElement(((Control)sender).PointToScreen(e.Location));
            if (element is C1.Win.Schedule.UI.TimeRulerBase)
                ((C1.Framework.Element)(C1.Win.Schedule.UI.TimeRulerBase)element).OnMouseWheel(e);
            base.OnMouseWheel(GetAdjustedMouseArgs(sender, e));
        }

        /// <summary>
        /// Converts a child's client point to this control's client coordinates through screen
        /// space. Example: with the view at y 30 below the panel, a click at (10, 5) in the view
        /// becomes (10, 35).
        /// </summary>
        private MouseEventArgs GetAdjustedMouseArgs(object sender, MouseEventArgs e)
        {
            if (sender is Control)
            {
                Point p = PointToClient(((Control)sender).PointToScreen(e.Location));
                return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
            }
            return e;
        }

        void child_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        void child_KeyPress(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        void child_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        void child_DoubleClick(object sender, EventArgs e)
        {
            // Click events may carry MouseEventArgs; those get converted coordinates, and anything
            // else is passed on unchanged.
            if (e is MouseEventArgs)
                base.OnDoubleClick(GetAdjustedMouseArgs(sender, (MouseEventArgs)e));
            else
                base.OnDoubleClick(e);
        }

        void child_Click(object sender, EventArgs e)
        {
            if (e is MouseEventArgs)
                base.OnClick((EventArgs)GetAdjustedMouseArgs(sender, (MouseEventArgs)e));
            else
                base.OnClick(e);
        }

        void child_MouseEnter(object sender, EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        void child_MouseHover(object sender, EventArgs e)
        {
            base.OnMouseHover(e);
        } 
        #endregion

        /// <summary>
        /// The location is in screen coordinates. Any hit inside an appointment is promoted to its
        /// AppElement, so callers treat every part of an appointment as the appointment.
        /// </summary>
        C1.Framework.Element GetCurrentElement(Point location)
        {
            C1.Framework.Element element = _view.HitTest(_view.PointToClient(location));
            if (element != null)
            {
                C1.Win.Schedule.UI.AppElement appElem = element as C1.Win.Schedule.UI.AppElement ?? (C1.Win.Schedule.UI.AppElement)element.GetParentOfType(typeof(C1.Win.Schedule.UI.AppElement));
                if (appElem != null)
                    return appElem;
            }
            return element;
        }

        /// <summary>
        /// Gets or sets the scroll position.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point ScrollPosition
        {
            get
            {
                return _view.ViewScrollPosition;
            }
            set
            {
                _view.ViewScrollPosition = value;
            }
        }

        /// <summary>
        /// Gets the scroll size of _view.
        /// </summary>
        [Browsable(false)]
        public Size ScrollSize
        {
            get
            {
                return _view.ViewScrollSize;
            }
        }

        /// <summary>
        /// Gets the scrollable area of _view.
        /// </summary>
        [Browsable(false)]
        public Rectangle ScrollableRectangle
        {
            get
            {
                return _view.ViewScrollableRectangle;
            }
        }

        /// <summary>
        /// Applies a theme-controller theme. Null returns to the System style. A theme that names a
        /// predefined style applies that style. Otherwise a Custom theme is built from the theme's
        /// values, each with a fallback default, all inside one batch that ends with a full
        /// refresh.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            _themeControllerTheme = false;
            View.ScrollBarElementStyles.ClearScrollBarElementStyles();
            BackColor = Color.Transparent;

            if (newTheme == null)
            {
                if (((C1.Framework.ScrollableControl)View).ThemeScrollBars != null)
                    ((C1.Framework.ScrollableControl)View).ThemeScrollBars.ResetScrollBarsStyle();
                View.ApplyScrollBarElementsStyles();
                SetVisualStyle(C1.Win.Schedule.UI.VisualStyle.System);
                return;
            }

            C1.Win.Themes.Shared.C1ThemeProxy theme = new C1.Win.Themes.Shared.C1ThemeProxy(newTheme);

            if (theme.HasValue("C1Schedule\\C1Schedule\\VisualStyle"))
            {
                C1.Win.Schedule.UI.VisualStyle visualStyle = theme.GetEnum<C1.Win.Schedule.UI.VisualStyle>("C1Schedule\\C1Schedule\\VisualStyle", C1.Win.Schedule.UI.VisualStyle.Custom);
                if (visualStyle != C1.Win.Schedule.UI.VisualStyle.Custom)
                {
                    SetVisualStyle(visualStyle);
                    return;
                }
            }

            // The flag stops the generated theme from being serialized by the designer.
            _themeControllerTheme = true;
            BeginUpdate();
            // Switching to Default first makes the Custom step clone the Default theme. The theme
            // values are then laid over known defaults rather than over whatever style was active.
            VisualStyle = C1.Win.Schedule.UI.VisualStyle.Default;
            VisualStyle = C1.Win.Schedule.UI.VisualStyle.Custom;

            C1.Win.Schedule.UI.ScheduleTheme t = Theme;

            t.Name = "Custom";
            // Without a base font in the theme, the control font is reset and used as the base
            // font.
            if (theme.HasValue("C1Schedule\\C1Schedule\\Common\\BaseFont"))
                t.BaseFont = theme.GetFont("C1Schedule\\C1Schedule\\Common\\BaseFont");
            else
            {
                this.ResetFont();
                t.BaseFont = this.Font;
            }
            t.PaletteType = theme.GetEnum<C1.Win.Schedule.UI.PaletteType>("C1Schedule\\C1Schedule\\Palette\\PaletteType", C1.Win.Schedule.UI.PaletteType.Office2010);
            t.ToolTipBackgroundGradient = theme.GetEnum<C1.Win.SuperTooltip.BackgroundGradient>("C1Schedule\\C1Schedule\\Common\\ToolTipBackgroundGradient", C1.Win.SuperTooltip.BackgroundGradient.Horizontal);
            t.ToolTipRoundedCorners = theme.GetBool("C1Schedule\\C1Schedule\\Common\\ToolTipRoundedCorners", false);

            // An explicit color here stops InvalidateBackColor from replacing it with the header
            // color.
            BackColor = theme.GetColor("C1Schedule\\C1Schedule\\Common\\BackColor");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.Common, "C1Schedule\\C1Schedule\\Common\\Common\\");
            t.HighlightDayStatus = theme.GetBool("C1Schedule\\C1Schedule\\Common\\HighlightDayStatus", true);
            // The boolean setting is read first and the explicit style second, so GroupTabStyle
            // wins when a theme defines both.
            if (theme.HasValue("C1Schedule\\C1Schedule\\Common\\Office2007GroupTabs"))
            {
                bool value = theme.GetBool("C1Schedule\\C1Schedule\\Common\\Office2007GroupTabs", true);
                t.GroupTabStyle = value ? GroupTabStyle.Office2007 : GroupTabStyle.Default;
            }
            if (theme.HasValue("C1Schedule\\C1Schedule\\Common\\GroupTabStyle"))
                t.GroupTabStyle = theme.GetEnum<GroupTabStyle>("C1Schedule\\C1Schedule\\Common\\GroupTabStyle", GroupTabStyle.Office2007);

            t.TitleImage = theme.GetImage("C1Schedule\\C1Schedule\\Title\\TitleImage", null);
            t.TitleText = theme.GetString("C1Schedule\\C1Schedule\\Title\\TitleText", string.Empty);
            t.ShowBrowseButtons = theme.GetBool("C1Schedule\\C1Schedule\\Title\\ShowBrowseButtons", true);
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.Header, "C1Schedule\\C1Schedule\\Title\\Header\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.Title, "C1Schedule\\C1Schedule\\Title\\Title\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.Info, "C1Schedule\\C1Schedule\\Title\\Info\\");

            t.ImagePrevious = theme.GetImage("C1Schedule\\C1Schedule\\NavButtons\\ImagePrevious", null);
            t.ImageNext = theme.GetImage("C1Schedule\\C1Schedule\\NavButtons\\ImageNext", null);
            // The previous and next symbols are applied only when GetCharFromString yields a
            // character.
            char? symbol = Utils.GetCharFromString(theme.GetString("C1Schedule\\C1Schedule\\NavButtons\\SymbolPrevious", string.Empty));
            if (symbol != null)
                t.SymbolPrevious = symbol.Value;
            symbol = Utils.GetCharFromString(theme.GetString("C1Schedule\\C1Schedule\\NavButtons\\SymbolNext", string.Empty));
            if (symbol != null)
                t.SymbolNext = symbol.Value;
            t.RoundBrowseButtons = theme.GetBool("C1Schedule\\C1Schedule\\NavButtons\\RoundBrowseButtons", false);
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.Button, "C1Schedule\\C1Schedule\\NavButtons\\Button\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyHotStyle(theme, t.Button, "C1Schedule\\C1Schedule\\NavButtons\\Button\\Hot\\");

            t.AppointmentCornerRadius = theme.GetInt("C1Schedule\\C1Schedule\\Appointment\\AppointmentCornerRadius", 0);
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.Appointment, "C1Schedule\\C1Schedule\\Appointment\\Appointment\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyHotStyle(theme, t.Appointment, "C1Schedule\\C1Schedule\\Appointment\\Appointment\\Hot\\");

            t.ShowNavigationPanels = theme.GetBool("C1Schedule\\C1Schedule\\NavigationPanels\\ShowNavigationPanels", true);
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.NavigationPane, "C1Schedule\\C1Schedule\\NavigationPanels\\NavigationPane\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyHotStyle(theme, t.NavigationPane, "C1Schedule\\C1Schedule\\NavigationPanels\\NavigationPane\\Hot\\");

            t.ShowTodayBorder = theme.GetBool("C1Schedule\\C1Schedule\\CurrentDate\\ShowTodayBorder", true);
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.Today, "C1Schedule\\C1Schedule\\CurrentDate\\Today\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyHotStyle(theme, t.Today, "C1Schedule\\C1Schedule\\CurrentDate\\Today\\Hot\\");

            if (theme.HasValue("C1Schedule\\C1Schedule\\TimeRuler\\TimeRulerMinutesFont"))
                t.TimeRulerMinutesFont = theme.GetFont("C1Schedule\\C1Schedule\\TimeRuler\\TimeRulerMinutesFont");
            if (theme.HasValue("C1Schedule\\C1Schedule\\TimeRuler\\TimeRulerFormat2"))
                t.TimeRulerFormat2 = theme.GetString("C1Schedule\\C1Schedule\\TimeRuler\\TimeRulerFormat2");
            t.ShowMinuteLine = theme.GetBool("C1Schedule\\C1Schedule\\TimeRuler\\ShowMinuteLine", false);

            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.CurrentTime, "C1Schedule\\C1Schedule\\DayView\\CurrentTime\\");            
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.DayViewHeader, "C1Schedule\\C1Schedule\\DayView\\DayViewHeader\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.DayViewHeaderSelected, "C1Schedule\\C1Schedule\\DayView\\DayViewHeaderSelected\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.DayViewDayName, "C1Schedule\\C1Schedule\\DayView\\DayViewDayName\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyHotStyle(theme, t.DayViewDayName, "C1Schedule\\C1Schedule\\DayView\\DayViewDayName\\Hot\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.TimeRuler, "C1Schedule\\C1Schedule\\DayView\\TimeRuler\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.WorkHour, "C1Schedule\\C1Schedule\\DayView\\WorkHour\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.FreeHour, "C1Schedule\\C1Schedule\\DayView\\FreeHour\\");

            t.ShowEndTimeWeekView = theme.GetBool("C1Schedule\\C1Schedule\\WeekView\\ShowEndTimeWeekView", true);
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.WeekDayHeader, "C1Schedule\\C1Schedule\\WeekView\\WeekDayHeader\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyHotStyle(theme, t.WeekDayHeader, "C1Schedule\\C1Schedule\\WeekView\\WeekDayHeader\\Hot\\");

            t.ShowWeekTabs = theme.GetBool("C1Schedule\\C1Schedule\\MonthView\\ShowWeekTabs", true);
            if (theme.HasValue("C1Schedule\\C1Schedule\\MonthView\\WeekTabStyle"))
                t.WeekTabStyle = theme.GetEnum<WeekTabStyle>("C1Schedule\\C1Schedule\\MonthView\\WeekTabStyle", WeekTabStyle.Office2007);
            t.ShowTimeMonthView = theme.GetBool("C1Schedule\\C1Schedule\\MonthView\\ShowTimeMonthView", true);
            t.ShowEndTimeMonthView = theme.GetBool("C1Schedule\\C1Schedule\\MonthView\\ShowEndTimeMonthView", true);
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.MonthDayHeader, "C1Schedule\\C1Schedule\\MonthView\\MonthDayHeader\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyHotStyle(theme, t.MonthDayHeader, "C1Schedule\\C1Schedule\\MonthView\\MonthDayHeader\\Hot\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.WeekTab, "C1Schedule\\C1Schedule\\MonthView\\WeekTab\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyHotStyle(theme, t.WeekTab, "C1Schedule\\C1Schedule\\MonthView\\WeekTab\\Hot\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.MonthViewGridHeader, "C1Schedule\\C1Schedule\\MonthView\\MonthViewGridHeader\\");

            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.TimeLine, "C1Schedule\\C1Schedule\\TimeLineView\\TimeLine\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.CurrentTimeVertical, "C1Schedule\\C1Schedule\\TimeLineView\\CurrentTimeVertical\\");
            C1.Win.Themes.Shared.C1FrameworkHelper.ApplyStyle(theme, t.TimeLineRuler, "C1Schedule\\C1Schedule\\TimeLineView\\TimeLineRuler\\");

            // Palette entries missing from the theme are set to Color.Empty.
            t.Palette.AlternateMonth = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\AlternateMonth", Color.Empty);
            t.Palette.Border = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\Border", Color.Empty);
            t.Palette.FreeHour = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\FreeHour", Color.Empty);
            t.Palette.FreeHourBorder = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\FreeHourBorder", Color.Empty);
            t.Palette.FreeHourLightBorder = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\FreeHourLightBorder", Color.Empty);
            t.Palette.WorkHour = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\WorkHour", Color.Empty);
            t.Palette.WorkHourBorder = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\WorkHourBorder", Color.Empty);
            t.Palette.WorkHourLightBorder = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\WorkHourLightBorder", Color.Empty);
            t.Palette.DayHeaderBorder = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\DayHeaderBorder", Color.Empty);
            t.Palette.DayHeaderBackground = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\DayHeaderBackground", Color.Empty);
            t.Palette.DayHeaderBackground2 = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\DayHeaderBackground2", Color.Empty);
            t.Palette.SelectedSlot = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\SelectedSlot", Color.Empty);

            t.Palette.MonthGridBorder = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\MonthGridBorder", Color.Empty);
            t.Palette.MonthGridText = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\MonthGridText", Color.Empty);
            t.Palette.SelectedDay = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\SelectedDay", Color.Empty);
            // Only the Office 2016 palette type has accent and today colors, so they are read only
            // for it.
            C1.Win.Schedule.UI.PaletteOffice2016 paletteOffice2016 = t.Palette as C1.Win.Schedule.UI.PaletteOffice2016;
            if (paletteOffice2016 != null)
            {
                paletteOffice2016.AccentColor = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\AccentColor", Color.Empty);
                paletteOffice2016.TodayColor = theme.GetColor("C1Schedule\\C1Schedule\\Palette\\TodayColor", Color.Empty);
            }

            // Cached palettes are dropped and rebuilt from the values just set.
            t.Palettes.Clear();
            t.UpdatePalette();

            // The scroll bars take their styling from the theme's shared BaseThemeProperties
            // section rather than from schedule-specific keys.
            if (((C1.Framework.ScrollableControl)View).ThemeScrollBars != null)
                ((C1.Framework.ScrollableControl)View).ThemeScrollBars.ApplyScrollBarsStyle(newTheme, "BaseThemeProperties\\ScrollBars");
            View.ScrollBarElementStyles.StoreScrollBarElementStyles(newTheme, "BaseThemeProperties\\ScrollBars");
            View.ApplyScrollBarElementsStyles();
            EndUpdate();
        }

        /// <summary>
        /// Applies a predefined style inside a batch. It then resets the palette to the Office 2010
        /// blue AlternateMonth color, on the selected group item when one exists and on the theme
        /// otherwise, and ends with a full refresh.
        /// </summary>
        void SetVisualStyle(C1.Win.Schedule.UI.VisualStyle style)
        {
            BeginUpdate();
            VisualStyle = style;
            Theme.Palettes.Clear();
            Color palette =  Schedule.UI.Palettes.Office2010DefaultBlue.AlternateMonth;
            if (SelectedGroupItem == null)
                Theme.CurrentPalette = palette;
            else
                SelectedGroupItem.PaletteColor = palette;
            EndUpdate();
        }

        #region ScheduleGroupping

        /// <summary>
        /// Gets a value determining whether the control contains any groups which are not all-day containers.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsGrouped { get; private set; }

        /// <summary>
        /// Gets a value determining the currently selected group item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ScheduleGroupItem SelectedGroupItem
        {
            // Changing the group asks the view to rebuild its groups and raises
            // SelectedIntervalChanged, unless initializing or batching, so listeners know the
            // interval now refers to another group.
            get { return _selectedGroup; }
            internal set
            {
                if (_selectedGroup != value)
                {
                    _selectedGroup = value;
                    _view.UpdateGroups();
                    if (_initialized && !_isInBatch && value != null && _selectedInterval != null)
                        OnSelectedIntervalChanged(new SelectedIntervalChangedEventArgs(_selectedInterval));
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of GroupItems displayed in UI.
        /// </summary>
        [C1Description("C1Schedule.GroupPageSize", "Determines the maximum number of GroupItems displayed in UI.")]
        [C1Category("Behavior")]
        public int GroupPageSize
        {
            // A new page size refills the visible page, starting at the current first visible
            // group.
            get { return _groupPageSize; }
            set
            {
                _groupPageSize = value;
                UpdateVisibleGroups(0, null);
            }
        }

        /// <summary>
        /// Gets or sets the type of grouping.
        /// </summary>
        /// <value>
        /// Specifies the schedule grouping type: "Category", "Contact", "Owner", "Resource" or empty string.
        /// </value>
        [C1Description("C1Schedule.GroupBy", "Gets or sets the type of grouping.")]
        [DefaultValue("")]
        [C1Category("Behavior")]
        public string GroupBy
        {
            get
            {
                return _groupBy;
            }
            set
            {
                // Only the four listed names or an empty string are accepted, and the match is
                // case-sensitive. Anything else throws NotSupportedException.
                if (!_supportedGroupNames.Contains(value))
                    throw new System.NotSupportedException("In the current version supported grouping by Resource, Contact, Category or Owner only.");
                if (_groupBy != value)
                {
                    _groupBy = value;
                    UpdateGroups();
                }
            }
        }
        private static List<string> _supportedGroupNames = new List<string>(new string[] { "Category", "Contact", "Owner", "Resource", string.Empty });

        /// <summary>
        /// Gets or sets the value determining whether to show an empty group item.
        /// </summary>
        [C1Description("C1Schedule.ShowEmptyGroupItem", "Determines whether to show an empty group item.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool ShowEmptyGroupItem
        {
            // UpdateGroups copies this flag to item 0's IsChecked, which decides whether the
            // ownerless item takes a slot on the page.
            get
            {
                return _showEmptyGroup;
            }
            set
            {
                if (_showEmptyGroup != value)
                {
                    _showEmptyGroup = value;
                    UpdateGroups();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value determining whether to show group navigation buttons.
        /// </summary>
        /// <value>
        /// Determines whether to show group navigation buttons.
        /// </value>
        [C1Category("Layout")]
        [C1Description("C1Schedule.ShowGroupNavigation", "Determines whether to show group navigation buttons.")]
        [DefaultValue(true)]
        public bool ShowGroupNavigation
        {
            get
            {
                return _showGroupNavigation;
            }
            set
            {
                if (_showGroupNavigation != value)
                {
                    _showGroupNavigation = value;
                    _panel.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the default name for the SchedulerGroupItem.Name property.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1Schedule.EmptyGroupName", "Gets or sets the default value for the SchedulerGroupItem.Name property.")]
        [DefaultValue("Calendar")]
        public string EmptyGroupName
        {
            // A null or empty name falls back to "Calendar", and that value is stored. Setting a
            // new name renames item 0 and rebuilds the groups only when that item is visible while
            // grouped.
            get
            {
                if (string.IsNullOrEmpty(_emptyGroupName))
                {
                    _emptyGroupName = "Calendar";
                }
                return _emptyGroupName;
            }
            set
            {
                if (_emptyGroupName != value)
                {
                    _emptyGroupName = value;
                    ScheduleGroupItem emptyItem = _groupItems[0];
                    emptyItem.DisplayName = EmptyGroupName;
                    if (_visibleGroupItems.Contains(emptyItem) && IsGrouped) UpdateGroups();
                }
            }
        }
        private bool _showEmptyGroup = false;
        private string _emptyGroupName;

        /// <summary>
        /// Gets the collection of groups for which the Visible property is true.
        /// </summary>
        /// <value>
        /// Collection of groups.
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ScheduleGroupItemCollection GroupItems
        {
            // Holds every group item, checked or not, with the ownerless item at index 0.
            get { return _groupItems; }
        }

        /// <summary>
        /// Gets the collection of groups for which the IsChecked property is true.
        /// </summary>
        /// <value>
        /// Collection of groups.
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ScheduleGroupItemCollection VisibleGroupItems
        {
            // The page currently drawn, filled from _groupItems by UpdateGroups and
            // UpdateVisibleGroups.
            get { return _visibleGroupItems; }
        }

        /// <summary>
        /// Navigates to the specified left or right VisibleGroup.
        /// </summary>
        public void NavigateToScheduleGroup(int increment)
        {
            // The increment counts positions in GroupItems, not checked items; UpdateVisibleGroups
            // clamps it and fills the page around the new start.
            UpdateVisibleGroups(increment, null);
        }

        /// <summary>
        /// Repaints the view and the title panel after a change to the visible page, unless a
        /// rebuild or batch is in progress. The update methods call it with nulls at the end to do
        /// that one repaint.
        /// </summary>
        void _visibleGroups_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!_fullRefresh && !_updatingGroups && !_updatingVisibleGroups && !_isInBatch && _visibleGroupItems.Count > 0)
            {
                _view.Refresh();
                UpdateCanNavigate();
            }
        }

        void Categories_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_groupBy == "Category")
                UpdateGroups();
        }

        void Contacts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_groupBy == "Contact")
                UpdateGroups();
        }

        void Owners_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_groupBy == "Owner")
                UpdateGroups();
        }

        void Resources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_groupBy == "Resource")
                UpdateGroups();
        }

        /// <summary>
        /// Builds the page from a start index: the current first visible item shifted by increment,
        /// or the first or last item when home is given, clamped to the list. The page is filled
        /// forward with checked items, then backward if room remains. Example: items [empty, A, B,
        /// C, D], page size 2, showing A and B: increment 1 shows B and C, and increment 5 clamps
        /// to D and backfills C, showing C and D.
        /// </summary>
        internal void UpdateVisibleGroups(int increment, bool? home)
        {
            if(string.IsNullOrEmpty(GroupBy) || _updatingVisibleGroups) {return;}
            _updatingVisibleGroups = true;
            int startIndex = 0;
            int lastIndex = _groupItems.Count - 1;
            if (_visibleGroupItems.Count > 0)
            {
                startIndex = _groupItems.IndexOf(_visibleGroupItems[0]);
            }
            if (home != null)
            {
                startIndex = (bool)home ? 0 : lastIndex;
            }
            else
            {
                startIndex += increment;
            }
            startIndex = Math.Max(0, startIndex);
            startIndex = Math.Min(startIndex, lastIndex);
            _visibleGroupItems.Clear();
            int i = startIndex;
            if (increment < 0)
            {
                // Moving back from an unchecked position walks down to the nearest checked item,
                // so the page does not start on a hidden one. The walk stops at index 1.
                for (; i > 0; i--)
                {
                    if (_groupItems[i].IsChecked) {break;}
                };
            }
            for (; i <= lastIndex && _visibleGroupItems.Count < GroupPageSize; i++)
            {
                ScheduleGroupItem item = _groupItems[i];
                if (item.IsChecked)
                {
                    _visibleGroupItems.Add(item);
                }
            }
            if (_visibleGroupItems.Count < GroupPageSize && i >= 0)
            {
                for (i = startIndex - 1; i >= 0 && _visibleGroupItems.Count < GroupPageSize; i--)
                {
                    ScheduleGroupItem item = _groupItems[i];
                    if (item.IsChecked)
                    {
                        _visibleGroupItems.Insert(0, item);
                    }
                }
            }
            // An empty page falls back to item 0, and a selected group that fell off the page is
            // deselected.
            if (_visibleGroupItems.Count == 0) _visibleGroupItems.Add(_groupItems[0]);
            if (SelectedGroupItem != null && !_visibleGroupItems.Contains(SelectedGroupItem))
            {
                SelectedGroupItem.IsSelected = false;
                SelectedGroupItem = null;
            }
            _updatingVisibleGroups = false;
            // The flag is cleared first so the repaint below actually runs.
            _visibleGroups_CollectionChanged(null, null);
        }

        /// <summary>
        /// Rebuilds the group items from the storage named by GroupBy. Items from index 1 on are
        /// disposed and removed, while item 0 stays and is checked only when ShowEmptyGroupItem is
        /// set. Example: grouping by Resource with three resources and page size 2 gives items
        /// [empty, R1, R2, R3] and shows R1 and R2.
        /// </summary>
        void UpdateGroups()
        {
            if (_updatingGroups)
            {
                return;
            }
            _updatingGroups = true;
            IsGrouped = !string.IsNullOrEmpty(GroupBy);
            _groupItems[0].IsChecked = ShowEmptyGroupItem;
            // Removes from the end so the indexes still to visit stay valid and index 0 is never
            // touched.
            for (int i = _groupItems.Count - 1; i >= 1; i--)
            {
                _groupItems[i].Dispose();
                _groupItems.RemoveAt(i);
            }
            _visibleGroupItems.Clear();
            if (string.IsNullOrEmpty(GroupBy))
            {
                _visibleGroupItems.Add(_groupItems[0]);
            }
            else
            {
                switch (GroupBy)
                {
                    case "Category":
                        foreach (C1.Schedule.Category item in _dataStorage.CategoryStorage.Categories)
                        {
                            ScheduleGroupItem scheduleGroup = new ScheduleGroupItem(this, item);
                            _groupItems.Add(scheduleGroup);
                        }
                        break;
                    case "Contact":
                        foreach (C1.Schedule.Contact contact in _dataStorage.ContactStorage.Contacts)
                        {
                            ScheduleGroupItem scheduleGroup = new ScheduleGroupItem(this, contact);
                            _groupItems.Add(scheduleGroup);
                        }
                        break;
                    case "Owner":
                        foreach (C1.Schedule.Contact contact in _dataStorage.OwnerStorage.Contacts)
                        {
                            ScheduleGroupItem scheduleGroup = new ScheduleGroupItem(this, contact);
                            _groupItems.Add(scheduleGroup);
                        }
                        break;
                    case "Resource":
                        foreach (C1.Schedule.Resource resource in _dataStorage.ResourceStorage.Resources)
                        {
                            ScheduleGroupItem scheduleGroup = new ScheduleGroupItem(this, resource);
                            _groupItems.Add(scheduleGroup);
                        }
                        break;
                }
                for (int i = 0; i < _groupItems.Count && _visibleGroupItems.Count < GroupPageSize; i++)
                {
                    ScheduleGroupItem item = _groupItems[i];
                    if (item.IsChecked)
                    {
                        _visibleGroupItems.Add(item);
                    }
                }
                if (_visibleGroupItems.Count == 0) _visibleGroupItems.Add(_groupItems[0]);
            }
            if (SelectedGroupItem != null && !_visibleGroupItems.Contains(SelectedGroupItem))
            {
                SelectedGroupItem.IsSelected = false;
                SelectedGroupItem = null;
            }
            _updatingGroups = false;
            _visibleGroups_CollectionChanged(null, null);
        }

        /// <summary>
        /// Navigation buttons are drawn by the title panel, so repainting it updates whether they
        /// can be used.
        /// </summary>
        internal void UpdateCanNavigate()
        {
            _panel.Refresh();
        }

        #endregion

        /// <summary>
        /// Gets or sets the <see cref="C1.Schedule.C1ScheduleSettings"/> object.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ScheduleSettings", "The C1ScheduleSettings object.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1ScheduleSettings Settings
        {
            get
            {
                return this._settings;
            }
        }

        private Comparison<Appointment> _appointmentComparison = null;
        /// <summary>
        /// Gets or sets a value determining the comparison method to be used for the appointment sorting.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Comparison<Appointment> AppointmentComparison
        {
            // Defaults to Compare when unset; assigning null brings that default back on the next
            // read.
            get
            {
                if (_appointmentComparison == null)
                {
                    _appointmentComparison = new Comparison<Appointment>(Compare);
                }
                return _appointmentComparison;
    }
            set
            {
                _appointmentComparison = value;
        }
        }

        /// <summary>
        /// Orders by start, then by subject ignoring case in the calendar's culture, then by hash
        /// code. Example: two 9:00 appointments "Lunch" and "lunch" compare equal on the first two
        /// keys, so their hash codes decide, giving a stable order between distinct objects.
        /// </summary>
        public int Compare(Appointment x, Appointment y)
        {
            int result = x.Start.CompareTo(y.Start);
            if (result == 0)
                result = String.Compare(x.Subject, y.Subject, true, CalendarInfo.CultureInfo);
            if (result == 0)
                result = x.GetHashCode().CompareTo(y.GetHashCode());
            return result;
        }
    }
}
