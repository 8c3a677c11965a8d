/*
 * A hit-testable dock panel that reports to its owning input element: a left mouse press asks the
 * owner to focus, and any change of the Hot flag calls the owner's OnHotChanged.
 */
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
	internal class HitTestableDockPanel : DockPanel
	{
		private XInputElement _owner;
		internal HitTestableDockPanel(XInputElement owner)
		{
			_owner = owner;
			HitTestable = true;
		}
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_owner.FocusIfAvailable(false);
			}
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			base.OnStateChanged (oldFlags);
			if (IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
			{
				_owner.OnHotChanged();
			}
		}
	}
}
