/*
 * Describes an accessibility adapter that pairs a framework element with a WinForms
 * AccessibleObject and exposes its role, name, value, state, child list, default action and focus.
 */
#region Import Directives

using System.Collections;
using System.Windows.Forms;
using C1.Framework;

#endregion

namespace C1.Win.RulesManager.Accessibility
{
	internal interface IAccessibleElement
	{
		Element Element { get; }
		AccessibleObject AccessibleObject { get; }
		AccessibleRole Role { get; }
		string Name { get; }
		string Value { get; set; }
		AccessibleStates State { get; }
		ArrayList Children { get; }

		string DefaultAction { get; }
		void DoDefaultAction();

		void Focus();
	} 
}
