/*
 * Hosts the grid columns dialog. It loads its XAML, binds a GridColumnsDialogViewModel for the
 * given view and focuses the column list. A theme passed in is merged into the root resources, and
 * Space flips the last check box in the selected item.
 */
using BELVIVAN.Core;
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// GridColumnsOptions.xaml 的交互逻辑
    /// </summary>
    public partial class GridColumnsOptions : UserControl, IThemeDialogContent
    {
        private GridColumnsOptions()
        {
            InitializeComponent();
        }

		internal GridColumnsOptions(RenvaLin ganttView) : this()
		{
            this.DataContext = new GridColumnsDialogViewModel(ganttView);
            this.GridColumnList.Focus();
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
            {
                this.Root.Resources.MergedDictionaries.Add(theme);
            }
        }


		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				// ContainerFromItem returns null when no container exists for the item, such as
				// when nothing is selected, and the toggle is skipped then.
				var listBoxItem = this.GridColumnList.ItemContainerGenerator.ContainerFromItem(this.GridColumnList.SelectedItem) as ListBoxItem;
				if (listBoxItem != null)
				{
					var checkBox = listBoxItem.GetChildren<C1CheckBox>().LastOrDefault();
					checkBox.IsChecked = !checkBox.IsChecked;
				}
			}
		}

		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Refocusing keeps keyboard input on the list after a selection change.
			this.GridColumnList.Focus();
		}
	}
}
