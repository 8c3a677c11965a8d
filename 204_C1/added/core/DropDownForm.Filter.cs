// DropDownForm's IMessageFilter member, which its file (AttachMessageFilter/DetachMessageFilter) registers
// and no part of the tree holds: a mouse press outside the open drop-down closes it.
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid
{
	public partial class DropDownForm
	{
		public bool PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x0201: // WM_LBUTTONDOWN
				case 0x0204: // WM_RBUTTONDOWN
				case 0x0207: // WM_MBUTTONDOWN
				case 0x00A1: // WM_NCLBUTTONDOWN
					Control c = Control.FromHandle(m.HWnd);
					if (this.Visible && c != this && (c == null || !this.Contains(c)))
						CloseDropDown();
					break;
			}
			return false;
		}
	}
}
