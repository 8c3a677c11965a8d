// C1Localizer.LocalizeControl: translates a form's controls and components, called by LocalizeForm and
// LocalizeInheritedForm and held by no file. Written from those callers and the Lookup helpers.
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Util.Localization
{
	internal partial class C1Localizer
	{
		/// <summary>
		/// Replaces the Text of ctl and of every child control with its translation from ht, then
		/// translates the form's components (context menus, dialogs).
		/// </summary>
		internal static void LocalizeControl(Control ctl, IContainer components, Hashtable ht)
		{
			string s = Lookup(ctl.Text, ht);
			if (s != null)
				ctl.Text = s;
			foreach (Control child in ctl.Controls)
				LocalizeControl(child, null, ht);
			if (ctl.ContextMenuStrip != null)
				LocalizeMiscObject(ctl.ContextMenuStrip, ht);
			if (components != null)
				foreach (IComponent c in components.Components)
					LocalizeMiscObject(c, ht);
		}
	}
}
