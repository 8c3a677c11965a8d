/*
 * A modal form edits a C1Chart either as a three-step wizard (gallery, data, view) or as tabbed
 * property pages. RunDialog serializes the chart to a string, loads that string into the chPreview
 * chart, shows the form, and reloads the string into the chart if the result is Cancel. The
 * gallery turns a chart-type row plus a subtype icon into an entry from the static WizardProps
 * tables. That entry is applied to chPreview on the View tab, and to the real chart on the Data
 * tab and on Apply. Header, footer and legend edits go to chPreview first and are copied to the
 * real chart by updateViewToChart, while series edits change the real chart at once.
 */
using System;
using C1.Win.C1Chart;

namespace C1.Win.C1Chart
{
	internal class ChartWizard : System.Windows.Forms.Form 
	{
        private C1Chart m_chart;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.TabPage tpGallery;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView lvTypes;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ListView lvSubtypes;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tpData;
		private System.Windows.Forms.TabPage tpView;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TextBox tbInfo;
		private System.Windows.Forms.ImageList ilChartTypes;
		private System.Windows.Forms.ImageList ilXY;
		private System.Windows.Forms.ImageList ilLine;
		private System.Windows.Forms.ImageList ilBar;
		private System.Windows.Forms.ImageList ilArea;
		private System.Windows.Forms.ImageList ilPie;
		private System.Windows.Forms.ImageList ilStock;
		private System.Windows.Forms.ImageList ilPolar;
		private System.Windows.Forms.ImageList ilArrowButtons;
		private System.Windows.Forms.TreeView tvElements;
		private System.Windows.Forms.TextBox tbText;
		private System.Windows.Forms.CheckBox cbVisible;
		private System.Windows.Forms.PropertyGrid pgStyle;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private C1Chart chPreview;
		private System.Windows.Forms.ComboBox cbCompass;
		private System.Windows.Forms.PropertyGrid pgSer;
		private System.Windows.Forms.ListBox lbSer;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnMoveSerUp;
		private System.Windows.Forms.Button btnMoveSerDown;
		private System.Windows.Forms.Button btnAddSer;
		private System.Windows.Forms.Button btnRemSer;
        private System.Windows.Forms.PropertyGrid pgSpecialData;


		private System.ComponentModel.IContainer components;

		/// <summary>
		/// False while updateViewPage loads controls from chPreview, so the change events those
		/// assignments raise do not write the half-loaded values back through updatePreview.
		/// </summary>
		private bool update = true;
		/// <summary>
		/// Serialized state of the chart taken when the dialog opens; it seeds chPreview and is
		/// reloaded into the chart on Cancel.
		/// </summary>
		private string m_savedChart = string.Empty;

		public ChartWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Localize this form
			C1.Util.Localization.C1Localizer.LocalizeForm(this, this.components);

			// allow resizing
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;

            //
			// Keep the minimum size:
			//
			this.MinimumSize = this.Size;

			_designerResizer = C1.Win.C1ChartBase.DialogResizer.CreateInitialized(this.tabControl1, true);
		}

        /// <summary>
        /// True only after RunWizard; it makes Back and Next step through pages and keeps Apply
        /// always enabled.
        /// </summary>
        bool wizard_mode = false;
        /// <summary>
        /// Gallery entry for the current type row and subtype icon, recomputed by updateProps; null
        /// when either selection is missing.
        /// </summary>
        WizardProps props = null;
		/// <summary>
		/// Filled only by RunWizard; updatePages shows pages[currentTab] as the only tab.
		/// </summary>
		System.Windows.Forms.TabPage[] pages;
		int currentTab = 0;
        private bool m_changed;

        /// <summary>
        /// Every assignment recomputes the Apply button; data and style edits set it true and a
        /// completed Apply sets it false.
        /// </summary>
        internal bool changed { set { m_changed = value; SetApplyState(); } } 
        private C1.Win.C1ChartBase.DialogResizer _designerResizer;

        /// <summary>
        /// Bitmap of the real chart, taken whenever its Repaint is switched off; it is disposed
        /// before a new one is taken and when the dialog ends.
        /// </summary>
        internal System.Drawing.Image m_img = null;

        /// <summary>
        /// Run wizard.
        /// </summary>
        /// <param name="chart"></param>
        /// <returns>ok/cancel.</returns>
        public System.Windows.Forms.DialogResult RunWizard(C1Chart chart)
        {
            // In wizard mode Next only changes pages (DialogResult None), and Apply becomes
            // Finish, which closes the form with OK.
            m_chart = chart;
            pages = new System.Windows.Forms.TabPage[] { tpGallery, tpData, tpView };

            wizard_mode = true;
            this.Text = C1.Util.Localization.C1Localizer.GetString("Chart Wizard");
            btnBack.Visible = true;
            btnNext.Text = C1.Util.Localization.C1Localizer.GetString("Next >");
            btnNext.DialogResult = System.Windows.Forms.DialogResult.None;
            btnApply.Text = C1.Util.Localization.C1Localizer.GetString("Finish");
            btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;

            return RunDialog();
        }

        /// <summary>
        /// Run property pages.
        /// </summary>
        /// <param name="chart"></param>
        /// <returns>ok/cancel.</returns>
        public System.Windows.Forms.DialogResult RunPropPages(C1Chart chart)
        {
            // Keeps the designer buttons: the button labelled OK (btnNext) applies and then closes
            // with OK, Apply applies without closing, and Cancel restores the snapshot.
            m_chart = chart;

            return RunDialog();
        }

