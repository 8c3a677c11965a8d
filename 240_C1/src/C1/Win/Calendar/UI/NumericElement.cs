/*
 * Provides a small numeric editor for the calendar UI. It is a text box docked to fill, with a
 * narrow two-row strip of up and down arrow buttons docked to the right. Keystrokes are filtered
 * in two steps: KeyDown flags anything other than a digit or Backspace, and the KeyPress that
 * follows discards the flagged character. Editing ends through the FinishedEdit event, whose
 * Cancel flag says whether the text is a usable value within the bounds given at construction.
 * Colors, borders and arrow images are recomputed in UpdateStyle from the owning calendar's theme,
 * matched by the style names set in the constructor.
 */
namespace C1.Win.Calendar.UI
{
    using C1.Framework;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.Calendar;
    using System.Collections.Generic;
    using C1.Framework.Accessibility;

    internal class NumericElement : DockPanel, IAccessibleElement
    {
        private int _maxValue;
        private int _minValue;

        private NumericBox _textBoxElement;
        private GridPanel _spinPanel;
        private ArrowButtonElement _spinUpButton;
        private ArrowButtonElement _spinDownButton;
        private CalendarElement _calendarElement;
        private TextBox _textBox;
        /// <summary>
        /// Set by TextBox_KeyDown and read by the TextBox_KeyPress raised for the same keystroke;
        /// true means the typed character is thrown away.
        /// </summary>
        private bool nonNumberEntered;

        /// <summary>
        /// min and max are inclusive bounds used by the spin buttons and FinishEdit; typed text is
        /// not checked against them until FinishEdit runs.
        /// </summary>
        public NumericElement(CalendarElement calendar, int min, int max)
        {
            AccessibleObject = new ElementAccessibleObject(this);
            
            this._minValue = min;
            this._maxValue = max;

            this._calendarElement = calendar;

            
            // Row 0 receives the up button and row 1 the down button below, so up sits above down.
            this._spinPanel = new GridPanel(2, 1);
            this._spinPanel.Style = new Style(this._spinPanel);
            this._spinPanel.Style.Name = "SpinPanel";
            this._spinPanel.Style.Border = new Thickness(1, 0, 0, 0);
            

            
            this._spinUpButton = new ArrowButtonElement("NumericArrowUp");
            this._spinUpButton.Style.Border = new Thickness(0, 0, 0, 1);
            this._spinDownButton = new ArrowButtonElement("NumericArrowDown");
            this._spinDownButton.Style.Border = new Thickness(0, 1, 0, 0);
            

            
            this._textBoxElement = new NumericBox();
            this._spinPanel.Rows[0].Children.Add(this._spinUpButton);
            this._spinPanel.Rows[1].Children.Add(this._spinDownButton);
            // Fixes the arrow strip at 15 units wide; the NumericBox docked with Fill takes the
            // remaining width.
            this._spinPanel.Columns[0].Width = 15;
            this.AddChild(this._spinPanel, DockStyle.Right);
            this.AddChild(this._textBoxElement, DockStyle.Fill);

            
            this._spinDownButton.Click += new EventHandler(spinDownButton_Click);
            this._spinUpButton.Click += new EventHandler(spinUpButton_Click);
            
            
            // Both handlers are attached to the inner WinForms TextBox, where KeyDown fires before
            // KeyPress for each keystroke, which the flag handoff relies on.
            this._textBox = this._textBoxElement.TextBox;
            this._textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            this._textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);

            
            // The style names "SpinPanel" and "NumericElement" are the keys UpdateStyle matches,
            // so renaming either loses its themed appearance.
            this.Style = new Style(this);
            this.Style.Name = "NumericElement";
            this.Style.Border = new Thickness(1);
            this.Style.BorderColor = Color.Black;
        }

        /// <summary>
        /// Raised with Cancel true for Escape, for unparsable or out-of-range text, or when the
        /// caller of FinishEdit asks to cancel; otherwise Cancel is false.
        /// </summary>
        public event CancelEventHandler FinishedEdit;

