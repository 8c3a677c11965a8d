using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;

using C1.Win.C1ChartBase;
using C1.Win.XpThemes;
using C1.Util.VisualEffects;
using C1.Util.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents a charting control that can render various types of 2D charts (Legacy, use FlexChart instead).
	/// </summary>
	[System.ComponentModel.ToolboxItem(true)]
	[System.Drawing.ToolboxBitmap(typeof(C1Chart), "C1Chart.png")]
	[C1Description("Represents a charting control that can render various types of 2D charts (Legacy, use FlexChart instead).")]
	public class C1Chart : baseChart, IC1ThemeControl
	{
		private System.ComponentModel.Container components;
		private ChartLabels m_labels;
		private ChartGroups m_groups;
		private int m_unique;
		private Style l_style = null;
		private Title l_header = null;
		private Title l_footer = null;
		private Area l_area = null;
		private Legend l_legend = null;
		internal baseLicenseHandler m_license;
		internal Interaction m_interact;
		internal object m_dataSrc;
		internal ChartWizard m_wiz;
		protected internal object m_webChart;
		internal bool IsDesigner2Form;
		internal bool _keepLocalPropsThruReset;
		internal bool _excludeDataPersistence;
		internal Image[] _images;
		internal string[] _imageNames;
		protected internal bool m_webDesign;
		internal bool m_wiz2formDesign;
		private C1XpTheme _xpTheme;
		private SmartPainterEngine _smartPainterEngine;
		private VisualEffects _smartPainter;

		/// <summary>
		/// Occurs when the DataSource property has changed.
		/// </summary>
        [C1Description("Occurs when the DataSource property has changed.")]
		public event System.EventHandler DataSourceChanged;

		/// <summary>
		/// Rebuilds every chart part from scratch. The cached wrappers (style, header, footer,
		/// area, legend) are cleared first so their getters rebuild them around the new objects
		/// instead of handing out wrappers of the replaced ones.
		/// </summary>
		private void initChart2D()
		{
			l_style = null;
			l_header = null;
			l_footer = null;
			l_area = null;
			l_legend = null;
			m_groups = new ChartGroups(this);
			// The old area's axis scroll bars are detached before the area is replaced, so the
			// discarded area's scroll bars are no longer attached once the new area takes its
			// place.
			if (m_chartarea != null)
			{
				ChartArea a = m_chartarea as ChartArea;
				a.AxisX.ScrollBar.Detach();
				a.AxisY.ScrollBar.Detach();
				a.AxisY2.ScrollBar.Detach();
			}
			m_chartarea = new ChartArea(m_areaStyle, this);
			// Interaction is created only for non-web charts. An existing Interaction object is
			// kept and pointed at the new area, so references to it stay valid across Reset.
			if (!m_isWeb)
			{
				if (m_interact == null)
				{
					m_interact = new Interaction((ChartArea)m_chartarea);
				}
				else
				{
					m_interact.Area = (ChartArea)m_chartarea;
				}
			}
			m_legend = new ChartLegend(m_legendStyle, this);
			m_labels = new ChartLabels(this);
			m_bag = new Chart2DPropBag(this);
            // The tooltip object is created with the field initializer and outlives Reset; only
            // its back reference is refreshed here.
            _ctt.chart = this;
		}

		/// <summary>
		/// Returns the control to its default state
		/// </summary>
		public override void Reset()
		{
			// The whole reset runs inside a batch update, so the many property changes below cause
			// one redraw at EndBatchUpdate instead of one each.
			StartBatchUpdate();
			// Load methods set _keepLocalPropsThruReset so that Reset keeps the current DataSource
			// binding while everything else returns to defaults.
			if (!_keepLocalPropsThruReset)
			{
				DataSource = null;
			}
			base.Reset();
			initChart2D();
			// Series numbering restarts together with the emptied chart groups.
			m_unique = 0;
			SmartPainterEngine.Reset();
			EndBatchUpdate();
		}

        internal ChartToolTip _ctt = new ChartToolTip();

		private ColorGeneration m_colorGen = ColorGeneration.Custom;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Chart"/> class.
		/// </summary>
		public C1Chart()
		{
			// When the caller is this same assembly, a handler is made without a check; any other
			// calling assembly gets a checked handler.
			Assembly asmExecute = Assembly.GetExecutingAssembly();
			Assembly asmCallingControl = System.Reflection.Assembly.GetCallingAssembly();
			if (!asmCallingControl.Equals(asmExecute))
			{
				m_license = new baseLicenseHandler();
				m_license.CheckLicense(typeof(C1.Win.C1Chart.C1Chart), this);
			}
			else
			{
				m_license = new baseLicenseHandler(false);
			}
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			initChart2D();
			// Any change to the visual effects settings marks the chart dirty and repaints it.
			SmartPainterEngine.Changed += new EventHandler(sp_Changed);
		}

        /// <summary>
        /// Contructor used to allow derived classes to check async for a license
        /// </summary>
        /// <param name="info">License key used to check</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected C1Chart(string info)
            : base(info)
        {
            m_license = new baseLicenseHandler(info);
            m_license.CheckLicense(typeof(C1Chart), this, System.Reflection.Assembly.GetCallingAssembly());
            InitializeComponent();
            initChart2D();
        }

		/// <summary>
		/// Returns a running number, 0, 1, 2 and so on. It restarts at 0 whenever both groups hold
		/// no series. For example, with no series it returns 0, then 1 on the next call once a
		/// series has been added.
		/// </summary>
		internal int unique()
		{
			if (this.ChartGroups.Group0.ChartData.SeriesList.Count
				+ this.ChartGroups.Group1.ChartData.SeriesList.Count == 0)
			{
				m_unique = 0;
			}
			int iValue = m_unique;
			m_unique++;
			return iValue;
		}

		internal ChartArea _chartarea { get { return (ChartArea)base.ChartArea; } }

		internal virtual baseStyleContext StyleContext
		{
			get
			{
				return m_styles;
			}
			// The control style's change handler is unhooked while the style is replaced, so
			// swapping the style raises no change notification. It is hooked again afterwards, and
			// every part is then moved onto the new context.
			set
			{
				m_styles = value;
                m_ctrlStyle.StyleChanged -= new C1.Win.C1ChartBase.baseChartStyleEventHandler(OnStyleChanged);
                m_ctrlStyle.setStyle(m_styles.GetStyle("Control"));
                m_ctrlStyle.StyleChanged += new C1.Win.C1ChartBase.baseChartStyleEventHandler(OnStyleChanged);
				m_chartarea.replaceContext(m_ctrlStyle);
				m_footer.replaceContext(m_ctrlStyle);
				m_header.replaceContext(m_ctrlStyle);
				m_legend.replaceContext(m_ctrlStyle);
				m_labels.replaceContext(m_ctrlStyle);
			}
		}

		/// <summary>
		///   This method will be called when the control needs to be initialized.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Only in the designer is sample data put in at creation time, so an empty chart still
			// shows a picture.
			if (DesignMode)
			{
				// create some default data so the user can see what the Chart looks like at 'CreateControl'
				m_groups._setDefaultData();
			}
		}

        /// <summary>
        /// Sets the default data.
        /// </summary>
        protected void SetDefaultData()
        {
            m_groups._setDefaultData();
        }

        /// <summary>
        /// adds some data which is more appropriate for this control
        /// </summary>
        protected void AddSampleData()
        {
            _addSampleData();
        }

		internal void _addSampleData()
		{
			ChartData cd = m_groups.Group0.ChartData;
			// Clearing _defaultSet lets _setDefaultData fill the first group again even after it
			// has already done so once.
			cd._defaultSet = false;
			cd.SeriesList.Clear();
			cd._setDefaultData();
		}

        /// <summary>
        ///   Draws the Chart into a given Graphics object and Rectangle
        /// </summary>
        public override void Draw(System.Drawing.Graphics g, Rectangle r)
        {
            // if we are in a wizard we should draw the last image updated
            if (m_wiz != null && m_wiz.m_img != null)
            {
                g.DrawImage(m_wiz.m_img, r);
                return;
            }
            // A rectangle offset from the origin is handled by translating the Graphics and
            // drawing at (0,0); the translation is undone at the end. For example, r at (10,20)
            // becomes a transform of (10,20) with r.Location set to (0,0).
            bool hasTranslation = r.X != 0 || r.Y != 0;
            Point pt = Point.Empty;
            if (hasTranslation)
            {
                pt = r.Location;
                g.TranslateTransform(r.X, r.Y);
                r.X = 0;
                r.Y = 0;
            }
            // Notification is switched off so that setting the world rectangle during painting
            // does not raise Changed and cause another invalidate and repaint.
            SmartPainterEngine.notify = false;
            SmartPainterEngine.World = r;
            SmartPainterEngine.notify = true;
            ChartLabels cl = this.ChartLabels;
            // Data label lists and group caches are emptied before each draw because the base draw
            // fills them again for this pass.
            if (cl != null)
            {
                cl._dataLabels.Clear();
                cl._dataLabels_Fixed.Clear();
            }
            m_groups.clearCache();
            base.Draw(g, r);
            // Labels are drawn after the plot area and the PaintAfterPlotArea handlers, so they
            // appear above both.
            OnPaintAfterPlotArea(g);
			// With a LayoutLabels handler, labels are first positioned automatically, the handler
			// may move them, and only then are they drawn.
			if (HasLayoutLabels)
			{
				m_labels.AutoPosition(g, r);
				OnLayoutLabels(EventArgs.Empty);
				m_labels.DrawLabelsAfterLayoutEvent(g, r);
			}
			else
			{
				m_labels.DrawLabels(g, r);
			}
			string nagStr = null;
    	    if (m_license.IsWeb && m_license.IsEval)
	        {
       	        nagStr = C1.Util.Localization.C1Localizer.GetString("This image was generated\nby an evaluation version\nof VelteNor C1Chart");
    	    }
		    // A message set from outside is shown only when no evaluation message applies.
		    if (nagStr == null && m_externalNagMsg != null)
		    {
                nagStr = m_externalNagMsg;
		    }
		    if (nagStr != null)
		    {
                drawNagText(g, nagStr, r.Size);
		    }
            // Undoes the translation made at the start, so the caller's Graphics is returned
            // unchanged.
            if (hasTranslation && !pt.IsEmpty)
            {
                g.TranslateTransform(-pt.X, -pt.Y);
            }
        }

		/// <summary>
		/// The ChartRegonFrom Method
		/// </summary>
		/// <param name="XCoord"></param>
		/// <param name="YCoord"></param>
		/// <returns></returns>
		public ChartRegionEnum ChartRegionFromCoord(int XCoord, int YCoord)
		{
			// Labels are tested first because they are drawn on top. Region code 0 means no label
			// was hit, and the rest of the chart is asked instead.
			int index = m_labels.getRegionCode(XCoord, YCoord);
			if (index == 0)
			{
				index = getRegionFromCoord(XCoord, YCoord);
			}
			return (ChartRegionEnum)index;
		}

        /// <summary>
        /// Releases the resources used by the C1Chart.
        /// </summary>
        public void Dispose()
        {
            m_license.Dispose();
            if (_xpTheme != null)
                _xpTheme.Dispose();
            if (_ctt != null)
            {
                _ctt.Dispose();
            }
            if (components != null)
            {
                components.Dispose();
            }
            base.Dispose();
        }

		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Gets or sets permission to allow the chart to redraw itself
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets permission to allow the chart to redraw itself")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Repaint
		{
			get
			{
				return m_allowInvalidate;
			}
			set
			{
				m_allowInvalidate = value;
				// Turning repaint on also forces the batch update count to zero, so any unmatched
				// StartBatchUpdate calls are cancelled and the chart is invalidated at once.
				if (value)
				{
					m_batchUpdateCount = 0;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the chart style
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Gets the chart style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public new Style Style
		{
			get
			{
				// The wrapper is made on first use and kept until initChart2D clears it.
				if (l_style == null) l_style = Style.newStyleFromBaseStyle(m_ctrlStyle);
				return l_style;
			}
		}

		/// <summary>
		/// Gets the chart header
		/// </summary>
		[C1Category("Titles")]
		[C1Description("Gets the chart header")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public new Title Header
		{
			get
			{
				if (l_header == null) l_header = Title.newTitleFromBaseTitle(base.Header);
				return l_header;
			}
		}

		/// <summary>
		/// Gets the chart footer
		/// </summary>
		[C1Category("Titles")]
		[C1Description("Gets the chart footer")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public new Title Footer
		{
			get
			{
				if (l_footer == null) l_footer = Title.newTitleFromBaseTitle(base.Footer);
				return l_footer;
			}
		}

		/// <summary>
		/// Gets the ChartArea object.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("Gets the ChartArea object.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public new Area ChartArea
		{
			get
			{
				if (l_area == null) l_area = Area.newAreaFromChartArea((ChartArea)base.ChartArea);
				return l_area;
			}
		}

        /// <summary>
        /// Gets the ChartLabels object
        /// </summary>
        [C1Category("Misc")]
        [C1Description("Gets the ChartLabels object")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ChartLabels ChartLabels
        {
            get { return m_labels; }
        }

        /// <summary>
        /// Gets the ChartGroups object.  Each ChartGroup contains information related to 
        /// data values and appearance
        /// </summary>
        [C1Category("Misc")]
        [C1Description("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ChartGroups ChartGroups
        {
            get { return m_groups; }
        }

		/// <summary>
		/// Gets the chart legend
		/// </summary>
		[C1Category("Titles")]
		[C1Description("Gets the chart legend")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public new Legend Legend
		{
			get
			{
				if (l_legend == null) l_legend = Legend.newLegendFromChartLegend((ChartLegend)base.Legend);
				return l_legend;
			}
		}

        /// <summary>
        /// Gets an image of the chart (or a portion of it)
        /// </summary>
        /// <param name="sz">size to obtain</param>
        /// <returns>Image requested</returns>
        public Image GetImage(Size sz)
        {
            return base.GetImage(sz);
        }

        /// <summary>
        /// Gets an image of the chart (or a portion of it)
        /// </summary>
        /// <returns>Image requested</returns>
        public Image GetImage()
        {
            return base.GetImage();
        }

        /// <summary>
        /// Gets an image of the chart (or a portion of it)
        /// </summary>
        /// <param name="imgfmt">format of the image</param>
        /// <param name="sz">size to obtain</param>
        /// <returns>Image requested</returns>
        public Image GetImage(System.Drawing.Imaging.ImageFormat imgfmt, Size sz)
        {
            return base.GetImage(imgfmt, sz);
        }

        /// <summary>
        /// Gets an image of the chart (or a portion of it)
        /// </summary>
        /// <param name="imgfmt">format of the image</param>
        /// <returns>Image requested</returns>
        public Image GetImage(System.Drawing.Imaging.ImageFormat imgfmt)
        {
            return base.GetImage(imgfmt);
        }

        /// <summary>
        /// Get a metafile of the chart
        /// </summary>
        /// <param name="sz">size of Metafile</param>
        /// <param name="emfType">type of Metafile</param>
        /// <returns></returns>
        public System.Drawing.Imaging.Metafile GetMetafile(System.Drawing.Size sz, System.Drawing.Imaging.EmfType emfType)
        {
            return base.GetMetafile(sz, emfType);
        }

        /// <summary>
        /// Get a metafile of the chart
        /// </summary>
        /// <param name="sz">size to obtain</param>
        /// <returns>Image requested</returns>
        public System.Drawing.Imaging.Metafile GetMetafile(Size sz)
        {
            return base.GetMetafile(sz, System.Drawing.Imaging.EmfType.EmfPlusDual);
        }

        /// <summary>
        /// Get a metafile of the chart
        /// </summary>
        /// <returns>Image in metafile format</returns>
        public System.Drawing.Imaging.Metafile GetMetafile()
        {
            return base.GetMetafile(this.Size, System.Drawing.Imaging.EmfType.EmfPlusDual);
        }

		/// <summary>
		/// Saves the chart to a file as a string.
		/// </summary>
		public void SaveChartToFile(string Filename)
		{
			m_bag.SaveToFile(Filename);
		}

		/// <summary>
		/// Saves the chart to a file as a string.
		/// </summary>
		public void SaveChartAndImagesToFile(string Filename)
		{
			// Chart settings and the image section are written together as one text file.
			string s = SaveChartAndImagesToString(true);
			StreamWriter sw = System.IO.File.CreateText(Filename);
			sw.Write(s);
			sw.Close();
		}

		/// <summary>
		/// Saves the chart template (excludes data).
		/// </summary>
		public void SaveChartTemplateToFile(string Filename)
		{
			// The flag is set only for the time of the save and is cleared again, also when the
			// save throws.
			_excludeDataPersistence = true;
			try
			{
				SaveChartAndImagesToFile(Filename);
			}
			finally
			{
				_excludeDataPersistence = false;
			}
		}

		/// <summary>
		/// Saves the chart template (excludes data).
		/// </summary>
		public string SaveChartTemplateToString()
		{
			_excludeDataPersistence = true;
			try
			{
				return SaveChartAndImagesToString(false);
			}
			finally
			{
				_excludeDataPersistence = false;
			}
		}

		/// <summary>
		/// Saves the chart template (excludes data).
		/// </summary>
		public string SaveChartTemplateToString(bool formatting)
		{
			_excludeDataPersistence = true;
			try
			{
				return SaveChartAndImagesToString(formatting);
			}
			finally
			{
				_excludeDataPersistence = false;
			}
		}

		/// <summary>
		/// After a load, the data field bindings are reconnected to a DataSource that is still
		/// bound.
		/// </summary>
		private void restartDataSource()
		{
			if (m_dataSrc != null)
			{
				UpdateCurrencyManagers();
			}
		}

		private void restartTooltips()
		{
			// Turning the tooltip off and on again makes it start over with the newly loaded
			// chart; a disabled tooltip is left alone.
			if (ToolTip.Enabled)
			{
				ToolTip.Enabled = false;
				ToolTip.Enabled = true;
			}
		}

		/// <summary>
		/// Loads the chart from a file.  Loads the chart from the string that is located in a file, created by SaveChart()
		/// </summary>
		public void LoadChartFromFile(string Filename)
		{
			StartBatchUpdate();
			// The flag keeps DataSource through this Reset and must be cleared right after, so
			// that a later plain Reset clears the binding again.
			_keepLocalPropsThruReset = true;
			Reset();
			_keepLocalPropsThruReset = false;
			m_bag.LoadFromFile(Filename);
			restartDataSource();
			restartTooltips();
			EndBatchUpdate();
		}

		/// <summary>
		/// Loads the chart template (excludes data) from a file created by SaveChartTemplateToFile.
		/// Preserves data if the DataSource is bound, else loads the data from the file.
		/// </summary>
		public void LoadChartTemplateFromFile(string Filename)
		{
			StartBatchUpdate();
			// The current data of all groups is taken before Reset and put back after the template
			// is loaded, because a template carries no data.
			object oldData = m_groups.getAllGroupsData();
			_keepLocalPropsThruReset = true;
			Reset();
			_keepLocalPropsThruReset = false;
			_excludeDataPersistence = true;
			try
			{
				LoadChartAndImagesFromFile(Filename);
			}
			finally
			{
				// The saved data is put back while _excludeDataPersistence is still set, before the
				// data source is restarted, also when the load throws.
				m_groups.setAllGroupsData(oldData);
				_excludeDataPersistence = false;
			}
            restartDataSource();
            restartTooltips();
			EndBatchUpdate();
		}

		/// <summary>
		/// Loads the chart template (excludes data) from a string created by SaveChartTemplateToString.
		/// Preserves data if the DataSource is bound, else loads the data from the file.
		/// </summary>
		public void LoadChartTemplateFromString(string str)
		{
			StartBatchUpdate();
			object oldData = m_groups.getAllGroupsData();
			_keepLocalPropsThruReset = true;
			Reset();
			_keepLocalPropsThruReset = false;
			_excludeDataPersistence = true;
			try
			{
				LoadChartAndImagesFromString(str);
			}
			finally
			{
				m_groups.setAllGroupsData(oldData);
				_excludeDataPersistence = false;
			}
			restartDataSource();
			restartTooltips();
			EndBatchUpdate();
		}

        /// <summary>
        /// Loads the chart and its images from a file.
        /// </summary>
		public void LoadChartAndImagesFromFile(string Filename)
		{
			StreamReader sr = System.IO.File.OpenText(Filename);
			string s = sr.ReadToEnd();
			sr.Close();
			LoadChartAndImagesFromString(s);
		}

		/// <summary>
		/// Saves the chart to a string.
		/// </summary>
		public override string SaveChartToString()
		{
			return m_bag.Save();
		}

		/// <summary>
		/// Saves the chart to a string.
		/// </summary>
		public string SaveChartToString(bool formatting)
		{
			return m_bag.Save(formatting);
		}

		/// <summary>
		/// Saves the chart and images to a string.
		/// </summary>
		public string SaveChartAndImagesToString(bool formatting)
		{
			string chart = m_bag.Save(formatting);
			// The images section is optional; when there are no images only the chart section is
			// written.
			string images = SectionSerializer.CreateXmlImages(this.BackgroundImage, ImageNames, Images, formatting);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// With formatting, each section ends with a line break; without it the sections are
			// joined directly.
			if (formatting)
			{
				sb.AppendLine(chart);
				chart = null;
				if (images != null && images.Length > 0)
				{
					sb.AppendLine(images);
					images = null;
				}
			}
			else
			{
				sb.Append(chart);
				chart = null;
				if (images != null && images.Length > 0)
				{
					sb.Append(images);
					images = null;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Loads the chart from a string.
		/// </summary>
		public override void LoadChartFromString(string str)
		{
			StartBatchUpdate();
			_keepLocalPropsThruReset = true;
			Reset();
			_keepLocalPropsThruReset = false;
			m_bag.Load(str);
			restartDataSource();
			restartTooltips();
			EndBatchUpdate();
		}

        /// <summary>
        /// Loads the chart from a string.
        /// </summary>
		public void LoadChartAndImagesFromString(string str)
		{
			Image backImg = null;
			// Images are read out of the string before LoadChartFromString runs, because that load
			// resets the chart. The background image is set only after the load, so the reset does
			// not clear it.
			string sectionStr = SectionSerializer.GetSectionByRootName(str, "images");
			if (sectionStr != null && sectionStr.Length > 0)
			{
				SectionSerializer.CreateImagesFromXml
					(sectionStr, ref backImg, ref _imageNames, ref _images);
			}
			LoadChartFromString(str);
			// A string without an images section sets the background image to null.
			this.BackgroundImage = backImg;
		}

		/// <summary>
		/// Save the image of the chart to a file of specified format and dimensions.
		/// </summary>
		public void SaveImage(string Filename, System.Drawing.Imaging.ImageFormat ImgFmt, Size sz)
		{
			base.SaveImage(Filename, ImgFmt, sz);
		}

		/// <summary>
		/// Save the image of the chart to a file of specified format and dimensions.
		/// </summary>
		public void SaveImage(string Filename, System.Drawing.Imaging.ImageFormat ImgFmt)
		{
			base.SaveImage(Filename, ImgFmt);
		}

		/// <summary>
		/// Save the image of the chart to the specified stream, using the specified format and size.
		/// </summary>
		public void SaveImage(System.IO.Stream stream, System.Drawing.Imaging.ImageFormat ImgFmt, Size sz)
		{
			base.SaveImage(stream, ImgFmt, sz);
		}

		/// <summary>
		/// Save the image of the chart to the specified stream, using the specified format and size.
		/// </summary>
		public void SaveImage(System.IO.Stream stream, System.Drawing.Imaging.ImageFormat ImgFmt)
		{
			base.SaveImage(stream, ImgFmt);
		}

		/// <summary>
		/// Save the image of the chart to a byte array of specified format and dimensions.
		/// </summary>
		public void SaveImage(ref byte[] ByteArray, System.Drawing.Imaging.ImageFormat ImgFmt, Size sz)
		{
			base.SaveImage(ref ByteArray, ImgFmt, sz);
		}

		/// <summary>
		/// Save the image of the chart to a byte array of specified format and dimensions.
		/// </summary>
		public void SaveImage(ref byte[] ByteArray, System.Drawing.Imaging.ImageFormat ImgFmt)
		{
			base.SaveImage(ref ByteArray, ImgFmt);
		}

		/// <summary>
		/// Saves an image of the area covered by the chart.
		/// </summary>
		public void SaveImage(System.Drawing.Imaging.ImageFormat imgfmt, Size sz)
		{
			base.SaveImage(imgfmt, sz);
		}

		/// <summary>
		/// Saves an image of the area covered by the chart.
		/// </summary>
		public void SaveImage(System.Drawing.Imaging.ImageFormat ImgFmt)
		{
			base.SaveImage(ImgFmt);
		}

		/// <summary>
		/// Prints the chart
		/// </summary>
		/// <param name="scaling">scaleing to use while printing</param>
		/// <param name="r">Rectangle to print Chart in (printer coordinates)</param>
		/// <param name="ps">settings for the page</param>
		public void PrintChart(PrintScaleEnum scaling, Rectangle r, PageSettings ps)
		{
			base.PrintChart((C1.Win.C1ChartBase.PrintScaleEnum)scaling, r, ps);
		}

		/// <summary>
		/// Prints the chart
		/// </summary>
		/// <param name="scaling">scaleing to use while printing</param>
		/// <param name="r">Rectangle to print Chart in (printer coordinates)</param>
		/// <param name="ps">settings for the page</param>
		/// <param name="bitmap">whether or not to do bitmap-print</param>
		public void PrintChart(PrintScaleEnum scaling, Rectangle r, PageSettings ps, bool bitmap)
		{
			base.PrintChart((C1.Win.C1ChartBase.PrintScaleEnum)scaling, r, ps, bitmap);
		}

		/// <summary>
		/// Prints the chart
		/// </summary>
		public void PrintChart(PrintScaleEnum scaling, Rectangle r)
		{
			base.PrintChart((C1.Win.C1ChartBase.PrintScaleEnum)scaling, r);
		}

		/// <summary>
		/// Prints the chart
		/// </summary>
		public void PrintChart(PrintScaleEnum scaling)
		{
			base.PrintChart((C1.Win.C1ChartBase.PrintScaleEnum)scaling);
		}

		/// <summary>
		/// Prints the chart
		/// </summary>
		public override void PrintChart()
		{
			base.PrintChart();
		}

		/// <summary>
		/// Gets or sets whether Or not To use the print-dialog when Printing, Or just print to the default printer.
		/// </summary>
		[C1Description("Gets or sets whether a print dialog is used when printing")]
		[DefaultValue(true)]
		public override bool PrintDialogUsage
		{
			get { return base.PrintDialogUsage; }
			set { base.PrintDialogUsage = value; }
		}

		/// <summary>
		/// Shows the Microsoft PageSetupDialog to enable the user to select and adjust page setting for printing
		/// </summary>
		public override void PageSetup()
		{
			base.PageSetup();
		}

		/// <summary>
		/// PrintSetup() shows the PrintDialog, so that printing preferences can be changed prior to printing
		/// </summary>
		public override void PrintSetup()
		{
			base.PrintSetup();
		}

		/// <summary>
		/// Shows the visual effects editor.
		/// </summary>
		public DialogResult ShowVisualEffectsEditor()
		{
			return new SmartPainterForm(SmartPainterEngine, this).ShowDialog();
		}

		/// <summary>
		/// Shows the visual effects editor.
		/// </summary>
		public DialogResult ShowVisualEffectsEditor(ref Rectangle rect)
		{
			SmartPainterForm spf = new SmartPainterForm(SmartPainterEngine, this, ref rect);
			DialogResult dr = spf.ShowDialog();
			// The editor's final position and size are returned to the caller through rect, so it
			// can be reopened in the same place.
			rect = new Rectangle(spf.Location, spf.Size);
			return dr;
		}

		/// <summary>
		/// Generate histogram data given some arrays of real data and interval breaks.
		/// </summary>
		/// <returns>Returns true if successful.</returns>
		public static bool GenerateHistogramData(double[] RawData, double[] Boundaries, double NormalizationWidth, ref double[] IntervalBounds, ref double[] IntervalCounts, ref double[] BoundaryIntervals)
		{
			if (RawData == null)
			{
				throw new System.ArgumentNullException("RawData");
			}
			// Data arrays need at least two values; null or shorter arrays throw instead of
			// returning false. A false return means only that the histogram could not be built.
			if (RawData.Length < 2)
			{
				throw new System.ArgumentException("RawData", C1.Util.Localization.C1Localizer.GetString("Array is too short to be meaningful."));
			}
			if (Boundaries == null)
			{
				throw new System.ArgumentNullException("Boundaries");
			}
			if (Boundaries.Length < 2)
			{
				throw new System.ArgumentException("Boundaries", C1.Util.Localization.C1Localizer.GetString("Array is too short to be meaningful."));
			}
			// The result arrays are ordered counts, bounds, boundary intervals. The out values are
			// copied from those indexes, and they are left unchanged when false is returned.
			double[][] da = HistogramData.CreateHistogramData(RawData, Boundaries, NormalizationWidth);
			if (da == null)
			{
				return false;
			}
			IntervalBounds = da[1];
			IntervalCounts = da[0];
			BoundaryIntervals = da[2];
			return true;
		}

		/// <summary>
		/// Generate histogram data given some arrays of real data and a specified interval size.
		/// </summary>
		/// <returns>Returns true if successful.</returns>
		public static bool GenerateHistogramData(double[] RawData, double Start, double IncrementalWidth, int Count, double NormalizationWidth, ref double[] IntervalBounds, ref double[] IntervalCounts, ref double[] BoundaryIntervals)
		{
			if (RawData == null)
			{
				throw new System.ArgumentNullException("RawData");
			}
			if (RawData.Length < 2)
			{
				throw new System.ArgumentException("RawData", C1.Util.Localization.C1Localizer.GetString("Array is too short to be meaningful."));
			}
			double[][] da = HistogramData.CreateHistogramData(RawData, Start, IncrementalWidth, Count, NormalizationWidth);
			if (da == null)
			{
				return false;
			}
			IntervalBounds = da[1];
			IntervalCounts = da[0];
			BoundaryIntervals = da[2];
			return true;
		}

		/// <summary>
		/// Gets the Assembly File Version of the Chart as a string
		/// </summary>
		[C1Category("Version Information")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the Assembly File Version of the Chart as a string")]
		public string AssemblyFileVersionString
		{
			get
			{
				return getAssemblyFileVersionString();
			}
		}

		/// <summary>
		/// Gets the Assembly Version of the Chart as a string
		/// </summary>
		[C1Category("Version Information")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the Assembly Version of the Chart as a string")]
		public string AssemblyVersionString
		{
			get
			{
				return getAssemblyVersionString();
			}
		}

		/// <summary>
		/// Gets the Interaction object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Gets the Interaction object.")]
		public Interaction Interaction
		{
			get
			{
				return m_interact;
			}
		}

        /// <summary>
        /// Occurs when chart is changing interactively.
        /// </summary>
        [C1Description("Occurs when chart is changing interactively.")]
        public event TransformEventHandler Transform;

		internal protected void OnTransform(object sender, TransformEventArgs e)
        {
            // Handlers run first and may cancel. Only when the change is not cancelled are the new
            // axis limits applied.
            if (Transform != null) Transform(sender, e);
			if (!e.Cancel)
			{
				// Repainting is turned off while all three axes change, so only one redraw happens
				// when it is turned back on.
				Repaint = false;
				// An axis with a visible scroll bar takes its limits through the scroll bar, so
				// the bar's position stays in step. Other axes get their min and max set directly.
				if (ChartArea.AxisX.ScrollBar.IsVisible)
				{
					ChartArea.AxisX.ScrollBar.AdjustLimits(e);
				}
				else
				{
					ChartArea.m_area.AxisX.SetMinMax(e.MinX, e.MaxX);
				}
				if (ChartArea.AxisY.ScrollBar.IsVisible)
				{
					ChartArea.AxisY.ScrollBar.AdjustLimits(e);
				}
				else
				{
					ChartArea.m_area.AxisY.SetMinMax(e.MinY, e.MaxY);
				}
				if (ChartArea.AxisY2.ScrollBar.IsVisible)
				{
					ChartArea.AxisY2.ScrollBar.AdjustLimits(e);
				}
				else
				{
					ChartArea.m_area.AxisY2.SetMinMax(e.MinY2, e.MaxY2);
				}
				Repaint = true;
			}
		}

        /// <summary>
        /// Occurs when data series is drawing.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Occurs when data series is drawing.")]
        public event DrawDataSeriesEventHandler DrawDataSeries;

        internal protected void OnDrawDataSeries(object sender, DrawDataSeriesEventArgs e)
        {
            if (DrawDataSeries != null) DrawDataSeries(sender, e);
        }

        internal bool HasDrawDataSeries { get { return DrawDataSeries != null; } }

        /// <summary>
        /// Occurs when legend entry is drawing.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Occurs when legend entry is drawing.")]
        public event DrawLegendEntryEventHandler DrawLegendEntry;

        internal protected void OnDrawLegendEntry(object sender, DrawLegendEntryEventArgs e)
        {
            if (DrawLegendEntry != null) DrawLegendEntry(sender, e);
        }

        internal bool HasDrawLegendEntry { get { return DrawLegendEntry != null; } }

        /// <summary>
        /// Occurs when plot area is drawing.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Occurs when plot area is drawing.")]
        public event PaintEventHandler PaintPlotArea;

        internal void OnPaintPlotArea(object sender, PaintEventArgs e)
        {
            if (PaintPlotArea != null) PaintPlotArea(sender, e);
        }

		internal bool HasPaintPlotArea { get { return PaintPlotArea != null; } }

		internal event PaintEventHandler PaintAfterPlotArea;

        internal void OnPaintAfterPlotArea(Graphics g)
		{
			if (PaintAfterPlotArea != null)
				PaintAfterPlotArea(this, new PaintEventArgs(g, this.ClientRectangle));
		}

		internal bool HasAxisScroll { get { return AxisScroll != null; } }

		internal void OnAxisScroll(AxisScrollEventArgs e)
		{
			if (AxisScroll != null) AxisScroll(this, e);
		}

        /// <summary>
        /// Occurs whenever the scroll position of the axis scrollbar changes.
        /// </summary>
		[C1Description("Occurs whenever the scroll position of the axis scrollbar changes.")]
		public event AxisScrollEventHandler AxisScroll;

        /// <summary>
        /// Gets or sets the data source that is bound to the chart.
        /// </summary>
        [C1Category("Data")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter,System.Design")]
		[C1Description("The data source that is bound to the chart.")]
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get
			{
				return m_dataSrc;
			}
			set
			{
				// Nothing happens when the same source is assigned again; DataSourceChanged is
				// raised only on a real change.
				if (!object.Equals(m_dataSrc, value))
				{
					// Disposed is watched so a source that is disposed unbinds itself. The handler
					// is removed from the old source before the new one is hooked.
					if (m_dataSrc is System.ComponentModel.IComponent)
					{
						((System.ComponentModel.IComponent)m_dataSrc).Disposed -= new EventHandler(DataSourceDisposed);
					}
					m_dataSrc = value;
					if (m_dataSrc is System.ComponentModel.IComponent)
					{
						((System.ComponentModel.IComponent)m_dataSrc).Disposed += new EventHandler(DataSourceDisposed);
					}
					// During initialization the fields and currency managers are left alone.
					// Otherwise, outside the web case, the data field names of every series are
					// cleared before the managers are updated.
					if (!m_init)
					{
						if(m_webChart == null)
							ClearDataFields();
						UpdateCurrencyManagers();
					}
					OnDataSourceChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Gets the ChartTooltip object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Gets the ChartTooltip object.")]
        public ChartToolTip ToolTip
        {
            get
            {
                return _ctt;
            }
        }

        /// <summary>
        /// Occurs when tooltip is shown.
        /// </summary>
        [C1Description("Occurs when tooltip is shown.")]
        public event ShowTooltipEventHandler ShowTooltip;

        internal void OnShowTooltip(object sender, ShowTooltipEventArgs e)
        {
            if (ShowTooltip != null) ShowTooltip(sender, e);
        }

        /// <summary>
        /// Occurs when highlighted data element has been changed.
        /// </summary>
        [C1Description("Occurs when highlighted data element has been changed.")]
        public event HighlightChangedEventHandler HighlightChanged;

        internal void OnHighlightChanged(object sender, HighlightChangedEventArgs e)
        {
            if (HighlightChanged != null) HighlightChanged(sender, e);
        }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public Image[] Images
		{
			get
			{
				ArrayList images = new ArrayList();
				try
				{
					// The order of images is header, footer, then labels by index, and it must
					// match the order of names in ImageNames. The setter only stores the array;
					// the getter builds it anew from the chart.
					if (Header.Image != null) images.Add(Header.Image);
					if (Footer.Image != null) images.Add(Footer.Image);
					for (int i = 0; i < ChartLabels.Count; i++)
					{
						if (ChartLabels[i].Image != null) images.Add(ChartLabels[i].Image);
					}
					// An empty list returns null rather than an empty array, and any exception
					// also gives null.
					if (images.Count > 0) return (Image[])images.ToArray(typeof(Image));
				}
				catch(Exception)
				{}
				return null;
			}
			set
			{
				_images = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public string[] ImageNames
		{
			get
			{
				ArrayList imageNames = new ArrayList();
				try
				{
					if (base.Header.Style.Image != null) imageNames.Add("Header");
					if (base.Footer.Style.Image != null) imageNames.Add("Footer");
					for (int i = 0; i < ChartLabels.Count; i++)
					{
						// Label names carry the label's index, such as "Label2". Indexes skip
						// labels without images, so the names stay tied to positions in
						// ChartLabels.
						if (ChartLabels[i].Image != null) imageNames.Add("Label" + i.ToString());
					}
					if (imageNames.Count > 0) return (string[])imageNames.ToArray(typeof(string));
				}
				catch
				{}
				return null;
			}
			set
			{
				_imageNames = value;
			}
		}

		/// <summary>
		/// This method is called when the control is bound to a new data source.
		/// </summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			UpdateCurrencyManagers();
		}

		private void DataSourceDisposed(object sender, EventArgs e)
		{
			DataSource = null;
		}

		/// <summary>
		/// This method is called when the control is bound to a new data source.
		/// </summary>
		/// <remarks>
		/// The OnDataSourceChanged method will trigger the DataSourceChanged event from this instance.
		/// </remarks>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null)
				DataSourceChanged(this, e);
		}

		/// <summary>
		/// All five value arrays of each series in every group are processed, whether or not they
		/// are bound.
		/// </summary>
		internal void UpdateCurrencyManagers()
		{
			for (int i = 0; i < this.ChartGroups.Count; i++)
			{
				foreach (ChartDataSeries cds in this.ChartGroups[i].ChartData.SeriesList)
				{
					cds.X.UpdateCurrencyManager();
					cds.Y.UpdateCurrencyManager();
					cds.Y1.UpdateCurrencyManager();
					cds.Y2.UpdateCurrencyManager();
					cds.Y3.UpdateCurrencyManager();
				}
			}
		}

		internal void ReadDataBase()
		{
			for (int i = 0; i < this.ChartGroups.Count; i++)
			{
				foreach (ChartDataSeries cds in this.ChartGroups[i].ChartData.SeriesList)
				{
					cds.X.ReadDBField();
					cds.Y.ReadDBField();
					cds.Y1.ReadDBField();
					cds.Y2.ReadDBField();
					cds.Y3.ReadDBField();
				}
			}
		}

		internal void ClearDataFields()
		{
			for (int i = 0; i < this.ChartGroups.Count; i++)
			{
				foreach (ChartDataSeries cds in this.ChartGroups[i].ChartData.SeriesList)
				{
					cds.X.DataField = "";
					cds.Y.DataField = "";
					cds.Y1.DataField = "";
					cds.Y2.DataField = "";
					cds.Y3.DataField = "";
				}
			}
		}

		internal bool IsDesign
		{
			get
			{
				return DesignMode || m_webDesign;
			}
		}

		/// <summary>
		/// Handles isinputKey to check for Cursorkeys used by chart.
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys are taken as input keys only while the area uses keys, so the control
			// gets them instead of focus moving away.
			if (_chartarea.UseKeys)
			{
				switch (keyData & Keys.KeyCode)
				{
					case Keys.Left:
					case Keys.Right:
					case Keys.Up:
					case Keys.Down:
						return true;
				}
			}
			return base.IsInputKey(keyData);
		}
		#region IVisualStylesSupport Members


		internal C1XpTheme XpTheme
		{
			get
			{
				// The theme object is made lazily and only when themes are available. Otherwise
				// this returns null, and callers must allow for that.
				if (_xpTheme == null && C1XpTheme.Available)
				{
					_xpTheme = new C1XpTheme(this);
				}	
				return _xpTheme;
			}
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// After a system theme change the theme state is tested again and the cached theme is
			// closed, so it loads fresh data on next use.
			if (m.Msg == 0x31a) // WM_THEMECHANGED
			{
				C1.Win.XpThemes.C1XpTheme.TestState();
				if (_xpTheme != null)
				{
					_xpTheme.Close();
				}
			}
			
			base.WndProc (ref m);
		}
		#endregion

		/// <summary>
		/// Shows the data binding dialog.
		/// </summary>
		/// <returns>User's selection: OK or Cancel.</returns>
		public DialogResult ShowDataBindingDialog()
		{
			return ShowDataBindingDialog(null);
		}

        /// <summary>
        /// Shows the data binding dialog.
        /// </summary>
        /// <returns>User's selection: OK or Cancel.</returns>
        internal DialogResult ShowDataBindingDialog(object[] dataSources)
        {
            C1.Win.C1Chart.DataBinding.DataBindingForm dbf = new C1.Win.C1Chart.DataBinding.DataBindingForm(this, dataSources);
            return dbf.ShowDialog();
        }

		internal void SetupDefaultChart()
		{
			StartBatchUpdate();
			if (m_webChart != null)
			{
				BackColor = SystemColors.Window;
			}
			else
			{
				this.ChartArea.Style.BackColor = SystemColors.Window;
			}
			// There are four color pairs, and series are colored by index up to that count.
			Color[] lineClr = { Color.LightPink, Color.LightBlue, Color.LightGreen, Color.Orchid };
			Color[] outlineClr = { Color.DeepPink, Color.DarkBlue, Color.DarkGreen, Color.DarkOrchid };
			int numClr = lineClr.Length;
			ChartData cd = this.ChartGroups[0].ChartData;
			int datacount = cd.SeriesList.Count;
			for (int i = 0; i < numClr; i++)
			{
				if (i < datacount)
				{
					ChartDataSeries cdsr = cd[i];
					cdsr.LineStyle.Color = lineClr[i];
					cdsr.SymbolStyle.Color = lineClr[i];
					cdsr.SymbolStyle.OutlineColor = outlineClr[i];
					cdsr.SymbolStyle.OutlineWidth = 1;
				}
			}
			Header.Visible = false;
			Footer.Visible = false;
			ChartArea.AxisX.Text = "Axis X";
			ChartArea.AxisX.ForeColor = SystemColors.ControlDarkDark;
			ChartArea.AxisX.GridMajor.Visible = true;
			ChartArea.AxisY.Text = "Axis Y";
			ChartArea.AxisY.ForeColor = SystemColors.ControlDarkDark;
			ChartArea.AxisY.GridMajor.Visible = true;
			ChartArea.AxisY2.Text = "Axis Y2";
			ChartArea.AxisY2.ForeColor = SystemColors.ControlDarkDark;
			ChartArea.Style.Border.BorderStyle = BorderStyleEnum.Solid;
			ChartArea.Style.Border.Color = SystemColors.ControlDark;
			ChartArea.Style.Border.Rounding.All = 10;
			Style.Border.BorderStyle = BorderStyleEnum.Solid;
			Style.Border.Thickness = 1;
			Style.Border.Color = SystemColors.ControlDark;
			EndBatchUpdate();
		}

        /// <summary>
        /// Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.
        /// </summary>
        [Obsolete("Instead, use UseAntiAliasedText and UseAntiAliasedGraphics to manage text and graphics antialiasing independently.")]
        [C1Description("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public new bool UseAntiAlias
        {
            get { return base.UseAntiAlias; }
            set { base.UseAntiAlias = value; }
        }

		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).
        /// </summary>
        [C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool UseAntiAliasedText
        {
            get { return base.UseAntiAliasedText; }
            set { base.UseAntiAliasedText = value; }
        }

		/// <summary>
		/// Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).
		/// </summary>
		[C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseAntiAliasedGraphics
		{
			get { return base.UseAntiAliasedGraphics; }
			set { base.UseAntiAliasedGraphics = value; }
		}

        /// <summary>
        /// Gets or sets a value indicating whether to render the chart with grayscale instead of color.
        /// </summary>
		[C1Description("Gets or sets a value indicating whether to render the chart with grayscale instead of color.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
		public new bool UseGrayscale
		{
			get { return base.UseGrayscale; }
			set { base.UseGrayscale = value; }
		}

		/// <summary>
		/// Gets or sets a value specifying theme based automatic color generation.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(ColorGeneration.Custom)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof(ColorGenerationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("Gets or sets a value specifying theme based automatic color generation.")]
		public ColorGeneration ColorGeneration
		{
			get
			{
				return m_colorGen;
			}
			set
			{
				if (value != m_colorGen)
				{
					// CopyCurrentToCustom is not stored. It becomes Custom and asks the series to
					// keep their current colors as custom colors.
					bool copyCurrColorOnReset = false;
					if (value == ColorGeneration.CopyCurrentToCustom)
					{
						copyCurrColorOnReset = true;
						value = ColorGeneration.Custom;
					}
					m_colorGen = value;
					// The palette is reset before series colors are reset, so series take colors
					// from the new palette.
					ColorPalette.Reset(value);
					m_groups.Group0.ChartData.SeriesList.ResetAllSeriesColors(copyCurrColorOnReset);
					m_groups.Group1.ChartData.SeriesList.ResetAllSeriesColors(copyCurrColorOnReset);
				}
			}
		}

		/// <summary>
		/// Saves all C1Chart* assembly strings into a file using ANSI encoding
		/// </summary>
		/// <param name="LocalizationFile">file to create</param>
		/// <returns>true if successful, false if unsuccessful</returns>
		public bool SaveLocalizations(string LocalizationFile)
		{
			return C1.Util.Localization.C1Localizer.SaveLocalizations(LocalizationFile);
		}
		/// <summary>
		/// Saves all C1Chart* assembly strings into a stream
		/// </summary>
		/// <param name="stream">where to save assembly strings</param>
		/// <returns>true if successful, false if unsuccessful</returns>
		public bool SaveLocalizations(System.IO.Stream stream)
		{
			return C1.Util.Localization.C1Localizer.SaveLocalizations(stream);
		}

		/// <summary>
		/// MakeByteArray takes the localizable strings from all C1Chart* assemblies and makes a ANSI byte array of them
		/// </summary>
		/// <param name="byteArray">location where byte array should be created</param>
		/// <returns>true if successful, false if unsuccessful</returns>
		public bool SaveLocalizations(out byte[] byteArray)
		{
			return C1.Util.Localization.C1Localizer.SaveLocalizations(out byteArray);
		}

		/// <summary>
		/// Load turns a LocalizationFile into string assets of the C1Chart* assemblies
		/// </summary>
		/// <param name="LocalizationFile">a file of localization strings such as one created by SaveLocalizations</param>
		/// <returns>true if successful, false if unsuccessful or incomplete</returns>
		/// <remarks>
		///	The file must contain two lines per string: one to set default values, and one to set localized values.
		///	Each line is essentially a substring of C# code, containing a type, a string ID, and a single string.
		///	Example entries:
		///		StringTable["ProgressBar.Text"]="Hello World!";
		///		StringTableOrig["ProgressBar.Text"]=@"Hello World!";
		///	</remarks>
		public bool LoadLocalizations(string LocalizationFile)
		{
			return C1.Util.Localization.C1Localizer.LoadLocalizations(LocalizationFile);
		}

		/// <summary>
		/// Load turns a LocalizationFile into string assets of the C1Chart* assemblies
		/// </summary>
		/// <param name="stream">a stream localization strings such as one created by SaveLocalizations</param>
		/// <returns>true if successful, false if unsuccessful or incomplete</returns>
		/// <remarks>
		///	The file must contain two lines per string: one to set default values, and one to set localized values.
		///	Each line is essentially a substring of C# code, containing a type, a string ID, and a single string.
		///	Example entries:
		///		StringTable["ProgressBar.Text"]="Hello World!";
		///		StringTableOrig["ProgressBar.Text"]=@"Hello World!";
		///	</remarks>
		public bool LoadLocalizations(System.IO.Stream stream)
		{
			return C1.Util.Localization.C1Localizer.LoadLocalizations(stream);
		}

		/// <summary>
		/// Load turns a LocalizationFile into string assets of the C1Chart* assemblies
		/// </summary>
		/// <param name="byteArray">location of file localization strings such as one made by MakeByteArray</param>
		/// <returns>true if successful, false if unsuccessful or incomplete</returns>
		/// <remarks>
		///	The file must contain two lines per string: one to set default values, and one to set localized values.
		///	Each line is essentially a substring of C# code, containing a type, a string ID, and a single string.
		///	Example entries:
		///		StringTable["ProgressBar.Text"]="Hello World!";
		///		StringTableOrig["ProgressBar.Text"]=@"Hello World!";
		///	</remarks>
		public bool LoadLocalizations(byte[] byteArray)
		{
			return C1.Util.Localization.C1Localizer.LoadLocalizations(byteArray);
		}

		internal SmartPainterEngine SmartPainterEngine
		{
			get
			{
				if (_smartPainterEngine == null)
				{
					_smartPainterEngine = new SmartPainterEngine();
					// The fixed presets are added only when missing, on first creation. Group
					// presets start with an empty array, while header and footer presets start
					// with null.
					if (_smartPainterEngine.GetPreset("Group0") == null)
					{
						_smartPainterEngine.SetPreset("Group0", new float[0], C1.Util.Localization.C1Localizer.GetString("Settings for Group0 override"));
					}
					if (_smartPainterEngine.GetPreset("Group1") == null)
					{
						_smartPainterEngine.SetPreset("Group1", new float[0], C1.Util.Localization.C1Localizer.GetString("Settings for Group1 override"));
					}
					if (_smartPainterEngine.GetPreset("Header") == null)
					{
						_smartPainterEngine.SetPreset("Header", null, C1.Util.Localization.C1Localizer.GetString("Settings for header background"));
					}
					if (_smartPainterEngine.GetPreset("Header.Text") == null)
					{
						_smartPainterEngine.SetPreset("Header.Text", null, C1.Util.Localization.C1Localizer.GetString("Settings for header text"));
					}
					if (_smartPainterEngine.GetPreset("Footer") == null)
					{
						_smartPainterEngine.SetPreset("Footer", null, C1.Util.Localization.C1Localizer.GetString("Settings for footer background"));
					}
					if (_smartPainterEngine.GetPreset("Footer.Text") == null)
					{
						_smartPainterEngine.SetPreset("Footer.Text", null, C1.Util.Localization.C1Localizer.GetString("Settings for footer text"));
					}
				}
				return _smartPainterEngine;
			}
		}

		/// <summary>
		/// Gets the VisualEffects object.
		/// </summary>
		[Editor(typeof(C1.Win.C1Chart.SmartPainterEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("Gets the VisualEffects object.")]
		[C1Category("Appearance")]
		public VisualEffects VisualEffects
		{
			get
			{
				if (_smartPainter == null)
				{
					_smartPainter = new VisualEffects(SmartPainterEngine, this);
				}
				return _smartPainter;
			}
		}

		/// <summary>
		/// Gets or sets the visual effects settings as a string.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal string VisualEffectsData
		{
			get
			{
				if (_smartPainterEngine != null)
				{
					// Default settings save as an empty string, and a chart that never used visual
					// effects also gives an empty string.
					if (_smartPainterEngine.IsDefault()) return "";
					return _smartPainterEngine.SaveAllToString();
				}
				return "";
			}
			set
			{
				// Setting this creates the engine and its presets if needed before loading.
				SmartPainterEngine.LoadAllFromString(value);
			}
		}


		private void sp_Changed(object sender, EventArgs e)
		{
			Dirty = true;
			Invalidate();
		}

		/// <summary>
		/// creates a baseChartTitle
		/// </summary>
		/// <param name="style"></param>
		/// <param name="compass"></param>
		/// <returns></returns>
		protected override baseChartTitle createTitle(baseChartStyle style, C1.Win.C1ChartBase.CompassEnum compass)
		{
			return new ChartTitle(style, this, compass);
		}

        protected override AccessibleObject CreateAccessibilityInstance()
		{
            return new C1ChartAccessibleObject(this);
		}

        /// <summary>
		/// A public call you can make to the control from an external thirdparty app to recolor using a preset interface
		/// </summary>
		/// <param name="theme">C1ThemePropertyCollection object or similar</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme leaves the chart unchanged.
			if (theme == null) return;

			// Colors are reset first, so values the theme does not hold go back to defaults
			// instead of keeping the last theme's values.
			this.Style.ResetBackColor();
			this.Style.ResetForeColor();
			this.Style.Border.Color = System.Drawing.Color.Transparent;
			this.Style.ResetImageAlignment();
			foreach (Axis ax in this.ChartArea.Axes) ax.ResetForeColor();


			string cPath = null;
			C1ThemeProxy thp = new C1ThemeProxy(theme);

			cPath = "C1Chart\\Chart2D\\ColorGeneration";
			if (thp.HasValue(cPath)) this.ColorGeneration = thp.GetEnum<ColorGeneration>(cPath, ColorGeneration.Custom);

			ApplyStyle(this, thp, this.Style, "C1Chart\\Chart2D\\Styles\\Chart\\");
			ApplyStyle(this.ChartArea, thp, this.ChartArea.Style, "C1Chart\\Chart2D\\Styles\\ChartArea\\");
			ApplyStyle(Header, thp, Header.Style, "C1Chart\\Chart2D\\Styles\\Header\\");
			ApplyStyle(Footer, thp, Footer.Style, "C1Chart\\Chart2D\\Styles\\Footer\\");
			ApplyStyle(this.Legend, thp, this.Legend.Style, "C1Chart\\Chart2D\\Styles\\Legend\\");

			PlotArea pa = this.ChartArea.PlotArea;
			pa.ResetBackColor();
			pa.ResetForeColor();
			cPath = "C1Chart\\Chart2D\\Styles\\PlotArea\\BackColor";
			if (thp.HasValue(cPath)) pa.BackColor = thp.GetColor(cPath);
			cPath = "C1Chart\\Chart2D\\Styles\\PlotArea\\BackColor2";
			// BackColor2 is always set, falling back to Color.Empty, so a second gradient color
			// from an earlier theme does not remain.
			pa.BackColor2 = thp.GetColor(cPath, System.Drawing.Color.Empty);
			cPath = "C1Chart\\Chart2D\\Styles\\PlotArea\\GradientStyle";
			if (thp.HasValue(cPath)) pa.GradientStyle = (GradientStyleEnum)thp.GetEnum<GradientStyleEnum>(cPath, GradientStyleEnum.None);
			cPath = "C1Chart\\Chart2D\\Styles\\PlotArea\\HatchStyle";
			if (thp.HasValue(cPath)) pa.HatchStyle = (HatchStyleEnum)thp.GetEnum<HatchStyleEnum>(cPath, HatchStyleEnum.None);
			cPath = "C1Chart\\Chart2D\\Styles\\PlotArea\\Opaque";
			if (thp.HasValue(cPath)) pa.Opaque = thp.GetBool(cPath);
			cPath = "C1Chart\\Chart2D\\Styles\\PlotArea\\ForeColor";
			if (thp.HasValue(cPath)) pa.ForeColor = thp.GetColor(cPath);

			foreach (Axis ax in this.ChartArea.Axes)
			{
				// All axes read the same theme keys, so every axis gets the same colors.
				string pth = "C1Chart\\Chart2D\\Axes";
				cPath = pth + "\\ForeColor";
				if (thp.HasValue(cPath)) ax.ForeColor = thp.GetColor(cPath);
				cPath = pth + "\\MajorGridColor";
				if (thp.HasValue(cPath)) ax.GridMajor.Color = thp.GetColor(cPath);
				cPath = pth + "\\MinorGridColor";
				if (thp.HasValue(cPath)) ax.GridMinor.Color = thp.GetColor(cPath);
			}

			cPath = "C1Chart\\Chart2D\\Miscellaneous\\UseAntiAliasedGraphics";
			if (thp.HasValue(cPath)) UseAntiAliasedGraphics = thp.GetBool(cPath);
			cPath = "C1Chart\\Chart2D\\Miscellaneous\\UseAntiAliasedText";
			if (thp.HasValue(cPath)) UseAntiAliasedText = thp.GetBool(cPath);
		}

		/// <summary>
		/// Remembers the last font a theme applied, so a later theme without a font can tell that
		/// font apart from one the user set.
		/// </summary>
		Font _themedFont = null;
		private void ApplyStyle(object styledObject, C1ThemeProxy tp, Style style, string path)
		{
			// The chart's own style was already reset by ThemeChanged and is skipped here. Other
			// parts are reset before the theme values are applied.
			if (styledObject != this)
			{
				style.ResetBackColor();
				style.ResetFont();
				style.ResetForeColor();
				style.ResetImageAlignment();
			}
			style.Border.Color = System.Drawing.Color.Transparent;
			string cPath = path + "BackColor";
			if (tp.HasValue(cPath)) style.BackColor = tp.GetColor(cPath);
			cPath = path + "BackColor2";
			style.BackColor2 = tp.GetColor(cPath, System.Drawing.Color.Empty);
			cPath = path + "GradientStyle";
			if (tp.HasValue(cPath)) style.GradientStyle = (GradientStyleEnum)tp.GetEnum<GradientStyleEnum>(cPath, GradientStyleEnum.None);
			cPath = path + "HatchStyle";
			if (tp.HasValue(cPath)) style.HatchStyle = (HatchStyleEnum)tp.GetEnum<HatchStyleEnum>(cPath, HatchStyleEnum.None);
			cPath = path + "Opaque";
			if (tp.HasValue(cPath)) style.Opaque = tp.GetBool(cPath);
			cPath = path + "ForeColor";
			if (tp.HasValue(cPath)) style.ForeColor = tp.GetColor(cPath);
			cPath = path + "Font";
			// When the theme has no font, a style still using the previous theme's font is reset;
			// a font set by the user is kept.
			if (tp.HasValue(cPath)) style.Font = _themedFont = tp.GetFont(cPath);
			else if (style.Font.Equals(_themedFont)) style.ResetFont();
			cPath = path + "HorizontalAlignment";
			if (tp.HasValue(cPath)) style.HorizontalAlignment = (AlignHorzEnum)tp.GetEnum<AlignHorzEnum>(cPath, AlignHorzEnum.General);
			cPath = path + "VerticalAlignment";
			if (tp.HasValue(cPath)) style.VerticalAlignment = (AlignVertEnum)tp.GetEnum<AlignVertEnum>(cPath, AlignVertEnum.Center);
			cPath = path + "Rotation";
			if (tp.HasValue(cPath)) style.Rotation = (RotationEnum)tp.GetEnum<RotationEnum>(cPath, RotationEnum.Rotate0);
			cPath = path + "Opaque";
			if (tp.HasValue(cPath)) style.Opaque = tp.GetBool(cPath);
			cPath = path + "Autowrap";
			if (tp.HasValue(cPath)) style.Autowrap = tp.GetBool(cPath);
			cPath = path + "VerticalText";
			if (tp.HasValue(cPath)) style.VerticalText = tp.GetBool(cPath);
			cPath = path + "Border\\BorderStyle";
			if (tp.HasValue(cPath)) style.Border.BorderStyle = (BorderStyleEnum)tp.GetEnum<BorderStyleEnum>(cPath, BorderStyleEnum.None);
			cPath = path + "Border\\Color";
			if (tp.HasValue(cPath)) style.Border.Color = tp.GetColor(cPath);
			cPath = path + "Border\\Rounding";
			if (tp.HasValue(cPath)) style.Border.Rounding.All = tp.GetInt(cPath);
			cPath = path + "Border\\Thickness";
			if (tp.HasValue(cPath)) style.Border.Thickness = tp.GetInt(cPath);
		}

        /// <summary>Provides information to accessibility client applications.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class ChartAreaAccessibleObject:  baseChartRectAccessibleObject
        {
            private Area _area;
            /// <summary>
            /// Creates a new accessible object.
            /// </summary>
            /// <param name="area"></param>
            public ChartAreaAccessibleObject(Area area): base("ChartArea", area._area, area._area._chart)
            {
                _area = area;
            }
            /// <summary>
            /// Returns the number of children belonging to an accessible object.
            /// </summary>
            /// <returns>The number of children belonging to an accessible object.</returns>
            public override int GetChildCount()
            {
                // The four children are always AxisX, AxisY, AxisY2 and PlotArea, in that order,
                // and GetChild relies on those indexes.
                if (_area != null) return 4; // Axis X, Axis Y, Axis Y2, PlotArea
                return base.GetChildCount ();
            }
            /// <summary>
            /// Returns the specified child accessible object.
            /// </summary>
            /// <param name="index">The zero-based index of the child accessible object.</param>
            /// <returns>An AccessibleObject that represents the child accessible object corresponding to the specified index.</returns>
            public override AccessibleObject GetChild(int index)
            {
                if (index >= 0 && index < GetChildCount() && _area != null)
                {
                    switch(index)
                    {
                        case 0:
                            return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("AxisX", _area.AxisX._axis, _area._area._chart, this);
                        case 1:
                            return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("AxisY", _area.AxisY._axis, _area._area._chart, this);
                        case 2:
                            return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("AxisY2", _area.AxisY2._axis, _area._area._chart, this);
                        case 3:
                            return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("PlotArea", _area.PlotArea._plotarea, _area._area._chart, this);
                    }
                }
                return null;
            }

        }

        /// <summary>Provides information to accessibility client applications.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class C1ChartAccessibleObject:  baseChartAccessibleObject
        {
            private C1Chart _chart;
            /// <summary>
            /// Creates a new accessible object.
            /// </summary>
            /// <param name="chart"></param>
            public C1ChartAccessibleObject(C1Chart chart): base(chart)
            {
                _chart = chart;
            }
            /// <summary>
            /// Returns the number of children belonging to an accessible object.
            /// </summary>
            /// <returns>The number of children belonging to an accessible object.</returns>
            public override int GetChildCount()
            {
                // Children are the labels first, by label index, then Header, Footer, Legend and
                // the area. For example, with 2 labels index 2 is Header and index 5 is the area.
                if (_chart != null) return 4 + _chart.ChartLabels.Count;
                return base.GetChildCount ();
            }
            /// <summary>
            /// Returns the specified child accessible object.
            /// </summary>
            /// <param name="index">The zero-based index of the child accessible object.</param>
            /// <returns>An AccessibleObject that represents the child accessible object corresponding to the specified index.</returns>
            public override AccessibleObject GetChild(int index)
            {
                // Indexes outside 0 to GetChildCount()-1 return null.
                if (index >= 0 && index < GetChildCount() && _chart != null)
                {
                    int n = _chart.ChartLabels.Count;
                    if (index < n)
                    {
                        Label l = _chart.ChartLabels[index];
                        return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject(l.Name, l._label, _chart);
                    }
                    switch(index - n)
                    {
                        case 0:
                            return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("Header", ((baseChart)_chart).Header, _chart);
                        case 1:
                            return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("Footer", ((baseChart)_chart).Footer, _chart);
                        case 2:
                            return new C1.Win.C1ChartBase.baseChart.baseChartRectAccessibleObject("Legend", ((baseChart)_chart).Legend, _chart);
                        case 3:
                            return new C1Chart.ChartAreaAccessibleObject(_chart.ChartArea);
                    }
                }
                return null;
            }

        }

	}
}
