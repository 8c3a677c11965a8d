/*
 * Hosts the field styles dialog content, using a FieldStylesDialogViewModel built over the given
 * view as its DataContext and merging any supplied theme into its root resources; a null theme is
 * ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
  /// <summary>
  /// FieldStylesOptions.xaml 的交互逻辑
  /// </summary>
  public partial class FieldStylesOptions : UserControl, IThemeDialogContent
  {
    private FieldStylesOptions()
    {
      InitializeComponent();
    }

    internal FieldStylesOptions(RenvaLin ganttView)
      : this()
    {
      this.DataContext = new FieldStylesDialogViewModel(ganttView);
    }

    #region IThemeDialogContent
    void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
    {
      if (theme != null)
      {
        this.Root.Resources.MergedDictionaries.Add(theme);
      }
    }
    #endregion
  }
}
