/*
 * Popup shown when a ribbon tab drops down. Its pane lays the tab's groups out horizontally, and
 * closing it hands tab selection back to the ribbon.
 */
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon {
    internal class XRibbonTabPopup : XRibbonDropDownBase {

		internal XRibbonTabPopup(IRibbonItem ribbonItem)
			: base(ribbonItem) {
			// The popup form is created in the constructor, so it exists before any drop-down
			// happens.
			PopupForm = CreatePopupForm();
		}

		// called when IRibbonElement has been constructed.
		protected override void Initialize() {
            base.Initialize();
			DropDownPane.Orientation = Orientation.Horizontal;

			Children.Add(DropDownButton);
		}

		#region Public Properties

		internal override bool IsDraggable {
			get {
				return false;
			}
		}

		internal override bool DisableOwnerTooltips {
			get {
				return false;
			}
		}

		internal override bool DropDownIsEmpty {
			get {
				return false;
			}
		}
	    #endregion //Public Properties

		#region Create Element Methods
		internal override  XRibbonDropDownPane  CreateDropDownPane() {
			return new XRibbonTabPopupPane(this);
		}
		internal override  BasePopupForm CreatePopupForm() {
			return new TabPopupForm(this);
		}
		#endregion

		internal override void OnDroppedDown() {
			base.OnDroppedDown();
            // Clears the hot state on every group so that none shows a leftover highlight when the
            // popup opens.
            foreach (Element itemElement in DropDownPane.Children) {
				if (itemElement is XRibbonGroup) {
					itemElement.IsHot = false;
				}
			}
		}
		internal override void OnCloseUp() {
			base.OnCloseUp();
			RibbonTab ribbonTab = (RibbonTab)RibbonItem;
			// Skipped while the tab is initializing. Otherwise the hidden tab is deselected, and
			// the tab is checked again only if the ribbon itself is not hidden.
			if (!ribbonTab.Initializing) {
				XRibbon xRibbon = ribbonTab.Ribbon.XRibbon;
				xRibbon.DeselectHiddenTab(ribbonTab.XRibbonTab);
				if (!xRibbon.IsHidden) {
					ribbonTab.XRibbonTab.Checked = true;
				}
			}
		}
	}
}
