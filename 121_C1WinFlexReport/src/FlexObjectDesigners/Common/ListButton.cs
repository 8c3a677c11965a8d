/*
 * Drop-down button that opens a list in a small pop-up form and stores the picked item as Value. A
 * click shows the form under the button and pumps messages until Escape, deactivation or a release
 * inside the list hides it. The list's selection then becomes Value and Click is raised, with
 * IsDialog true throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    internal class ListButton : DropDownButton
    {
        private readonly ListBox _listBox;
        private object _value;
        private readonly Form _form;

        public ListButton()
        {
            _listBox = new ListBox
                           {
                               BorderStyle = BorderStyle.None,
                               IntegralHeight = false,
                               Dock = DockStyle.Fill
                           };
            _listBox.MouseUp += ListBox_MouseUp;

            _form = new Form
                           {
                               FormBorderStyle = FormBorderStyle.FixedDialog,
                               StartPosition = FormStartPosition.Manual,
                               KeyPreview = true,
                               Name = "",
                               ControlBox = false,
                               ShowInTaskbar = false
                           };
            Form.Controls.Add(ListBox);
            _form.Deactivate += Form_Deactivate;
            _form.KeyDown += Form_KeyDown;
            // The list takes the form's background colour so it blends into the pop-up.
            _listBox.BackColor = Form.BackColor;
        }

        protected ListBox ListBox { get { return _listBox; } }

        protected Form Form { get { return _form; } }

        public IEnumerable Items
        {
            set
            {
                _listBox.Items.Clear();
                foreach (var item in value)
                    _listBox.Items.Add(item);
            }
        }

        public object Value
        {
            get { return _value; }
            set
            {
                // Setting Value also selects the item in the list, so the pop-up opens with it
                // highlighted.
                _listBox.SelectedItem = value;
                _value = value;
                Invalidate();
            }
        }

        public ListBox.ObjectCollection ListBoxItems
        {
            get { return _listBox.Items; }
        }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                _listBox.Font = value;
                _form.Font = value;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            IsDialog = true;
            ShowDialog(this);
            // Value changes only if the list has a selection when the pop-up closes; closing with
            // Escape still takes whatever item is selected.
            if (ListBox.SelectedItem != null)
                _value = ListBox.SelectedItem;
            Invalidate();
            base.OnClick(e);
            IsDialog = false;
        }

        private void ShowDialog(Control owner)
        {
            _form.Location = PointToScreen(new Point(0, Height));
            // The height allows one row more than the item count and is capped at 400: an
            // ItemHeight of 13 with 5 items gives 78 px.
            int height = ListBox.ItemHeight * (ListBox.Items.Count + 1);
            if (height > 400) height = 400;
            _form.SuspendLayout();
            // Equal minimum, maximum and actual sizes lock the pop-up to the button's width and
            // the computed height.
            _form.MaximumSize = new Size(Width, height);
            _form.MinimumSize = new Size(Width, height);
            _form.Size = new Size(Width, height);
            _form.ResumeLayout();
            if (owner != null)
                DropDownForm.PlaceForm(owner, _form);
            _form.Width = Width;
            _form.Show();
            // Pumps messages until the form is hidden, so the call blocks like a modal dialog
            // while the pop-up remains a modeless window.
            while (_form.Visible)
            {
                Application.DoEvents();
            }
            if (owner != null)
              owner.Focus();
        }

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                _form.Hide();
        }

        private void Form_Deactivate(object sender, EventArgs e)
        {
            _form.Hide();
        }

        private void ListBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a release inside the list's client area closes the pop-up.
            if (((Control) sender).ClientRectangle.Contains(new Point(e.X, e.Y)))
              _form.Hide();
        }
    }
}
