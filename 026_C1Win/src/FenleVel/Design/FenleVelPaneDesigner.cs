using System;
using C1.Util.Design.Floaties;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
#if !GRAPECITY
using CompatDesigner;
#else
using C1.Util.Design;
#endif

namespace C1.Win.FenleVel.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class FenleVelPaneDesigner : FenleVelPartDesignerBase
    {
		#region Overriden methods

		#region Hit tests

		private bool _disposed = true;

        // for margin resize status
        private bool _lastHitTest;
        
        protected override bool GetHitTest(Point p)
        {
            bool hit = base.GetHitTest(p) && (Control != null) && this.MarginResizeHitTest(Control.PointToClient(p));
            // for margin resize status
            if (hit != _lastHitTest)
            {
                GlyphManager manager = this.FindManager();
                if (manager != null)
                {
                    if (hit) manager.SetStatusText(DesignStrings.PreviewPane.MarginResizeStatus);
                    else manager.SetStatusText(string.Empty);
                }
            }
            _lastHitTest = hit;
            return _lastHitTest;
        }

        private bool MarginResizeHitTest(Point p)
        {
            return (Control != null) && (Document != null) &&
                (
                    (Control.CanSetPageSettings && Control.MarginResizeHitTest(p))
                ||
                    Control.MouseOpInProgress == MouseOpEnum.MarginResize
                );
        }

		#endregion

		#region Properties

		public FenleVelPane Control
		{
			get { return base.Control as FenleVelPane; }
		}

		public object Document
		{
			get
			{
				var v = ShadowProperties["Document"];
				if (IsTestDocument(v)) return null;
				return v;
			}

			set
			{
				ShadowProperties["Document"] = value;
				_setSampleDocument();
			}
		}

		public bool ShowToolTips
		{
			get { return ((bool)ShadowProperties["ShowToolTips"]); }
			set { ShadowProperties["ShowToolTips"] = value; }
		}

		#endregion

		#region Component change events handling

		private void _setPreviewPaneOn(IComponent c)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["PreviewPane"];
			if ((pd != null) && (pd.GetValue(c) == null) && pd.PropertyType.IsAssignableFrom(typeof(FenleVelPane)))
			{
				pd.SetValue(c, Component as FenleVelPane);
			}
		}

		private void _unsetPreviewPaneOn(IComponent c)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(c)["PreviewPane"];
			if ((pd != null) && (pd.GetValue(c) == Component))
			{
				pd.SetValue(c, null);
			}
		}

		private void _setDocument(IComponent c)
		{
			if (Document != null) 
				return;
			if (C1.FenleVel.Utils.IsC1PrintDocumentType(c.GetType()))
			{
				SetValue("Document", c);
			}
		}

		private void _unsetDocument(IComponent c)
		{
			if (Document == c)
			{
				SetValue("Document", null);
			}
		}

		private bool _checkNested()
		{
			if (PrintPreviewControl != null)
			{
				ShowMessage.Show(ShowMessage.Level.Error, DesignStrings.PreviewPane.NotSupportedInControl);
				return true;
			}
			return false;
		}

		#endregion

		#region Sample document

		private void _hideSmartTags()
		{
			DesignerActionUIService actionSvc = this.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
			if (actionSvc != null)
				actionSvc.HideUI(Component);
		}

		private void _setSampleDocument()
		{
			if (Control == null)
				return;
            IComponent doc = ShadowProperties["Document"] as IComponent;
            string name = string.Empty;
            if (doc != null && doc.Site != null) name = doc.Site.Name;
            try
			{
				SampleC1PrintDocument d = Control.Document as SampleC1PrintDocument;
				if (d == null) d = new SampleC1PrintDocument(name);
				else
				{
					d.PageLayout.PageSettings = new C1.FenleVel.C1PageSettings();
					d.SampleName = name;
				}
                C1.FenleVel.C1PrintDocument orig = C1.FenleVel.Utils.AsC1PrintDocument(doc);
                if (orig != null) d.PageLayout.PageSettings = orig.PageLayout.PageSettings;
                d.Generate();
				if(Control.Document != d) Control.Document = d;
			}
			catch
			{
				Control.Document = null;
			}
			GlyphManager manager = FindManager();
			if (manager != null)
				manager.UpdateGlyphsPositions();

		}

		#endregion

		#region Verbs

		internal void CreatePreview(object sender, EventArgs e)
		{
			_hideSmartTags();
			if (_checkNested()) return;

			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			using (DesignerTransaction tx = host.CreateTransaction(DesignStrings.PreviewPane.CreatePreview))
			{
				FenleVelPane pp = Component as FenleVelPane;

				PreviewToolsCreator creator = new PreviewToolsCreator(GetService(typeof(IDesignerHost)) as IDesignerHost, Component.Site.Container);
				try
				{
					ComponentChangeService.OnComponentChanging(pp, null);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					return;
				}
				creator.CreatePreview(pp);

				SetValue("IntegrateExternalTools", true);

				// report updated components' positions
				var integrator = pp.ToolsIntegrator;
				if (integrator != null)
				{
					if (integrator.PreviewOutlineView != null)
					{
						var designer = host.GetDesigner(integrator.PreviewOutlineView) as C1.Win.FenleVel.Design.FenleVelPartDesignerBase;
						if ((designer != null) && (designer.Manager != null)) designer.Manager.UpdateGlyphsPositions();
					}
					if (integrator.PreviewThumbnailView != null)
					{
						var designer = host.GetDesigner(integrator.PreviewThumbnailView) as C1.Win.FenleVel.Design.FenleVelPartDesignerBase;
						if ((designer != null) && (designer.Manager != null)) designer.Manager.UpdateGlyphsPositions();
					}
					if (integrator.PreviewTextSearchPanel != null)
					{
						var designer = host.GetDesigner(integrator.PreviewTextSearchPanel) as C1.Win.FenleVel.Design.FenleVelPartDesignerBase;
						if ((designer != null) && (designer.Manager != null)) designer.Manager.UpdateGlyphsPositions();
					}
				}

				ComponentChangeService.OnComponentChanged(pp, null, null, null);
				tx.Commit();
			}
		}

        private ToolStripContainer _findToolStripContainer(Control top)
        {
            foreach (ToolStripContainer tsc in Util.FindChildren(top, typeof(ToolStripContainer)))
            {
                if (Util.FindChildren(tsc.ContentPanel, typeof(FenleVelPane)).Contains(Control)) return tsc;
            }
            return null;
        }

        internal void CreateToolbars(object sender, EventArgs e)
        {
            if (_checkNested()) return;

			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			using (DesignerTransaction tx = host.CreateTransaction(DesignStrings.PreviewPane.CreateToolBars))
			{
				Control c = host.RootComponent as Control;
				if (c == null) return;

                ToolStripContainer tsc = _findToolStripContainer(c);
                if (tsc != null) c = tsc.TopToolStripPanel;

                PreviewToolsCreator creator = new PreviewToolsCreator(GetService(typeof(IDesignerHost)) as IDesignerHost, Component.Site.Container);
                c.SuspendLayout();
                creator.Prefix = Component.Site.Name;
                creator.CreateToolbars(c);
                c.ResumeLayout(true);

				SetValue("IntegrateExternalTools", true);
				tx.Commit();
			}
        }

        internal void CreateStatusBar(object sender, EventArgs e)
        {
            if (_checkNested()) return;

			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			using (DesignerTransaction tx = host.CreateTransaction(DesignStrings.PreviewPane.CreateStatusBar))
			{
				Control c = host.RootComponent as Control;
				if (c == null) return;

                ToolStripContainer tsc = _findToolStripContainer(c);
                if (tsc != null) c = tsc.BottomToolStripPanel;

                PreviewToolsCreator creator = new PreviewToolsCreator(GetService(typeof(IDesignerHost)) as IDesignerHost, Component.Site.Container);
                creator.Prefix = Component.Site.Name;
                c.SuspendLayout();
                MemberDescriptor member = TypeDescriptor.GetProperties(c)["Controls"];
                try
                {
                    ComponentChangeService.OnComponentChanging(c, member);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    c.ResumeLayout(true);
                    return;
                }
                StatusStrip s = creator.CreateStatus(c);
                if (s == null) return;
                ComponentChangeService.OnComponentChanged(c, member, null, null);
                c.ResumeLayout(true);
                s.PerformLayout();

				SetValue("IntegrateExternalTools", true);
				tx.Commit();
			}
        }

		#endregion

		#region Extra overrides

		protected override void ComponentChangeServiceComponentAdded(object sender, ComponentEventArgs e)
		{
			base.ComponentChangeServiceComponentAdded(sender, e);
			IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if ((host != null) && !host.Loading)
			{
				_setPreviewPaneOn(e.Component);
				_setDocument(e.Component);
			}
		}

		protected override void ComponentChangeServiceComponentRemoving(object sender, ComponentEventArgs e)
		{
			base.ComponentChangeServiceComponentRemoving(sender, e);
			_unsetDocument(e.Component);
			if (e.Component == Component)
			{
				foreach (IComponent c in Component.Site.Container.Components)
				{
					_unsetPreviewPaneOn(c);
				}
			}
		}

		protected override void ComponentChangeServiceComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			base.ComponentChangeServiceComponentChanged(sender, e);
			if (e.Component == ShadowProperties["Document"])
			{
				_setSampleDocument();
			}
            else if (e.Component is C1.FenleVel.C1PageSettings)
            {
                C1.FenleVel.C1PrintDocument doc = C1.FenleVel.Utils.AsC1PrintDocument(ShadowProperties["Document"]);
                if (doc != null && doc.PageLayout.Document == doc) _setSampleDocument();
            }
        }

		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);

			props.Remove("AutoScroll");
			props.Remove("AutoScrollMargin");
			props.Remove("AutoScrollMinSize");
			props.Remove("AutoSize");
			props.Remove("AutoSizeMode");
			props.Remove("BackgroundImage");
			props.Remove("BackgroundImageLayout");
			props.Remove("Cursor");
			props.Remove("ForeColor");
			props.Remove("Font");
			props.Remove("Margin");
			props.Remove("Padding");
			props.Remove("UseWaitCursor");
			Attribute[] hideAttributes = null;
			if(PrintPreviewControl != null)
			{
				props.Remove("Name");
				props.Remove("Anchor");
				props.Remove("Location");
				props.Remove("Size");
				props.Remove("Dock");
				props.Remove("Locked");
				props.Remove("MaximumSize");
				props.Remove("MinimumSize");
				props.Remove("Modifiers");
				props.Remove("GenerateMember");
				props.Remove("Visible");
				hideAttributes = new Attribute[] { new BrowsableAttribute(false) };
			}
			else
			{
				hideAttributes = new Attribute[] { };
			}

			PropertyDescriptor src = (PropertyDescriptor)props["Document"];
			props["Document"] = TypeDescriptor.CreateProperty(GetType(), src, hideAttributes);

			src = (PropertyDescriptor)props["ShowToolTips"];
			props["ShowToolTips"] = TypeDescriptor.CreateProperty(GetType(), src, new Attribute[] { });
		}

		internal override bool AllowHitTest(GlyphBase glyph)
		{
			_lastHitTest = false;
			return base.AllowHitTest(glyph);
		}

		internal override bool ControlIsHandlingMouse(Point p)
		{
			return MarginResizeHitTest(p);
		}

		internal static bool IsTestDocument(object doc)
		{
			return doc is SampleC1PrintDocument;
		}

		#endregion

		#region Glyphs

		protected override void AddGlyphs(GlyphManager manager)
		{
			base.AddGlyphs(manager);

			// base one (border)
			manager.Glyphs.Add(new PreviewPaneGlyph(this, manager));
			manager.Glyphs.Add(new RulerGlyph(this, manager, true));
			manager.Glyphs.Add(new RulerGlyph(this, manager, false));
			manager.Glyphs.Add(new PageGapsGlyph(this, manager, true));
			manager.Glyphs.Add(new PageGapsGlyph(this, manager, false));
			manager.Glyphs.Add(new PageMarginGlyph(this, manager, HideMarginsFlags.Vertical));
			manager.Glyphs.Add(new PageMarginGlyph(this, manager, HideMarginsFlags.Horizontal));
			manager.Glyphs.Add(new PageBodyGlyph(this, manager));
			if (this.PrintPreviewControl == null)
				manager.Glyphs.Add(new StatusGlyph(this, manager));
		}

        #endregion

        #region Life cycle

        public override void Initialize(IComponent component)
		{
			base.Initialize(component);

            FenleVelPane pp = component as FenleVelPane;

            if (PrintPreviewControl == null)
            {
                DesignerActionService svc = this.GetService(typeof(DesignerActionService)) as DesignerActionService;
                if (svc != null) svc.Add(component, new PreviewPaneActionList(this));
            }

            _setSampleDocument();

            ShowToolTips = pp.ShowToolTips;
            pp.ShowToolTips = false;

            pp.DesignEvent += new DesignEventHandler(Control_DesignEvent);
            _disposed = false;

			InitializeComplete();
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				base.Dispose(disposing);
				if (!_disposed)
				{
					_disposed = true;
                    if (Control != null) Control.DesignEvent -= new DesignEventHandler(Control_DesignEvent);
                }
            }
            catch
            {
            }
            finally
            {
                _disposed = true;
            }
        }

        #endregion

		internal override List<ToolStripItem> MakeMainFloatieItems()
		{
			List<ToolStripItem> l = new List<ToolStripItem>();

			ToolStripButton btnPrinting = new ToolStripButton(s_imagePreviewPanePrinting);
			btnPrinting.ToolTipText = DesignStrings.PreviewPane.SetPrintOptionsToolTip;
			btnPrinting.Click += new EventHandler(btnPreviewPanePrinting_Click);
			l.Add(btnPrinting);

			ToolStripButton btnTooltips = new ToolStripButton(s_imagePreviewPaneTooltip);
			btnTooltips.ToolTipText = DesignStrings.PreviewPane.SetTooltipsToolTip;
			btnTooltips.Click += new EventHandler(btnPreviewPaneTooltip_Click);
			l.Add(btnTooltips);


			ToolStripButton btnExport = new ToolStripButton(s_imagePreviewPaneExport);
			btnExport.ToolTipText = DesignStrings.PreviewPane.SetExportOptionsToolTip;
			btnExport.Click += new EventHandler(btnPreviewPaneExport_Click);
			l.Add(btnExport);

			return l;
		}

        #endregion

		#region Glyph floatie handlers

		void _showDesignDropDownForm(ToolStripItem toolStripItem, PreviewPaneFormBase form)
		{
			ShowDesignDropDownForm(toolStripItem, form, typeof(PreviewPaneGlyph));
		}

		void btnPreviewPaneLayout_Click(object sender, EventArgs e)
		{
			_showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneLayoutForm());
		}

		void btnPreviewPaneBehavior_Click(object sender, EventArgs e)
		{
            _showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneBehaviorForm());
		}

		void btnPreviewPaneAppearance_Click(object sender, EventArgs e)
		{
			_showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneAppearanceForm());
		}

		void btnPreviewPanePrinting_Click(object sender, EventArgs e)
		{
			_showDesignDropDownForm(sender as ToolStripItem, new PreviewPanePrintingForm());
		}

		void btnPreviewPaneTooltip_Click(object sender, EventArgs e)
		{
			_showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneTooltipForm());
		}

		void btnPreviewPaneExport_Click(object sender, EventArgs e)
		{
		    _showDesignDropDownForm(sender as ToolStripItem, new PreviewPaneExportForm());
		}

		#endregion

		#region Events

		private void Control_DesignEvent(object sender, DesignEventArgs e)
		{
            var doc = C1.FenleVel.Utils.AsC1PrintDocument(ShadowProperties["Document"]);
			switch (e.DesignEventId)
			{
                case DesignEventIdEnum.DocumentPageSettingsChanging:
                    if (doc != null)
                    {
                        try
                        {
                            ComponentChangeService.OnComponentChanging(doc, null);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    break;

                case DesignEventIdEnum.DocumentPageSettingsChanged:
                    if(doc != null)
                    {
                        ComponentChangeService.OnComponentChanged(doc, null, null, null);
                    }
                    break;
            }
        }

		#endregion

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);

			//HelperWindow smart glyphs
			EnableUI = true;

			// we should do full "resync" as we do not know external inits spec (added FenleVelPane on form and it has links inside)
			if ((Component.Site != null) && (Component.Site.Container != null) && (Component.Site.Container.Components != null))
			{
				foreach(IComponent c in Component.Site.Container.Components)
				{
					_setPreviewPaneOn(c);
					_setDocument(c);
				}
			}
			(Component as Control).PerformLayout();
		}
	}
}
