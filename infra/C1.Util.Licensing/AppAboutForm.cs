// The tools' about box (the theme designers' start page and main form open it with the program's name), which no
// part holds; written from its callers: the program's name, its version and an OK button.
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Util.Licensing
{
    internal class AppAboutForm : Form
    {
        public AppAboutForm(string appName)
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            Text = "About " + appName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 130);

            var name = new Label { Text = appName, Font = new Font(Font.FontFamily, 12f, FontStyle.Bold), AutoSize = true, Location = new Point(16, 16) };
            var version = new Label { Text = "Version " + entry.GetName().Version, AutoSize = true, Location = new Point(16, 50) };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(268, 92) };
            Controls.AddRange(new Control[] { name, version, ok });
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
