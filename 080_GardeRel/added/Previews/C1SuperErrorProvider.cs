// The super tooltip's error provider (C1.Win.C1SuperTooltip.C1SuperErrorProvider, in no part; C1.Framework builds the
// super tooltip only), read for that name in the super-tooltip preview (ReadEdition.targets). Written from its calls:
// as the WinForms error provider, it marks a control that has an error text with an error icon beside it (at the
// control's alignment and padding); the icon shows the text in the provider's super tooltip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace GardeRel.Controls.SuperTooltip
{
    public class C1SuperErrorProvider : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, ErrorIcon> _icons = new Dictionary<Control, ErrorIcon>();
        private readonly Dictionary<Control, ErrorIconAlignment> _alignments = new Dictionary<Control, ErrorIconAlignment>();
        private readonly Dictionary<Control, int> _paddings = new Dictionary<Control, int>();
        private C1.Win.SuperTooltip.C1SuperTooltip _toolTip;

        public C1SuperErrorProvider()
        {
        }

        public C1SuperErrorProvider(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }

        /// <summary>The control that holds the controls the provider marks.</summary>
        public ContainerControl ContainerControl { get; set; }

        /// <summary>The super tooltip that shows the error texts.</summary>
        public C1.Win.SuperTooltip.C1SuperTooltip ToolTip
        {
            get { return _toolTip; }
            set
            {
                _toolTip = value;
                foreach (KeyValuePair<Control, ErrorIcon> pair in _icons)
                    pair.Value.UpdateToolTip(_toolTip);
            }
        }

        /// <summary>The control's error text; empty when it has none.</summary>
        public string GetError(Control control)
        {
            ErrorIcon icon;
            return _icons.TryGetValue(control, out icon) ? icon.ErrorText : string.Empty;
        }

        /// <summary>Sets the control's error text: a text shows the icon beside the control, an empty one hides it.</summary>
        public void SetError(Control control, string value)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            ErrorIcon icon;
            if (!_icons.TryGetValue(control, out icon))
            {
                if (string.IsNullOrEmpty(value))
                    return;
                icon = new ErrorIcon(this, control);
                _icons.Add(control, icon);
            }
            icon.ErrorText = value ?? string.Empty;
            icon.UpdateToolTip(_toolTip);
            icon.UpdateBounds();
        }

        public ErrorIconAlignment GetIconAlignment(Control control)
        {
            ErrorIconAlignment alignment;
            return _alignments.TryGetValue(control, out alignment) ? alignment : ErrorIconAlignment.MiddleRight;
        }

        public void SetIconAlignment(Control control, ErrorIconAlignment value)
        {
            _alignments[control] = value;
            ErrorIcon icon;
            if (_icons.TryGetValue(control, out icon))
                icon.UpdateBounds();
        }

        public int GetIconPadding(Control control)
        {
            int padding;
            return _paddings.TryGetValue(control, out padding) ? padding : 0;
        }

        public void SetIconPadding(Control control, int padding)
        {
            _paddings[control] = padding;
            ErrorIcon icon;
            if (_icons.TryGetValue(control, out icon))
                icon.UpdateBounds();
        }

        /// <summary>Gives the theme to the super tooltip that shows the errors.</summary>
        public void ThemeChanged(C1Theme theme)
        {
            if (_toolTip != null && theme != null)
                C1ThemeController.ApplyThemeToObject(_toolTip, theme);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            foreach (KeyValuePair<Control, ErrorIcon> pair in _icons)
                pair.Value.UpdateBounds();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (KeyValuePair<Control, ErrorIcon> pair in _icons)
                    pair.Value.Dispose();
                _icons.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>The error icon beside one control, in the control's parent.</summary>
        private sealed class ErrorIcon : Control
        {
            private readonly C1SuperErrorProvider _provider;
            private readonly Control _control;

            public ErrorIcon(C1SuperErrorProvider provider, Control control)
            {
                _provider = provider;
                _control = control;
                Size = SystemIcons.Error.Size.Width > 16 ? new Size(16, 16) : SystemIcons.Error.Size;
                ErrorText = string.Empty;
                control.LocationChanged += Control_BoundsChanged;
                control.SizeChanged += Control_BoundsChanged;
                control.ParentChanged += Control_BoundsChanged;
            }

            public string ErrorText { get; set; }

            public void UpdateToolTip(C1.Win.SuperTooltip.C1SuperTooltip toolTip)
            {
                if (toolTip != null)
                    toolTip.SetToolTip(this, ErrorText);
            }

            private void Control_BoundsChanged(object sender, EventArgs e)
            {
                UpdateBounds();
            }

            /// <summary>Places the icon beside the control at its alignment and padding; hides it without an error.</summary>
            public new void UpdateBounds()
            {
                Control parent = _control.Parent;
                if (parent == null || string.IsNullOrEmpty(ErrorText))
                {
                    Visible = false;
                    return;
                }
                if (Parent != parent)
                    parent.Controls.Add(this);
                Rectangle bounds = _control.Bounds;
                int padding = _provider.GetIconPadding(_control);
                ErrorIconAlignment alignment = _provider.GetIconAlignment(_control);
                bool left = alignment == ErrorIconAlignment.TopLeft || alignment == ErrorIconAlignment.MiddleLeft || alignment == ErrorIconAlignment.BottomLeft;
                int x = left ? bounds.Left - padding - Width : bounds.Right + padding;
                int y;
                if (alignment == ErrorIconAlignment.TopLeft || alignment == ErrorIconAlignment.TopRight)
                    y = bounds.Top;
                else if (alignment == ErrorIconAlignment.BottomLeft || alignment == ErrorIconAlignment.BottomRight)
                    y = bounds.Bottom - Height;
                else
                    y = bounds.Top + (bounds.Height - Height) / 2;
                Location = new Point(x, y);
                Visible = true;
                BringToFront();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.DrawIcon(SystemIcons.Error, new Rectangle(Point.Empty, Size));
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _control.LocationChanged -= Control_BoundsChanged;
                    _control.SizeChanged -= Control_BoundsChanged;
                    _control.ParentChanged -= Control_BoundsChanged;
                }
                base.Dispose(disposing);
            }
        }
    }
}
