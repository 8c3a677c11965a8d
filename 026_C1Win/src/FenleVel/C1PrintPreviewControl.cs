/*
 * Print preview control built on ToolStripContainer. A preview pane fills the content panel, with
 * a tabbed thumbnail and outline pane and a search panel beside it; five toolbars sit on the top
 * panel, and the status and search strips on the bottom. Most preview properties pass straight
 * through to the pane's tools integrator, which is read from the pane on every access. Init
 * creates the pane before InitializeComponent wires it in, then builds the toolbar model that
 * snapshots the strips. ISupportInitialize brackets loading: EndInit swaps default tooltips and
 * texts for their current localized strings, and the next resize refreshes toolbar visibility.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

using C1.Util.Win;
using C1.Win.FenleVel.Core;
// using C1.Win.C1PrintDocument: the older edition's document namespace; this edition's, C1.FenleVel, is imported below
using C1.FenleVel;
using C1.Win.FenleVel.Design;
using C1.Win.Localization;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using SmartAssembly.Attributes;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Represents an integrated preview control, containing a preview pane, a navigation panel, toolbars and a status bar.
    /// </summary>
    [C1Description("C1PrintPreviewControl", "Represents an integrated preview control, containing a preview pane, a navigation panel, toolbars and a status bar.")]
    [System.ComponentModel.ToolboxItem(true)]
    [System.ComponentModel.DesignTimeVisible(true)]
    [ToolboxBitmap(typeof(C1PrintPreviewControl), "C1PrintPreviewControl.png")]
    [Docking(DockingBehavior.Ask)]
    [LicenseProvider]
    [Designer(typeof(C1.Win.FenleVel.Design.C1PrintPreviewControlDesigner))]
    public partial class C1PrintPreviewControl : ToolStripContainer, ISupportInitialize, IC1WmComponentChanged, IC1ThemeControl
    {
        /// <summary>
        /// True between BeginInit and EndInit; every resize during that span refreshes toolbar
        /// visibility.
        /// </summary>
        private bool _initializing = false;
        /// <summary>
        /// Set at the end of EndInit and cleared by the first resize that finds a preview pane, so
        /// one resize after loading refreshes toolbar visibility.
        /// </summary>
        private bool _afterInit = false;
        /// <summary>
        /// Default size of 730 by 500; the designer layout uses the same 730 width for the status
        /// strip and the content panel.
        /// </summary>
        internal static readonly Size DefaultControlSize = new Size(730, 500);

        /// <summary>
        /// Create a new control for showning <see cref="Document"/>.
        /// </summary>
        public C1PrintPreviewControl()
        {
            // Licence validation runs only when the calling assembly is a different one, compared
            // by full name; construction from inside this assembly skips it.
            if (System.Reflection.Assembly.GetCallingAssembly().FullName != System.Reflection.Assembly.GetExecutingAssembly().FullName)
            {
                C1.Util.Licensing.ProviderInfo.Validate(typeof(FenleVelPane), this);
            }

            Init();
        }

        /// <summary>
        /// Create a new control for showning <see cref="Document"/>.
        /// </summary>
        /// <param name="info">The <see cref="C1.Util.Licensing.ProviderInfo.Key"/>
        /// token for the current instance of the control. If the information is valid
        /// calling assembly, control type and the control instance will be evaluated,
        /// then provider.info.key created.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1PrintPreviewControl(string info)
        {
            if (System.Reflection.Assembly.GetCallingAssembly().FullName != System.Reflection.Assembly.GetExecutingAssembly().FullName)
            {
                // This overload also passes the calling assembly and the info token to the
                // validator.
                C1.Util.Licensing.ProviderInfo.Validate(typeof(FenleVelPane), this, System.Reflection.Assembly.GetCallingAssembly(), info);
            }

            Init();
        }

        private void Init()
        {
			// The pane must exist before InitializeComponent, which calls BeginInit and EndInit on
			// it and hands it to the thumbnail view, the outline view and the search panel.
			m_previewPane = new FenleVelPane();

            InitializeComponent();

            // On NT-family systems with major version 6 or higher, the navigation pane's extended
            // window style is set to the composited style. This happens each time its handle is
            // created, including after the handle is recreated.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                Environment.OSVersion.Version.Major >= 6)
            {
                navigationPane.HandleCreated += delegate(object s, EventArgs e)
                {
                    C1.Util.Win.Win32.SetWindowLong(navigationPane.Handle, C1.Util.Win.Win32.GWL_EXSTYLE, C1.Util.Win.Win32.WS_EX_COMPOSITED);
                };
            }
            // Each of the six toolbar strips gets a helper set up by
            // ToolStripTextBoxDisposeHelper.
            ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(fileStrip);
            ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(pageStrip);
            ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(navigationStrip);
            ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(zoomStrip);
            ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(textStrip);
            ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(searchStrip);

			// Created after the strips are fully built, because each toolbar snapshots its strip
			// and items in its constructor; the state at this point is the baseline for
			// ShouldSerializeToolBars. It also needs the pane, because naming the items reads
			// Visible properties that go through AvailablePreviewActions.
			_toolBars = new PreviewToolBars(this);

			if (m_previewPane != null)
			{
				// The progress bar and the search panel start hidden.
				if (ToolsIntegrator.PreviewProgressBar != null)
				{
					ToolsIntegrator.PreviewProgressBar.Visible = false;
				}
				if (ToolsIntegrator.PreviewTextSearchPanel != null)
				{
					ToolsIntegrator.PreviewTextSearchPanel.DesiredVisible = false;
				}
			}

		}

		private FenleVelToolsIntegrator ToolsIntegrator
		{
			// Null only when there is no pane; most properties below use it without a null check.
			get { return m_previewPane == null ? null : m_previewPane.ToolsIntegrator; }
		}

        /// <summary>
        /// Backing delegate for the explicit interface event; the accessors combine handlers into
        /// it and remove them directly.
        /// </summary>
        private event C1WmComponentChangedHandler _c1wmComponentChangedHandler;

		event C1WmComponentChangedHandler IC1WmComponentChanged.C1WmComponentChangedHandler
		{
            [Obfuscation(Exclude = true)]
			[DoNotObfuscate]
            add { _c1wmComponentChangedHandler = (C1WmComponentChangedHandler)Delegate.Combine(_c1wmComponentChangedHandler, value); }
            [Obfuscation(Exclude = true)]
			[DoNotObfuscate]
			remove { _c1wmComponentChangedHandler = (C1WmComponentChangedHandler)Delegate.Remove(_c1wmComponentChangedHandler, value); }
		}

        [Obfuscation(Exclude = true)]
			[DoNotObfuscate]
		object IC1WmComponentChanged.GetService(Type type)
		{
			return GetService(type);
		}

		protected override void DefWndProc(ref Message m)
		{
			// Window message number 1280 is consumed here. It raises the component-changed event
			// with this control as both sender and argument, and it is not passed to the default
			// procedure.
			if (m.Msg == 1280)
			{
				if (_c1wmComponentChangedHandler != null)
					_c1wmComponentChangedHandler(this, this);

				return;
			}

            base.DefWndProc(ref m);
        }

        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return DefaultControlSize;
            }
        }

        /// <summary>
        /// see <see cref="System.Windows.Forms.ToolStripContainer.TopToolStripPanelVisible"/>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool TopToolStripPanelVisible
        {
            get
            {
                // These panel properties are redeclared with new and marked to be hidden from the
                // property grid and from designer serialization; they read and write the base
                // members unchanged.
                return base.TopToolStripPanelVisible;
            }
            set
            {
                base.TopToolStripPanelVisible = value;
            }
        }

        /// <summary>
        /// see <see cref="System.Windows.Forms.ToolStripContainer.BottomToolStripPanelVisible"/>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool BottomToolStripPanelVisible
        {
            get
            {
                return base.BottomToolStripPanelVisible;
            }
            set
            {
                base.BottomToolStripPanelVisible = value;
            }
        }

        /// <summary>
        /// see <see cref="System.Windows.Forms.ToolStripContainer.LeftToolStripPanelVisible"/>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool LeftToolStripPanelVisible
        {
            get
            {
                return base.LeftToolStripPanelVisible;
            }
            set
            {
                base.LeftToolStripPanelVisible = value;
            }
        }

        /// <summary>
        /// see <see cref="System.Windows.Forms.ToolStripContainer.RightToolStripPanelVisible"/>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool RightToolStripPanelVisible
        {
            get
            {
                return base.RightToolStripPanelVisible;
            }
            set
            {
                base.RightToolStripPanelVisible = value;
            }
        }

        /// <summary>
        /// see <see cref="System.Windows.Forms.ToolStripContainer.ContentPanel"/>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ToolStripContentPanel ContentPanel
        {
            get
            {
                return base.ContentPanel;
            }
        }

        /// <summary>
        /// see <see cref="System.Windows.Forms.ToolStripContainer.LeftToolStripPanel"/>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ToolStripPanel LeftToolStripPanel
        {
            get
            {
                return base.LeftToolStripPanel;
            }
        }

        /// <summary>
        /// see <see cref="System.Windows.Forms.ToolStripContainer.TopToolStripPanel"/>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ToolStripPanel TopToolStripPanel
        {
            get
            {
                return base.TopToolStripPanel;
            }
        }

        /// <summary>
        /// see <see cref="System.Windows.Forms.ToolStripContainer.RightToolStripPanel"/>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ToolStripPanel RightToolStripPanel
        {
            get
            {
                return base.RightToolStripPanel;
            }
        }

        /// <summary>
        /// see <see cref="System.Windows.Forms.ToolStripContainer.BottomToolStripPanel"/>
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ToolStripPanel BottomToolStripPanel
        {
            get
            {
                return base.BottomToolStripPanel;
            }
        }


        internal IDesignerHost DesignerHost
        {
            // Null unless the control is sited in a designer that provides IDesignerHost; the
            // toolbar model uses it to destroy components when restoring item lists.
            get { return (IDesignerHost)GetService(typeof(IDesignerHost)); }
        }

        /// <summary>
        /// Gets options controlling the behavior of export modules.
        /// </summary>
        [C1Description("C1PrintPreviewControl.ExportOptions", "Gets options controlling the behavior of export modules.")]
        [C1Category("Preview")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ExportOptions ExportOptions
        {
            get
            {
                return PreviewPane.ExportOptions;
            }
        }

		/// <summary>
		/// Gets the preview pane.
		/// </summary>
        [C1Description("C1PrintPreviewControl.PreviewPane", "Gets the preview pane.")]
		[C1Category("Preview")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FenleVelPane PreviewPane
        {
            get
            {
				return m_previewPane;
            }
        }

        /// <summary>
        /// Gets or sets the document shown by the preview.
        /// </summary>
        [C1Description("C1PrintPreviewControl.Document", "Gets or sets the document shown by the preview.")]
        [C1Category("Preview")]
		[TypeConverter(typeof(FenleVelPane.DocumentTypeConverter))]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Document
		{
			get
			{
				return PreviewPane.Document;
			}
			set
			{
				PreviewPane.Document = value;
			}
		}


        /// <summary>
        /// Gets or sets flags indicating which tools should be available in the preview.
        /// </summary>
        [C1Description("C1PrintPreviewControl.AvailablePreviewActions", "Gets or sets flags indicating which tools should be available in the preview.")]
        [C1Category("Preview")]
        [DefaultValue(FenleVelActionFlags.All)]
        [Browsable(true)]
        [Editor(typeof(C1.FenleVel.Design.FlagsEnumEditor), typeof(UITypeEditor))]        
        public FenleVelActionFlags AvailablePreviewActions
        {
            get
            {
                // The toolbar and item Visible entries in the property grid read and set bits in
                // this value.
                return ToolsIntegrator.AvailablePreviewActions;
            }
            set
            {
                ToolsIntegrator.AvailablePreviewActions = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the navigation panel should be visible in the preview.
        /// </summary>
        [C1Description("C1PrintPreviewControl.NavigationPanelVisible", "Gets or sets a value indicating whether the navigation panel should be visible in the preview.")]
        [C1Category("Preview")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool NavigationPanelVisible
        {
            get
            {
                return ToolsIntegrator.NavigationPanelVisible;
            }
            set
            {
                ToolsIntegrator.NavigationPanelVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the status bar should be visible in the preview.
        /// </summary>
        [C1Description("C1PrintPreviewControl.StatusBarVisible", "Gets or sets a value indicating whether the status bar should be visible in the preview.")]
        [C1Category("Preview")]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool StatusBarVisible
        {
            get
            {
                return ToolsIntegrator.StatusBarVisible;
            }
            set
            {
                ToolsIntegrator.StatusBarVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text search panel should be visible in the preview.
        /// </summary>
        [C1Description("C1PrintPreviewControl.TextSearchPanelVisible", "Gets or sets a value indicating whether the text search panel should be visible in the preview.")]
        [C1Category("Preview")]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        public bool TextSearchPanelVisible
        {
            get
            {
                FenleVelToolsIntegrator integrator = ToolsIntegrator;
                // With the Panel style, the answer is the panel's desired visibility. With any
                // other style it is the search toolbar's visibility, but always false in design
                // mode. With no integrator it is false.
                if (integrator != null)
                {
                    switch (integrator.TextSearchUIStyle)
                    {
                        case TextSearchUIStyle.Panel:
                            return integrator.PreviewTextSearchPanel.DesiredVisible;
                        default:
                            return (!DesignMode && integrator.SearchToolBarVisible);
                    }
                }

                return false;
            }
            set
            {
                FenleVelToolsIntegrator integrator = ToolsIntegrator;
                if (integrator != null)
                {
                    switch (integrator.TextSearchUIStyle)
                    {
                        case TextSearchUIStyle.Panel:
                            integrator.PreviewTextSearchPanel.DesiredVisible = value;
                            break;
                        default:
                            // In design mode with a style other than Panel, the value is dropped,
                            // so the search toolbar is never turned on here.
                            if (!DesignMode)
							integrator.SearchToolBarVisible = value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the type of UI used for text search.
        /// </summary>
        [C1Description("C1PrintPreviewControl.TextSearchUIStyle", "Specifies the type of UI used for text search.")]
        [C1Category("Preview")]
        [DefaultValue(TextSearchUIStyle.Panel)]
        [Browsable(true)]
        public TextSearchUIStyle TextSearchUIStyle
        {
            get
            {
                return ToolsIntegrator.TextSearchUIStyle;
            }
            set
            {
                ToolsIntegrator.TextSearchUIStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating which set of predefined images is used by the preview.
        /// </summary>
        [C1Description("C1PrintPreviewControl.ImageSet", "Gets or sets a value indicating which set of predefined images is used by the preview.")]
        [C1Category("Preview")]
        [DefaultValue(ImageSetEnum.Flat)]
        [Browsable(true)]
        public ImageSetEnum ImageSet
        {
            get
            {
                return ToolsIntegrator.ImageSet;
            }
            set
            {
                // Setting the current value does nothing.
                if (ToolsIntegrator.ImageSet == value)
                    return;

                // While the pane is missing or still initializing, the value goes through
                // SetImageSetInit and layout is not touched.
                if (PreviewPane == null || PreviewPane.Initializing)
                {
                    ToolsIntegrator.SetImageSetInit(value);
                    return;
                }
                ISite site = Site;
                // In a designer with a component change service, the change goes through
                // SetImageSetDesign, which receives that service; layout is suspended around the
                // call.
                if (site != null && site.DesignMode)
                {
                    IDesignerHost host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                    if (host != null)
                    {
                        IComponentChangeService svc = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                        if (svc != null)
                        {
                            SuspendLayout();
                            ToolsIntegrator.SetImageSetDesign(value, svc);
                            ResumeLayout(true);
                            return;
                        }
                    }
                }
                // Otherwise the plain setter runs with layout suspended, then resumed with an
                // immediate layout pass.
                SuspendLayout();
                ToolsIntegrator.ImageSet = value;
                ResumeLayout(true);
            }
        }

        /// <summary>
        /// Gets or sets the thumbnail view caption.
        /// </summary>
        [C1Description("C1PrintPreviewControl.ThumbnailViewCaption", "Gets or sets the thumbnail view caption.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public String ThumbnailViewCaption
        {
            get
            {
                // The caption is the thumbnail tab page's text; nothing else stores it.
                return thumbnailPage.Text;
            }
            set
            {
                thumbnailPage.Text = value;
            }
        }

        protected internal bool ShouldSerializeThumbnailViewCaption()
        {
            // Serialized only when the tab text differs from the current localized default.
            return thumbnailPage.Text != Strings.PrintPreviewControl.ThumbnailViewCaption;
        }

        protected internal void ResetThumbnailViewCaption()
        {
            thumbnailPage.Text = Strings.PrintPreviewControl.ThumbnailViewCaption;
        }

        /// <summary>
        /// Gets or sets the outline view caption.
        /// </summary>
        [C1Description("C1PrintPreviewControl.OutlineViewCaption", "Gets or sets the outline view caption.")]
        [C1Category("Preview")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public String OutlineViewCaption
        {
            get
            {
                return outlinePage.Text;
            }
            set
            {
                outlinePage.Text = value;
            }
        }

        protected internal bool ShouldSerializeOutlineViewCaption()
        {
            // Same rule for the outline tab: serialized only when its text differs from the
            // localized default.
            return outlinePage.Text != Strings.PrintPreviewControl.OutlineViewCaption;
        }

        protected internal void ResetOutlineViewCaption()
        {
            outlinePage.Text = Strings.PrintPreviewControl.OutlineViewCaption;
        }

        [C1Category("Preview")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FenleVelThumbnailView PreviewThumbnailView
        {
            get
            {
                return ToolsIntegrator.PreviewThumbnailView;
            }
        }

        [C1Category("Preview")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FenleVelOutlineView PreviewOutlineView
        {
            get
            {
                return ToolsIntegrator.PreviewOutlineView;
            }
        }

        [C1Category("Preview")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FenleVelTextSearchPanel PreviewTextSearchPanel
        {
            get
            {
                return ToolsIntegrator.PreviewTextSearchPanel;
            }
        }

        /// <summary>
        /// Gets a control that contains progress bar. Used for internal purposes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolStripProgressBar PreviewProgressBar
        {
            get
            {
                return ToolsIntegrator.PreviewProgressBar;
            }
        }

        /// <summary>
        /// Gets a control that contains status text. Used for internal purposes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolStripStatusLabel PreviewStatusText
        {
            get
            {
                return ToolsIntegrator.PreviewStatusText;
            }
        }

        /// <summary>
        /// Gets a control that contains custom navigation toolbar. Used for internal purposes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control PreviewNavigationPanel
        {
            get
            {
                return ToolsIntegrator.PreviewNavigationPanel;
            }
        }

        /// <summary>
        /// Gets a control that contains custom status text. Used for internal purposes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control PreviewStatusBar
        {
            get
            {
                return ToolsIntegrator.PreviewStatusBar;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A resize during loading, or the first one after EndInit, refreshes toolbar
            // visibilities. _afterInit is cleared only when a pane exists, so without a pane the
            // refresh stays pending.
            if (_initializing || _afterInit)
            {
                if (m_previewPane != null)
                {
                    ToolsIntegrator.UpdateToolStripVisibilities();
                    _afterInit = false;
                }
            }
        }

        #region ** initialization


        void ISupportInitialize.BeginInit()
        {
            // Marks the start of loading; every resize from here until EndInit refreshes toolbar
            // visibility.
            _initializing = true;
        }

        void CheckToolTip(ToolStripItem item, System.Type type, string propertyName)
        {

            // Replaces a tooltip still at the built-in text with the text resolved through user
            // resources. The named public static string property is read twice: once with
            // StringsManager.SkipUserResources set, giving the built-in default, and once
            // normally. If the item's tooltip equals the first result, it gets the second; a
            // customized tooltip is left alone. The name must exist on the given type as a public
            // static property.
            PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Static);
            string defaultText;
            // The flag belongs to StringsManager as a whole and is cleared in finally, so an
            // exception from the getter cannot leave user resources switched off.
            StringsManager.SkipUserResources = true;
            try
            {
                defaultText = (string)pi.GetValue(null, null);
            }
            finally
            {
                StringsManager.SkipUserResources = false;
            }
            if (item.ToolTipText == defaultText)
                item.ToolTipText = (string)pi.GetValue(null, null);
            
        }
        void CheckText(ToolStripItem item, System.Type type, string propertyName)
        {

            // Same two-read check as CheckToolTip, applied to the item's Text instead of its
            // tooltip.
            PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Static);
            string defaultText;
            StringsManager.SkipUserResources = true;
            try
            {
                defaultText = (string)pi.GetValue(null, null);
            }
            finally
            {
                StringsManager.SkipUserResources = false;
            }
			if (item.Text == defaultText)
                item.Text = (string)pi.GetValue(null, null);
        }
        void ISupportInitialize.EndInit()
        {
            // Loading is marked finished before the item texts are checked.
            _initializing = false;

            // Each item is checked against the string its text was given in InitializeComponent.
            // The zoom tool menu items use the zoom-in and zoom-out tool strings for both text and
            // tooltip, and the page label uses a ToolsIntegrator string.
            CheckToolTip(btnHandTool, typeof(Strings.PreviewAction), "ToolTipToolHand");
            CheckToolTip(btnSelectTextTool, typeof(Strings.PreviewAction), "ToolTipToolTextSelect");
            CheckToolTip(btnFind, typeof(Strings.PreviewAction), "ToolTipFind");
            CheckToolTip(btnZoomTool, typeof(Strings.PreviewAction), "ToolTipToolZoomIn");
            CheckToolTip(itemZoomInTool, typeof(Strings.PreviewAction), "ToolTipToolZoomIn");
            CheckText(itemZoomInTool, typeof(Strings.PreviewAction), "ToolTipToolZoomIn");
            CheckToolTip(itemZoomOutTool, typeof(Strings.PreviewAction), "ToolTipToolZoomOut");
            CheckText(itemZoomOutTool, typeof(Strings.PreviewAction), "ToolTipToolZoomOut");
            CheckToolTip(btnZoomOut, typeof(Strings.PreviewAction), "ToolTipZoomOut");
            CheckToolTip(btnZoomIn, typeof(Strings.PreviewAction), "ToolTipZoomIn");
            CheckToolTip(btnGoFirst, typeof(Strings.PreviewAction), "ToolTipGoToFirstPage");
            CheckToolTip(btnGoPrev, typeof(Strings.PreviewAction), "ToolTipGoToPrevPage");

			CheckText(lblPage, typeof(Strings.ToolsIntegrator), "LabelPage");

            CheckToolTip(btnGoNext, typeof(Strings.PreviewAction), "ToolTipGoToNextPage");
            CheckToolTip(btnGoLast, typeof(Strings.PreviewAction), "ToolTipGotoLastPage");
            CheckToolTip(btnHistoryPrev, typeof(Strings.PreviewAction), "ToolTipHistoryPrev");
            CheckToolTip(btnHistoryNext, typeof(Strings.PreviewAction), "ToolTipHistoryNext");
            CheckToolTip(btnPageSingle, typeof(Strings.PreviewAction), "ToolTipViewSinglePage");
            CheckToolTip(btnPageContinuous, typeof(Strings.PreviewAction), "ToolTipViewContinuous");
            CheckToolTip(btnPageFacing, typeof(Strings.PreviewAction), "ToolTipViewFacing");
            CheckToolTip(btnPageFacingContinuous, typeof(Strings.PreviewAction), "ToolTipViewFacingContinuous");
            CheckToolTip(btnFileOpen, typeof(Strings.PreviewAction), "ToolTipFileOpen");
            CheckToolTip(btnFileSave, typeof(Strings.PreviewAction), "ToolTipFileSave");
            CheckToolTip(btnPageSetup, typeof(Strings.PreviewAction), "ToolTipPageSetup");
            CheckToolTip(btnPrint, typeof(Strings.PreviewAction), "ToolTipPrint");
            CheckToolTip(btnReflow, typeof(Strings.PreviewAction), "ToolTipReflow");
            CheckToolTip(btnSearchNext, typeof(Strings.PreviewAction), "ToolTipSearchNext");
            CheckToolTip(btnSearchPrevious, typeof(Strings.PreviewAction), "ToolTipSearchPrevious");
            CheckToolTip(btnMatchCase, typeof(Strings.PreviewAction), "ToolTipMatchCase");
            CheckToolTip(btnMatchWholeWord, typeof(Strings.PreviewAction), "ToolTipMatchWholeWord");
            CheckToolTip(btnCloseSearch, typeof(Strings.PreviewAction), "ToolTipCloseSearch");

			// Set last, so the next resize refreshes toolbar visibilities with the loaded
			// settings.
			_afterInit = true;
        }
        #endregion //** initialization

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the components container is disposed here; base.Dispose handles the child
                // controls.
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1PrintPreviewControl));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusText = new System.Windows.Forms.ToolStripStatusLabel();
            this.leftSplitter = new System.Windows.Forms.Splitter();
            this.navigationPane = new C1PrintPreviewControl.NoScaleTabControl();
            this.thumbnailPage = new System.Windows.Forms.TabPage();
            this.thumbnails = new C1.Win.FenleVel.FenleVelThumbnailView();
            this.outlinePage = new System.Windows.Forms.TabPage();
            this.outline = new C1.Win.FenleVel.FenleVelOutlineView();
            this.rightSplitter = new System.Windows.Forms.Splitter();
            this.textSearchPanel = new C1.Win.FenleVel.FenleVelTextSearchPanel();
            this.textStrip = new System.Windows.Forms.ToolStrip();
            this.btnHandTool = new System.Windows.Forms.ToolStripButton();
            this.btnSelectTextTool = new System.Windows.Forms.ToolStripButton();
            this.btnFind = new System.Windows.Forms.ToolStripButton();
            this.zoomStrip = new System.Windows.Forms.ToolStrip();
            this.btnZoomTool = new System.Windows.Forms.ToolStripSplitButton();
            this.itemZoomInTool = new System.Windows.Forms.ToolStripMenuItem();
            this.itemZoomOutTool = new System.Windows.Forms.ToolStripMenuItem();
            this.btnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.txtZoomFactor = new System.Windows.Forms.ToolStripTextBox();
            this.dropZoomFactor = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.navigationStrip = new System.Windows.Forms.ToolStrip();
            this.btnGoFirst = new System.Windows.Forms.ToolStripButton();
            this.btnGoPrev = new System.Windows.Forms.ToolStripButton();
            this.lblPage = new System.Windows.Forms.ToolStripLabel();
            this.txtPageNo = new System.Windows.Forms.ToolStripTextBox();
            this.lblOfPages = new System.Windows.Forms.ToolStripLabel();
            this.btnGoNext = new System.Windows.Forms.ToolStripButton();
            this.btnGoLast = new System.Windows.Forms.ToolStripButton();
            this.sepNav2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnHistoryPrev = new System.Windows.Forms.ToolStripSplitButton();
            this.btnHistoryNext = new System.Windows.Forms.ToolStripSplitButton();
            this.pageStrip = new System.Windows.Forms.ToolStrip();
            this.btnPageSingle = new System.Windows.Forms.ToolStripButton();
            this.btnPageContinuous = new System.Windows.Forms.ToolStripButton();
            this.btnPageFacing = new System.Windows.Forms.ToolStripButton();
            this.btnPageFacingContinuous = new System.Windows.Forms.ToolStripButton();
            this.fileStrip = new System.Windows.Forms.ToolStrip();
            this.btnFileOpen = new System.Windows.Forms.ToolStripSplitButton();
            this.btnFileSave = new System.Windows.Forms.ToolStripButton();
            this.btnPageSetup = new System.Windows.Forms.ToolStripButton();
            this.btnPrint = new System.Windows.Forms.ToolStripButton();
            this.btnReflow = new System.Windows.Forms.ToolStripButton();
            this.searchStrip = new System.Windows.Forms.ToolStrip();
            this.lblSearch = new System.Windows.Forms.ToolStripLabel();
            this.txtSearchText = new System.Windows.Forms.ToolStripTextBox();
            this.btnSearchNext = new System.Windows.Forms.ToolStripButton();
            this.btnSearchPrevious = new System.Windows.Forms.ToolStripButton();
            this.sepSearch1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMatchCase = new System.Windows.Forms.ToolStripButton();
            this.btnMatchWholeWord = new System.Windows.Forms.ToolStripButton();
            this.btnCloseSearch = new System.Windows.Forms.ToolStripButton();
            this.statusStrip.SuspendLayout();
            this.navigationPane.SuspendLayout();
            this.thumbnailPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_previewPane)).BeginInit();
            this.outlinePage.SuspendLayout();
            this.searchStrip.SuspendLayout();
            this.textStrip.SuspendLayout();
            this.zoomStrip.SuspendLayout();
            this.navigationStrip.SuspendLayout();
            this.pageStrip.SuspendLayout();
            this.fileStrip.SuspendLayout();
            this.ContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.statusText});
            this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip.Location = new System.Drawing.Point(0, 0);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(730, 22);
            this.statusStrip.TabIndex = 0;
            // 
            // progressBar
            // 
            this.progressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 16);
            this.progressBar.Tag = "FenleVelProgressBar";
            // 
            // statusText
            // 
            this.statusText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Left;
            this.statusText.Name = "statusText";
            this.statusText.Size = new System.Drawing.Size(0, 17);
            this.statusText.Tag = "FenleVelStatusLabel";
            // 
            // leftSplitter
            // 
            this.leftSplitter.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftSplitter.Location = new System.Drawing.Point(173, 0);
            this.leftSplitter.Name = "leftSplitter";
            this.leftSplitter.Size = new System.Drawing.Size(4, 490);
            this.leftSplitter.TabIndex = 0;
            this.leftSplitter.TabStop = false;
            // 
            // navigationPane
            // 
            this.navigationPane.Multiline = true;
            this.navigationPane.Controls.Add(this.thumbnailPage);
            this.navigationPane.Controls.Add(this.outlinePage);
            this.navigationPane.Dock = System.Windows.Forms.DockStyle.Left;
            this.navigationPane.Location = new System.Drawing.Point(0, 0);
            this.navigationPane.MinimumSize = new System.Drawing.Size(80, 100);
            this.navigationPane.Name = "navigationPane";
            this.navigationPane.SelectedIndex = 0;
            this.navigationPane.Size = new System.Drawing.Size(173, 490);
            this.navigationPane.TabIndex = 0;
            // 
            // thumbnailPage
            // 
            this.thumbnailPage.Controls.Add(this.thumbnails);
            this.thumbnailPage.Location = new System.Drawing.Point(4, 22);
            this.thumbnailPage.Name = "thumbnailPage";
            this.thumbnailPage.Size = new System.Drawing.Size(165, 464);
            this.thumbnailPage.TabIndex = 0;
            this.thumbnailPage.Text = Strings.PrintPreviewControl.ThumbnailViewCaption;
            // 
            // thumbnails
            // 
            this.thumbnails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.thumbnails.Location = new System.Drawing.Point(0, 0);
            this.thumbnails.Name = "thumbnails";
            this.thumbnails.OwnerDraw = true;
            this.thumbnails.PreviewPane = m_previewPane;
            this.thumbnails.Size = new System.Drawing.Size(165, 464);
            this.thumbnails.TabIndex = 0;
            this.thumbnails.ThumbnailNavigation = true;
            this.thumbnails.ThumbnailSize = new System.Drawing.Size(96, 96);
            this.thumbnails.UseImageAsThumbnail = false;
            // 
            // previewPane
            // 
            this.m_previewPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_previewPane.Document = null;
            this.m_previewPane.IntegrateExternalTools = true;
            this.m_previewPane.Location = new System.Drawing.Point(176, 0);
            this.m_previewPane.Name = "previewPane";
            this.m_previewPane.Size = new System.Drawing.Size(343, 490);
            this.m_previewPane.TabIndex = 0;
            // 
            // outlinePage
            // 
            this.outlinePage.Controls.Add(this.outline);
            this.outlinePage.Location = new System.Drawing.Point(4, 22);
            this.outlinePage.Name = "outlinePage";
            this.outlinePage.Size = new System.Drawing.Size(162, 527);
            this.outlinePage.TabIndex = 1;
            this.outlinePage.Text = Strings.PrintPreviewControl.OutlineViewCaption;
            // 
            // outline
            // 
            this.outline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outline.LineColor = System.Drawing.Color.Empty;
            this.outline.Location = new System.Drawing.Point(0, 0);
            this.outline.Name = "outline";
            this.outline.PreviewPane = this.m_previewPane;
            this.outline.Size = new System.Drawing.Size(162, 527);
            this.outline.TabIndex = 0;
            // 
            // rightSplitter
            // 
            this.rightSplitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightSplitter.Location = new System.Drawing.Point(490, 0);
            this.rightSplitter.Name = "rightSplitter";
            this.rightSplitter.Size = new System.Drawing.Size(4, 490);
            this.rightSplitter.TabIndex = 1;
            this.rightSplitter.TabStop = false;
            // 
            // textSearchPanel
            // 
            this.textSearchPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.textSearchPanel.Location = new System.Drawing.Point(493, 0);
            this.textSearchPanel.MinimumSize = new System.Drawing.Size(200, 240);
            this.textSearchPanel.Name = "textSearchPanel";
            this.textSearchPanel.PreviewPane = this.m_previewPane;
            this.textSearchPanel.Size = new System.Drawing.Size(200, 240);
            this.textSearchPanel.TabIndex = 0;
            // 
            // fileStrip
            // 
            this.fileStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.fileStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFileOpen,
            this.btnFileSave,
            this.btnPageSetup,
            this.btnPrint,
            this.btnReflow});
            this.fileStrip.Location = new System.Drawing.Point(0, 0);
            this.fileStrip.Name = "fileStrip";
            this.fileStrip.TabIndex = 0;
            // 
            // btnFileOpen
            // 
            this.btnFileOpen.Image = ((System.Drawing.Image)(resources.GetObject("btnFileOpen.Image")));
            this.btnFileOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFileOpen.Name = "btnFileOpen";
            this.btnFileOpen.Size = new System.Drawing.Size(32, 22);
            this.btnFileOpen.Tag = "FenleVelActionEnum.FileOpen";
            this.btnFileOpen.ToolTipText = Strings.PreviewAction.ToolTipFileOpen;
            // 
            // btnFileSave
            // 
            this.btnFileSave.Image = ((System.Drawing.Image)(resources.GetObject("btnFileSave.Image")));
            this.btnFileSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFileSave.Name = "btnFileSave";
            this.btnFileSave.Size = new System.Drawing.Size(23, 22);
            this.btnFileSave.Tag = "FenleVelActionEnum.FileSave";
            this.btnFileSave.ToolTipText = Strings.PreviewAction.ToolTipFileSave;
            // 
            // btnPageSetup
            // 
            this.btnPageSetup.Image = ((System.Drawing.Image)(resources.GetObject("btnPageSetup.Image")));
            this.btnPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPageSetup.Name = "btnPageSetup";
            this.btnPageSetup.Size = new System.Drawing.Size(23, 22);
            this.btnPageSetup.Tag = "FenleVelActionEnum.PageSetup";
            this.btnPageSetup.ToolTipText = Strings.PreviewAction.ToolTipPageSetup;
            // 
            // btnPrint
            // 
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(23, 22);
            this.btnPrint.Tag = "FenleVelActionEnum.Print";
            this.btnPrint.ToolTipText = Strings.PreviewAction.ToolTipPrint;
            // 
            // btnReflow
            // 
            this.btnReflow.Image = ((System.Drawing.Image)(resources.GetObject("btnReflow.Image")));
            this.btnReflow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReflow.Name = "btnReflow";
            this.btnReflow.Size = new System.Drawing.Size(23, 22);
            this.btnReflow.Tag = "FenleVelActionEnum.Reflow";
            this.btnReflow.ToolTipText = Strings.PreviewAction.ToolTipReflow;
            // 
            // zoomStrip
            // 
            this.zoomStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.zoomStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnZoomTool,
            this.btnZoomOut,
            this.txtZoomFactor,
            this.dropZoomFactor,
            this.btnZoomIn});
            this.zoomStrip.Location = new System.Drawing.Point(0, 0);
            this.zoomStrip.Name = "zoomStrip";
            this.zoomStrip.TabIndex = 1;
            // 
            // btnZoomTool
            // 
            this.btnZoomTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemZoomInTool,
            this.itemZoomOutTool});
            this.btnZoomTool.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomTool.Image")));
            this.btnZoomTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomTool.Name = "btnZoomTool";
            this.btnZoomTool.Size = new System.Drawing.Size(32, 22);
            this.btnZoomTool.Tag = "FenleVelActionEnum.ZoomInTool";
            this.btnZoomTool.ToolTipText = Strings.PreviewAction.ToolTipToolZoomIn;
            // 
            // itemZoomInTool
            // 
            this.itemZoomInTool.Image = ((System.Drawing.Image)(resources.GetObject("itemZoomInTool.Image")));
            this.itemZoomInTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.itemZoomInTool.Name = "itemZoomInTool";
            this.itemZoomInTool.Size = new System.Drawing.Size(144, 22);
            this.itemZoomInTool.Tag = "FenleVelActionEnum.ZoomInTool";
            this.itemZoomInTool.Text = Strings.PreviewAction.ToolTipToolZoomIn;
            this.itemZoomInTool.ToolTipText = Strings.PreviewAction.ToolTipToolZoomIn;
            // 
            // itemZoomOutTool
            // 
            this.itemZoomOutTool.Image = ((System.Drawing.Image)(resources.GetObject("itemZoomOutTool.Image")));
            this.itemZoomOutTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.itemZoomOutTool.Name = "itemZoomOutTool";
            this.itemZoomOutTool.Size = new System.Drawing.Size(144, 22);
            this.itemZoomOutTool.Tag = "FenleVelActionEnum.ZoomOutTool";
            this.itemZoomOutTool.Text = Strings.PreviewAction.ToolTipToolZoomOut;
            this.itemZoomOutTool.ToolTipText = Strings.PreviewAction.ToolTipToolZoomOut;
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomOut.Image")));
            this.btnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(23, 22);
            this.btnZoomOut.Tag = "FenleVelActionEnum.ZoomOut";
            this.btnZoomOut.ToolTipText = Strings.PreviewAction.ToolTipZoomOut;
            // 
            // txtZoomFactor
            // 
            this.txtZoomFactor.Name = "txtZoomFactor";
            this.txtZoomFactor.Size = new System.Drawing.Size(48, 25);
            this.txtZoomFactor.Tag = "FenleVelActionEnum.ZoomFactor";
            // 
            // dropZoomFactor
            // 
            this.dropZoomFactor.Name = "dropZoomFactor";
            this.dropZoomFactor.Size = new System.Drawing.Size(13, 22);
            this.dropZoomFactor.Tag = "FenleVelActionEnum.ZoomFactor";
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomIn.Image")));
            this.btnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(23, 22);
            this.btnZoomIn.Tag = "FenleVelActionEnum.ZoomIn";
            this.btnZoomIn.ToolTipText = Strings.PreviewAction.ToolTipZoomIn;
            // 
            // navigationStrip
            // 
            this.navigationStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.navigationStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnGoFirst,
            this.btnGoPrev,
            this.lblPage,
            this.txtPageNo,
            this.lblOfPages,
            this.btnGoNext,
            this.btnGoLast,
            this.sepNav2,
            this.btnHistoryPrev,
            this.btnHistoryNext});
            this.navigationStrip.Location = new System.Drawing.Point(0, 0);
            this.navigationStrip.Name = "navigationStrip";
            this.navigationStrip.TabIndex = 2;
            // 
            // btnGoFirst
            // 
            this.btnGoFirst.Image = ((System.Drawing.Image)(resources.GetObject("btnGoFirst.Image")));
            this.btnGoFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGoFirst.Name = "btnGoFirst";
            this.btnGoFirst.Size = new System.Drawing.Size(23, 22);
            this.btnGoFirst.Tag = "FenleVelActionEnum.GoFirst";
            this.btnGoFirst.ToolTipText = Strings.PreviewAction.ToolTipGoToFirstPage;
            // 
            // btnGoPrev
            // 
            this.btnGoPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnGoPrev.Image")));
            this.btnGoPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGoPrev.Name = "btnGoPrev";
            this.btnGoPrev.Size = new System.Drawing.Size(23, 22);
            this.btnGoPrev.Tag = "FenleVelActionEnum.GoPrev";
            this.btnGoPrev.ToolTipText = Strings.PreviewAction.ToolTipGoToPrevPage;
            // 
            // lblPage
            // 
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new System.Drawing.Size(31, 22);
            this.lblPage.Tag = "FenleVelActionEnum.GoPageLabel";
            this.lblPage.Text = Strings.ToolsIntegrator.LabelPage;
            // 
            // txtPageNo
            // 
            this.txtPageNo.Name = "txtPageNo";
            this.txtPageNo.Size = new System.Drawing.Size(34, 25);
            this.txtPageNo.Tag = "FenleVelActionEnum.GoPageNumber";
            // 
            // lblOfPages
            // 
            this.lblOfPages.Name = "lblOfPages";
            this.lblOfPages.Size = new System.Drawing.Size(26, 22);
            this.lblOfPages.Tag = "FenleVelActionEnum.GoPageCount";
            this.lblOfPages.Text = string.Format(Strings.ToolsIntegrator.OfPagesFmt, 0);
            // 
            // btnGoNext
            // 
            this.btnGoNext.Image = ((System.Drawing.Image)(resources.GetObject("btnGoNext.Image")));
            this.btnGoNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGoNext.Name = "btnGoNext";
            this.btnGoNext.Size = new System.Drawing.Size(23, 22);
            this.btnGoNext.Tag = "FenleVelActionEnum.GoNext";
            this.btnGoNext.ToolTipText = Strings.PreviewAction.ToolTipGoToNextPage;
            // 
            // btnGoLast
            // 
            this.btnGoLast.Image = ((System.Drawing.Image)(resources.GetObject("btnGoLast.Image")));
            this.btnGoLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGoLast.Name = "btnGoLast";
            this.btnGoLast.Size = new System.Drawing.Size(23, 22);
            this.btnGoLast.Tag = "FenleVelActionEnum.GoLast";
            this.btnGoLast.ToolTipText = Strings.PreviewAction.ToolTipGotoLastPage;
            // 
            // sepNav2
            // 
            this.sepNav2.Name = "sepNav2";
            this.sepNav2.Size = new System.Drawing.Size(6, 25);
            this.sepNav2.Tag = "FenleVelActionEnum.None";
            // 
            // btnHistoryPrev
            // 
            this.btnHistoryPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnHistoryPrev.Image")));
            this.btnHistoryPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHistoryPrev.Name = "btnHistoryPrev";
            this.btnHistoryPrev.Size = new System.Drawing.Size(32, 22);
            this.btnHistoryPrev.Tag = "FenleVelActionEnum.HistoryPrev";
            this.btnHistoryPrev.ToolTipText = Strings.PreviewAction.ToolTipHistoryPrev;
            // 
            // btnHistoryNext
            // 
            this.btnHistoryNext.Image = ((System.Drawing.Image)(resources.GetObject("btnHistoryNext.Image")));
            this.btnHistoryNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHistoryNext.Name = "btnHistoryNext";
            this.btnHistoryNext.Size = new System.Drawing.Size(32, 22);
            this.btnHistoryNext.Tag = "FenleVelActionEnum.HistoryNext";
            this.btnHistoryNext.ToolTipText = Strings.PreviewAction.ToolTipHistoryNext;
            // 
            // pageStrip
            // 
            this.pageStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.pageStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPageSingle,
            this.btnPageContinuous,
            this.btnPageFacing,
            this.btnPageFacingContinuous});
            this.pageStrip.Location = new System.Drawing.Point(0, 0);
            this.pageStrip.Name = "pageStrip";
            this.pageStrip.TabIndex = 3;
            // 
            // btnPageSingle
            // 
            this.btnPageSingle.Image = ((System.Drawing.Image)(resources.GetObject("btnPageSingle.Image")));
            this.btnPageSingle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPageSingle.Name = "btnPageSingle";
            this.btnPageSingle.Size = new System.Drawing.Size(23, 22);
            this.btnPageSingle.Tag = "FenleVelActionEnum.PageSingle";
            this.btnPageSingle.ToolTipText = Strings.PreviewAction.ToolTipViewSinglePage;
            // 
            // btnPageContinuous
            // 
            this.btnPageContinuous.Image = ((System.Drawing.Image)(resources.GetObject("btnPageContinuous.Image")));
            this.btnPageContinuous.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPageContinuous.Name = "btnPageContinuous";
            this.btnPageContinuous.Size = new System.Drawing.Size(23, 22);
            this.btnPageContinuous.Tag = "FenleVelActionEnum.PageContinuous";
            this.btnPageContinuous.ToolTipText = Strings.PreviewAction.ToolTipViewContinuous;
            // 
            // btnPageFacing
            // 
            this.btnPageFacing.Image = ((System.Drawing.Image)(resources.GetObject("btnPageFacing.Image")));
            this.btnPageFacing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPageFacing.Name = "btnPageFacing";
            this.btnPageFacing.Size = new System.Drawing.Size(23, 22);
            this.btnPageFacing.Tag = "FenleVelActionEnum.PageFacing";
            this.btnPageFacing.ToolTipText = Strings.PreviewAction.ToolTipViewFacing;
            // 
            // btnPageFacingContinuous
            // 
            this.btnPageFacingContinuous.Image = ((System.Drawing.Image)(resources.GetObject("btnPageFacingContinuous.Image")));
            this.btnPageFacingContinuous.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPageFacingContinuous.Name = "btnPageFacingContinuous";
            this.btnPageFacingContinuous.Size = new System.Drawing.Size(23, 22);
            this.btnPageFacingContinuous.Tag = "FenleVelActionEnum.PageFacingContinuous";
            this.btnPageFacingContinuous.ToolTipText = Strings.PreviewAction.ToolTipViewFacingContinuous;
            // 
            // textStrip
            // 
            this.textStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.textStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnHandTool,
            this.btnSelectTextTool,
            this.btnFind});
            this.textStrip.Location = new System.Drawing.Point(0, 0);
            this.textStrip.Name = "textStrip";
            this.textStrip.TabIndex = 4;
            // 
            // btnHandTool
            // 
            this.btnHandTool.Image = ((System.Drawing.Image)(resources.GetObject("btnHandTool.Image")));
            this.btnHandTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHandTool.Name = "btnHandTool";
            this.btnHandTool.Size = new System.Drawing.Size(23, 22);
            this.btnHandTool.Tag = "FenleVelActionEnum.HandTool";
            this.btnHandTool.ToolTipText = Strings.PreviewAction.ToolTipToolHand;
            // 
            // btnSelectTextTool
            // 
            this.btnSelectTextTool.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectTextTool.Image")));
            this.btnSelectTextTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectTextTool.Name = "btnSelectTextTool";
            this.btnSelectTextTool.Size = new System.Drawing.Size(23, 22);
            this.btnSelectTextTool.Tag = "FenleVelActionEnum.SelectTextTool";
            this.btnSelectTextTool.ToolTipText = Strings.PreviewAction.ToolTipToolTextSelect;
            // 
            // btnFind
            // 
            this.btnFind.Image = ((System.Drawing.Image)(resources.GetObject("btnFind.Image")));
            this.btnFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(23, 22);
            this.btnFind.Tag = "FenleVelActionEnum.Find";
            this.btnFind.ToolTipText = Strings.PreviewAction.ToolTipFind;
            // 
            // searchStrip
            // 
            this.searchStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.searchStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblSearch,
            this.txtSearchText,
            this.btnSearchNext,
            this.btnSearchPrevious,
            this.sepSearch1,
            this.btnMatchCase,
            this.btnMatchWholeWord,
            this.btnCloseSearch});
            this.searchStrip.Location = new System.Drawing.Point(0, 0);
            this.searchStrip.Name = "searchStrip";
            this.searchStrip.Size = new System.Drawing.Size(444, 25);
            this.searchStrip.Tag = "FenleVelSearchToolStrip";
            this.searchStrip.TabIndex = 6;
            this.searchStrip.Visible = false;
            // 
            // lblSearch
            // 
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(33, 22);
            this.lblSearch.Tag = "FenleVelActionEnum.SearchLabel";
            this.lblSearch.Text = Strings.ToolsIntegrator.LabelFind;
            // 
            // txtSearchText
            // 
            this.txtSearchText.Name = "txtSearchText";
            this.txtSearchText.Size = new System.Drawing.Size(200, 25);
            this.txtSearchText.Tag = "FenleVelActionEnum.SearchText";
            // 
            // btnSearchNext
            // 
            this.btnSearchNext.Image = ((System.Drawing.Image)(resources.GetObject("btnSearchNext.Image")));
            this.btnSearchNext.Name = "btnSearchNext";
            this.btnSearchNext.Size = new System.Drawing.Size(23, 22);
            this.btnSearchNext.Tag = "FenleVelActionEnum.SearchNext";
            this.btnSearchNext.ToolTipText = Strings.PreviewAction.ToolTipSearchNext;
            // 
            // btnSearchPrevious
            // 
            this.btnSearchPrevious.Image = ((System.Drawing.Image)(resources.GetObject("btnSearchPrevious.Image")));
            this.btnSearchPrevious.Name = "btnSearchPrevious";
            this.btnSearchPrevious.Size = new System.Drawing.Size(23, 22);
            this.btnSearchPrevious.Tag = "FenleVelActionEnum.SearchPrevious";
            this.btnSearchPrevious.ToolTipText = Strings.PreviewAction.ToolTipSearchPrevious;
            // 
            // sepSearch1
            // 
            this.sepSearch1.Name = "sepSearch1";
            this.sepSearch1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnMatchCase
            // 
            this.btnMatchCase.Name = "btnMatchCase";
            this.btnMatchCase.Size = new System.Drawing.Size(73, 22);
            this.btnMatchCase.Tag = "FenleVelActionEnum.MatchCase";
            this.btnMatchCase.Text = Strings.ToolsIntegrator.LabelMatchCase;
            this.btnMatchCase.ToolTipText = Strings.PreviewAction.ToolTipMatchCase;
            // 
            // btnMatchWholeWord
            // 
            this.btnMatchWholeWord.Name = "btnMatchWholeWord";
            this.btnMatchWholeWord.Size = new System.Drawing.Size(77, 22);
            this.btnMatchWholeWord.Tag = "FenleVelActionEnum.MatchWholeWord";
            this.btnMatchWholeWord.Text = Strings.ToolsIntegrator.LabelMatchWholeWord;
            this.btnMatchWholeWord.ToolTipText = Strings.PreviewAction.ToolTipMatchWholeWord;
            // 
            // btnCloseSearch
            // 
            this.btnCloseSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnCloseSearch.Image")));
            this.btnCloseSearch.Name = "btnCloseSearch";
            this.btnCloseSearch.Size = new System.Drawing.Size(23, 22);
            this.btnCloseSearch.Tag = "FenleVelActionEnum.CloseSearch";
            this.btnCloseSearch.ToolTipText = Strings.PreviewAction.ToolTipCloseSearch;
            // 
            // C1PrintPreviewControl
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            // 
            // C1PrintPreviewControl.ContentPanel
            // 
            this.ContentPanel.Controls.Add(this.m_previewPane);
            this.ContentPanel.Controls.Add(this.leftSplitter);
            this.ContentPanel.Controls.Add(this.navigationPane);
            this.ContentPanel.Controls.Add(this.rightSplitter);
            this.ContentPanel.Controls.Add(this.textSearchPanel);
            this.ContentPanel.Size = new System.Drawing.Size(730, 490);
            // 
            // C1PrintPreviewControl.BottomToolStripPanel
            // 
            this.BottomToolStripPanel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BottomToolStripPanel.Controls.Add(this.statusStrip);
            this.BottomToolStripPanel.Controls.Add(this.searchStrip);
            // 
            // C1PrintPreviewControl.TopToolStripPanel
            // 
            this.TopToolStripPanel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TopToolStripPanel.Controls.Add(this.textStrip);
            this.TopToolStripPanel.Controls.Add(this.pageStrip);
            this.TopToolStripPanel.Controls.Add(this.navigationStrip);
            this.TopToolStripPanel.Controls.Add(this.zoomStrip);
            this.TopToolStripPanel.Controls.Add(this.fileStrip);
            ((System.ComponentModel.ISupportInitialize)(this.m_previewPane)).EndInit();
            this.textStrip.ResumeLayout(false);
            this.textStrip.PerformLayout();
            this.pageStrip.ResumeLayout(false);
            this.pageStrip.PerformLayout();
            this.navigationStrip.ResumeLayout(false);
            this.navigationStrip.PerformLayout();
            this.zoomStrip.ResumeLayout(false);
            this.zoomStrip.PerformLayout();
            this.fileStrip.ResumeLayout(false);
            this.fileStrip.PerformLayout();
            this.searchStrip.ResumeLayout(false);
            this.searchStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.navigationPane.ResumeLayout(false);
            this.thumbnailPage.ResumeLayout(false);
            this.outlinePage.ResumeLayout(false);
            this.ContentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Container disposed in Dispose; it stays null unless something assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.ToolStripStatusLabel statusText;
        private System.Windows.Forms.Splitter leftSplitter;
        /// <summary>
        /// Declared as TabControl but created as NoScaleTabControl in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.TabControl navigationPane;
        private System.Windows.Forms.TabPage thumbnailPage;
        private FenleVelThumbnailView thumbnails;
        /// <summary>
        /// Created in Init before InitializeComponent, not inside it.
        /// </summary>
        private FenleVelPane m_previewPane;
        private System.Windows.Forms.TabPage outlinePage;
        private FenleVelOutlineView outline;
        private System.Windows.Forms.Splitter rightSplitter;
        private FenleVelTextSearchPanel textSearchPanel;
        private System.Windows.Forms.ToolStrip textStrip;
        private System.Windows.Forms.ToolStripButton btnHandTool;
        private System.Windows.Forms.ToolStripButton btnSelectTextTool;
        private System.Windows.Forms.ToolStripButton btnFind;
        private System.Windows.Forms.ToolStrip zoomStrip;
        private System.Windows.Forms.ToolStripSplitButton btnZoomTool;
        private System.Windows.Forms.ToolStripMenuItem itemZoomInTool;
        private System.Windows.Forms.ToolStripMenuItem itemZoomOutTool;
        private System.Windows.Forms.ToolStripButton btnZoomOut;
        private System.Windows.Forms.ToolStripTextBox txtZoomFactor;
        private System.Windows.Forms.ToolStripDropDownButton dropZoomFactor;
        private System.Windows.Forms.ToolStripButton btnZoomIn;
        private System.Windows.Forms.ToolStrip navigationStrip;
        private System.Windows.Forms.ToolStripButton btnGoFirst;
        private System.Windows.Forms.ToolStripButton btnGoPrev;
        private System.Windows.Forms.ToolStripLabel lblPage;
        private System.Windows.Forms.ToolStripTextBox txtPageNo;
        private System.Windows.Forms.ToolStripLabel lblOfPages;
        private System.Windows.Forms.ToolStripButton btnGoNext;
        private System.Windows.Forms.ToolStripButton btnGoLast;
        private System.Windows.Forms.ToolStripSeparator sepNav2;
        private System.Windows.Forms.ToolStripSplitButton btnHistoryPrev;
        private System.Windows.Forms.ToolStripSplitButton btnHistoryNext;
        private System.Windows.Forms.ToolStrip pageStrip;
        private System.Windows.Forms.ToolStripButton btnPageSingle;
        private System.Windows.Forms.ToolStripButton btnPageContinuous;
        private System.Windows.Forms.ToolStripButton btnPageFacing;
        private System.Windows.Forms.ToolStripButton btnPageFacingContinuous;
        private System.Windows.Forms.ToolStrip fileStrip;
        private System.Windows.Forms.ToolStripSplitButton btnFileOpen;
        private System.Windows.Forms.ToolStripButton btnFileSave;
        private System.Windows.Forms.ToolStripButton btnPageSetup;
        private System.Windows.Forms.ToolStripButton btnPrint;
        private System.Windows.Forms.ToolStripButton btnReflow;
        /// <summary>
        /// Starts hidden in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ToolStrip searchStrip;
        private System.Windows.Forms.ToolStripLabel lblSearch;
        private System.Windows.Forms.ToolStripTextBox txtSearchText;
        private System.Windows.Forms.ToolStripButton btnSearchNext;
        private System.Windows.Forms.ToolStripButton btnSearchPrevious;
        private System.Windows.Forms.ToolStripSeparator sepSearch1;
        private System.Windows.Forms.ToolStripButton btnMatchCase;
        private System.Windows.Forms.ToolStripButton btnMatchWholeWord;
        private System.Windows.Forms.ToolStripButton btnCloseSearch;

        #region ** theme

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // A null theme is ignored. Every other theme is applied to the whole control tree of
            // each direct child that does not implement IC1ThemeControl; the pane and the three
            // tool views receive it through their own ThemeChanged calls at the end.
            if (theme == null)
                return;
            C1ThemeProxy themeProxy = new C1ThemeProxy(theme);
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is IC1ThemeControl)
                    continue;
                themeProxy.ApplyThemeToControlTree(ctrl);
            }
            Color color = themeProxy.GetColor("FenleVel\\FenleVelPane\\BackColor", SystemColors.Control);
            // The theme color is used only when fully opaque (alpha 255); otherwise the current
            // colors stay. An opaque color paints the container, its content panel and all four
            // tool strip panels.
            if (color.A == 255)
            {
                this.BackColor = color;
                ContentPanel.BackColor = color;
                this.TopToolStripPanel.BackColor = color;
                this.BottomToolStripPanel.BackColor = color;
                this.LeftToolStripPanel.BackColor = color;
                this.RightToolStripPanel.BackColor = color;
            }
            // Font and image set fall back to the default font and the Flat set when the theme has
            // no entry. ImageSet goes through its setter, so an unchanged value does nothing.
            Font = themeProxy.GetFont("FenleVel\\C1PrintPreviewControl\\Font", System.Windows.Forms.Control.DefaultFont);
            ImageSet = themeProxy.GetEnum<ImageSetEnum>("FenleVel\\C1PrintPreviewControl\\ToolBar\\ImageSet", ImageSetEnum.Flat);
            PreviewPane.ThemeChanged(theme);
            PreviewOutlineView.ThemeChanged(theme);
            PreviewThumbnailView.ThemeChanged(theme);
            PreviewTextSearchPanel.ThemeChanged(theme);
        }
        #endregion
        #region Toolbars
        /// <summary>
        /// Toolbar model built in Init; its snapshots are the baseline for the two methods below.
        /// </summary>
        private PreviewToolBars _toolBars;
        /// <summary>
        /// ShouldSerialize&lt;Property&gt; and Reset&lt;Property&gt; pair for ToolBars, found by
        /// component-model reflection; while _toolBars is null, one returns false and the other
        /// does nothing.
        /// </summary>
        protected bool ShouldSerializeToolBars()
        {
            return _toolBars != null && _toolBars.ShouldSerialize();
        }
        protected void ResetToolBars()
        {
            if (_toolBars == null) return;
            _toolBars.Reset();
        }
        /// <summary>
        /// Content serialization makes the designer write out the toolbars' own settings instead of
        /// assigning a new instance.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PreviewToolBars ToolBars
        {
            get
            {
                return _toolBars;
            }
        }
        #endregion
	}
}
