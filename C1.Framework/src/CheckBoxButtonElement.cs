// Element-framework members the grid's column picker (028, ColumnPicker/) uses and no part holds:
// a check box button, a path icon element, the tab-handling text box of TextBoxElement, the value
// members of ScrollBarElement, the orientation of a line panel and the DPI helpers of XView.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Framework
{
    /// <summary>A button drawn as a check box glyph followed by its text; a click or Space toggles <see cref="Checked"/>.</summary>
    public class CheckBoxButtonElement : ButtonElement
    {
        private readonly CheckGlyphElement _glyph;
        private bool _checked;

        public CheckBoxButtonElement()
        {
            _glyph = new CheckGlyphElement(this);
            Children.Add(_glyph);
            GetTextElement(true);
            Orientation = Orientation.Horizontal;
        }

        /// <summary>Raised when <see cref="Checked"/> changes.</summary>
        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                _glyph.Invalidate();
                OnCheckedChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnCheckedChanged(EventArgs e) => CheckedChanged?.Invoke(this, e);

        public override void OnClick(EventArgs e)
        {
            if (IsEnabled)
                Checked = !Checked;
            base.OnClick(e);
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space && IsEnabled)
            {
                Checked = !Checked;
                e.Handled = true;
            }
        }

        private class CheckGlyphElement : Element
        {
            private readonly CheckBoxButtonElement _owner;

            internal CheckGlyphElement(CheckBoxButtonElement owner)
            {
                _owner = owner;
            }

            protected override Size MeasureContent(Graphics g) => ScaleToDeviceDPI(new Size(13, 13));

            public override void RenderContent(Graphics g, Rectangle r)
            {
                int side = Math.Min(r.Width, r.Height);
                if (side <= 0)
                    return;
                var box = new Rectangle(r.X, r.Y + (r.Height - side) / 2, side, side);
                ButtonState state = (_owner.Checked ? ButtonState.Checked : ButtonState.Normal)
                    | (_owner.IsEnabled ? 0 : ButtonState.Inactive) | ButtonState.Flat;
                ControlPaint.DrawCheckBox(g, box, state);
            }
        }
    }

    /// <summary>An icon element that draws a vector (path) icon.</summary>
    public class PathIconElement : IconElement
    {
        public PathIconElement(C1PathIcon icon)
        {
            Icon = icon;
        }
    }

    public partial class TextBoxElement
    {
        /// <summary>
        /// The element's text box: Tab and Shift+Tab leave it for the next or previous element of the
        /// host view instead of staying in the text box.
        /// </summary>
        public partial class TextBoxWithTabHandling : TextBox
        {
            public TextBoxWithTabHandling()
            {
                BorderStyle = BorderStyle.None;
            }

            // Tab is never typed into the box: it goes the dialog-key way up to the host view, which
            // moves the focus to the next (Shift: previous) element.
            protected override bool IsInputKey(Keys keyData)
                => (keyData & ~Keys.Shift) == Keys.Tab ? false : base.IsInputKey(keyData);
        }
    }

    public partial class ScrollablePanel
    {
        /// <summary>Raised when <see cref="ScrollPosition"/> changes.</summary>
        public event EventHandler ScrollPositionChanged;
    }

    public partial class ScrollBarElement
    {
        private int _smallChange, _largeChange;
        private EventHandler _valueChanged;
        private int _lastValue;

        /// <summary>How far the content is scrolled along the bar, from 0 to <see cref="Maximum"/>.</summary>
        public int Value
        {
            get => Offset;
            set
            {
                if (_owner == null) { SetStandaloneValue(value); return; } // a bar of no panel (ElementSpansAndScrollBars.cs)
                Point p = _owner.ScrollablePanel.ScrollPosition;
                _owner.ScrollablePanel.ScrollPosition = _vertical ? new Point(p.X, -value) : new Point(-value, p.Y);
                _owner.SetDirty();
            }
        }

        /// <summary>The largest <see cref="Value"/>: how much of the content does not fit the view.</summary>
        public int Maximum { get => Math.Max(0, ContentLength - ViewLength); set => SetStandaloneMaximum(value); } // set: a bar of no panel

        /// <summary>The step of a line scroll (one line by default).</summary>
        public int SmallChange
        {
            get => _smallChange > 0 ? _smallChange : LineStep;
            set => _smallChange = value;
        }

        /// <summary>The step of a page scroll (the view's length by default).</summary>
        public int LargeChange
        {
            get => _largeChange > 0 ? _largeChange : ViewLength;
            set => _largeChange = value;
        }

        /// <summary>Raised when <see cref="Value"/> changes, by the bar or by the content being scrolled.</summary>
        public event EventHandler ValueChanged
        {
            add
            {
                if (_valueChanged == null && _owner != null)
                {
                    _lastValue = Value;
                    _owner.ScrollablePanel.ScrollPositionChanged += OnScrollPositionChanged;
                }
                _valueChanged += value;
            }
            remove
            {
                _valueChanged -= value;
                if (_valueChanged == null && _owner != null)
                    _owner.ScrollablePanel.ScrollPositionChanged -= OnScrollPositionChanged;
            }
        }

        private void OnScrollPositionChanged(object sender, EventArgs e)
        {
            int value = Value;
            if (value == _lastValue)
                return;
            _lastValue = value;
            _valueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract partial class LinePanel
    {
        /// <summary>Whether the children stand side by side (Horizontal) or one under another (Vertical).</summary>
        public Orientation Orientation
        {
            get => _row ? Orientation.Horizontal : Orientation.Vertical;
            set
            {
                _row = value == Orientation.Horizontal;
                SetDirty();
            }
        }
    }

    public partial class XView
    {
        /// <summary>The DPI the view draws at.</summary>
        public int GetDeviceDpi() => DeviceDpi;

        /// <summary>A 96-DPI length in the view's pixels (Control.LogicalToDeviceUnits is not on every runtime).</summary>
        public new int LogicalToDeviceUnits(int value) => (int)Math.Round(value * DeviceDpi / 96.0);

        /// <summary>A 96-DPI size in the view's pixels.</summary>
        public new Size LogicalToDeviceUnits(Size value) => new Size(LogicalToDeviceUnits(value.Width), LogicalToDeviceUnits(value.Height));
    }
}
