// Written from its callers (161's context menu and editor resources: a DocumentViewer with ShowAboutBox(); 036's
// design table: FileName, edited with a .xml/.rdl/.c1dx/.c1d file dialog); no part holds the WPF viewer.
// Showing such a document needs the WPF print-document engine (report and document generation), which no part
// holds: the viewer keeps the file name it is given and reports that it cannot load it.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.Util.Licensing;

namespace BELVIVAN.PrintDocument
{
    /// <summary>
    /// A document viewer that shows the document stored in a file.
    /// </summary>
    public class C1DocumentViewer : DocumentViewer
    {
        /// <summary>Identifies the <see cref="FileName"/> dependency property.</summary>
        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register(
            nameof(FileName), typeof(string), typeof(C1DocumentViewer),
            new PropertyMetadata(null, (d, e) => ((C1DocumentViewer)d).OnFileNameChanged((string)e.NewValue)));

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DocumentViewer"/> class.
        /// </summary>
        public C1DocumentViewer()
        {
            ProviderInfo.Validate(typeof(C1DocumentViewer), this);
        }

        /// <summary>
        /// Gets or sets the file of the document shown (.c1dx, .c1d, .rdl or a report .xml file). Setting a name
        /// keeps it and loads the file; an empty name clears the viewer.
        /// </summary>
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        /// <summary>
        /// Shows the About box with the product's licence state.
        /// </summary>
        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(typeof(C1DocumentViewer), null, DesignerProperties.GetIsInDesignMode(this));
        }

        private void OnFileNameChanged(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                Document = null;
                return;
            }
            // FileName already holds the new name when this runs, so it keeps it after the throw.
            throw new NotSupportedException(string.Format(
                "C1DocumentViewer cannot load '{0}': reading .c1dx, .c1d, .rdl and report .xml documents needs the WPF print-document engine, which is not in this build.",
                fileName));
        }
    }
}
