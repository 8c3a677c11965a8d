/*
 * Builds and maintains the caption strip docked at the top of an item container. The strip paints
 * the container's caption text in theme colors, and it hosts the maximize/restore button, the tool
 * icon and the configured header elements on the trailing edge. The static Create and
 * RemoveCaptionPanel keep at most one strip per container, depending on whether the helper says
 * the container has a caption. MakeMaximized rewires the button and toggles icon visibility.
 * AdjustButtons lays out the button, the tool icon and the header elements. AdjustHeight sizes the
 * strip to fit its tallest content, and layout and font changes rerun it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Layout.Properties;
using C1.Win.Layout.Styles;
using C1.Framework;

namespace C1.Win.Layout
{
    internal class CaptionPanel : Panel
    {
        /// <summary>
        /// Set while the strip changes its own Height or detaches from its parent, so a nested
        /// AdjustHeight caused by that change leaves Height alone.
        /// </summary>
        private bool _suppressMoving;
        /// <summary>
        /// Caption size last measured by AdjustHeight; OnPaintBackground reuses it to position the
        /// text.
        /// </summary>
        private SizeF _textSize = SizeF.Empty;
        private IconBox _maxRestButton, _toolIcon;
        private ControlLayoutHelper _helper;
        /// <summary>
        /// True while the mouse is over the strip; painting then uses the theme's hot colors.
        /// </summary>
        private bool _hot;

        internal DashboardTheme Theme { get; set; }

        internal CaptionPanel(ControlLayoutHelper helper)
        {
            _helper = helper;

            Padding = new Padding(3);

            _toolIcon = ToolIconBox.CreateBox(this, helper);
            _toolIcon.Visible = false;
            // The tool icon sits at the trailing edge: anchored left when the owning control is
            // right-to-left, otherwise right, so it follows that edge on resize.
            _toolIcon.Anchor = ((helper.Control.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right) | AnchorStyles.Top);

            _maxRestButton = new IconBox(helper)
            {
                Visible = false,
                Anchor = ((helper.Control.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right) | AnchorStyles.Top),
                Parent = this,
            };
            // Starts in the non-maximized state, which attaches Maximize_Click and hides every
            // icon until ShowIcons is called.
            MakeMaximized(false);
        }

        /// <summary>
        /// Returns null and removes any existing strip when the container has no caption. Otherwise
        /// it returns the single strip, keeping the first one found and removing the rest. The
        /// children are copied with ToArray because Remove changes itemContainer.Controls during
        /// the loop.
        /// </summary>
        internal static Control Create(Control itemContainer, ControlLayoutHelper helper)
        {
            if (!helper.HasCaption(itemContainer))
            {
                RemoveCaptionPanel(itemContainer);
                return null;
            }

            CaptionPanel captionPanel = null;
            foreach (var child in itemContainer.Controls.Cast<Control>().ToArray())
            {
                if (child is CaptionPanel)
                {
                    if (captionPanel == null)
                        captionPanel = child as CaptionPanel;
                    else
                    {
                        (child as CaptionPanel).Remove();
                    }
                }
            }

            if (captionPanel == null)
            {
                // A new strip starts at height 0; AdjustHeight then computes the real height once
                // Parent is set, because AdjustHeight does nothing without a parent.
                captionPanel = new CaptionPanel(helper)
                {
                    Dock = DockStyle.Top,
                    Height = 0,
                    Theme = helper.Theme,
                };
                captionPanel.Parent = itemContainer;
                // SendToBack moves the strip to the last child index. WinForms docks children from
                // the back of the z-order first, so the strip takes the outermost top slot above
                // any other docked content.
                captionPanel.SendToBack();
                captionPanel.AdjustHeight();
                captionPanel.AdjustButtons();
                captionPanel.Invalidate(true);
            }
            else if (captionPanel.Parent?.Controls.GetChildIndex(captionPanel) != captionPanel.Parent.Controls.Count - 1)
            {
                captionPanel.SendToBack();
            }
            return captionPanel;
        }

        internal static CaptionPanel GetCaptionPanel(Control control)
        {
            if (control == null)
                return null;
            foreach (var child in control.Controls)
            {
                if (child is CaptionPanel)
                    return (child as CaptionPanel);
            }
            return null;
        }

        /// <summary>
        /// Both handlers are detached first; removing one that is not attached does nothing, so
        /// exactly one Click handler stays wired after each call. The maximized state shows the
        /// restore image and the icons (without the tool icon), while the normal state shows the
        /// maximize image and hides everything.
        /// </summary>
        internal void MakeMaximized(bool maximized)
        {
            _maxRestButton.Click -= Maximize_Click;
            _maxRestButton.Click -= Restore_Click;
            if (maximized)
            {
                _maxRestButton.InnerImage = Resources.Restore;
                _maxRestButton.Click += Restore_Click;
                ShowIcons(false);
            }
            else
            {
                _maxRestButton.InnerImage = Resources.Maximize;
                _maxRestButton.Click += Maximize_Click;
                HideIcons();
            }
        }

        /// <summary>
        /// Returns at design time (the owning control has a Site). The row is laid out from the
        /// trailing edge inward. For example, with Width 200, Padding 3 and a 16-pixel button in
        /// left-to-right mode, the button Left is 181, or 165 when the tool icon is visible, and
        /// the tool icon then takes 181.
        /// </summary>
        internal void AdjustButtons()
        {
            if (_helper.Control.Site != null)
                return;
            if (Parent != null)
                RightToLeft = Parent.RightToLeft;
            // button
            _maxRestButton.Top = Padding.Top;
            if (!_toolIcon.Visible)
                _maxRestButton.Left = RightToLeft == RightToLeft.Yes ? Padding.Left : Width - _maxRestButton.Width - Padding.Right;
            else
                _maxRestButton.Left = RightToLeft == RightToLeft.Yes ? Padding.Left + _maxRestButton.Width : Width - _maxRestButton.Width - _toolIcon.Width - Padding.Right;
            _maxRestButton.UpdateAppearance();
            // Tool icon
            _toolIcon.Top = Padding.Top;
            _toolIcon.Left = RightToLeft == RightToLeft.Yes ? Padding.Left : Width - _toolIcon.Width - Padding.Right;
            _toolIcon.UpdateAppearance();

            // elements
            var left = RightToLeft == RightToLeft.Yes ? _maxRestButton.Right + Padding.Right : _maxRestButton.Left;
            // Iterating from the last element means the last one sits next to the button. For
            // example, a 50-wide element with the button at 181 gets Left = 181 - 53 = 128.
            for (var i = _helper.Options.HeaderElements.Count - 1; i >= 0; i--)
            {
                Control header = _helper.Options.HeaderElements[i];
                // SuspendLayout holds off layout until every property is set; the finally block
                // resumes it even if a setter throws.
                header.SuspendLayout();
                try
                {
                    if (header is IconBox ibox)
                        ibox.Helper = _helper;
                    header.Dock = DockStyle.None;
                    if (RightToLeft != RightToLeft.Yes)
                        left -= header.Width + Padding.Right;
                    header.Left = left;
                    if (RightToLeft == RightToLeft.Yes)
                        left += header.Width + Padding.Left;
                    header.Anchor = ((_helper.Control.RightToLeft == RightToLeft.Yes ? AnchorStyles.Left : AnchorStyles.Right) | AnchorStyles.Top);
                    header.Top = Padding.Top;
                    header.Parent = this;
                }
                finally
                {
                    header.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Maximize button visibility follows the MaximizeButton flag. The tool icon also needs
        /// both the argument and the ToolIconButton flag. Header elements are always shown, and the
        /// row is then re-laid out.
        /// </summary>
        internal void ShowIcons(bool toolIconVisible = true)
        {
            if (_helper.Control.Site != null)
                return;
            _maxRestButton.Visible = _helper.Options.HeaderAppearance.HasFlag(HeaderAppearance.MaximizeButton);
            _toolIcon.Visible = toolIconVisible && _helper.Options.HeaderAppearance.HasFlag(HeaderAppearance.ToolIconButton);
            foreach (Control header in _helper.Options.HeaderElements)
                header.Visible = true;
            AdjustButtons();
        }

        /// <summary>
        /// Unlike ShowIcons, this hides everything without re-running AdjustButtons.
        /// </summary>
        internal void HideIcons()
        {
            if (_helper.Control.Site != null)
                return;
            _maxRestButton.Visible = false;
            _toolIcon.Visible = false;
            foreach (Control header in _helper.Options.HeaderElements)
                header.Visible = false;
        }

        private void Maximize_Click(object sender, EventArgs e)
        {
            _helper.Maximize(Parent);
        }

        private void Restore_Click(object sender, EventArgs e)
        {
            _helper.Restore();
        }

        /// <summary>
        /// Detaches from the parent with _suppressMoving set, so any AdjustHeight reached during
        /// that change does not resize the strip. Outside design time it also detaches the shared
        /// header elements, so disposing the strip does not dispose them.
        /// </summary>
        private void Remove()
        {
            _suppressMoving = true;
            Parent = null;
            _suppressMoving = false;

            if (_helper.Control.Site != null)
                return;
            foreach (var elem in _helper.Options.HeaderElements)
                elem.Parent = null;

            Dispose();
        }

        /// <summary>
        /// Iterates over a copy of Controls because Remove detaches each strip from the collection
        /// being enumerated.
        /// </summary>
        internal static void RemoveCaptionPanel(Control control)
        {
            foreach (var child in control.Controls.Cast<Control>().ToArray())
            {
                if (child is CaptionPanel)
                {
                    (child as CaptionPanel).Remove();
                    (child as CaptionPanel).Dispose();
                }
            }
        }

        /// <summary>
        /// The height is the largest of: caption text height, button height and each header
        /// element's height, each plus vertical padding. For example, with padding 3, text 15.2
        /// high and a 16-pixel button: text gives 15 + 6 = 21 and the button gives 22, so the
        /// height is 22.
        /// </summary>
        internal void AdjustHeight()
        {
            if (Parent == null)
                return;

            using (var graphics = CreateGraphics())
                _textSize = graphics.MeasureString(_helper.GetItemProperties(Parent)?.Caption, Parent.Font);
            var captionHeight = (int)_textSize.Height + Padding.Top + Padding.Bottom;
            var height = _maxRestButton.Height + Padding.Top + Padding.Bottom;
            if (captionHeight < height)
                captionHeight = height;
            foreach (var elem in _helper.Options.HeaderElements)
            {
                height = elem.Height + Padding.Top + Padding.Bottom;
                if (captionHeight < height)
                    captionHeight = height;
            }
            // Setting Height triggers layout, and OnLayout calls back into this method; the flag
            // stops that nested call from resizing again.
            if (Height != captionHeight && !_suppressMoving)
            {
                _suppressMoving = true;
                Height = captionHeight;
                _suppressMoving = false;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            AdjustHeight();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (Parent != null)
            {
                // The text is centred vertically using the measured height; for example Height 22
                // and text 15 gives top 3. It falls back to Padding.Top before any measurement. In
                // right-to-left mode the text is right-aligned against the padding.
                var top = _textSize.IsEmpty ? Padding.Top : (Height - (int)_textSize.Height) / 2;
                var left = RightToLeft == RightToLeft.Yes ? Width - Padding.Right - (int)_textSize.Width : Padding.Left;
                // Theme colors are used when a theme is set (the hot variant while hovered);
                // otherwise the panel's own BackColor and ForeColor apply.
                using (var brush = new SolidBrush(Theme != null ? _hot ? Theme.ContainerHeader.Hot.BackColor : Theme.ContainerHeader.BackColor : BackColor))
                    e.Graphics.FillRectangle(brush, new Rectangle(0, 0, Width, Height));
                using (var brush = new SolidBrush(Theme != null ? _hot ? Theme.ContainerHeader.Hot.ForeColor : Theme.ContainerHeader.ForeColor : ForeColor))
                    e.Graphics.DrawString(_helper.GetItemProperties(Parent)?.Caption, Font, brush, new Point(left, top));
                // After the default caption is drawn, the owner gets a chance to paint on the same
                // Graphics through OnPaintHeader.
                _helper.Owner?.OnPaintHeader(new HeaderPaintEventArgs(this, Parent, e.Graphics, e.ClipRectangle));
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            AdjustHeight();
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _hot = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hot = false;
            Invalidate();
        }
    }
}
