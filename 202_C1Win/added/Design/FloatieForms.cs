// Two floatie forms the floatie owners open and no part holds, written from their callers in the
// style of the part's other floatie forms (BaseFloatieForm with controls in panelContent).
namespace C1.Win.C1Ribbon.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// "Miscellaneous Settings" of a tab, group or item: a property grid over the component's
    /// behaviour properties. The grid sets values through the component's property descriptors, which
    /// report each change to the designer (undoable).
    /// </summary>
    internal class MiscsFloatieForm : BaseFloatieForm
    {
        private readonly PropertyGrid _grid;

        public MiscsFloatieForm(IComponent component)
        {
            _component = component;
            labFormCaption.Text = DesignStrings.MiscStrings.MiscSettings;
            _grid = new PropertyGrid();
            _grid.ToolbarVisible = false;
            _grid.HelpVisible = false;
            _grid.PropertySort = PropertySort.Alphabetical;
            _grid.BrowsableAttributes = new AttributeCollection(BrowsableAttribute.Yes, CategoryAttribute.Behavior);
            _grid.Location = new Point(6, 6);
            _grid.Size = new Size(panelContent.Width - 12, 160);
            _grid.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            panelContent.Height = _grid.Bottom + 28;
            panelContent.Controls.Add(_grid);
            ClientSize = new Size(ClientSize.Width, panelCaption.Height + panelContent.Height);
        }

        protected override void RefreshControlsValues()
        {
            _grid.SelectedObject = _component;
        }
    }

    /// <summary>
    /// "Change Image" of a tab, group or item with a small image only: a preview of the image, an
    /// import button that reads the image from a file, and the reset link that clears it.
    /// </summary>
    internal class ImageFloatieForm : BaseFloatieForm
    {
        private readonly PictureBox _preview;
        private readonly Button _import;
        private readonly string _propertyName;

        public ImageFloatieForm(IComponent component)
        {
            _component = component;
            // Items name the property SmallImage, tabs and groups Image.
            _propertyName = TypeDescriptor.GetProperties(component).Find("SmallImage", false) != null ? "SmallImage" : "Image";
            labFormCaption.Text = DesignStrings.MiscStrings.ChangeImage;

            GroupBox box = new GroupBox();
            box.Text = DesignStrings.MiscStrings.SmallImage;
            box.Location = new Point(12, 6);
            box.Size = new Size(panelContent.Width - 24, 60);
            _preview = new PictureBox();
            _preview.Location = new Point(10, 22);
            _preview.Size = new Size(24, 24);
            _preview.SizeMode = PictureBoxSizeMode.CenterImage;
            _preview.BorderStyle = BorderStyle.FixedSingle;
            _import = new Button();
            _import.Text = DesignStrings.MiscStrings.Import;
            _import.Location = new Point(44, 22);
            _import.AutoSize = true;
            _import.Click += new EventHandler(ImportClick);
            box.Controls.Add(_preview);
            box.Controls.Add(_import);
            panelContent.Controls.Add(box);
            panelContent.Height = box.Bottom + 28;
            ClientSize = new Size(ClientSize.Width, panelCaption.Height + panelContent.Height);
        }

        protected override void RefreshControlsValues()
        {
            _preview.Image = GetValue(_propertyName) as Image;
        }

        protected override bool RefreshControlsState()
        {
            return CanResetValue(_propertyName);
        }

        protected override void ResetValuesToDefault()
        {
            ResetValue(_propertyName);
        }

        private void ImportClick(object sender, EventArgs e)
        {
            Image img;
            _inDropDown = true;
            try
            {
                if (ImageFromFile(out img))
                {
                    SetValue(_propertyName, img);
                }
            }
            finally
            {
                _inDropDown = false;
            }
        }
    }
}
