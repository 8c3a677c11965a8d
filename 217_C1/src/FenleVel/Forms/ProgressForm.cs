/*
 * Shows a modal progress dialog while an export or a print job runs. Export and Print reset the
 * state, store the job's target, subscribe to its LongOperation event, set the caption and call
 * ShowDialog. The Shown handler then runs the job on the UI thread and closes the form, which ends
 * ShowDialog. After that a finally block removes the subscription. During the job, each progress
 * callback updates the bar, pumps messages so the Cancel click can run, and passes the cancel flag
 * back. The static DoExport and DoPrint helpers create a form for a single job and dispose of it
 * afterwards.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.FenleVel.Export;
using C1.FenleVel.Localization;
using C1.Win;
using C1.Win.Localization;

namespace C1.FenleVel.Forms
{
    [EndUserLocalizeOptions]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class ProgressForm : BaseForm
    {
        /// <summary>
        /// Export sets the exporter fields and Print sets the print fields; _reset clears both
        /// groups first.
        /// </summary>
        Exporter _exporter;
        string _fileName;
        Stream _stream;

        C1PrintManager _printManager;
        PrinterSettings _printerSettings;
        PageSettings _defaultPageSettings;

        /// <summary>
        /// Set only by the Cancel button and read on the next progress callback.
        /// </summary>
        bool _cancel;
        public ProgressForm()
        {
            InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(ProgressForm));
        }

        void LongOperation(object sender, LongOperationEventArgs e)
        {
            // Complete is taken as a fraction, so 0.42 becomes 42 on the bar, which is created
            // with the default range of 0 to 100.
            m_progressBar.Value = (int)(e.Complete * 100.0);
            m_btnCancel.Enabled = e.CanCancel;
            // The job runs synchronously on the UI thread, so without this pump the Cancel click
            // would not be processed until the job finished.
            Application.DoEvents();
            // The flag is passed back only while the operation can be cancelled.
            if (e.CanCancel)
                e.Cancel = _cancel;
        }

        /// <summary>
        /// Resetting _firstShow as well lets the same form instance run another job on its next
        /// ShowDialog.
        /// </summary>
        void _reset()
        {
            _exporter = null;
            _fileName = string.Empty;
            _stream = null;
            _printManager = null;
            _printerSettings = null;
            _defaultPageSettings = null;
            _cancel = false;
            _firstShow = true;
        }

        /// <summary>
        /// The form is disposed as soon as the job ends and ShowDialog returns.
        /// </summary>
        public static void DoExport(Exporter exporter, string fileName)
        {
            using (ProgressForm form = new ProgressForm())
                form.Export(exporter, fileName);
        }

        public static void DoExport(Exporter exporter, Stream stream)
        {
            using (ProgressForm form = new ProgressForm())
                form.Export(exporter, stream);
        }

        public static void DoPrint(C1PrintManager printManager, PrinterSettings printerSettings, PageSettings defaultPageSettings)
        {
            using (ProgressForm form = new ProgressForm())
                form.Print(printManager, printerSettings, defaultPageSettings);
        }

        public void Export(Exporter exporter, string fileName)
        {
            _reset();

            _exporter = exporter;
            _fileName = fileName;
            _exporter.LongOperation += new LongOperationEventHandler(LongOperation);
            try
            {
                m_tbAction.Text = string.Format(Strings.ProgressForm.ExportToFile, fileName);
                ShowDialog();
            }
            finally
            {
                // Detaching in finally keeps the exporter from calling into this form after an
                // exception or after it is disposed. Removing a newly built delegate works because
                // delegates compare by target and method.
                _exporter.LongOperation -= new LongOperationEventHandler(LongOperation);
            }
        }

        public void Export(Exporter exporter, Stream stream)
        {
            _reset();

            _exporter = exporter;
            _stream = stream;
            _exporter.LongOperation += new LongOperationEventHandler(LongOperation);
            try
            {
                m_tbAction.Text = Strings.ProgressForm.ExportToStream;
                ShowDialog();
            }
            finally
            {
                _exporter.LongOperation -= new LongOperationEventHandler(LongOperation);
            }
        }

        public void Print(C1PrintManager printManager, PrinterSettings printerSettings, PageSettings defaultPageSettings)
        {
            _reset();

            _printManager = printManager;
            _printerSettings = printerSettings;
            _defaultPageSettings = defaultPageSettings;
            _printManager.LongOperation += new LongOperationEventHandler(LongOperation);
            try
            {
                string printerName;

                // Without printer settings, the caption uses the print manager's own printer name.
                if (printerSettings != null)
                    printerName = printerSettings.PrinterName;
                else
                    printerName = _printManager.PrinterName;

                m_tbAction.Text = string.Format(Strings.ProgressForm.Printing, printerName);
                ShowDialog();
            }
            finally
            {
                _printManager.LongOperation -= new LongOperationEventHandler(LongOperation);
            }
        }

        bool _firstShow = true;

        private void ProgressForm_Shown(object sender, EventArgs e)
        {
            if (Site != null && Site.DesignMode)
                return;

            // _firstShow makes the job run at most once between calls to _reset.
            if (!_firstShow)
                return;

            _firstShow = false;

            if (_exporter != null)
            {
                // The file path is used only when it is non-empty; otherwise the exporter writes
                // to the stored stream.
                if (!string.IsNullOrEmpty(_fileName))
                    _exporter.Export(_fileName);
                else
                    _exporter.Export(_stream);
            }
            else if (_printManager != null)
            {
                _printManager.Print(_printerSettings, _defaultPageSettings);
            }

            // Closing ends the modal loop, so the Export or Print call that opened the dialog
            // returns and its finally block detaches the handler.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _cancel = true;
        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {
            if (Site != null && Site.DesignMode)
                return;

            // The form has no control box, so the Cancel button, focused here, is the user's way
            // to stop the job.
            ActiveControl = m_btnCancel;
        }
    }
}
