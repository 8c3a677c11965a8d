/*
 * Design-time support for C1DashboardLayout. The designer exposes the internal flow, grid and
 * split layout panels and a hidden caption panel as nested components. It sends a selection of the
 * caption panel back to the dashboard and adds an adorner glyph that toggles that panel. It
 * watches the undo engine to raise the layout's Undoing flag while an undo runs. When the
 * dashboard is removed, it destroys the children of the three layout panels and then takes the
 * nested components out. A smart-tag action list offers the same panel toggle and an About box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Win.Layout.Localization;
using C1.Win.Layout.Styles;
using SmartAssembly.Attributes;
using Adorner = System.Windows.Forms.Design.Behavior.Adorner;

namespace C1.Win.Layout.Design
{
	internal class DashboardParentControlDesigner : ParentControlDesigner
	{
		/// <summary>
		/// Obtained lazily on the first component change and subscribed then; Dispose unsubscribes
		/// and clears it.
		/// </summary>
		private UndoEngine _undo;
		private Adorner _designerCaptionPanelAdorner;
		/// <summary>
		/// Reentrancy guard, because calling SetSelectedComponents inside the SelectionChanging
		/// handler raises the event again.
		/// </summary>
		private bool _selecting;
		
		#region Implement Base class

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// Register FlowContentPanel, GridContentPanel and SplitContentPanel.
			IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			// Each panel is added to the nested container so the designer can select and serialize
			// its children; a panel already registered is not added twice.
			_enableDesignMode(this.DashboardLayout.FlowLayoutControl, "FlowContentPanel");
			_enableDesignMode(this.DashboardLayout.GridLayoutControl, "GridContentPanel");
			_enableDesignMode(this.DashboardLayout.SplitLayoutControl, "SplitContentPanel");

			// Add designer caption panel.
			this.DashboardLayout.CreateDesignerCaptionPanel();
			// The caption panel has to exist before it is registered here and before the glyph
			// below reads it, and it starts hidden until toggled.
			_enableDesignMode(this.DashboardLayout.DesignerCaptionPanel, "CaptionPanel");
			this.DashboardLayout.DesignerCaptionPanel.Visible = false;

			IComponentChangeService changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
			if (changeService != null)
			{
				changeService.ComponentChanging += new ComponentChangingEventHandler(cs_ComponentChanging);
				changeService.ComponentAdded += new ComponentEventHandler(cs_ComponentAdded);
				changeService.ComponentRemoving += new ComponentEventHandler(cs_ComponentRemoving);
				changeService.ComponentRemoved += new ComponentEventHandler(cs_ComponentRemoved);
			}
			ISelectionService selectionService = (ISelectionService)this.GetService(typeof(ISelectionService));
			if (selectionService != null)
			{
				selectionService.SelectionChanging += new EventHandler(SelectionService_SelectionChanging);
			}
			// The adorner has to be registered with the BehaviorService for the glyph to paint and
			// receive mouse events.
			_designerCaptionPanelAdorner = new Adorner();
			BehaviorService.Adorners.Add(_designerCaptionPanelAdorner);
			_designerCaptionPanelAdorner.Glyphs.Add(new DesignerCaptionPanelGlyph(this, BehaviorService));
        }

		internal C1DashboardLayout DashboardLayout
		{ 
            get { return (C1DashboardLayout)this.Control;} 
        }

		private void SelectionService_SelectionChanging(object sender, EventArgs e)
		{
            if (_selecting)
			{
				return;
			}
			_selecting = true;
			ISelectionService selectionService = sender as ISelectionService;
			// A click on the caption panel selects the dashboard itself, so the dashboard and not
			// the panel ends up selected.
			if (selectionService.PrimarySelection == (this.Control as C1DashboardLayout).DesignerCaptionPanel)
			{
				selectionService.SetSelectedComponents(new Control[] { this.Control });
			}
            // Repaints the glyph after each selection change, because whether it draws depends on
            // IsSelected.
            _designerCaptionPanelAdorner.Invalidate();
			_selecting = false;
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// Base initialization runs first, then the layout applies its own setup for a newly
			// dropped control.
			base.InitializeNewComponent(defaultValues);
			(this.Control as C1DashboardLayout).InitializeNew();
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				// The dashboard actions are listed ahead of the inherited ones.
				actionLists.Add(new DashboardLayoutActionList(this));
				actionLists.AddRange(base.ActionLists);
				return actionLists;
			}
		}

		private void cs_ComponentRemoving(object sender, System.ComponentModel.Design.ComponentEventArgs e)
		{
			// Reacts only when this designer's own dashboard is being removed.
			if (e.Component == this.Component)
			{
				C1DashboardLayout dashboardLayout = this.Control as C1DashboardLayout;
				IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
				// Index 0 is destroyed on each pass, so each loop ends only once destroying a
				// child takes it out of the panel's Controls.
				while (dashboardLayout.FlowLayoutControl.Controls.Count > 0)
				{
					host.DestroyComponent(dashboardLayout.FlowLayoutControl.Controls[0]);
				}
				while (dashboardLayout.GridLayoutControl.Controls.Count > 0)
				{
					host.DestroyComponent(dashboardLayout.GridLayoutControl.Controls[0]);
				}
				while (dashboardLayout.SplitLayoutControl.Controls.Count > 0)
				{
					host.DestroyComponent(dashboardLayout.SplitLayoutControl.Controls[0]);
				}
				// The panels leave the nested container only after their children are gone.
				_disableDesignMode(dashboardLayout.FlowLayoutControl);
				_disableDesignMode(dashboardLayout.GridLayoutControl);
				_disableDesignMode(dashboardLayout.SplitLayoutControl);
                _disableDesignMode(dashboardLayout.DesignerCaptionPanel);
			}
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IComponentChangeService changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
				if (changeService != null)
				{
					changeService.ComponentChanging -= new ComponentChangingEventHandler(cs_ComponentChanging);
					changeService.ComponentAdded -= new ComponentEventHandler(cs_ComponentAdded);
					changeService.ComponentRemoving -= new ComponentEventHandler(cs_ComponentRemoving);
					changeService.ComponentRemoved -= new ComponentEventHandler(cs_ComponentRemoved);
				}
				ISelectionService selectionService = (ISelectionService)this.GetService(typeof(ISelectionService));
				if (selectionService != null)
				{
					selectionService.SelectionChanging -= new EventHandler(SelectionService_SelectionChanging);
				}
				if (_undo != null)
				{
					_undo.Undoing -= new EventHandler(_undo_Undoing);
					_undo.Undone -= new EventHandler(_undo_Undone);
					_undo = null;
				}
			}
			if (disposing && _designerCaptionPanelAdorner != null)
			{
				BehaviorService svc = this.BehaviorService;
                // The adorner is removed only while the BehaviorService is still available.
                if (svc != null)
                {
                    svc.Adorners.Remove(_designerCaptionPanelAdorner);
                }
            }
			base.Dispose(disposing);
		}

		private void cs_ComponentChanging(object sender, System.ComponentModel.Design.ComponentChangingEventArgs e)
		{
			// The undo engine is looked up on the first change and hooked once; later changes skip
			// this step while _undo is set.
			if (_undo == null)
			{
				_undo = (UndoEngine)this.GetService(typeof(UndoEngine));
				if (_undo != null)
				{
					_undo.Undoing += new EventHandler(_undo_Undoing);
					_undo.Undone += new EventHandler(_undo_Undone);
				}
			}
		}

		private void cs_ComponentAdded(object sender, System.ComponentModel.Design.ComponentEventArgs e)
		{
			C1DashboardLayout flowLayout = e.Component as C1DashboardLayout;
			if (flowLayout != null)
			{
				// A dashboard that is added while an undo is in progress is flagged as undoing
				// right away.
				if (_undo != null && _undo.UndoInProgress)
				{
					flowLayout.Undoing = true;
				}
			}
		}

		private void cs_ComponentRemoved(object sender, ComponentEventArgs e)
		{
		}

		/// <summary>
		/// Undoing and Undone bracket an undo operation, so the flag on this designer's layout is
		/// set for its duration and cleared afterward.
		/// </summary>
		void _undo_Undone(object sender, EventArgs e)
		{
			C1DashboardLayout dashboardLayout = this.Control as C1DashboardLayout;
			if (dashboardLayout != null)
			{
				dashboardLayout.Undoing = false;
			}
		}

		void _undo_Undoing(object sender, EventArgs e)
		{
			C1DashboardLayout dashboardLayout = this.Control as C1DashboardLayout;
			if (dashboardLayout != null)
			{
				dashboardLayout.Undoing = true;
			}
		}

		/// <summary>
		/// Returning null means tools dropped from the toolbox onto the dashboard create no
		/// components.
		/// </summary>
		protected override System.ComponentModel.IComponent[] CreateToolCore(System.Drawing.Design.ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
		{
			return null;
		}

		/// <summary>
		/// Rejects every control dragged onto the dashboard surface itself.
		/// </summary>
		public override bool CanParent(Control control)
		{
			return false;
		}

		/// <summary>
		/// True when the primary selection is a C1DashboardLayout or lies inside one, found by
		/// walking up Parent links; only the type is checked, not the instance. With no selection
		/// service it reports true, so the glyph still paints.
		/// </summary>
		internal bool IsSelected
		{
			get
			{
				ISelectionService svc =
					(ISelectionService)this.GetService(typeof(ISelectionService));
				if (svc != null)
				{
					Control c = svc.PrimarySelection as Control;
					while (c != null && !(c is C1DashboardLayout))
					{
						c = c.Parent;
					}
					return c != null;
				}
				return true;
			}
		}

		private void _enableDesignMode(IComponent component, string name)
		{
            // Does nothing when there is no nested container service, and a component already in
            // the container is not added again.
            INestedContainer container =
                GetService(typeof(INestedContainer)) as INestedContainer;
            if (container == null)
            {
                return;
            }
			foreach (object o in container.Components)
			{
				if (o == component )
				{ 
					return;
				}
			}
			container.Add(component, name);
		}

		private void _disableDesignMode(IComponent component)
		{
			// Removes the component only if it is currently in the nested container.
			INestedContainer container =
				GetService(typeof(INestedContainer)) as INestedContainer;
			if (container == null)
			{
				return;
			}
			foreach (object o in container.Components)
			{
				if (o == component)
				{
					container.Remove(component);
					return;
				}
			}
		}
		#endregion
	}

    [DoNotObfuscateType(), Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DashboardLayoutActionList : DesignerActionList
	{
		private DashboardParentControlDesigner _designer;
		private C1DashboardLayout _dashboardLayout;
		private DesignerActionMethodItem _showAboutBox;
		private DesignerActionMethodItem _showHeaderElementsPanel;

		internal DashboardLayoutActionList(DashboardParentControlDesigner designer)
			: base(designer.Control)
		{
			_designer = designer;
			_dashboardLayout = designer.Control as C1DashboardLayout;

			// Add DesignerActionItem
			_showAboutBox = new DesignerActionMethodItem(this, "ShowAboutBox", DesignStrings.Actions.About, "Info", true);
			// DesignerActionMethodItem calls the named public method on this list, so these
			// strings must match the method names below.
			_showHeaderElementsPanel = new DesignerActionMethodItem(this, "ShowHeaderElementsPanel", DesignStrings.Actions.ShowHideHeaderElementsPanel, "Info", true);
		}
        public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Add DesignerActionItem to DesignerActionItemCollection
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			// The header panel toggle is listed before the About entry.
			items.Add(_showHeaderElementsPanel);
			items.Add(_showAboutBox);

			return items;
		}
        #region ActionListItem Methods
		/// <summary>
		/// Show About Dialog
		/// </summary>
		public void ShowAboutBox()
		{
			LicenseContext context = null;
			// Outside design time, the current license context is swapped for a design-time one
			// while the About box shows, then restored.
			if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
			{
				context = LicenseManager.CurrentContext;
				LicenseManager.CurrentContext = new DesigntimeLicenseContext();
			}
			_dashboardLayout.ShowAboutBox();
			if (context != null)
			{
				LicenseManager.CurrentContext = context;
			}
		}

		public void ShowHeaderElementsPanel()
		{
			// Same toggle as the glyph click; Invalidate repaints the layout so the change shows.
			_dashboardLayout.DesignerCaptionPanel.Visible = !_dashboardLayout.DesignerCaptionPanel.Visible;
			_dashboardLayout.Invalidate();
		}
        #endregion
    }
}
