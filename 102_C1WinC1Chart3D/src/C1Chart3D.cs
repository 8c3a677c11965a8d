using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using C1.Win.C1ChartBase;
using C1.Win.Themes.Shared;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1Chart3D), "C1Chart3D.png")]
	[LicenseProvider]
	[C1Description("Represents a charting control that can render various types of 3D charts.")]
	[Designer(typeof(ChartDesigner))]
	public class C1Chart3D : baseChart, IC1ThemeControl
	{
		private System.ComponentModel.Container components;
		private Chart3DLabels m_labels;
		private Chart3DGroups m_groups;
		private Style _chartStyle;
		private Style _areaStyle;
		private Style _headerStyle;
		private Style _footerStyle;
		private Style _legendStyle;
		private Style _labelStyle;
		private Title m_headerTitle;
		private Title m_footerTitle;
		internal C1.Win.C1ChartBase.baseLicenseHandler m_license;
		internal bool m_excludeDataPersistence;
		private bool inWizard;

		internal baseStyleContext StyleContext
		{
			get
			{
				return m_styles;
			}
			set
			{
				// Each wrapper Style is re-pointed at the style from the new context, so
				// references handed out earlier through Style, AreaStyle and the others keep
				// working. The handler is removed before setStyle and added again after it, so
				// setStyle raises no StyleChanged on this control and the handler is never
				// attached twice.
				m_styles = value;
				m_ctrlStyle.StyleChanged -= new baseChartStyleEventHandler(OnStyleChanged);
				m_ctrlStyle.setStyle(m_styles.GetStyle("Control"));
				_chartStyle._style = m_ctrlStyle;
				m_ctrlStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);
				
				m_areaStyle.setStyle(m_styles.GetStyle("Area"));
				_areaStyle._style = m_areaStyle;
				ChartArea.setStyle(m_areaStyle);

				m_footerStyle.setStyle(m_styles.GetStyle("Footer"));
				_footerStyle._style = m_footerStyle;
				m_footer.setStyle(m_footerStyle);

				m_headerStyle.setStyle(m_styles.GetStyle("Header"));
				_headerStyle._style = m_headerStyle;
				m_header.setStyle(m_headerStyle);

				m_legendStyle.setStyle(m_styles.GetStyle("Legend"));
				_legendStyle._style = m_legendStyle;
				Legend.setStyle(m_legendStyle);

				m_labels.setDefaultStyle(m_styles.GetStyle("LabelStyleDefault"));
				_labelStyle._style = m_labels.DefaultLabelStyle;
			}
		}

		private void initChart3D()
        {
			
			// create objects
			m_groups = new Chart3DGroups(this);
			// The area and legend are built from m_areaStyle and m_legendStyle before the wrapper
			// Styles below are created around the same objects.
			m_chartarea = new Chart3DArea(m_areaStyle, this);
			m_legend = new Chart3DLegend(m_legendStyle, this);
			m_labels = new Chart3DLabels(this);
			
			// create Styles
			_chartStyle = new Style(m_ctrlStyle);
			_areaStyle = new Style(m_areaStyle);
			_headerStyle = new Style(m_headerStyle);
			_footerStyle = new Style(m_footerStyle);
			_legendStyle = new Style(m_legendStyle);
			_labelStyle = new Style(m_labels.DefaultLabelStyle);

			// create titles
			m_headerTitle = new Title(base.Header);
			m_footerTitle = new Title(base.Footer);

			// create the property bag
			m_bag = new Chart3DPropBag(this);
			// Drops any cached Interaction so the next read of the Interaction property builds a
			// new one tied to the new chart area's View.
			if (m_interaction != null)
			{
				m_interaction = null;
			}
		}
		
        public override void Reset()
        {
            // The batch keeps Reset, the rebuild and the data refresh from redrawing in between.
            StartBatchUpdate();
            base.Reset();
            // base.Reset runs first; initChart3D then recreates the groups, area, legend, labels
            // and style wrappers, so objects taken from the old properties are no longer the live
            // ones.
            initChart3D();
            if (ChartGroups != null && ChartGroups.Group0 != null)
            {
                ChartGroups.Group0.RefreshData();
            }
            EndBatchUpdate();
        }

		public C1Chart3D()
		{
			// check license
			if (!Assembly.GetCallingAssembly().Equals(Assembly.GetExecutingAssembly()))
			{
				m_license = new baseLicenseHandler();
				m_license.CheckLicense(typeof(C1Chart3D), this);
			}
			else
			{
				m_license = new baseLicenseHandler(false);
			}

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// create instance variables
			initChart3D();
		}

		// Used in COM environment instead of here-above constructor
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected C1Chart3D(string info)
			: base(info)
		{
			// COM path: the license is built from the info string and checked against the caller's
			// assembly.
			m_license = new baseLicenseHandler(info);
			m_license.CheckLicense(typeof(C1Chart3D), this, Assembly.GetCallingAssembly());

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// create instance variables
			initChart3D();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		public void Dispose()
		{
			// dispose of license
			m_license.Dispose();

			// components is never assigned by the empty InitializeComponent, so this branch only
			// runs if a container is supplied.
			if (components != null)
			{
				components.Dispose();
			}

			base.Dispose();
		}

		// make sure that we have a default group and data
		// if there are no groups (this is for databinding)
		public override void EndInit()
		{
			base.EndInit();
			// A chart dropped in the designer with no groups gets one group with sample data so it
			// has something to show. At runtime an empty chart stays empty.
			if (DesignMode
				&& m_groups.ChartGroupsCollection.Count == 0)
			{
				m_groups.ChartGroupsCollection.initDefaultGroup();
				m_groups[0].ChartData.initDefaultData();
			}
		}

		// make sure that we have a default group and data
		// if there are no groups (this is for databinding)
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Also sets the default look. EndInit does not, so only a newly created design-time
			// control gets it.
			if (DesignMode
				&& m_groups.ChartGroupsCollection.Count == 0)
			{
				m_groups.ChartGroupsCollection.initDefaultGroup();
				m_groups[0].ChartData.initDefaultData();
				// when we created a control in design mode,
				// set the default chart design
				SetDefaultChart(false);
			}
		}

		/// <summary>
		/// With initdata true the default group and data are created again, even if groups already
		/// exist. The style defaults below are applied in both cases, inside one batch update.
		/// </summary>
		protected internal void SetDefaultChart(bool initdata)
		{
			StartBatchUpdate();
			
			if (initdata)
			{
				// initialize charts data
				m_groups.ChartGroupsCollection.initDefaultGroup();
				m_groups[0].ChartData.initDefaultData();
			}

			// set the backcolor of control
			if (m_isWeb)
				BackColor = System.Drawing.SystemColors.Window;
			else
			{
				ChartArea.Style.BackColor = SystemColors.Window;
			}

			// don't show header/footer
			Header.Visible = false;
			Footer.Visible = false;

			// set default colors and appearance
			ChartArea.Style.ForeColor = System.Drawing.SystemColors.ControlDarkDark;

			// give the chart area a border by default
			ChartArea.Style.Border.BorderStyle = BorderStyleEnum.Solid;
			ChartArea.Style.Border.Color = SystemColors.ControlDark;
			ChartArea.Style.Border.Rounding.All = 10;

			// give the control a border by default
			this.Style.Border.BorderStyle = BorderStyleEnum.Solid;
			this.Style.Border.Thickness = 1;
			this.Style.Border.Color = SystemColors.ControlDark;

			// elevation colors
			Chart3DElevation el = ChartGroups[0].Elevation;
			el.MeshBottomColor = Color.DarkBlue;
			el.MeshTopColor = Color.DarkRed;
			el.ShadedBottomColor = Color.LightBlue;
			el.ShadedTopColor = Color.MistyRose;

			// set the defaults back to rainbow
			ChartGroups.ContourStyles.ColorSet = ColorSetEnum.RevRainbow;

			EndBatchUpdate();
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.
		/// </summary>
		[DefaultValue(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		[C1Description("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
		[Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently.")]
		public bool UseAntiAlias
		{
            get { return base.UseAntiAlias; }
            set { base.UseAntiAlias = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).")]
		public bool UseAntiAliasedText
		{
			get { return base.UseAntiAliasedText; }
			set { base.UseAntiAliasedText = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).")]
		public bool UseAntiAliasedGraphics
		{
			get { return base.UseAntiAliasedGraphics; }
			set { base.UseAntiAliasedGraphics = value; }
		}

		internal bool ShowWarningBox
		{
			get
			{
				// True while any wizard or properties dialog from this control is open, as well as
				// in design mode.
				return DesignMode || inWizard;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to render the chart with grayscale instead of color.
		/// </summary>
		[DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets a value indicating whether to render the chart with grayscale instead of color.")]
		public bool UseGrayscale
		{
			get { return base.UseGrayscale; }
			set { base.UseGrayscale = value; }
		}

		//-------------------------------------------------------------------
		//
		// Draw
		//
		//-------------------------------------------------------------------
		public override void Draw(Graphics g, Rectangle r)
		{
			// Checks legend and list visibility.
			Legend.UpdateVisibility();

            // Slightly adjust rounding.
            bool adjustRect = (r.X != 0 || r.Y != 0);
            Point pt = Point.Empty;
            if (adjustRect)
            {
                pt = r.Location; // store rect pos
                g.TranslateTransform(r.X, r.Y);
                r.X = 0; r.Y = 0;
            }
            
			// do the actual drawing
			base.Draw(g, r);

			// draw the labels
			if (ChartArea.View.Interaction != null)
			{
				// During an interactive drag, labels are drawn only when the preview method is
				// PreviewFull.
				if (!ChartArea.View.Interaction.IsCapture ||
					ChartArea.View.PreviewMethod == PreviewMethodEnum.PreviewFull)
				{
					// OnLayoutLabels is raised before each label draw, so handlers can move labels
					// for the current layout.
					if (HasLayoutLabels)
					{
						OnLayoutLabels(EventArgs.Empty);
					}
					m_labels.DrawLabels(g, r);
				}
			}

			// draw nag text
			string msg = null;
			// A web evaluation message takes precedence over m_externalNagMsg. If neither is set,
			// no text is drawn.
			if (m_license.IsWeb && m_license.IsEval)
			{
				msg = C1Localizer.GetString("This image was generated\nby an evaluation version\nof VelteNor C1Chart");
			}
			if (msg == null && m_externalNagMsg != null)
			{
				msg = m_externalNagMsg;
			}
			if (msg != null)
			{
				this.drawNagText(g, msg, r.Size);
			}

			// width adjusted? revert transform.
            if (adjustRect && !pt.IsEmpty)
                g.TranslateTransform(-pt.X, -pt.Y);
		}

		private void InitializeComponent()
		{
		}

		/// <summary>
		/// A value indicating whether the chart should redraw itself when made valid.
		/// </summary>
		[C1Category("Behavior"), Browsable(true), DefaultValue(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("Gets or sets permission to allow the chart to redraw itself"),
		RefreshProperties(RefreshProperties.Repaint)]
		public bool Repaint
		{
			get
			{
				return m_allowInvalidate;
			}
			set
			{
				m_allowInvalidate = value;
				// Turning repaint on also clears any pending batch-update count, which ends an
				// unbalanced StartBatchUpdate early. Turning it off leaves the count alone.
				if (value)
				{
					m_batchUpdateCount = 0;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Chart area object.
		/// </summary>
		[C1Category("Misc"),
		C1Description("Gets the control chart area object"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		new public Chart3DArea ChartArea
		{
			get { return (Chart3DArea)base.ChartArea; }
		}

		/// <summary>
		/// Legend object.
		/// </summary>
		[C1Category("Titles"),
		C1Description("Gets the control legend object"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		new public Chart3DLegend Legend
		{
			get { return (Chart3DLegend)base.Legend; }
		}

		/// <summary>
		/// Labels ChartObject.
		/// </summary>
		[C1Category("Misc"),
		C1Description("Gets the control chart labels object"),
		Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DLabels ChartLabels
		{
			get
			{
				return m_labels;
			}
		}

		/// <summary>
		/// Groups ChartObject.
		/// </summary>
		[C1Category("Misc"),
		C1Description("Gets the control chart groups object"),
		Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Chart3DGroups ChartGroups
		{
			get
			{
				return m_groups;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[C1Category("Styles")]
		internal new baseChartStyle baseStyle
		{
			get
			{
				return base.Style;
			}
		}

		/// <summary>
		/// Gets the chart style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Gets the chart style"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)]
		public Style Style
		{
			get
			{
				return _chartStyle;
			}
		}

		/// <summary>
		/// Gets the legend style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Gets the legend style"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)]
		public Style LegendStyle
		{
			get
			{
				return _legendStyle;
			}
		}

		/// <summary>
		/// Gets the footer style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Gets the footer style"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)]
		public Style FooterStyle
		{
			get
			{
				return _footerStyle;
			}
		}

		/// <summary>
		/// Gets the header style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Gets the header style"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)]
		public Style HeaderStyle
		{
			get
			{
				return _headerStyle;
			}
		}

		/// <summary>
		/// Gets the default label style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Gets the default label style"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)]
		public Style DefaultLabelStyle
		{
			get
			{
				return _labelStyle;
			}
		}

		/// <summary>
		/// Gets the chart area style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Gets the chart area style"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)]
		public Style AreaStyle
		{
			get
			{
				return _areaStyle;
			}
		}

		/// <summary>
		/// Header object.
		/// </summary>
		[C1Category("Titles"),
		C1Description("Gets the control header object"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		new public Title Header
		{
			get { return m_headerTitle; }
		}

		/// <summary>
		/// Footer object.
		/// </summary>
		[C1Category("Titles"),
		C1Description("Gets the control footer object"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		new public Title Footer
		{
			get { return m_footerTitle; }
		}

		/// <summary>
		/// Saves the C1Chart3D object to an XML file
		/// </summary>
		public void SaveChartToFile(String filename)
		{
			m_bag.SaveToFile(filename);
		}

		/// <summary>
		/// Returns an XML string of the C1Chart3D object
		/// </summary>
		public override String SaveChartToString()
		{
			return m_bag.Save();
		}

		public  String SaveChartToString(bool formatting)
		{
			return m_bag.Save(formatting);
		}

		/// <summary>
		/// Loads the C1Chart3D object with the specified file
		/// </summary>
		public void LoadChartFromFile(String filename)
		{
			m_bag.LoadFromFile(filename);
		}
		

		/// <summary>
		/// Loads the C1Chart3D object with the specified XML string
		/// </summary>
		public override void LoadChartFromString(string s)
		{
			m_bag.Load(s);
		}

		/// <summary>
		/// Saves a C1Chart3D chart template to an XML file.
		/// </summary>
		public void SaveChartTemplateToFile(String filename)
		{
			// The flag is read during serialization to leave data out. It is cleared whether or
			// not the save succeeds, so later full saves still include data.
			m_excludeDataPersistence = true;
			try
			{
				m_bag.SaveToFile(filename);
			}
			finally
			{
				m_excludeDataPersistence = false;
			}
		}

		/// <summary>
		/// Saves your C1Chart3D chart template to an XML string
		/// </summary>
		public string SaveChartTemplateToString()
		{
			return SaveChartTemplateToString(false);
		}

		public string SaveChartTemplateToString(bool formatting)
		{
			// The flag must be set only for the duration of the save, also when Save throws.
			m_excludeDataPersistence = true;
			try
			{
				return m_bag.Save(formatting);
			}
			finally
			{
				m_excludeDataPersistence = false;
			}
		}
		/// <summary>
		/// Loads your C1Chart3D chart template with the specified XML file.
		/// </summary>
		public void LoadChartTemplateFromFile(String filename)
		{
			// save data
			Chart3DGroup g = m_groups.Group0;
			Chart3DData d = g.ChartData;
			g.ChartData = null;

			// load
			m_excludeDataPersistence = true;
			try
			{
				m_bag.LoadFromFile(filename);
			}
			finally
			{
				m_excludeDataPersistence = false;

				// reset data
				Chart3DGroup g2 = m_groups.Group0;
				// The contour keeps its own reference to the data, so it is set and notified
				// separately before the group refreshes.
				g2.ChartData = d;
				g2.Contour.Data = d;
				g2.Contour.NotifyChanges();
				g2.RefreshData();
			}
		}
		
		/// <summary>
		/// Loads your C1Chart3D chart template with an XML string.
		/// </summary>
		public void LoadChartTemplateFromString(string s)
		{
			// save data
			Chart3DGroup g = m_groups.Group0;
			Chart3DData d = g.ChartData;
			g.ChartData = null;

			// load
			m_excludeDataPersistence = true;
			try
			{
				m_bag.Load(s);
			}
			finally
			{
				m_excludeDataPersistence = false;

				// reset data
				Chart3DGroup g2 = m_groups.Group0;
				g2.ChartData = d;
				g2.Contour.Data = d;
				g2.Contour.NotifyChanges();
				g2.RefreshData();
			}
		}

		/// <summary>
		/// Returns the control as an image
		/// </summary>
		public Image GetImage()
		{
			return base.GetImage();
		}

		/// <summary>
		/// Returns the control as an image
		/// </summary>
		public Image GetImage(Size sz)
		{
			return base.GetImage(sz);
		}

		/// <summary>
		/// Returns the control as an image
		/// </summary>
		public Image GetImage(ImageFormat imgFmt, Size sz)
		{
			return base.GetImage(imgFmt, sz);
		}

		/// <summary>
		/// Returns the control as an image
		/// </summary>
		public Image GetImage(ImageFormat imgFmt)
		{
			return base.GetImage(imgFmt);
		}

		public Metafile GetMetafile(Size sz, EmfType emfType)
		{
			return base.GetMetafile(sz, emfType);
		}

		public Metafile GetMetafile(Size sz)
		{
			return base.GetMetafile(sz, EmfType.EmfPlusDual);
		}

		public Metafile GetMetafile()
		{
			return base.GetMetafile(this.Size, EmfType.EmfPlusDual);
		}

		/// <summary>
		/// Saves the control chart image to a file stream
		/// </summary>
		public void SaveImage(System.IO.Stream stream, ImageFormat imgFmt, Size sz)
		{
			base.SaveImage(stream, imgFmt, sz);
		}

		/// <summary>
		/// Saves the control chart image to a file stream
		/// </summary>
		public void SaveImage(System.IO.Stream stream, ImageFormat imgFmt)
		{
			base.SaveImage(stream, imgFmt);
		}

		/// <summary>
		/// Saves the control chart image to a byte array
		/// </summary>
		public void SaveImage(ref byte[] byteArray, ImageFormat imgFmt, Size sz)
		{
			base.SaveImage(ref byteArray, imgFmt, sz);
		}

		/// <summary>
		/// Saves the control chart image to a byte array
		/// </summary>
		public void SaveImage(ref byte[] byteArray, ImageFormat imgFmt)
		{
			base.SaveImage(ref byteArray, imgFmt);
		}

		/// <summary>
		/// Saves the control chart image to base 64 string.
		/// </summary>
		public void SaveImage(ImageFormat imgFmt, Size sz)
		{
			base.SaveImage(imgFmt, sz);
		}

		/// <summary>
		/// Saves the control chart image to base 64 string.
		/// </summary>
		public void SaveImage(ImageFormat imgFmt)
		{
			base.SaveImage(imgFmt);
		}

		/// <summary>
		/// Saves the control chart image to a file
		/// </summary>
		public void SaveImage(String filename, ImageFormat imgFmt, Size sz)
		{
			base.SaveImage(filename, imgFmt, sz);
		}

		/// <summary>
		/// Saves the control chart image to a file
		/// </summary>
		public void SaveImage(String filename, ImageFormat imgFmt)
		{
			base.SaveImage(filename, imgFmt);
		}

		/// <summary>
		/// Print the chart.
		/// </summary>
		public void PrintChart(PrintScaleEnum scaling, System.Drawing.Rectangle r, System.Drawing.Printing.PageSettings ps, bool bitmap)
		{
			base.PrintChart((C1.Win.C1ChartBase.PrintScaleEnum)scaling, r, ps, bitmap);
		}

		/// <summary>
		///  Print the chart.
		/// </summary>
		public void PrintChart(PrintScaleEnum scaling, System.Drawing.Rectangle r, System.Drawing.Printing.PageSettings ps)
		{
			base.PrintChart((C1.Win.C1ChartBase.PrintScaleEnum)scaling, r, ps);
		}

		/// <summary>
		///  Print the chart.
		/// </summary>
		public void PrintChart(PrintScaleEnum scaling, System.Drawing.Rectangle r)
		{
			base.PrintChart((C1.Win.C1ChartBase.PrintScaleEnum)scaling, r);
		}

		/// <summary>
		/// Print the chart.
		/// </summary>
		public void PrintChart(PrintScaleEnum scaling)
		{
			base.PrintChart((C1.Win.C1ChartBase.PrintScaleEnum)scaling);
		}

		/// <summary>
		/// Called from within the main application when
		/// the print dialog button is selected.
		/// Display a Print Dialog box.
		/// </summary>
		public override void PrintChart()
		{
			base.PrintChart();
		}

		/// <summary>
		/// Called from within the main application when
		/// the page setup button is selected.
		/// Display a Page Setup dialog box
		/// </summary>
		public override void PageSetup()
		{
			base.PageSetup();
		}

		/// <summary>
		/// Called from within the main application when
		/// the print setup button is selected.
		/// Display a Print Setup dialog box
		/// </summary>
		public override void PrintSetup()
		{
			base.PrintSetup();
		}

		// Winforms (only) wizard support
		public DialogResult ShowWizard()
		{
			// The finally block clears inWizard even if the wizard throws, so ShowWarningBox does
			// not stay true.
			inWizard = true;
			try
			{
				return Chart3DWizard.RunWizard(this);
			}
			finally
			{
				inWizard = false;
			}
		}

		// VS Integration (used by designer)
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public DialogResult ShowWizard(System.ComponentModel.Design.IDesigner designer)
		{
			inWizard = true;
			try
			{
				return Chart3DWizard.RunWizard(this, designer);
			}
			finally
			{
				inWizard = false;
			}
		}

		// Winforms (only) Chart properties support
		// VS Integration (used by designer)
		public DialogResult ShowProperties()
		{
			inWizard = true;
			try
			{
				// An empty rectangle is passed because this overload has no caller-supplied dialog
				// bounds.
				Rectangle rect = Rectangle.Empty;
				return Chart3DWizard.RunProps(this, ref rect);
			}
			finally
			{
				inWizard = false;
			}
		}

		public DialogResult ShowProperties(ref Rectangle rect)
		{
			inWizard = true;
			try
			{
				return Chart3DWizard.RunProps(this, ref rect);
			}
			finally
			{
				inWizard = false;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public DialogResult ShowProperties(System.ComponentModel.Design.IDesigner designer)
		{
			inWizard = true;
			try
			{
				return Chart3DWizard.RunProps(this, designer);
			}
			finally
			{
				inWizard = false;
			}
		}

		public bool SaveLocalizations(string LocalizationFile)
		{
			return C1Localizer.SaveLocalizations(LocalizationFile);
		}

		public bool SaveLocalizations(Stream stream)
		{
			return C1Localizer.SaveLocalizations(stream);
		}

		public bool SaveLocalizations(out byte[] byteArray)
		{
			return C1Localizer.SaveLocalizations(out byteArray);
		}

		public bool LoadLocalizations(string LocalizationFile)
		{
			return C1Localizer.LoadLocalizations(LocalizationFile);
		}

		public bool LoadLocalizations(Stream stream)
		{
			return C1Localizer.LoadLocalizations(stream);
		}

		public bool LoadLocalizations(byte[] byteArray)
		{
			return C1Localizer.LoadLocalizations(byteArray);
		}

		/// <summary>
		/// Gets the Assembly File Version of the Chart as a string.
		/// </summary>
		[C1Category("Version Information"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the Assembly File Version of the Chart as a string")]
		public string AssemblyFileVersionString
		{
			get { return getAssemblyFileVersionString(); }
		}

		/// <summary>
		/// Gets the Assembly Version of the Chart as a string.
		/// </summary>
		[C1Category("Version Information"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the Assembly Version of the Chart as a string")]
		public string AssemblyVersionString
		{
			get { return getAssemblyVersionString(); }
		}
		#region Added for a demo in the Channel9 Video.
		internal bool IsDesign
		{
			get { return DesignMode; }
		}
		#endregion
	
		protected override void OnResize(EventArgs e)
		{
			// Marks the view to recompute its geometry at the next draw, before the base resize
			// handling runs.
			if (ChartArea != null && ChartArea.View != null)
				ChartArea.View.bRecalc = true;
			base.OnResize(e);
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new C1Chart3DAccessibleObject(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class C1Chart3DAccessibleObject : C1.Win.C1ChartBase.baseChart.baseChartAccessibleObject
		{
			C1Chart3D _chart;

			public C1Chart3DAccessibleObject(C1Chart3D chart)
				: base(chart)
			{
				_chart = chart;
			}

			public override int GetChildCount()
			{
				if (_chart != null)
				{
					// Four fixed sections plus one child per label. This count must stay in step
					// with the switch in GetChild, or indices past the labels will map to the
					// wrong section or to null.
					int baseCounts = 0;
					// header, footer, legend and chart area
					baseCounts += 4;
					// add Chart3D children object
					baseCounts += _chart.ChartLabels.Count;

					return baseCounts;
				}
				else
					return base.GetChildCount();
			}

			public override AccessibleObject GetChild(int index)
			{
				if (index >= 0 && index < GetChildCount() && _chart != null)
				{
					int baseCounts = 0;

					// add Chart3D children object
					int chart3DCounts = _chart.ChartLabels.Count;
					if (index - baseCounts < chart3DCounts)
					{
						// Labels occupy the first child indices; header, footer, legend and chart
						// area follow them. With 3 labels, index 3 is the header and index 6 is
						// the chart area, for 7 children in all.
						Chart3DLabel label = _chart.ChartLabels[index - baseCounts];
						return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject(label.Name, label, _chart);
					}

					// add Chart3D children section
					switch (index -= baseCounts + chart3DCounts)
					{
						case 0:
							return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("Header", ((baseChart)_chart).Header, _chart);
						case 1:
							return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("Footer", ((baseChart)_chart).Footer, _chart);
						case 2:
							return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("Legend", _chart.Legend, _chart);
						case 3:
							return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("ChartArea", _chart.ChartArea, _chart);
					}
				}

				return null;
			}
		}
		
		#region Theming...

		Interaction m_interaction;
		[C1Description("Gets the Interaction object."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Interaction Interaction
		{
			get
			{
				// Created on first read. If the chart area or its view does not yet exist, the
				// Interaction stays unbound to a view.
				if (m_interaction == null)
				{
					m_interaction = new Interaction();
					if (ChartArea != null && ChartArea.View != null)
					{
						m_interaction.View = ChartArea.View;
					}
				}
				return m_interaction;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false), DefaultValue("")]
		public string InteractionData
		{
			get
			{
				// Reading or writing this property creates the Interaction if it does not exist.
				return Interaction.Actions.Save();
			}
			set
			{
				Interaction.Actions.Load(value);
			}
		}

		/// <summary>
		/// Implement the C1Theme proxy interface
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// best practices: create a proxy for your theme object
			// this abstraction allows you to work with the C1.Win.Themes
			// object without actually holding a reference to the C1.Win.Themes.

			if (theme == null)
			{
				return;
			}

			// In design mode the sample data is re-created so the theme colors have series to
			// apply to.
			if (IsDesign)
			{
                //Make sure the C1Chart has default samples in order to be updated with theme colors.
                ChartGroups.Group0.ChartData.initDefaultData();
			}

			Style.ResetBackColor();
			Style.ResetFont();
			Style.ResetForeColor();
			// Make the border color transparent in order to prevent the default chart border drawn.
			Style.Border.Color = Color.Transparent;
			Style.ImageAlignment = AlignImageEnum.Center;
			// A theme always clears the background image.
			if (this.BackgroundImage != null)
			{
				BackgroundImage = null;
			}
			string path = null;
			C1.Win.Themes.Shared.C1ThemeProxy proxy = new C1.Win.Themes.Shared.C1ThemeProxy(theme);
			// apply the theme colors to the control, style, area and view and such.
			this.ApplyStyle(this, proxy, this.Style, "C1Chart\\Chart3D\\Styles\\Chart\\");
			this.ApplyStyle(this.ChartArea, proxy, this.ChartArea.Style, "C1Chart\\Chart3D\\Styles\\ChartArea\\");
			this.ApplyStyle(this.Header, proxy, this.Header.Style, "C1Chart\\Chart3D\\Styles\\Header\\");
			this.ApplyStyle(this.Footer, proxy, this.Footer.Style, "C1Chart\\Chart3D\\Styles\\Footer\\");
			this.ApplyStyle(this.Legend, proxy, this.Legend.Style, "C1Chart\\Chart3D\\Styles\\Legend\\");

			// Chart3DView
			this.ChartArea.View.BackColor = Color.Transparent;
			path = "C1Chart\\Chart3D\\Styles\\View\\BackColor";
			if (proxy.HasValue(path))
			{
				this.ChartArea.View.BackColor = proxy.GetColor(path);
			}

			// other
			path = "C1Chart\\Chart3D\\Miscellaneous\\UseAntiAliasedGraphics";
			// Antialiasing settings change only when the theme has a value for them.
			if (proxy.HasValue(path))
			{
				this.UseAntiAliasedGraphics = proxy.GetBool(path);
			}
			path = "C1Chart\\Chart3D\\Miscellaneous\\UseAntiAliasedText";
			if (proxy.HasValue(path))
			{
				this.UseAntiAliasedText = proxy.GetBool(path);
			}

		}

		private void ApplyStyle(object styledObject, C1.Win.Themes.Shared.C1ThemeProxy tp, Style style, string path)
		{
			// when the passed styledObject isn't this C1Chart3D, we should reset the style.
			if (styledObject != this)
			{
				style.ResetBackColor();
				style.ResetFont();
				style.ResetForeColor();
				style.ImageAlignment = AlignImageEnum.Center;
			}

			// Make the border color transparent in order to prevent the default chart border drawn.
			style.Border.Color = Color.Transparent;

			// style properties
			string fp = path + "BackColor";
			if (tp.HasValue(fp))
			{
				style.BackColor = tp.GetColor(fp);
			}
			// Unlike the other keys, BackColor2 is always written. A missing key gives
			// Color.Empty, which clears any second gradient color left from before.
			fp = path + "BackColor2";
			style.BackColor2 = tp.GetColor(fp, Color.Empty);
			fp = path + "GradientStyle";
			if (tp.HasValue(fp))
			{
				// Each fallback enum value applies only when the key exists but cannot be read as
				// that enum.
				style.GradientStyle = tp.GetEnum<GradientStyleEnum>(fp, GradientStyleEnum.None);
			}
			fp = path + "HatchStyle";
			if (tp.HasValue(fp))
			{
				style.HatchStyle = tp.GetEnum<HatchStyleEnum>(fp, HatchStyleEnum.None);
			}
			fp = path + "Opaque";
			if (tp.HasValue(fp))
			{
				style.Opaque = tp.GetBool(fp);
			}

			fp = path + "ForeColor";
			if (tp.HasValue(fp))
			{
				style.ForeColor = tp.GetColor(fp);
			}
			fp = path + "Font";
			if (tp.HasValue(fp))
			{
				style.Font = tp.GetFont(fp);
			}
			fp = path + "HorizontalAlignment";
			if (tp.HasValue(fp))
			{
				style.HorizontalAlignment = tp.GetEnum<AlignHorzEnum>(fp, AlignHorzEnum.General);
			}
			fp = path + "VerticalAlignment";
			if (tp.HasValue(fp))
			{
				style.VerticalAlignment = tp.GetEnum<AlignVertEnum>(fp, AlignVertEnum.Center);
			}
			fp = path + "Rotation";
			if (tp.HasValue(fp))
			{
				style.Rotation = tp.GetEnum<RotationEnum>(fp, RotationEnum.Rotate0);
			}
			// Opaque is read a second time with the same key, so the outcome matches the first
			// read.
			fp = path + "Opaque";
			if (tp.HasValue(fp))
			{
				style.Opaque = tp.GetBool(fp);
			}
			fp = path + "Autowrap";
			if (tp.HasValue(fp))
			{
				style.Autowrap = tp.GetBool(fp);
			}

			fp = path + "VerticalText";
			if (tp.HasValue(fp))
			{
				style.VerticalText = tp.GetBool(fp);
			}
			fp = path + "Border\\BorderStyle";
			if (tp.HasValue(fp))
			{
				style.Border.BorderStyle = tp.GetEnum<BorderStyleEnum>(fp, BorderStyleEnum.None);
			}
			fp = path + "Border\\Color";
			if (tp.HasValue(fp))
			{
				style.Border.Color = tp.GetColor(fp);
			}
			fp = path + "Border\\Rounding";
			if (tp.HasValue(fp))
			{
				// A single integer sets all four corner roundings.
				style.Border.Rounding.All = tp.GetInt(fp);
			}
			fp = path + "Border\\Thickness";
			if (tp.HasValue(fp))
			{
				style.Border.Thickness = tp.GetInt(fp);
			}
		}
		#endregion
	}
}
