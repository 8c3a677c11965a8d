/*
 * Shared base for ribbon elements that show a small or medium icon next to other content.
 * Initialize creates the icon element hidden. UpdateImages loads the image set and the monochrome
 * coloring. SwitchToSmallImage and SwitchToMediumImage resize the icon and call UpdateIconElement,
 * which decides whether the icon is shown. Subclasses call these from ApplyStyleSet after choosing
 * styles.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	internal abstract class XRibbonMediumElement : XRibbonElement
	{
		internal XRibbonMediumElement(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{			
			SetShowInSimplified(true,false);
		}

		protected override void Initialize()
		{
			base.Initialize();
			IconElement = new IconElementWithStates(RibbonItem);
			IconElement.Visible = false;
		}

		internal override void Dispose()
		{
			base.Dispose();
		}

		internal override bool SupportsImageProperty()
		{
			return true;
		}

		internal override bool SupportsMediumImage()
		{
			return true;
		}

		protected bool HasImage
		{
			get
			{
				return !IconElement.IsDefaultImage;
			}
		}

		protected IconElementWithStates IconElement
        {
			get;
			private set;
		}

		internal override System.Drawing.Image GetActualImage()
		{
			return IconElement.GetActualImage();
		}

		/// <summary>
		/// The icon shows when an image is set or the host is a combo box or app menu. Inside a
		/// menu, an element with no image keeps its icon hidden.
		/// </summary>
		protected virtual void UpdateIconElement()
		{
			IconElement.Visible = HasImage || IsHostedInComboBox || IsHostedInAppMenu;
            if(IsHostedInMenu && !HasImage)
                IconElement.Visible = false;
		}

		internal override void SwitchToSmallImage()
		{
			// 16 logical units converted to device pixels. Medium images use 20.
			int smallIconSize = RibbonItem.LogicalToDeviceUnits(16);
			IconElement.ChangeSize(new Size(smallIconSize, smallIconSize));
			UpdateIconElement();
		}

		internal virtual void SwitchToMediumImage()
		{
			int mediumIconSize = RibbonItem.LogicalToDeviceUnits(20);
			IconElement.ChangeSize(new Size(mediumIconSize, mediumIconSize));
			UpdateIconElement();
		}

		protected virtual void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			if(this.IsHostedInQAT)
            {
				// Images are shown in natural colors, not replaced with the ForeColor property.
				this.IconElement.ShowAsMonochrome = ShowAsMonochrome.None;
            }
            else
			{
				// Replace the built-in color with the palette color.
				Color defaultColor = Color.Transparent;
				if(rs != null)
					defaultColor = rs.GetPaletteColor(pal);
				// A fully transparent palette color, which includes the case of no style, leaves
				// the icon's existing ForeColor unchanged.
				if(defaultColor.A != 0)
					this.IconElement.Style.ForeColor = defaultColor;

                this.IconElement.ShowAsMonochrome = ShowAsMonochrome.BuiltIn;
			}

			var imageSet = GetIconSet();
			// UpdateIconElement is called again only when an icon set was added, because
			// visibility depends on whether an image is now set.
			if(imageSet != null)
			{
				this.IconElement.AddVisualStateGroup(IconVisualState.Normal, imageSet);
                UpdateIconElement();
			}
			IconElement.AllowImageScaling = AllowImageScaling;

        }
	}
}
