/*
 * A borderless form at 60% opacity that shows a dragged image in a picture box filling it. Losing
 * focus cancels the owner's drag unless SwappingPlaceholders is set.
 */
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Layout
{
	internal class DragPanel : Form
	{
		private C1DashboardLayout _owner;
		private PictureBox _box = new PictureBox();

		public DragPanel(C1DashboardLayout owner)
		{
			_owner = owner;
			ShowInTaskbar = false;
			FormBorderStyle = FormBorderStyle.None;
			Opacity = 0.6;
			TopLevel = true;
			_box.Parent = this;
			_box.Dock = DockStyle.Fill;
			StartPosition = FormStartPosition.Manual;
			this.Cursor = Cursors.Hand;
		}

		public Image Image
		{
			get { return _box.Image; }
			set { _box.Image = value; }
		}

		internal bool SwappingPlaceholders { private get; set; }

		protected override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus(e);

			if (!this.SwappingPlaceholders)
			{
				_owner.CancelDragPanel();
			}
		}
	}
}
