using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;

namespace C1.Win.Layout
{
    /// <summary>
    /// Provides a FlowLayoutPanel an inverted user interface to allow drag and drop of controls in it.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    [DoNotObfuscate]
    internal class DesignerCaptionPanel : FlowLayoutPanel
    {
        private C1DashboardLayout _owner;
        private bool _suppressMoving;
        private bool _dirty;
        private SizeF _textSize = SizeF.Empty;

        /// <summary>
        /// Instantiates a FlowLayoutPanel with an inverted user interface.
        /// </summary>
        /// <param name="owner">Reference to the layout which hosts the panel.</param>
        internal DesignerCaptionPanel(C1DashboardLayout owner)
        {
            _owner = owner;
            Dock = DockStyle.Top;
            // Starting height only. OnLayout resizes the panel to fit the text and the tallest
            // child.
            Height = 50;
            // Controls flow right to left, so the first child sits at the right edge.
            FlowDirection = FlowDirection.RightToLeft;
            Padding = new Padding(3, 3, 3, 8);
            Text = "Drag control here to add it to Options.HeaderElements";
        }

        /// <summary>
        /// Adds or removes Header Elements from the DashboardOptions, according to
        /// the actual order of its children.
        /// When called, dirty == true means some of its direct children were added or removed.
        /// </summary>
        private void ArrangeHeaderElements()
        {
            // Skipped while the owner is updating, which also blocks re-entry since this method
            // sets Updating itself. Also skipped when no child was added or removed since the last
            // sync.
            if (_owner.Updating || !_dirty)
            {
                return;
            }
            _owner.Updating = true;
            _owner.Options.HeaderElements.Clear();
            foreach (Control control in Controls)
            {
                // Inserting at 0 reverses the order. For example, children [A, B, C] become
                // HeaderElements [C, B, A].
                _owner.Options.HeaderElements.Insert(0, control);
            }
            _owner.Updating = false;
            _dirty = false;
        }

        /// <summary>
        /// Overrides OnControlAdded
        /// </summary>
        /// <param name="e"></param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // This only marks the change. The options are synced on the next layout pass.
            _dirty = true;
        }

        /// <summary>
        /// Overrides OnControlRemoved
        /// </summary>
        /// <param name="e"></param>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            _dirty = true;
        }

        /// <summary>
        /// Overrides OnLayout
        /// </summary>
        /// <param name="levent"></param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Parent == null)
            {
                return;
            }

            ArrangeHeaderElements();

            using (Graphics graph = CreateGraphics())
            {
                // _textSize is kept so OnPaintBackground can centre the text with the same
                // measurement.
                _textSize = graph.MeasureString(Text, Parent.Font);
            }
            var height = (int)_textSize.Height;
            // For example, text 15 px high gives 15+3+8 = 26. A 30 px child gives 30+3+8 = 41, so
            // the height becomes 41.
            var preferredHeight = height + Padding.Top + Padding.Bottom;
            foreach (Control control in Controls)
            {
                var controlHeight = control.Height + Padding.Top + Padding.Bottom;
                if (preferredHeight < controlHeight)
                {
                    preferredHeight = controlHeight;
                }
            }
            // Setting Height starts a nested layout pass. The flag makes that pass skip resizing
            // and the caption updates.
            if (!_suppressMoving)
            {
                if (Height != preferredHeight)
                {
                    _suppressMoving = true;
                    Height = preferredHeight;
                    _suppressMoving = false;
                    // Options are reapplied to the current layout only after the height actually
                    // changed.
                    _owner.CurrentLayout.UseOptions(_owner.Options);
                }
                // Every container's caption panel adjusts its height on each pass, whether or not
                // this panel's height changed.
                foreach (Control itemContainer in _owner.CurrentLayout.LayoutItemContainers)
                {
                    var cp = CaptionPanel.GetCaptionPanel(itemContainer);
                    cp?.AdjustHeight();
                }
            }
        }

        /// <summary>
        /// Paints the background of the panel, and handles the right to left setting
        /// to paint the text accordingly.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            if (Parent == null)
            {
                return;
            }

            // The text is centred vertically once measured. Before the first layout pass it is
            // placed at the top padding.
            var textY = _textSize.IsEmpty ? Padding.Top : (Height - (int)_textSize.Height) / 2;
            // With RightToLeft.Yes, the text is right-aligned inside the right padding.
            var textX = RightToLeft == RightToLeft.Yes ? Width - Padding.Right - (int)_textSize.Width : Padding.Left;

            using (var brush = new SolidBrush(_owner.Styles.ContainerHeader.BackColor))
            {
                // The whole panel is filled with the header back colour, over the base background.
                e.Graphics.FillRectangle(brush, new Rectangle(0, 0, Width, Height));
            }
            using (var brush = new SolidBrush(_owner.Styles.ContainerHeader.ForeColor))
            {
                e.Graphics.DrawString(Text, Font, brush, new Point(textX, textY));
            }
        }
    }
}
