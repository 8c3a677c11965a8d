/*
 * A status-bar sizing grip that adds only accessibility data to a row panel. It reports the Grip
 * role, the fixed name "Sizing Grip", an empty value, no state, children or default action, and
 * does nothing on Focus or DoDefaultAction.
 */
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class XSizingGrip : RowPanel, IRibbonAccessibleElement
    {
        private ElementAccessibleObject _accObject;

        internal XSizingGrip()
        {
        }

        #region IRibbonAccessibleElement Members

        C1.Framework.Element IRibbonAccessibleElement.Element => this;

        AccessibleObject IRibbonAccessibleElement.AccessibleObject 
        {
            get
            {
                // The accessible object is created on first request and reused afterwards.
                if (_accObject == null)
                    _accObject = new ElementAccessibleObject(this);
                return _accObject;
            }
        }

        AccessibleRole IRibbonAccessibleElement.Role => AccessibleRole.Grip;

        string IRibbonAccessibleElement.Name => "Sizing Grip";

        string IRibbonAccessibleElement.Value { get { return string.Empty; } set { } }

        AccessibleStates IRibbonAccessibleElement.State => AccessibleStates.None;

        ArrayList IRibbonAccessibleElement.Children => null;

        string IRibbonAccessibleElement.DefaultAction => string.Empty;

        void IRibbonAccessibleElement.DoDefaultAction()
        {
        }

        void IRibbonAccessibleElement.Focus()
        {
        }

        #endregion
    }
}
