/*
 * Shows a property grid, docked to fill the form with its toolbar hidden, inside an always-on-top
 * PanelForm. SelectedObject passes straight through to the grid, and ShowDialog calls the base's
 * ShowDialogInternal, then returns the form's DialogResult.
 */
#nullable disable
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	internal class LabelForm : PanelForm
	{
		private PropertyGrid _pg;

		public object SelectedObject
		{
			get { return _pg.SelectedObject; }
			set { _pg.SelectedObject = value; }
		}

		public LabelForm()
			: base(null)
		{
			_pg = new PropertyGrid();
			_pg.Dock = DockStyle.Fill;
			_pg.ToolbarVisible = false;
			Controls.Add(_pg);
			TopMost = true;
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		public new DialogResult ShowDialog()
		{
			ShowDialogInternal();
			return DialogResult;
		}

		protected override bool CanClose { get { return !InForm; } }
	}
}
