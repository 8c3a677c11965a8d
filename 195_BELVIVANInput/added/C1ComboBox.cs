// Written from their callers (141's enum editor is a C1ComboBox whose items it reads as C1ComboBoxItem); no part
// holds the input assembly's combo box.
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
    /// <summary>
    /// A combo box whose item containers are <see cref="C1ComboBoxItem"/>s.
    /// </summary>
    public partial class C1ComboBox : ComboBox
    {
        static C1ComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ComboBox), new FrameworkPropertyMetadata(typeof(C1ComboBox)));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1ComboBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1ComboBoxItem;
        }
    }

    /// <summary>
    /// An item of a <see cref="C1ComboBox"/>.
    /// </summary>
    public class C1ComboBoxItem : ComboBoxItem
    {
        static C1ComboBoxItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ComboBoxItem), new FrameworkPropertyMetadata(typeof(C1ComboBoxItem)));
        }
    }
}
