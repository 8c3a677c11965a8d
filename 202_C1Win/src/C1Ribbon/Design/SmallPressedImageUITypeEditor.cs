/*
 * Edits the small pressed image of a RibbonToggleButton or RibbonSplitButton, returning null for
 * other components. GetImagePicker starts a SmallImagePicker with that current value.
 */
#region Using directives
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
#endregion

namespace C1.Win.C1Ribbon.Design
{
	[Obfuscation(ApplyToMembers = true, Exclude = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class SmallPressedImageUITypeEditor : BaseImageUITypeEditor
	{
		#region ** overrides

		internal override Image GetImage(Component item)
		{
			Image img = null;

			if (item is RibbonToggleButton)
				img = ((RibbonToggleButton)item).SmallPressedImage;
			else if (item is RibbonSplitButton)
				img = ((RibbonSplitButton)item).SmallPressedImage;
			return img;
		}

		internal override BaseImagePicker GetImagePicker(Component item)
		{
			Image img = null;
			if (item is RibbonToggleButton)
				img = ((RibbonToggleButton)item).SmallPressedImage;
			if (item is RibbonSplitButton)
				img = ((RibbonSplitButton)item).SmallPressedImage;
			return new SmallImagePicker(img);
		}
		#endregion
	}
}
