/*
 * Dock panel presented to accessibility as a spin button named "Up-Down", with its state taken
 * from the owning ribbon element. Its accessible children are its first two child elements. It has
 * no value, default action or focus behavior, and value writes are ignored.
 */
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class SpinDockPanel : C1.Framework.DockPanel, IRibbonAccessibleElement
    {
        XRibbonElement _owner;
        ElementAccessibleObject _accObject;
        internal SpinDockPanel(XRibbonElement owner)
        {
            _owner = owner;
        }

        #region IRibbonAccessibleElement Members

        C1.Framework.Element IRibbonAccessibleElement.Element
        {
            get { return this; }
        }

        /// <summary>
        /// Created on first request and reused afterwards.
        /// </summary>
        AccessibleObject IRibbonAccessibleElement.AccessibleObject
        {
            get
            {
                if (_accObject == null)
                    _accObject = new ElementAccessibleObject(this);
                return _accObject;
            }
        }

        System.Windows.Forms.AccessibleRole IRibbonAccessibleElement.Role
        {
            get { return AccessibleRole.SpinButton; }
        }

        string IRibbonAccessibleElement.Name
        {
            get { return "Up-Down"; }
        }

        string IRibbonAccessibleElement.Value
        {
            get { return string.Empty; }
            set { }
        }

        AccessibleStates IRibbonAccessibleElement.State
        {
            get { return ((IRibbonAccessibleElement)_owner).State; }
        }

        ArrayList IRibbonAccessibleElement.Children
        {
            get 
            {
                // Builds a new list on every call with only the first two children; fewer than two
                // children makes the indexer fail.
                return new ArrayList(new object[]{Children[0], Children[1]});
            }
        }

        string IRibbonAccessibleElement.DefaultAction
        {
            get { return string.Empty; }
        }

        void IRibbonAccessibleElement.DoDefaultAction()
        {
        }

        void IRibbonAccessibleElement.Focus()
        {
        }
        #endregion
    }
}