        protected void OnFinishedEdit(CancelEventArgs e)
        {
            if (this.FinishedEdit != null)
            {
                this.FinishedEdit(this, e);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            
            // The flag is reset on every key, so only the current keystroke decides whether its
            // character is kept.
            this.nonNumberEntered = false;
            switch (e.KeyData)
            {
                // Return still goes through the readability and range checks in FinishEdit, while
                // Escape cancels at once.
                case Keys.Return:
                    this.FinishEdit(false);
                    break;

                case Keys.Escape:
                    this.OnFinishedEdit(new CancelEventArgs() { Cancel = true });
                    break;

                // Top-row digits, keypad digits and Backspace pass; anything else is flagged,
                // including '-', so negative numbers cannot be typed. Keys such as arrows or
                // Delete are flagged too, but they raise no KeyPress, so they keep working.
                default:
                    if (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
                    {
                        if (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                        {
                            if (e.KeyCode != Keys.Back)
                            {
                                this.nonNumberEntered = true;
                            }
                        }
                    }
                    break;
            }


            // Shift changes a digit key into a symbol (Shift+D1 types '!'), so any key pressed
            // with Shift alone is blocked. The check is an exact match, so Shift together with
            // Ctrl does not trigger it.
            if (Control.ModifierKeys == Keys.Shift)
            {
                this.nonNumberEntered = true;
            }
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.nonNumberEntered)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Empty text counts as readable because the Value getter replaces it with the minimum.
        /// Letters, or digits too large for an int such as "99999999999", fail TryParse and make
        /// this false.
        /// </summary>
        private bool IsTextReadable()
        {
            int val;
            string text = this._textBoxElement.TextBox.Text;
            return string.IsNullOrEmpty(text) || int.TryParse(text, out val);
        }

        /// <summary>
        /// Unreadable text ends the edit as cancelled instead of stepping. Otherwise the value
        /// rises by one, stopping at max: with max 12, "11" becomes "12" and a second click leaves
        /// it. Empty text first becomes min through the getter, so it steps to min+1.
        /// </summary>
        private void spinUpButton_Click(object sender, EventArgs e)
        {
            if (!this.IsTextReadable())
            {
                this.FinishEdit(true);
                return;
            }
            if (this.Value < this._maxValue)
            {
                this.Value++;
            }
        }

        /// <summary>
        /// Mirrors the up button: it steps down by one, never below min, and cancels the edit on
        /// unreadable text.
        /// </summary>
        private void spinDownButton_Click(object sender, EventArgs e)
        {
            if (!this.IsTextReadable())
            {
                this.FinishEdit(true);
                return;
            }
            if (this.Value > this._minValue)
            {
                this.Value--;
            }
        }

        /// <summary>
        /// Forces Cancel true when the text is unreadable or outside [min, max]; only a valid value
        /// passes the caller's own flag through. With a range of 1..12, "13" is cancelled, while ""
        /// reads as 1 and is accepted.
        /// </summary>
        public void FinishEdit(bool cancel)
        {
            if (!this.IsTextReadable())
            {
                this.OnFinishedEdit(new CancelEventArgs { Cancel = true });
                return;
            }
            int val = this.Value;
            if (val < this._minValue || val > this._maxValue)
            {
                this.OnFinishedEdit(new CancelEventArgs { Cancel = true });
                return;
            }

            this.OnFinishedEdit(new CancelEventArgs { Cancel = cancel });
        }

        public int Value
        {
            // Has a side effect: empty text is overwritten with min before parsing. int.Parse
            // throws on unreadable text, so every caller here checks IsTextReadable first.
            get
            {
                if (string.IsNullOrEmpty(this._textBoxElement.TextBox.Text))
                {
                    this._textBoxElement.TextBox.Text = this._minValue.ToString();
                }
                return int.Parse(this._textBoxElement.TextBox.Text);
            }
            // No range check; the spin handlers keep the value within bounds before assigning it.
            set
            {
                this._textBoxElement.TextBox.Text = value.ToString();
            }
        }

        public void SelectAll()
        {
            this._textBox.SelectAll();
        }

        public void ApplyStyle(CalendarTheme theme)
        {
            // The editor uses the same font as the month title.
            this._textBoxElement.Style.Font = theme.Titles.Month.Font;
        }

        protected CalendarElement Owner
        {
            get { return this._calendarElement; }
        }

        /// <summary>
        /// Returns true for the three style names handled here, and passes any other name to the
        /// base class. Later checks override earlier ones: hovering an arrow beats hovering the
        /// element for the border brush, and pressed beats hot for an arrow's background and image.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            CalendarTheme theme = this._calendarElement.Theme;
            Style btnStyle = theme.Button.GetStyle();
            Style txtBoxStyle = theme.TextBox.GetStyle();
            if (ds.Name == "SpinPanel")
            {
                ds.Border = new Thickness(1, 0, 0, 0);
                if (this.IsHot)
                {
                    ds.BorderBrush = btnStyle.BorderBrush;
                }

                if (_spinUpButton.IsHot || _spinDownButton.IsHot)
                {
                    ds.BorderBrush = btnStyle.Hot.BorderBrush;
                }
                return true;
            }
            if (ds.Name == "NumericArrow")
            {
                // The cast assumes that only arrow buttons use this style name. The image is
                // rebuilt from the arrow name and the state's fore color, so the arrows follow
                // theme colors.
                ArrowButtonElement btn = (ArrowButtonElement)targetElement;
                ds.BackImage = this._calendarElement.GetArrowImage(btn.ArrowName, btnStyle.ForeColor);

                // The down button draws a top border, giving the line between the two arrows.
                if (btn.ArrowName == "NumericArrowDown")
                {
                    ds.Border = new Thickness(0, 1, 0, 0);
                }

                if (this.IsHot)
                {
                    ds.BorderBrush = btnStyle.BorderBrush;
                }
                if (this._spinUpButton.IsHot || this._spinDownButton.IsHot)
                {
                    ds.BorderBrush = btnStyle.Hot.BorderBrush;
                }
                if (btn.IsHot)
                {
                    ds.BackBrushProvider = btnStyle.BackBrushProvider;
                    ds.BackImage = this._calendarElement.GetArrowImage(btn.ArrowName, btnStyle.Hot.ForeColor);
                }
                if (btn.IsPressed)
                {
                    ds.BackBrushProvider = btnStyle.HotPressed.BackBrushProvider;
                    ds.BackImage = this._calendarElement.GetArrowImage(btn.ArrowName, btnStyle.HotPressed.ForeColor);
                }
                return true;

            }
            // Takes its colors from the theme's TextBox style, so the whole control looks like a
            // text box; hovering switches to the hot border brush.
            if (ds.Name == "NumericElement")
            {
                ds.ForeColor = txtBoxStyle.ForeColor;
                ds.Border = new Thickness(1);
                ds.BorderBrush = txtBoxStyle.BorderBrush;
                ds.BackBrushProvider = txtBoxStyle.BackBrushProvider;
 
                if (this.IsHot)
                {
                    ds.BorderBrush = txtBoxStyle.Hot.BorderBrush;
                }   
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        #region IAccessibleElement
        Element IAccessibleElement.Element
        {
            get { return this; }
        }
        /// <summary>
        /// Created in the constructor, wrapping this element.
        /// </summary>
        public AccessibleObject AccessibleObject { get; }
        AccessibleRole IAccessibleElement.Role
        {
            get { return AccessibleRole.SpinButton; }
        }
        string IAccessibleElement.Name
        {
            get { return "Numeric edit"; }
        }
        /// <summary>
        /// Exposes the raw text, with no parsing or range check, so assistive tools can set a value
        /// that FinishEdit would later reject.
        /// </summary>
        string IAccessibleElement.Value
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }
        /// <summary>
        /// Focus is read from the owning calendar rather than from this element, and is only
        /// reported when the element is focusable.
        /// </summary>
        AccessibleStates IAccessibleElement.State
        {
            get
            {
                AccessibleStates states = AccessibleStates.None;
                if (this.Focusable)
                {
                    states |= AccessibleStates.Focusable;
                    if (Owner.Focused)
                    {
                        states |= AccessibleStates.Focused;
                    }
                }

                return states;
            }
        }
        /// <summary>
        /// Builds a new list on each call, holding only the visible arrow buttons, up before down.
        /// </summary>
        List<IAccessibleElement> IAccessibleElement.Children
        {
            get
            {
                List<IAccessibleElement> lst = new List<IAccessibleElement>();
                if (_spinUpButton.Visible) lst.Add(_spinUpButton);
                if (_spinDownButton.Visible) lst.Add(_spinDownButton);
                return lst;
            }
        }
        string IAccessibleElement.DefaultAction
        {
            get { return string.Empty; }
        }
        void IAccessibleElement.DoDefaultAction()
        {
        }
        /// <summary>
        /// Focus goes to the inner text box, where typing happens.
        /// </summary>
        void IAccessibleElement.Focus()
        {
            _textBox.Focus();
        }
        #endregion
    }
}
