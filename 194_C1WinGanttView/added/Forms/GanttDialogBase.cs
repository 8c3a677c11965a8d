// The frame the Gantt view's small dialogs share (no part holds them): a fixed dialog with OK and
// Cancel buttons at the bottom right, in the view's dialog font.
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    internal class GanttDialogBase : Form
    {
        protected RenvaLin _view;
        protected readonly Button btnOK = new Button();
        protected readonly Button btnCancel = new Button();

        protected GanttDialogBase(int width, int height)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(width, height);
            btnOK.SetBounds(width - 172, height - 35, 78, 25);
            btnOK.Text = Strings.Common.OK;
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.SetBounds(width - 90, height - 35, 78, 25);
            btnCancel.Text = Strings.Common.Cancel;
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        protected void AttachView(RenvaLin view)
        {
            _view = view;
            Font = view.GetDialogFont();
        }

        protected static Label AddLabel(Control parent, string text, int x, int y, int width)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(x, y + 3, width, 18);
            parent.Controls.Add(label);
            return label;
        }
    }
}
