/*
 * Hosts a tool strip with four buttons that add a band, add a child band, add a parent band and
 * remove a band. Each button click becomes the matching IBandToolBar event, raised with the
 * control itself as sender. The Allow properties map straight to each button's enabled state, and
 * LocalizeBands swaps the button texts. Each button keeps its original resource image; on a DPI
 * change away from 96 the button gets a freshly scaled copy, and at 96 the original is put back.
 */
namespace C1.Win.FlexGrid.BandedView.Design.Client.Editors
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing;
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using C1.Win.FlexGrid.BandedView.Design.Client.Proxies;

	internal class ToolBarPrimitive : UserControl, IBandToolBar
	{
		/// <summary>
		/// At this DPI the resource images are shown unscaled; any other DPI triggers scaling.
		/// </summary>
		private const int DefaultDPI = 96;
		private static Size s_defaultSize = new Size(200, 45);

		/// <summary>
		/// These hold the unscaled images captured in the constructor; every rescale starts from
		/// them.
		/// </summary>
		private readonly Image c_addImage;
		private readonly Image c_addChildImage;
		private readonly Image c_addParentImage;
		private readonly Image c_removeImage;

		/// <summary>
		/// These are the current scaled copies owned by this control; each is disposed before its
		/// replacement is made.
		/// </summary>
		private Bitmap _addImage;
		private Bitmap _addChildImage;
		private Bitmap _addParentImage;
		private Bitmap _removeImage;

		private IContainer components;
		private ToolStripButton addButton;
		private ToolStripButton addChildButton;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton removeButton;
		private ToolStrip toolStrip1;
		private ToolStripButton addParentButton;

		public event EventHandler Add;
		public event EventHandler AddChild;
		public event EventHandler AddParent;
		public event EventHandler Remove;

		public ToolBarPrimitive()
		{
			InitializeComponent();

			// This must run after InitializeComponent, which loads the images from resources.
			c_addImage = addButton.Image;
			c_addChildImage = addChildButton.Image;
			c_addParentImage = addParentButton.Image;
			c_removeImage = removeButton.Image;
		}

		public bool AllowAdd
		{
			get { return addButton.Enabled; }
			set { addButton.Enabled = value; }
		}

		public bool AllowAddChild
		{
			get { return addChildButton.Enabled; }
			set { addChildButton.Enabled = value; }
		}

		public bool AllowAddParent
		{
			get { return addParentButton.Enabled; }
			set { addParentButton.Enabled = value; }
		}

		public bool AllowRemove
		{
			get { return removeButton.Enabled; }
			set { removeButton.Enabled = value; }
		}

		public void LocalizeBands(C1.Win.Design.Protocol.Endpoints.FlexGrid.BandLocalizationStrings strings)
		{
			addButton.Text = strings.AddBand;
			addChildButton.Text = strings.AddChildBand;
			addParentButton.Text = strings.AddParentBand;
			removeButton.Text = strings.RemoveBand;
		}

		public void ScaleImages()
		{
			_addImage?.Dispose();
			// Cloning keeps the original unscaled, so repeated DPI changes scale from the source
			// instead of compounding: 96 to 144 and then to 192 still yields a 2x image, not 3x.
			_addImage = (Bitmap)c_addImage.Clone();
			ScaleBitmapLogicalToDevice(ref _addImage);
			addButton.Image = _addImage;

			_addChildImage?.Dispose();
			_addChildImage = (Bitmap)c_addChildImage.Clone();
			ScaleBitmapLogicalToDevice(ref _addChildImage);
			addChildButton.Image = _addChildImage;

			_addParentImage?.Dispose();
			_addParentImage = (Bitmap)c_addParentImage.Clone();
			ScaleBitmapLogicalToDevice(ref _addParentImage);
			addParentButton.Image = _addParentImage;

			_removeImage?.Dispose();
			_removeImage = (Bitmap)c_removeImage.Clone();
			ScaleBitmapLogicalToDevice(ref _removeImage);
			removeButton.Image = _removeImage;
		}

		public void ResetImages()
		{
			addButton.Image = c_addImage;
			addChildButton.Image = c_addChildImage;
			addParentButton.Image = c_addParentImage;
			removeButton.Image = c_removeImage;
		}

		void addButton_Click(object sender, EventArgs e)
		{
			Add?.Invoke(this, e);
		}

		private void addChildButton_Click(object sender, EventArgs e)
		{
			AddChild?.Invoke(this, e);
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			Remove?.Invoke(this, e);
		}

		private void addParentButton_Click(object sender, EventArgs e)
		{
			AddParent?.Invoke(this, e);
		}

		protected override Size DefaultSize => s_defaultSize;

		protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
		{
			base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
			// A return to 96 DPI restores the originals instead of scaling by a factor of one.
			if (deviceDpiNew == DefaultDPI)
				ResetImages();
			else
				ScaleImages();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// With the image-only display style, each button's Text shows as its tooltip, and
		/// LocalizeBands later replaces it.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(ToolBarPrimitive));
			toolStrip1 = new ToolStrip();
			addButton = new ToolStripButton();
			addChildButton = new ToolStripButton();
			addParentButton = new ToolStripButton();
			toolStripSeparator1 = new ToolStripSeparator();
			removeButton = new ToolStripButton();
			toolStrip1.SuspendLayout();
			SuspendLayout();

			toolStrip1.Dock = DockStyle.Fill;
			toolStrip1.ImageScalingSize = new Size(24, 24);
			toolStrip1.Items.AddRange(new ToolStripItem[] { addButton, addChildButton, addParentButton, toolStripSeparator1, removeButton });
			toolStrip1.Location = new Point(0, 0);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new Size(1363, 45);
			toolStrip1.TabIndex = 0;
			toolStrip1.Text = "toolStrip1";

			addButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			addButton.Image = (Image)resources.GetObject("addButton.Image");
			addButton.ImageTransparentColor = Color.Magenta;
			addButton.Name = "addButton";
			addButton.Size = new Size(34, 40);
			addButton.Text = "Add Band";
			addButton.Click += addButton_Click;

			addChildButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			addChildButton.Image = (Image)resources.GetObject("addChildButton.Image");
			addChildButton.ImageTransparentColor = Color.Magenta;
			addChildButton.Name = "addChildButton";
			addChildButton.Size = new Size(34, 40);
			addChildButton.Text = "Add child Band";
			addChildButton.Click += addChildButton_Click;

			addParentButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			addParentButton.Image = (Image)resources.GetObject("addParentButton.Image");
			addParentButton.ImageTransparentColor = Color.Magenta;
			addParentButton.Name = "addParentButton";
			addParentButton.Size = new Size(34, 40);
			addParentButton.Text = "Add parent Band";
			addParentButton.Click += addParentButton_Click;

			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(6, 45);

			removeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			removeButton.Image = (Image)resources.GetObject("removeButton.Image");
			removeButton.ImageTransparentColor = Color.Magenta;
			removeButton.Name = "removeButton";
			removeButton.Size = new Size(34, 40);
			removeButton.Text = "Remove Band";
			removeButton.Click += removeButton_Click;

			Controls.Add(toolStrip1);
			Name = "ToolBarPrimitive";
			Size = new Size(1363, 45);
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
