/*
 * Hosts a field list box under a title strip: a picture box and a label sit inside a panel docked
 * to the top, and the list box fills the rest. Most properties simply forward to the list box, so
 * callers set it up through this control. The constructor collapses the empty picture box.
 * OnLayout then centres the image and the title vertically in the strip and places the title just
 * right of the image.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexPivot
{
[ToolboxItem(false), EditorBrowsable(EditorBrowsableState.Never)]
    partial class C1FlexPivotFieldListPanel: UserControl
    {
        public C1FlexPivotFieldListPanel()
        {
            InitializeComponent();
            // The designer gives the picture box a width of 16; setting it to 0 stops an empty box
            // from pushing the title right. Because the box uses AutoSize, it takes the image's
            // size once Image is set.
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
        /// Returns the list box's own collection, so any change made through it acts on the list
        /// box directly.
        /// </summary>
        public ListBox.ObjectCollection Items
        {
            get
            {
                return _listBox.Items;
            }
        }
        /// <summary>
        /// Gets or sets the data source from where this control sources its items
        /// </summary>
        [Browsable(false)]
        public object DataSource
        {
            get
            {
                return _listBox.DataSource;
            }
            set
            {
                _listBox.DataSource = value;
            }
        }
        /// <summary>
        /// Indicates whether drop operations are allowed on the list box
        /// </summary>
        [DefaultValue(false)]
        public override bool AllowDrop
        {
            get
            {
                return _listBox.AllowDrop;
            }
            // Only the list box gets this flag; this control's own AllowDrop stays at its default,
            // so the title strip is not a drop target through this property.
            set
            {
                _listBox.AllowDrop = value;
            }
        }
        [DefaultValue(false)]
        public bool AllowDrag { 
            get 
            { return _listBox.AllowDrag; } 
            set 
            { _listBox.AllowDrag = value; } 
        }
        [DefaultValue(false)]
        public bool ShowCheckBoxes { 
            get 
            { return _listBox.ShowCheckBoxes; } 
            set 
            { _listBox.ShowCheckBoxes = value; } 
        }
        [DefaultValue(false)]
        public bool IsFieldsBox { 
            get 
            { return _listBox.IsFieldsBox; } 
            set 
            { _listBox.IsFieldsBox = value; } 
        }
        [DefaultValue(false)]
        public bool ShowSubtotals 
        { 
            get 
            { return _listBox.ShowSubtotals; } 
            set 
            { _listBox.ShowSubtotals = value; } 
        }
        /// <summary>
        /// Gets the list box owned by this control
        /// </summary>
        [Browsable(false)]
        public C1FlexPivotFieldListBox ListBox
        {
            get { return _listBox; }
        }
        /// <summary>
        /// Gets or sets the context menu to be shown for this control
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return _listBox.ContextMenuStrip;
            }
            // The menu is attached only to the list box, not to the title strip.
            set
            {
                _listBox.ContextMenuStrip = value;
            }
        }
        protected override void OnLayout(LayoutEventArgs e)
        {
            // called when appearance is changed so we can relocate the title text
            base.OnLayout(e);
            // A panel height of 18 and an image height of 16 give y = (18 - 16) / 2 = 1; integer
            // division rounds odd gaps down.
            _img.Location = new Point(0, (_panel.Height - _img.Height) / 2);
            // With no image the title starts at x = 0; with a 16-pixel-wide image it starts at 16.
            // A 13-pixel label in an 18-pixel panel gets y = 2.
            _lblTitle.Location = new Point(_img.Image != null ? _img.Image.Width : 0, (_panel.Height - _lblTitle.Height) / 2);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The designer code never assigns components, so it can be null here.
                if(components != null)
                    components.Dispose();             
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
