/*
 * Supplies a designer context menu for the primary selection with a single item that opens the
 * About box of the selected C1DocumentViewer. The constructor builds the item, puts it in a flat
 * group and registers it, and the status handler keeps the item enabled and unchecked each time
 * the menu is refreshed. The Execute handler reads the selection's current value and does nothing
 * when that value is not a C1DocumentViewer.
 */
using System;
using Microsoft.Windows.Design.Interaction;
using BELVIVAN.Design;

namespace BELVIVAN.PrintDocument.VisualStudio.Design
{
    class C1CustomContextMenuProvider : PrimarySelectionContextMenuProvider
    {
        private MenuAction _showAboutBox;

        /// <summary>
        /// Creates an instance of the context menu.
        /// </summary>
        public C1CustomContextMenuProvider()
            : base()
        {
            _showAboutBox = new MenuAction(DesignStrings.About);
            // The absolute pack URI points into the component resources of the design assembly, so
            // the icon resolves only if that assembly contains Images/About.png.
            _showAboutBox.ImageUri = new Uri("pack://application:,,,/BELVIVAN.PrintDocument.VisualStudio.Design;component/Images/About.png", UriKind.Absolute);
            _showAboutBox.Checkable = false;
            _showAboutBox.Execute += new EventHandler<MenuActionEventArgs>(_showAboutBox_Execute);

            MenuGroup mg = new MenuGroup("C1ReportGroup");
            // With no drop-down, the group's items appear directly in the context menu rather than
            // in a submenu.
            mg.HasDropDown = false;
            mg.Items.Add(_showAboutBox);

            this.Items.Add(mg);

            this.UpdateItemStatus += new EventHandler<MenuActionEventArgs>(C1CustomContextMenuProvider_UpdateItemStatus);
        }

        /// <summary>
        /// Does the same lookup as the Execute handler, but any exception thrown while reading the
        /// selection yields null instead of propagating.
        /// </summary>
        private BELVIVAN.PrintDocument.C1DocumentViewer _getViewer(MenuActionEventArgs e)
        {
            try
            {
                return e.Selection.PrimarySelection.GetCurrentValue() as C1DocumentViewer;
            }
            catch { }
            return null;
        }

        private void _showAboutBox_Execute(object sender, MenuActionEventArgs e)
        {
            BELVIVAN.PrintDocument.C1DocumentViewer viewer = e.Selection.PrimarySelection.GetCurrentValue() as C1DocumentViewer;

            if (viewer != null)
            {
                viewer.ShowAboutBox();
            }
        }

        private void C1CustomContextMenuProvider_UpdateItemStatus(object sender, MenuActionEventArgs e)
        {
            _showAboutBox.Checked = false;
            _showAboutBox.Enabled = true;
        }
    }
}
