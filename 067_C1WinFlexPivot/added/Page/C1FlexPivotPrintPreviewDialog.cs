// The pivot page's print preview (FlexPivotPage's Preview command), in no part, written from its caller: a form that
// shows the page's print document in the WinForms print preview control, with buttons to print it and to close.
// The preview dialog of 026 (C1.Win.FenleVel.C1PrintPreviewDialog) shows the print engine's documents, not a
// System.Drawing.Printing.PrintDocument, so it does not serve here.
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.FlexPivot
{
    internal class C1FlexPivotPrintPreviewDialog : Form
    {
        private readonly PrintPreviewControl _preview;
        private readonly ToolStrip _toolStrip;

        /// <summary>
        /// Creates the dialog; it takes the icon of <paramref name="owner"/> when that is a form.
        /// </summary>
        public C1FlexPivotPrintPreviewDialog(Control owner)
        {
            _preview = new PrintPreviewControl();
            _preview.Dock = DockStyle.Fill;
            _preview.Name = "_preview";
            _preview.UseAntiAlias = true;
            _toolStrip = new ToolStrip();
            _toolStrip.Name = "_toolStrip";
            _toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _toolStrip.Items.Add(new ToolStripButton("Print", null, Print_Click) { Name = "_btnPrint" });
            _toolStrip.Items.Add(new ToolStripButton("Close", null, Close_Click) { Name = "_btnClose" });
            Controls.Add(_preview);
            Controls.Add(_toolStrip);
            Text = "Print Preview";
            ClientSize = new System.Drawing.Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            var form = owner as Form;
            if (form != null && form.Icon != null)
            {
                Icon = form.Icon;
            }
        }

        /// <summary>Gets or sets the document previewed.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PrintDocument Document
        {
            get { return _preview.Document; }
            set { _preview.Document = value; }
        }

        /// <summary>Gets the preview control that shows the pages.</summary>
        [Browsable(false)]
        public PrintPreviewControl PrintPreviewControl
        {
            get { return _preview; }
        }

        /// <summary>Applies a theme (an object the shared theme proxy wraps) to the dialog and its controls.</summary>
        public void ApplyTheme(object theme)
        {
            if (theme != null)
            {
                new C1.Win.Themes.Shared.C1ThemeProxy(theme).ApplyThemeToControlTree(this);
            }
        }

        void Print_Click(object sender, EventArgs e)
        {
            if (Document == null)
            {
                return;
            }
            using (var dlg = new PrintDialog())
            {
                dlg.Document = Document;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    Document.Print();
                }
            }
        }

        void Close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
