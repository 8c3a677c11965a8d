#if WIN
namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
#else
using Windows.Forms;
namespace C1.Win.DataFilter.RT.View.FilterElements.RangeFilter
#endif
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using C1.Framework;

#if WIN
    using Styles;
#else
	using C1.Win.DataFilter.RT.Styles;
#endif

    internal class EditorElement : BasePanel
    {
        private ArrowButtonElement _upArrow;
        private ArrowButtonElement _downArrow;
        private bool _buttonsVisible;
        private double _value;

        public EditorElement()
            : base()
        {
            Style = new Style();
            Editor = new NumericEditor(this)
            {
                Style = new Style()
                {
                    WordWrap = false
                }
            };

            _upArrow = new UpArrowButtonElement(this)
            {
                Style = new Style(this)
                {
                    Name = "SpinArrowUp",
                    BackImageAlignment = ImageAlignment.TopRight,
                    BackImageScaling = ImageScaling.None,
                }
            };
            _upArrow.Style.Border = new Thickness(1, 0, 0, 0);

            _downArrow = new DownArrowButtonElement(this)
            {
                Style = new Style(this)
                {
                    Name = "SpinArrowDown",
                    BackImageAlignment = ImageAlignment.TopRight,
                    BackImageScaling = ImageScaling.None,
                }
            };
            _downArrow.Style.Border = new Thickness(1, 1, 0, 0);

            Children.Add(Editor);
            Children.Add(_upArrow);
            Children.Add(_downArrow);

            UpdateEditor(Value);
        }

        public double Incriment { get; set; }

        public int ButtonsWidth { get; set; } = 15;

        protected DataFilterTheme Theme
        {
            get
            {
                return ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme;
            }
        }

        public bool ButtonsVisible
        {
            get
            {
                return _buttonsVisible;
            }
            set
            {
                if (_buttonsVisible != value)
                {
                    _buttonsVisible = value;
                    SetDirty(true);
                }
            }
        }

        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;

                    UpdateEditor(value);
                    OnValueChanged();
                }
            }
        }

        public NumericEditor Editor { get; }

        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            Color backColor;
            Color borderColor;
            Color innerColor;
            GetArrowStyle(targetElement, out backColor, out borderColor, out innerColor);
            if (ds.Name == "SpinArrowUp")
            {
                var parent = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                ds.BackImage = parent.GetImage(Glyphs.SpinArrowUp, backColor, borderColor, innerColor);
                return true;
            }

            if (ds.Name == "SpinArrowDown")
            {
                var parent = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                ds.BackImage = parent.GetImage(Glyphs.SpinArrowDown, backColor, borderColor, innerColor);
                return true;
            }

            return base.UpdateStyle(ds, targetElement);
        }

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                SizeToParent();
                LayoutChildren(g);
                SetDirty(false);
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            var rightToLeft = RightToLeft;
            var rect = Bounds;

            var buttonWidth = ButtonsVisible ? ButtonsWidth : 0;

            if (Editor.IsDirty)
            {
                Editor.Layout(g);
                var style = this.RenderStyle;
                var s = Editor.Size;
                s = style.Inflate(s);
                Editor.SetSize(s);
                Editor.SetDirty(false);
            }

            rect.Height = Editor.Height;
            Editor.SetSize(rect.Width - buttonWidth, rect.Height);

            if (rightToLeft)
            {
                Editor.Location = new Point(buttonWidth, 0);
            }
            else
            {
                Editor.Location = new Point(0, 0);
            }

            var arrowHeight = rect.Height / 2;
            _upArrow.Layout(g);
            _upArrow.SetSize(buttonWidth, arrowHeight);
            if (rightToLeft)
            {
                _upArrow.Location = new Point(0, 0);
            }
            else
            {
                _upArrow.Location = new Point(Editor.Bounds.Right, 0);
            }

            _downArrow.Layout(g);
            _downArrow.SetSize(buttonWidth, arrowHeight);
            if (rightToLeft)
            {
                _downArrow.Location = new Point(0, arrowHeight);
            }
            else
            {
                _downArrow.Location = new Point(Editor.Bounds.Right, arrowHeight);
            }
            SetSize(rect.Size);

            Editor.SetDirty(false);
            _upArrow.SetDirty(false);
            _downArrow.SetDirty(false);
        }

        public void IncValue()
        {
            Value += Incriment;
        }

        public void DecValue()
        {
            Value -= Incriment;
        }

        public event EventHandler ValueChanged;

        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateEditor(double value)
        {
            Editor.Text = value.ToString(CultureInfo.CurrentCulture);
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            theme.Editor.ApplyToStyle(Style);

            if (Style.Hot == null)
            {
                Style.Hot = new Style();
            }

            theme.Editor.ApplyToStyle(Style.Hot);
            theme.Editor.Hot.ApplyToStyle(Style.Hot);

            if (Style.Pressed == null)
            {
                Style.Pressed = new Style();
            }

            theme.Editor.ApplyToStyle(Style.Pressed);
            theme.Editor.Selected.ApplyToStyle(Style.Pressed);

            if (Style.HotPressed == null)
            {
                Style.HotPressed = new Style();
            }

            theme.Editor.ApplyToStyle(Style.HotPressed);
            theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);

            SetDirty(true);
        }

        private void GetArrowStyle(Element arrow, out Color backColor, out Color borderColor, out Color innerColor)
        {
            Style arrowStyle;
            if (arrow.IsPressed)
            {
                arrowStyle = Theme.Editor.Arrow.Pressed.GetStyle();
            }
            else if (arrow.IsHot)
            {
                arrowStyle = Theme.Editor.Arrow.Hot.GetStyle();
            }
            else
            {
                arrowStyle = Theme.Editor.Arrow.GetStyle();
            }

            backColor = arrowStyle.BackColor;
            borderColor = arrowStyle.BorderColor;
            innerColor = arrowStyle.ForeColor;
        }
    }

    internal class NumericEditor : TextBoxElement
    {
        private EditorElement _owner;

        public NumericEditor(EditorElement editor)
            : base()
        {
            _owner = editor;
            HitTestable = true;
            Focusable = true;
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            HostControl.ScrollIntoView(this);
            Control.Focus();
        }

        public override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            SetValue();
        }

        public override bool OnMouseWheel(MouseEventArgs e)
        {
            if (_owner.ButtonsVisible)
            {
                if (e.Delta > 0)
                {
                    _owner.IncValue();
                }
                else
                {
                    _owner.DecValue();
                }

                return true;
            }

            return false;
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            switch (e.KeyCode)
            {
                case Keys.Enter:
                    SetValue();
                    e.Handled = true;
                    break;
                case Keys.Up:
                    if (_owner.ButtonsVisible)
                    {
                        _owner.IncValue();
                        e.Handled = true;
                    }

                    break;
                case Keys.Down:
                    if (_owner.ButtonsVisible)
                    {
                        _owner.DecValue();
                        e.Handled = true;
                    }

                    break;
            }
        }

        private void SetValue()
        {
            var value = _owner.Value;
            var styles = NumberStyles.Number;
            if (double.TryParse(Text, styles, CultureInfo.CurrentCulture.NumberFormat, out value))
            {
                _owner.Value = value;
            }
        }

        protected override TextBox CreateTextBoxControl()
        {
            return new NumericTextBox();
        }

        private class NumericTextBox : InnerTextBox
        {
            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                var decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
                var separatorExist = Text.Contains(decimalSeparator);

                var isSeparator = e.KeyChar.ToString() == decimalSeparator;

                var isMinus = e.KeyChar == '-';
                var isMinusValid = SelectionStart == 0 && (!Text.Contains("-") || SelectionLength > 0);

                if (!char.IsControl(e.KeyChar) && !char.IsNumber(e.KeyChar))
                {
                    if (!isSeparator || separatorExist)
                    {
                        if (!(isMinus && isMinusValid))
                        {
                            e.Handled = true;
                        }
                    }
                }

                base.OnKeyPress(e);
            }
        }
    }
}
