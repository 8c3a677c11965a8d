/*
 * Edits the small image of ribbon components. A RibbonItem uses its SmallImage, while a
 * RibbonGroup or RibbonTab uses its Image. Any other component gets null.
 */
#region Using directives
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
#endregion

namespace C1.Win.C1Ribbon.Design
{
	[Obfuscation(ApplyToMembers = true, Exclude = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class SmallImageUITypeEditor : BaseImageUITypeEditor
	{
		#region ** overrides

		internal override Image GetImage(Component item)
		{
			Image img = null;
			if (item is RibbonItem)
				img = ((RibbonItem)item).SmallImage;
			else if (item is RibbonGroup)
				img = ((RibbonGroup)item).Image;
			else if (item is RibbonTab)
				img = ((RibbonTab)item).Image;
			return img;
		}

		/// <summary>
		/// Starts the SmallImagePicker with the current image found by the same type rule as
		/// GetImage.
		/// </summary>
		internal override BaseImagePicker GetImagePicker(Component item)
		{
			Image img = null;
			if (item is RibbonItem)
				img = ((RibbonItem)item).SmallImage;
			else if (item is RibbonGroup)
				img = ((RibbonGroup)item).Image;
			else if (item is RibbonTab)
				img = ((RibbonTab)item).Image;
			return new SmallImagePicker(img);
		}

		#endregion
	}
}
