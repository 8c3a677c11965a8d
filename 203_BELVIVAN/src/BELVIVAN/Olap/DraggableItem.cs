using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents a grid that can be dragged and dropped at runtime.
    /// </summary>
    public class DraggableItem : Grid
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DraggableItem"/> class.
        /// </summary>
        public DraggableItem()
        {
            this.Loaded += this.DraggableGrid_Loaded;
        }
        /// <summary>
        /// The search starts at the visual parent and walks up the tree, so the nearest enclosing
        /// C1OlapPanel gets the registration; if no panel is an ancestor, nothing is registered.
        /// </summary>
        private void DraggableGrid_Loaded(object sender, RoutedEventArgs e)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(this);
            while (parent != null)
            {
                C1OlapPanel panel = parent as C1OlapPanel;
                if (panel != null)
                {
                    panel.RegisterOlapFieldPresenter(this);
                    break;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
        }
    }
}
