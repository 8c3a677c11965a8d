// Edits a print document's page layout with the design-time page layout editor (036's C1.FenleVel.Design), as the
// property grid does: the editor drops down its control, where this program (standing in for the user) picks A4,
// landscape and two page columns, optionally writes the drop-down as the screen shows it to out.png, and presses OK.
// Prints the document's page settings and first page size before and after.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.FenleVel;
using C1.FenleVel.Design;

static class Program
{
    /// <summary>The property grid's drop-down: shows the editor's control on a form and hands it to the user.</summary>
    sealed class DropDownService : IWindowsFormsEditorService, IServiceProvider
    {
        private readonly string _path;

        public DropDownService(string path)
        {
            _path = path;
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        public void DropDownControl(Control control)
        {
            using (var form = new Form { Text = "PageLayout", FormBorderStyle = FormBorderStyle.FixedToolWindow })
            {
                form.ClientSize = control.Size;
                form.Controls.Add(control);
                form.Show();
                ((ComboBox)control.Controls.Find("cbPaperSize", true)[0]).SelectedItem = PaperKind.A4;
                ((CheckBox)control.Controls.Find("chkLandscape", true)[0]).Checked = true;
                ((NumericUpDown)control.Controls.Find("numColumnCount", true)[0]).Value = 2;
                form.Refresh();
                Application.DoEvents();
                if (_path != null)
                {
                    // The form as the screen shows it (Mono's DrawToBitmap draws no child controls).
                    Rectangle bounds = form.RectangleToScreen(form.ClientRectangle);
                    using (var bitmap = new Bitmap(bounds.Width, bounds.Height))
                    {
                        using (var g = Graphics.FromImage(bitmap))
                            g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                        bitmap.Save(_path, ImageFormat.Png);
                    }
                    Console.WriteLine("Wrote {0}", _path);
                }
                ((Button)control.Controls.Find("btnOk", true)[0]).PerformClick();
                form.Controls.Remove(control);
            }
        }

        public void CloseDropDown()
        {
        }

        public DialogResult ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }
    }

    static void Print(string when, C1PrintDocument doc)
    {
        C1PageSettings settings = doc.PageLayout.PageSettings;
        SizeF page = doc.GeneratePages()[0].Size;
        Console.WriteLine("{0}: {1} {2} x {3}{4}, {5} column(s); page 1 is {6} x {7} pt", when, settings.PaperKind, settings.Width,
            settings.Height, settings.Landscape ? " landscape" : "", doc.PageLayout.Columns.Count, page.Width, page.Height);
    }

    [STAThread]
    static void Main(string[] args)
    {
        var doc = new C1PrintDocument();
        doc.Body.Children.Add(new RenderText(doc) { Text = "Page layout edited at design time." });
        Print("Before", doc);

        UITypeEditor editor = new PageLayoutEditor();
        object value = editor.EditValue(null, new DropDownService(args.Length > 0 ? args[0] : null), doc.PageLayout);
        doc.PageLayout = (PageLayout)value;
        Print("After", doc);
    }
}
