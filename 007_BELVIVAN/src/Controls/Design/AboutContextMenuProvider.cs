using System;
using Microsoft.Windows.Design.Interaction;
using C1.Util.Licensing;
namespace BELVIVAN.Controls.Design
{
    /// <summary>
    /// Context menu shown for the primary selection; the one item opens the About box for the
    /// selected control.
    /// </summary>
    class AboutContextMenuProvider : PrimarySelectionContextMenuProvider
    {
        public AboutContextMenuProvider()
        {
            MenuAction action = new MenuAction("About");
            action.Execute += ShowAboutBox;
            // The event handler passed to UpdateItemStatus will be executed every time you click the design surface.
            this.UpdateItemStatus += (s, e) => { if (e.Selection != null && e.Selection.PrimarySelection != null) action.DisplayName = string.Format("About {0}...", e.Selection.PrimarySelection.ItemType.Name); };
            this.Items.Add(action);
        }

        private void ShowAboutBox(object sender, MenuActionEventArgs e)
        {
            //Check is there only one item selected, using this hack rather than e.Selection.SelectionType ==
            //    Microsoft.Windows.Design.SelectionTypes.Single because this property is not available in Expression
            if (e.Selection != null && e.Selection.PrimarySelection != null)
            {
                //Display the custom About box in the ProviderInfo class, which can be reused in all control design-time assemblies.

                ProviderInfo.ShowAboutBox(e.Selection.PrimarySelection.GetCurrentValue());
            }
        }
    }
}
