/*
 * Code-behind for a XAML resource dictionary used by the designer's property editors.
 * InitializeComponent must run in the constructor so the dictionary's resources, including the
 * template that ShowAboutBox looks up, are loaded before any handler runs. Label Loaded events
 * fill known labels with localized text, and a mouse handler opens the About box of the viewer
 * stored in a label's Tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using BELVIVAN.PrintDocument;
using BELVIVAN.Design;

namespace BELVIVAN.PrintDocument.VisualStudio.Design
{
	/// <exclude />
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class EditorResources : ResourceDictionary
	{
        /// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public EditorResources() : base()
		{
			InitializeComponent();
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void LabelLoaded(object sender, RoutedEventArgs e)
        {
        	Label lbl = sender as Label;
            
        	if (lbl != null)
        	{
                // Labels are matched by their XAML Name, and any label with another name keeps its
                // content.
                switch (lbl.Name)
                {
                    case "lblFileName":
                        lbl.Content = DesignStrings.FileName;
                        break;
                    case "lblShowAboutBox":
                        lbl.Content = DesignStrings.About;
                        break;
                }
        	}
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox(object sender, MouseButtonEventArgs e)
        {
            // The About box opens only when the dictionary holds this key as a DataTemplate. A
            // missing key yields null, which fails the pattern.
            if (this["C1ReportCategoryEditorTemplate"] is DataTemplate dt)
            {
                if (((Label)sender).Tag is C1DocumentViewer vw)
                {
                    vw.ShowAboutBox();
                }
            }
            // The event is marked handled even when no viewer was found, so it stops bubbling in
            // every case.
            e.Handled = true;
        }
	}
}
