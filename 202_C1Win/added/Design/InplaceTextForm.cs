// The ribbon designers' in-place text editor (shown over a tab, group or item caption), in no part,
// written from its callers (ServiceHolder.ShowInplaceForm, the designers): a borderless form holding one
// text box over the caption; Enter (or leaving it) writes the text into the component's property
// through the designer's change notifications, Escape drops it.
namespace C1.Win.C1Ribbon.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class InplaceTextForm : Form
    {
        private readonly ServiceHolder _sh;
        private readonly TextBox _textBox;
        private Component _component;
        private PropertyDescriptor _property;

        internal InplaceTextForm(ServiceHolder sh)
        {
            _sh = sh;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            _textBox = new TextBox();
            _textBox.Dock = DockStyle.Fill;
            _textBox.KeyDown += TextBox_KeyDown;
            _textBox.Leave += delegate { Commit(); };
            Controls.Add(_textBox);
        }

        internal string EditedText
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        /// <summary>Shows the editor over screenRect with the property's current text, selected.</summary>
        internal void ShowForm(Component component, string propertyName, Rectangle screenRect, Font font)
        {
            _component = component;
            _property = component == null ? null : TypeDescriptor.GetProperties(component).Find(propertyName, false);
            if (_property == null)
            {
                return;
            }
            _textBox.Font = font;
            _textBox.Text = Convert.ToString(_property.GetValue(component));
            Bounds = new Rectangle(screenRect.X, screenRect.Y, Math.Max(screenRect.Width, 40), Math.Max(screenRect.Height, _textBox.PreferredHeight));
            _sh.RibbonDesigner.InplaceFormVisible = true;
            Show();
            _textBox.SelectAll();
            _textBox.Focus();
        }

        /// <summary>Writes the text into the edited property as one change of its component.</summary>
        internal void Commit()
        {
            if (_property != null && _component != null)
            {
                object oldValue = _property.GetValue(_component);
                if (!string.Equals(Convert.ToString(oldValue), _textBox.Text) && _sh.Changing(_component, _property))
                {
                    _property.SetValue(_component, _textBox.Text);
                    _sh.ChangeService.OnComponentChanged(_component, _property, oldValue, _textBox.Text);
                }
            }
            EndEdit();
        }

        /// <summary>Closes the editor without writing.</summary>
        internal void EndEdit()
        {
            _component = null;
            _property = null;
            if (Visible)
            {
                Hide();
            }
            _sh.RibbonDesigner.InplaceFormVisible = false;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                Commit();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                EndEdit();
            }
        }
    }
}
