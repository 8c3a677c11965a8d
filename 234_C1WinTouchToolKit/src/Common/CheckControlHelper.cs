using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit.Common
{
	/// <summary>
	/// Searches a control tree for controls of a given type.
	/// </summary>
	internal class CheckControlHelper
	{
		/// <summary>
		/// Check parent child controls contain specified type of control.
		/// </summary>
		internal static bool HasType(Control parent, Type type)
		{
			// A null parent has no descendants, so the answer is false rather than an exception.
			if (parent == null)
			{
				return false;
			}

			foreach (Control control in parent.Controls)
			{
				// Matches the type itself and any derived type or implementer, not only the exact
				// type.
				if (type.IsAssignableFrom(control.GetType()))
				{
					return true;
				}

				// Descends depth-first and stops at the first match.
				if (control.HasChildren)
				{
					if (HasType(control, type))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