        /// <summary>
        /// Shared body of both modes. The snapshot is taken before anything is changed, so Cancel
        /// undoes every change since opening, including any made by an earlier Apply.
        /// </summary>
        private System.Windows.Forms.DialogResult RunDialog()
        {
            System.Windows.Forms.DialogResult res = System.Windows.Forms.DialogResult.Cancel; ;

            try
            {
                m_savedChart = m_chart.SaveChartToString();

                // For non-web charts an image is taken and repainting is stopped while the dialog
                // is open; the finally block turns repainting back on even if ShowDialog throws.
                if (!m_chart.m_isWeb)
                {
                    m_img = m_chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);
                    m_chart.Repaint = false;
                }

                // Lets the chart reach this dialog while it is open; cleared in finally.
                m_chart.m_wiz = this;

                // The preview starts as an exact copy of the real chart, so the View tab shows its
                // current state.
                chPreview.LoadChartFromString(m_savedChart);

                res = this.ShowDialog();

                if (res == System.Windows.Forms.DialogResult.Cancel)
                {
                    // Reverts series edits and applied gallery types, which were written straight
                    // to m_chart.
                    m_chart.LoadChartFromString(m_savedChart);
                }
            }
            finally
            {
                m_chart.Repaint = true;
                m_chart.m_wiz = null;
                if (m_img != null)
                {
                    m_img.Dispose();
                    m_img = null;
                }
            }
            return res;

        }

        /// <summary>
        /// Each call builds a fresh form, so no selection or tab state carries over between runs.
        /// </summary>
        internal static System.Windows.Forms.DialogResult RunWizardEx(C1Chart chart)
        {
            ChartWizard wizard = new ChartWizard();
            return wizard.RunWizard(chart);
        }

        internal static System.Windows.Forms.DialogResult RunPropPagesEx(C1Chart chart)
        {
            ChartWizard wizard = new ChartWizard();
            return wizard.RunPropPages(chart);
        }

		/// <summary>
		/// Each image list holds two images per subtype: the plain ones first, then the highlighted
		/// ones that updateSelection uses. A list of 12 images gives 6 items labelled "1" to "6",
		/// where item i shows image i.
		/// </summary>
		private void initItems(System.Windows.Forms.ListView view, System.Windows.Forms.ImageList images)
		{
			view.Items.Clear();
			for (int i = 0; i < images.Images.Count/2; i++)
			{
				view.Items.Add((i+1).ToString()).ImageIndex = i;
			}
			view.ArrangeIcons(System.Windows.Forms.ListViewAlignment.SnapToGrid);
			view.Scrollable = false;
			view.Scrollable = true;
		}

		/// <summary>
		/// The chosen subtype is shown by swapping images, not by native selection. All items get
		/// their plain image back, the clicked item gets image Count+index, and it is then
		/// deselected. Deselecting raises SelectedIndexChanged again, but SelectedIndices is empty
		/// then, so the branch is skipped. With 6 items, clicking item 2 sets ImageIndex 8.
		/// </summary>
		private void updateSelection(System.Windows.Forms.ListView view)
		{
			if (view.SelectedIndices.Count > 0) 
			{
				for (int i = 0; i < view.Items.Count; i++)
				{
					view.Items[i].ImageIndex = i;
				}
				view.Items[view.SelectedIndices[0]].ImageIndex = 
					view.Items.Count + view.SelectedIndices[0];
				view.Items[view.SelectedIndices[0]].Selected = false;
			}
		}

		/// <summary>
		/// Reads back the image marker set by updateSelection: with 6 items, an item at index 2
		/// whose ImageIndex is 8 returns 2. Returns -1 when no item carries a highlighted image.
		/// </summary>
		private int getSelection(System.Windows.Forms.ListView view)
		{
			for (int i = 0; i < view.Items.Count; i++)
			{
				if (view.Items[i].ImageIndex == view.Items.Count + i)
					return i;
			}
			return -1;

		}

		/// <summary>
		/// Tests the entries in table order and stops at the first one that matches m_chart.
		/// Selecting type row n first fires lvTypes_SelectedIndexChanged, which rebuilds the
		/// subtype items; only then can subtype i be selected. This needs the subtype image list to
		/// hold two images for each table entry.
		/// </summary>
		private bool findInArray(WizardProps[] props, int n)
		{
			for (int i = 0; i < props.Length; i ++)
			{
				if (props[i].Test(m_chart))
				{
					lvTypes.EnsureVisible(n);
					lvTypes.Items[n].Selected = true;
					lvSubtypes.Items[i].Selected = true;

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Tables are tried in row order, so the first match wins. propLine[0] and propXY[1] are
		/// built with the same arguments, so a chart matching both shows as Line. If nothing
		/// matches, the Line row is selected with no subtype, which leaves props null.
		/// </summary>
		private void findInGallery()
		{
            if (m_chart == null)
            {
                return;
            }

			if (findInArray(propLine, 0))
				return;
			if (findInArray(propXY, 1))
				return;
			if (findInArray(propBar, 2))
				return;
			if (findInArray(propArea, 3))
				return;
			if (findInArray(propPie, 4))
				return;
			if (findInArray(propStock, 5))
				return;
			if (findInArray(propPolar, 6))
				return;
			
			lvTypes.Items[0].Selected = true;
		}

		/// <summary>
		/// In wizard mode only the gallery page is placed in the tab control before the gallery is
		/// matched to the chart.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (wizard_mode) 
				updatePages();

			tbInfo.Text = "";
			findInGallery();
			// Selecting a node raises AfterSelect, which fills the View tab controls for that
			// element.
			tvElements.SelectedNode = tvElements.Nodes[0];
			
			updateChartToView();    

            SetApplyState();
		}

        /// <summary>
        /// The type comes from the live selection of lvTypes and the subtype from the image marker.
        /// The row index 0 to 6 picks the table in the same order as findInGallery.
        /// </summary>
        private void updateProps()
        {
            props = null;
            if (lvTypes.SelectedIndices.Count != 0)
            {
                int ind = getSelection(lvSubtypes);
                if (ind >= 0) 
                    switch (lvTypes.SelectedIndices[0])
                    {
                        case 0:
                            props = propLine[ind];
                            break;
                        case 1:
                            props = propXY[ind];
                            break;
                        case 2:
                            props = propBar[ind];
                            break;
                        case 3:
                            props = propArea[ind];
                            break;
                        case 4:
                            props = propPie[ind];
                            break;
                        case 5:
                            props = propStock[ind];
                            break;
                        case 6:
                            props = propPolar[ind];
                            break;
                    }
            }
        }

		/// <summary>
		/// Info text is shown only while the first tab is selected; any other tab clears it.
		/// </summary>
		private void updateInfo()
		{
			if (tabControl1.SelectedIndex == 0)
			{
                updateProps();

				if (props != null)
					tbInfo.Text = props.getInfo();
				else
					tbInfo.Text = "";
			}
			else
			{
				tbInfo.Text = "";
			}
		}

        /// <summary>
        /// An entry's position in each table must equal its subtype icon position, because both
        /// updateProps and findInArray index the table with it.
        /// </summary>
        static WizardProps[] propLine = new WizardProps[]
		{ 
			new WizardProps (Chart2DTypeEnum.XYPlot, false, true, false),
		    WizardProps.createLine3D(false),
			new WizardProps(Chart2DTypeEnum.XYPlot, true, true, false),
			WizardProps.createLine3D(true),
			new WizardProps(Chart2DTypeEnum.XYPlot, false, true, true),
			new WizardProps(Chart2DTypeEnum.XYPlot, true, true, true)
		};
		static WizardProps[] propXY = new WizardProps[]
		{ 
			new WizardProps (Chart2DTypeEnum.XYPlot, false, false, true),
			new WizardProps (Chart2DTypeEnum.XYPlot, false, true, false),
			new WizardProps (Chart2DTypeEnum.XYPlot, false, true, true),
			new WizardProps (Chart2DTypeEnum.XYPlot, false, true, false, FitTypeEnum.Spline),
			new WizardProps (Chart2DTypeEnum.XYPlot, false, true, true, FitTypeEnum.Spline),
			new WizardProps (Chart2DTypeEnum.Bubble, false, false, true),
			new WizardProps (Chart2DTypeEnum.Bubble, false, true, true)
		};
		static WizardProps[] propBar = new WizardProps[]
		{ 
			new WizardProps (Chart2DTypeEnum.Bar, false),
			WizardProps.createBar3D(false, false),
			new WizardProps (Chart2DTypeEnum.Bar, true),
			WizardProps.createBar3D(true, false),
			WizardProps.createInverted(Chart2DTypeEnum.Bar, false),
			WizardProps.createBar3D(false, true),
			WizardProps.createInverted(Chart2DTypeEnum.Bar, true),
			WizardProps.createBar3D(true, true)
		};
		static WizardProps[] propArea = new WizardProps[]
		{ 
			new WizardProps (Chart2DTypeEnum.Area, false),
			WizardProps.createArea3D(false),
			new WizardProps (Chart2DTypeEnum.Area, true),
			WizardProps.createArea3D(true)
		};
		
		static WizardProps[] propPie = new WizardProps[]
		{ 
			WizardProps.createPie(false, false),
			WizardProps.createPie(false, true),
			WizardProps.createPie(true, false),
			WizardProps.createPie(true, true)
		};
		static WizardProps[] propStock = new WizardProps[]
		{ 
			new WizardProps (Chart2DTypeEnum.HiLo),
			new WizardProps (Chart2DTypeEnum.HiLoOpenClose),
			new WizardProps (Chart2DTypeEnum.Candle)
		};
		static WizardProps[] propPolar = new WizardProps[]
		{ 
			new WizardProps (Chart2DTypeEnum.Polar, false, false, true),
			new WizardProps (Chart2DTypeEnum.Polar, false, true, false),
			new WizardProps (Chart2DTypeEnum.Polar, false, true, true),
			WizardProps.createRadar(true, false, false),
			WizardProps.createRadar(true, true, false),
			WizardProps.createRadar(true, false, true)
		};

		/// <summary>
		/// Uses the pending gallery type if there is one, otherwise the first group's current type.
		/// The three stock types all edit the same HiLoData object, and types without extra
		/// settings clear the grid.
		/// </summary>
		private void updateDataPage()
		{
            Chart2DTypeEnum type = m_chart.ChartGroups[0].ChartType;
            updateProps();
            if (props != null) type = props.ChartType;

            switch (type)
            {
                case Chart2DTypeEnum.Bubble:
                    pgSpecialData.SelectedObject = m_chart.ChartGroups[0].Bubble;
                    break;
                case Chart2DTypeEnum.Bar:
                    pgSpecialData.SelectedObject = m_chart.ChartGroups[0].Bar;
                    break;
                case Chart2DTypeEnum.Pie:
                    pgSpecialData.SelectedObject = m_chart.ChartGroups[0].Pie;
                    break;
                case Chart2DTypeEnum.Polar:
                    pgSpecialData.SelectedObject = m_chart.ChartGroups[0].Polar;
                    break;
                case Chart2DTypeEnum.Radar:
                    pgSpecialData.SelectedObject = m_chart.ChartGroups[0].Radar;
                    break;
                case Chart2DTypeEnum.HiLo:
                    pgSpecialData.SelectedObject = m_chart.ChartGroups[0].HiLoData;
                    break;
                case Chart2DTypeEnum.HiLoOpenClose:
                    pgSpecialData.SelectedObject = m_chart.ChartGroups[0].HiLoData;
                    break;
                case Chart2DTypeEnum.Candle:
                    pgSpecialData.SelectedObject = m_chart.ChartGroups[0].HiLoData;
                    break;
                default:
                    pgSpecialData.SelectedObject = null;
                    break;
            }
        }

		/// <summary>
		/// Only one page is in the tab control at a time, so pages can be reached only through Back
		/// and Next. With 3 pages and currentTab 2, Next is disabled, and Enter and focus move to
		/// Finish.
		/// </summary>
		private void updatePages()
		{
			tabControl1.TabPages.Clear();
			tabControl1.TabPages.Add(pages[currentTab]);
			prepareTab();

			btnBack.Enabled = currentTab > 0;
			btnNext.Enabled = currentTab < pages.Length-1;
			if (btnNext.Enabled)
				this.AcceptButton = btnNext;
			else
			{
				this.AcceptButton = btnApply;
				btnApply.Select();
			}
		}

		/// <summary>
		/// Dispatches on the node text, so the node names must stay "Header", "Footer" and
		/// "Legend". Setting cbCompass.Text selects the drop-down item whose text equals the enum
		/// name.
		/// </summary>
		private void updateViewPage()
		{
			update = false;
			switch (tvElements.SelectedNode.Text)
			{
				case "Header":
					tbText.Text = chPreview.Header.Text;
					cbVisible.Checked = chPreview.Header.Visible;
					pgStyle.SelectedObject = chPreview.Header.Style;
					cbCompass.Text = chPreview.Header.Compass.ToString();
					break;
				case "Footer":
					tbText.Text = chPreview.Footer.Text;
					cbVisible.Checked = chPreview.Footer.Visible;
					pgStyle.SelectedObject = chPreview.Footer.Style;
					cbCompass.Text = chPreview.Footer.Compass.ToString();
					break;
				case "Legend":
					tbText.Text = chPreview.Legend.Text;
					cbVisible.Checked = chPreview.Legend.Visible;
					pgStyle.SelectedObject = chPreview.Legend.Style;
					cbCompass.Text = chPreview.Legend.Compass.ToString();
					break;
			}
			update = true;

		}
		
		/// <summary>
		/// Casting SelectedIndex needs the combo items to stay in the order of the CompassEnum
		/// values. Only chPreview changes here; the real chart changes on Apply.
		/// </summary>
		private void updatePreview()
		{
			if (!update) return;

			switch (tvElements.SelectedNode.Text)
			{
				case "Header":
					chPreview.Header.Text = tbText.Text;
					chPreview.Header.Visible = cbVisible.Checked;
					chPreview.Header.Compass = (CompassEnum)cbCompass.SelectedIndex;
					break;
				case "Footer":
					chPreview.Footer.Text = tbText.Text;
					chPreview.Footer.Visible = cbVisible.Checked;
					chPreview.Footer.Compass = (CompassEnum)cbCompass.SelectedIndex;
					break;
				case "Legend":
					chPreview.Legend.Text = tbText.Text;
					chPreview.Legend.Visible = cbVisible.Checked;
					chPreview.Legend.Compass = (CompassEnum)cbCompass.SelectedIndex;
					break;
			}
            SetApplyState();
		}

		/// <summary>
		/// Only text, visibility and position are copied; styles reach the preview through a
		/// NamedStyleCollection built from the real chart.
		/// </summary>
		private void updateChartToView()
		{
			chPreview.Header.Text = m_chart.Header.Text;
			chPreview.Header.Visible = m_chart.Header.Visible;
			chPreview.Header.Compass = m_chart.Header.Compass;
			chPreview.Footer.Text = m_chart.Footer.Text;
			chPreview.Footer.Visible = m_chart.Footer.Visible;
			chPreview.Footer.Compass = m_chart.Footer.Compass;
			chPreview.Legend.Text = m_chart.Legend.Text;
            chPreview.Legend.Visible = m_chart.Legend.Visible;
            chPreview.Legend.Compass = m_chart.Legend.Compass;

			// styles for preview chart only
			NamedStyleCollection styles = new NamedStyleCollection(m_chart);
			styles.SetStyles();
			// After detaching, edits made in pgStyle affect chPreview's styles; updateViewToChart
			// carries them over to the real chart.
			styles.detachFromChart();
			chPreview.StyleContext = styles.GetStyles();
		}

		/// <summary>
		/// Batch update groups the nine property writes and three style transfers into one update
		/// of the real chart.
		/// </summary>
		private void updateViewToChart()
		{
			m_chart.StartBatchUpdate();
            m_chart.Header.Text = chPreview.Header.Text;
            m_chart.Header.Visible = chPreview.Header.Visible;
            m_chart.Header.Compass = chPreview.Header.Compass;
            chPreview.Header.Style._style.utilStyle().ApplySpecializedAttributes(m_chart.Header.Style._style.utilStyle());
            m_chart.Footer.Text = chPreview.Footer.Text;
            m_chart.Footer.Visible = chPreview.Footer.Visible;
            m_chart.Footer.Compass = chPreview.Footer.Compass;
            chPreview.Footer.Style._style.utilStyle().ApplySpecializedAttributes(m_chart.Footer.Style._style.utilStyle());
            m_chart.Legend.Text = chPreview.Legend.Text;
            m_chart.Legend.Visible = chPreview.Legend.Visible;
            m_chart.Legend.Compass = chPreview.Legend.Compass;
            chPreview.Legend.Style._style.utilStyle().ApplySpecializedAttributes(m_chart.Legend.Style._style.utilStyle());
            m_chart.EndBatchUpdate();
		}

		/// <summary>
		/// Runs on every page switch. The gallery is re-matched from the real chart, so it shows
		/// changes made on the Data tab. The View tab applies the gallery choice only to the
		/// preview, while the Data tab applies it to the real chart so that series edits act on the
		/// chosen type.
		/// </summary>
		private void prepareTab()
		{
			if (this.tpGallery.Equals(tabControl1.SelectedTab))
			{
				if (lvTypes.SelectedIndices.Count > 0)
				{
					// Deselecting first runs the type-row handler's else branch, which clears the
					// subtype marker before matching starts again.
					lvTypes.Items[lvTypes.SelectedIndices[0]].Selected = false;
				}
				findInGallery();
			}

			if (this.tpView.Equals(tabControl1.SelectedTab))
			{
                updateProps();

				if (props != null)
					props.ApplyTo(chPreview);
			}

			if (this.tpData.Equals(tabControl1.SelectedTab))
			{
                updateProps();
				
				if (props != null)
					props.ApplyTo(m_chart);

				// The index is read before lbSer.Items.Clear() resets it. It is then clamped to
				// the series count: -1 becomes 0, 4 with 3 series becomes 2, and any index with 0
				// series becomes -1, which leaves nothing selected.
				int n = lbSer.SelectedIndex;
				if (n == -1) n = 0;
				if (n >= m_chart.ChartGroups[0].ChartData.SeriesList.Count)
					n = m_chart.ChartGroups[0].ChartData.SeriesList.Count-1;

				lbSer.Items.Clear();
				for (int i = 0; i < m_chart.ChartGroups[0].ChartData.SeriesList.Count; i++)
					lbSer.Items.Add(m_chart.ChartGroups[0].ChartData.SeriesList[i].Label);

				lbSer.SelectedIndex = n;
				lbSer.Refresh();

                // Runs after the gallery choice has been applied, so the extra-settings grid
                // matches the new type.
                updateDataPage();
			}
		}

        /// <summary>
        /// Outside wizard mode, Apply is enabled when the gallery choice differs from the real
        /// chart, when data or style edits are pending, or when any header, footer or legend text,
        /// visibility or position differs from the preview. The non-short-circuit | operator
        /// evaluates every comparison.
        /// </summary>
        private void SetApplyState()
        {
            if (wizard_mode)
            {
                btnApply.Enabled = true;
                return;
            }

            updateProps();

            if (props != null)
            {
                if (!props.Test(m_chart))
                {
                    btnApply.Enabled = true;
                    return;
                }
            }
            if (m_changed)
            {
                btnApply.Enabled = true;
                return;
            }

            btnApply.Enabled =
                !m_chart.Header.Text.Equals(chPreview.Header.Text) |
                m_chart.Header.Visible != chPreview.Header.Visible |
                m_chart.Header.Compass != chPreview.Header.Compass |
                !m_chart.Footer.Text.Equals(chPreview.Footer.Text) |
                m_chart.Footer.Visible != chPreview.Footer.Visible |
                m_chart.Footer.Compass != chPreview.Footer.Compass |
                !m_chart.Legend.Text.Equals(chPreview.Legend.Text) |
                m_chart.Legend.Visible != chPreview.Legend.Visible |
                m_chart.Legend.Compass != chPreview.Legend.Compass;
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem lvi0 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Line", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 0);
            System.Windows.Forms.ListViewItem lvi1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "XY-plot", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 1);
            System.Windows.Forms.ListViewItem lvi2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bar", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 2);
            System.Windows.Forms.ListViewItem lvi3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Area", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 3);
            System.Windows.Forms.ListViewItem lvi4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Pie", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 4);
            System.Windows.Forms.ListViewItem lvi5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Stock", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 5);
            System.Windows.Forms.ListViewItem lvi6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Polar/Radar", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 6);

            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartWizard));

            System.Windows.Forms.ListViewItem lvi10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                                           new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 0);
            System.Windows.Forms.ListViewItem lvi11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                                           new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 1);
            System.Windows.Forms.ListViewItem lvi12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                                           new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "3", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 2);
            System.Windows.Forms.ListViewItem lvi13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                                           new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "4", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 3);
            System.Windows.Forms.ListViewItem lvi14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                                           new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "5", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204))))}, 4);

            this.btnApply = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.tpGallery = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.lvTypes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.ilChartTypes = new System.Windows.Forms.ImageList(this.components);
            this.lvSubtypes = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ilXY = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.tpData = new System.Windows.Forms.TabPage();
            this.pgSpecialData = new System.Windows.Forms.PropertyGrid();
            this.btnMoveSerDown = new System.Windows.Forms.Button();
            this.btnMoveSerUp = new System.Windows.Forms.Button();
            this.btnRemSer = new System.Windows.Forms.Button();
            this.btnAddSer = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.lbSer = new System.Windows.Forms.ListBox();
            this.pgSer = new System.Windows.Forms.PropertyGrid();
            this.tpView = new System.Windows.Forms.TabPage();
            this.chPreview = new C1Chart();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cbCompass = new System.Windows.Forms.ComboBox();
            this.tbText = new System.Windows.Forms.TextBox();
            this.cbVisible = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.pgStyle = new System.Windows.Forms.PropertyGrid();
            this.tvElements = new System.Windows.Forms.TreeView();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbInfo = new System.Windows.Forms.TextBox();
            this.ilLine = new System.Windows.Forms.ImageList(this.components);
            this.ilBar = new System.Windows.Forms.ImageList(this.components);
            this.ilArea = new System.Windows.Forms.ImageList(this.components);
            this.ilPie = new System.Windows.Forms.ImageList(this.components);
            this.ilStock = new System.Windows.Forms.ImageList(this.components);
            this.ilPolar = new System.Windows.Forms.ImageList(this.components);
            this.ilArrowButtons = new System.Windows.Forms.ImageList(this.components);
            this.tpGallery.SuspendLayout();
            this.tpData.SuspendLayout();
            this.tpView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chPreview)).BeginInit();
            this.tabControl2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(304, 314);
            this.btnApply.Name = "btnApply";
            this.btnApply.TabIndex = 14;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Location = new System.Drawing.Point(4, 298);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(384, 4);
            this.panel1.TabIndex = 16;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(12, 314);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnNext.Location = new System.Drawing.Point(196, 314);
            this.btnNext.Name = "btnNext";
            this.btnNext.TabIndex = 13;
            this.btnNext.Text = "OK";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Location = new System.Drawing.Point(118, 314);
            this.btnBack.Name = "btnBack";
            this.btnBack.TabIndex = 12;
            this.btnBack.Text = "< Back";
            this.btnBack.Visible = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // tpGallery
            // 
            this.tpGallery.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.label2,
                                                                                    this.lvTypes,
                                                                                    this.lvSubtypes,
                                                                                    this.label1});
            this.tpGallery.Location = new System.Drawing.Point(4, 22);
            this.tpGallery.Name = "tpGallery";
            this.tpGallery.Size = new System.Drawing.Size(376, 238);
            this.tpGallery.TabIndex = 0;
            this.tpGallery.Text = "Gallery";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(128, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "Chart sub-type:";
            // 
            // lvTypes
            // 
            this.lvTypes.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.lvTypes.BackColor = System.Drawing.SystemColors.Window;
            this.lvTypes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                      this.columnHeader1});
            this.lvTypes.FullRowSelect = true;
            this.lvTypes.GridLines = true;
            this.lvTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvTypes.HideSelection = false;
            this.lvTypes.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                    lvi0,
                                                                                    lvi1,
                                                                                    lvi2,
                                                                                    lvi3,
                                                                                    lvi4,
                                                                                    lvi5,
                                                                                    lvi6});
            this.lvTypes.Location = new System.Drawing.Point(4, 32);
            this.lvTypes.MultiSelect = false;
            this.lvTypes.Name = "lvTypes";
            this.lvTypes.Size = new System.Drawing.Size(120, 200);
            this.lvTypes.SmallImageList = this.ilChartTypes;
            this.lvTypes.TabIndex = 4;
            this.lvTypes.View = System.Windows.Forms.View.Details;
            this.lvTypes.SelectedIndexChanged += new System.EventHandler(this.lvTypes_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 100;
            // 
            // ilChartTypes
            // 
            this.ilChartTypes.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilChartTypes.ImageSize = new System.Drawing.Size(32, 32);
            this.ilChartTypes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilChartTypes.ImageStream")));
            this.ilChartTypes.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lvSubtypes
            // 
            this.lvSubtypes.Alignment = System.Windows.Forms.ListViewAlignment.SnapToGrid;
            this.lvSubtypes.BackColor = System.Drawing.SystemColors.Window;
            this.lvSubtypes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvSubtypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                         this.columnHeader2});
            this.lvSubtypes.GridLines = true;
            this.lvSubtypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSubtypes.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                       lvi10,
                                                                                       lvi11,
                                                                                       lvi12,
                                                                                       lvi13,
                                                                                       lvi14});
            this.lvSubtypes.LabelWrap = false;
            this.lvSubtypes.Location = new System.Drawing.Point(132, 32);
            this.lvSubtypes.MultiSelect = false;
            this.lvSubtypes.Name = "lvSubtypes";
            this.lvSubtypes.Size = new System.Drawing.Size(240, 200);
            this.lvSubtypes.SmallImageList = this.ilXY;
            this.lvSubtypes.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvSubtypes.TabIndex = 5;
            this.lvSubtypes.View = System.Windows.Forms.View.SmallIcon;
            this.lvSubtypes.SelectedIndexChanged += new System.EventHandler(this.lvSubtypes_SelectedIndexChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 16;
            // 
            // ilXY
            // 
            this.ilXY.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilXY.ImageSize = new System.Drawing.Size(64, 64);
            this.ilXY.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilXY.ImageStream")));
            this.ilXY.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Chart type:";
            // 
            // tpData
            // 
            this.tpData.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.pgSpecialData,
                                                                                 this.btnMoveSerUp,
                                                                                 this.btnMoveSerDown,
                                                                                 this.btnRemSer,
                                                                                 this.btnAddSer,
                                                                                 this.label3,
                                                                                 this.lbSer,
                                                                                 this.pgSer});
            this.tpData.Location = new System.Drawing.Point(4, 22);
            this.tpData.Name = "tpData";
            this.tpData.Size = new System.Drawing.Size(376, 238);
            this.tpData.TabIndex = 2;
            this.tpData.Text = "Data";
            this.tpData.Visible = false;
            // 
            // pgSpecialData
            // 
            this.pgSpecialData.CommandsVisibleIfAvailable = true;
            this.pgSpecialData.HelpVisible = false;
            this.pgSpecialData.LargeButtons = false;
            this.pgSpecialData.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pgSpecialData.Location = new System.Drawing.Point(4, 176);
            this.pgSpecialData.Name = "pgSpecialData";
            this.pgSpecialData.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.pgSpecialData.Size = new System.Drawing.Size(160, 60);
            this.pgSpecialData.TabIndex = 8;
            this.pgSpecialData.Text = "PropertyGrid";
            this.pgSpecialData.ToolbarVisible = false;
            this.pgSpecialData.ViewBackColor = System.Drawing.SystemColors.Window;
            this.pgSpecialData.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.pgSpecialData.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgSpecialData_PropertyValueChanged);
            // 
            // btnMoveSerDown
            // 
            this.btnMoveSerDown.ImageIndex = 1;
            this.btnMoveSerDown.ImageList = this.ilArrowButtons;
            this.btnMoveSerDown.Location = new System.Drawing.Point(144, 4);
            this.btnMoveSerDown.Name = "btnMoveSerDown";
            this.btnMoveSerDown.Size = new System.Drawing.Size(20, 20);
            this.btnMoveSerDown.TabIndex = 5;
            this.btnMoveSerDown.Text = "";
            this.btnMoveSerDown.Click += new System.EventHandler(this.btnMoveSerDown_Click);
            // 
            // btnMoveSerUp
            // 
            this.btnMoveSerUp.ImageIndex = 0;
            this.btnMoveSerUp.ImageList = this.ilArrowButtons;
            this.btnMoveSerUp.Location = new System.Drawing.Point(116, 4);
            this.btnMoveSerUp.Name = "btnMoveSerUp";
            this.btnMoveSerUp.Size = new System.Drawing.Size(20, 20);
            this.btnMoveSerUp.TabIndex = 4;
            this.btnMoveSerUp.Text = "";
            this.btnMoveSerUp.Click += new System.EventHandler(this.btnMoveSerUp_Click);
            // 
            // btnRemSer
            // 
            this.btnRemSer.Location = new System.Drawing.Point(96, 132);
            this.btnRemSer.Name = "btnRemSer";
            this.btnRemSer.Size = new System.Drawing.Size(56, 20);
            this.btnRemSer.TabIndex = 7;
            this.btnRemSer.Text = "Remove";
            this.btnRemSer.Click += new System.EventHandler(this.btnRemSer_Click);
            // 
            // btnAddSer
            // 
            this.btnAddSer.Location = new System.Drawing.Point(16, 132);
            this.btnAddSer.Name = "btnAddSer";
            this.btnAddSer.Size = new System.Drawing.Size(56, 20);
            this.btnAddSer.TabIndex = 6;
            this.btnAddSer.Text = "Add";
            this.btnAddSer.Click += new System.EventHandler(this.btnAddSer_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "Data series";
            // 
            // lbSer
            // 
            this.lbSer.Location = new System.Drawing.Point(4, 28);
            this.lbSer.Name = "lbSer";
            this.lbSer.Size = new System.Drawing.Size(160, 95);
            this.lbSer.TabIndex = 2;
            this.lbSer.SelectedIndexChanged += new System.EventHandler(this.lbSer_SelectedIndexChanged);
            // 
            // pgSer
            // 
            this.pgSer.CommandsVisibleIfAvailable = true;
            this.pgSer.HelpVisible = false;
            this.pgSer.LargeButtons = false;
            this.pgSer.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pgSer.Location = new System.Drawing.Point(168, 4);
            this.pgSer.Name = "pgSer";
            this.pgSer.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.pgSer.Size = new System.Drawing.Size(208, 232);
            this.pgSer.TabIndex = 1;
            this.pgSer.Text = "propertyGrid1";
            this.pgSer.ToolbarVisible = false;
            this.pgSer.ViewBackColor = System.Drawing.SystemColors.Window;
            this.pgSer.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.pgSer.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgSer_PropertyValueChanged);
            // 
            // tpView
            // 
            this.tpView.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.chPreview,
                                                                                 this.tabControl2,
                                                                                 this.tvElements});
            this.tpView.Location = new System.Drawing.Point(4, 22);
            this.tpView.Name = "tpView";
            this.tpView.Size = new System.Drawing.Size(376, 238);
            this.tpView.TabIndex = 1;
            this.tpView.Text = "View";
            this.tpView.Visible = false;
            // 
            // chPreview
            // 
            this.chPreview.BackColor = System.Drawing.Color.White;
            this.chPreview.Location = new System.Drawing.Point(180, 4);
            this.chPreview.Name = "chPreview";
            this.chPreview.Size = new System.Drawing.Size(192, 232);
            this.chPreview.TabIndex = 6;
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.tabPage1,
                                                                                      this.tabPage2});
            this.tabControl2.Location = new System.Drawing.Point(0, 60);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(176, 176);
            this.tabControl2.TabIndex = 5;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.cbCompass,
                                                                                   this.tbText,
                                                                                   this.cbVisible});
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(168, 150);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Text";
            // 
            // cbCompass
            // 
            this.cbCompass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCompass.Items.AddRange(new object[] {
                                                           "North",
                                                           "South",
                                                           "East",
                                                           "West"});
            this.cbCompass.Location = new System.Drawing.Point(92, 12);
            this.cbCompass.MaxDropDownItems = 4;
            this.cbCompass.Name = "cbCompass";
            this.cbCompass.Size = new System.Drawing.Size(72, 21);
            this.cbCompass.TabIndex = 3;
            this.cbCompass.SelectedIndexChanged += new System.EventHandler(this.cbCompass_SelectedIndexChanged);
            // 
            // tbText
            // 
            this.tbText.Location = new System.Drawing.Point(4, 44);
            this.tbText.Multiline = true;
            this.tbText.Name = "tbText";
            this.tbText.Size = new System.Drawing.Size(160, 48);
            this.tbText.TabIndex = 1;
            this.tbText.Text = "";
            this.tbText.WordWrap = false;
            this.tbText.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // cbVisible
            // 
            this.cbVisible.Location = new System.Drawing.Point(4, 8);
            this.cbVisible.Name = "cbVisible";
            this.cbVisible.Size = new System.Drawing.Size(72, 24);
            this.cbVisible.TabIndex = 2;
            this.cbVisible.Text = "Visible";
            this.cbVisible.CheckedChanged += new System.EventHandler(this.cbVisible_CheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.pgStyle});
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(168, 150);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Style";
            // 
            // pgStyle
            // 
            this.pgStyle.CommandsVisibleIfAvailable = true;
            this.pgStyle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgStyle.HelpVisible = false;
            this.pgStyle.LargeButtons = false;
            this.pgStyle.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pgStyle.Name = "pgStyle";
            this.pgStyle.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.pgStyle.Size = new System.Drawing.Size(168, 150);
            this.pgStyle.TabIndex = 3;
            this.pgStyle.Text = "propertyGrid1";
            this.pgStyle.ToolbarVisible = false;
            this.pgStyle.ViewBackColor = System.Drawing.SystemColors.Window;
            this.pgStyle.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.pgStyle.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgStyle_PropertyValueChanged);
            // 
            // tvElements
            // 
            this.tvElements.HideSelection = false;
            this.tvElements.ImageIndex = -1;
            this.tvElements.Location = new System.Drawing.Point(0, 4);
            this.tvElements.Name = "tvElements";
            this.tvElements.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
                                                                                   new System.Windows.Forms.TreeNode("Header"),
                                                                                   new System.Windows.Forms.TreeNode("Footer"),
                                                                                   new System.Windows.Forms.TreeNode("Legend")});
            this.tvElements.SelectedImageIndex = -1;
            this.tvElements.Size = new System.Drawing.Size(176, 52);
            this.tvElements.TabIndex = 0;
            this.tvElements.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvElements_AfterSelect);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.tpGallery,
                                                                                      this.tpData,
                                                                                      this.tpView});
            this.tabControl1.ItemSize = new System.Drawing.Size(44, 18);
            this.tabControl1.Location = new System.Drawing.Point(4, 6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(384, 264);
            this.tabControl1.TabIndex = 15;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tbInfo
            // 
            this.tbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.tbInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbInfo.Location = new System.Drawing.Point(8, 280);
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.ReadOnly = true;
            this.tbInfo.Size = new System.Drawing.Size(376, 13);
            this.tbInfo.TabIndex = 17;
            this.tbInfo.TabStop = false;
            this.tbInfo.Text = "textBox1";
            // 
            // ilLine
            // 
            this.ilLine.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilLine.ImageSize = new System.Drawing.Size(64, 64);
            this.ilLine.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLine.ImageStream")));
            this.ilLine.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilBar
            // 
            this.ilBar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilBar.ImageSize = new System.Drawing.Size(64, 64);
            this.ilBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilBar.ImageStream")));
            this.ilBar.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilArea
            // 
            this.ilArea.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilArea.ImageSize = new System.Drawing.Size(64, 64);
            this.ilArea.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilArea.ImageStream")));
            this.ilArea.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilPie
            // 
            this.ilPie.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilPie.ImageSize = new System.Drawing.Size(64, 64);
            this.ilPie.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPie.ImageStream")));
            this.ilPie.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilStock
            // 
            this.ilStock.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilStock.ImageSize = new System.Drawing.Size(64, 64);
            this.ilStock.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilStock.ImageStream")));
            this.ilStock.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilPolar
            // 
            this.ilPolar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilPolar.ImageSize = new System.Drawing.Size(64, 64);
            this.ilPolar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilPolar.ImageStream")));
            this.ilPolar.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilArrowButtons
            // 
            this.ilArrowButtons.ImageSize = new System.Drawing.Size(11, 11);
            this.ilArrowButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilArrowButtons.ImageStream")));
            this.ilArrowButtons.TransparentColor = System.Drawing.Color.White;
            // 
            // ChartWizard
            // 
            this.ClientSize = new System.Drawing.Size(392, 343);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.tbInfo,
                                                                          this.btnApply,
                                                                          this.tabControl1,
                                                                          this.panel1,
                                                                          this.btnCancel,
                                                                          this.btnNext,
                                                                          this.btnBack});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = true;
            this.MinimizeBox = false;
            this.Name = "ChartWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Chart Properties";
            this.ShowIcon = false;
            this.tpGallery.ResumeLayout(false);
            this.tpData.ResumeLayout(false);
            this.tpView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chPreview)).EndInit();
            this.tabControl2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// The image swap must happen before updateInfo, because updateProps reads the subtype from
		/// the image marker.
		/// </summary>
		private void lvSubtypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			updateSelection((System.Windows.Forms.ListView)sender);
			updateInfo();
            SetApplyState();
		}

		/// <summary>
		/// Picking a type rebuilds the subtype icons from that type's image list, which drops the
		/// previous subtype marker. When the row is deselected, the marker is cleared by hand so no
		/// stale subtype stays selected.
		/// </summary>
		private void lvTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lvTypes.SelectedIndices.Count != 0) 
			{
				switch (lvTypes.SelectedIndices[0])
				{
					case 0: // Line
						lvSubtypes.SmallImageList = ilLine;
						initItems(lvSubtypes, ilLine);
						break;
					case 1: // XY Plot
						lvSubtypes.SmallImageList = ilXY;
						initItems(lvSubtypes, ilXY);
						break;
					case 2: // Bar
						lvSubtypes.SmallImageList = ilBar;
						initItems(lvSubtypes, ilBar);
						break;
					case 3: // Area
						lvSubtypes.SmallImageList = ilArea;
						initItems(lvSubtypes, ilArea);
						break;
					case 4: // Pie
						lvSubtypes.SmallImageList = ilPie;
						initItems(lvSubtypes, ilPie);
						break;
					case 5: // Stock
						lvSubtypes.SmallImageList = ilStock;
						initItems(lvSubtypes, ilStock);
						break;
					case 6: // Polar/Radar
						lvSubtypes.SmallImageList = ilPolar;
						initItems(lvSubtypes, ilPolar);
						break;
				}
			}
			else
			{
				if (lvSubtypes.SelectedIndices.Count > 0)
				{
					lvSubtypes.Items[lvSubtypes.SelectedIndices[0]].Selected = false;
				}
				for (int i = 0; i < lvSubtypes.Items.Count; i++)
				{
					lvSubtypes.Items[i].ImageIndex = i;
				}

			}
			updateInfo();
            SetApplyState();
		}

		/// <summary>
		/// Outside the gallery tab, the selection is matched again from the real chart, so the
		/// entry applied is the one that matches m_chart's current state.
		/// </summary>
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			if (!this.tpGallery.Equals(tabControl1.SelectedTab))
			{
				if (lvTypes.SelectedIndices.Count > 0)
				{
					lvTypes.Items[lvTypes.SelectedIndices[0]].Selected = false;
				}
				findInGallery();
			}

			m_chart.StartBatchUpdate();
            
			updateProps();

			if (props != null)
				props.ApplyTo(m_chart);

			updateViewToChart();
            // Clearing the flag also re-evaluates the Apply button, which disables it unless other
            // differences remain.
            changed = false;

            // When this block runs on a non-web chart, a fresh image replaces the old one and
            // Repaint is switched on and then off again. On a web chart the batch started above is
            // ended instead.
            if (sender != this.btnNext)
            {
                if (!m_chart.m_isWeb)
                {
                    if (m_img != null)
                    {
                        m_img.Dispose();
                        m_img = null;
                    }
                    m_img = m_chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);
                    m_chart.Repaint = true;
                    m_chart.Repaint = false;
                }
                else
                {
                    m_chart.EndBatchUpdate();
                }
            }
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			if (!wizard_mode) 
				return;
			currentTab--;
			updatePages();
		}

		/// <summary>
		/// In property-page mode Next is the OK button: it applies first, and then its DialogResult
		/// OK closes the form.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if (!wizard_mode) 
			{
				btnApply_Click(btnApply, e);
				return;
			}
			// No bound is checked here; updatePages disables Next on the last page.
			currentTab++;
			updatePages();
		}

		private void tvElements_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			updateViewPage();
		}

		private void cbVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			updatePreview();
		}

		private void tbText_TextChanged(object sender, System.EventArgs e)
		{
			updatePreview();
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			prepareTab();
		}

		private void cbCompass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			updatePreview();
		}

		private void lbSer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lbSer.SelectedIndex != -1)
			{
				// pgSer edits the series object itself, so grid changes reach the real chart at
				// once.
				pgSer.SelectedObject = m_chart.ChartGroups[0].ChartData.SeriesList[lbSer.SelectedIndex];
				btnRemSer.Enabled = true;
			}
			else
			{
				btnRemSer.Enabled = false;
			}
		}

		private void btnMoveSerUp_Click(object sender, System.EventArgs e)
		{
			// The selected series is removed and inserted one place earlier; SelectedIndex still
			// holds the old position because the list is not rebuilt until prepareTab. With the
			// series at 2, it is reinserted at 1 and the selection moves to 1.
			if (lbSer.SelectedIndex != -1 && lbSer.SelectedIndex > 0)
			{
				ChartDataSeriesCollection ss = m_chart.ChartGroups[0].ChartData.SeriesList;
				ChartDataSeries s = ss[lbSer.SelectedIndex];
				ss.RemoveAt(lbSer.SelectedIndex);
				ss.Insert(lbSer.SelectedIndex-1, s);
                lbSer.SelectedIndex = lbSer.SelectedIndex - 1;
				prepareTab();
                changed = true;
			}
		}

		private void btnMoveSerDown_Click(object sender, System.EventArgs e)
		{
			// The insert happens after the removal, so old index + 1 puts the series after its
			// neighbour: moving A in [A,B,C] gives [B,A,C].
			if (lbSer.SelectedIndex != -1 && lbSer.SelectedIndex < lbSer.Items.Count-1)
			{
                ChartDataSeriesCollection ss = m_chart.ChartGroups[0].ChartData.SeriesList;
                ChartDataSeries s = ss[lbSer.SelectedIndex];
                ss.RemoveAt(lbSer.SelectedIndex);
                ss.Insert(lbSer.SelectedIndex + 1, s);
                lbSer.SelectedIndex = lbSer.SelectedIndex + 1;
				prepareTab();
                changed = true;
            }
		}

		private void btnAddSer_Click(object sender, System.EventArgs e)
		{
			// prepareTab rebuilds the list and keeps the previous selection position, clamped to
			// the new count.
			m_chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();			
			prepareTab();
            changed = true;
		}

		private void btnRemSer_Click(object sender, System.EventArgs e)
		{
			if (lbSer.SelectedIndex != -1)
			{
				// The list is rebuilt and the selection clamped: removing the last of 3 series at
				// index 2 leaves 2 series with index 1 selected.
				m_chart.ChartGroups[0].ChartData.SeriesList.RemoveAt(lbSer.SelectedIndex);			
				prepareTab();
                changed = true;
            }
		}

		private void pgSer_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
            changed = true;
            // A new label is written into the list entry directly, without rebuilding the list
            // through prepareTab.
            if (e.ChangedItem.Label.Equals("Label") && this.lbSer.SelectedIndex != -1)
                lbSer.Items[lbSer.SelectedIndex] = e.ChangedItem.Value.ToString();
		}

		private void pgStyle_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			changed = true;
		}

        private void pgSpecialData_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            changed = true;
        }

    }
}
