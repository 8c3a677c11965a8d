/*
 * Abstract horizontal, hit-testable button panel: PerformClick routes to the subclass's OnClick,
 * mouse entry marks it hot, and CanClick defers to InputUtil with the stored input component.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
	abstract internal class InputBaseButtonElement : StackPanel
	{
		private InputComponent _inputComponent;
		internal InputBaseButtonElement(InputComponent inputComponent)
		{
			_inputComponent = inputComponent;
			HitTestable = true;
			Orientation = Orientation.Horizontal;
		}
		abstract protected void OnClick();
		internal virtual void PerformClick()
		{
			OnClick();
		}
		public override void OnMouseEnter(EventArgs e)
		{
			IsHot = true;
		}
		internal bool CanClick()
		{
			return InputUtil.CanClick(_inputComponent);
		}
	}
}
