/*
 * Shows one theme property as a caption label next to a single editor control that a caller
 * supplies through PropEditor. Assigning PropEditor disposes any earlier editor, then parents and
 * places the new one to the right of the label. Init binds that editor to the item, read as
 * ThemePropBase, so the editor must be assigned before Init runs. SetLabelWidth and
 * PreferredLabelLength let a caller size the label from its measured text and move the editor to
 * follow it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Themes;
using GardeRel.Controls.ThemeTree.Editors;
using GardeRel.Controls.ThemeTree;
using GardeRel.Utils;

namespace GardeRel.Controls.DesignerControls.BTPD
{
    /// <summary>
    /// <see cref="BtpPropEditor"/> allows for post-designtime activation,
    /// setup and positioning of a single editor.
    /// </summary>
    public class BtpPropEditor : BtpEditorBase
    {
        private ThemeTreeEditor _propEditor;
        private System.ComponentModel.IContainer components;
        private Label lblCaption;

        public BtpPropEditor()
        {
            InitializeComponent();
        }

        public override void Init(BaseThemePropertiesEditor owner, ThemeItem themeItem)
        {
            base.Init(owner, themeItem);
            // No null check, so calling Init before PropEditor is set throws
            // NullReferenceException.
            _propEditor.Link = new ThemePropDirectLink(this.ThemeHandler, ThemeProp);
        }

        public override void UpdateControl()
        {
            base.UpdateControl();
            // A missing item clears the caption rather than leaving an earlier name.
            if (ThemeProp == null)
            {
                lblCaption.Text = string.Empty;
                return;
            }
            lblCaption.Text = Utils.Utils.GetItemDisplayName(ThemeProp);
        }

        public override void UpdateValueFromLink()
        {
            base.UpdateValueFromLink();
            _propEditor.UpdateValueFromLink();
        }

        public void SetLabelWidth(int w)
        {
            lblCaption.Width = w;
            // Without an editor, only the label width changes.
            if (_propEditor != null)
            {
                // Example: label at X 3 with width 100 puts the editor at 108, a 5-pixel gap, and
                // a 230-wide control gives it width 230 - 108 - 3 = 119.
                int last = lblCaption.Location.X + lblCaption.Width + 5;
                _propEditor.SetBounds(last, 3, this.ClientSize.Width - last - 3, 20);
            }
        }

        public int PreferredLabelLength
        {
            get
            {
                // Width, in pixels, of the caption text drawn in the label's own font.
                Size sz = System.Windows.Forms.TextRenderer.MeasureText(lblCaption.Text, lblCaption.Font);
                return sz.Width;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeTreeEditor PropEditor
        {
            get { return _propEditor; }
            set
            {
                // Reassigning the same instance returns early; otherwise the editor being kept
                // would be disposed.
                if (_propEditor == value)
                    return;
                if (_propEditor != null)
                    _propEditor.Dispose();
                _propEditor = value;
                if (_propEditor != null)
                {
                    // The default label spans X 3 to 77, so the editor starts 6 pixels after it at
                    // 83; a 230-wide control gives it width 144.
                    _propEditor.SetBounds(83, 3, this.ClientSize.Width - 83 - 3, 20);
                    _propEditor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    _propEditor.Parent = this;
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemePropBase ThemeProp
        {
            // Throws InvalidCastException if the item is not a ThemePropBase, and returns null for
            // a null item.
            get { return (ThemePropBase)ThemeItem; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblCaption = new Label();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.BorderStyle = BorderStyle.None;
            this.lblCaption.Location = new Point(3, 3);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(74, 20);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Tag = null;
            this.lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // BtpPropEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.lblCaption);
            this.Name = "BtpPropEditor";
            this.Size = new Size(230, 26);
            this.ResumeLayout(false);
        }
    }
}
