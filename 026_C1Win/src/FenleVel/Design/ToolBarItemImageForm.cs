/*
 * Builds a designer dialog for the image settings of one print-preview toolbar item: its image, a
 * preset image, image alignment, scaling, transparent color, background image and background image
 * layout. The constructor taking a ToolStripItemInfo stores it in _itemInfo and fills the preset
 * combo. The Refresh overrides copy the item's current values into the controls and enable the
 * reset and clear links. Every control event handler writes back through _setPropertyValue using
 * the property name. Preset images come from FenleVelAction.GetImage, and
 * GraphicsUtils.IsImageEqualToolStripItemImage compares them with the item's current image.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using C1.FenleVel;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Summary description for ToolBarItemImageForm.
	/// </summary>  
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ToolBarItemImageForm : ToolBarItemBaseForm
	{
		/// <summary>
		/// Container for designer components; Dispose releases it when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
		private C1.Util.Design.ImagePicker m_ipicImage;
		private System.Windows.Forms.ComboBox m_cmbImagePreset;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.LinkLabel m_lnkImageReset;
		private System.Windows.Forms.LinkLabel m_lnkImageClear;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox m_cmbImageAlign;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox m_cmbImageScaling;
		private System.Windows.Forms.Label label5;
		private C1.Util.Design.ColorPicker m_cpicImageTransColor;
        private C1.Util.Design.ImagePicker m_ipicBackImage;
        private System.Windows.Forms.LinkLabel m_lnkBackImageReset;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_cmbBackImageLayout;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;

        static ToolBarItemImageForm()
        {
            // One StringFormat that centers text vertically, created once and shared by every
            // instance's DrawItem handler.
            s_sf = new StringFormat();
            s_sf.LineAlignment = StringAlignment.Center;
        }

		/// <summary>
		/// Create new instance.
		/// </summary>
		public ToolBarItemImageForm()
		{
			InitializeComponent();
            m_pbxImage.Image = FenleVelDesignerBase.s_imageImages;

            // Runs after InitializeComponent so that every child control already exists when the
            // localized strings are applied.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, GetType());
		}

		public ToolBarItemImageForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo) :
            this()
		{            
            _itemInfo = itemInfo;
            // The caption text is the format "{0} - Image", so this puts the name of the item's
            // PreviewAction in front of " - Image".
            m_lblFormCaption.Text = string.Format(m_lblFormCaption.Text, _itemInfo.PreviewAction.ToString());

			BeginUpdate();
			
			// Fills the preset combo between BeginUpdate and EndUpdate, using _itemInfo, which
			// must already be assigned.
			m_cmbImagePreset_ComboInit();
			
			EndUpdate();
		}

		protected override void ResetToDefault()
		{
			ResetImage();
			_resetProperty("ImageAlign");
			_resetProperty("ImageScaling");
			// Magenta is written directly rather than through _resetProperty, and
			// RefreshControlsState compares against the same color, so the two must change
			// together.
			_itemInfo.Item.ImageTransparentColor = Color.Magenta;
            _resetProperty("BackgroundImage");
            _resetProperty("BackgroundImageLayout");
		}

		protected override void RefreshControlsState()
		{
			base.RefreshControlsState ();
			// The reset-to-default link is enabled when at least one of the six settings differs
			// from its default.
			m_lblResetToDefault.Enabled = ShouldSerializeImage() || _shouldSerializeProperty("ImageAlign")
				|| _shouldSerializeProperty("ImageScaling") || _itemInfo.Item.ImageTransparentColor != Color.Magenta
                || _shouldSerializeProperty("BackgroundImage") || _shouldSerializeProperty("BackgroundImageLayout");

			m_lnkImageReset.Enabled = ShouldSerializeImage();
			m_lnkImageClear.Enabled = _itemInfo.Item.Image != null;
            m_lnkBackImageReset.Enabled = _shouldSerializeProperty("BackgroundImage");
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues ();

			m_ipicImage.Value = _itemInfo.Item.Image;
			m_cmbImagePreset_SetCurrent();

			EnumValue_ComboInit(m_cmbImageAlign, typeof(ContentAlignment), "ImageAlign");
			EnumValue_ComboInit(m_cmbImageScaling, typeof(ToolStripItemImageScaling), "ImageScaling");
			m_cpicImageTransColor.Value = _itemInfo.Item.ImageTransparentColor;

            m_ipicBackImage.Value = _itemInfo.Item.BackgroundImage;
            EnumValue_ComboInit(m_cmbBackImageLayout, typeof(ImageLayout), "BackgroundImageLayout");
		}

		/// <summary>
		/// Writes nothing when the control's ImageSet has no image for this action, so the item's
		/// current image stays.
		/// </summary>
		private void ResetImage()
		{
			Image img = FenleVelAction.GetImage(Control.ImageSet, _itemInfo.Action);
			if(img != null)
			{
				_setPropertyValue("Image", img);
			}
		}

		/// <summary>
		/// Returns true when the item has no image, when the current ImageSet has no image for the
		/// action, or when the two images differ. For example, an item still showing the ImageSet
		/// picture gives false, which disables the image Reset link.
		/// </summary>
		private bool ShouldSerializeImage()
		{
			if(_itemInfo.Item.Image == null)
				return true;
			Image img = FenleVelAction.GetImage(Control.ImageSet, _itemInfo.Action);
			if(img == null)
				return true;
			return !GraphicsUtils.IsImageEqualToolStripItemImage(img, _itemInfo.Item);
		}

		private void m_lnkImageClear_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			_setPropertyValue("Image", null);
		}

		private void m_lnkImageReset_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ResetImage();
		}

		private void m_cmbImageAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_setPropertyValue("ImageAlign", m_cmbImageAlign.Items[m_cmbImageAlign.SelectedIndex]);
		}

		private void m_cmbImageScaling_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_setPropertyValue("ImageScaling", m_cmbImageScaling.Items[m_cmbImageScaling.SelectedIndex]);
		}

		private void m_ipicImage_ValueChanged(object sender, System.EventArgs e)
		{
			_setPropertyValue("Image", m_ipicImage.Value);
		}

		private void m_cpicImageTransColor_ValueChanged(object sender, System.EventArgs e)
		{
			_setPropertyValue("ImageTransparentColor", m_cpicImageTransColor.Value);
		}

        private void m_lnkBackImageReset_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This Reset link writes null to BackgroundImage.
            _setPropertyValue("BackgroundImage", null);
        }

        private void m_cmbBackImageLayout_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            _setPropertyValue("BackgroundImageLayout", m_cmbBackImageLayout.Items[m_cmbBackImageLayout.SelectedIndex]);
        }

        private void m_ipicBackImage_ValueChanged(object sender, System.EventArgs e)
        {
            _setPropertyValue("BackgroundImage", m_ipicBackImage.Value);   
        }

		/// <summary>
		/// Item stored in the preset combo, pairing an ImageSetEnum name with that set's image for
		/// the action; Empty is what DrawItem paints when no item applies.
		/// </summary>
		private class PresetImageItem
		{
            public static readonly PresetImageItem Empty = new PresetImageItem(string.Empty, null);

			string _name;
			Image _image;
			public PresetImageItem(string name, Image image)
			{
				_name = name;
				_image = image;
			}

			public string Name
			{
				get
				{
					return _name;
				}
			}

			public Image Image
			{
				get
				{
					return _image;
				}
			}
		}

		private void m_cmbImagePreset_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// With no selection, SelectedIndex is -1 and the indexer throws. The empty catch
				// then skips the write, so clearing the selection never changes Image.
				PresetImageItem pii = m_cmbImagePreset.Items[m_cmbImagePreset.SelectedIndex] as PresetImageItem;
				_setPropertyValue("Image", pii.Image);
			}
			catch
			{
			}
		}

		private void m_cmbImagePreset_ComboInit()
		{
			m_cmbImagePreset.Items.Clear();
			// Only image sets that have an image for this action are listed. Setting SelectedIndex
			// raises SelectedIndexChanged, which writes that image back. A later match replaces an
			// earlier one, and if no set has an image the combo is disabled.
			foreach(ImageSetEnum e in Enum.GetValues(typeof(ImageSetEnum)))
			{
				Image img = FenleVelAction.GetImage(e, _itemInfo.Action);
				if(img != null)
				{
					PresetImageItem pii = new PresetImageItem(e.ToString(), img);
					m_cmbImagePreset.Items.Add(pii);
					if(_itemInfo.Item.Image != null && GraphicsUtils.IsImageEqualToolStripItemImage(img, _itemInfo.Item))
					{
						m_cmbImagePreset.SelectedIndex = m_cmbImagePreset.Items.Count - 1;
					}
				}
			}
			if(m_cmbImagePreset.Items.Count == 0)
			{
				m_cmbImagePreset.Enabled = false;
			}
		}

		/// <summary>
		/// Selects the first preset whose image equals the item's image, or clears the selection
		/// when the item has no image or none match.
		/// </summary>
		private void m_cmbImagePreset_SetCurrent()
		{
			if(_itemInfo.Item.Image == null)
			{
				m_cmbImagePreset.SelectedIndex = -1;
				return;
			}
			int index = 0;
			foreach(PresetImageItem pii in m_cmbImagePreset.Items)
			{
				if(pii.Image != null && GraphicsUtils.IsImageEqualToolStripItemImage(pii.Image, _itemInfo.Item))
				{
					m_cmbImagePreset.SelectedIndex = index;
					return;
				}
				index ++;
			}
			// we couldn't find preset image. so make empty selection.
			m_cmbImagePreset.SelectedIndex = -1;
		}

		static StringFormat s_sf;
		/// <summary>
		/// Width of the image swatch drawn at the left of each preset entry.
		/// </summary>
		private const int c_swatchWidth = 18;

		private void m_cmbImagePreset_DrawItem(object sender, DrawItemEventArgs e)
		{
			PresetImageItem pii = null;
			// A negative index is drawn as an empty entry with a white swatch and no text.
			if(e.Index < 0)
			{
                pii = PresetImageItem.Empty;
			}
			else
			{
				try
				{
					pii = (PresetImageItem)m_cmbImagePreset.Items[e.Index];
				}
				catch
				{
                    pii = PresetImageItem.Empty;
				}
			}
			Image img = pii.Image;
			string name = pii.Name;

			// The swatch is one pixel shorter than the bounds because DrawRectangle draws one
			// pixel past its height. For bounds (0,0,177,15), r1 is (0,0,18,14) and the name
			// starts at x=19.
			Rectangle r1 = new Rectangle(e.Bounds.X, e.Bounds.Y,
				Math.Min(e.Bounds.Width, c_swatchWidth), e.Bounds.Height -1);

			Rectangle r2 = new Rectangle(r1.Right+1, e.Bounds.Y,
				e.Bounds.Width - r1.Width, e.Bounds.Height);

			using(SolidBrush backBrush = new SolidBrush(e.BackColor))
			using(SolidBrush foreBrush = new SolidBrush(e.ForeColor))
			using(Pen borderPen = new Pen(e.ForeColor))
			{
				e.Graphics.FillRectangle(backBrush, e.Bounds);

				if (img == null)
				{
					e.Graphics.FillRectangle(Brushes.White, r1);
				}
				else
				{
					e.Graphics.DrawImage(img, r1);
				}
				e.Graphics.DrawRectangle(borderPen, r1);
				e.Graphics.DrawString(name, this.Font, foreBrush, r2, s_sf);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out two group boxes, one for the image settings and one for the background image,
		/// and connects each control's change or click event to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_cpicImageTransColor = new C1.Util.Design.ColorPicker();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cmbImageScaling = new System.Windows.Forms.ComboBox();
            this.m_cmbImageAlign = new System.Windows.Forms.ComboBox();
            this.m_lnkImageReset = new System.Windows.Forms.LinkLabel();
            this.m_lnkImageClear = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cmbImagePreset = new System.Windows.Forms.ComboBox();
            this.m_ipicImage = new C1.Util.Design.ImagePicker();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_ipicBackImage = new C1.Util.Design.ImagePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_lnkBackImageReset = new System.Windows.Forms.LinkLabel();
            this.m_cmbBackImageLayout = new System.Windows.Forms.ComboBox();
            this.m_pnlCaption.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblResetToDefault
            // 
            this.m_lblResetToDefault.Location = new System.Drawing.Point(3, 269);
            // 
            // m_pnlCaption
            // 
            this.m_pnlCaption.Size = new System.Drawing.Size(318, 23);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.groupBox2);
            this.m_pnlContent.Controls.Add(this.groupBox1);
            this.m_pnlContent.Size = new System.Drawing.Size(318, 289);
            this.m_pnlContent.TabIndex = 0;
            this.m_pnlContent.Controls.SetChildIndex(this.m_lblResetToDefault, 0);
            this.m_pnlContent.Controls.SetChildIndex(this.groupBox1, 0);
            this.m_pnlContent.Controls.SetChildIndex(this.groupBox2, 0);
            // 
            // m_lblFormCaption
            // 
            this.m_lblFormCaption.Size = new System.Drawing.Size(278, 17);
            this.m_lblFormCaption.Text = "{0} - Image";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_cpicImageTransColor);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.m_cmbImageScaling);
            this.groupBox1.Controls.Add(this.m_cmbImageAlign);
            this.groupBox1.Controls.Add(this.m_lnkImageReset);
            this.groupBox1.Controls.Add(this.m_lnkImageClear);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_cmbImagePreset);
            this.groupBox1.Controls.Add(this.m_ipicImage);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(294, 168);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Image";
            // 
            // m_cpicImageTransColor
            // 
            this.m_cpicImageTransColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cpicImageTransColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cpicImageTransColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
            this.m_cpicImageTransColor.FormattingEnabled = true;
            this.m_cpicImageTransColor.Location = new System.Drawing.Point(146, 140);
            this.m_cpicImageTransColor.Name = "m_cpicImageTransColor";
            this.m_cpicImageTransColor.Size = new System.Drawing.Size(142, 21);
            this.m_cpicImageTransColor.TabIndex = 11;
            this.m_cpicImageTransColor.ValueChanged += new System.EventHandler(this.m_cpicImageTransColor_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(5, 143);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(126, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Image Transparent Color:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 116);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Image Scaling:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(39, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Image:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 89);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Image Alignment:";
            // 
            // m_cmbImageScaling
            // 
            this.m_cmbImageScaling.FormattingEnabled = true;
            this.m_cmbImageScaling.Location = new System.Drawing.Point(111, 113);
            this.m_cmbImageScaling.Name = "m_cmbImageScaling";
            this.m_cmbImageScaling.Size = new System.Drawing.Size(177, 21);
            this.m_cmbImageScaling.TabIndex = 9;
            this.m_cmbImageScaling.SelectedIndexChanged += new System.EventHandler(this.m_cmbImageScaling_SelectedIndexChanged);
            // 
            // m_cmbImageAlign
            // 
            this.m_cmbImageAlign.FormattingEnabled = true;
            this.m_cmbImageAlign.Location = new System.Drawing.Point(111, 86);
            this.m_cmbImageAlign.Name = "m_cmbImageAlign";
            this.m_cmbImageAlign.Size = new System.Drawing.Size(177, 21);
            this.m_cmbImageAlign.TabIndex = 7;
            this.m_cmbImageAlign.SelectedIndexChanged += new System.EventHandler(this.m_cmbImageAlign_SelectedIndexChanged);
            // 
            // m_lnkImageReset
            // 
            this.m_lnkImageReset.AutoSize = true;
            this.m_lnkImageReset.Location = new System.Drawing.Point(108, 70);
            this.m_lnkImageReset.Name = "m_lnkImageReset";
            this.m_lnkImageReset.Size = new System.Drawing.Size(35, 13);
            this.m_lnkImageReset.TabIndex = 4;
            this.m_lnkImageReset.TabStop = true;
            this.m_lnkImageReset.Text = "Reset";
            this.m_lnkImageReset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lnkImageReset_LinkClicked);
            // 
            // m_lnkImageClear
            // 
            this.m_lnkImageClear.AutoSize = true;
            this.m_lnkImageClear.Location = new System.Drawing.Point(191, 70);
            this.m_lnkImageClear.Name = "m_lnkImageClear";
            this.m_lnkImageClear.Size = new System.Drawing.Size(31, 13);
            this.m_lnkImageClear.TabIndex = 5;
            this.m_lnkImageClear.TabStop = true;
            this.m_lnkImageClear.Text = "Clear";
            this.m_lnkImageClear.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lnkImageClear_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Preset image:";
            // 
            // m_cmbImagePreset
            // 
            this.m_cmbImagePreset.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cmbImagePreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbImagePreset.FormattingEnabled = true;
            this.m_cmbImagePreset.Location = new System.Drawing.Point(111, 46);
            this.m_cmbImagePreset.Name = "m_cmbImagePreset";
            this.m_cmbImagePreset.Size = new System.Drawing.Size(177, 21);
            this.m_cmbImagePreset.TabIndex = 3;
            this.m_cmbImagePreset.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.m_cmbImagePreset_DrawItem);
            this.m_cmbImagePreset.SelectedIndexChanged += new System.EventHandler(this.m_cmbImagePreset_SelectedIndexChanged);
            // 
            // m_ipicImage
            // 
            this.m_ipicImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_ipicImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ipicImage.FormattingEnabled = true;
            this.m_ipicImage.Location = new System.Drawing.Point(111, 19);
            this.m_ipicImage.Name = "m_ipicImage";
            this.m_ipicImage.Size = new System.Drawing.Size(177, 21);
            this.m_ipicImage.TabIndex = 1;
            this.m_ipicImage.ValueChanged += new System.EventHandler(this.m_ipicImage_ValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_ipicBackImage);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.m_lnkBackImageReset);
            this.groupBox2.Controls.Add(this.m_cmbBackImageLayout);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(12, 180);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(294, 86);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Background Image";
            // 
            // m_ipicBackImage
            // 
            this.m_ipicBackImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_ipicBackImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ipicBackImage.FormattingEnabled = true;
            this.m_ipicBackImage.Location = new System.Drawing.Point(111, 19);
            this.m_ipicBackImage.Name = "m_ipicBackImage";
            this.m_ipicBackImage.Size = new System.Drawing.Size(177, 21);
            this.m_ipicBackImage.TabIndex = 1;
            this.m_ipicBackImage.ValueChanged += new System.EventHandler(this.m_ipicBackImage_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(5, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Background Image:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(135, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Background Image Layout:";
            // 
            // m_lnkBackImageReset
            // 
            this.m_lnkBackImageReset.AutoSize = true;
            this.m_lnkBackImageReset.Location = new System.Drawing.Point(108, 43);
            this.m_lnkBackImageReset.Name = "m_lnkBackImageReset";
            this.m_lnkBackImageReset.Size = new System.Drawing.Size(35, 13);
            this.m_lnkBackImageReset.TabIndex = 2;
            this.m_lnkBackImageReset.TabStop = true;
            this.m_lnkBackImageReset.Text = "Reset";
            this.m_lnkBackImageReset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lnkBackImageReset_LinkClicked);
            // 
            // m_cmbBackImageLayout
            // 
            this.m_cmbBackImageLayout.FormattingEnabled = true;
            this.m_cmbBackImageLayout.Location = new System.Drawing.Point(146, 59);
            this.m_cmbBackImageLayout.Name = "m_cmbBackImageLayout";
            this.m_cmbBackImageLayout.Size = new System.Drawing.Size(142, 21);
            this.m_cmbBackImageLayout.TabIndex = 4;
            this.m_cmbBackImageLayout.SelectedIndexChanged += new System.EventHandler(this.m_cmbBackImageLayout_SelectedIndexChanged);
            // 
            // ToolBarItemImageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(318, 312);
            this.Name = "ToolBarItemImageForm";
            this.m_pnlCaption.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

		}
	}
}
