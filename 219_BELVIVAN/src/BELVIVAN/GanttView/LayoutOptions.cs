using C1.GanttView;
using BELVIVAN.Core;
using System.Windows;
using System.Windows.Controls;
namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Provides the information to change the ganttview layout, which are optional fields to show in the left table
    /// and the two bars bewteen top and bottom scale.
    /// </summary>
    public partial class LayoutOptions : UserControl, IThemeDialogContent
    {
        #region Constructors
        private LayoutOptions()
        {
            InitializeComponent();
        }

        internal LayoutOptions(RenvaLin ganttView) : this()
        {
            this.DataContext = new LayoutDialogViewModel(ganttView);
        }
        #endregion
        #region IThemeDialogContent
        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            if (theme != null)
            {
                Root.Resources.MergedDictionaries.Add(theme);
            }
        }
        #endregion
    }   
}
