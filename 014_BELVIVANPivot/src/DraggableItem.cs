/*
 * Each time Loaded fires, this Grid walks up the visual tree to the nearest FlexPivotPanel
 * ancestor and registers itself with that panel; with no such ancestor it registers nowhere.
 */
namespace BELVIVAN.Pivot
{
    public class DraggableItem : global::System.Windows.Controls.Grid
    {
        public DraggableItem()
        {
            base.Loaded += new global::System.Windows.RoutedEventHandler(DraggableGrid_Loaded);
        }

        void DraggableGrid_Loaded(object sender, global::System.Windows.RoutedEventArgs e)
        {
            var parent = global::System.Windows.Media.VisualTreeHelper.GetParent(this);
            // Stops at the first match, so with nested panels only the innermost one receives the
            // registration.
            while (parent != null)
            {
                FlexPivotPanel fPanel = parent as FlexPivotPanel;
                if (fPanel != null)
                {
                    fPanel.RegisterFlexPivotFieldPresenter(this);
                    break;
                }
                parent = global::System.Windows.Media.VisualTreeHelper.GetParent(parent);
            }
        }
    }
}
