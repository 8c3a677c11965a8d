using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Layout
{
    /// <summary>
    /// Represents a floating panel that is being dragged 
    /// when the user drag and drops a ItemContainer.  
    /// </summary>
    internal class DragPanel : Form
    {
        /// <summary>
        /// The owner's drag is cancelled when this panel loses focus.
        /// </summary>
        private C1DashboardLayout _owner;
        private PictureBox _box = new PictureBox();

        /// <summary>
        /// Initializes a new instance of the DragPanel class.
        /// </summary>
        public DragPanel(C1DashboardLayout owner)
        {
            _owner = owner;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
            // The panel is 60% opaque, so the layout under the dragged image stays visible.
            Opacity = 0.6;
            TopLevel = true;
            _box.Parent = this;
            _box.Dock = DockStyle.Fill;
            StartPosition = FormStartPosition.Manual;
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Gets or sets an image for the drag and drop panel.
        /// </summary>
        public Image Image
        {
            get { return _box.Image; }
            set { _box.Image = value; }
        }

        /// <summary>
        /// Set while placeholders are swapped, so the focus loss this causes does not cancel the
        /// drag.
        /// </summary>
        internal bool SwappingPlaceholders { private get; set; }

        /// <summary>
        /// Overrides OnLostFocus
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            // Any other loss of focus cancels the drag through the owner.
            if (!SwappingPlaceholders)
            {
                _owner.CancelDragPanel();
            }
        }

    }
}
