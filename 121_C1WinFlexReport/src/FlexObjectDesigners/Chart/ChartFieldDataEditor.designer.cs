using System.ComponentModel;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	partial class ChartFieldDataEditor
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartFieldDataEditor));
			this.panelCommandContainer = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelEditorsContainer = new System.Windows.Forms.Panel();
			this.c1NavBar1 = new CustomTabControl();
			this.imageList16 = new System.Windows.Forms.ImageList(this.components);
			this.imageList32 = new System.Windows.Forms.ImageList(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panelPreview = new C1.Win.FlexReport.FlexObjectDesigners.Chart.ChartPreviewPanel();
			this.btnPreviewResize = new System.Windows.Forms.Button();
			this.panelCommandContainer.SuspendLayout();
			this.panelPreview.SuspendLayout();
			this.SuspendLayout();
			//
			// panelCommandContainer
			//
			this.panelCommandContainer.Controls.Add(this.btnOK);
			this.panelCommandContainer.Controls.Add(this.btnCancel);
			this.panelCommandContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelCommandContainer.Location = new System.Drawing.Point(0, 368);
			this.panelCommandContainer.Name = "panelCommandContainer";
			this.panelCommandContainer.Size = new System.Drawing.Size(704, 32);
			this.panelCommandContainer.TabIndex = 1;
			//
			// btnOK
			//
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.Location = new System.Drawing.Point(539, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(620, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// panelEditorsContainer
			//
			this.panelEditorsContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panelEditorsContainer.Location = new System.Drawing.Point(200, 0);
			this.panelEditorsContainer.Name = "panelEditorsContainer";
			this.panelEditorsContainer.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.panelEditorsContainer.Size = new System.Drawing.Size(504, 367);
			this.panelEditorsContainer.TabIndex = 0;
			//
			// c1NavBar1
			//
			this.c1NavBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Bottom)));
			this.c1NavBar1.Location = new System.Drawing.Point(0, 0);
			this.c1NavBar1.Name = "c1NavBar1";
			this.c1NavBar1.Size = new System.Drawing.Size(200, 183);
			//
			// imageList16
			//
			this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
			this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList16.Images.SetKeyName(0, "General");
			this.imageList16.Images.SetKeyName(1, ChartFieldDataEditor.CategoryGroupsTag);
			this.imageList16.Images.SetKeyName(2, ChartFieldDataEditor.SeriesGroupsTag);
			this.imageList16.Images.SetKeyName(3, "Values");
			this.imageList16.Images.SetKeyName(4, "ChartData");
			//
			// imageList32
			//
			this.imageList32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32.ImageStream")));
			this.imageList32.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList32.Images.SetKeyName(0, "General");
			this.imageList32.Images.SetKeyName(1, ChartFieldDataEditor.CategoryGroupsTag);
			this.imageList32.Images.SetKeyName(2, ChartFieldDataEditor.SeriesGroupsTag);
			this.imageList32.Images.SetKeyName(3, "Values");
			this.imageList32.Images.SetKeyName(4, "ChartData");
			//
			// imageList1
			//
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "LargeMaximizeButton.png");
			this.imageList1.Images.SetKeyName(1, "LargeRestoreButton.png");
			//
			// panelPreview
			//
			this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPreview.Controls.Add(this.btnPreviewResize);
			this.panelPreview.Location = new System.Drawing.Point(0, 183);
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.Size = new System.Drawing.Size(200, 184);
			this.panelPreview.TabIndex = 2;
			this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
			//
			// btnPreviewResize
			//
			this.btnPreviewResize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPreviewResize.ImageIndex = 0;
			this.btnPreviewResize.ImageList = this.imageList1;
			this.btnPreviewResize.Location = new System.Drawing.Point(171, 3);
			this.btnPreviewResize.Name = "btnPreviewResize";
			this.btnPreviewResize.Size = new System.Drawing.Size(24, 20);
			this.btnPreviewResize.TabIndex = 0;
			this.btnPreviewResize.TabStop = false;
			this.btnPreviewResize.UseVisualStyleBackColor = true;
			this.btnPreviewResize.Click += new System.EventHandler(this.btnPreviewResize_Click);
			//
			// ChartFieldDataEditor
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(704, 400);
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.c1NavBar1);
			this.Controls.Add(this.panelCommandContainer);
			this.Controls.Add(this.panelEditorsContainer);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChartFieldDataEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Chart Data";
			this.panelCommandContainer.ResumeLayout(false);
			this.panelPreview.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		private System.Windows.Forms.Panel panelCommandContainer;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panelEditorsContainer;
		private System.Windows.Forms.TabControl c1NavBar1;
		private System.Windows.Forms.ImageList imageList16;
		private System.Windows.Forms.ImageList imageList32;
		private System.Windows.Forms.Button btnPreviewResize;
		private ChartPreviewPanel panelPreview;
		private System.Windows.Forms.ImageList imageList1;
	}
}
