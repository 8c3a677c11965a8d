/*
 * Drop-down editor view that builds its buttons from ButtonsSettings(true, true, false, false) and
 * hosts a DateEditorElement. It applies only the Editor part of a DateEditStyles and ignores any
 * other style type.
 */
using C1.Framework;
using C1.Win.Input;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Views;
using C1.Win.Themes;

namespace C1.Win.Calendar.DateEdit
{
	internal class DateEditorView : DropDownEditorViewBase
	{
		public DateEditorView()
			: base(new ButtonsSettings(true , true, false, false))
		{
		}

		protected override IInputEditorElement GetEditorElement()
		{
			return new DateEditorElement(this);
		}

		public override void ApplyStyle(BaseStyle style)
		{
			DateEditStyles s = style as DateEditStyles;
			if (s != null)
			{
				base.ApplyStyle(s.Editor);
			}
		}
	}
}
