/*
 * Builds the About action list for a component, filling the localized About format with the
 * product's type name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using C1.FenleVel.Localization;
using C1.Win.Common.Design;

namespace C1.Win.FenleVel.Design
{
	static class DesignerUtil
	{
		internal static C1AboutActionList MakeAboutActionList(IComponent component, Object c1product)
		{
			// c1product must be non-null, since its runtime type name fills the format.
			string display = string.Format(Strings.About.AboutFmt, c1product.GetType().Name);
			return new C1AboutActionList(component, c1product, display);
		}
	}
}
