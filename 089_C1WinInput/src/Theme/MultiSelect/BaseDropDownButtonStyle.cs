/*
 * Extends the inherited ApplyToStyle by turning off word wrap and centering a fit-scaled back
 * image. It returns true whatever the base call returned.
 */
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// Defines the appearance of a button.
	/// </summary>
	public class BaseDropDownButtonStyle : BaseContentStyle
	{
		//----------------------------------------------------------------------
		#region ** public overridden methods
		public override bool ApplyToStyle(Style dst)
		{
			base.ApplyToStyle(dst);
			dst.WordWrap = false;
			dst.BackImageAlignment = ImageAlignment.MiddleCenter;
			dst.BackImageScaling = ImageScaling.Fit;
			return true;
		}
		#endregion
	}
}
