using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Represents the control with a list of PivotField objects
    /// </summary>
    [ToolboxItem(false), EditorBrowsable(EditorBrowsableState.Never)]
    partial class C1FlexPivotFieldTreePanel : UserControl
    {
        /// <summary>
        /// Same header layout as the list panel, with a C1FlexPivotFieldTreeView filling the space
        /// below.
        /// </summary>
        public C1FlexPivotFieldTreePanel()
        {
            InitializeComponent();
            // Zero width so the header shows no blank image area until Image is set.
            _img.Width = 0;

        }
        #region properties
        /// <summary>
        /// Gets or sets the title text.
        /// </summary>
        [DefaultValue("Title")]
        [Browsable(true)]       
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return _lblTitle.Text;
            }
            set
            {
                _lblTitle.Text = value;
            }
        }
        public Image Image
        {
            get
            {
                return _img.Image;
            }
            set
            {
                _img.Image = value;
            }
        }
        /// <summary>
        /// Gets or sets the data source from where this control sources its items
        /// </summary>
        public IList DataSource
        {
            // Typed as IList to match the tree view's own DataSource.
            get
            {
                return _treeView.DataSource;
            }
            set
            {
                _treeView.DataSource = value;
            }
        }
        /// <summary>
        /// Indicates whether drop operations are allowed on the tree view
        /// </summary>
        [DefaultValue(false)]
        public override bool AllowDrop
        {
            get
            {
                return _treeView.AllowDrop;
            }
            set
            {
                _treeView.AllowDrop = value;
            }
        }
        
        /// <summary>
        /// Gets the tree view owned by this control
        /// </summary>
        [Browsable(false)]
        public C1FlexPivotFieldTreeView TreeView
        {
            get { return _treeView; }
        }

        /// <summary>
        /// Gets or sets the context menu to be shown for this control
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            // The menu is stored on the tree view, not on the panel itself.
            get
            {
                return _treeView.ContextMenuStrip;
            }
            set
            {
                _treeView.ContextMenuStrip = value;
            }
        }
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Vertical centring in the header. For example, a header 19 high and an image 16 high
            // give an image top of (19 - 16) / 2 = 1.
            _img.Location = new Point(0, (_panel.Height - _img.Height) / 2);
            _lblTitle.Location = new Point(_img.Image != null ? _img.Image.Width : 0, (_panel.Height - _lblTitle.Height) / 2);
        }
        protected override void Dispose(bool disposing)
        {
            // Child controls are disposed by base.Dispose; only the component container is freed
            // here.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
