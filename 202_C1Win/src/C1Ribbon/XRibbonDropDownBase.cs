/*
 * Base for ribbon elements that open a popup form, such as menus, galleries and split buttons.
 * Initialize builds a drop-down button element and a content pane. Clicks, mnemonics, key tips and
 * accessibility actions all go through ClickDropDown, which toggles IsDroppedDown. Opening creates
 * the popup on first use and calls OnDroppingDown, which checks the button, stamps the time and
 * raises the drop-down event. It then either abandons the open or copies tooltip settings, hooks
 * click handlers onto every pane item and shows the popup. Closing goes through the popup form,
 * and OnCloseUp unhooks the handlers, restores tooltips and stamps the close time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using C1.Framework;
using C1.Win.SuperTooltip;

namespace C1.Win.C1Ribbon {
	/// <summary>
	/// Subclasses supply the pane and the popup form through CreateDropDownPane and
	/// CreatePopupForm, which run during Initialize and on the first open.
	/// </summary>
	internal abstract class XRibbonDropDownBase : XRibbonElement, IMnemonicElement, IKeyTipOwner, IKeyTipGenerator {
		private BasePopupForm _popupForm;
		private XRibbonDropDownPane _dropDownPane;
		private RibbonDropDownButtonElement _dropDownButton;
		private DropDownAlignment _dropDownAlign;
		/// <summary>
		/// Ticks of the last open, exposed to subclasses through DropDownTick.
		/// </summary>
		private long _dropDownTick;
		/// <summary>
		/// Ticks of the last close-up, which ClickDropDown uses to ignore a reopen that comes right
		/// after a close.
		/// </summary>
		private long _closeUpTick;
		private string _keyTip = String.Empty;
		private bool _droppingDown;
		/// <summary>
		/// Host tooltip Active state saved by OnDroppedDown and written back by OnCloseUp.
		/// </summary>
		private bool _prevToolTipActive;
		private bool _closingUp;

		internal XRibbonDropDownBase(IRibbonItem ribbonItem)
			: base(ribbonItem) {
		}

		protected override void Initialize() {
			base.Initialize();
			_dropDownButton = new RibbonDropDownButtonElement(this);
			_dropDownPane = CreateDropDownPane();
		}

		internal override void Dispose() {
			DestroyPopupForm();
			base.Dispose();
		}

		abstract internal XRibbonDropDownPane CreateDropDownPane();
		abstract internal BasePopupForm CreatePopupForm();

		internal virtual bool StickPopupToSideBorder {
			get { return false; }
		}

		internal virtual bool DisableOwnerTooltips {
			get { return true; }
		}

		#region IMnemonicElement Members

		bool IMnemonicElement.HandleMnemonic() {
			ClickDropDown();
			return true;
		}

		#endregion

		#region IKeyTipOwner Members

		string IKeyTipOwner.GetKeyTip() {
			return GetFinalKeyTip();
		}

		Point IKeyTipOwner.GetLocation(Size size, Rectangle rc) {
			return GetKeyTipLocation(size, rc);
		}

		IKeyTipGenerator IKeyTipOwner.PerformAction() {
			return PerformKeyTipAction();
		}
		#endregion

		#region IKeyTipGenerator Members

		void IKeyTipGenerator.EnumerateElements(List<IKeyTipOwner> list) {
			EnumerateKeyTipElements(list);
		}

		void IKeyTipGenerator.ClosePopup() {
			IsDroppedDown = false;
		}

		#endregion

		#region KeyTip-related stuff

		internal string KeyTip {
			get { return _keyTip; }
			set { _keyTip = value; }
		}

		internal override string GetItemKeyTip() {
			return _keyTip;
		}

		/// <summary>
		/// Focuses the subclass's control if it has one, then toggles the drop-down. It pumps
		/// pending window messages before returning this element as the generator of the next
		/// key-tip level.
		/// </summary>
		internal virtual IKeyTipGenerator PerformKeyTipAction() {
			Control ctrl = GetFocusableControl();
			if (ctrl != null) ctrl.Focus();
			ClickDropDown();
			Application.DoEvents();
			return this;
		}

		internal virtual void EnumerateKeyTipElements(List<IKeyTipOwner> list) {	
		}
		#endregion

		#region Accessibility
		protected override AccessibleRole AccRole {
			get { return AccessibleRole.ButtonDropDown; }
		}

		protected override AccessibleStates AccState {
			get { return base.AccState | AccessibleStates.HasPopup; }
		}

		/// <summary>
		/// While open, accessibility clients see the pane's children instead of the element's own.
		/// </summary>
		protected override ArrayList AccChildren {
			get {
				if (IsDroppedDown)
					return _dropDownPane.GetAccChildren();
				else
					return base.AccChildren;
			}
		}

		protected override string AccDefaultAction {
			get { return "Open"; }
		}

		protected override void DoAccDefaultAction() {
			if (this.IsEnabled && IsVisible)
				this.ClickDropDown();
		}
		#endregion

		internal CheckButtonElement DropDownButton {
			get { return _dropDownButton; }
		}

		protected long DropDownTick {
			get { return _dropDownTick; }
		}

		internal XRibbonDropDownPane DropDownPane {
			get { return _dropDownPane; }
		}

		internal BasePopupForm PopupForm {
			get { return _popupForm; }
			set { _popupForm = value; }
		}

		internal bool DroppingDown {
			get{ return _droppingDown; }
		}

		internal bool ClosingUp {
			get { return _closingUp; }
			set { _closingUp = value; }
		}

		internal virtual Element GetDropDownSpot() {
			return null;
		}

		internal DropDownAlignment DropDownAlign {
			get { return _dropDownAlign; }
			set { _dropDownAlign = value; }
		}

		internal virtual bool DropDownIsEmpty {
			get {
				// Checks Items, then ExtraItems, then RightPaneItems. The result is true only when
				// each list is missing or has no visible element, so one visible item in any list
				// keeps the drop-down openable.
				ElementList list = _dropDownPane.GetElements(ItemListType.Items);
				if (list == null || !HasVisibleItems(list)) {
					list = _dropDownPane.GetElements(ItemListType.ExtraItems);
					if (list == null || !HasVisibleItems(list)) {
						list = _dropDownPane.GetElements(ItemListType.RightPaneItems);
						if (list == null || !HasVisibleItems(list))
							return true;
					}
				}
				return false;
			}
		}

		internal bool IsDroppedDown {
			get {
				return (_popupForm != null && _popupForm.Visible);
			}
			set {
				// Setting the current state again does nothing, so repeated opens or closes are
				// harmless.
				if (value != IsDroppedDown) {
					if (value) {
						XView view = HostControl as XView;
						// No popup opens unless the host is a visible XView.
						if (view == null || ! view.Visible)
							return;
						if (view.ShowToolTips)
							view.HideToolTip();

						// The popup form is created once and reused on later opens. If
						// CreatePopupForm returns null or the form has been disposed, the open is
						// dropped.
						if (_popupForm == null) {
							_popupForm = CreatePopupForm();
							if (_popupForm == null)
								return;
						} else if (_popupForm.IsDisposed)
							return;

						// DroppingDown is true only while the open sequence below runs.
						_droppingDown = true;

						// Whether the element is hosted in a drop-down form is sampled before
						// OnDroppingDown raises the drop-down event. If a handler empties the pane
						// or changes that hosting, the open is abandoned: the button is unchecked
						// and the closed event is raised without showing the popup.
						bool prevHasForm = HostDropDownForm != null;
						OnDroppingDown();

						if (DropDownIsEmpty || prevHasForm != (HostDropDownForm != null)) {
							DropDownButton.Checked = false;
							if (this is XRibbonSplitButton)
								((XRibbonSplitButton)this).UpdateStyles();
							RaiseDropDownClosed();
						} else {
							// Tooltip settings are copied and click handlers hooked before
							// OpenPopup, so the popup shows with the host's tooltip look and
							// forwards item clicks.
							UpdateToolTipSettings();
							HookupDropDown();
							_popupForm.ApplyTheme();
							_popupForm.OpenPopup();
						}
						_droppingDown = false;
						if (_popupForm == null)
							OnCloseUp();
					} else {
						if (_popupForm != null) {
							// A close request is ignored while a non-child popup is already
							// closing. A child popup has its ClosingUp flag cleared and is closed
							// anyway.
							if (_popupForm.ClosingUp && !_popupForm.IsChildForm)
								return;

							if (_popupForm.IsChildForm)
								_popupForm.ClosingUp = false;

							_popupForm.ClosePopup();
						}
					}
				}
			}
		}

		/// <summary>
		/// The field is cleared before Close and Dispose, so IsDroppedDown reads false while the
		/// form is being torn down.
		/// </summary>
		internal void DestroyPopupForm() {
			BasePopupForm frm = _popupForm;
			if (frm != null) {
				_popupForm = null;
				frm.Close();
				frm.Dispose();
			}
		}

		internal virtual void ClickDropDown() {
			if (IsDroppedDown) {
				// An open menu, gallery or split button that is hosted in a menu or application
				// menu is not closed by clicking it again.
				if (this is XRibbonMenu || this is XRibbonGallery || this is XRibbonSplitButton) {
					if (IsHostedInMenu || IsHostedInAppMenu)
						return;
				}
				IsDroppedDown = false;
			} else {
				// DateTime ticks are 100 ns, so 1,000,000 ticks is 100 ms. A click that lands
				// within 100 ms of the last close-up, such as the click that made the popup close,
				// does not reopen it.
				if (Math.Abs(DateTime.UtcNow.Ticks - _closeUpTick) > 1000000L) {
					CheckFocus();
					IsDroppedDown = true;
				}
			}
		}

		internal virtual void OnDroppingDown() {
			DropDownButton.Checked = true;
			_dropDownTick = DateTime.UtcNow.Ticks;
			RaiseDropDown();
		}

		internal virtual void OnDroppedDown() {
			// While the popup is open, the host view's tooltip is turned off and its previous
			// Active state is kept for OnCloseUp.
			if (DisableOwnerTooltips) {
				XView view = HostControl as XView;
				if (view != null && view.ShowToolTips) {
					C1SuperTooltipBase tt = view.EffectiveTooltip;
					_prevToolTipActive = tt.Active;
					tt.Active = false;
				}
			}
		}

		internal virtual void OnPostChanges(Element clickedElement) {
		}

		internal virtual void OnCancelChanges() {
		}

		/// <summary>
		/// The reverse of the open sequence: handlers unhooked, host tooltip restored, button
		/// unchecked, close time recorded, closed event raised.
		/// </summary>
		internal virtual void OnCloseUp() {
			UnhookDropDown();
			if (DisableOwnerTooltips) {
				XView view = HostControl as XView;
				if (view != null && view.ShowToolTips)
					view.EffectiveTooltip.Active = _prevToolTipActive;
			}
			DropDownButton.Checked = false;
			_closeUpTick = DateTime.UtcNow.Ticks;
			RaiseDropDownClosed();
		}
	
		internal virtual Control GetFocusableControl() {
			return null;
		}

		/// <summary>
		/// Attaches every item list in the pane, so clicks on any nested item reach the popup form.
		/// </summary>
		protected virtual void HookupDropDown() {
			ElementList list = _dropDownPane.GetElements(ItemListType.Items);
			if (list != null)
				HookupDropDown(list);
			list = _dropDownPane.GetElements(ItemListType.RightPaneItems);
			if (list != null)
				HookupDropDown(list);
			list = _dropDownPane.GetElements(ItemListType.ExtraItems);
			if (list != null)
				HookupDropDown(list);
		}

		protected virtual void UnhookDropDown() {
			ElementList list = _dropDownPane.GetElements(ItemListType.Items);
			if (list != null)
				UnhookDropDown(list);	
			list = _dropDownPane.GetElements(ItemListType.RightPaneItems);
			if (list != null)
				UnhookDropDown(list);
			list = _dropDownPane.GetElements(ItemListType.ExtraItems);
			if (list != null)
				UnhookDropDown(list);
		}

		internal void OnPressedChanged() {
			ProcessPressedChanged();
		}

		internal override void OnHotChanged() {
			ProcessHotChanged();
			base.OnHotChanged();
		}

		protected virtual void ProcessHotChanged() {
		}

		protected virtual void ProcessPressedChanged() {
		}

		internal void RaiseDropDown() {
			RibbonDropDownBase dropDown = this.RibbonItem as RibbonDropDownBase;
			if (dropDown != null)
				dropDown.RaiseDropDown();
		}

		internal void RaiseDropDownClosed() {
			RibbonDropDownBase dropDown = this.RibbonItem as RibbonDropDownBase;
			if (dropDown != null)
				dropDown.RaiseDropDownClosed();
		}

		/// <summary>
		/// Passes the clicked element to the popup form only while the popup is visible. Clicks
		/// arriving after it hides are dropped.
		/// </summary>
		void SubItem_Click(object sender, EventArgs e) {
			if (_popupForm != null && _popupForm.Visible)
				_popupForm.ItemClicked((Element)sender);
		}

		static bool HasVisibleItems(ElementList el) {
			for (int i = 0; i < el.Count; i++)
				if (el[i].Visible)
					return true;
			return false;
		}

		/// <summary>
		/// Gives the popup's view the same tooltip behaviour and appearance as the host view. If
		/// the host shows no tooltips, the popup's tooltips are turned off.
		/// </summary>
		void UpdateToolTipSettings() {
			XView pView = HostControl as XView;
			XView PopView = _popupForm.XView;

			if (pView != null && pView.ShowToolTips) {
				PopView.ShowToolTips = true;

				C1SuperTooltipBase ptt = pView.EffectiveTooltip;
				C1SuperTooltipBase dtt = PopView.EffectiveTooltip;

				//Updating tooltip settings, as given by the parent form to
				// that of the child form
				dtt.ShowAlways = true;
				dtt.Active = ptt.Active;
				dtt.AutomaticDelay = ptt.AutomaticDelay;
				dtt.AutoPopDelay = ptt.AutoPopDelay;
				dtt.InitialDelay = ptt.InitialDelay;
				dtt.ReshowDelay = ptt.ReshowDelay;
				dtt.BackColor = ptt.BackColor;
				dtt.BackgroundGradient = ptt.BackgroundGradient;
				dtt.BackgroundImage = ptt.BackgroundImage;
				dtt.BackgroundImageLayout = ptt.BackgroundImageLayout;
				dtt.Border = ptt.Border;
				dtt.BorderColor = ptt.BorderColor;
				dtt.Font = ptt.Font;
				dtt.ForeColor = ptt.ForeColor;
				dtt.IsBalloon = ptt.IsBalloon;
				dtt.MaximumWidth = ptt.MaximumWidth;
				dtt.RoundedCorners = ptt.RoundedCorners;
				dtt.Shadow = ptt.Shadow;
				dtt.StripAmpersands = ptt.StripAmpersands;
				dtt.UseFading = ptt.UseFading;
				dtt.Opacity = ptt.Opacity;
				dtt.HitTestVisible = ptt.HitTestVisible;
				// The image list is cleared before copying, so reopening the popup does not add
				// the host's images again.
				dtt.Images.Clear();
				for(int i = 0; i < ptt.Images.Count; i++){
                    dtt.Images.Add(ptt.Images[i]);
                }
			} else {
				PopView.ShowToolTips = false;
			}
		}

		/// <summary>
		/// Sets HostDropDownForm on every ribbon element in the list. Elements flagged System get
		/// the form but no click handler, and their children are not visited. Non-system elements
		/// are recursed into through Children. Groups are walked through their content area, and
		/// their launcher is hooked too.
		/// </summary>
		void HookupDropDown(ElementList list) {
			foreach (Element el in list) {
				XRibbonElement rel = el as XRibbonElement;
				if (rel != null) {
					rel.HostDropDownForm = _popupForm;

					if (!el.GetFlags(ElementFlags.System)) {
						rel.ElementClicked += new EventHandler(SubItem_Click);
						if (rel.Children != null)
							HookupDropDown(rel.Children);
					}
				} else {
					XRibbonGroup grp = el as XRibbonGroup;
					if (grp != null && grp.ContentArea.Children != null) {
						HookupDropDown(grp.ContentArea.Children);
						grp.Launcher.ElementClicked += new EventHandler(SubItem_Click);
					}
				}
			}
		}

		/// <summary>
		/// Mirrors the hook walk. It also descends into the children of list items, which are
		/// reached when a list item is not itself a ribbon element.
		/// </summary>
		void UnhookDropDown(ElementList list) {
			foreach (Element el in list) {
				XRibbonElement rel = el as XRibbonElement;
				if (rel != null) {
					rel.HostDropDownForm = null;
					if (!el.GetFlags(ElementFlags.System)) {
						rel.ElementClicked -= new EventHandler(SubItem_Click);
						if (rel.Children != null)
							UnhookDropDown(rel.Children);
					}
				} else {
					XRibbonListItem lstItem = el as XRibbonListItem;
					if (lstItem != null && lstItem.Children != null)
						UnhookDropDown(lstItem.Children);
					else {
						XRibbonGroup grp = el as XRibbonGroup;
						if (grp != null && grp.ContentArea.Children != null) {
							UnhookDropDown(grp.ContentArea.Children);
							grp.Launcher.ElementClicked -= new EventHandler(SubItem_Click);
						}
					}
				}
			}
		}

		#region C1xxRibbonDropDownButtonElement

		/// <summary>
		/// The arrow part of the drop-down. It forwards clicks, press and hot state to its owning
		/// element and reports itself to accessibility clients as an Open button.
		/// </summary>
		class RibbonDropDownButtonElement : CheckButtonElement, IRibbonAccessibleElement {
			private XRibbonDropDownBase _dropDown;
			private ElementAccessibleObject _accObject;
			private bool _allowDoubleClick;
			private bool _clickedOnPress;

			internal RibbonDropDownButtonElement(XRibbonDropDownBase dropDown) {
				_dropDown = dropDown;
			}

			#region IRibbonAccessibleElement Members

			Element IRibbonAccessibleElement.Element {
				get
				{
					return this;
				}
			}

			/// <summary>
			/// The accessible object is created on first request and reused afterwards.
			/// </summary>
			AccessibleObject IRibbonAccessibleElement.AccessibleObject {
				get {
					if (_accObject == null)
						_accObject = new ElementAccessibleObject(this);
					return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role {
				get {
					// Galleries report the grid variant of the drop-down role.
					if (_dropDown is XRibbonGallery)
						return AccessibleRole.ButtonDropDownGrid;
					else
						return AccessibleRole.ButtonDropDown;
				}
			}

			string IRibbonAccessibleElement.Name {
				get { return "Open"; }
			}

			string IRibbonAccessibleElement.Value {
				get { return String.Empty; }
				set { }
			}

			AccessibleStates IRibbonAccessibleElement.State {
				get {
					AccessibleStates state = AccessibleStates.HasPopup;
					if (! IsEnabled)
						state |= AccessibleStates.Unavailable;
					return state;
				}
			}

			ArrayList IRibbonAccessibleElement.Children {
				get {
					if (_dropDown.IsDroppedDown) {
						return _dropDown.DropDownPane.GetAccChildren();
					} else {
						return null;
					}
				}
			}

			string IRibbonAccessibleElement.DefaultAction {
				get { return "Open"; }
			}

			void IRibbonAccessibleElement.DoDefaultAction() {
				if (this.IsEnabled && IsVisible)
					this._dropDown.ClickDropDown();
			}

			void IRibbonAccessibleElement.Focus() {
			} 
			#endregion

			protected override void OnClick() {
				_dropDown.ClickDropDown();
			}

			// The view clicks the pressed element again on release; the left press already opened or closed the
			// drop-down, so that click is passed over.
			public override void OnClick(EventArgs e) {
				if (_clickedOnPress)
					_clickedOnPress = false;
				else
					base.OnClick(e);
			}

			/// <summary>
			/// Double-clicks reach the owner only if the preceding mouse-down was a left press that
			/// opened or closed the drop-down.
			/// </summary>
			public override void OnDoubleClick(EventArgs e) {
				if (_allowDoubleClick)
					_dropDown.DoubleClickElement();
			}

			/// <summary>
			/// A right press only prepares a right-click, and the right-click itself runs on
			/// release. A left press on an enabled element that is hot, or on any press for an
			/// application menu, toggles the drop-down immediately.
			/// </summary>
			public override void OnMouseDown(MouseEventArgs e) {
				if (e.Button == MouseButtons.Right)
					_dropDown.PrepareRightClick(e);      
				_allowDoubleClick = false;
				_clickedOnPress = false;
				if (IsEnabled && (IsHot || _dropDown is XRibbonAppMenu)) {
					if (e.Button == MouseButtons.Left) {
						_allowDoubleClick = true;
						OnClick();
						_clickedOnPress = true;
					}
				}
			}

			public override void OnMouseUp(MouseEventArgs e) {
				// On release, hot state goes to the nearest enabled parent when this element is
				// disabled, or back to this element when it lost it.
				if (!IsEnabled) {
					Element el = RibbonUtil.FindEnabledParent(this);
					if (el != null)
						el.IsHot = true;
				} else if (!IsHot)
					IsHot = true;
				if (e.Button == MouseButtons.Right)
					_dropDown.PerformRightClick(e);
			}

			protected override void LayoutChildren(Graphics g){
				XRibbonSplitButton sbtn = _dropDown as XRibbonSplitButton;
				// Only for a split button hosted in the status bar, the ClientLayout flag is
				// cleared for the base layout and then set to true.
				if (sbtn == null || !sbtn.IsHostedInStatusBar) {
					base.LayoutChildren(g);
					return;
				}
				SetFlags(ElementFlags.ClientLayout, false);
				base.LayoutChildren(g);
				SetFlags(ElementFlags.ClientLayout, true);
			}

			protected override void OnStateChanged(ElementFlags oldFlags) {
				base.OnStateChanged(oldFlags);

				// The XOR is true only when the pressed state changed. Example: old flags with
				// Pressed and IsPressed now false gives false XOR true, which is true, so the
				// owner's pressed state is synced and notified.
				if (IsPressed ^ ((int)oldFlags & (int)ElementFlags.Pressed) == (int)ElementFlags.Pressed) {
					_dropDown.IsPressed = IsPressed;
					_dropDown.OnPressedChanged();
				}
				if (IsHot ^ ((int)oldFlags & (int)ElementFlags.Hot) == (int)ElementFlags.Hot) {
					if (IsHot) {
						_dropDown.IsHot = true;
					} else if (_dropDown.IsHot) {
						XRibbonSplitButton sbtn = _dropDown as XRibbonSplitButton;
						if (sbtn == null || !RibbonUtil.IsElementHot(sbtn.MainButton))
							_dropDown.IsHot = false;
					}
					_dropDown.OnHotChanged();

					// Only one button among the owner's siblings can look hot, so when this one
					// becomes hot, every other button, drop-down arrow, split main button and
					// toggle button in the parent is cleared.
					if (IsHot) {
						foreach (Element el in _dropDown.Parent.Children) {
							if (el is XRibbonButton) {
								((XRibbonButton)el).Button.IsHot = false;
							} else if (el is XRibbonDropDownBase) {
								if (el != _dropDown) {
									((XRibbonDropDownBase)el).DropDownButton.IsHot = false;
									if (el is XRibbonSplitButton)
										((XRibbonSplitButton)el).MainButton.IsHot = false;
								}
							} else if (el is XRibbonToggleGroup) {
								foreach (XRibbonToggleButton but in ((XRibbonToggleGroup)el).Children) {
									but.Button.IsHot = false;
								}
							}
						}
					}
				}
			}
		}

		#endregion

	}
}
