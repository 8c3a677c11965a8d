/*
 * Text box element whose hosted control, created in CreateTextBoxControl, is a DateEditor.
 */
using C1.Win.Input.Base.Views;
using System.Windows.Forms;

namespace C1.Win.Calendar.DateEdit
{
	internal class DateEditorElement : InputTextBoxElement
	{
		public DateEditorElement(ITextBoxBaseView owner)
			: base(owner)
		{
		}

		protected override TextBox CreateTextBoxControl()
		{
			return new DateEditor();
		}
	}
}
