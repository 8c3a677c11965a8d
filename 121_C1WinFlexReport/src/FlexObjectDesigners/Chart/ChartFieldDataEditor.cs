/*
 * Runs a modal dialog that edits a chart field's data settings on a working copy, shows a live
 * preview, and copies the result back only on OK. The constructor builds four navigation tabs,
 * each holding a tree list, plus a matching grid of editor pages. Init must run before the dialog
 * is shown, because it creates the copy and gives every page the shared service container.
 * Selecting a tab or tree node picks the page at `_pages[tab][node]`. Each value change raised by
 * the shared chart field service repaints the preview.
 */
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class ChartFieldDataEditor : Form
	{
		/// <summary>
		/// These tags serve both as tree node image keys and as image list key names, so changing
		/// one without the other loses the node icons.
		/// </summary>
		const string CategoryGroupsTag = "CategoryGroups";
		const string SeriesGroupsTag = "SeriesGroups";
		const string SeriesValuesTag = "SeriesValues";

		/// <summary>
		/// Indexed first by tab and then by tree node index; each inner array must have exactly as
		/// many pages as its tab has nodes (2 for "General", 4 for the others), or ShowEditor
		/// indexes out of range.
		/// </summary>
		List<ChartEditorControl[]> _pages;
		List<ListTreeViewControl> _ltvs;

		ChartField _field;
		/// <summary>
		/// Working copy that every page edits and the preview renders; `_field` is untouched until
		/// OK.
		/// </summary>
		ChartField _fieldSample;

		ChartEditorControl _activePage;

		public ChartFieldDataEditor()
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(FlexDesigner.Strings), this, typeof(ChartFieldDataEditor));
			InitPages();
		}

		void InitPages()
		{
			_ltvs = new List<ListTreeViewControl>();
			var tabKeys = new string[] { "General", "ChartData", "ChartData", "ChartData" };
			var navCaptions = new string[] { "General", "Group0 (2D)", "Group1 (2D)", "Group0 (3D)" };
			for (int i = 0; i < navCaptions.Length; i++)
			{
				var navCaption = navCaptions[i];
				var tabKey = tabKeys[i];

				c1NavBar1.Alignment = System.Windows.Forms.TabAlignment.Left;
				var treeView = new ListTreeViewControl() { Dock = DockStyle.Fill };
				var tab = new System.Windows.Forms.TabPage(navCaption) { BorderStyle = System.Windows.Forms.BorderStyle.None };
				tab.Controls.Add(treeView);
				c1NavBar1.TabPages.Add(tab);
				_ltvs.Add(treeView);

				treeView.ImageList = imageList16;
				treeView.ItemHeight = 24;

				if (navCaption == "General")
				{
					treeView.Nodes.Add("Data Source").ImageKey = "General";
					treeView.Nodes.Add("Create Simple Charts").ImageKey = "General";
				}
				else
				{
					treeView.Nodes.Add("General").ImageKey = "General";
					var node = treeView.Nodes.Add("Category Groups");
					node.ImageKey = node.SelectedImageKey = CategoryGroupsTag;
					node = treeView.Nodes.Add("Series Groups");
					node.ImageKey = node.SelectedImageKey = SeriesGroupsTag;
					node = treeView.Nodes.Add("Series Values");
					node.ImageKey = node.SelectedImageKey = "Values";
				}
				// The AfterSelect handler is attached only after this line, so this initial
				// selection does not reach ShowEditor while `_pages` is still null.
				treeView.SelectedIndex = 0;

				treeView.AfterSelect += ltv_AfterSelect;
			}

			c1NavBar1.SelectedIndex = 0;

			_pages = new List<ChartEditorControl[]>()
			{
		new ChartEditorControl[]
		{
			new ChartFieldDataGeneralPage(),
			new ChartGeneralSimple2DPage()
		},
		new ChartEditorControl[]
		{
			new ChartDataGeneralPage(0),
			new ChartDataGroupsPage(0, true),
			new ChartDataGroupsPage(0, false),
			new ChartDataSeriesPage(0)
		},
		new ChartEditorControl[]
		{
			new ChartDataGeneralPage(1),
			new ChartDataGroupsPage(1, true),
			new ChartDataGroupsPage(1, false),
			new ChartDataSeriesPage(1)
		},
		new ChartEditorControl[]
		{
			new ChartDataGeneralPage(2),
			new ChartDataGroupsPage(2, true),
			new ChartDataGroupsPage(2, false),
			new ChartDataSeriesPage(2)
		},
			};
			// Tracks the tallest preferred page height, so that every page fits at the minimum
			// size.
			var minHeight = 0;
			foreach (var pageSet in _pages)
			{
				foreach (var page in pageSet)
				{
					page.Dock = DockStyle.Fill;
					panelEditorsContainer.Controls.Add(page);
					minHeight = Math.Max(minHeight, page.GetPreferredSize(System.Drawing.Size.Empty).Height);
				}
			}

			var formFrame = this.Size - this.ClientSize;
			// The frame difference converts client size to window size. For example, a 200-pixel
			// nav bar gives a client width of 600, plus the frame width.
			this.MinimumSize = new System.Drawing.Size(c1NavBar1.Width + 400, minHeight + panelCommandContainer.Height) + formFrame;
			// Attached after SelectedIndex is set to 0, so no editor is shown before Init has
			// supplied the services.
			c1NavBar1.Selected += c1NavBar1_SelectedPanelChanged;
		}

		//----------------------------------

		public void Init(ChartField field, FlexDesignerHostServices hostServices)
		{
			var themeService = hostServices.GetThemeService();
			if (themeService != null)
#pragma warning disable CDT002 // Using an obsolete API: Blocking diagnostics until types are Migrated
				C1.Win.Themes.C1ThemeController.ApplyThemeToControlTree(this, themeService.CachedTheme);
#pragma warning restore CDT002 // Using an obsolete API: Blocking diagnostics until types are Migrated

			_field = field;
			_fieldSample = new ChartField();
			_fieldSample.AssignFrom(_field, true);
			// ParentReport is set separately after the copy.
			_fieldSample.ParentReport = _field.ParentReport;

			// Chained to the host services, so pages can resolve both the chart field service
			// added here and the host's own services.
			var serviceContainer = new ServiceContainer(hostServices);
			var chartFieldService = new ChartFieldServiceImp(_fieldSample);
			serviceContainer.AddService(typeof(IChartFieldService), chartFieldService);
			var colorGenerator = new FlexReport.Chart.ColorGenerator(_fieldSample.ColorGeneration, _field.ParentReport.ActualCulture, _fieldSample.DataColor, _fieldSample.Palette);
			serviceContainer.AddService(typeof(C1.Win.FlexReport.Chart.ColorGenerator), colorGenerator);
			foreach (var pageSet in _pages)
			{
				// Every page gets the same container and therefore edits the same `_fieldSample`.
				foreach (var page in pageSet)
					page.Init(serviceContainer);
			}

			// Initialize page
			ShowEditor(0);

			// Register notification
			chartFieldService.ValueChanged += OnValueChanged;
		}

		//----------------------------------

		void ltv_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The node index is the page index within the current tab's array.
			ShowEditor(c1NavBar1.SelectedIndex, e.Node.Index);
		}

		void c1NavBar1_SelectedPanelChanged(object sender, EventArgs e)
		{
			ShowEditor(c1NavBar1.SelectedIndex);
		}

		/// <summary>
		/// Falls back to the first node when the tab's tree has no selection. Callers pass
		/// c1NavBar1.SelectedIndex, so both indexes refer to the same tab.
		/// </summary>
		void ShowEditor(int navIndex)
		{
			var ltv = _ltvs[navIndex];
			if (ltv.SelectedIndex == -1)
				ltv.SelectedIndex = 0;

			ShowEditor(c1NavBar1.SelectedIndex, ltv.SelectedIndex);
		}

		void ShowEditor(int navIndex, int listIndex)
		{
			// Hide all editors
			foreach (Control page in panelEditorsContainer.Controls)
				page.Visible = false;

			// Show selected editor
			var editor = _pages[navIndex][listIndex];
			// Refreshes the page from the working copy before it becomes visible.
			editor.UpdateUI(true);
			editor.Visible = true;

			_activePage = editor;
		}

		//----------------------------------
		void OnValueChanged(object sender, EventArgs e)
		{
			// Invalidating triggers panelPreview_Paint, which renders the chart again from
			// `_fieldSample`.
			panelPreview.Invalidate();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The copy back is wrapped in BeginUpdate and EndUpdate, so `_field` receives the
			// sample's settings in a single update.
			_field.BeginUpdate();
			_field.AssignFrom(_fieldSample);
			_field.EndUpdate(true);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// `_fieldSample` is simply dropped, so `_field` keeps its original values.
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void btnPreviewResize_Click(object sender, EventArgs e)
		{
			UpdatePreviewSize();
		}

		//----------------------------------
		void UpdatePreviewSize()
		{
			// Toggles between filling the form and the docked-none, bottom-left layout; image
			// index 0 and 1 pick the maximize and restore images in imageList1.
			if (panelPreview.Dock == DockStyle.Fill)
			{
				panelPreview.Dock = DockStyle.None;
				panelPreview.Top = c1NavBar1.Bottom;
				panelPreview.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
				btnPreviewResize.ImageIndex = 0;
			}
			else
			{
				panelPreview.Dock = DockStyle.Fill;
				btnPreviewResize.ImageIndex = 1;
			}
		}

		private void panelPreview_Paint(object sender, PaintEventArgs e)
		{
			// Converts pixels to twips at 1440 per inch; for example, 200 px at 96 DPI gives 3000
			// twips.
			var pw = panelPreview.Width * 1440.0 / e.Graphics.DpiX;
			var ph = panelPreview.Height * 1440.0 / e.Graphics.DpiY;
			using (var img = ChartRenderer.RenderDesignTimeImage(_fieldSample, pw, ph))
				e.Graphics.DrawImageUnscaled(img, Point.Empty);
		}

		/// <summary>
		/// Rewrites the TCM_ADJUSTRECT rectangle to the control's bounds widened by 4 px on the
		/// left, right and top and by 5 px on the bottom, then lets default handling proceed.
		/// </summary>
		class CustomTabControl : TabControl
		{
			protected override void WndProc(ref Message m)
			{
				if (m.Msg == TCM_ADJUSTRECT)
				{
					RECT rect = (RECT)m.GetLParam(typeof(RECT));
					rect.Left = this.Left - 4;
					rect.Right = this.Right + 4;
					rect.Top = this.Top - 4;
					rect.Bottom = this.Bottom + 5;
					System.Runtime.InteropServices.Marshal.StructureToPtr(rect, m.LParam, true);
				}
				base.WndProc(ref m);
			}

			/// <summary>
			/// Field order matches the Win32 RECT layout of left, top, right, bottom, which the
			/// marshaling depends on.
			/// </summary>
			private struct RECT
			{
				public int Left;
				public int Top;
				public int Right;
				public int Bottom;
			}

			private const int TCM_ADJUSTRECT = 0x1328;
		}
	}
}
