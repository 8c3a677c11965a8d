// Small dialogs of the schedule that no part holds, written from the control's and the appointment form's
// calls: choosing an appointment's resources, contacts or categories from the storage's, opening one
// occurrence or the whole series, going to a date in a view, and choosing the theme's colour palette.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Schedule;
using C1.Win.Schedule.Localization;
using Label = System.Windows.Forms.Label;

namespace C1.Win.Schedule.Forms
{
    /// <summary>
    /// A dialog listing the items of a storage collection with a check box each; OK makes the checked ones the
    /// content of the edited list.
    /// </summary>
    internal class CheckedItemsForm<T> : Form where T : BaseObject
    {
        private readonly BaseList<T> _list;
        private readonly CheckedListBox _items = new CheckedListBox();
        private readonly List<T> _all = new List<T>();

        internal CheckedItemsForm(C1Schedule schedule, string title, IEnumerable<T> all, BaseList<T> list)
        {
            _list = list;
            Text = title;
            RightToLeft = schedule.RightToLeft;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(260, 280);
            _items.CheckOnClick = true;
            _items.SetBounds(8, 8, 244, 228);
            _items.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            foreach (T item in all)
            {
                _all.Add(item);
                _items.Items.Add(item.Text, list.Contains(item));
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(96, 246, 75, 25) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(177, 246, 75, 25) };
            ok.Click += (s, e) => Apply();
            Controls.AddRange(new Control[] { _items, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Makes the checked items the content of the list.</summary>
        internal void Apply()
        {
            _list.Clear();
            for (int i = 0; i < _all.Count; i++)
                if (_items.GetItemChecked(i))
                    _list.Add(_all[i]);
        }

        /// <summary>Checks or unchecks the item shown with the text.</summary>
        internal void SetChecked(string text, bool value)
        {
            int i = _items.Items.IndexOf(text);
            if (i >= 0)
                _items.SetItemChecked(i, value);
        }
    }

    /// <summary>Chooses the resources of an appointment from the storage's.</summary>
    internal class ResourceListForm : CheckedItemsForm<Resource>
    {
        public ResourceListForm(C1Schedule schedule, ResourceList list)
            : base(schedule, Strings.ContextMenu.Item("Resources", schedule.CalendarInfo.CultureInfo).Replace("...", ""),
                schedule.DataStorage.ResourceStorage.Resources, list)
        {
        }
    }

    /// <summary>Chooses the contacts of an appointment from the storage's.</summary>
    internal class ContactListForm : CheckedItemsForm<Contact>
    {
        public ContactListForm(C1Schedule schedule, ContactList list)
            : base(schedule, Strings.ContextMenu.Item("Contacts", schedule.CalendarInfo.CultureInfo).Replace("...", ""),
                schedule.DataStorage.ContactStorage.Contacts, list)
        {
        }
    }

    /// <summary>Chooses the categories of an appointment from the storage's.</summary>
    internal class CategoryListForm : CheckedItemsForm<Category>
    {
        public CategoryListForm(C1Schedule schedule, CategoryList list)
            : base(schedule, Strings.ContextMenu.Item("Categories", schedule.CalendarInfo.CultureInfo).Replace("...", ""),
                schedule.DataStorage.CategoryStorage.Categories, list)
        {
        }
    }

    /// <summary>Asks whether to open only this occurrence of a recurring appointment or its series.</summary>
    internal class QEditForm : Form
    {
        private readonly RadioButton _occurrence = new RadioButton { Text = "Open this &occurrence.", Checked = true, AutoSize = true };
        private readonly RadioButton _series = new RadioButton { Text = "Open the &series.", AutoSize = true };

        public QEditForm(C1Schedule schedule, string labelText)
        {
            RightToLeft = schedule.RightToLeft;
            Text = Application.ProductName;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 200);
            var icon = new PictureBox { Image = SystemIcons.Question.ToBitmap(), Bounds = new Rectangle(15, 15, 46, 46) };
            var message = new Label { Text = labelText, Bounds = new Rectangle(69, 11, 272, 90) };
            _occurrence.Location = new Point(83, 106);
            _series.Location = new Point(83, 139);
            var ok = new Button { Text = "&OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(83, 168, 80, 25) };
            var cancel = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(189, 168, 80, 25) };
            Controls.AddRange(new Control[] { icon, message, _occurrence, _series, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>True when the series is to be opened.</summary>
        public bool All
        {
            get { return _series.Checked; }
        }
    }

    /// <summary>Asks for a date and the view to show it in.</summary>
    internal class GoToDate : Form
    {
        private readonly DateTimePicker _date = new DateTimePicker { Format = DateTimePickerFormat.Custom };
        private readonly ComboBox _view = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public GoToDate(C1Schedule schedule, string dateFormat, DateTime date)
        {
            RightToLeft = schedule.RightToLeft;
            Text = Strings.ContextMenu.Item("GoToDate", schedule.CalendarInfo.CultureInfo).Replace("...", "");
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(280, 110);
            _date.CustomFormat = Utils.ParseDateFormatIntoDatePattern(dateFormat, schedule.CalendarInfo.CultureInfo);
            _date.Bounds = new Rectangle(60, 10, 210, 22);
            _view.Bounds = new Rectangle(60, 40, 210, 22);
            foreach (ScheduleViewEnum v in Enum.GetValues(typeof(ScheduleViewEnum)))
                _view.Items.Add(v);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(114, 76, 75, 25) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(195, 76, 75, 25) };
            Controls.AddRange(new Control[] { new Label { Text = "Date:", Bounds = new Rectangle(8, 13, 50, 20) }, _date,
                new Label { Text = "Show in:", Bounds = new Rectangle(8, 43, 50, 20) }, _view, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Date = date;
            AppointmentForm.GiveFocusBackWhenHidden(this, schedule);
        }

        /// <summary>The chosen date.</summary>
        public DateTime Date
        {
            get { return _date.Value.Date; }
            set { _date.Value = Clamp(value.Date); }
        }

        /// <summary>The earliest date that may be chosen.</summary>
        public DateTime MinDate
        {
            get { return _date.MinDate; }
            set { _date.MinDate = value < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : value; }
        }

        /// <summary>The latest date that may be chosen.</summary>
        public DateTime MaxDate
        {
            get { return _date.MaxDate; }
            set { _date.MaxDate = value > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : value; }
        }

        /// <summary>The view to show the date in.</summary>
        public ScheduleViewEnum ViewType
        {
            get { return _view.SelectedItem is ScheduleViewEnum v ? v : ScheduleViewEnum.DayView; }
            set { _view.SelectedItem = value; }
        }

        private DateTime Clamp(DateTime value)
        {
            return value < _date.MinDate ? _date.MinDate : value > _date.MaxDate ? _date.MaxDate : value;
        }
    }

    /// <summary>Chooses the colour palette of the schedule's theme: one swatch per palette of the theme.</summary>
    internal class PaletteForm : Form
    {
        private readonly C1Schedule _schedule;

        public PaletteForm(C1Schedule schedule)
        {
            _schedule = schedule;
            RightToLeft = schedule.RightToLeft;
            Text = Strings.ContextMenu.Item("BackgroundColor", schedule.CalendarInfo.CultureInfo).Replace("...", "");
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            var swatches = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            foreach (UI.Palette palette in schedule.Theme.Palettes)
            {
                Color key = palette.KeyColor;
                var swatch = new Button { BackColor = key, Size = new Size(32, 32), FlatStyle = FlatStyle.Flat, Tag = key };
                if (key == schedule.Theme.CurrentPalette)
                    swatch.FlatAppearance.BorderSize = 3;
                swatch.Click += (s, e) => Choose((Color)((Button)s).Tag);
                swatches.Controls.Add(swatch);
            }
            Controls.Add(swatches);
            ClientSize = new Size(6 * 38 + 12, ((schedule.Theme.Palettes.Count + 5) / 6) * 38 + 12);
            AppointmentForm.GiveFocusBackWhenHidden(this, schedule);
        }

        /// <summary>Makes the palette of the key colour the theme's current one and closes the dialog.</summary>
        internal void Choose(Color key)
        {
            _schedule.Theme.CurrentPalette = key;
            DialogResult = DialogResult.OK;
        }
    }

    public partial class AppointmentForm
    {
        /// <summary>The control of the active form that has the keyboard focus, or null.</summary>
        internal static Control GetFocusedControl()
        {
            Control control = Form.ActiveForm;
            // With no window manager (xvfb-run) Mono activates no form: the open form holding the focus stands for it.
            if (control == null)
                foreach (Form form in Application.OpenForms)
                    if (form.ContainsFocus)
                        control = form;
            while (control is ContainerControl container && container.ActiveControl != null)
                control = container.ActiveControl;
            return control;
        }

        /// <summary>With no window manager no form is activated when this one closes: the schedule's view takes back the
        /// focus the form held, as on Windows the form activated then gives it back (the view's context menu needs it).</summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            bool focused = ContainsFocus;
            base.OnFormClosed(e);
            if (focused && Form.ActiveForm == null)
                _schedule.View.Focus();
        }

        /// <summary>A dialog of the view's context menu (GoToDate, PaletteForm) gives the focus back as this form does, once
        /// hidden: a modal dialog's owner stays disabled until then.</summary>
        internal static void GiveFocusBackWhenHidden(Form dialog, C1Schedule schedule)
        {
            dialog.VisibleChanged += (s, e) =>
            {
                if (!dialog.Visible && dialog.ContainsFocus && Form.ActiveForm == null)
                    schedule.View.Focus();
            };
        }
    }
}
