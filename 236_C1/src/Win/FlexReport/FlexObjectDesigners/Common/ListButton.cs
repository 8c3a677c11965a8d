/*
 * Shows a list of items in a separate form below the button and keeps the chosen item as Value. A
 * click opens that form and then pumps messages until it hides, which happens on Escape, on losing
 * activation, or on a mouse release inside the list. The item selected at that point, if any,
 * becomes Value before Click is raised. IsDialog stays true throughout, so an enclosing panel can
 * tell that this drop-down is open.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    internal class ListButton : DropDownButton
    {
        private readonly ListBox _listBox;
        private readonly Form _form;

        private object _value;

        public ListButton()
        {
            _listBox = new ListBox();
            _listBox.BorderStyle = BorderStyle.None;
            _listBox.IntegralHeight = false;
            _listBox.Dock = DockStyle.Fill;
            _listBox.MouseUp += new MouseEventHandler(ListBox_MouseUp);

            _form = new Form();
            _form.FormBorderStyle = FormBorderStyle.FixedDialog;
            _form.StartPosition = FormStartPosition.Manual;
            _form.KeyPreview = true;

            _form.Name = "";
            _form.ControlBox = false;
            _form.ShowInTaskbar = false;

            _form.Controls.Add(ListBox);

            _form.Deactivate += new EventHandler(Form_Deactivate);
            _form.KeyDown += new KeyEventHandler(Form_KeyDown);

            // The list takes the form's background color, and it has no border of its own.
            _listBox.BackColor = Form.BackColor;
        }

        protected ListBox ListBox
        {
            get
            {
                return _listBox;
            }
        }

        protected Form Form
        {
            get
            {
                return _form;
            }
        }

        /// <summary>
        /// Write-only. It replaces the whole list content with the given sequence.
        /// </summary>
        public IEnumerable Items
        {
            set
            {
                _listBox.Items.Clear();
                foreach (object item in value)
                {
                    _listBox.Items.Add(item);
                }
            }    
        }

        /// <summary>
        /// Setting Value also selects the matching list item, so the list opens on the current
        /// value.
        /// </summary>
        public object Value
        {
            set
            {
                _listBox.SelectedItem = value;
                _value = value;
                Invalidate();
            }
            get
            {
                return _value;
            }
        }

        public ListBox.ObjectCollection ListBoxItems
        {
            get
            {
                return _listBox.Items;
            }
        }

        /// <summary>
        /// Passes the font on to the list and its form, so row height, and with it the drop-down
        /// height, follow the button's font.
        /// </summary>
        public override Font Font
        {
            set
            {
                base.Font = value;
                _listBox.Font = value;
                _form.Font = value;
            }
            get
            {
                return base.Font;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            IsDialog = true;
            ShowDialog(this);
            // Whatever item is selected when the form hides becomes Value, however the form was
            // hidden. With nothing selected, the previous Value stays.
            if (ListBox.SelectedItem != null)
            {
                _value = ListBox.SelectedItem;
            }
            Invalidate();
            base.OnClick(e);
            IsDialog = false;
        }

        /// <summary>
        /// Sizes the drop-down to one row more than the item count, capped at 400 pixels. Eight
        /// rows of 13 pixels give 117, while forty rows would give 533 and are cut to 400. Minimum
        /// and maximum size are pinned to the same values.
        /// </summary>
        private void ShowDialog(Control owner)
        {
            // place the form below our button
            _form.Location = PointToScreen(new Point(0, Height));

            // calculate the height of our window
            int h = ListBox.ItemHeight * (ListBox.Items.Count + 1);
            if (h > 400)
                h = 400;

            // set the form size
            _form.SuspendLayout();
            _form.MaximumSize = new Size(Width, h);
            _form.MinimumSize = new Size(Width, h);
            _form.Size = new Size(Width, h);
            _form.ResumeLayout();

            // place the form within the boundaries of the screen
            if (owner != null)
            {
                DropDownForm.PlaceForm(owner, _form);
            }
            // Re-applies the button's width after placement by DropDownForm.PlaceForm.
            _form.Width = Width;

            // display the form
            _form.Show();

            // modal dialog...
            while (_form.Visible)
                Application.DoEvents();

            // the other form may have stolen our focus...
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
            // Losing activation, for example to a click on another window, closes the list without
            // any other action.
            _form.Hide();
        }

        private void ListBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Hides only when the release lands inside the list's client area, so a drag that ends
            // outside leaves the list open.
            if (((Control)sender).ClientRectangle.Contains(new Point(e.X, e.Y)))
                _form.Hide();
        }
    }
}
