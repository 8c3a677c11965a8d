// The progress line dialog of the Gantt view (no part holds it): whether the line shows, its
// status date, line style and colour, point shape and colour, antialiasing; OK applies them
// through a command (undoable).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
    internal class ProgressLineForm : GanttDialogBase
    {
        private readonly CheckBox chkVisible = new CheckBox();
        private readonly CheckBox chkStatusDate = new CheckBox();
        private readonly DateTimePicker dtpStatusDate = new DateTimePicker();
        private readonly ComboBox cmbLineStyle = new ComboBox();
        private readonly Button btnLineColor = new Button();
        private readonly NumericUpDown numPointShape = new NumericUpDown();
        private readonly Button btnPointColor = new Button();
        private readonly CheckBox chkAntialiasing = new CheckBox();

        public ProgressLineForm()
            : base(340, 250)
        {
            Text = "Progress Line";
            chkVisible.SetBounds(12, 12, 300, 20);
            chkVisible.Text = "Show progress line";
            chkStatusDate.SetBounds(12, 40, 120, 20);
            chkStatusDate.Text = "Status date";
            dtpStatusDate.SetBounds(140, 40, 188, 21);
            AddLabel(this, "Line style", 12, 70, 120);
            cmbLineStyle.SetBounds(140, 70, 188, 21);
            cmbLineStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (ProgressLineStyle style in Enum.GetValues(typeof(ProgressLineStyle)))
                cmbLineStyle.Items.Add(style);
            AddLabel(this, "Line color", 12, 100, 120);
            btnLineColor.SetBounds(140, 100, 60, 23);
            btnLineColor.Click += (s, e) => PickColor(btnLineColor);
            AddLabel(this, "Point shape", 12, 130, 120);
            numPointShape.SetBounds(140, 130, 60, 21);
            numPointShape.Minimum = 0;
            numPointShape.Maximum = 25;
            AddLabel(this, "Point color", 12, 160, 120);
            btnPointColor.SetBounds(140, 160, 60, 23);
            btnPointColor.Click += (s, e) => PickColor(btnPointColor);
            chkAntialiasing.SetBounds(12, 188, 300, 20);
            chkAntialiasing.Text = "Antialiasing";
            Controls.AddRange(new Control[] { chkVisible, chkStatusDate, dtpStatusDate, cmbLineStyle, btnLineColor, numPointShape, btnPointColor, chkAntialiasing });
        }

        public void AssignView(RenvaLin view)
        {
            AttachView(view);
            ProgressLine pl = view.ProgressLine;
            chkVisible.Checked = pl.Visible;
            chkStatusDate.Checked = pl.StatusDate != null;
            dtpStatusDate.Value = pl.StatusDate ?? DateTime.Today;
            cmbLineStyle.SelectedItem = pl.LineStyle;
            btnLineColor.BackColor = pl.LineColor;
            numPointShape.Value = Math.Max(0, Math.Min(25, pl.PointShape));
            btnPointColor.BackColor = pl.PointColor;
            chkAntialiasing.Checked = pl.UseAntialiasing;
        }

        private void PickColor(Button button)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = button.BackColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    button.BackColor = dialog.Color;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || DialogResult != DialogResult.OK)
                return;
            ProgressLine pl = _view.ProgressLine;
            ProgressLineState prev = new ProgressLineState(pl);
            ProgressLineState next = new ProgressLineState(pl);
            next.Visible = chkVisible.Checked;
            next.StatusDate = chkStatusDate.Checked ? dtpStatusDate.Value.Date : (DateTime?)null;
            next.LineStyle = (ProgressLineStyle)cmbLineStyle.SelectedItem;
            next.LineColor = btnLineColor.BackColor;
            next.PointShape = (int)numPointShape.Value;
            next.PointColor = btnPointColor.BackColor;
            next.UseAntialiasing = chkAntialiasing.Checked;
            new ChangeProgressLineCommand(_view, prev, next).Execute();
        }
    }
}
