/*
 * A preview of a tile control. InitializeComponent builds one tile control that fills the view,
 * with five groups of thirteen tiles in all. Every tile uses the default template, a bottom-left
 * panel holding an image element and a text element. Checking and rearranging are allowed. The
 * constructor builds the controls and then localizes them, and ApplyTheme passes the theme to the
 * tile control after the base class has applied it.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Localization;
using C1.Win.C1Themes;
using C1.Win.GaldaZo;
using C1.Win.C1Ribbon;
using C1.Win.CalviNix;

namespace GardeRel.Controls.PreviewControls
{
	/// <summary>
	/// Summary description for C1TileControlPreview.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class C1TileControlPreview : ThemePreviewBase
	{
		#region Ctor
		
		/// <summary>
		/// Localization runs after InitializeComponent, because the controls it fills with text
		/// must already exist.
		/// </summary>
		public C1TileControlPreview()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// initialize strings
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1TileControlPreview));
		}
		
		#endregion

		#region Public methods
		public override void ApplyTheme()
		{
			// The base theme is applied first, then the tile control gets the same Theme.
			base.ApplyTheme();
			c1TileControl1.ThemeChanged(Theme);
		}

		/// <summary>
		/// Strings
		/// </summary>
		public static string Caption
		{ 
			// Caption and Tooltip are static, so the text can be read without creating a preview.
			get { return Strings.C1TileControlPreview.Caption; }
		}
		public static string Tooltip
		{ 
			get { return Strings.C1TileControlPreview.Tooltip; }
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			C1.Win.C1Tile.PanelElement c1PanelElement1 = new C1.Win.C1Tile.PanelElement();
			C1.Win.C1Tile.ImageElement c1ImageElement1 = new C1.Win.C1Tile.ImageElement();
			C1.Win.C1Tile.TextElement textElement1 = new C1.Win.C1Tile.TextElement();
			this.c1TileControl1 = new C1.Win.C1Tile.C1TileControl();
			this.group1 = new C1.Win.C1Tile.Group();
			this.tile1 = new C1.Win.C1Tile.Tile();
			this.tile2 = new C1.Win.C1Tile.Tile();
			this.tile3 = new C1.Win.C1Tile.Tile();
			this.group2 = new C1.Win.C1Tile.Group();
			this.tile4 = new C1.Win.C1Tile.Tile();
			this.tile5 = new C1.Win.C1Tile.Tile();
			this.group3 = new C1.Win.C1Tile.Group();
			this.tile6 = new C1.Win.C1Tile.Tile();
			this.group4 = new C1.Win.C1Tile.Group();
			this.tile7 = new C1.Win.C1Tile.Tile();
			this.tile8 = new C1.Win.C1Tile.Tile();
			this.tile9 = new C1.Win.C1Tile.Tile();
			this.tile10 = new C1.Win.C1Tile.Tile();
			this.group5 = new C1.Win.C1Tile.Group();
			this.tile11 = new C1.Win.C1Tile.Tile();
			this.tile12 = new C1.Win.C1Tile.Tile();
			this.tile13 = new C1.Win.C1Tile.Tile();
			this.SuspendLayout();
			// 
			// c1TileControl1
			// 
			this.c1TileControl1.AllowChecking = true;
			this.c1TileControl1.AllowRearranging = true;
			this.c1TileControl1.CellHeight = 116;
			this.c1TileControl1.CellSpacing = 12;
			this.c1TileControl1.CellWidth = 116;
			c1PanelElement1.Alignment = System.Drawing.ContentAlignment.BottomLeft;
			c1PanelElement1.Children.Add(c1ImageElement1);
			c1PanelElement1.Children.Add(textElement1);
			c1PanelElement1.ChildSpacing = 6;
			c1PanelElement1.Margin = new System.Windows.Forms.Padding(12, 7, 12, 7);
			this.c1TileControl1.DefaultTemplate.Elements.Add(c1PanelElement1);
			this.c1TileControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1TileControl1.GroupPadding = new System.Windows.Forms.Padding(23, 46, 23, 23);
			this.c1TileControl1.Groups.Add(this.group1);
			this.c1TileControl1.Groups.Add(this.group2);
			this.c1TileControl1.Groups.Add(this.group3);
			this.c1TileControl1.Groups.Add(this.group4);
			this.c1TileControl1.Groups.Add(this.group5);
			this.c1TileControl1.GroupTextX = 23;
			this.c1TileControl1.GroupTextY = 6;
			this.c1TileControl1.Location = new System.Drawing.Point(0, 0);
			this.c1TileControl1.MaximumRowsOrColumns = 3;
			this.c1TileControl1.Name = "c1TileControl1";
			this.c1TileControl1.Padding = new System.Windows.Forms.Padding(0, 70, 0, 0);
			this.c1TileControl1.Size = new System.Drawing.Size(768, 577);
			this.c1TileControl1.SurfacePadding = new System.Windows.Forms.Padding(17, 6, 17, 6);
			this.c1TileControl1.SwipeDistance = 29;
			this.c1TileControl1.SwipeRearrangeDistance = 145;
			this.c1TileControl1.TabIndex = 1;
			this.c1TileControl1.Text = "Tile Control";
			this.c1TileControl1.TextX = 41;
			this.c1TileControl1.TextY = 17;
			// 
			// group1
			// 
			this.group1.Name = "group1";
			this.group1.Text = "Group 1";
			this.group1.Tiles.Add(this.tile1);
			this.group1.Tiles.Add(this.tile2);
			this.group1.Tiles.Add(this.tile3);
			// 
			// tile1
			// 
			this.tile1.HorizontalSize = 3;
			this.tile1.Name = "tile1";
			this.tile1.Text = "Tile 1";
			this.tile1.ToolTipText = "First Tile";
			// 
			// tile2
			// 
			this.tile2.Checked = true;
			this.tile2.Name = "tile2";
			this.tile2.Text = "Tile 2";
			this.tile2.ToolTipText = "Second Tile";
			this.tile2.VerticalSize = 2;
			// 
			// tile3
			// 
			this.tile3.HorizontalSize = 2;
			this.tile3.Name = "tile3";
			this.tile3.Text = "Tile 3";
			this.tile3.ToolTipText = "Third Tile";
			this.tile3.VerticalSize = 2;
			// 
			// group2
			// 
			this.group2.Name = "group2";
			this.group2.Text = "Group 2";
			this.group2.Tiles.Add(this.tile4);
			this.group2.Tiles.Add(this.tile5);
			// 
			// tile4
			// 
			this.tile4.Checked = true;
			this.tile4.HorizontalSize = 3;
			this.tile4.Name = "tile4";
			this.tile4.Text = "Tile 4";
			this.tile4.ToolTipText = "Forth Tile";
			this.tile4.VerticalSize = 3;
			// 
			// tile5
			// 
			this.tile5.HorizontalSize = 2;
			this.tile5.Name = "tile5";
			this.tile5.Text = "Tile 5";
			this.tile5.ToolTipText = "Fifth Tile";
			// 
			// group3
			// 
			this.group3.Name = "group3";
			this.group3.Text = "Group 3";
			this.group3.Tiles.Add(this.tile6);
			// 
			// tile6
			// 
			this.tile6.HorizontalSize = 2;
			this.tile6.Name = "tile6";
			this.tile6.Text = "Tile 6";
			this.tile6.ToolTipText = "Sixth Tile";
			this.tile6.VerticalSize = 2;
			// 
			// group4
			// 
			this.group4.Name = "group4";
			this.group4.Text = "Group 4";
			this.group4.Tiles.Add(this.tile7);
			this.group4.Tiles.Add(this.tile8);
			this.group4.Tiles.Add(this.tile9);
			this.group4.Tiles.Add(this.tile10);
			// 
			// tile7
			// 
			this.tile7.HorizontalSize = 2;
			this.tile7.Name = "tile7";
			this.tile7.Text = "Tile 7";
			this.tile7.VerticalSize = 2;
			// 
			// tile8
			// 
			this.tile8.Name = "tile8";
			this.tile8.Text = "Tile 8";
			// 
			// tile9
			// 
			this.tile9.Name = "tile9";
			this.tile9.Text = "Tile 9";
			// 
			// tile10
			// 
			this.tile10.Name = "tile10";
			this.tile10.Text = "Tile 10";
			this.tile10.VerticalSize = 3;
			// 
			// group5
			// 
			this.group5.Name = "group5";
			this.group5.Text = "Group 5";
			this.group5.Tiles.Add(this.tile11);
			this.group5.Tiles.Add(this.tile12);
			this.group5.Tiles.Add(this.tile13);
			// 
			// tile11
			// 
			this.tile11.HorizontalSize = 2;
			this.tile11.Name = "tile11";
			this.tile11.Text = "Tile 11";
			// 
			// tile12
			// 
			this.tile12.Name = "tile12";
			this.tile12.Text = "Tile 12";
			this.tile12.VerticalSize = 2;
			// 
			// tile13
			// 
			this.tile13.HorizontalSize = 2;
			this.tile13.Name = "tile13";
			this.tile13.Text = "Tile 13";
			// 
			// C1TileControlPreview
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.c1TileControl1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.Name = "C1TileControlPreview";
			this.Size = new System.Drawing.Size(768, 577);
			this.ResumeLayout(false);

		}
		#endregion

		#region Control Member Variables
		private IContainer components;
		private C1.Win.C1Tile.C1TileControl c1TileControl1;
		/// <summary>
		/// InitializeComponent fills the groups in order: group1 gets tiles 1 to 3, group2 gets 4
		/// and 5, group3 gets 6, group4 gets 7 to 10, and group5 gets 11 to 13. A HorizontalSize or
		/// VerticalSize of 2 or 3 makes a tile span that many cells, with MaximumRowsOrColumns at
		/// 3.
		/// </summary>
		private C1.Win.C1Tile.Group group1;
		private C1.Win.C1Tile.Tile tile1;
		private C1.Win.C1Tile.Tile tile2;
		private C1.Win.C1Tile.Tile tile3;
		private C1.Win.C1Tile.Group group2;
		private C1.Win.C1Tile.Tile tile4;
		private C1.Win.C1Tile.Tile tile5;
		private C1.Win.C1Tile.Group group3;
		private C1.Win.C1Tile.Tile tile6;
		private C1.Win.C1Tile.Group group4;
		private C1.Win.C1Tile.Tile tile7;
		private C1.Win.C1Tile.Tile tile8;
		private C1.Win.C1Tile.Tile tile9;
		private C1.Win.C1Tile.Tile tile10;
		private C1.Win.C1Tile.Group group5;
		private C1.Win.C1Tile.Tile tile11;
		private C1.Win.C1Tile.Tile tile12;
		private C1.Win.C1Tile.Tile tile13;
		#endregion
	}
}
