// The print preview of the Gantt view (no part holds it): the document engine's preview dialog,
// created by reflection when its assembly can be loaded; without it there is no preview.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.GanttView.Printing.PrintPreview
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PreviewWrapper : IDisposable
    {
        private const string PreviewAssembly = "C1.Win.C1Preview";
        private const string PreviewDialogType = "C1.Win.C1Preview.C1PrintPreviewDialog";

        private readonly PrintInfo _printInfo;
        private Type _dialogType;
        private bool _triedLoading;
        private Form _dialog;

        internal PreviewWrapper(PrintInfo printInfo)
        {
            _printInfo = printInfo;
        }

        /// <summary>
        /// Gets whether the preview dialog's assembly is loaded.
        /// </summary>
        [Browsable(false)]
        public bool Loaded
        {
            get
            {
                if (!_triedLoading)
                {
                    _triedLoading = true;
                    try
                    {
                        _dialogType = Assembly.Load(PreviewAssembly).GetType(PreviewDialogType, false);
                    }
                    catch (Exception)
                    {
                        _dialogType = null;
                    }
                }
                return _dialogType != null;
            }
        }

        /// <summary>
        /// Gets the preview dialog, or null when it is not available.
        /// </summary>
        [Browsable(false)]
        public Form C1PrintPreviewDialog
        {
            get
            {
                if (_dialog == null && Loaded)
                    _dialog = (Form)Activator.CreateInstance(_dialogType);
                return _dialog;
            }
        }

        /// <summary>
        /// Shows a print document in the preview dialog.
        /// </summary>
        internal void Preview(object document)
        {
            Form dialog = C1PrintPreviewDialog;
            if (dialog == null)
                return;
            PropertyInfo pi = _dialogType.GetProperty("Document");
            pi.SetValue(dialog, document, null);
            dialog.ShowDialog(_printInfo.Owner);
        }

        public void Dispose()
        {
            if (_dialog != null)
            {
                _dialog.Dispose();
                _dialog = null;
            }
        }
    }
}
