/*
 * Supplies design-time support for the 3D chart control. Designer verbs and a smart-tag action
 * list run the wizard, property pages, file load and save, reset and the about box. An on-surface
 * DesignerUI takes hit testing, mouse and cursor handling while EnableUI is true. Load and save
 * pick between full chart files and templates by the clicked verb's text. The designer hooks
 * ChartChanged in Initialize, unhooks it in Dispose, and relays chart changes as component
 * changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1ChartBase;
using C1.Win.C1Chart3D.Designer;
using C1.Util.Licensing;

namespace C1.Win.C1Chart3D
{
	internal class ChartDesigner : baseChartDesigner
	{
		/// <summary>
		/// Created at the end of Initialize and disposed in Dispose; it is null before Initialize,
		/// so every use checks for null.
		/// </summary>
		private DesignerUI _ui;
		#region Load/Save
		/// <summary>
		/// Shared by the Load Chart and Load Chart Template verbs. Component changing is raised
		/// before the file dialog, even if the user cancels; component changed is raised only after
		/// a file is loaded.
		/// </summary>
		private void doLoad(object sender, EventArgs e)
		{
			TryRaiseComponentChanging();
			C1Chart3D chart = null;
			if(this.Control is C1Chart3D)
				chart = (C1Chart3D)this.Control;
            else
                return;

			// find out what file to load from:
			OpenFileDialog loadFileDlg = new OpenFileDialog();
			loadFileDlg.Filter = C1.Util.Localization.C1Localizer.GetString("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
			loadFileDlg.FilterIndex = 1;
			loadFileDlg.RestoreDirectory = true;
			loadFileDlg.Title = C1.Util.Localization.C1Localizer.GetString(C1.Util.Localization.C1Localizer.GetString("Load chart description from file"));
			if(loadFileDlg.ShowDialog() == DialogResult.OK)
			{
				// test if we're loading a template or a chart description file:
				// load:
				string verb = C1.Util.Localization.C1Localizer.GetString("Load Chart Template... ");
				// Matches the localized template verb text used in Initialize. "Load Chart... "
				// does not contain "Load Chart Template... ", so only the template verb picks
				// LoadChartTemplateFromFile.
				if(((DesignerVerb)sender).Text.Contains(verb))
					chart.LoadChartTemplateFromFile(loadFileDlg.FileName);
				else
					chart.LoadChartFromFile(loadFileDlg.FileName);
				TryRaiseComponentChanged();
			}
		}
		/// <summary>
		/// Mirrors doLoad for saving: the verb text selects template or full-chart saving, and
		/// nothing is written if the dialog is cancelled.
		/// </summary>
		private void doSave(object sender, EventArgs e)
		{
			TryRaiseComponentChanging();
			C1Chart3D chart = null;
			if(this.Control is C1Chart3D)
				chart = (C1Chart3D)this.Control;
            else
                return;
			SaveFileDialog saveFileDlg = new SaveFileDialog();
			saveFileDlg.Filter = C1.Util.Localization.C1Localizer.GetString("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
			saveFileDlg.FilterIndex = 1;
			saveFileDlg.RestoreDirectory = true;
			saveFileDlg.Title = C1.Util.Localization.C1Localizer.GetString(C1.Util.Localization.C1Localizer.GetString("Save chart description to file"));
			if(saveFileDlg.ShowDialog() == DialogResult.OK)
			{
				// test if we're saving a template or a chart description file:
				// save:
				string verb = C1.Util.Localization.C1Localizer.GetString("Save Chart Template... ");
				if(((DesignerVerb)sender).Text.Contains(verb))
					chart.SaveChartTemplateToFile(saveFileDlg.FileName);
				else
					chart.SaveChartToFile(saveFileDlg.FileName);
			}
		}
		#endregion
		#region Wizard/PropsDlg
		/// <summary>
		/// Runs the wizard with no designer, so no IUIService is passed.
		/// </summary>
		public static DialogResult RunWizard(C1Chart3D chart)
		{
			return RunWizard( chart, null);
		}
		/// <summary>
		/// Builds WizardProps from the chart and runs the wizard pages. The IUIService comes from
		/// the designer's site only when the designer, its component and its site are all non-null;
		/// otherwise null is passed. The dialog is disposed when this returns.
		/// </summary>
		public static DialogResult RunWizard(C1Chart3D chart, IDesigner designer)
		{
			using(Chart3DWizard wizDlg = new Chart3DWizard()) 
			{
				WizardProps props = new WizardProps(chart);
				wizDlg.Props = props;
				IUIService uiSvc = null;
				if(designer != null && designer.Component != null && designer.Component.Site != null)
					uiSvc = (IUIService)designer.Component.Site.GetService(typeof(IUIService));
				return wizDlg.RunWizard(uiSvc);
			}
		}
		public static DialogResult RunProps(C1Chart3D chart)
		{
			return RunProps(chart, null);
		}
		/// <summary>
		/// Same setup as RunWizard, but shows the dialog as property pages through RunDialog.
		/// </summary>
		public static DialogResult RunProps(C1Chart3D chart, IDesigner designer)
		{
			using(Chart3DWizard wizDlg = new Chart3DWizard()) 
			{
				WizardProps props = new WizardProps(chart);
				wizDlg.Props = props;
				IUIService uiSvc = null;
				if(designer != null && designer.Component != null && designer.Component.Site != null)
					uiSvc = (IUIService)designer.Component.Site.GetService(typeof(IUIService));
				return wizDlg.RunDialog(uiSvc);
			}
		}
        /// <summary>
        /// Returns a wizard with the given tab selected, neither shown nor disposed; the caller
        /// shows and owns it, as Chart3DViewEditor does with tab 2.
        /// </summary>
        public static Chart3DWizard CreateWizard(C1Chart3D chart, int tabnum)
        {
            Chart3DWizard wizDlg = new Chart3DWizard();
            WizardProps props = new WizardProps(chart);
            wizDlg.Props = props;
            wizDlg.SelectedTabIndex = tabnum;
            return wizDlg;
        }
		#endregion
		#region Reset/Reset to Default
		/// <summary>
		/// Asks a Yes/No question with a warning icon; only Yes returns true.
		/// </summary>
		private bool CheckWithUser()
		{
			return (MessageBox.Show(C1.Util.Localization.C1Localizer.GetString("Current data will be lost. Continue?"),
				C1.Util.Localization.C1Localizer.GetString("Warning"),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Warning) == DialogResult.Yes);
		}

		/// <summary>
		/// Shared by both reset verbs. Component changing is raised before the confirmation, so it
		/// fires even when the user declines. After Yes, the chart is reset, and with withDefaults
		/// the default data and default chart are applied on top. The Visible and Enabled shadow
		/// properties are then set to true.
		/// </summary>
		private void _doReset(object sender, EventArgs e, bool withDefaults)
		{
			TryRaiseComponentChanging();
			C1Chart3D c = (Control as C1Chart3D);
			if(c == null)
				return;

			if (CheckWithUser())
			{
				c.Reset();
				// Data :
				if (withDefaults)
				{
					c.ChartGroups._setDefaultData();
					c.SetDefaultChart(false);
				}
				TryRaiseComponentChanged();
				ShadowProperties["Visible"] = true;
				ShadowProperties["Enabled"] = true;
			}
		}
		private void doReset(object sender, EventArgs e)
		{
			_doReset(sender, e, false);
		}
		private void doResetToDefault(object sender, EventArgs e)
		{
			_doReset(sender, e, true);
		}
		#endregion
        #region Misc
		private void doAbout(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(this.Control);
		}
        /// <summary>
        /// Also called from ChartDesignerActionList.DesignerWizard. It raises component changing,
        /// runs the wizard, and raises component changed only when the wizard returns OK; it
        /// returns early when the control is not a C1Chart3D.
        /// </summary>
        internal void doWizard(object sender, EventArgs e)
        {
            TryRaiseComponentChanging();
            C1Chart3D c3d = null;
            if (this.Control is C1Chart3D)
                c3d = (C1Chart3D)this.Control;
            else
                return;
            DialogResult res = RunWizard(c3d);
            if (res == DialogResult.OK)
            {
                TryRaiseComponentChanged();
            }
        }
        /// <summary>
        /// Same flow as doWizard, but with the property pages dialog; also called from
        /// ChartDesignerActionList.DesignerProperties.
        /// </summary>
        internal void doPropPages(object sender, EventArgs e)
        {
            TryRaiseComponentChanging();
            C1Chart3D c3d = null;
            if (this.Control is C1Chart3D)
                c3d = (C1Chart3D)this.Control;
            else
                return;
            DialogResult res;
            res = RunProps(c3d);
            if (res == DialogResult.OK)
            {
                TryRaiseComponentChanged();
            }
        }
        #endregion
        #region Designer Initialization - Overrides
		/// <summary>
		/// Registers the designer verbs in menu order, hooks ChartChanged and creates the
		/// DesignerUI. The About verb's product name is read from the AssemblyProductAttribute of
		/// the assembly that holds ProviderInfo, with a fixed token removed and whitespace trimmed.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			string productStr = ((AssemblyProductAttribute)System.Attribute.GetCustomAttribute(
				Assembly.GetAssembly(typeof(ProviderInfo)), typeof(AssemblyProductAttribute))).Product;
			productStr = productStr.Replace("VelteNor", "").Trim();

			Verbs.Add(new DesignerVerb(string.Format(C1.Util.Localization.C1Localizer.GetString("About {0}..."), productStr), new EventHandler(doAbout)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Chart3D Wizard... "), new EventHandler(doWizard)));

			// Both load verbs share doLoad and both save verbs share doSave. Those handlers tell
			// the verbs apart by text, so the labels here must match the strings tested there.
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Load Chart... "), new EventHandler(doLoad)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Load Chart Template... "),
				new EventHandler(doLoad)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Save Chart... "), new EventHandler(doSave)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Save Chart Template... "),
				new EventHandler(doSave)));

			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Chart Properties... "), new EventHandler(doPropPages)));

			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Reset Chart..."), new EventHandler(doReset)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Reset To Default Chart..."), new EventHandler(doResetToDefault)));			
			// ChartChanged is hooked only when the runtime's major version is at least 2; Dispose
			// applies the same test when unhooking.
			if(Environment.Version.Major >= 2)
			{
				C1Chart3D c3d = this.Component as C1Chart3D;
				if(c3d != null)
					c3d.ChartChanged += new EventHandler(OnChartChanged);
			}
            _ui = new DesignerUI(this);
		}
        
        /// <summary>
        /// Relays any chart change as a component change while update is true; EnableUI's setter
        /// also routes through here.
        /// </summary>
        protected void OnChartChanged(object sender, EventArgs e)
        {
            if (update)
                TryRaiseComponentChanged();
        }
        private bool update = true;
		/// <summary>
		/// Unhooking with a new delegate works because delegates with the same target and method
		/// compare equal; the DesignerUI is disposed afterwards.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if(disposing)
			{
				if(Environment.Version.Major >= 2)
				{
					C1Chart3D c = this.Component as C1Chart3D;
					if(c != null)
						c.ChartChanged -= new EventHandler(OnChartChanged);
				}

                if (_ui != null)
                {
                    _ui.Dispose();
                }
			}
		}

        /// <summary>
        /// Supplies the smart-tag list bound to this designer instance.
        /// </summary>
        protected override DesignerActionList CreateActionList()
        {
            return new ChartDesignerActionList(this);
        }
        #endregion
        #region Properties/Methods
        internal DesignerUI UI
        {
            get { return _ui; }
        }
        #endregion
        #region UI Hit test
        /// <summary>
        /// With the smart designer enabled, the DesignerUI may claim mouse input at the point
        /// first; otherwise the base hit test decides.
        /// </summary>
        protected override bool GetHitTest(Point point)
        {
            if (_enableUI && _ui != null)
            {
                if (_ui.GetHitTest(point))
                    return true;
            }
            return base.GetHitTest(point);
        }

        protected override void OnMouseEnter()
        {
            base.OnMouseEnter();
            if (_enableUI && _ui != null)
            {
                _ui.Mouse_Enter(this, EventArgs.Empty);
            }
        }
        protected override void OnMouseHover()
        {
            base.OnMouseHover();
        }
        protected override void OnMouseLeave()
        {
            base.OnMouseLeave();
            if (_enableUI && _ui != null)
            {
                _ui.Mouse_Leave(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// With the smart designer enabled, the control's own cursor is shown instead of the base
        /// designer's cursor.
        /// </summary>
        protected override void OnSetCursor()
        {
            if (_enableUI && _ui != null)
            {
                Cursor.Current = Control.Cursor;
            }
            else
                base.OnSetCursor();
        }

        private bool _enableUI = true;

        /// <summary>
        /// Setting the current value again does nothing. A real change goes through OnChartChanged,
        /// which raises component changed.
        /// </summary>
        internal bool EnableUI
        {
            get { return _enableUI; }
            set
            {
                if (_enableUI != value)
                {
                    _enableUI = value;
                    OnChartChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Adds EnableUI to the designer's properties as a design-only bool in the Design category
        /// with default true, so the property grid shows it.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
            properties["EnableUI"] = TypeDescriptor.CreateProperty(typeof(ChartDesigner), "EnableUI", typeof(bool),
                        new Attribute[] {
				        CategoryAttribute.Design,
				        DesignOnlyAttribute.Yes,
				        new DefaultValueAttribute(true),
				        new DescriptionAttribute(C1.Util.Localization.C1Localizer.GetString("Enables Smart Designer")),
            });
        }
        #endregion
        /// <summary>
        /// Give other internal classes access to the protected change notification and GetService.
        /// </summary>
        internal void NotifyChanges()
        {
            this.TryRaiseComponentChanged();
        }
        internal object GetServiceInternal(Type serviceType)
        {
            return this.GetService(serviceType);
        }
	}
	#region Designer action list
    /// <summary>
    /// Smart-tag entries for the chart: chart type and the EnableUI switch as property items, and
    /// the wizard, property pages and about box as method items. Property and method items are
    /// bound by name, so ChartType, EnableUI, DesignerWizard, DesignerProperties and About must
    /// keep their names.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartDesignerActionList : DesignerActionList
    {
        private ChartDesigner _designer;
        private DesignerActionUIService _uiService;
        internal ChartDesignerActionList(ChartDesigner designer)
            : base(designer.Component)
        {
            _designer = designer;
            // May be null when the service is not available; the refreshing methods check before
            // use.
            _uiService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            items.Add(new DesignerActionPropertyItem("ChartType", C1.Util.Localization.C1Localizer.GetString("ChartType"), "ChartType"));
            items.Add(new DesignerActionMethodItem(this, "DesignerWizard", C1.Util.Localization.C1Localizer.GetString("Wizard..."), "Designer"));
            items.Add(new DesignerActionMethodItem(this, "DesignerProperties", C1.Util.Localization.C1Localizer.GetString("Properties..."), "Designer")); 
            items.Add(new DesignerActionPropertyItem("EnableUI", C1.Util.Localization.C1Localizer.GetString("Enable Smart Designer"), "Designer"));
            string productStr = ((AssemblyProductAttribute)System.Attribute.GetCustomAttribute(
                Assembly.GetAssembly(typeof(ProviderInfo)), typeof(AssemblyProductAttribute))).Product;
            productStr = productStr.Replace("VelteNor", "").Trim();
            items.Add(new DesignerActionMethodItem(this, "About", 
                string.Format(C1.Util.Localization.C1Localizer.GetString("About {0}..."), productStr), "About"));

            return items;
        }
        /// <summary>
        /// Runs the wizard, then refreshes the smart-tag panel so it shows values the wizard
        /// changed.
        /// </summary>
        public void DesignerWizard()
        {
            _designer.doWizard(this, EventArgs.Empty);
            if (_uiService != null)
                _uiService.Refresh(Component);
        }
        public void DesignerProperties()
        {
            _designer.doPropPages(this, EventArgs.Empty);
            if (_uiService != null)
                _uiService.Refresh(Component);
        }
        public void About()
        {
            ProviderInfo.ShowAboutBox(Component);
        }
        /// <summary>
        /// Indexes group 0, so it reads and writes the chart type of the first chart group only.
        /// </summary>
        public Chart3DTypeEnum ChartType
        {
            get
            {
                return ((C1Chart3D)this._designer.Control).ChartGroups[0].ChartType;
            }
            set 
            {
                C1Chart3D c3d = (C1Chart3D)_designer.Control;
                // On web charts the new type is set without notification; otherwise it is set only
                // when TryRaiseComponentChanging returns true. EnableUI below follows the same
                // rule.
                if(c3d.m_isWeb  || _designer.TryRaiseComponentChanging())
                    c3d.ChartGroups[0].ChartType = value;
            }
        }
        public bool EnableUI
        {
            get { return _designer.EnableUI; }
            set {
                C1Chart3D c3d = (C1Chart3D)_designer.Control;
                if (c3d.m_isWeb || _designer.TryRaiseComponentChanging())
                    _designer.EnableUI = value;
            }
        }
    }
	#endregion
}
