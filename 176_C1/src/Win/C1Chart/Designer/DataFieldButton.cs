/*
 * A ListButton whose paint copies _lb.Text into its own Text and exposes that text as DataField.
 */
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	internal class DataFieldButton : ListButton
	{
		public DataFieldButton()
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Text = _lb.Text;
			base.OnPaint (e);
		}

		public string DataField
		{
			get 
			{
				return _lb.Text;
			}
		}


	}
}
