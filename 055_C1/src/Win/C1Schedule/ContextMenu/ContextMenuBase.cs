/*
 * Attaches a popup menu of appointment commands to a BaseTableView and runs the chosen command on
 * the appointments it targets. The constructor finds or creates the command holder for the view's
 * form, hooks the holder's CommandClick and binds a new context menu to the view. The items are
 * built lazily on the first Popup and refreshed by UpdateState on every Popup. Clicks come back
 * through OnCommandClick, which keeps those from this view and passes them to HandleCommand.
 * Subclasses override Build, UpdateState and HandleCommand, add their own items through
 * AddCommands and call the base versions.
 */
using C1.Win.CalviNix;
using C1.Win.C1Schedule.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1Schedule.ContextMenu
{
    internal class ContextMenuBase : IDisposable
    {
        private const string _contextMenuKey = "c1v01xIbEv8OqwrokxKh0wqLCtMKeNMOcxKw=";

        private readonly BaseTableView _baseTableView;
        private readonly CalviNixHolder _holder;
        private readonly C1.Win.CalviNix.C1ContextMenu _contextMenu;
        /// <summary>
        /// Base appointment commands keyed by Name. While it is empty, Build has not run yet, which
        /// is how _OnContextMenuOpening decides to build. Commands added by subclasses are not
        /// stored here.
        /// </summary>
        private readonly Dictionary<string, C1.Win.CalviNix.CalviNix> _commands;
        private bool _disposed;
        /// <summary>
        /// True only when the constructor created the holder; a holder found on the form is not
        /// disposed here.
        /// </summary>
        private bool _needDisposeHolder;
        private C1.Win.C1FlexGrid.VisualStyle _visualStyle;

        public ContextMenuBase(BaseTableView baseTableView)
        {
            _baseTableView = baseTableView;

            // The holder is looked up per form; a view that is not yet on a form uses itself as
            // the holder's parent.
            Control parentForm = baseTableView.FindForm();
            if (parentForm == null)
                parentForm = baseTableView;

            _holder = CalviNixHolder.CommandHolderByForm(parentForm);
            if (_holder == null)
            {
                _holder = CalviNixHolder.CreateCommandHolder(parentForm);
                _needDisposeHolder = true;
            }
            // A holder found on the form can serve other controls as well, so this handler may
            // also see clicks from their menus; OnCommandClick filters them by source.
            _holder.CommandClick += OnCommandClick;

            ((ISupportInitialize)_holder).BeginInit();
            _contextMenu = new C1.Win.CalviNix.C1ContextMenu(_contextMenuKey);
            _holder.SetC1ContextMenu(baseTableView, _contextMenu);
            _contextMenu.Popup += _OnContextMenuOpening;
            ((ISupportInitialize)_holder).EndInit();

            _commands = new Dictionary<string, C1.Win.CalviNix.CalviNix>();

            // Must come after the holder and menu exist, because the VisualStyle setter writes to
            // both.
            VisualStyle = _baseTableView.VisualStyle;
        }

        /// <summary>
        /// Unbinds the menu from the view, detaches the Popup handler and disposes the menu. The
        /// holder is disposed only if it was created here, and repeated calls do nothing once
        /// _disposed is set.
        /// </summary>
        private void _Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _holder.SetC1ContextMenu(_baseTableView, null);
                    if (_needDisposeHolder)
                    {
                        _holder.Dispose();
                    }
                    _contextMenu.Popup -= _OnContextMenuOpening;
                    _contextMenu.Dispose();
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            _Dispose(true);
        }

        public C1Schedule Schedule
        {
            get
            {
                return _baseTableView.Schedule;
            }
        }

        public bool CanEdit
        {
            get
            {
                // Needs an appointment under the pointer and the AllowAppointmentEdit flag in the
                // schedule's EditOptions; CanDelete below tests AllowAppointmentDelete the same
                // way.
                return _baseTableView.PointedAppointment != null && (Schedule.EditOptions & EditOptions.AllowAppointmentEdit) != 0;
            }
        }

        public bool CanDelete
        {
            get
            {
                return _baseTableView.PointedAppointment != null && (Schedule.EditOptions & EditOptions.AllowAppointmentDelete) != 0;
            }
        }


        public CultureInfo Culture
        {
            get
            {
                // Without a schedule the current UI culture is used, so the menu texts can still
                // be looked up.
                if (_baseTableView.Schedule == null)
                {
                    return CultureInfo.CurrentUICulture;
                }
                return this._baseTableView.Schedule.CalendarInfo.CultureInfo;
            }
        }

        public bool HasPointedAppointment
        {
            get
            {
                return _baseTableView.PointedAppointment != null;
            }
        }

        public bool HasTargetAppointments
        {
            get
            {
                // True when the pointed appointment stands alone with no selection, when it is
                // part of the selection, or when nothing is pointed but something is selected.
                // Example: pointing at A while only B is selected gives false, so HandleCommand
                // does nothing.
                return (
                    (_baseTableView.PointedAppointment != null && _baseTableView.SelectedAppointments.Count == 0)
                    || (_baseTableView.SelectedAppointments.Contains(_PointedAppointment))
                    || (_baseTableView.PointedAppointment == null && _baseTableView.SelectedAppointments.Count > 0)
                    );
            }
        }

        /// <summary>
        /// With no selection, only the pointed appointment is returned; otherwise the whole
        /// selection is returned, so pointing at A with A and B selected yields both. When
        /// HasTargetAppointments is false the array is empty.
        /// </summary>
        public C1.C1Schedule.Appointment[] GetTargetAppointments()
        {
            if (HasTargetAppointments)
            {
                if (_baseTableView.SelectedAppointments.Count == 0)
                {
                    return new C1.C1Schedule.Appointment[] { _PointedAppointment };
                }
                return _baseTableView.SelectedAppointments.ToArray();
            }
            return new C1.C1Schedule.Appointment[0];
        }

        /// <summary>
        /// Creates the base commands in _commands and links them to the context menu in the order
        /// Values returns them. It then fills the Label and Show time as submenus from the
        /// schedule's storages.
        /// </summary>
        public virtual ContextMenuBase Build()
        {
            _commands["AppEdit"] = new C1.Win.CalviNix.CalviNix
            {
                Name = "AppEdit",
                Text = C1.Win.C1Schedule.Localization.Strings.ContextMenu.Item("Open", Culture),
                Image = Utils.GetImage(@"Open.png")
            };
            _commands["AppSave"] = new C1.Win.CalviNix.CalviNix
            {
                Name = "AppSave",
                Text = C1.Win.C1Schedule.Localization.Strings.ContextMenu.Item("SaveAs", Culture),
                Image = Utils.GetImage(@"save.png")
            };
            // Separator entries, with the text "-", are stored like the other commands, so
            // UpdateState shows and hides them along with the rest.
            _commands["AppSeparator1"] = new C1.Win.CalviNix.CalviNix() { Name = "AppSeparator1", Text = "-" };
            var showtimeAs = new C1.Win.CalviNix.CalviNixMenu() { Name = "AppShowTimeAs", Text = C1.Win.C1Schedule.Localization.Strings.ContextMenu.Item("ShowTimeAs", Culture) };
            _commands["AppShowTimeAs"] = showtimeAs;
            var label = new C1.Win.CalviNix.CalviNixMenu() { Name = "AppLabel", Text = C1.Win.C1Schedule.Localization.Strings.ContextMenu.Item("Label", Culture) };
            _commands["AppLabel"] = label;
            _commands["AppSeparator2"] = new C1.Win.CalviNix.CalviNix() { Name = "AppSeparator2", Text = "-" };
            _commands["AppCategories"] = new C1.Win.CalviNix.CalviNix
            {
                Name = "AppCategories",
                Text = C1.Win.C1Schedule.Localization.Strings.ContextMenu.Item("Categories", Culture)
            };
            _commands["AppContacts"] = new C1.Win.CalviNix.CalviNix
            {
                Name = "AppContacts",
                Text = C1.Win.C1Schedule.Localization.Strings.ContextMenu.Item("Contacts", Culture)
            };
            _commands["AppResources"] = new C1.Win.CalviNix.CalviNix
            {
                Name = "AppResources",
                Text = C1.Win.C1Schedule.Localization.Strings.ContextMenu.Item("Resources", Culture)
            };
            _commands["AppSeparator3"] = new C1.Win.CalviNix.CalviNix() { Name = "AppSeparator3", Text = "-" };
            _commands["AppRemove"] = new C1.Win.CalviNix.CalviNix
            {
                Name = "AppRemove",
                Text = C1.Win.C1Schedule.Localization.Strings.ContextMenu.Item("Remove", Culture),
                Image = Utils.GetImage(@"delete.png")
            };

            // common appointment related items (i.e. edit, delete etc)
            AddCommands(_commands.Values.ToArray(), _contextMenu);
            AddCommands(_InitializeLabelsMenu().ToArray(), label);
            AddCommands(_InitializeStatusesMenu().ToArray(), showtimeAs);
            return this;
        }

        IEnumerable<C1.Win.CalviNix.CalviNix> _InitializeLabelsMenu()
        {
            if (Schedule != null)
            {
                foreach (C1.C1Schedule.Label label in Schedule.DataStorage.LabelStorage.Labels)
                {
                    // An 18x18 swatch: the fill covers pixels 0 to 16, and the outline is drawn
                    // along rows and columns 0 and 17, the bitmap's outer edge.
                    Bitmap image = new Bitmap(18, 18);
                    using (Graphics g = Graphics.FromImage(image))
                    {
                        g.FillRectangle(label.Brush.Brush, 0, 0, 17, 17);

                        g.DrawRectangle(SystemPens.Highlight, 0, 0, 17, 17);
                    }
                    // These items have no Name; HandleCommand recognizes them by the Label held in
                    // UserData.
                    yield return new C1.Win.CalviNix.CalviNixMenu()
                    {
                        Text = label.Text,
                        Image = image,
                        UserData = label,
                    };
                }
            }
        }

        IEnumerable<C1.Win.CalviNix.CalviNix> _InitializeStatusesMenu()
        {
            if (Schedule != null)
            {
                foreach (C1.C1Schedule.Status status in Schedule.DataStorage.StatusStorage.Statuses)
                {
                    yield return new C1.Win.CalviNix.CalviNixMenu()
                    {
                        Text = status.Text,
                        UserData = status,
                    };
                }
            }
        }


        /// <summary>
        /// Registers each command in the holder's Commands, then appends a link to it on the given
        /// menu, keeping the array order.
        /// </summary>
        protected void AddCommands(C1.Win.CalviNix.CalviNix[] commands, C1.Win.CalviNix.CalviNixMenu menu)
        {
            this._holder.Commands.AddRange(commands);
            CalviNixLink[] links = new CalviNixLink[commands.Length];
            for (int i = 0; i < commands.Length; i++)
            {
                links[i] = new CalviNixLink { Command = commands[i] };
            }
            menu.CommandLinks.AddRange(links);
        }

        protected void AddCommands(C1.Win.CalviNix.CalviNix[] command)
        {
            this.AddCommands(command, _contextMenu);
        }

        /// <summary>
        /// Runs on every Popup. On the first opening it calls the virtual Build, so subclass items
        /// are included, and then it refreshes the item state.
        /// </summary>
        void _OnContextMenuOpening(object sender, EventArgs eventArgs)
        {
            if (_commands.Count == 0)
            {
                Build();
            }
            UpdateState();
        }

        internal virtual void UpdateState()
        {
            // Base items are visible only while an appointment is under the pointer. Subclass
            // items are not in _commands and are set by their own overrides.
            foreach (var item in _commands.Values)
            {
                item.Visible = HasPointedAppointment;
            }
            if (HasPointedAppointment == true)
            {
                this._commands["AppEdit"].Enabled = CanEdit;

                // Label, Show time as, categories, contacts and resources are enabled only when
                // exactly one appointment is targeted.
                bool singleAppointmentSelected = GetTargetAppointments().Length == 1;

                // ShowTimeAs
                foreach (C1.Win.CalviNix.CalviNixLink link in ((C1.Win.CalviNix.CalviNixMenu)this._commands["AppShowTimeAs"]).CommandLinks)
                {
                    // Casting to object makes this a reference comparison, so a status is checked
                    // only if it is the same Status instance as the pointed appointment's
                    // BusyStatus.
                    link.Command.Checked = link.Command.UserData == (object)_baseTableView.PointedAppointment.BusyStatus;
                }

                var showTimeAs = _commands["AppShowTimeAs"];
                var label = _commands["AppLabel"];
                var categories = _commands["AppCategories"];
                _commands["AppContacts"].Enabled = _commands["AppResources"].Enabled = categories.Enabled = label.Enabled = showTimeAs.Enabled = singleAppointmentSelected;
                _commands["AppRemove"].Enabled = CanDelete;
            }
        }

        internal void OnCommandClick(object sender, C1.Win.CalviNix.CommandClickEventArgs e)
        {
            if (((C1.Win.CalviNix.ClickEventArgs)e).ContextInfo.Source == _baseTableView)
            {
                HandleCommand(e.Command);
            }
        }

        /// <summary>
        /// Does nothing unless HasTargetAppointments is true. Each name test runs on its own. Edit,
        /// save and remove loop over all targets, while categories, contacts, resources, label and
        /// status act on the first target only.
        /// </summary>
        internal virtual void HandleCommand(C1.Win.CalviNix.CalviNix command)
        {
            if (HasTargetAppointments)
            {
                var thisAppointments = GetTargetAppointments();

                if (command.Name == "AppEdit")
                    _EditAppointments(thisAppointments);

                if (command.Name == "AppSave")
                    _SaveAppointments(thisAppointments);

                if (command.Name == "AppRemove")
                    _RemoveAppointments(thisAppointments);

                if (command.Name == "AppCategories")
                    this.Schedule._fireCategoriesClick(thisAppointments[0]);

                if (command.Name == "AppContacts")
                    this.Schedule._fireContactsClick(thisAppointments[0]);

                if (command.Name == "AppResources")
                    this.Schedule._fireResourcesClick(thisAppointments[0]);

                // Label and Status items are told apart by the type of their UserData. Subclass
                // UserData, such as an AgendaViewType or an AppointmentField, matches neither
                // cast.
                if (command.UserData != null)
                {
                    C1.C1Schedule.Label label = command.UserData as C1.C1Schedule.Label;
                    if (label != null)
                        thisAppointments[0].Label = label;

                    C1.C1Schedule.Status status = command.UserData as C1.C1Schedule.Status;
                    if (status != null)
                        thisAppointments[0].BusyStatus = status;
                }
            }
        }


        private void _EditAppointments(C1.C1Schedule.Appointment[] appointments)
        {
            foreach (C1.C1Schedule.Appointment appointment in appointments)
            {
                Schedule.EditAppointment(appointment);
            }
        }

        private void _SaveAppointments(C1.C1Schedule.Appointment[] appointments)
        {
            foreach (C1.C1Schedule.Appointment appointment in appointments)
            {
                Schedule.Export(appointment, C1.Win.C1Schedule.Localization.Strings.AppointmentFormStrings.Item("SaveAppointment", _baseTableView.Schedule.CalendarInfo.CultureInfo));
            }
        }

        private void _RemoveAppointments(C1.C1Schedule.Appointment[] appointments)
        {
            foreach (C1.C1Schedule.Appointment appointment in appointments)
            {
                Schedule.RemoveAppointment(appointment);
            }
        }

        private C1.C1Schedule.Appointment _PointedAppointment
        {
            get
            {
                return _baseTableView.PointedAppointment;
            }
        }

        public C1.Win.C1FlexGrid.VisualStyle VisualStyle
        {
            get
            {
                return _visualStyle;
            }
            set
            {
                _visualStyle = value;
                // Maps the style by member name: the value's name in the FlexGrid enum is parsed
                // in the holder's enum. A name missing there, or a value with no name, makes
                // Enum.Parse throw. The menu then copies the holder's style.
                _holder.VisualStyle = (C1.Win.CalviNix.VisualStyle)System.Enum.Parse(typeof(C1.Win.CalviNix.VisualStyle), System.Enum.GetName(typeof(C1.Win.C1FlexGrid.VisualStyle), value));
                _contextMenu.VisualStyle = _holder.VisualStyle;
            }
        }

        public void ApplyTheme(object sender)
        {
            _contextMenu.ThemeChanged(sender);
        }

    }
}
