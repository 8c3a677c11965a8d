/*
 * Column panel presented to accessibility as a named pane with no state, value, default action or
 * focus behavior. Its accessible children are gathered from its child elements by
 * RibbonUtil.EnumAccItems into a new list on each request. Value writes are ignored.
 */
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class XRibbonColumnPanel : C1.Framework.ColumnPanel, IRibbonAccessibleElement
    {
        string _name;
        ElementAccessibleObject _accObject;
        internal XRibbonColumnPanel(string name)
        {
            _name = name;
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

        AccessibleRole IRibbonAccessibleElement.Role
        {
            get { return AccessibleRole.Pane; }
        }

        string IRibbonAccessibleElement.Name
        {
            get { return _name; }
        }

        string IRibbonAccessibleElement.Value
        {
            get { return string.Empty; }
            set { }
        }

        AccessibleStates IRibbonAccessibleElement.State
        {
            // No state flags are ever reported for the pane itself.
            get { return 0; }
        }

        ArrayList IRibbonAccessibleElement.Children
        {
            get
            {
                // The list is rebuilt on every call, so it reflects the current child elements.
                ArrayList list = new ArrayList();
                RibbonUtil.EnumAccItems(list, Children);
                return list;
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
