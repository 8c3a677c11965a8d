/*
 * Text element that presents itself to accessibility as static text. It borrows its name, value
 * and state from its owner and adds the read-only flag to that state. It has no children, default
 * action or focus behavior, and value writes are ignored.
 */
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class RibbonTextElement : C1.Framework.TextElement, IRibbonAccessibleElement
    {
        object _owner;
        ElementAccessibleObject _accObject;
        /// <summary>
        /// Owner is typed as object, but every accessibility getter casts it to
        /// IRibbonAccessibleElement, so an owner without that interface makes those getters throw.
        /// </summary>
        internal RibbonTextElement(object owner)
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

        AccessibleRole IRibbonAccessibleElement.Role
        {
            get { return AccessibleRole.StaticText; }
        }

        string IRibbonAccessibleElement.Name
        {
            get 
            {
                return ((IRibbonAccessibleElement)_owner).Name;
            }
        }

        string IRibbonAccessibleElement.Value
        {
            get
            {
                return ((IRibbonAccessibleElement)_owner).Value;
            }
            set { }
        }

        AccessibleStates IRibbonAccessibleElement.State
        {
            get { return ((IRibbonAccessibleElement)_owner).State | AccessibleStates.ReadOnly; }
        }

        ArrayList IRibbonAccessibleElement.Children
        {
            get { return null; }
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
