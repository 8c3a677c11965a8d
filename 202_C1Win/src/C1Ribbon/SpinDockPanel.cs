/*
 * Presents a dock panel holding a spin control's two buttons to the ribbon accessibility layer as
 * one spin button named "Up-Down". Its state is read from the owning element, its children are the
 * panel's first two child elements, and its value, default action and focus members do nothing.
 */
using System.Collections;
using System.Windows.Forms;
using C1.Framework;


namespace C1.Win.C1Ribbon
{
		internal class SpinDockPanel: DockPanel, IRibbonAccessibleElement
		{
			// constructor
			internal SpinDockPanel(XRibbonElement owner)
			{
				_owner = owner;
			}

			// IRibbonAccessibleElement implementation
			Element IRibbonAccessibleElement.Element {
				get {
					return this;
				}
			}
			AccessibleObject IRibbonAccessibleElement.AccessibleObject {
				get {
					// The accessible object is created on first request and reused on later calls.
					if (_accObject == null) { _accObject = new ElementAccessibleObject(this); }
					return _accObject;
				}
			}
			AccessibleRole IRibbonAccessibleElement.Role {
				get {
					return AccessibleRole.SpinButton;
				}
			}
			string IRibbonAccessibleElement.Name {
				get {
                    return "Up-Down";
				}
			}
			string IRibbonAccessibleElement.Value {
				get {
					return string.Empty;
				}
				set {
				}
			}
			AccessibleStates IRibbonAccessibleElement.State {
				get {
					return ((IRibbonAccessibleElement)_owner).State;
				}
			}
			ArrayList IRibbonAccessibleElement.Children {
				get {
					// Only the first two children are listed, so the panel must already hold at
					// least two child elements when this is read.
					return new ArrayList { Children[0], Children[1] };
				} 
			}
			string IRibbonAccessibleElement.DefaultAction {
				get {
					return string.Empty;
				}
			}
			void IRibbonAccessibleElement.DoDefaultAction() {
			}
			void IRibbonAccessibleElement.Focus() {
			}
			
			// internal fields
			private XRibbonElement		_owner;
			private ElementAccessibleObject _accObject;
		} // class SpinDockPanel

}
