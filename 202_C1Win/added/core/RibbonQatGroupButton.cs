// The Quick Access Toolbar's button for a whole group (RibbonItemTypeCode.QatGroupButton), in no file of this
// edition; written from its callers (RibbonQatItemCollection/RibbonQatLinkCollection create it for a group added to
// the QAT, XmlQat and the context menu read InnerGroup, SharedGroup shows and hides its view). Its view is the part's
// XRibbonQatGroupButton, whose drop-down shows a copy of the group.
using System.ComponentModel;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a group placed on the Quick Access Toolbar: a button that drops down the group's items.
    /// </summary>
    [ToolboxItem(false)]
    public class RibbonQatGroupButton : RibbonItem
    {
        private readonly RibbonGroup _innerGroup;
        private readonly RibbonGroup _groupCopy;

        internal RibbonQatGroupButton(RibbonGroup group)
        {
            _innerGroup = group;
            // The drop-down holds a synchronized copy of the group (the group itself stays on its tab), owned by this button.
            _groupCopy = group.Clone();
            ((IRibbonItem)_groupCopy).SetOwner(this, null);
            XRibbonQatGroupButton.AssignGroup(_groupCopy.XRibbonGroup);
            SmallImage = group.Image;
        }

        /// <summary>
        /// Gets the group the button stands for.
        /// </summary>
        [Browsable(false)]
        public RibbonGroup InnerGroup
        {
            get { return _innerGroup; }
        }

        internal XRibbonQatGroupButton XRibbonQatGroupButton
        {
            get { return (XRibbonQatGroupButton)_xElement; }
        }

        internal override void CreateElement()
        {
            _xElement = new XRibbonQatGroupButton(this);
        }

        internal override void CreateSharedItem()
        {
            _sharedItem = new SharedItem(_xElement);
        }

        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.QatGroupButton;
        }

        internal override string GetTextLabel()
        {
            return Util.RemoveHotKeyPrefix(_innerGroup.Text);
        }
    }
}
