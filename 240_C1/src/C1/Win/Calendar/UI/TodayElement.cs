/*
 * Shows the calendar's "today" link as a row with a 20-by-20 circle styled like today's day cell
 * and a text label styled from the today title theme. UpdateStyle reapplies both from the owner's
 * current theme. The accessibility default action picks today's date on the hosting calendar view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using C1.Framework;
using C1.Framework.Accessibility;

namespace C1.Win.Calendar.UI
{
    using Win = System.Windows.Forms;
    internal class TodayElement : RowPanel, IAccessibleElement
    {
        #region Fields
        private readonly CalendarElement _owner;
        private readonly Element _circle;
        private readonly TextElement _text;
        #endregion Fields

        public TodayElement(string text, CalendarElement owner)
        {
            AccessibleObject = new ElementAccessibleObject(this);
            HitTestable = true;
            _owner = owner;
            // Three pixels of horizontal spacing between the circle and the label, with the
            // content centred.
            Style = new Style { ChildSpacing = new Size(3, 0), HorizontalAlignment = Alignment.Center };
            TitleTheme tt = _owner.Theme.Titles;
            DayTheme dt = owner.Theme.Day;
            _text = new TextElement(text);
            UpdateTextStyle(tt.Today.GetStyle());
            _circle = CreateCircleElement(dt.Today.GetStyle());
            Children.Add(_circle);
            Children.Add(_text);
        }

        /// <summary>
        /// Gets or sets text.
        /// </summary>
        public string Text
        {
            get => _text.Text;
            set => _text.Text = value;
        }

        /// <summary>
        /// Gets or sets whether the hotkey prefix should be shown.
        /// </summary>
        public bool ShowHotkey
        {
            get => _text.Style.HotkeyPrefix == HotkeyPrefix.Show;
            set
            {
                System.Drawing.Text.HotkeyPrefix prefix =
                        value ? System.Drawing.Text.HotkeyPrefix.Show : System.Drawing.Text.HotkeyPrefix.Hide;
                // Only a real change marks the label dirty, so setting the same value causes no
                // re-measure.
                if (_text.Style.HotkeyPrefix != prefix)
                {
                    _text.Style.HotkeyPrefix = prefix;
                    _text.SetDirty(true);
                }
            }
        }

        #region Public members

        /// <summary>
        /// Apply theme styles to elements
        /// </summary>
        public void UpdateStyle()
        {
            TitleTheme tt = _owner.Theme.Titles;
            DayTheme dt = _owner.Theme.Day;
            // UpdateTextStyle always sets HotkeyPrefix to Hide, so restyling turns ShowHotkey back
            // to false.
            UpdateTextStyle(tt.Today.GetStyle());
            _circle.Style = dt.Today.GetStyle();
            // The 3-pixel vertical margins are applied again to each newly assigned style,
            // overriding whatever the theme style holds.
            _circle.Style.Margins = new Thickness(0, 3);
        }

        #endregion Public members

        public bool IsMnemonic(char ch)
        {
            // True when ch matches the character after an ampersand in the label text, as
            // Control.IsMnemonic defines it, ignoring case.
            return Win.Control.IsMnemonic(ch, _text.Text);
        }

        private void UpdateTextStyle(Style style)
        {
            // Copies the chosen fields into a new Style, so later edits to the label's style leave
            // the theme's style object unchanged; padding is grown with Inflate(2), and the hotkey
            // prefix is always hidden.
            _text.Style = new Style()
            {
                HotkeyPrefix = HotkeyPrefix.Hide,
                Font = style.Font,
                FontPadding = true,
                ForeColor = style.ForeColor,
                Padding = style.Padding.Inflate(2),
                Margins = style.Margins,
                Border = style.Border,
                BorderColor = style.BorderColor,
                BackColor = style.BackColor,
                BackColor2 = style.BackColor2,
                VerticalAlignment = style.VerticalAlignment,
                HorizontalAlignment = style.HorizontalAlignment
            };

            if (style.BackBrush != null)
            {
                // The brush is cloned rather than shared, so the label holds its own Brush
                // instance.
                _text.Style.BackBrush = (Brush)style.BackBrush.Clone();
            }
        }

        private static Element CreateCircleElement(Style style)
        {
            // The nested initializer sets Margins on the passed style object itself rather than on
            // a copy; the size is then fixed at 20 by 20.
            return new Element(style) { Style = { Margins = new Thickness(0, 3) }, Size = new Size(20, 20) };
        }

        #region IAccessibleElement Members
        Element IAccessibleElement.Element => this;

        public Win.AccessibleObject AccessibleObject { get; }

        Win.AccessibleRole IAccessibleElement.Role => Win.AccessibleRole.PushButton;

        string IAccessibleElement.Name => Text;

        string IAccessibleElement.Value { get; set; }

        Win.AccessibleStates IAccessibleElement.State => Win.AccessibleStates.Default;

        List<IAccessibleElement> IAccessibleElement.Children => null;

        string IAccessibleElement.DefaultAction => "Click";

        void IAccessibleElement.DoDefaultAction()
        {
            // The cast requires the host control's parent to be a C1CalendarView; otherwise it
            // throws InvalidCastException.
            var calendar = (C1CalendarView)HostControl.Parent;
            calendar.PickDay(DateTime.Today);
        }

        void IAccessibleElement.Focus()
        {
            Focus();
        }
        #endregion //IAccessibleElement Members
    }
}
