// The print preview dialog, in no part, written from its callers (C1PrintPreviewDialogDesigner,
// the Gantt view's and schedule's preview wrappers, which set its Document): a form filled by a print preview
// control, whose document it shows.
namespace C1.Win.FenleVel
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>A form showing a document in a <see cref="C1PrintPreviewControl"/>.</summary>
    [Designer(typeof(C1.Win.FenleVel.Design.C1PrintPreviewDialogDesigner))]
    public class C1PrintPreviewDialog : Form
    {
        private readonly C1PrintPreviewControl _printPreviewControl;

        public C1PrintPreviewDialog()
        {
            _printPreviewControl = new C1PrintPreviewControl();
            _printPreviewControl.Dock = DockStyle.Fill;
            _printPreviewControl.Name = "PrintPreviewControl";
            Controls.Add(_printPreviewControl);
            ClientSize = new System.Drawing.Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        /// <summary>The preview control filling the dialog.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1PrintPreviewControl PrintPreviewControl
        {
            get { return _printPreviewControl; }
        }

        /// <summary>The document shown (the preview control's).</summary>
        [DefaultValue(null)]
        public object Document
        {
            get { return _printPreviewControl.Document; }
            set { _printPreviewControl.Document = value; }
        }
    }
}
