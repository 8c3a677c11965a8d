/*
 * Code-behind for the print options view. The constructor sets a PrintDialogViewModel as the data
 * context and fills the print type list with four entries: three preset styles and one custom
 * style. Double-clicking the custom entry lets the user pick a XAML file, which is parsed into a
 * control template and stored on the report as its custom style, and the entry is relabelled.
 * Focus and selection changes tell the view model which text box, if any, is the current target. A
 * supplied theme dictionary is merged into the root resources.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
	///<summary>
	///Interaction logic for PrintOptions.xaml
	///</summary>
	public partial class PrintOptions : UserControl, IThemeDialogContent
	{
		#region Constructors

		/// <summary>
		/// Private; the internal constructor chains here so the XAML parts exist before the data
		/// context is set.
		/// </summary>
		private PrintOptions()
		{
			this.InitializeComponent();
		}

		internal PrintOptions(RenvaLin ganttView, ReportOptions options)
			: this()
		{
			PrintDialogViewModel dataModel = new PrintDialogViewModel(ganttView, options);
			this.DataContext = dataModel;
			// Built after DataContext is assigned because CreatePrintStyleItems reads the report
			// through the data context.
			this.PrintTypeListBox.ItemsSource = CreatePrintStyleItems(dataModel);
		}

		#endregion

		#region Event Handle
		/// <summary>
		/// Passes the focused text box to the view model as its current target.
		/// </summary>
		private void OnGotFocus(object sender, RoutedEventArgs e)
		{
			(this.DataContext as PrintDialogViewModel).SetTarget(sender as TextBox);
		}
		
		private List<PrintTypeItem> CreatePrintStyleItems(PrintDialogViewModel viewModel)
		{
			List<PrintTypeItem> items = new List<PrintTypeItem>();
			items.Add(new PrintTypeItem(){ SampleSource = Preset.PrintStyleImage[0].Source, TypeName = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "PrintType_General", "General"), Value = PrintType.General });
			items.Add(new PrintTypeItem(){ SampleSource = Preset.PrintStyleImage[1].Source, TypeName = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "PrintType_LegendEveryPages", "Legend Every Pages"), Value = PrintType.LegendEveryPage });
			items.Add(new PrintTypeItem(){ SampleSource = Preset.PrintStyleImage[2].Source, TypeName = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "PrintType_LegendLastPage", "Legend Last Page"), Value = PrintType.LegendLastPage });

			// The fourth entry's label depends on whether the report already holds a custom style:
			// a localized custom label if it does, a load prompt if not.
			string name = (this.DataContext as PrintDialogViewModel).Report.CustomerStyle != null ? BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "PrintType_Custom", "Custom") : BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "PrintDialog", "Text_LoadCustomStyle", "Load Custom Style...");
			items.Add(new PrintTypeItem() { SampleSource = null, TypeName = name, Value = PrintType.Customer });
			return items;
		}

		private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Only the custom entry reacts to a double-click; the preset entries need no file.
			if (PrintType.Customer.Equals(PrintTypeListBox.SelectedValue))
			{
				Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
				dlg.Multiselect = false;
				dlg.DefaultExt = ".xaml";
				dlg.Title = "Open";
				dlg.Filter = "Xaml files|*.xaml|All files|*.*";
				if (dlg.ShowDialog().GetValueOrDefault())
				{
					// The using block disposes the stream even when parsing fails and the handler
					// returns early.
					using (System.IO.Stream s = dlg.OpenFile())
					{
						ControlTemplate template = null;
						try
						{
							template = XamlUtil.GetCustomerPrintStyle(s);
						}
						catch (Exception ex)
						{
							// A parse error is shown with its message, and the report's existing
							// custom style is kept.
							MessageBox.Show(ex.Message, "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
							return;
						}
						// On success the template becomes the report's custom style, and the
						// fourth list entry, at index 3, gets the custom label in place of the
						// load prompt.
						if (template != null)
						{
							(this.DataContext as PrintDialogViewModel).Report.CustomerStyle = template;
                            ((PrintTypeListBox.Items[3] as PrintTypeItem)).TypeName = BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "PrintType_Customer", "Custom");
						}
						else
						{							
							// A null template without an exception is reported as no style loaded.
							MessageBox.Show(BELVIVAN.Localization.C1Localizer.GetString("BELVIVAN.GanttView", "PrintDialog", "Error_LoadCustomStyleAlert", "Please load the custom style."), "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
						}
					}
				}
			}
		}

		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Clears the text box target on any list selection change; the check skips this when
			// there is no data context.
			if (this.DataContext != null)
			{
				(this.DataContext as PrintDialogViewModel).SetTarget(null);
			}
		}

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
