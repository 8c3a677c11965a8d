/*
 * Provides the design-time popup for a ribbon separator. It offers the shared clipboard commands
 * plus add-to and remove-from Quick Access Toolbar buttons, and places the popup near the bottom
 * edge of the separator.
 */
using System;
using C1.Util.Design.Floaties;
using C1.Util.Localization;
using static C1.Win.C1Ribbon.Localization.DesignStrings;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1Ribbon.Design
{
    internal class SeparatorFloatieOwner : ItemFloatieOwner
    {
        internal SeparatorFloatieOwner(RibbonSeparator separator)
            : base (separator)
        {
        }

        internal override Point GetFloatiePosition()
        {
            Rectangle rect = _sh.XView.GetBounds(_item.XRibbonElement);
            // The popup's top sits 7 pixels above the separator's bottom edge. For example, a
            // separator at Y=10 with Height=20 puts the point at Y=23 in view coordinates, which
            // is then converted to screen coordinates.
            return ((Control)_sh.XView).PointToScreen(new Point(rect.X, rect.Y + rect.Height - 7));
        }

        internal override void CreateFloatie()
        {
			_floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

            AddClipboardCommands(false);

            _addToQatButton = new ToolStripButton();
            _addToQatButton.Image = ImageUtil.AddToQat;
            _addToQatButton.Click += new EventHandler(OnAddToQatButtonClick);
            _addToQatButton.ToolTipText = MiscStrings.AddToQuickAccessToolbar;
            _floatie.Items.Add(_addToQatButton);

            _removeFromQatButton = new ToolStripButton();
            _removeFromQatButton.Image = ImageUtil.RemoveFromQat;
            _removeFromQatButton.Click += new EventHandler(OnRemoveFromQatButtonClick);
            _removeFromQatButton.ToolTipText = MiscStrings.RemoveFromQat;
            _floatie.Items.Add(_removeFromQatButton);
        }
    }
}
